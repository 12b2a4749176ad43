/*
 * Drives a cannon that sweeps its rotation back and forth between configured min and max angles
 * and has no timed shot. Each hit by a ship bullet is fired back out of its barrel along its
 * current facing, as a bullet of the same type. The hit leaves its health untouched.
 */
using Base;
using UnityEngine;

namespace Game
{
    public class MainEnemy_Cannon : MainEnemy
    {
        protected float currentAngle;
        protected bool toLeft;

        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            if (!paused)
            {
                if (toLeft)
                {
                    currentAngle -= Time.fixedDeltaTime * speedFactor * speedModifier * config.mainConfig.enemy_cannon_barrelSpeed;
                    // At either bound, the angle is clamped and the sweep direction flips.
                    if (currentAngle < config.mainConfig.enemy_cannon_minAngle)
                    {
                        currentAngle = config.mainConfig.enemy_cannon_minAngle;
                        toLeft = false;
                    }
                }
                else
                {
                    currentAngle += Time.fixedDeltaTime * speedFactor * speedModifier * config.mainConfig.enemy_cannon_barrelSpeed;
                    if (currentAngle > config.mainConfig.enemy_cannon_maxAngle)
                    {
                        currentAngle = config.mainConfig.enemy_cannon_maxAngle;
                        toLeft = true;
                    }
                }

                SetRotZ(currentAngle);
            }
        }

        /// <summary>
        /// Empty, so the base shot timer fires nothing.
        /// </summary>
        protected override void Shoot()
        {

        }

        public override bool TakeDamage(int damage, EnemyPiece contact, GameObject source)
        {
            MainBullet bullet = source.GetComponent<MainBullet>();
            if (bullet != null && bullet.IsShipBullet())
            {
                // Converts the degree angle to radians and adds 90 degrees so the shot follows the
                // cannon's up axis; 0 gives (0, 1).
                Vector2 c = new Vector2(Mathf.Cos((currentAngle * Mathf.Deg2Rad) + Mathf.PI / 2), Mathf.Sin((currentAngle * Mathf.Deg2Rad) + Mathf.PI / 2));

                bulletsLogic.Shoot(barrel.GetPosXY(), c, gameObject, bullet.type);

                // Returns true without lowering health, so ship bullets never destroy the cannon.
                return true;
            }

            return false;
        }

    }
}
