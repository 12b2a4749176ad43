/*
 * Holds inspector-editable tuning for the dodge stage, serialized so it nests inside a config
 * object. DodgeStage reads its pattern-wait flag and background speed.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class DodgeConfig
    {
        [Header("Patterns")]
        public int minPatternCount;
        public int maxPatternCount;
        public bool waitForEnemiesToStarPattern;
        public float backgroundSpeed;

        [Header("Obstacle")]
        public float enemy_obstacle_speed;
    }
}
