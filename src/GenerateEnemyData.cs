/*
 * Serializable pairing of an enemy with a minimum and maximum count.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class GenerateEnemyData {
        public int minCount;
        public int maxCount;
        public EnemyBase enemyBase;
    }
}
