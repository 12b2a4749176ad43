/*
 * Language picker that shows or fades itself. SetLanguage maps index 0 to English and 1 to
 * Spanish, then returns to settings; any other index changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game {
	public class LanguagePanel : LevelMonoBehaviour {
		public void Show(bool show) {
			if (show) {
				gameObject.TransitionIn();
			} else {
				gameObject.TransitionOut();
			}
		}

		public void SetLanguage(int n) {
			switch (n) {
				case 0:
					globalData.ChangeLanguage(TextLanguage.EN);
					break;

				case 1:
					globalData.ChangeLanguage(TextLanguage.ES);
					break;
			}

			uiLogic.ShowSettingsPanel();
		}

		public void ShowSettingsPanel() {
			uiLogic.ShowSettingsPanel();
		}
	}
}
