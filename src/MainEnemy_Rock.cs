/*
 * The rock never shoots. Only friendly bullets damage it, with double damage under the wall rune.
 * Any other source gets true without damage, so a bullet is used up.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Rock : MainEnemy
    {
        protected override void Shoot ()
        {
        }

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
            var bullet = source.GetComponent<MainBullet>();
            if (bullet != null && bullet.IsFriendlyBullet())
            {
                return base.TakeDamage (matchData.rune_doubleDamageWall ? damage * 2 : damage, contact, source);
            }
            return true;
        }
    }
}
