/*
 * The star's active pieces each spin. When a bullet that causes effects hits, the star fires a
 * burst of enemy_star_divisions bullets, evenly spaced from a random start angle. It never calls
 * the base damage, so it cannot be hurt, and it always returns true, so every bullet that hits it
 * is used up.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Star : MainEnemy
    {
        protected override void Shoot ()
        {
        }

        protected override void FixedUpdate ()
        {
            base.FixedUpdate ();
            if (!paused)
            {
                foreach (var piece in pieces)
                {
                    if (piece.gameObject.activeSelf)
                    {
                        piece.SetRotZ (Time.fixedDeltaTime * speedFactor * speedModifier * 60, true);
                    }
                }
            }
        }

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
            var b = source.GetComponent<MainBullet> ();
            if (b != null && b.CauseEffectBullet ())
            {
                float angle = Random.value * Mathf.PI * 2;
                float count = config.mainConfig.enemy_star_divisions;
                for (int i = 0; i < count; i++)
                {
				    // With count 5, the bullets are 72 degrees apart, starting from the random
				    // angle.
				    Vector2 dir = new Vector2 (Mathf.Cos (angle + i * Mathf.PI * 2 / count), Mathf.Sin (angle + i * Mathf.PI * 2 / count));
				    bulletsLogic.Shoot (GetPosXY (), dir, this.gameObject, enemyData.bulletType, false);
                }
                b.ShowHitMetalEffect (b.GetPosXY ());
            }
        	return true;
        }
    }
}
