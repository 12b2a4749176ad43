/*
 * Overlay of tutorial hint panels, one per lesson, each paired with an animator state or a timed
 * text swap. Every ShowX call first runs Show(true), then transitions its own hint in. The first
 * time, Show(true) activates the overlay with all hints switched off; after that, it fades out
 * whatever hint is showing. Show(false) cancels pending text swaps and fades all hints out without
 * deactivating the overlay itself.
 */
using UnityEngine;
using Base;
using UnityEngine.UI;

namespace Game
{
	public class TutorialPanel : LevelMonoBehaviour 
	{
		[Header("Dodge")]
		public GameObject stageDodgePanel;
		public Animator stageDodgeAnimator;

		[Header("Mirror")]
		public GameObject stageMirrorPanel;
		public Animator stageMirrorAnimator;

		[Header("Circle")]
		public GameObject stageCirclePanel;
		public Animator stageCircleAnimator;

		[Header("Hold")]
		public GameObject stageMainHoldPanel;
		public Animator stageMainHoldAnimator;
		public Text stageMainHoldText1;
		public Text stageMainHoldText2;

		[Header("Shoot")]
		public GameObject stageMainShootPanel;
		public Animator stageMainShootAnimator;

		[Header("Shield")]
		public GameObject stageMainShieldPanel;
		public Animator stageMainShieldAnimator;

		[Header("Bars")]
		public GameObject stageMainBarsPanel;
		public Image stageMainBarsAmmoArrow;
		public Image stageMainBarsShieldArrow;
		public Image stageMainBarsHealthArrow;
		public Text stageMainBarsAmmo;
		public Text stageMainBarsShield;
		public Text stageMainBarsHealth;
		public Text stageMainBarsText1;
		public Text stageMainBarsText2;

		[Header("Charge")]
		public GameObject stageMainChargePanel;
		public Animator stageMainChargeAnimator;


		public void Show(bool show)
		{
			if(show)
			{
				// On first activation the hints are switched off instantly; when the overlay is
				// already active they fade out through HideAllPanels instead.
				if(!this.gameObject.activeSelf)
				{
					this.gameObject.SetActive(true);

					stageMainHoldPanel.gameObject.SetActive(false);
					stageMainShootPanel.gameObject.SetActive(false);
					stageMainShieldPanel.gameObject.SetActive(false);
					stageMainBarsPanel.gameObject.SetActive(false);
					stageMainChargePanel.gameObject.SetActive(false);

					stageDodgePanel.gameObject.SetActive(false);
					stageMirrorPanel.gameObject.SetActive(false);
					stageCirclePanel.gameObject.SetActive(false);
				}
				else
				{
					HideAllPanels();
				}
			}
			else
			{
				// Cancelling pending Invoke calls stops a delayed text swap from firing after the
				// hints are hidden.
				CancelInvoke();
				HideAllPanels();
				
			}
		}

		/// <summary>
		/// Fades out every hint panel, visible or not; it runs both when switching hints and when
		/// hiding the overlay.
		/// </summary>
		public void HideAllPanels()
		{
			stageMainHoldPanel.TransitionOut();
			stageMainShootPanel.TransitionOut();
			stageMainShieldPanel.TransitionOut();
			stageMainBarsPanel.TransitionOut();
			stageMainChargePanel.TransitionOut();

			stageDodgePanel.TransitionOut();
			stageMirrorPanel.TransitionOut();
			stageCirclePanel.TransitionOut();
		}

		public void ShowDodgePanel()
		{
			Show(true);
			// The transition in comes after the hide inside Show(true), so the chosen hint ends up
			// visible.
			stageDodgePanel.TransitionIn();
			// Each panel writes its own fixed AnimState integer to its own animator.
			stageDodgeAnimator.SetInteger("AnimState", 5);
		}

		public void ShowMirrorPanel()
		{
			Show(true);
			stageMirrorPanel.TransitionIn();
			stageMirrorAnimator.SetInteger("AnimState", 5);
		}

		public void ShowCirclePanel()
		{
			Show(true);
			stageCirclePanel.TransitionIn();
			stageCircleAnimator.SetInteger("AnimState", 5);
		}

		public void ShowMainHoldPanel()
		{
			Show(true);
			// Resetting both texts makes a repeated showing restart from the first text.
			stageMainHoldText1.gameObject.SetActive(true);
			stageMainHoldText2.gameObject.SetActive(false);
			stageMainHoldPanel.TransitionIn();
			stageMainHoldAnimator.SetInteger("AnimState", 0);
			// After four seconds the first hold text fades out and the second fades in, unless
			// Show(false) cancels it first.
			Invoke("ChangeMainHoldPanelText", 4);
		}

		void ChangeMainHoldPanelText()
		{
			stageMainHoldText1.gameObject.TransitionOut();
			stageMainHoldText2.gameObject.TransitionIn();
		}

		public void ShowMainShootPanel()
		{
			Show(true);
			stageMainShootPanel.TransitionIn();
			stageMainShootAnimator.SetInteger("AnimState", 4);
		}

		public void ShowMainShieldPanel()
		{
			Show(true);
			stageMainShieldPanel.TransitionIn();
			stageMainShieldAnimator.SetInteger("AnimState", 1);
		}

		public void ShowMainBarsPanel()
		{
			Show(true);
			stageMainBarsText1.gameObject.SetActive(true);
			stageMainBarsAmmoArrow.gameObject.SetActive(true);
			stageMainBarsShieldArrow.gameObject.SetActive(true);
			stageMainBarsHealthArrow.gameObject.SetActive(true);
			stageMainBarsAmmo.gameObject.SetActive(true);
			stageMainBarsShield.gameObject.SetActive(true);
			stageMainBarsHealth.gameObject.SetActive(true);
			stageMainBarsText2.gameObject.SetActive(false);
			stageMainBarsPanel.TransitionIn();
			// After five seconds the first text, arrows and bar labels fade out and the second
			// text fades in. The elements are re-enabled above each time, so a repeat starts again
			// from the first text.
			Invoke("ChangeMainBarsPanelText", 5);
		}

		void ChangeMainBarsPanelText()
		{
			stageMainBarsText1.gameObject.TransitionOut();
			stageMainBarsAmmoArrow.gameObject.TransitionOut();
			stageMainBarsShieldArrow.gameObject.TransitionOut();
			stageMainBarsHealthArrow.gameObject.TransitionOut();
			stageMainBarsAmmo.gameObject.TransitionOut();
			stageMainBarsShield.gameObject.TransitionOut();
			stageMainBarsHealth.gameObject.TransitionOut();
			stageMainBarsText2.gameObject.TransitionIn();
		}

		public void ShowMainChargePanel()
		{
			Show(true);
			stageMainChargePanel.TransitionIn();
			stageMainChargeAnimator.SetInteger("AnimState", 3);
		}
	}
}
