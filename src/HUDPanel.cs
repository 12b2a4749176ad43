/*
 * Drives the in-game HUD. It shows or fades the health, ammo, shield, coin and pause elements
 * according to whether a stage has started, the stage type and the tutorial flags, and copies
 * match values into the bars and coin counters. Pause and left/right button input goes to the
 * current stage only while a stage is running and the game is not paused.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game {
	public class HUDPanel : LevelMonoBehaviour {
		public Image shipHealthBar;

		public Image shipAmmoBar;

		public Image shipShieldBar;

		public BaseCounterLabelUI coinCounter;

		public GameObject shipHealthPanel;

		public GameObject shipAmmoPanel;

		public GameObject shipShieldPanel;

		public GameObject coinCounterPanel;

		public GameObject pauseButton;

		public GameObject leftButton;

		public GameObject rightButton;

		public Text levelText;

		public ShipHealthSeparators shipHealthSeparators;

		public DamageAlert damageAlert;

		/// <summary>
		/// On first activation every element is switched off instantly, so HideElements can
		/// transition in just the allowed ones; later calls only re-run HideElements.
		/// </summary>
		public void Show(bool show) {
			if (show) {
				if (!gameObject.activeSelf) {
					gameObject.SetActive(true);
					
					shipHealthPanel.SetActive(false);
					shipAmmoPanel.SetActive(false);
					shipShieldPanel.SetActive(false);
					pauseButton.SetActive(false);
					coinCounterPanel.SetActive(false);
					levelText.gameObject.SetActive(false);
				}

				HideElements();
			} else {
				// Hiding fades each element out but leaves the panel object itself active.
				if (gameObject.activeSelf) {
					shipHealthPanel.TransitionOut();
					shipAmmoPanel.TransitionOut();
					shipShieldPanel.TransitionOut();
					pauseButton.TransitionOut();
					coinCounterPanel.TransitionOut();
					levelText.gameObject.TransitionOut();
				}
			}
		}

		public void Init() {
			levelText.gameObject.SetActive(false);
		}

		/// <summary>
		/// Reads all four values from matchData on each call; the coin count is also written into
		/// the shop panel's counter.
		/// </summary>
		public void UpdateHUD() {
			UpdateCoins(matchData.GetCoins());
			UpdateHealth(matchData.GetHealthPercent());
			UpdateEnergy(matchData.GetShieldPercent());
			UpdateAmmo(matchData.GetAmmoPercent());
		}

		void UpdateHealth(float percent) {
			uiLogic.hudPanel.shipHealthBar.fillAmount = percent;
			uiLogic.hudPanel.shipHealthSeparators.UpdateSeparators();
		}

		void UpdateCoins(int coins) {
			uiLogic.hudPanel.coinCounter.count = coins;
			uiLogic.shopPanel.coinCounter.count = coins;
		}

		void UpdateEnergy(float percent) {
			uiLogic.hudPanel.shipShieldBar.fillAmount = percent;
		}

		public void UpdateAmmo(float percent) {
			uiLogic.hudPanel.shipAmmoBar.fillAmount = percent;
		}

		/// <summary>
		/// Despite its name, this also shows elements. With a started MAIN stage, each bar appears
		/// once its tutorial flag is set and the pause button always appears. Other stage types
		/// fade the bars but keep pause and coins. With no started stage, everything fades out.
		/// </summary>
		public void HideElements() {
			if (levelLogic.currentStage != null && levelLogic.currentStage.stageData.stageStarted) {
				if (levelLogic.currentStage.stageType == StageType.MAIN) {
					if (matchData.tutorialData.stageMainShieldCompleted) {
						// An element is transitioned only when it is inactive or fading out, which
						// avoids restarting the fade-in of one that is already showing.
						if (!shipHealthPanel.activeSelf || shipHealthPanel.IsOnTransitionOut()) {
							shipHealthPanel.TransitionIn();
						}
					}

					if (matchData.tutorialData.stageMainHoldCompleted) {
						if (!shipAmmoPanel.activeSelf || shipAmmoPanel.IsOnTransitionOut()) {
							shipAmmoPanel.TransitionIn();
						}
					}
					
					if (matchData.tutorialData.stageMainShootCompleted) {
						if (!shipShieldPanel.activeSelf || shipShieldPanel.IsOnTransitionOut()) {
							shipShieldPanel.TransitionIn();
						}
					}
				} else {
					shipHealthPanel.TransitionOut();
					shipAmmoPanel.TransitionOut();
					shipShieldPanel.TransitionOut();
				}

				if (!pauseButton.activeSelf || pauseButton.IsOnTransitionOut()) {
					pauseButton.TransitionIn();
				}

				if (matchData.tutorialData.stageMainShieldCompleted) {
					if (!coinCounterPanel.activeSelf || coinCounterPanel.IsOnTransitionOut()) {
						coinCounterPanel.TransitionIn();
					}
				}

			} else {
				shipHealthPanel.TransitionOut();
				shipAmmoPanel.TransitionOut();
				shipShieldPanel.TransitionOut();
				pauseButton.TransitionOut();
				coinCounterPanel.TransitionOut();
			}
		}

		public void ShowLevelText() {
			// Levels are stored zero-based and shown one-based: level 0, sub-level 2 reads as the
			// label followed by 1-3.
			levelText.text = textLogic.Level_Label.GetText() + " " + (matchData.match_level + 1).ToString() + "-" + (matchData.match_subLevel + 1).ToString();
			levelText.gameObject.TransitionIn();
		}

		public void HideLevelText() {
			levelText.gameObject.TransitionOut();
		}

		public void PauseGame() {
			// Ignored when no stage is running or the game is already paused, so a double tap does
			// not open the pause panel twice.
			if (levelLogic.currentStage != null && !paused && levelLogic.currentStage.stageData.stageStarted) {
				SoundManager.instance.PlaySound(audioLogic.buttonPress);
				StateManager.instance.Pause(true);
				uiLogic.ShowPausePanel();
			}
		}

		public void PressLeft() {
			// Left input is gated by the shoot tutorial flag and right input by the hold flag; the
			// release handlers below have no tutorial gate.
			if (levelLogic.currentStage != null && !paused && levelLogic.currentStage.stageData.stageStarted && matchData.tutorialData.stageMainShootCompleted) {
				levelLogic.currentStage.PressLeft();
			}
		}

		public void PressRight() {
			if (levelLogic.currentStage != null && !paused && levelLogic.currentStage.stageData.stageStarted && matchData.tutorialData.stageMainHoldCompleted) {
				levelLogic.currentStage.PressRight();
			}
		}

		public void ReleaseLeft() {
			if (levelLogic.currentStage != null && !paused && levelLogic.currentStage.stageData.stageStarted) {
				levelLogic.currentStage.ReleaseLeft();
			}
		}

		public void ReleaseRight() {
			if (levelLogic.currentStage != null && !paused && levelLogic.currentStage.stageData.stageStarted) {
				levelLogic.currentStage.ReleaseRight();
			}
		}
	}
}
