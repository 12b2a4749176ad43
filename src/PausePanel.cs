/*
 * Pause menu. Opening it refreshes the sound label, and its buttons resume, restart or quit the
 * level, or toggle sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game {
	public class PausePanel : LevelMonoBehaviour {
		public Text soundButtonText;

		public void Show(bool show) {
			if (show) {
				UpdateSoundText();
				gameObject.TransitionIn();
			} else {
				gameObject.TransitionOut();
			}
		}

		/// <summary>
		/// Resuming goes through levelLogic.WaitToUnpause rather than unpausing directly; restart
		/// and quit use the same Init calls as the game-over panel.
		/// </summary>
		public void ContinueGame() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			uiLogic.ShowLevel();
			levelLogic.WaitToUnpause();
		}

		public void RestartGame() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			levelLogic.Init(true, false);
		}

		public void QuitGame() {
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			levelLogic.Init(false, false);
		}

		public void ChangeSound() {
			globalData.ChangeSound();
			UpdateSoundText();
		}

		public void UpdateSoundText() {
			if (globalData.soundOn) {
				soundButtonText.text = textLogic.Settings_SoundOn_Label.GetText();
			} else {
				soundButtonText.text = textLogic.Settings_SoundOff_Label.GetText();
			}
		}
	}
}
