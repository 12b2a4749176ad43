/*
 * When an enemy-tagged collider touches the circle-stage ship, deals one damage to that piece's
 * parent enemy and subtracts the configured coin penalty.
 */
namespace Game {

	using UnityEngine;

	public class CircleShip : ShipBase {
		protected void OnTriggerEnter2D(Collider2D collision) {
			if (collision.tag == "Enemy") {
				EnemyPiece p = collision.GetComponentInParent<EnemyPiece>();

				if (p != null) {
					p.parentEnemy.TakeDamage(1, p);
					matchData.GainCoins(-config.upgradeConfig.coins_lostCoinsOtherStages);
					ShowLoseCoinsEffect();
				}
			}
		}
	}
}
