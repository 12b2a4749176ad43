/*
 * Serializable tuning values for the circle stage: pattern counts, background and rotation speeds,
 * plus enemy bullet difficulty and speed.
 */
namespace Game {
	using System;
	using UnityEngine;

	[Serializable]
	public class CircleConfig {
		[Header("Patterns")]
		public int 		minPatternCount;
		public int 		maxPatternCount;
		public bool 	waitForEnemiesToStarPattern;
		public float 	backgroundSpeed;
		public float	rotateSpeed;
		public float 	barrelRotateSpeed;

		[Header("Bullet")]
		public int		enemy_bullet_difficulty;
		public float 	enemy_bullet_speed;
	}
}
