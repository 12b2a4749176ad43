/*
 * Holds serializable tuning values grouped under inspector headers for patterns, stage, ship,
 * bullets, enemy behaviour and per-enemy data. Enemy classes read it through config.mainConfig for
 * timers, burst counts and speed-field modifiers.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;
using System;

namespace Game 
{
    [Serializable]
    public class MainConfig
    {
		[Header ("Patterns")]
        public int minPatternCount;
        public int maxPatternCount;
        public bool waitForEnemiesToStarPattern;

		[Header ("Stage")]
		public float backgroundSpeed;

		[Header ("Ship")]
		public float shotChargeMaxTime;
		public float shotChargeMaxFactor;
		public float ammoPerShot;
		public float ammoRechargeRate;
		public float ammoRechargeCooldown;
		public float shieldDrainRate;
		public float shieldRechargeRate;
		public float shieldRechargeCooldown;
		public int enemyLoops_medium;
		public int enemyLoops_large;

		[Header ("Bullets")]
		public int bullet_enemy_damage;
		public float bullet_enemy_speed;
		public int bullet_enemySmall_damage;
		public float bullet_enemySmall_speed;
		public int bullet_friendly_damage;
		public float bullet_friendly_speed;
		public int bullet_friendlySmall_damage;
		public float bullet_friendlySmall_speed;
		public int bullet_charger_damage;
        public int bullet_teleporter_damage;
        public float bullet_teleporter_speed;
        public int bullet_ship1_damage;
		public float bullet_ship1_speed;
		public int bullet_ship2_damage;
		public float bullet_ship2_speed;
		public int bullet_ship3_damage;
		public float bullet_ship3_speed;
		public int bullet_laser1_damage;
		public int bullet_laser2_damage;
		public int bullet_laser3_damage;

		[Header ("EnemyData")]
		public int enemy_spinner_spinSpeed;
		/// <summary>
		/// Number of bullets in each spinner ring, spaced evenly around a full circle.
		/// </summary>
		public int enemy_spinner_bulletQuantity;
		/// <summary>
		/// Scaled seconds of shield-off time before the reflector raises its shield.
		/// </summary>
		public int enemy_reflector_shieldCooldown;
		/// <summary>
		/// Scaled seconds the reflector's shield stays up once raised.
		/// </summary>
		public int enemy_reflector_shieldDuration;
		/// <summary>
		/// Scaled seconds a teleporter must wait between skips along its path.
		/// </summary>
		public int enemy_teleporter_warpCooldown;
		/// <summary>
		/// How far a teleporter's movingTime jumps ahead on each skip.
		/// </summary>
		public float enemy_teleporter_warpTime;
		public float enemy_cannon_barrelSpeed;
		public float enemy_cannon_minAngle;
		public float enemy_cannon_maxAngle;
		public int enemy_boss_spinSpeed;
		public int enemy_boss_bulletQuantity;
        /// <summary>
        /// Applied to bullets moving up. Bullets moving the other way get its reciprocal.
        /// </summary>
        public float enemy_fieldUp_speedModifier;
        /// <summary>
        /// Applied to bullets moving down. Bullets moving the other way get its reciprocal.
        /// </summary>
        public float enemy_fieldDown_speedModifier;
        /// <summary>
        /// Number of bullets in a star burst. It is a float, but it is used as a loop count.
        /// </summary>
        public float enemy_star_divisions;

		[Header ("Loop Ships")]
		public EnemyData enemy_scout_data;
		public EnemyData enemy_light_data;
		public EnemyData enemy_medium_data;
		public EnemyData enemy_teleporter_data;
		public EnemyData enemy_spinner_data;
		public EnemyData enemy_reflector_data;
		public EnemyData enemy_heavy_data;

		[Header ("Static Ships")]
		public EnemyData enemy_static_data;
		public EnemyData enemy_catapult_data;
		public EnemyData enemy_charger_data;

		[Header ("Props")]
		public EnemyData enemy_cannon_data;
		public EnemyData enemy_splitter_data;
		public EnemyData enemy_portal_data;
		public EnemyData enemy_rune_data;
		public EnemyData enemy_boss_data;

        [Header("Obstacles")]
        public EnemyData enemy_fieldUp_data;
        public EnemyData enemy_fieldDown_data;
        public EnemyData enemy_rock_data;
        public EnemyData enemy_wall_data;
        public EnemyData enemy_star_data;
        public EnemyData enemy_rubber_data;
    }
}
