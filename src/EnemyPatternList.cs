/*
 * Asset created from the editor's Create menu that bundles a difficulty range with lists of paths,
 * enemies, special patterns and regular patterns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    [CreateAssetMenu(fileName = "EnemyPatternList", menuName = "Enemy/PatterList", order = 1)]
    public class EnemyPatternList : ScriptableObject{
	
        public int minDifficulty;
        public int maxDifficulty;
        public List<EnemyPath> paths;
		public List<EnemyBase> enemies;
        public List<EnemyPattern> specialPatterns;
        public List<EnemyPattern> patterns;

    }
}
