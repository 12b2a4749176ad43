/*
 * Moves a pooled circle-stage enemy outward from the stage container's centre along its own angle,
 * so its ray turns as the container rotates. Each unpaused physics tick lengthens the travelled
 * distance and either calls Kill past three quarters of the screen height or repositions the
 * enemy. Pooling hands it back to EnemiesLogic.
 */
namespace Game {

	using UnityEngine;

	public class CircleEnemy : EnemyBase {
		public int 			divisions;

		/// <summary>
		/// Stage controller
		/// </summary>
		[HideInInspector]
		public CircleStage 	circleStage;

		/// <summary>
		/// Increase angle
		/// </summary>
		[HideInInspector]
		public float		angle;

		[HideInInspector]
		public bool			rotateLeft;

		/// <summary>
		/// Radial distance from the container centre; ResetEnemy zeroes it so a reused enemy starts
		/// at the centre again.
		/// </summary>
		private float 		distance;

		public override void ResetEnemy() {
			base.ResetEnemy();

			distance = 0f;
		}

		protected virtual void FixedUpdate() {
			if (!paused) {
				distance += Time.fixedDeltaTime * speedFactor * enemyData.speed;

				if (distance > (uiLogic.configUI.screenHeight * (3f/4f))) {
					Kill();
				} else {
					UpdatePosition();
				}
			}
		}

		//----- UpdatePosition -----
		public void UpdatePosition() {
			// Polar to Cartesian with the container's z rotation added to the enemy angle; e.g. 30
			// + 60 = 90 degrees puts the enemy straight above the centre at the given distance.
			float x = circleStage.container.transform.position.x + Mathf.Cos((circleStage.container.transform.localEulerAngles.z + angle) * Mathf.Deg2Rad) * distance;
			float y = circleStage.container.transform.position.y + Mathf.Sin((circleStage.container.transform.localEulerAngles.z + angle) * Mathf.Deg2Rad) * distance;

			SetPosXY(x, y);

			SetRotZ(Time.fixedDeltaTime * speedFactor * 90f * (rotateLeft ? 1 : -1), true);
		}

		public override float GetDifficultyFactor() {
			return (float)divisions / 10f;
		}

		//----- SetScale -----
		public void SetScale(int v) {
			float s = 1 + 0.5f * (UnityEngine.Random.value * v / 50);
			SetScaleXY(s, s);
		}

		public override void PoolEnemy() {
			enemiesLogic.PoolCircleEnemy(this);
		}
	}
}
