/*
 * Pools bullet objects with one stack per MainBulletType, so fired bullets are reused instead of
 * being destroyed and re-created. Shoot takes a pooled bullet, or instantiates the matching prefab
 * when the stack is empty. It then sets damage and speed from config.mainConfig, activates and
 * places the bullet, optionally plays a sound, and records it as active. PoolBullet returns one
 * bullet, and PoolActiveBullets returns every active one at once. Awake must run before any Shoot
 * or Pool call, because it creates the stacks and the active list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class BulletsLogic : LevelMonoBehaviour
    {
        #region Static Fields
        /// <summary>
        /// Set in Awake, so callers can reach the pool without a scene lookup.
        /// </summary>
        public static BulletsLogic instance = null;
        #endregion Static Fields

        #region Public Fields
        /// <summary>
        /// These are prefabs cloned only when the stack for their type is empty. Each clone's type
        /// field decides which stack PoolBullet later pushes it onto.
        /// </summary>
        public MainBullet enemyBullet;
        public MainBullet enemySmallBullet;
        public MainBullet frienlyBullet;
        public MainBullet frienlySmallBullet;
        public MainBullet mainCharger;
        public MainBullet mainTelerporter;
        public MainBullet mainShip1;
        public MainBullet mainShip2;
        public MainBullet mainShip3;
        public MainBullet mainLaser1;
        public MainBullet mainLaser2;
        public MainBullet mainLaser3;
        #endregion Public Fields

        //Private Fields
        Dictionary<MainBulletType, Stack<MainBullet>> bullets;
        /// <summary>
        /// Holds the bullets handed out by Shoot that no pool method has returned yet.
        /// PoolActiveBullets walks this list to recall them all.
        /// </summary>
        List<MainBullet> activeBullets;

        #region Unity Methods
        // Use this for initialization
        void Awake ()
        {
            instance = this;
            // Creates one empty stack per bullet type. Shoot, PoolBullet and PoolActiveBullets all
            // index this dictionary directly, so a type missing here throws KeyNotFoundException.
            bullets = new Dictionary<MainBulletType, Stack<MainBullet>>
            {
                {MainBulletType.ENEMY_BULLET, new Stack<MainBullet>() },
                {MainBulletType.ENEMY_BULLET_SMALL, new Stack<MainBullet>() },
                {MainBulletType.FRIENDLY_BULLET, new Stack<MainBullet>() },
                {MainBulletType.FRIENDLY_BULLET_SMALL, new Stack<MainBullet>() },
                {MainBulletType.CHARGER, new Stack<MainBullet>() },
                {MainBulletType.TELEPORTER, new Stack<MainBullet>() },
                {MainBulletType.SHIP1, new Stack<MainBullet>() },
                {MainBulletType.SHIP2, new Stack<MainBullet>() },
                {MainBulletType.SHIP3, new Stack<MainBullet>() },
                {MainBulletType.LASER1, new Stack<MainBullet>() },
                {MainBulletType.LASER2, new Stack<MainBullet>() },
                {MainBulletType.LASER3, new Stack<MainBullet>() },
            };

            activeBullets = new List<MainBullet>();
        }

        #endregion Unity Methods

        #region Public Methods
        /// <summary>
        /// Returns a ready, moving bullet of bulletType, starting at startPos and heading along
        /// dir. It also stores parentObject on the bullet and registers the bullet as active. For
        /// example, SHIP2 reuses a pooled SHIP2 bullet if there is one, applies bullet_ship2_damage
        /// and bullet_ship2_speed, and plays bulletMainShip.
        /// </summary>
        public MainBullet Shoot(Vector2 startPos, Vector2 dir, GameObject parentObject, MainBulletType bulletType, bool playSound = true)
        {
            MainBullet bullet = null;
            // Enemy, friendly, charger and teleporter types keep this default sound. Only the
            // laser and ship cases replace it.
            var bulletSound = audioLogic.bulletEnemy;
            int damage = 0;
            float speed = 0;
            
            // Stacks hand back the most recently pooled bullet first. When the stack is empty,
            // bullet stays null and the switch below instantiates a prefab.
            if (bullets[bulletType].Count > 0)
            { 
                bullet = bullets[bulletType].Pop();
            }

            // Each case fills in a missing bullet from its own prefab, then reads damage and, for
            // most types, speed from mainConfig. Changing a value in the config asset therefore
            // changes newly fired bullets and reused ones alike.
            switch (bulletType)
            {
                case MainBulletType.ENEMY_BULLET:
                    if (bullet == null)
                    {
                        bullet = Instantiate(enemyBullet).GetComponent<MainBullet>();
                    }
                    damage = config.mainConfig.bullet_enemy_damage;
                    speed = config.mainConfig.bullet_enemy_speed;
                    break;
                case MainBulletType.ENEMY_BULLET_SMALL:
                    if (bullet == null)
                    {
                        bullet = Instantiate(enemySmallBullet).GetComponent<MainBullet>();
                    }
                    damage = config.mainConfig.bullet_enemySmall_damage;
                    speed = config.mainConfig.bullet_enemySmall_speed;
                    break;
                case MainBulletType.FRIENDLY_BULLET:
                    if (bullet == null)
                    {
                        bullet = Instantiate(frienlyBullet).GetComponent<MainBullet>();
                    }
                    damage = config.mainConfig.bullet_friendly_damage;
                    speed = config.mainConfig.bullet_friendly_speed;
                    break;
                case MainBulletType.FRIENDLY_BULLET_SMALL:
                    if (bullet == null)
                    {
                        bullet = Instantiate(frienlySmallBullet).GetComponent<MainBullet>();
                    }
                    damage = config.mainConfig.bullet_friendlySmall_damage;
                    speed = config.mainConfig.bullet_friendlySmall_speed;
                    break;


                
                case MainBulletType.LASER1:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainLaser1).GetComponent<MainBullet>();
                    }
                    bulletSound = audioLogic.bulletMainLaser;
                    damage = config.mainConfig.bullet_laser1_damage;
                    // Lasers and the charger take no speed from config and pass 0 to SetVelocity.
                    speed = 0;
                    break;
                
                case MainBulletType.LASER2:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainLaser2).GetComponent<MainBullet>();
                    }
                    bulletSound = audioLogic.bulletMainLaser;
                    damage = config.mainConfig.bullet_laser2_damage;
                    speed = 0;
                    break;

                case MainBulletType.LASER3:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainLaser3).GetComponent<MainBullet>();
                    }
                    bulletSound = audioLogic.bulletMainLaser;
                    damage = config.mainConfig.bullet_laser3_damage;
                    speed = 0;
                    break;


                case MainBulletType.CHARGER:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainCharger).GetComponent<MainBullet>();
                    }
                    damage = config.mainConfig.bullet_charger_damage;
                    speed = 0;
                    break;
                case MainBulletType.SHIP1:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainShip1).GetComponent<MainBullet>();
                    }
                    bulletSound = audioLogic.bulletMainShip;
                    damage = config.mainConfig.bullet_ship1_damage;
                    speed = config.mainConfig.bullet_ship1_speed;
                    break;
                case MainBulletType.SHIP2:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainShip2).GetComponent<MainBullet>();
                    }
                    bulletSound = audioLogic.bulletMainShip;
                    damage = config.mainConfig.bullet_ship2_damage;
                    speed = config.mainConfig.bullet_ship2_speed;
                    break;
                case MainBulletType.SHIP3:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainShip3).GetComponent<MainBullet>();
                    }
                    bulletSound = audioLogic.bulletMainShip;
                    damage = config.mainConfig.bullet_ship3_damage;
                    speed = config.mainConfig.bullet_ship3_speed;
                    break;
                case MainBulletType.TELEPORTER:
                    if (bullet == null)
                    {
                        bullet = Instantiate(mainTelerporter).GetComponent<MainBullet>();
                    }
                    damage = config.mainConfig.bullet_teleporter_damage;
                    speed = config.mainConfig.bullet_teleporter_speed;
                    break;
            }

            // The bullet is always reparented under this pool object. parentObject is only stored
            // on the bullet, not used as its transform parent.
            bullet.parentObject = parentObject;
            bullet.gameObject.transform.SetParent(this.transform);
            bullet.SetPosXY(startPos, false);
            bullet.damage = damage;
            // Bullets that came from the pool were deactivated when pooled, so they are switched
            // back on before ResetBullet and SetVelocity run on them.
            bullet.gameObject.SetActive(true);
            bullet.ResetBullet();

            bullet.SetVelocity(speed, dir);
            // Callers pass false to fire without triggering a sound.
            if (playSound)
            {
                SoundManager.instance.PlaySound(bulletSound);
            }
            activeBullets.Add(bullet);
            return bullet;
        }

        /// <summary>
        /// Deactivates the bullet and pushes it onto the stack for its own type field, not the type
        /// it was fired as. The bullet is then dropped from the active list.
        /// </summary>
        public void PoolBullet(MainBullet mainBullet)
        {
            mainBullet.gameObject.SetActive(false);
            bullets[mainBullet.type].Push(mainBullet);
            activeBullets.Remove(mainBullet);
        }

        /// <summary>
        /// Recalls every active bullet, showing each one's discard effect at its current position
        /// before hiding and stacking it.
        /// </summary>
        public void PoolActiveBullets()
        {
            foreach (var item in activeBullets)
            {
                item.ShowDiscardEffect(item.GetPosXY());
                item.gameObject.SetActive(false);
                bullets[item.type].Push(item);
            }

            // The list is cleared once after the loop. Removing items inside the foreach would
            // throw InvalidOperationException, because a List cannot change while it is being
            // enumerated.
            activeBullets.Clear();
        }
        #endregion Public Methods
    }
}
