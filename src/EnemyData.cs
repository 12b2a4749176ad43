/*
 * Holds per-type enemy tuning, serialized in config and loaded by enemies through
 * config.GetEnemyData in ResetEnemy. CopyData returns a new instance with all nine fields copied,
 * so a caller can change the copy without touching the config entry.
 */
using Base;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class EnemyData
    {
        public int difficulty;
        public int minIntensity;
        public int coins;
        public float speed;
        public float shotCooldown;
        public bool isProp;
        public bool isPersistent;
        public MainBulletType bulletType;
        public int health = 1;

        public EnemyData CopyData()
        {
            EnemyData e = new EnemyData() { 
                difficulty = difficulty, 
                minIntensity = minIntensity,
                health = health,
                coins = coins,
                speed = speed,
                shotCooldown = shotCooldown,
                isProp = isProp,
                isPersistent = isPersistent,
                bulletType = bulletType
            };
            return e;
        }
    }
}
