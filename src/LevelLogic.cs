/*
 * Scene controller that owns the match: loads the saved profile, builds per-match ship stats from
 * the selected ship config, and switches between the main stage and three side stages. Start loads
 * GlobalData before UILogic.Init and Init, and Init creates fresh MatchData before switching to
 * the main stage, so stages and HUD read current data. Side stages follow a BaseRandomer's
 * round-robin order, and in the editor Update adds keyboard controls and cheats.
 */
namespace Game {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Base;

	public class LevelLogic : BaseSceneLogic {
		/// <summary>
		/// Set in Awake; GlobalData and MatchData read config through it.
		/// </summary>
		public static LevelLogic instance = null;

		/// <summary>
		/// UILogic
		/// </summary>
		private UILogic UiLogic { get { return UILogic.instance; } }

		[Header("Debug")]
		public bool avoidDead;

		[Header("Stages")]
		public Camera mainCamera;
		public ConfigLevel config;
		public MainStage mainStage;
		public DodgeStage dodgeStage;
		public MirrorStage mirrorStage;
		public CircleStage circleStage;
		[HideInInspector]
		public StageBase 	currentStage;
		[HideInInspector]
		public MatchData 	matchData;
		[HideInInspector]
		public GlobalData 	globalData;


		/// <summary>
		/// Created anew with 3 on each Init; NextOtherStage maps its round-robin results 0, 1 and 2
		/// to dodge, mirror and circle.
		/// </summary>
		private BaseRandomer randomer;

		//----- Awake -----
		protected override void Awake() {
			base.Awake();

			instance = this;
		}

		//----- Start -----
		void Start() {
			globalData = new GlobalData();
			globalData.LoadGlobalData();
			mainCamera.gameObject.SetActive(true);

			UiLogic.Init();

			// A profile with zero exp counts as a first game and goes straight into the tutorial
			// level.
			Init(false, globalData.exp == 0);

			UpdateShipSprites();
		}

		public void Init(bool restart, bool firstGame) {
			// Held before InitMatchData replaces it so a restart can carry over style and tutorial
			// progress.
			MatchData matchData_old = matchData;

			InitMatchData();
			currentStage = null;
			ResetStages();
			UiLogic.hudPanel.damageAlert.ResetDamage();

			randomer = new BaseRandomer(3);

			// The main stage is initialised first in every case, whether the menu or the level is
			// shown next.
			SwitchStage(StageType.MAIN);

			if (firstGame) {
				matchData.match_style = StyleType.STANDARD;
				matchData.isTutorial = true;
				matchData.tutorialData = new TutorialData();
				UiLogic.ShowLevel();
				currentStage.stageData.stageStarted = true;
			} else if (restart) {
				// On restart only style and tutorial progress carry over; everything else in
				// MatchData starts fresh.
				matchData.match_style = matchData_old.match_style;
				matchData.tutorialData = matchData_old.tutorialData;
				UiLogic.ShowLevel();
				currentStage.stageData.stageStarted = true;
			} else {
				UiLogic.ShowMainMenuPanel();
			}

			StateManager.instance.Pause(false);
		}

		//----- ResetStages -----
		private void ResetStages() {
			mainStage.ResetStage();
			circleStage.ResetStage();
			mirrorStage.ResetStage();
			dodgeStage.ResetStage();
		}

		public void InitMatchData() {
			matchData = new MatchData();

			// Start values come from the selected ship's config entry, so selectedShip must be a
			// valid index into shipConfigs.
			matchData.upgrade_maxHealth = config.shipConfigs[globalData.selectedShip].startHealth;
			matchData.upgrade_maxAmmo = config.shipConfigs[globalData.selectedShip].startAmmo;
			matchData.upgrade_maxShield = config.shipConfigs[globalData.selectedShip].startShield;

			//Hero info
			UpdateShipData();

			// Current values start full, which needs UpdateShipData to have set the maxima first.
			matchData.ship_health = matchData.ship_maxHealth;
			matchData.ship_ammo = matchData.ship_maxAmmo;
			matchData.ship_shield = matchData.ship_maxShield;

			// A copy, so tutorial flags set during the match reach the profile only when written
			// to globalData explicitly, as NextMainStage does.
			matchData.tutorialData = globalData.CopyTutorialData();

			matchData.match_speedFactor = config.game_startSpeedFactor;

			UpdateShipSprites();
		}
		public void UpdateShipData() {
			matchData.ship_maxHealth = (int)(matchData.upgrade_maxHealth);
			// Maximum ammo and shield are upgrade levels times a per-level percent, and recharge
			// rates scale with those maxima; e.g. level 3 at 20 gives 60, and a rate of 0.1 then
			// gives 6.
			matchData.ship_maxAmmo = matchData.upgrade_maxAmmo * config.upgradeConfig.maxAmmo_percent;
			matchData.ship_maxShield = matchData.upgrade_maxShield * config.upgradeConfig.maxShield_percent;

			matchData.ship_ammoRechargeRate = config.mainConfig.ammoRechargeRate * matchData.ship_maxAmmo;
			matchData.ship_shieldRechargeRate = config.mainConfig.shieldRechargeRate * matchData.ship_maxShield;
		}

		/// <summary>
		/// Gives every stage's ship the selected ship's three damage sprites; the mirror stage sets
		/// both parts before refreshing.
		/// </summary>
		public void UpdateShipSprites() {
			mainStage.ship.healthySprite = config.shipConfigs[globalData.selectedShip].healthySprite;
			mainStage.ship.damagedSprite = config.shipConfigs[globalData.selectedShip].damagedSprite;
			mainStage.ship.veryDamagedSprite = config.shipConfigs[globalData.selectedShip].veryDamagedSprite;
			mainStage.ship.UpdateSprite();

			dodgeStage.ship.healthySprite = config.shipConfigs[globalData.selectedShip].healthySprite;
			dodgeStage.ship.damagedSprite = config.shipConfigs[globalData.selectedShip].damagedSprite;
			dodgeStage.ship.veryDamagedSprite = config.shipConfigs[globalData.selectedShip].veryDamagedSprite;
			dodgeStage.ship.UpdateSprite();

			mirrorStage.part1.healthySprite = config.shipConfigs[globalData.selectedShip].healthySprite;
			mirrorStage.part1.damagedSprite = config.shipConfigs[globalData.selectedShip].damagedSprite;
			mirrorStage.part1.veryDamagedSprite = config.shipConfigs[globalData.selectedShip].veryDamagedSprite;
			mirrorStage.part2.healthySprite = config.shipConfigs[globalData.selectedShip].healthySprite;
			mirrorStage.part2.damagedSprite = config.shipConfigs[globalData.selectedShip].damagedSprite;
			mirrorStage.part2.veryDamagedSprite = config.shipConfigs[globalData.selectedShip].veryDamagedSprite;
			mirrorStage.ship.UpdateSprite();

			circleStage.ship.healthySprite = config.shipConfigs[globalData.selectedShip].healthySprite;
			circleStage.ship.damagedSprite = config.shipConfigs[globalData.selectedShip].damagedSprite;
			circleStage.ship.veryDamagedSprite = config.shipConfigs[globalData.selectedShip].veryDamagedSprite;
			circleStage.ship.UpdateSprite();
		}

		//----- Update -----
		void Update() {
			if (!StateManager.instance.paused) {
				if (currentStage != null) {
					UiLogic.hudPanel.UpdateHUD();

					// Game time runs in plain frame time while invincibility counts down scaled by
					// the match speed factor.
					matchData.match_gameTime += Time.deltaTime;
					matchData.match_invincibleTime -= Time.deltaTime * matchData.match_speedFactor;

					// Editor only: End wipes PlayerPrefs and reloads defaults, arrows or A/D drive
					// the stage, 1 and 2 open the game-over panel, and keypad plus and minus add
					// or remove 100 coins.
					if (Application.isEditor) {
						if (Input.GetKeyUp (KeyCode.End)) {
							PlayerPrefs.DeleteAll();
							globalData.LoadGlobalData();
						}

						if (currentStage != null && currentStage.stageData.stageStarted) {
							if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) {
								// Left input stays locked until the shoot tutorial step is
								// complete, right input until the hold step.
								if (matchData.tutorialData.stageMainShootCompleted) {
									currentStage.PressLeft();
								}
							} if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) {
								if (matchData.tutorialData.stageMainHoldCompleted) {
									currentStage.PressRight();
								}
							} if (Input.GetKeyUp (KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A)) {
								if (matchData.tutorialData.stageMainShootCompleted) {
									currentStage.ReleaseLeft();
								}
							} if (Input.GetKeyUp (KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D)) {
								if (matchData.tutorialData.stageMainHoldCompleted) {
									currentStage.ReleaseRight();
								}
							} if (Input.GetKeyUp(KeyCode.Alpha1)) {
								UILogic.instance.ShowGameOverPanel(true);
							} if (Input.GetKeyUp(KeyCode.Alpha2)) {
								UILogic.instance.ShowGameOverPanel(false);
							} if (Input.GetKeyDown(KeyCode.KeypadPlus)) {
								matchData.GainCoins(100f);
							} if (Input.GetKeyDown(KeyCode.KeypadMinus)) {
								matchData.GainCoins(-100f);
							}
						}
					}
				}
			}
		}

		//----- NextMainStage -----
		public void NextMainStage() {
			matchData.ship_ammo = matchData.ship_maxAmmo;
			matchData.ship_shield = matchData.ship_maxShield;

			// Sub-levels wrap after game_subLevelsPerLevel; e.g. with 4, sub-level 3 advances to
			// 4, which resets to 0 and raises match_level.
			matchData.match_subLevel++;

			if (matchData.match_subLevel > config.game_subLevelsPerLevel - 1) {
				matchData.match_subLevel = 0;
				matchData.match_level++;


				// Finishing any full level marks the first-level tutorial done for the match and,
				// the first time only, saves it to the profile.
				matchData.tutorialData.firstLevelCompleted = true;

				if (!globalData.tutorialData.firstLevelCompleted) {
					globalData.tutorialData.firstLevelCompleted = true;
					globalData.SaveGlobalData();
				}
			}

			SwitchStage(StageType.MAIN);
		}
		//----- NextOtherStage -----
		/// <summary>
		/// Picks the next stage in turn, except for Standard
		/// </summary>
		public void NextOtherStage() {
			// A result outside 0 to 2 matches no case and leaves the current stage running.
			switch (randomer.GetRoundRobin()) {
				case 0:
					SwitchStage(StageType.DODGE);
					break;

				case 1:
					SwitchStage(StageType.MIRROR);
					break;

				case 2:
					SwitchStage(StageType.CIRCLE);
					break;
			}
		}

		//----- SwitchStage -----
		public void SwitchStage(StageType stageType) {
			switch (stageType) {
				case StageType.MAIN:
					currentStage = mainStage;
					break;

				case StageType.DODGE:
					currentStage = dodgeStage;
					break;

				case StageType.MIRROR:
					currentStage = mirrorStage;
					break;

				case StageType.CIRCLE:
					currentStage = circleStage;
					break;
			}

			// Re-initialises the target stage on every switch, including a switch to the stage
			// already active.
			currentStage.InitStage();

			UiLogic.hudPanel.HideElements();
		}

		public void WaitToUnpause() {
			// Unpauses after one real-time second, so the wait ignores Time.timeScale.
			StartCoroutine("WaitToUnpauseCoroutine");
		}
		IEnumerator WaitToUnpauseCoroutine() {
			yield return new WaitForSecondsRealtime(1f);
			StateManager.instance.Pause(false);
		}
	}
}
