/*
 * Scene-side wave entry: start delay, count and spacing for one enemy on one path holder.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class WaveEnemyDataHolder {

        public float waitToStart;
        public int count;
        public float waitBetween;
        public EnemyPathHolder path;
        public EnemyBase enemyBase;

    }
}
