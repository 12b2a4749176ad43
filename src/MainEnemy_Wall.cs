/*
 * Only SHIP2, SHIP3, LASER2 and LASER3 damage the wall, with double damage under the wall rune.
 * Other bullets show the wall-hit effect. Every path returns true, so a bullet that hits is used
 * up.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Wall : MainEnemy
    {
        protected override void Shoot ()
        {
        }

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
            var bullet = source.GetComponent<MainBullet>();
            if (bullet != null)
            {
                if (bullet.type == MainBulletType.SHIP2 || bullet.type == MainBulletType.SHIP3 ||
                    bullet.type == MainBulletType.LASER2 || bullet.type == MainBulletType.LASER3)
                {
				    return base.TakeDamage (matchData.rune_doubleDamageWall ? damage * 2 : damage, contact, source);
                }
                bullet.ShowHitWallEffect (bullet.GetPosXY ());
            }
            return true;
        }
    }
}
