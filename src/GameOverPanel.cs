/*
 * Runs the end-of-match screen. Show(true) pauses the game, hides every sub-panel at once and
 * starts ControlSequence, a coroutine that steps through an optional victory medal, the score and
 * experience count-up, any unlock panel for a new experience level, and a one-time panel on the
 * first victory. Each step polls every 0.1 s until its panel is no longer active; the close and
 * try buttons end those waits. TryShip and TryStyle set playAgain, which makes the sequence
 * restart the match at the end instead of showing the quit and play-again buttons. Every wait uses
 * real time, so Time.timeScale does not slow it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game {
	public class GameOverPanel : LevelMonoBehaviour {
		public Text gameTimeText;

		public Text enemiesKilledText;

		public Text coinsCollectedText;

		public Text currentExpLevelText;

		public Text highScoreText;

		public BaseFillBar2D expBar;

		public GameObject quitButton;

		public GameObject playAgainButton;

		public Text scoreText;

		public GameObject shipPanel;

		public Image shipVisual;

		public Image shipBackImage;

		public GameObject healthStatBar;

		public GameObject shieldStatBar;

		public GameObject ammoStatBar;

		public GameObject stylePanel;

		public Image styleVisual;

		public Text descriptionText;

		public GameObject medalPanel;

		public GameObject scorePanel;

		/// <summary>
		/// Experience level read in Show before UpdateExp adds this match's coins; ControlSequence
		/// compares it afterwards to detect a level-up.
		/// </summary>
		int currentLevel = 0;

		bool victory = false;

		/// <summary>
		/// Set by TryShip or TryStyle and read once, at the end of ControlSequence, to restart
		/// directly.
		/// </summary>
		bool playAgain = false;

		/// <summary>
		/// Index into config.shipConfigs of the ship last shown by ShowShipPanel; TryShip applies
		/// it.
		/// </summary>
		int unlockedShip = 0;

		/// <summary>
		/// Match coins floored to an int; used as the score, the highscore candidate and the
		/// leaderboard value.
		/// </summary>
		int obtainedScore = 0;

		/// <summary>
		/// Style last shown by ShowStylePanel; TryStyle applies it.
		/// </summary>
		StyleType unlockedStyle;

		/// <summary>
		/// Show(true) resets state and starts the sequence from the beginning, so calling it again
		/// mid-sequence starts over; Show(false) stops the sequence and fades the sub-panels out.
		/// </summary>
		public void Show(bool show, bool victory = false) {
			if (show) {
				StateManager.instance.Pause(true);

				this.victory = victory;

				StopAllCoroutines();

				SoundManager.instance.StopAllSounds();

				// Sub-panels are switched off instantly rather than faded, so each step can
				// TransitionIn from a hidden state and the polling loops see a panel as inactive
				// until it is shown.
				quitButton.SetActive(false);
				playAgainButton.SetActive(false);
				scorePanel.SetActive(false);
				stylePanel.SetActive(false);
				shipPanel.SetActive(false);
				medalPanel.SetActive(false);

				gameObject.SetActive(true);

				currentLevel = globalData.GetCurrentExpLevel();
				
				// Cleared before the sequence starts so that a choice made on an earlier game-over
				// screen does not carry over.
				playAgain = false;

				StartCoroutine("ControlSequence");
			} else {
				StopAllCoroutines();

				scorePanel.TransitionOut();
				stylePanel.TransitionOut();
				shipPanel.TransitionOut();
				medalPanel.TransitionOut();
			}
		}

		IEnumerator ControlSequence() {
			if (victory) {
				yield return new WaitForSecondsRealtime(.5f);
				// Achievements are reported before the medal appears; the loop then waits until
				// CloseMedalPanel takes the panel away.
				UpdateAchievement();
				medalPanel.TransitionIn();
				SoundManager.instance.PlaySound(audioLogic.victory);
				while (medalPanel.activeSelf) {
					yield return new WaitForSecondsRealtime(.1f);
				}
			}

			// UpdateExp runs to completion, count-up included, before the level-up check below.
			yield return StartCoroutine("UpdateExp");

			// A level-up is found only by comparing levels, so gaining two levels at once shows
			// just the unlock for the final level.
			if (currentLevel != globalData.GetCurrentExpLevel()) {
				yield return new WaitForSecondsRealtime(.5f);
				ShowUnlocked(globalData.GetCurrentExpLevel());
				while (shipPanel.activeSelf || stylePanel.activeSelf) {
					yield return new WaitForSecondsRealtime(.1f);
				}
			}

			// gameFinished is set and saved at once, so the INFINITE style panel appears on the
			// first victory only.
			if (victory && !globalData.gameFinished) {
				globalData.gameFinished = true;
				globalData.SaveGlobalData();
				yield return new WaitForSecondsRealtime(.5f);
				ShowStylePanel(StyleType.INFINITE);
				while (shipPanel.activeSelf || stylePanel.activeSelf) {
					yield return new WaitForSecondsRealtime(.1f);
				}
			}

			// If TryShip or TryStyle was pressed in an earlier step, the buttons are skipped and
			// the match restarts right away.
			if (playAgain) {
				Restart();
			} else {
				yield return new WaitForSecondsRealtime(.5f);
				quitButton.TransitionIn();
				playAgainButton.TransitionIn();
			}
		}

		/// <summary>
		/// Fills the score panel, then converts the match coins into experience in small ticks so
		/// the bar visibly fills, saving once at the end.
		/// </summary>
		IEnumerator UpdateExp() {
			obtainedScore = Mathf.FloorToInt(matchData.match_coinsCollected);
			
			gameTimeText.text = BaseQuick.SecondsToTimeString(matchData.match_gameTime, false, false, true, false);
			enemiesKilledText.text = matchData.match_enemiesKilled.ToString();
			coinsCollectedText.text = obtainedScore.ToString();

			// The fraction is the experience inside the current level over that level's total; for
			// example, 40 of 100 gives 0.4.
			expBar.percent = (float)globalData.GetCurrentExp() / (float)globalData.GetCurrentExpTotal();

			// The highscore is updated from obtainedScore before any experience is added.
			int highscore = UpdateHighscore();

			highScoreText.text = textLogic.GameOver_StyleHighscore_Label.GetText() + " " + highscore.ToString();

			scoreText.text = obtainedScore.ToString();

			// The last entry of game_expLevels is the max level. There the bar shows full and no
			// experience is added.
			if (globalData.GetCurrentExpLevel() >= config.game_expLevels.Count - 1) {
				expBar.percent = 1f;
				currentExpLevelText.text = textLogic.GameOver_MaxLevelReached_Label.GetText();
			} else {
				currentExpLevelText.text = globalData.GetCurrentExp().ToString() + " / " + globalData.GetCurrentExpTotal().ToString() + " " +
					textLogic.GameOver_ToNextReward_Label.GetText();
			}

			scorePanel.TransitionIn();

			yield return new WaitForSecondsRealtime(1.5f);

			if (globalData.GetCurrentExpLevel() < config.game_expLevels.Count - 1) {
				float coins = matchData.match_coinsCollected;
				// step is a third of the coins per second, so at one tick every 0.05 s the
				// transfer takes about three seconds. For example, 300 coins give step 100 and s =
				// round(100 * 0.05) = 5 per tick, which is 60 ticks.
				float step = coins / 3f;
				float stepTime = 0.05f;

				while (coins > 0f) {
					yield return new WaitForSecondsRealtime(stepTime);

					int s = Mathf.RoundToInt(step * stepTime);

					// Small totals round s to 0, and forcing it to 1 keeps the loop moving. For
					// example, 10 coins give step 3.33; s rounds to 0, becomes 1, and the transfer
					// takes 10 ticks.
					if (s <= 0) {
						s = 1;
					}

					if (coins >= s) {
						coins -= s;
						globalData.exp += s;
					} else if (coins > 0f) {
						globalData.exp += Mathf.RoundToInt(coins);
						coins = 0f;
					}

					// Reaching the max level stops the transfer; any coins left over are not
					// converted.
					if (globalData.GetCurrentExpLevel() >= config.game_expLevels.Count - 1) {
						expBar.percent = 1f;
						currentExpLevelText.text = textLogic.GameOver_MaxLevelReached_Label.GetText();
						break;
					}

					expBar.percent = (float)globalData.GetCurrentExp() / (float)globalData.GetCurrentExpTotal();
					currentExpLevelText.text = globalData.GetCurrentExp().ToString() + " / " + globalData.GetCurrentExpTotal().ToString() + " " +
						textLogic.GameOver_ToNextReward_Label.GetText();
				}

				// The save happens only when experience could be added; at max level nothing is
				// saved here.
				globalData.SaveGlobalData();
			}
		}

		/// <summary>
		/// Compares obtainedScore with the stored highscore of the match style, stores and saves a
		/// new record, and returns the record to display. Each listed style submits obtainedScore
		/// to its leaderboard after authentication, whether or not it beat the record. A style with
		/// no case returns 0.
		/// </summary>
		int UpdateHighscore() {
			int highscore = 0;

			switch (matchData.match_style) {
				case StyleType.STANDARD:
					if (obtainedScore > globalData.standardHighscore) {
						highscore = obtainedScore;
						globalData.standardHighscore = obtainedScore;
						globalData.SaveGlobalData();
					} else {
						highscore = globalData.standardHighscore;
					}

					SocialManager.instance.Authenticate(() => {
						SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.normal, obtainedScore);
					});

					break;

				case StyleType.LASER:
					if (obtainedScore > globalData.laserHighscore) {
						highscore = obtainedScore;
						globalData.laserHighscore = obtainedScore;
						globalData.SaveGlobalData();
					} else {
						highscore = globalData.laserHighscore;
					}

					SocialManager.instance.Authenticate(() => {
						SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.laser, obtainedScore);
					});

					break;

				case StyleType.ONEDIMENSION:
					if (obtainedScore > globalData.oneDimensionHighscore) {
						highscore = obtainedScore;
						globalData.oneDimensionHighscore = obtainedScore;
						globalData.SaveGlobalData();
					} else {
						highscore = globalData.oneDimensionHighscore;
					}

					SocialManager.instance.Authenticate(() => {
						SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.one_dimension, obtainedScore);
					});

					break;

				case StyleType.PATIENT:
					if (obtainedScore > globalData.patientHighscore) {
						highscore = obtainedScore;
						globalData.patientHighscore = obtainedScore;
						globalData.SaveGlobalData();
					} else {
						highscore = globalData.patientHighscore;
					}

					SocialManager.instance.Authenticate(() => {
						SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.patient, obtainedScore);
					});

					break;

				case StyleType.INFINITE:
					if (obtainedScore > globalData.infiniteHighscore) {
						highscore = obtainedScore;
						globalData.infiniteHighscore = obtainedScore;
						globalData.SaveGlobalData();
					} else {
						highscore = globalData.infiniteHighscore;
					}

					SocialManager.instance.Authenticate(() => {
						SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.infinite, obtainedScore);
					});

					break;
			}

			return highscore;
		}

		/// <summary>
		/// Completes the achievement for the match style once authenticated; INFINITE has no case
		/// here, so it reports nothing.
		/// </summary>
		void UpdateAchievement() {
			if (victory) {
				SocialManager.instance.Authenticate(() => {
					switch (matchData.match_style) {
						case StyleType.STANDARD:
							SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.normal_completed);
							break;

						case StyleType.LASER:
							SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.laser_completed);
							break;

						case StyleType.ONEDIMENSION:
							SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.one_dimension_completed);
							break;

						case StyleType.PATIENT:
							SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.patient_completed);
							break;
					}
				});
			}
		}

		/// <summary>
		/// Styles are checked first, in the order laser, one-dimension, patient; ships are searched
		/// for an expLevelNeeded equal to l only if none of them match. If nothing matches, no
		/// panel opens, and ControlSequence's wait ends at once because Show left the panels
		/// inactive.
		/// </summary>
		void ShowUnlocked(int l) {
			if (config.styleConfig.laser_expLevelNeeded == l) {
				ShowStylePanel(StyleType.LASER);
			} else if (config.styleConfig.oneDimension_expLevelNeeded == l) {
				ShowStylePanel(StyleType.ONEDIMENSION);
			} else if (config.styleConfig.patient_expLevelNeeded == l) {
				ShowStylePanel(StyleType.PATIENT);
			} else {
				for (int i = 0; i < config.shipConfigs.Count; i++) {
					ShipsConfig sc = config.shipConfigs[i];
					if (sc.expLevelNeeded == l) {
						ShowShipPanel(i);
					}
				}
			}
		}

		/// <summary>
		/// Each stat bar's x scale is the ship's start value over its upgrade limit; for example,
		/// startHealth 3 with maxHealth_limit 6 gives half width. The y and z scales are kept.
		/// </summary>
		void ShowShipPanel(int shipIndex) {
			unlockedShip = shipIndex;

			shipVisual.sprite = config.shipConfigs[shipIndex].icon;
			shipBackImage.color = config.shipConfigs[shipIndex].backColor;

			RectTransform rt = healthStatBar.GetComponent<RectTransform>();
			Vector3 v3 = rt.localScale;
			rt.localScale = new Vector3((float)config.shipConfigs[shipIndex].startHealth / (float)config.upgradeConfig.maxHealth_limit, v3.y, v3.z);

			rt = shieldStatBar.GetComponent<RectTransform>();
			v3 = rt.localScale;
			rt.localScale = new Vector3((float)config.shipConfigs[shipIndex].startShield / (float)config.upgradeConfig.maxShield_limit, v3.y, v3.z);

			rt = ammoStatBar.GetComponent<RectTransform>();
			v3 = rt.localScale;
			rt.localScale = new Vector3((float)config.shipConfigs[shipIndex].startAmmo / (float)config.upgradeConfig.maxAmmo_limit, v3.y, v3.z);

			shipPanel.TransitionIn();
		}

		/// <summary>
		/// Selects the shown ship for the next game and closes the panel, which lets
		/// ControlSequence move on and then restart.
		/// </summary>
		public void TryShip() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			globalData.selectedShip = unlockedShip;
			playAgain = true;
			CloseShipPanel();
		}

		public void CloseShipPanel() {
			shipPanel.TransitionOut();
		}

		void ShowStylePanel(StyleType styleType) {
			unlockedStyle = styleType;

			switch (styleType) {
				case StyleType.LASER:
					styleVisual.sprite = config.styleConfig.laser_icon;
					descriptionText.text = config.styleConfig.laser_description.GetText();
					break;

				case StyleType.ONEDIMENSION:
					styleVisual.sprite = config.styleConfig.oneDimension_icon;
					descriptionText.text = config.styleConfig.oneDimension_description.GetText();
					break;

				case StyleType.PATIENT:
					styleVisual.sprite = config.styleConfig.patient_icon;
					descriptionText.text = config.styleConfig.patient_description.GetText();
					break;

				case StyleType.INFINITE:
					styleVisual.sprite = config.styleConfig.infinite_icon;
					descriptionText.text = config.styleConfig.infinite_description.GetText();
					break;
			}

			stylePanel.TransitionIn();
		}

		/// <summary>
		/// Sets the next match's style to the unlocked one; like TryShip, this leads to an
		/// automatic restart.
		/// </summary>
		public void TryStyle() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			matchData.match_style = unlockedStyle;
			playAgain = true;
			CloseStylePanel();
		}

		public void CloseStylePanel() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			stylePanel.TransitionOut();
		}

		public void CloseMedalPanel() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			medalPanel.TransitionOut();
		}

		/// <summary>
		/// Restart and Quit both reinitialise through levelLogic.Init and differ only in its first
		/// argument.
		/// </summary>
		public void Restart() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			levelLogic.Init(true, false);
		}

		public void Quit() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			levelLogic.Init(false, false);
		}
	}
}
