/*
 * Scene component pairing a stage type with a pattern list asset and a level config. It also holds
 * per-stage settings under inspector headers: enemy choices with count ranges for the main stage,
 * and min/max values for circle, dodge and mirror stages.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game {
    public class EnemyPatternListHolder : MonoBehaviour {

        public StageType stageType;
        public EnemyPatternList patternList;

        public ConfigLevel config;

        public int maxPatterns = 0;

        [Header("Main Stage")]
        public EnemyBase rubberEnemy;
        /// <summary>
        /// Each GenerateEnemyData entry pairs one enemy with a minimum and maximum count.
        /// </summary>
        public List<GenerateEnemyData> loopMediumEnemies;
        public List<GenerateEnemyData> loopLargeEnemies;
        public List<GenerateEnemyData> staticEnemies;

        public List<GenerateEnemyData> verticalLineEnemies;
        public List<GenerateEnemyData> horizontalLineEnemies;

        [Header("Circle Stage")]
        public int circleMinValue;
        public int circleMaxValue;


        [Header("Dodge Stage")]
		public int dodgeMinValue;
		public int dodgeMaxValue;

        [Header("Mirror Stage")]
        public int mirrorMinValue;
        public int mirrorMaxValue;
    }
}
