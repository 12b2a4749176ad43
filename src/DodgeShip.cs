/*
 * On touching a collider tagged Enemy that belongs to an EnemyPiece, deals 1 damage to that
 * piece's enemy, subtracts the configured coin penalty and shows the coin-loss effect.
 */
using UnityEngine;

namespace Game
{
    public class DodgeShip : ShipBase
    {
        public DodgeStage dodgeStage;

        protected void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.tag == "Enemy")
            {
                EnemyPiece piece = collision.GetComponentInParent<EnemyPiece>();

                if (piece != null)
                {
                    piece.parentEnemy.TakeDamage(1, piece, null);
                    matchData.GainCoins(-config.upgradeConfig.coins_lostCoinsOtherStages);
                    ShowLoseCoinsEffect();
                }
            }
        }
    }
}
