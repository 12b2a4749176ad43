/*
 * Mutable state of one match: level progress, intensity and speed, ship health, ammo, shield and
 * coins, rune flags and upgrade levels. UpdateIntensity turns level and sub-level into an
 * intensity inside the configured range and interpolates the speed factor from it, reading config
 * through LevelLogic.instance. The percent getters clamp the stored value into range before
 * dividing, so they also correct it.
 */
namespace Game {
	using UnityEngine;

	public class MatchData {
		public float match_speedFactor = 1f;
		public int match_intensity;
		public int match_level;
		public int match_subLevel;
		public float match_invincibleTime = 0f;
		public float match_coinsCollected = 0f;
		public int match_enemiesKilled = 0;
		public float match_gameTime = 0f;
		public StyleType match_style;

		public bool isTutorial;
		public TutorialData tutorialData;

		public int ship_health;
		public int ship_maxHealth;

		public float ship_ammo;
		public float ship_maxAmmo;
		public float ship_ammoRechargeRate;

		public float ship_shield;
		public float ship_maxShield;
		public float ship_shieldRechargeRate;


		public float ship_coins = 0;


		public bool 	rune_doubleReflect;
		public bool 	rune_doubleHit;
		public bool 	rune_doubleDamageWall;
		public bool 	rune_enemiesExplode;
		public bool 	rune_halfChargeTime;
		public bool 	rune_heal;
		public bool 	rune_maxHealth;
		public bool 	rune_spawnBullets;
		public bool		rune_extraShield;

		public int 		upgrade_maxHealth;
		public int 		upgrade_maxAmmo;
		public int 		upgrade_maxShield;

		public MatchData() {
		}

		public void UpdateIntensity() {
			if (!tutorialData.firstLevelCompleted) {
				isTutorial = true;
			}

			ConfigLevel config = LevelLogic.instance.config;

			float match_level_temp = 0f;
			// Progress through the level as a fraction; e.g. with 5 sub-levels s1 is 4 and
			// sub-level 1 gives 2 / 4 = 0.5, while sub-levels 3 and 4 both clamp to 1.
			int s1 = config.game_subLevelsPerLevel-1;
			int s2 = Mathf.Clamp((match_subLevel + 1), 1, s1);
			float subLevelPercent = (float)s2 / (float)s1;

			// In the tutorial, level 0 ramps up to 1 and level 1 ramps twice as fast from 1 to 3;
			// otherwise level L ramps from L + 1 to L + 2.
			if (match_level <= 1 && isTutorial) {
				if (match_level == 0) {
					match_level_temp = subLevelPercent ;
				} else {
					match_level_temp = 1 + subLevelPercent * 2;
				}
			} else {
				match_level_temp = match_level + 1 + subLevelPercent;
			}

			match_intensity = config.game_startIntensity + Mathf.FloorToInt(match_level_temp * config.game_intensityPerLevel);

			match_intensity = Mathf.Clamp(match_intensity, config.game_minIntensity, config.game_maxIntensity);

			// Where intensity sits in its range picks the speed; e.g. range 0 to 20 and intensity
			// 5 gives 0.25 of the way from start to end speed factor.
			float per = (float)(match_intensity - LevelLogic.instance.config.game_minIntensity) / (float)(LevelLogic.instance.config.game_maxIntensity - LevelLogic.instance.config.game_minIntensity);
			match_speedFactor = Mathf.Lerp(LevelLogic.instance.config.game_startSpeedFactor, LevelLogic.instance.config.game_endSpeedFactor, per);
		}

		public void GainCoins(float c) {
			// Only gains count toward match_coinsCollected; the balance itself stays between 0 and
			// 10000.
			if (c > 0) {
				match_coinsCollected += c;
			}

			ship_coins += c;
			ship_coins = Mathf.Clamp(ship_coins, 0, 10000);
		}
		public int GetCoins() {
			return Mathf.RoundToInt(ship_coins);
		}


		public float GetHealthPercent() {
			ship_health = Mathf.Clamp(ship_health, 0, ship_maxHealth);
			return (float)ship_health / (float)ship_maxHealth;
		}
		public float GetShieldPercent() {
			ship_shield = Mathf.Clamp(ship_shield, 0, ship_maxShield);
			return ship_shield / ship_maxShield;
		}

		public float GetAmmoPercent() {
			ship_ammo = Mathf.Clamp(ship_ammo, 0, ship_maxAmmo);
			return ship_ammo / ship_maxAmmo;
		}
	}
}
