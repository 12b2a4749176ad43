/*
 * Offers three distinct runes when the main stage starts. Show checks that at least three runes
 * are still eligible, draws three with GetRunes, and lets the player page through them with
 * Previous and Next. Select sets the chosen rune's flag in matchData, applies any immediate effect
 * and marks the stage started. With fewer than three eligible runes, the stage starts without the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game {
	public class RunePanel : LevelMonoBehaviour {
		public Image visual;

		public Text descriptionText;

		public GameObject previousButton;

		public GameObject nextButton;

		public GameObject selectButton;

		int current = 0;

		/// <summary>
		/// Number of runes offered; it matches the three drawn in GetRunes and bounds the paging.
		/// </summary>
		int max = 3;
		
		/// <summary>
		/// Rune ids from 0 to 8 drawn for this showing, kept in display order.
		/// </summary>
		List<int> runes;

		public void Show(bool show) {
			if (show) {
				if (EnoughRunes()) {
					current = 0;

					selectButton.SetActive(false);
					selectButton.TransitionIn();

					GetRunes();

					RefreshData();

					gameObject.TransitionIn();
				} else {
					levelLogic.mainStage.stageData.stageStarted = true;
				}
			} else {
				gameObject.TransitionOut();
			}
		}

		/// <summary>
		/// Each pick draws a random value and walks the ids in order, taking the first eligible,
		/// not-yet-drawn id whose cumulative threshold (id + 1) / 9 exceeds the value. An
		/// ineligible id passes its share to the next eligible one; with rune 0 already owned, a
		/// value of 0.05 yields id 1. A value above every eligible threshold picks nothing and is
		/// redrawn. The loop ends because Show calls this only after EnoughRunes confirms three
		/// eligible ids.
		/// </summary>
		public void GetRunes() {
			int totalProb = 9;

			runes = new List<int>();

			for (int i = 0; i < 3; i++) {
				int n = -1;

				do {
					float val = Random.value;

					if (!runes.Contains(0) && val < 1/(float)totalProb && !matchData.rune_doubleReflect) {
						n = 0;
					} else if (!runes.Contains(1) && val < 2/(float)totalProb && !matchData.rune_doubleHit) {
						n = 1;
					} else if (!runes.Contains(2) && val < 3/(float)totalProb && !matchData.rune_doubleDamageWall) {
						n = 2;
					} else if (!runes.Contains(3) && val < 4/(float)totalProb && !matchData.rune_enemiesExplode) {
						n = 3;
					} else if (!runes.Contains(4) && val < 5/(float)totalProb && !matchData.rune_halfChargeTime) {
						n = 4;
					} else if (!runes.Contains(5) && val < 6/(float)totalProb && !matchData.rune_heal && matchData.ship_health == 1) {
						n = 5;
					} else if (!runes.Contains(6) && val < 7/(float)totalProb && !matchData.rune_maxHealth && matchData.ship_maxHealth <= config.shipConfigs[globalData.selectedShip].startHealth) {
						n = 6;
					} else if (!runes.Contains(7) && val < 8/(float)totalProb && !matchData.rune_spawnBullets) {
						n = 7;
					} else if (!runes.Contains(8) && val < 9/(float)totalProb && !matchData.rune_extraShield) {
						n = 8;
					}
				} while (n < 0);

				runes.Add(n);
			}
		}

		/// <summary>
		/// Counts eligible runes using the same conditions as GetRunes; the two must stay in step
		/// for the draw loop to finish.
		/// </summary>
		bool EnoughRunes() {
			int numRunes = 0;

			if (!matchData.rune_doubleReflect) {
				numRunes++;
			}

			if (!matchData.rune_doubleHit) {
				numRunes++;
			}

			if (!matchData.rune_doubleDamageWall) {
				numRunes++;
			}

			if (!matchData.rune_enemiesExplode) {
				numRunes++;
			}

			if (!matchData.rune_halfChargeTime) {
				numRunes++;
			}

			if (!matchData.rune_heal && matchData.ship_health == 1) {
				numRunes++;
			}

			if (!matchData.rune_maxHealth && matchData.ship_maxHealth <= config.shipConfigs[globalData.selectedShip].startHealth) {
				numRunes++;
			}

			if (!matchData.rune_spawnBullets) {
				numRunes++;
			}

			if (!matchData.rune_extraShield) {
				numRunes++;
			}

			return numRunes >= 3;
		}

		public void Previous() {
			if (current > 0) {
				SoundManager.instance.PlaySound(audioLogic.buttonPress);
				current--;
				RefreshData();
			}
		}

		public void Next() {
			if (current < max - 1) {
				SoundManager.instance.PlaySound(audioLogic.buttonPress);
				current++;
				RefreshData();
			}
		}

		/// <summary>
		/// Paging buttons hide at either end, and the icon and description load for the rune at
		/// current.
		/// </summary>
		void RefreshData() {
			previousButton.SetActive(current > 0);
			nextButton.SetActive(current < max - 1);

			switch (runes[current]) {
				case 0:
					visual.sprite = config.runeConfig.doubleReflect_icon;
					descriptionText.text = config.runeConfig.doubleReflect_description.GetText();
					break;

				case 1:
					visual.sprite = config.runeConfig.doubleHit_icon;
					descriptionText.text = config.runeConfig.doubleHit_description.GetText();
					break;

				case 2:
					visual.sprite = config.runeConfig.doubleDamageWall_icon;
					descriptionText.text = config.runeConfig.doubleDamageWall_description.GetText();
					break;

				case 3:
					visual.sprite = config.runeConfig.enemiesExplode_icon;
					descriptionText.text = config.runeConfig.enemiesExplode_description.GetText();
					break;

				case 4:
					visual.sprite = config.runeConfig.halfChargeTime_icon;
					descriptionText.text = config.runeConfig.halfChargeTime_description.GetText();
					break;

				case 5:
					visual.sprite = config.runeConfig.heal_icon;
					descriptionText.text = config.runeConfig.heal_description.GetText();
					break;

				case 6:
					visual.sprite = config.runeConfig.maxHealth_icon;
					descriptionText.text = config.runeConfig.maxHealth_description.GetText();
					break;

				case 7:
					visual.sprite = config.runeConfig.spawnBullets_icon;
					descriptionText.text = config.runeConfig.spawnBullets_description.GetText();
					break;

				case 8:
					visual.sprite = config.runeConfig.extraShield_icon;
					descriptionText.text = config.runeConfig.extraShield_description.GetText();
					break;
			}

			visual.gameObject.TransitionIn();
			descriptionText.gameObject.TransitionIn();
		}

		public void Select() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);

			switch (runes[current]) {
				case 0:
					matchData.rune_doubleReflect = true;
					break;

				case 1:
					matchData.rune_doubleHit = true;
					break;

				case 2:
					matchData.rune_doubleDamageWall = true;
					break;

				case 3:
					matchData.rune_enemiesExplode = true;
					break;

				case 4:
					matchData.rune_halfChargeTime = true;
					break;

				case 5:
					matchData.rune_heal = true;
					// Heal and max-health take effect at once by passing a negative amount to
					// TakeDamage; max-health first raises the upgrade and refreshes ship data
					// before that call.
					levelLogic.mainStage.TakeDamage(-2);
					break;

				case 6:
					matchData.rune_maxHealth = true;
					matchData.upgrade_maxHealth ++;
					levelLogic.UpdateShipData();
					levelLogic.mainStage.TakeDamage(-1);
					break;

				case 7:
					matchData.rune_spawnBullets = true;
					break;

				case 8:
					matchData.rune_extraShield = true;
					break;
			}

			// Setting stageStarted here lets the match continue after the choice.
			Show(false);
			levelLogic.mainStage.stageData.stageStarted = true;
		}
	}
}
