/*
 * The reflector's shield piece cycles between two states. It stays off while a cooldown builds up
 * to enemy_reflector_shieldCooldown, then stays on for enemy_reflector_shieldDuration. Friendly
 * bullets that strike the shield are used up, and the bouncing kinds send a small enemy bullet
 * back along their reverse direction. The shield never counts toward keeping the enemy alive.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Reflector : MainEnemy
    {
		public EnemyPiece shieldPiece;

		protected float shieldCooldown;
		protected float shieldDuration;
        
        public override void ResetEnemy ()
        {
            base.ResetEnemy ();
            shieldCooldown = 0;
            shieldDuration = 0;
        }

        protected override void FixedUpdate ()
        {
            base.FixedUpdate ();
			if (!paused)
			{
				// With cooldown 3 and duration 2, the shield is off for 3 scaled seconds and on
				// for 2, over and over.
				if (shieldDuration > 0)
				{
					shieldDuration -= Time.fixedDeltaTime * speedFactor * speedModifier;
					shieldPiece.gameObject.SetActive (true);
				}
				else
				{
					shieldPiece.gameObject.SetActive (false);
					shieldCooldown += Time.fixedDeltaTime * speedFactor * speedModifier;
					if (shieldCooldown >= config.mainConfig.enemy_reflector_shieldCooldown)
					{
						shieldCooldown = 0;
						shieldDuration = config.mainConfig.enemy_reflector_shieldDuration;
					}
				}
			}
        }

		protected override bool IsStillAlive ()
		{
            // The shield piece is skipped, so the enemy dies once its other pieces are gone, even
            // with the shield up.
            foreach (var piece in pieces)
            {
                if (piece != shieldPiece && piece.gameObject.activeSelf && piece.health > 0)
                {
                    return true;
                }
            }
            return false;
		}

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
            if (contact == shieldPiece)
            {
                var bullet = source.GetComponent<MainBullet>();
                // Non-friendly bullets striking the shield get false and are not used up here.
                if (bullet != null && bullet.IsFriendlyBullet())
                {
                    if (bullet.IsBounceBullet())
                    {
						Vector2 dir = (mainStage.ship.GetPosXY () - barrel.GetPosXY ()).normalized;
						// A laser's position is its beam origin, so its reflection starts from the
						// shield piece instead.
						if (bullet.type == MainBulletType.LASER1 || bullet.type == MainBulletType.LASER2 || bullet.type == MainBulletType.LASER3)
						{
							bulletsLogic.Shoot (contact.GetPosXY(), -bullet.direction, this.gameObject, MainBulletType.ENEMY_BULLET_SMALL, false);
                    		bullet.ShowReflectEffect (contact.GetPosXY ());
						}
						else
						{
							bulletsLogic.Shoot (bullet.GetPosXY(), -bullet.direction, this.gameObject, MainBulletType.ENEMY_BULLET_SMALL, false);
                    		bullet.ShowReflectEffect (bullet.GetPosXY ());
						}
                    }
                    // True makes CheckCollision pool the friendly bullet, even when nothing
                    // bounced back.
                    return true;
                }
				return false;
            }
            return base.TakeDamage (damage, contact, source);
        }
    }
}
