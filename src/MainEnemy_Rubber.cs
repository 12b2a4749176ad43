/*
 * The rubber never shoots and takes no damage. A bouncing bullet that is not friendly sends a
 * small enemy bullet back with its x direction mirrored. For example, (0.6,-0.8) becomes
 * (-0.6,-0.8). It always returns true, so the hitting bullet is used up.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Rubber : MainEnemy
    {
        protected override void Shoot ()
        {
        }

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
            var bullet = source.GetComponent<MainBullet>();
            if (bullet != null && bullet.IsBounceBullet() && !bullet.IsFriendlyBullet())
            {
                bulletsLogic.Shoot (bullet.GetPosXY (), new Vector2 (-bullet.direction.x, bullet.direction.y), this.gameObject, MainBulletType.ENEMY_BULLET_SMALL, false);
                bullet.ShowBounceEffect (bullet.GetPosXY ());
            }
            return true;
        }
    }
}
