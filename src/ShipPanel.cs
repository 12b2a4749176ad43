/*
 * Ship selection carousel. On show it reads the ship count from config and the saved selection;
 * Previous and Next then step an index within 0..count-1, and RefreshData redraws the icon, colour
 * and stat bars. Every ship except index 0 stays locked until the player's experience level
 * reaches that ship's requirement. Select stores the index, rebuilds the match data, saves, and
 * returns to the main menu.
 */
using UnityEngine;
using Base;
using UnityEngine.UI;

namespace Game
{
	public class ShipPanel : LevelMonoBehaviour 
	{
		public Sprite lockedSprite;
		public Image visual;
		public GameObject previousButton;
		public GameObject nextButton;
		public GameObject selectButton;
		public Image backImage;

		public GameObject statsPanel;
		public GameObject healthStatBar;
		public GameObject shieldStatBar;
		public GameObject ammoStatBar;

		int current;
		/// <summary>
		/// Replaced by the ship config count every time the panel is shown.
		/// </summary>
		int max = 5;

		public void Show(bool show)
		{
			if (show)
			{
				max = config.shipConfigs.Count;
				current = globalData.selectedShip;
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
			previousButton.SetActive(current > 0);
			nextButton.SetActive(current < max-1);


			// Index 0 can be selected whatever the experience level.
			if(current == 0 || globalData.GetCurrentExpLevel() >= config.shipConfigs[current].expLevelNeeded )
			{
				visual.sprite = config.shipConfigs[current].icon;
				selectButton.SetActive(true);

				backImage.color = config.shipConfigs[current].backColor;

				// Each stat bar is scaled on x to the ship's starting value divided by the upgrade
				// limit, keeping y and z; a start health of 3 with a limit of 6 gives a half-width
				// bar.
				healthStatBar.GetComponent<RectTransform>().localScale = new Vector3(((float)config.shipConfigs[current].startHealth) / config.upgradeConfig.maxHealth_limit, healthStatBar.GetComponent<RectTransform>().localScale.y, healthStatBar.GetComponent<RectTransform>().localScale.z);
				shieldStatBar.GetComponent<RectTransform>().localScale = new Vector3(((float)config.shipConfigs[current].startShield) / config.upgradeConfig.maxShield_limit, shieldStatBar.GetComponent<RectTransform>().localScale.y, shieldStatBar.GetComponent<RectTransform>().localScale.z);
				ammoStatBar.GetComponent<RectTransform>().localScale = new Vector3(((float)config.shipConfigs[current].startAmmo) / config.upgradeConfig.maxAmmo_limit, ammoStatBar.GetComponent<RectTransform>().localScale.y, ammoStatBar.GetComponent<RectTransform>().localScale.z);
				statsPanel.TransitionIn();
			}
			else
			{
				ShowLocked();
			}

			visual.gameObject.TransitionIn();
		}

		void ShowLocked()
		{
			backImage.color = config.shipConfigs[current].backColor;
			visual.sprite = lockedSprite;
			selectButton.SetActive(false);
			statsPanel.SetActive(false);
		}

		public void GoBack()
		{
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			uiLogic.ShowMainMenuPanel();
		}

		public void Select()
		{
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			// The index is written first, so the rebuild and the save that follow run with it in
			// place.
			globalData.selectedShip = current;			
			levelLogic.InitMatchData();
			globalData.SaveGlobalData();
			uiLogic.ShowMainMenuPanel();
		}
	}
}
