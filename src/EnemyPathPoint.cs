/*
 * Serializable point record; l defaults to -1 while the other fields start at zero.
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
    public class EnemyPathPoint {

        public Vector2 p;
        public float w;
		public int n;
		public int l = -1;
    }
}
