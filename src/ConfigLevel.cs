/*
 * Level tuning asset, created from the Config/Level menu, that bundles game-wide settings with the
 * per-stage config objects. GetEnemyData turns an EnemyType into the EnemyData used for that
 * enemy. Dodge, mirror and circle obstacles get a new EnemyData carrying only a speed from their
 * stage config. Main-stage types start from CopyData of a template in mainConfig, then have
 * bulletType, isProp or isPersistent written over it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Order 1 lists this entry before the UI config asset, which uses order 2.
    /// </summary>
    [CreateAssetMenu(fileName = "Config", menuName = "Config/Level", order = 1)]
    public class ConfigLevel : ScriptableObject
    {
        #region Public Methods
        /// <summary>
        /// Returns null for any EnemyType without a case below, so callers receive no data for such
        /// a type.
        /// </summary>
        public EnemyData GetEnemyData(EnemyType type)
        {
            EnemyData data = null;

            switch (type)
            {
                // The circle obstacle takes its speed from enemy_bullet_speed. Dodge and mirror
                // read a field named enemy_obstacle_speed from their own configs.
                case EnemyType.CIRCLE_OBSTACLE:
                    data = new EnemyData {
                        speed = circleConfig.enemy_bullet_speed,
                    };
                    break;
                case EnemyType.DODGE_OBSTACLE:
                    data = new EnemyData {
                        speed = dodgeConfig.enemy_obstacle_speed,
                    };
                    break;
                case EnemyType.MIRROR_OBSTACLE:
                    data = new EnemyData {
                        speed = mirrorConfig.enemy_obstacle_speed,
                    };
                    break;

                // bulletType is the MainBulletType later passed to BulletsLogic.Shoot, so it
                // chooses the pool and damage values. Spinner, catapult, static and boss use
                // ENEMY_BULLET. Heavy, light, medium, star and reflector use ENEMY_BULLET_SMALL.
                // Charger and teleporter use their own types.
                case EnemyType.MAIN_SPINNER:
                    data = mainConfig.enemy_spinner_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET;
                    break;
                case EnemyType.MAIN_CANNON:
                    data = mainConfig.enemy_cannon_data.CopyData();
                    data.isProp = true;
                    break;
                case EnemyType.MAIN_CATAPULT:
                    data = mainConfig.enemy_catapult_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET;
                    break;
                case EnemyType.MAIN_CHARGER:
                    data = mainConfig.enemy_charger_data.CopyData();
                    data.bulletType = MainBulletType.CHARGER;
                    break;
                case EnemyType.MAIN_FIELDUP:
                    data = mainConfig.enemy_fieldUp_data.CopyData();
                    data.isProp = true;
                    break;
                case EnemyType.MAIN_FIELDDOWN:
                    data = mainConfig.enemy_fieldDown_data.CopyData();
                    data.isProp = true;
                    break;
                case EnemyType.MAIN_HEAVY:
                    data = mainConfig.enemy_heavy_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET_SMALL;
                    break;
                case EnemyType.MAIN_LIGHT:
                    data = mainConfig.enemy_light_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET_SMALL;
                    break;
                case EnemyType.MAIN_MEDIUM:
                    data = mainConfig.enemy_medium_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET_SMALL;
                    break;
                case EnemyType.MAIN_STAR:
                    data = mainConfig.enemy_star_data.CopyData();
                    data.isProp = true;
                    data.bulletType = MainBulletType.ENEMY_BULLET_SMALL;
                    break;
                case EnemyType.MAIN_PORTAL:
                    data = mainConfig.enemy_portal_data.CopyData();
                    data.isProp = true;
                    break;
                case EnemyType.MAIN_REFLECTOR:
                    data = mainConfig.enemy_reflector_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET_SMALL;
                    break;
                case EnemyType.MAIN_ROCK:
                    data = mainConfig.enemy_rock_data.CopyData();
                    data.isProp = true;
                    break;
                case EnemyType.MAIN_RUBBER:
                    data = mainConfig.enemy_rubber_data.CopyData();
                    data.isProp = true;
                    break;
                case EnemyType.MAIN_RUNE:
                    data = mainConfig.enemy_rune_data.CopyData();
                    // Only the rune and the boss set isPersistent. The rune also sets isProp.
                    data.isPersistent = true;
                    data.isProp = true;
                    break;

                case EnemyType.MAIN_BOSS:
                    data = mainConfig.enemy_boss_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET;
                    data.isPersistent = true;
                    data.isProp = true;
                    break;
                // The scout has no overrides, so its bulletType and flags are exactly what the
                // template's CopyData returns.
                case EnemyType.MAIN_SCOUT:
                    data = mainConfig.enemy_scout_data.CopyData();
                    break;
                case EnemyType.MAIN_SPLITTER:
                    data = mainConfig.enemy_splitter_data.CopyData();
                    data.isProp = true;
                    break;
                case EnemyType.MAIN_STATIC:
                    data = mainConfig.enemy_static_data.CopyData();
                    data.bulletType = MainBulletType.ENEMY_BULLET;
                    break;
                case EnemyType.MAIN_TELEPORTER:
                    data = mainConfig.enemy_teleporter_data.CopyData();
                    data.bulletType = MainBulletType.TELEPORTER;
                    break;
                case EnemyType.MAIN_WALL:
                    data = mainConfig.enemy_wall_data.CopyData();
                    data.isProp = true;
                    break;
            }

            // The switch assigns data only on a matching case.
            return data;
        }
        #endregion Public Methods

        #region Public Fields
        /// <summary>
        /// Two headers stack here, so the inspector shows "Game" and then "Intensity" above the
        /// first intensity field.
        /// </summary>
        [Header("Game")]

        [Header("Intensity")]
        public int game_startIntensity;
        public int game_intensityPerLevel;
        public int game_minIntensity;
        public int game_maxIntensity;

        public float game_startSpeedFactor;
        public float game_endSpeedFactor;

        [Header("Levels")]
        public int game_subLevelsPerLevel;
        /// <summary>
        /// Kept as a List so the number of entries is set in the inspector rather than in code.
        /// </summary>
        public List<int> game_expLevels;

        public float game_invincibleTime;

        [Header("Ships")]
        public List<ShipsConfig> shipConfigs;

        [Header("Upgrades")]
        public UpgradeConfig upgradeConfig;

        [Header("Runes")]
        public RuneConfig runeConfig;

        [Header("Style")]
        public StyleConfig styleConfig;

        [Header("Main Stage")]
        public MainConfig mainConfig;

        [Header("Dodge Stage")]
        public DodgeConfig dodgeConfig;

        [Header("Mirror Stage")]
        public MirrorConfig mirrorConfig;

        [Header("Circle Stage")]
        public CircleConfig circleConfig;
        #endregion Public Fields
    }
}
