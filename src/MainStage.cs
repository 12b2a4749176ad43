/*
 * Runs the main stage, where the player shields with the left input and charges and fires shots
 * with the right input. Press and release handlers only set the charging and protecting flags.
 * Update then drains ammo and shield from matchData while those flags hold and refills both once
 * their cooldowns run out. Releasing right turns the accumulated charge time into a bullet tier.
 * TakeDamage applies hits and heals, lets the extra-shield rune absorb a hit, and ends the stage
 * when health runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
	public class MainStage : StageBase
	{
		public MainShip mainShip;

		/// <summary>
		/// Set by PressRight only when the up-front shot cost can be paid, and cleared by
		/// ReleaseRight and EndStage.
		/// </summary>
		private bool charging;
		private float chargingTime;
		/// <summary>
		/// Counts down without a floor, and ammo refills only while it is at or below zero. It is
		/// reset after each shot.
		/// </summary>
		private float ammoRechargeCooldown;

		private bool protecting;
		private float shieldRechargeCooldown;
		/// <summary>
		/// Set to 60 when the extra shield absorbs a hit. Only ResetStage clears it, so a running
		/// cooldown carries through InitStage.
		/// </summary>
		private float extraShieldCooldown;

		public override void ResetStage()
		{
			base.ResetStage();
			extraShieldCooldown = 0;
		}

		public override void InitStage()
		{
			base.InitStage();

			stageData.waitForEnemiesToStartPattern = config.mainConfig.waitForEnemiesToStarPattern;
			charging = false;
			protecting = false;
			background.SetSpeed(config.mainConfig.backgroundSpeed);
			chargingTime = 0;
			shieldRechargeCooldown = 0;
			ammoRechargeCooldown = 0;

			BaseSingleton<SoundManager>.instance.PlayMusic(audioLogic.songMainStage);

			mainShip.HideChargingEffect();
			mainShip.HideShieldEffect();
			mainShip.shieldCue.SetActive (true);
			mainShip.StopFlashEffect ();
			// The coroutine is started by name, so the string must match the method name.
			StartCoroutine ("ShowUpgradePanel");
		}

		/// <summary>
		/// Level above 0 with sub-level 0 shows the rune panel after 0.5 s. Any sub-level above 0
		/// shows the shop after 1.5 s. Level 0, sub-level 0 shows nothing.
		/// </summary>
		private IEnumerator ShowUpgradePanel()
		{
			if (matchData.match_level > 0 && matchData.match_subLevel == 0) {
				yield return new WaitForSeconds (0.5f);
				uiLogic.ShowRunePanel ();
			}else if (matchData.match_subLevel > 0) {
				yield return new WaitForSeconds (1.5f);
				uiLogic.ShowShopPanel ();
			}
		}

		protected override void Update()
		{
			base.Update();
			if (!paused && stageData.stageStarted)
			{
				UpdateAmmo();
				UpdateShield();
			}
		}

		protected void UpdateAmmo()
		{
			ammoRechargeCooldown -= Time.deltaTime * speedFactor;

			//Update charge
			if (charging)
			{
				// The ammo cost per frame scales with frame time. The laser style multiplies it by
				// laser_AmmoNeeded.
				float ammoNeeded = Time.deltaTime * speedFactor * config.mainConfig.ammoPerShot * (matchData.match_style == StyleType.LASER ? config.styleConfig.laser_AmmoNeeded : 1);
				// If ammo runs short or the cap is reached, the charge simply stops growing while
				// the button is still held.
				if (chargingTime < config.mainConfig.shotChargeMaxTime && matchData.ship_ammo >= ammoNeeded)
				{
					// The half-charge rune doubles the rate, so the cap is reached in half the
					// time.
					chargingTime += Time.deltaTime * speedFactor * (matchData.rune_halfChargeTime ? 2 : 1);
					matchData.ship_ammo -= ammoNeeded;
				}
				chargingTime = Mathf.Clamp(chargingTime, 0, config.mainConfig.shotChargeMaxTime);
				// Charges under 0.3 show no glow, so a quick tap gives no visual feedback.
				if (chargingTime > 0.3f)
				{
					//Update VFX depending on charge level
					int charged = Mathf.FloorToInt(1 + chargingTime / config.mainConfig.shotChargeMaxTime * config.mainConfig.shotChargeMaxFactor);
					mainShip.ShowChargingEffect(charged);
				}
				else
				{
					mainShip.HideChargingEffect();
				}
			}
			else
			{
				mainShip.HideChargingEffect();
			}
			//Update recharge
			if (ammoRechargeCooldown <= 0) {
				// Refill is independent of charging, so ammo can refill while a shot is held once
				// the cooldown has expired.
				matchData.ship_ammo += Time.deltaTime * speedFactor * matchData.ship_ammoRechargeRate;
			}
		}

		protected void UpdateShield()
		{
			//Update shield
			if (protecting)
			{
				float shieldNeeded = Time.deltaTime * speedFactor * config.mainConfig.shieldDrainRate;
				// Each frame the shield drains, its recharge cooldown is refilled. Recharge
				// therefore begins only shieldRechargeCooldown after the last drain.
				if (matchData.ship_shield >= shieldNeeded)
				{
					matchData.ship_shield -= shieldNeeded;
					mainShip.ShowShieldEffect(matchData.ship_shield / matchData.ship_maxShield);
					shieldRechargeCooldown = config.mainConfig.shieldRechargeCooldown;
				}
				else
				{
					// The out-of-shield sound plays once, because the shield is hidden in the same
					// frame.
					if (mainShip.shield.activeSelf)
					{
						BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipNotEnoughShield);
					}
					shieldRechargeCooldown -= Time.deltaTime * speedFactor;
					mainShip.HideShieldEffect();
				}
			}
			else
			{
				shieldRechargeCooldown -= Time.deltaTime * speedFactor;
				mainShip.HideShieldEffect();
				if (shieldRechargeCooldown <= 0)
				{
					matchData.ship_shield += Time.deltaTime * speedFactor * matchData.ship_shieldRechargeRate;
				}
			}

			// With the rune, the extra shield is visible only after its cooldown has elapsed. The
			// recharge sound plays on that change.
			if (matchData.rune_extraShield)
			{
				if (extraShieldCooldown > 0)
				{
					extraShieldCooldown -= Time.deltaTime * speedFactor;
					mainShip.extraShield.SetActive(false);
				}
				else
				{
					if (!mainShip.extraShield.activeSelf)
					{
						mainShip.extraShield.SetActive(true);
						BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipExtraShieldRecharged);
					}
				}
			}
			else
			{
				mainShip.extraShield.SetActive(false);
			}
		}

		protected override void EndStage()
		{
			base.EndStage();
			mainShip.shieldCue.SetActive(false);
			mainShip.HideShieldEffect();
			mainShip.HideChargingEffect();
			charging = false;
			protecting = false;

			// Returns the bullets still in flight to the pool so they do not outlive the stage.
			bulletsLogic.PoolActiveBullets();
		}

		protected override void CleanStage()
		{
			//Clean bullets
			bulletsLogic.PoolActiveBullets();
			base.CleanStage();
		}

		/// <summary>
		/// Takes one pooled enemy of the template's type and parents it to this stage. An enemy
		/// without a path is placed at the horizontal centre at y 0.
		/// </summary>
		protected override List<EnemyBase> SpawnEnemy(EnemyBase enemyBase, EnemyPath path, bool infiniteLoop, int value)
		{
			MainEnemy original = enemyBase.GetComponent<MainEnemy>();
			MainEnemy enemy = enemiesLogic.GetMainEnemy(original);

			enemy.transform.SetParent(this.transform);
			enemy.mainStage = this;
			enemy.parentStage = this;

			enemy.SetPath(path, infiniteLoop);
			enemy.ResetEnemy();
			
			if (path == null)
			{
				enemy.SetPosXY(uiLogic.configUI.screenWidth / 2, 0);
			}

			List<EnemyBase> enemies = new List<EnemyBase>() { enemy };
			return enemies;
		}

		public override void PressLeft()
		{
			base.PressLeft();
			if (stageData.stageStarted)
				protecting = true;
		}

		public override void PressRight()
		{
			base.PressRight();
			if (stageData.stageStarted)
			{
				// Starting a charge costs one shot's ammo up front and restarts chargingTime from
				// zero. Without enough ammo, only a sound plays.
				if (matchData.ship_ammo >= config.mainConfig.ammoPerShot)
				{
					matchData.ship_ammo -= config.mainConfig.ammoPerShot;
					chargingTime = 0;
					charging = true;
				}
				else
				{
					BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipNotEnoughAmmo);
				}
			}
		}

		public override void ReleaseLeft()
		{
			base.ReleaseLeft();
			if (stageData.stageStarted)
				protecting = false;
		}

		public override void ReleaseRight()
		{
			base.ReleaseRight();
			if (stageData.stageStarted && charging)
			{
				//Released bullet
				int charged = Mathf.FloorToInt(1 + chargingTime / config.mainConfig.shotChargeMaxTime * config.mainConfig.shotChargeMaxFactor);

				MainBulletType bulletType = MainBulletType.SHIP1;
				if (charged == 1)
				{
					bulletType = matchData.match_style == StyleType.LASER ? MainBulletType.LASER1 :  MainBulletType.SHIP1;
				}
				else if (charged == 2)
				{
					bulletType = matchData.match_style == StyleType.LASER ? MainBulletType.LASER2 :  MainBulletType.SHIP2;
				}
				else {
					bulletType = matchData.match_style == StyleType.LASER ? MainBulletType.LASER3 :  MainBulletType.SHIP3;
				}

				// Fires straight up from the barrel, with the ship as the owner.
				bulletsLogic.Shoot(mainShip.barrel.GetPosXY(), new Vector2(0, 1), mainShip.gameObject, bulletType);

				charging = false;
				chargingTime = 0;
				// Pauses ammo refill for ammoRechargeCooldown after every shot.
				ammoRechargeCooldown = config.mainConfig.ammoRechargeCooldown;
			}
		}

		/// <summary>
		/// Positive damage hurts and negative damage heals, since subtracting a negative adds
		/// health. Zero does nothing. Hits are ignored once health is at or below zero, during
		/// invincibility, or before the tutorial's main bars stage is completed.
		/// </summary>
		public void TakeDamage(int damage)
		{
			if (matchData.ship_health > 0) {
				if (damage > 0 && matchData.match_invincibleTime <= 0 && matchData.tutorialData.stageMainBarsCompleted) {
					// A ready extra shield absorbs the whole hit. Its 60 cooldown counts down in
					// the same scaled seconds as the other timers.
					if (matchData.rune_extraShield && extraShieldCooldown<=0) {
						extraShieldCooldown = 60;
						BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipExtraShieldHit);
						matchData.match_invincibleTime = config.game_invincibleTime;
						ship.StartFlashEffect ();
						SpawnDamageBullets ();
					}
					else {
						matchData.ship_health -= damage;
						uiLogic.hudPanel.damageAlert.TakeDamage();
						// avoidDead keeps the ship alive at 1 health.
						if (levelLogic.avoidDead) {
							if (matchData.ship_health <= 0) {
								matchData.ship_health = 1;
							}
						}

						if (matchData.ship_health <= 0) {
							ship.ShowDestroyEffect ();
							// Coroutines and pending invokes are cancelled before ShowDefeat is
							// scheduled, so the new invoke is not cancelled with them. Clearing
							// stageStarted also stops Update and the input handlers.
							StopAllCoroutines ();
							CancelInvoke ();
							stageData.stageStarted = false;
							Invoke ("ShowDefeat", 0.5f);
						} else {
							matchData.match_invincibleTime = config.game_invincibleTime;
							ship.StartFlashEffect ();
							ship.ShowHitEffect ();
							ship.UpdateSprite ();
							SpawnDamageBullets ();
						}
					}
				} else if (damage < 0) {
					matchData.ship_health -= damage;
					ship.ShowHealEffect ();
					ship.UpdateSprite ();
				}
			}
		}

		/// <summary>
		/// With the rune, fires six small friendly bullets from the ship. Their angles are i·π/5
		/// for i 0..5, a fan from 0° to 180° in 36° steps.
		/// </summary>
		private void SpawnDamageBullets()
		{
			if (matchData.rune_spawnBullets)
			{
				float rotOffset = 0;

				for (int i = 0; i < 6; i++) {
					Vector2 dir = new Vector2 (Mathf.Cos (rotOffset + i * Mathf.PI / 5), Mathf.Sin(rotOffset + i * Mathf.PI / 5));
					bulletsLogic.Shoot (ship.GetPosXY (), dir, levelLogic.mainStage.mainShip.gameObject, MainBulletType.FRIENDLY_BULLET_SMALL, false);
				}
			}
		}
	}
}
