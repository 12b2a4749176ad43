/*
 * A pooled projectile moves by setting its rigidbody velocity from a stored speed, a unit
 * direction, the shared speedFactor and its own speedModifier, and it turns to face where it
 * travels. On each fixed step, unless paused, a teleporter-type bullet hops toward the ship, and a
 * bullet outside the screen goes back to bulletsLogic's pool. Trigger contacts go through
 * CheckCollision. It uses the bullet's type to choose between a shield reflect or absorb, damage
 * to an enemy, or damage to the ship, and then pools the bullet. The madeDamage, hitCount and
 * damagedEnemies fields are per-flight state that ResetBullet clears so a reused bullet starts
 * fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game 
{
    public class MainBullet : LevelMonoBehaviour
    {
		public Rigidbody2D rigidBody;
		public MainBulletType type;
        public Color bulletColor;
		public TrailRenderer trailRenderer;

        [HideInInspector] public int damage;
        /// <summary>
        /// The shooter. CheckCollision ignores contacts with this object, with the main ship's
        /// shield when this is the main ship, and with an enemy whose root is this object.
        /// </summary>
        [HideInInspector] public GameObject parentObject;
        /// <summary>
        /// Speed and direction are kept so that SetSpeedModifier can rebuild the velocity without
        /// the caller passing them again.
        /// </summary>
        [HideInInspector] public float speed;
        [HideInInspector] public Vector2 direction;
		/// <summary>
		/// Multiplier set by speed fields. A value of 1 leaves speed unchanged, and a new value
		/// replaces the old one rather than stacking with it.
		/// </summary>
		[HideInInspector] public float speedModifier = 1;
        /// <summary>
        /// Counts extra hits granted by the double-hit rune. Only the value 0 lets a bullet pass
        /// through an enemy.
        /// </summary>
        protected int hitCount;
        /// <summary>
        /// Latch that turns CheckCollision into a no-op once the bullet has been used up, so later
        /// contacts in the same flight do nothing.
        /// </summary>
        protected bool madeDamage;
        /// <summary>
        /// Scaled time built up by teleporter bullets between hops.
        /// </summary>
        protected float warpCooldown;
        /// <summary>
        /// Enemies already hit during this flight under the double-hit rune, so the same enemy
        /// cannot be hit twice by one bullet.
        /// </summary>
        protected List<EnemyBase> damagedEnemies = new List<EnemyBase> ();

        public virtual void ResetBullet ()
        {
            madeDamage = false;
            warpCooldown = 0;
            hitCount = 0;
            damagedEnemies.Clear ();
            speedModifier = 1;
            if (trailRenderer != null)
            {
                // Clearing the trail stops a reused bullet from drawing a streak from where it
                // last died.
                trailRenderer.Clear ();
            }
        }

        public virtual void SetVelocity (float spd, Vector2 dir)
        {
            speed = spd;
			direction = dir.normalized;
			// Example: spd 5 and dir (3,4) normalize to (0.6,0.8). With speedFactor 1 and
			// speedModifier 0.5, the velocity is (1.5,2).
			rigidBody.velocity = new Vector2 (direction.x * speed * speedFactor * speedModifier, direction.y * speed * speedFactor * speedModifier);
            LookAtDirection ();
        }

		public virtual void SetSpeedModifier (float m)
		{
			speedModifier = m;
			// Reapplies the stored speed and direction, so only the modifier changes.
			SetVelocity (speed, direction);
		}

        protected virtual void FixedUpdate ()
        {
            if (!paused)
            {
                if (type == MainBulletType.TELEPORTER)
                {
                    // The cooldown grows with game speed and with this bullet's modifier.
                    warpCooldown += Time.fixedDeltaTime * speedFactor * speedModifier;
                    if (warpCooldown > 1)
                    {
                        Vector2 shipPosition = levelLogic.mainStage.ship.GetPosXY ();
                        // Within 2 units the hop is skipped but the cooldown is not reset, so the
                        // bullet hops 1 unit on the first step it is farther than 2.
                        if (Vector2.Distance (GetPosXY (), shipPosition) > 2)
                        {
                            SetPosXY (Vector2.MoveTowards (GetPosXY (), shipPosition, 1), false);
                            warpCooldown = 0;
                        }
                    }
                }
                if (uiLogic.IsOutsideScreen (GetPosXY ()))
                {
                    PoolBullet ();
                }
            }
        }

        protected virtual void LookAtDirection ()
        {
            // Subtracting 90 makes direction (0,1) give rotation 0. For example, (1,0) gives -90
            // and (-1,0) gives 90. The modulo keeps the result between -360 and 360.
            float rotZ = ((Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg) - 90) % 360;
            SetRotZ (rotZ, false);
        }

        /// <summary>
        /// These type groups overlap. Ship and laser types belong to all four groups.
        /// FRIENDLY_BULLET causes effects, is friendly and bounces. FRIENDLY_BULLET_SMALL is only
        /// friendly. ENEMY_BULLET and CHARGER only bounce.
        /// </summary>
        public bool IsShipBullet ()
        {
            return type == MainBulletType.SHIP1 || type == MainBulletType.SHIP2 || type == MainBulletType.SHIP3 || type == MainBulletType.LASER1 || type == MainBulletType.LASER2 || type == MainBulletType.LASER3;
        }

        public bool CauseEffectBullet ()
        {
            return type == MainBulletType.SHIP1 || type == MainBulletType.SHIP2 || type == MainBulletType.SHIP3 || type == MainBulletType.LASER1 || type == MainBulletType.LASER2 || type == MainBulletType.LASER3 || type == MainBulletType.FRIENDLY_BULLET;
        }

        public bool IsFriendlyBullet ()
        {
            return type == MainBulletType.SHIP1 || type == MainBulletType.SHIP2 || type == MainBulletType.SHIP3 || type == MainBulletType.LASER1 || type == MainBulletType.LASER2 || type == MainBulletType.LASER3
			   || type == MainBulletType.FRIENDLY_BULLET || type == MainBulletType.FRIENDLY_BULLET_SMALL;
        }

		public bool IsBounceBullet ()
        {
            return type == MainBulletType.SHIP1 || type == MainBulletType.SHIP2 || type == MainBulletType.SHIP3 || type == MainBulletType.LASER1 || type == MainBulletType.LASER2 || type == MainBulletType.LASER3
			   || type == MainBulletType.ENEMY_BULLET || type == MainBulletType.CHARGER || type == MainBulletType.FRIENDLY_BULLET;
        }

        /// <summary>
        /// Returns true only when this contact used up the bullet. A double-hit pass-through or a
        /// refused hit returns false, and the laser relies on this to find where its beam stops.
        /// </summary>
        protected bool CheckCollision (Collider2D collider, Vector2 pos)
        {
            bool r = false;
            // Every contact is ignored after the bullet has hit or before the stage has started.
            if (!madeDamage && levelLogic.mainStage.stageData.stageStarted)
            {
                if (collider.gameObject.tag == "Shield")
                {
                    if (parentObject != levelLogic.mainStage.mainShip.gameObject)
                    {
                        if (IsBounceBullet ())
                        {
							// The reflected shot is a new FRIENDLY_BULLET fired backwards and
							// owned by the main ship, so it can hurt enemies, while this bullet is
							// pooled.
							bulletsLogic.Shoot (pos, -direction, levelLogic.mainStage.mainShip.gameObject, MainBulletType.FRIENDLY_BULLET, false);
                            if (matchData.rune_doubleReflect)
                            {
                                var bul = bulletsLogic.Shoot (pos, -direction, levelLogic.mainStage.mainShip.gameObject, MainBulletType.FRIENDLY_BULLET, false);
                                // The second reflected bullet travels at 80% speed, so speed 10
                                // becomes 8, which keeps the two bullets apart.
                                bul.SetVelocity (bul.speed * 0.8f, bul.direction);
                            }
                            ShowReflectEffect (pos);
                        }
                        else
                        {
                            ShowAbsorbEffect (pos);
                        }
                        r = true;
                        madeDamage = true;
                        PoolBullet ();
                    }
                }
                else if (IsFriendlyBullet ())
                {
                    if (collider.gameObject.tag == "Enemy")
                    {	
					    // Searching parents lets colliders sit on child objects of the piece.
					    EnemyPiece piece = collider.gameObject.GetComponentInParent<EnemyPiece> ();
						// The Contains check runs before TakeDamage, so an enemy already hit is
						// not damaged again. A false result from TakeDamage means the enemy
						// refused the hit and the bullet flies on.
						if (piece != null && parentObject != piece.parentEnemy.gameObject 
						&& !damagedEnemies.Contains (piece.parentEnemy) && piece.parentEnemy.TakeDamage (damage, piece, this.gameObject))
                        {
                            // With the double-hit rune, the first hit on a non-prop enemy records
                            // that enemy and lets the bullet continue. For example, it hits A with
                            // hitCount 0 and goes on, then hits B with hitCount 1 and is pooled.
                            if (CauseEffectBullet () && !piece.parentEnemy.enemyData.isProp && matchData.rune_doubleHit && hitCount == 0)
                            {
                                hitCount++;
                                damagedEnemies.Add (piece.parentEnemy);
                            }
                            else
                            {
                                madeDamage = true;
                                r = true;
                                PoolBullet ();
                            }
						}
                    }
                }
                else
                {
                    // Non-friendly bullets can damage only enemies marked as props.
                    if (collider.gameObject.tag == "Enemy")
                    {	
					    EnemyPiece piece = collider.gameObject.GetComponentInParent<EnemyPiece> ();
                        if (piece != null && piece.parentEnemy.enemyData.isProp && parentObject != piece.parentEnemy.gameObject && piece.parentEnemy.TakeDamage (damage, piece, this.gameObject))
                        {
                            madeDamage = true;
                            r = true;
                            PoolBullet ();
                        }
                    }
                    else if (collider.gameObject.tag == "Ship")
                    {
                        MainShip ship = collider.gameObject.GetComponentInParent<MainShip> ();
                        // While the ship's shield object is active, the body does not take the
                        // hit, because shield contacts are handled by the "Shield" branch above.
                        if (ship != null && parentObject != ship.gameObject && !ship.shield.activeSelf)
                        {
                            levelLogic.mainStage.TakeDamage (damage);
							madeDamage = true;
                            r = true;
							PoolBullet ();
                        }
                    }
                }
            }
            return r;
        }

        protected virtual void OnTriggerEnter2D (Collider2D collision) 
        {
            // The result is ignored here and matters only to the laser's cast.
            CheckCollision (collision, GetPosXY ());
        }

		/// <summary>
		/// Virtual so that the laser can stop CheckCollision from pooling it early.
		/// </summary>
		public virtual void PoolBullet ()
        {
            bulletsLogic.PoolBullet (this);
        }

        /// <summary>
        /// Reflect and bounce share a particle but play different sounds. Absorb, hit-wall,
        /// hit-metal and discard share the absorb particle, and discard plays no sound.
        /// </summary>
        public void ShowReflectEffect (Vector2 pos)
        {
			SoundManager.instance.PlaySound (audioLogic.shipShieldReflect);
            particlesLogic.ShowParticles (particlesLogic.bulletReflect, pos, bulletColor, bulletColor);
        }

        public void ShowBounceEffect (Vector2 pos)
        {
			SoundManager.instance.PlaySound (audioLogic.enemyBounce);
            particlesLogic.ShowParticles (particlesLogic.bulletReflect, pos, bulletColor, bulletColor);
        }

        public void ShowAbsorbEffect (Vector2 pos)
        {
			SoundManager.instance.PlaySound (audioLogic.shipShieldAbsorb);
            particlesLogic.ShowParticles (particlesLogic.bulletAbsorb, pos, bulletColor, bulletColor);
        }

        public void ShowHitWallEffect (Vector2 pos)
        {
			SoundManager.instance.PlaySound (audioLogic.enemyHitWall);
            particlesLogic.ShowParticles (particlesLogic.bulletAbsorb, pos, bulletColor, bulletColor);
        }

        public void ShowHitMetalEffect (Vector2 pos)
        {
			SoundManager.instance.PlaySound (audioLogic.enemyHitMetal);
            particlesLogic.ShowParticles (particlesLogic.bulletAbsorb, pos, bulletColor, bulletColor);
        }

        public void ShowDiscardEffect (Vector2 pos)
        {
            particlesLogic.ShowParticles (particlesLogic.bulletAbsorb, pos, bulletColor, bulletColor);
        }
    }
}
