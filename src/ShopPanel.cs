/*
 * Between-stage shop where coins buy a heal or extra max health, extra max shield, or extra max
 * ammo. RefreshData works out each price and decides whether each button is hidden, shown as
 * unaffordable, or buyable. It also paints the pip bars and sets the canbuy flags, which are the
 * only check Select makes before spending. Select spends the coins, raises the stat and redraws;
 * Continue hides the panel and marks the current stage as started.
 */
using UnityEngine;
using Base;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game
{
	public class ShopPanel : LevelMonoBehaviour 
	{
		public BaseCounterLabelUI coinCounter;

		public Text healthLabel;
		public Image healthBuyButton;
		public Image shieldBuyButton;
		public Image ammoBuyButton;

		public Sprite enoughBuySprite;
		public Sprite notEnoughBuySprite;

		public Text healthCoinText;
		public Text shieldCoinText;
		public Text ammoCoinText;

		public Sprite barSprite;
		public Sprite barDamagedSprite;
		public Sprite disabledBarSprite;

		public List<Image> healthPieces;
		public List<Image> shieldPieces;
		public List<Image> ammoPieces;

		public GameObject closeButton;


		/// <summary>
		/// Prices and canbuy flags are cached by RefreshData and read by Select, so RefreshData
		/// must run before any purchase.
		/// </summary>
		int upgradeHealthPrice;
		int upgradeShieldPrice;
		int upgradeAmmoPrice;

		bool canbuyHealth;
		bool canbuyShield;
		bool canbuyAmmo;

		public void Show(bool show)
		{
			if (show)
			{
				this.gameObject.TransitionIn();
				closeButton.SetActive(false);
				closeButton.TransitionIn();
				RefreshData();
			}
			else
			{
				this.gameObject.TransitionOut();
			}
		}

		public void Continue()
		{
			SoundManager.instance.PlaySound(audioLogic.buttonPress);
			Show(false);
			// The stage is flagged only after the panel is hidden; this is the current stage, not
			// the main stage.
			levelLogic.currentStage.stageData.stageStarted = true;
		}

		void RefreshData()
		{
			canbuyHealth = false;
			canbuyShield = false;
			canbuyAmmo = false;

			// Health buys a heal while the ship is below its max health, and otherwise raises the
			// max; with 2 of 3 health, the heal price and label are used.
			if(matchData.ship_health < matchData.upgrade_maxHealth)
			{
				upgradeHealthPrice = config.upgradeConfig.heal_price;
				healthLabel.text = textLogic.Shop_healHealth_Label.GetText();
			}
			else
			{
				upgradeHealthPrice = config.upgradeConfig.maxHealth_price;
				healthLabel.text = textLogic.Shop_maxHealth_Label.GetText();
			}
			// The health button is hidden once the ship's max health reaches the limit, or in the
			// INFINITE style; either case leaves canbuyHealth false.
			if(matchData.ship_maxHealth >= config.upgradeConfig.maxHealth_limit || matchData.match_style == StyleType.INFINITE)
			{
				healthBuyButton.gameObject.SetActive(false);
			}
			else
			{
				if(matchData.GetCoins() < upgradeHealthPrice)
				{
					healthBuyButton.gameObject.SetActive(true);
					healthBuyButton.sprite = notEnoughBuySprite;
				}
				else
				{
					healthBuyButton.gameObject.SetActive(true);
					healthBuyButton.sprite = enoughBuySprite;
					canbuyHealth = true;
				}
			}
			healthCoinText.text = upgradeHealthPrice.ToString();

			// Pips below current health are full, pips up to max health are damaged, and the rest
			// are disabled. With health 2, max 4 and six pips, the result is full, full, damaged,
			// damaged, disabled, disabled.
			for(int i=0; i<healthPieces.Count; i++)
			{
				if(i < matchData.ship_health)
				{
					healthPieces[i].sprite = barSprite;
				}
				else if(i < matchData.upgrade_maxHealth)
				{
					healthPieces[i].sprite = barDamagedSprite;
				}
				else
				{
					healthPieces[i].sprite = disabledBarSprite;
				}
			}

			upgradeShieldPrice = config.upgradeConfig.maxShield_price;			
			if(matchData.upgrade_maxShield >= config.upgradeConfig.maxShield_limit)
			{
				shieldBuyButton.gameObject.SetActive(false);
			}
			else 
			{
				if(matchData.GetCoins() < upgradeShieldPrice)
				{
					shieldBuyButton.gameObject.SetActive(true);
					shieldBuyButton.sprite = notEnoughBuySprite;
				}
				else
				{
					shieldBuyButton.gameObject.SetActive(true);
					shieldBuyButton.sprite = enoughBuySprite;
					canbuyShield = true;
				}
			}			
			shieldCoinText.text = upgradeShieldPrice.ToString();
			for(int i=0; i<shieldPieces.Count; i++)
			{
				if(i < matchData.upgrade_maxShield)
				{
					shieldPieces[i].sprite = barSprite;
				}
				else
				{
					shieldPieces[i].sprite = disabledBarSprite;
				}
			}


			upgradeAmmoPrice = config.upgradeConfig.maxAmmo_price;
			if(matchData.upgrade_maxAmmo >= config.upgradeConfig.maxAmmo_limit)
			{
				ammoBuyButton.gameObject.SetActive(false);
			}
			else
			{
				if(matchData.GetCoins() < upgradeAmmoPrice)
				{
					ammoBuyButton.gameObject.SetActive(true);
					ammoBuyButton.sprite = notEnoughBuySprite;
				}
				else
				{
					ammoBuyButton.gameObject.SetActive(true);
					ammoBuyButton.sprite = enoughBuySprite;
					canbuyAmmo = true;
				}
			}
			ammoCoinText.text = upgradeAmmoPrice.ToString();
			for(int i=0; i<ammoPieces.Count; i++)
			{
				if(i < matchData.upgrade_maxAmmo)
				{
					ammoPieces[i].sprite = barSprite;
				}
				else
				{
					ammoPieces[i].sprite = disabledBarSprite;
				}
			}
		}

		/// <summary>
		/// n picks the item: 0 is health, 1 is shield, and any other value is ammo.
		/// </summary>
		public void Select(int n)
		{
			if(n == 0)
			{
				if(canbuyHealth)
				{
					matchData.GainCoins(-upgradeHealthPrice);
					// When health is already at max, the purchase first raises the max by one and
					// refreshes ship data; TakeDamage(-1) then runs in both cases.
					if(matchData.ship_health == matchData.upgrade_maxHealth)
					{
						matchData.upgrade_maxHealth++;
						levelLogic.UpdateShipData();
					}
					levelLogic.mainStage.TakeDamage(-1);
				}
				else
				{
					SoundManager.instance.PlaySound(audioLogic.notEnoughCoins);
				}
			}
			else if(n == 1)
			{
				if(canbuyShield)
				{
					SoundManager.instance.PlaySound(audioLogic.shopBuy);
					matchData.GainCoins(-upgradeShieldPrice);
					matchData.upgrade_maxShield++;
					levelLogic.UpdateShipData();
				}
				else
				{
					SoundManager.instance.PlaySound(audioLogic.notEnoughCoins);
				}
			}
			else 
			{
				if(canbuyAmmo)
				{
					SoundManager.instance.PlaySound(audioLogic.shopBuy);
					matchData.GainCoins(-upgradeAmmoPrice);
					matchData.upgrade_maxAmmo++;
					levelLogic.UpdateShipData();
				}
				else
				{
					SoundManager.instance.PlaySound(audioLogic.notEnoughCoins);
				}
			}

			// Redrawing after every attempt recomputes prices and canbuy flags from the new coin
			// total and stats.
			RefreshData();
		}
	}
}
