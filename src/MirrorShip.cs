/*
 * Handles one half of the mirror ship. Touching an enemy piece damages that piece by 1 and costs
 * coins. Every visual effect triggered on part1 is repeated on part2, so both halves look alike.
 * part2 does not forward, which stops the calls from recursing.
 */
using UnityEngine;

namespace Game
{
	public class MirrorShip : ShipBase
	{
		public MirrorStage mirrorStage;

		protected void OnTriggerEnter2D(Collider2D collision)
		{
			if (collision.tag == "Enemy")
			{
				EnemyPiece obstacle = collision.GetComponentInParent<EnemyPiece>();
				if (obstacle != null)
				{
					obstacle.parentEnemy.TakeDamage(1, obstacle);
					// The coin loss is passed as a negative gain.
					matchData.GainCoins(-config.upgradeConfig.coins_lostCoinsOtherStages);
					ShowLoseCoinsEffect();
				}
			}
		}

		public override void UpdateSprite()
		{
			base.UpdateSprite();
			if (this == mirrorStage.part1)
			{
				mirrorStage.part2.UpdateSprite();
			}
		}

		public override void ShowDestroyEffect()
		{
			base.ShowDestroyEffect();
			if (this == mirrorStage.part1)
			{
				mirrorStage.part2.ShowDestroyEffect();
			}
		}

		public override void ShowHitEffect()
		{
			base.ShowHitEffect();
			if (this == mirrorStage.part1)
			{
				mirrorStage.part2.ShowHitEffect();
			}
		}

		public override void StartFlashEffect()
		{
			base.StartFlashEffect();
			if (this == mirrorStage.part1)
			{
				mirrorStage.part2.StartFlashEffect();
			}
		}

		public override void StopFlashEffect()
		{
			base.StopFlashEffect();
			if (this == mirrorStage.part1)
			{
				mirrorStage.part2.StopFlashEffect();
			}
		}
	}
}
