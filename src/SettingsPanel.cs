/*
 * Settings screen that shows or hides itself with transitions, toggles the sound flag in global
 * data, and hands navigation to the UI logic. The sound button label is refreshed whenever the
 * panel is shown and after every toggle.
 */
using UnityEngine;
using Base;
using UnityEngine.UI;

namespace Game
{
	public class SettingsPanel : LevelMonoBehaviour 
	{
		public Text soundButtonText;

		public void Show(bool show)
		{
			if (show)
			{
				UpdateSoundText();
				this.gameObject.TransitionIn();
			}
			else
			{
				this.gameObject.TransitionOut();
			}
		}

		public void ChangeSound()
		{
			globalData.ChangeSound();
			UpdateSoundText();
		}

		public void ShowLanguagePanel()
		{
			uiLogic.ShowLanguagePanel();
		}

		public void ShowMainMenu()
		{
			uiLogic.ShowMainMenuPanel();
		}

		public void UpdateSoundText()
		{
			if (globalData.soundOn)
			{
				soundButtonText.text = textLogic.Settings_SoundOn_Label.GetText();
			}
			else
			{
				soundButtonText.text = textLogic.Settings_SoundOff_Label.GetText();
			}
		}
	}
}
