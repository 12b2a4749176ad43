/*
 * Serializable wave entry; p and e default to -1, and the other fields start at zero.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class WaveEnemyData {

        public int p = -1;
        public float w;
        public int c;
        public float b;
        public int e = -1;
    }
}
