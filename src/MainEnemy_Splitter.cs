/*
 * A ship bullet that hits the splitter is used up and replaced by two bullets of the same type
 * from the barrel, at right angles to the bullet's heading. Other bullets get false and pass
 * through.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Splitter : MainEnemy
    {
        protected override void Shoot ()
        {
        }

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
            var bullet = source.GetComponent<MainBullet>();
            if (bullet != null && bullet.IsShipBullet())
            {
                Vector2 dir;
                // A mostly horizontal bullet splits up and down, and any other splits left and
                // right. A tie such as (0.7,0.7) goes left and right.
                if (Mathf.Abs (bullet.direction.x) > Mathf.Abs (bullet.direction.y))
                {
                    dir = new Vector2 (0, 1);
                }
                else
                {
                    dir = new Vector2 (1, 0);
                }
                bulletsLogic.Shoot (barrel.GetPosXY (), dir, this.gameObject, bullet.type, false);
                bulletsLogic.Shoot (barrel.GetPosXY (), -dir, this.gameObject, bullet.type, false);
                return true;
            }
            return false;
        }
    }
}
