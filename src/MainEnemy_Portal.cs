/*
 * Portals pair with each other. On reset, each portal links both ways with the first other portal
 * found that has no partner. Pooling a portal unlinks its partner so the partner can pair again. A
 * ship bullet that hits a paired portal is fired again from the partner's barrel with the same
 * direction and type. The portal spins and never shoots.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Portal : MainEnemy
    {
        [HideInInspector] public MainEnemy_Portal otherPortal;

        public override void ResetEnemy ()
        {
            base.ResetEnemy ();
            otherPortal = null;
            var allPortals = FindObjectsOfType<MainEnemy_Portal>();
            foreach (var portal in allPortals)
            {
                // A portal that finds no free partner stays unpaired until a later portal's reset
                // picks it.
                if (portal != this && portal.otherPortal == null)
                {
                    otherPortal = portal;
                    portal.otherPortal = this;
                    break;
                }
            }
        }

        /// <summary>
        /// Frees the partner to pair again, so it no longer fires through a pooled portal.
        /// </summary>
        public override void PoolEnemy ()
        {
            if (otherPortal != null)
            {
                otherPortal.otherPortal = null;
            }
            base.PoolEnemy ();
        }

        protected override void FixedUpdate ()
        {
            base.FixedUpdate ();
            if (!paused)
            {
                // Turns by 60 times the scaled step each fixed update.
                SetRotZ (Time.fixedDeltaTime * speedFactor * speedModifier * 60, true);
            }
        }

        protected override void Shoot ()
        {
        }

        public override bool TakeDamage (int damage, EnemyPiece contact, GameObject source)
        {
            var b = source.GetComponent<MainBullet> ();
            // Other bullets, and any bullet hitting an unpaired portal, get false, so
            // CheckCollision lets them fly on.
            if (b != null && b.IsShipBullet () && otherPortal != null)
            {
                bulletsLogic.Shoot (otherPortal.barrel.GetPosXY (), b.direction, otherPortal.gameObject, b.type, false);
				return true;
            }
        	return false;
        }
    }
}
