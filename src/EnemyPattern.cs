/*
 * Serializable pattern record: a filter, four int fields and a WaveEnemyData list that starts
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class EnemyPattern {

        public EnemyPatternFilter f;
        public int t;
        public int d;
        public int i;
        public int v;
        public List<WaveEnemyData> e = new List<WaveEnemyData>();

    }
}
