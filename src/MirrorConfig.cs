/*
 * Serializable tuning values for the mirror stage: pattern counts, background scroll, spread speed
 * and obstacle speed.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class MirrorConfig
	{
		[Header("Patterns")]
		public int minPatternCount;
		public int maxPatternCount;
		public bool waitForEnemiesToStarPattern;

		public float backgroundSpeed;
		public float expandSpeed; 

		[Header("Obstacle")]
		public float enemy_obstacle_speed;
	}
}
