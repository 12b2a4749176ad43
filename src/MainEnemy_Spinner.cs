/*
 * Each shot fires a ring of evenly spaced bullets. An angle that grows with scaled time rotates
 * the ring, so each ring is offset from the last.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Spinner : MainEnemy
    {
        float angle;

		public override void ResetEnemy ()
		{
			base.ResetEnemy ();
			angle = 0;
		}

        protected override void FixedUpdate ()
        {
            base.FixedUpdate ();
            if (!paused)
            {
				// The angle is in radians and grows by spinSpeed per scaled second.
				angle += Time.fixedDeltaTime * speedFactor * speedModifier * config.mainConfig.enemy_spinner_spinSpeed;
            }
        }

        protected override void Shoot ()
        {
			float count = config.mainConfig.enemy_spinner_bulletQuantity;
			for (int i = 0; i < count; i++)
			{
				// With count 4 and angle 0, the directions point at 0, 90, 180 and 270 degrees.
				Vector2 dir = new Vector2 (Mathf.Cos (angle + i * Mathf.PI * 2 / count), Mathf.Sin (angle + i * Mathf.PI * 2 / count));
				bulletsLogic.Shoot (GetPosXY (), dir, this.gameObject, enemyData.bulletType, false);
			}
        }
    }
}
