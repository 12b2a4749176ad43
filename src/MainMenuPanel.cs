/*
 * Main menu buttons. Each plays the button sound, except ShowSettings, and hands off to the UI
 * logic or the social manager. Play opens the style panel, ChangeShips opens the ship panel, and
 * QuitGame fades the menu and exits the application.
 */
using UnityEngine;
using Base;

namespace Game {
	public class MainMenuPanel : LevelMonoBehaviour {
		public void Show(bool show) {
			if (show) {
				gameObject.TransitionIn();
			} else {
				gameObject.TransitionOut();
			}
		}

		public void ShowSettings() {
			UILogic.instance.ShowSettingsPanel();
		}

		public void ShowAchievement() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			SocialManager.instance.ShowAchivements();
		}

		public void ShowLeaderboard() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			SocialManager.instance.ShowLeaderBoards();
		}

		public void Play() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			uiLogic.ShowStylePanel();
		}

		public void ChangeShips() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			uiLogic.ShowShipPanel();
		}
		
		public void QuitGame() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			Show(false);
			Application.Quit();
		}
	}
}
