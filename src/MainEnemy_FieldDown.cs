/*
 * An indestructible zone that never shoots and sets the speed modifier of enemies and bullets that
 * enter it. Leaving the zone resets the modifier to 1, not to the value it had before.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_FieldDown : MainEnemy
    {
        protected override void Shoot ()
        {
        }

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
			return false;
        }

        private void OnTriggerEnter2D(Collider2D collision) 
        {
            var enemy = collision.GetComponent<MainEnemy>();
            if (enemy != null)
            {
                // Enemies get the modifier whatever their heading.
                enemy.speedModifier = config.mainConfig.enemy_fieldDown_speedModifier;
            }
            else
            {
                var bullet = collision.GetComponent<MainBullet>();
                if (bullet != null)
                {
                    float mod = config.mainConfig.enemy_fieldDown_speedModifier;
                    // With mod 0.5, a bullet moving down runs at half speed and one moving up runs
                    // at double speed. A bullet with y exactly 0 gets 1/mod.
                    bullet.SetSpeedModifier(bullet.direction.y < 0 ? mod : 1 / mod);
                }
            }            
        }

        private void OnTriggerExit2D(Collider2D collision) 
        {
            var enemy = collision.GetComponent<MainEnemy>();
            if (enemy != null)
            {
                enemy.speedModifier = 1;
            }
            else
            {
                var bullet = collision.GetComponent<MainBullet>();
                if (bullet != null)
                {
                    bullet.SetSpeedModifier(1);
                }
            }
        }
    }
}
