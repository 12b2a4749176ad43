/*
 * Drives the main ship's shield and charge feedback. MainStage calls the Show methods every frame
 * while shielding or charging, and the Hide methods otherwise. Each Show checks activeSelf first,
 * so sounds start only when an effect goes from hidden to shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
	public class MainShip : ShipBase
	{
		[Header("Charge")]
		public GameObject barrel;
		public GameObject charging1VFX;
		public GameObject charging2VFX;
		public GameObject charging3VFX;

		[Header("Shield")]
		public GameObject shield;
		public GameObject extraShield;

		public SpriteRenderer shieldSpriteRenderer;
		public GameObject shieldCue;

		public void ShowShieldEffect(float percent)
		{
			// Maps percent 0..1 to alpha 0.3..1. For example, 0.5 gives 0.65, so a nearly empty
			// shield stays faintly visible.
			float a = 0.3f + percent * 0.7f;
			shieldSpriteRenderer.color = new Color(shieldSpriteRenderer.color.r, shieldSpriteRenderer.color.g, shieldSpriteRenderer.color.b, a);
			if (!shield.activeSelf)
			{
				shield.SetActive(true);
				BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipShield);
			}
		}

		public void HideShieldEffect()
		{
			BaseSingleton<SoundManager>.instance.StopSound(audioLogic.shipShield);
			shield.SetActive(false);
		}

		public void ShowChargingEffect(int charged)
		{
			// Keeps exactly one glow active. Values other than 1, 2 or 3 leave the current glow as
			// it is. The charge sound starts only on entering level 1 and is stopped by
			// HideChargingEffect.
			if (charged == 1 && !charging1VFX.activeSelf)
			{
				charging1VFX.gameObject.SetActive(true);
				charging2VFX.gameObject.SetActive(false);
				charging3VFX.gameObject.SetActive(false);
				BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipCharge);
			}
			else if (charged == 2 && !charging2VFX.activeSelf)
			{
				charging1VFX.gameObject.SetActive(false);
				charging2VFX.gameObject.SetActive(true);
				charging3VFX.gameObject.SetActive(false);
			}
			else if (charged == 3 && !charging3VFX.activeSelf)
			{
				charging1VFX.gameObject.SetActive(false);
				charging2VFX.gameObject.SetActive(false);
				charging3VFX.gameObject.SetActive(true);
			}
		}

		public void HideChargingEffect()
		{
			charging1VFX.gameObject.SetActive(false);
			charging2VFX.gameObject.SetActive(false);
			charging3VFX.gameObject.SetActive(false);
			BaseSingleton<SoundManager>.instance.StopSound(audioLogic.shipCharge);
		}
	}
}
