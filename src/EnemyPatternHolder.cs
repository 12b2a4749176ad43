/*
 * Scene component grouping a filter, a template number and WaveEnemyDataHolder entries, each with
 * its own path and enemy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game {
    public class EnemyPatternHolder : MonoBehaviour {

        public EnemyPatternFilter filter;
        public int template;
        public List<WaveEnemyDataHolder> enemies;
	
    }
}
