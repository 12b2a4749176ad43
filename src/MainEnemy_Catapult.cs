/*
 * Fires a three-bullet spread at the ship only while standing still: one aimed straight and two
 * turned 30 degrees to either side.
 */
using Base;
using UnityEngine;

namespace Game
{
    public class MainEnemy_Catapult : MainEnemy
    {
        protected override void Shoot()
        {
            if (!moving)
            {
                Vector2 c = (mainStage.ship.GetPosXY() - barrel.GetPosXY()).normalized;
                // Atan2 gives the aim in radians, so PI/6 is the 30-degree spread.
                float angle = Mathf.Atan2(c.y, c.x);

                Vector2 c1 = new Vector2(Mathf.Cos(angle + Mathf.PI / 6), Mathf.Sin(angle + Mathf.PI / 6));
                Vector2 c2 = new Vector2(Mathf.Cos(angle - Mathf.PI / 6), Mathf.Sin(angle - Mathf.PI / 6));

                bulletsLogic.Shoot(barrel.GetPosXY(), c, gameObject, enemyData.bulletType, true);
                bulletsLogic.Shoot(barrel.GetPosXY(), c1, gameObject, enemyData.bulletType);
                bulletsLogic.Shoot(barrel.GetPosXY(), c2, gameObject, enemyData.bulletType);
            }
        }        
    }
}
