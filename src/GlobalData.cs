/*
 * Persistent player profile stored as JSON under the PlayerPrefs key "GlobalData": experience,
 * selected ship, language, sound flag, tutorial progress and per-mode highscores. The experience
 * helpers walk the per-level thresholds in LevelLogic's config. Loading copies a parsed profile
 * field by field or, when there is no save or parsing throws, sets defaults and saves them at
 * once; either way the text language is applied afterwards.
 */
namespace Game {
	using System;
	using UnityEngine;
	using Base;

	[Serializable]
	public class GlobalData {
		public int exp;
		public int selectedShip;
		public TextLanguage currentLanguage;
		public bool gameFinished;
		public TutorialData tutorialData;

		public int standardHighscore;
		public int laserHighscore;
		public int oneDimensionHighscore;
		public int patientHighscore;
		public int infiniteHighscore;

		public bool soundOn = true;

		public int GetCurrentExpLevel() {
			int exp_temp = exp;
			int expLevel = 0;
			// Subtracts each threshold while the remaining exp covers it; e.g. thresholds [100,
			// 200, 300] and exp 350 pass 100 and 200, leaving 50, so level 2, and the clamp keeps
			// a player past every threshold on the last index.
			for (; expLevel < LevelLogic.instance.config.game_expLevels.Count && LevelLogic.instance.config.game_expLevels[expLevel] <= exp_temp; exp_temp -= LevelLogic.instance.config.game_expLevels[expLevel], expLevel++) {}
			expLevel = Mathf.Clamp(expLevel, 0, LevelLogic.instance.config.game_expLevels.Count - 1);
			return expLevel;
		}

		public int GetCurrentExp() {
			int exp_temp = exp;
			// Same walk but never subtracting the last threshold, so it returns the exp left
			// inside the clamped level; the example above gives 50.
			for (int i = 0; i < LevelLogic.instance.config.game_expLevels.Count - 1 && LevelLogic.instance.config.game_expLevels[i] <= exp_temp; exp_temp -= LevelLogic.instance.config.game_expLevels[i], i++) {}
			return exp_temp;
		}

		public int GetCurrentExpTotal() {
			// Threshold of the current level, i.e. the exp needed to complete it.
			return LevelLogic.instance.config.game_expLevels[GetCurrentExpLevel()];
		}

		public void SaveGlobalData() {
			PlayerPrefs.SetString("GlobalData", JsonUtility.ToJson(this));
			PlayerPrefs.Save();
		}

		public void LoadGlobalData() {
			GlobalData newGlobal = null;
			try {
				if (PlayerPrefs.HasKey("GlobalData")) {
					newGlobal = JsonUtility.FromJson<GlobalData>(PlayerPrefs.GetString("GlobalData"));
				} else {
					newGlobal = null;
				}
			} catch {
				newGlobal = null;
			}

			if (newGlobal != null) {
				exp 				= newGlobal.exp;
				selectedShip 		= newGlobal.selectedShip;
				currentLanguage 	= newGlobal.currentLanguage;
				soundOn 			= newGlobal.soundOn;
				gameFinished		= newGlobal.gameFinished;
				tutorialData		= newGlobal.tutorialData;

				standardHighscore 		= newGlobal.standardHighscore;
				laserHighscore 			= newGlobal.laserHighscore;
				oneDimensionHighscore 	= newGlobal.oneDimensionHighscore;
				patientHighscore 		= newGlobal.patientHighscore;
				infiniteHighscore 		= newGlobal.infiniteHighscore;

				if (!soundOn) {
					SoundManager.instance.MuteMaster(true, true);
				}
			} else {
				exp = 0;
				selectedShip = 0;
				// A fresh profile uses Spanish text on Spanish systems and English otherwise.
				if (Application.systemLanguage == SystemLanguage.Spanish) {
					currentLanguage = TextLanguage.ES;
				} else {
					currentLanguage = TextLanguage.EN;
				}
				soundOn =  true;
				gameFinished = false;
				tutorialData = new TutorialData();

				SaveGlobalData();
			}

			TextLogic.instance.ChangeLanguage(currentLanguage);
		}

		public void ChangeLanguage(TextLanguage language) {
			currentLanguage = language;
			TextLogic.instance.ChangeLanguage(currentLanguage);
			SaveGlobalData();
		}

		public void ChangeSound() {
			soundOn = !soundOn;
			SoundManager.instance.MuteMaster(!soundOn, false);
			SaveGlobalData();
		}

		public TutorialData CopyTutorialData() {
			// Field-by-field copy so a match can change its flags without touching the profile's
			// object; any new TutorialData flag has to be added here too.
			TutorialData newTutorial = new TutorialData() {
				stageMainHoldCompleted = tutorialData.stageMainHoldCompleted,
				stageMainShootCompleted = tutorialData.stageMainShootCompleted,
				stageMainShieldCompleted = tutorialData.stageMainShieldCompleted,
				stageMainBarsCompleted = tutorialData.stageMainBarsCompleted,
				stageMainChargeCompleted = tutorialData.stageMainChargeCompleted,

				stageDodgeCompleted = tutorialData.stageDodgeCompleted,
				stageMirrorCompleted = tutorialData.stageMirrorCompleted,
				stageCircleCompleted = tutorialData.stageCircleCompleted,

				firstLevelCompleted = tutorialData.firstLevelCompleted
			};

			return newTutorial;
		}
	}
}
