/*
 * Drives a boss that spins at the configured speed and fires a full ring of evenly spaced bullets
 * whose starting angle turns with it. Its Kill also forces the main stage to end.
 */
using UnityEngine;

namespace Game
{
    public class MainEnemy_Boss : MainEnemy
    {
        private float angle;

        public override void ResetEnemy()
        {
            base.ResetEnemy();

            angle = 0;
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            if (!paused)
            {
                // angle is in radians; the same step converted with Rad2Deg spins the sprite, so
                // the bullet ring turns in step with it.
                angle += Time.fixedDeltaTime * speedFactor * speedModifier * config.mainConfig.enemy_boss_spinSpeed;

                SetRotZ(Time.fixedDeltaTime * speedFactor * speedModifier * config.mainConfig.enemy_boss_spinSpeed * Mathf.Rad2Deg, true);
            }
        }

        protected override void Shoot()
        {
            float qnt = config.mainConfig.enemy_boss_bulletQuantity;

            for (int i = 0; i < qnt; i++)
            {
                // With qnt 8, bullets are spaced 45 degrees apart.
                Vector2 c = new Vector2(Mathf.Cos(angle + i * Mathf.PI * 2 / qnt), Mathf.Sin(angle + i * Mathf.PI * 2 / qnt));
                bulletsLogic.Shoot(GetPosXY(), c, gameObject, enemyData.bulletType, false);
            }
        }

        public override void Kill()
        {
            base.Kill();

            // Runs after base Kill has removed and pooled the boss.
            mainStage.ForceEndStage(true);
        }
    }
}
