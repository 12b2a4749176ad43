/*
 * Game style picker with six slots: 0 tutorial, 1 standard, 2 laser, 3 one-dimension, 4 patient, 5
 * infinite. Showing the panel maps the match's current style to a slot, and Previous and Next move
 * within 0..5. RefreshData shows the slot's icon and description, or a locked placeholder. Select
 * writes the chosen style into match data, switches to the level view and starts the main stage.
 */
using UnityEngine;
using Base;
using UnityEngine.UI;

namespace Game
{
	public class StylePanel : LevelMonoBehaviour 
	{
		public Sprite lockedSprite;
		public Image visual;
		public Text descriptionText;
		public GameObject previousButton;
		public GameObject nextButton;
		public GameObject selectButton;

		int current;
		/// <summary>
		/// Matches the six slots handled by RefreshData and Select, so Next stops at index 5.
		/// </summary>
		int max = 6;

		public void Show(bool show)
		{
			if (show)
			{
				// Slot 0 is never chosen here, because the tutorial also uses STANDARD; STANDARD
				// and any unlisted style open on slot 1.
				switch(matchData.match_style)
				{
				case StyleType.STANDARD:
					current = 1;
					break;
				case StyleType.LASER:
					current = 2;
					break;
				case StyleType.ONEDIMENSION:
					current = 3;
					break;
				case StyleType.PATIENT:
					current = 4;
					break;
				case StyleType.INFINITE:
					current = 5;
					break;
				default:
					current = 1;
					break;
				}

				RefreshData();

				this.gameObject.TransitionIn();
			}
			else
			{
				this.gameObject.TransitionOut();
			}
		}

		public void Previous()
		{
			if (current > 0)
			{
				SoundManager.instance.PlaySound(audioLogic.buttonPress);

				current--;
				RefreshData();
			}
		}

		public void Next()
		{
			if (current < max-1)
			{
				SoundManager.instance.PlaySound(audioLogic.buttonPress);

				current++;
				RefreshData();
			}
		}

		void RefreshData()
		{
			// Arrows hide at the ends, so slot 0 shows only Next and slot 5 shows only Previous.
			previousButton.SetActive(current > 0);
			nextButton.SetActive(current < max-1);	

			switch(current)
			{
			case 0:
				visual.sprite = config.styleConfig.tutorial_icon;
				descriptionText.text = config.styleConfig.tutorial_description.GetText();			
				selectButton.SetActive(true);
				break;
			case 1:
				visual.sprite = config.styleConfig.standard_icon;
				descriptionText.text = config.styleConfig.standard_description.GetText();
				selectButton.SetActive(true);
				break;
			case 2:
				// Laser, one-dimension and patient unlock by experience level, while infinite
				// unlocks only once the game has been finished.
				if(globalData.GetCurrentExpLevel() >= config.styleConfig.laser_expLevelNeeded)
				{
					visual.sprite = config.styleConfig.laser_icon;
					descriptionText.text = config.styleConfig.laser_description.GetText();
					selectButton.SetActive(true);
				}
				else
				{
					ShowLocked();
				}
				break;
			case 3:
				if(globalData.GetCurrentExpLevel() >= config.styleConfig.oneDimension_expLevelNeeded)
				{
					visual.sprite = config.styleConfig.oneDimension_icon;
					descriptionText.text = config.styleConfig.oneDimension_description.GetText();
					selectButton.SetActive(true);
				}
				else
				{
					ShowLocked();
				}
				break;
			case 4:
				if(globalData.GetCurrentExpLevel() >= config.styleConfig.patient_expLevelNeeded)
				{
					visual.sprite = config.styleConfig.patient_icon;
					descriptionText.text = config.styleConfig.patient_description.GetText();
					selectButton.SetActive(true);
				}
				else
				{
					ShowLocked();
				}
				break;
			case 5:
				if(globalData.gameFinished)
				{
					visual.sprite = config.styleConfig.infinite_icon;
					descriptionText.text = config.styleConfig.infinite_description.GetText();
					selectButton.SetActive(true);
				}
				else
				{
					ShowLocked();
				}
				break;
			}

			// Icon and description transition in after every refresh, whether the slot is locked
			// or not.
			visual.gameObject.TransitionIn();
			descriptionText.gameObject.TransitionIn();
		}

		/// <summary>
		/// Hiding the Select button keeps a locked slot from being chosen through it.
		/// </summary>
		void ShowLocked()
		{
			visual.sprite = lockedSprite;
			descriptionText.text = string.Empty;
			selectButton.SetActive(false);
		}

		public void GoBack()
		{
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			uiLogic.ShowMainMenuPanel();
		}

		public void Select()
		{
			SoundManager.instance.PlaySound(audioLogic.buttonPress);

			switch(current)
			{
			// The tutorial differs from standard only by a fresh TutorialData on the match.
			case 0:
				matchData.match_style = StyleType.STANDARD;
				matchData.tutorialData = new TutorialData();
				break;
			case 1:
				matchData.match_style = StyleType.STANDARD;
				break;
			case 2:
				matchData.match_style = StyleType.LASER;
				break;
			case 3:
				matchData.match_style = StyleType.ONEDIMENSION;
				break;
			case 4:
				matchData.match_style = StyleType.PATIENT;
				break;
			case 5:
				matchData.match_style = StyleType.INFINITE;
				break;
			}

			// Order here: hide this panel, switch the UI to the level, then flag the main stage as
			// started.
			Show(false);
			uiLogic.ShowLevel();
			levelLogic.mainStage.stageData.stageStarted = true;
		}
	}
}
