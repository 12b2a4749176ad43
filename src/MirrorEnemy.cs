/*
 * Moves a mirror-stage obstacle straight down and kills it once its Y drops below -1. Each piece
 * gets its own local vertical offset and speed, chosen so it slides back to local y 0 just as the
 * enemy reaches the ship's height.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class MirrorEnemy : EnemyBase
	{
		[HideInInspector]
		public MirrorStage mirrorStage;

		/// <summary>
		/// Holds one speed per piece, indexed like pieces. ResetEnemy must clear it before
		/// SetPiecesOffset refills it.
		/// </summary>
		private List<float> piecesSpeed = new List<float>();

		public override void ResetEnemy()
		{
			base.ResetEnemy();
			piecesSpeed.Clear ();
		}

		protected virtual void FixedUpdate()
		{
			if (!paused) {
				if (GetPosY() < -1) {
					Kill ();
				} else {
					SetPosY (-Time.fixedDeltaTime * speedFactor * enemyData.speed, true);
					UpdatePiecesPosition ();
				}
			}
		}

		public override float GetDifficultyFactor()
		{
			int fields = 0;
			foreach (EnemyPiece piece in pieces) {
				if (piece.gameObject.activeSelf) {
					fields++;
				}
			}

			// Fraction of pieces still active; with no pieces, the float division gives NaN.
			return (float)fields / (float)pieces.Count;
		}

		private void UpdatePiecesPosition()
		{
			for (int i = 0; i < pieces.Count; i++) {
				EnemyPiece piece = pieces [i];
				if (piece.gameObject.activeSelf) {
					float speed = piecesSpeed [i];
					piece.transform.localPosition = new Vector3 (piece.transform.localPosition.x, piece.transform.localPosition.y - speed * Time.fixedDeltaTime * speedFactor, piece.transform.localPosition.z);
				}
			}
		}

		public void SetPiecesOffset(int v)
		{
			// The time, at speed factor 1, for the enemy to fall to the ship's height. Because
			// enemy and pieces both scale by speedFactor, pieces still arrive together with the
			// enemy at other factors.
			float totalOffset = (GetPosY () - parentStage.ship.GetPosY ()) / enemyData.speed;
			foreach (EnemyPiece piece in pieces) {
				float localPosY = UnityEngine.Random.value * 2;
				// Offset is rounded from 0..2 plus up to 2·v/50. For example, v 50 allows up to 4.
				// A piece with offset 2 and totalOffset 4 moves at 0.5 per second.
				localPosY += UnityEngine.Random.value * 2 * v / 50;
				localPosY = Mathf.Round (localPosY);
				piece.transform.localPosition = new Vector3 (piece.transform.localPosition.x, localPosY, piece.transform.localPosition.z);
				piecesSpeed.Add (localPosY / totalOffset);
			}
		}

		public override void PoolEnemy()
		{
			enemiesLogic.PoolMirrorEnemy(this);
		}
	}
}
