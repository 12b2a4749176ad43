/*
 * Provides the shared behaviour of every stage's ship: a sprite chosen by health, particle and
 * sound effects for hits, coin loss, heals and destruction, and a flash tied to invincibility.
 * Each physics step also moves the visible piece with two random oscillators that make it bob and
 * sway. Outside the main stage, the piece also tilts toward the held direction.
 */
using UnityEngine;
using Base;

namespace Game
{
	public abstract class ShipBase : LevelMonoBehaviour
	{
		public StageBase stage;

		[Header("Sprites")]
		public GameObject piece;
		public SpriteRenderer spriteRenderer;

		public Sprite healthySprite;
		public Sprite damagedSprite;
		public Sprite veryDamagedSprite;

		public Color hitColor1;
		public Color hitColor2;

		public Color coinColor1;
		public Color coinColor2;

		public Color healColor1;
		public Color healColor2;

		[Header("Fade")]
		public BaseSimpleEffects2D simpleEffect;

		[Header("Trail")]
		public ParticleSystem trailParticles1;

		private float glideWave;
		private bool glideWaveLeft;
		private float rotZ;
		private float tiltWave;
		private bool tiltWaveUp;

		/// <summary>
		/// Health 3 or more shows the healthy sprite and 2 shows the damaged one. Health of 1 or
		/// less shows the very damaged sprite.
		/// </summary>
		public virtual void UpdateSprite()
		{
			if (matchData.ship_health > 2)
			{
				spriteRenderer.sprite = healthySprite;
			}
			else if (matchData.ship_health > 1)
			{
				spriteRenderer.sprite = damagedSprite;
			}
			else
			{
				spriteRenderer.sprite = veryDamagedSprite;
			}
		}

		public virtual void ShowDestroyEffect()
		{
			particlesLogic.ShowParticles(particlesLogic.destroy, GetPosXY(), hitColor1, hitColor2);
			BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipDestroy);
		}

		public virtual void ShowHitEffect()
		{
			particlesLogic.ShowParticles(particlesLogic.hit, GetPosXY(), hitColor1, hitColor2);
			BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipHit);
		}

		public virtual void ShowLoseCoinsEffect()
		{
			particlesLogic.ShowParticles(particlesLogic.shipLoseCoins, GetPosXY(), coinColor1, coinColor2);
			BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipLoseCoins);
		}

		public void ShowHealEffect()
		{
			particlesLogic.ShowParticles(particlesLogic.shipHeal, GetPosXY(), healColor1, healColor2);
			BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipHeal);
		}

		public virtual void StartFlashEffect()
		{
			// The flash length is derived from half the invincibility time.
			simpleEffect.StartEffect(BaseSimpleEffects2D.EffectType.flash, 2, config.game_invincibleTime / 2);
		}

		public virtual void StopFlashEffect()
		{
			simpleEffect.Stop();
		}

		protected virtual void FixedUpdate()
		{
			if (!paused)
			{
				UpdateGlide();
			}
		}

		/// <summary>
		/// tiltWave and glideWave each walk by a random step every tick and reverse once they pass
		/// ±1, so they stay close to −1..1.
		/// </summary>
		protected virtual void UpdateGlide()
		{
			if (tiltWaveUp)
			{
				tiltWave -= Time.fixedDeltaTime * speedFactor * Random.value;
				if (tiltWave < -1) tiltWaveUp = false;
			}
			else
			{
				tiltWave += Time.fixedDeltaTime * speedFactor * Random.value;
				if (tiltWave > 1) tiltWaveUp = true;
			}

			if (glideWaveLeft)
			{
				glideWave -= Time.fixedDeltaTime * speedFactor * Random.value;
				if (glideWave < -1) glideWaveLeft = false;
			}
			else
			{
				glideWave += Time.fixedDeltaTime * speedFactor * Random.value;
				if (glideWave > 1) glideWaveLeft = true;
			}

			float dir = 0;
			// In the main stage, rotZ is never updated and stays at its starting value.
			if (this.stage.stageType != StageType.MAIN)
			{
				if (this.stage.stageType == StageType.MIRROR)
				{
					if (stage.stageData.rightPressed && !stage.stageData.leftPressed)
					{
						// The mirror halves tilt in opposite directions: right gives part1 +1 and
						// the other half −1. Both or neither held gives 0, which levels the ship.
						dir = this == levelLogic.mirrorStage.part1 ? 1 : -1;
					}
					else if (stage.stageData.leftPressed && !stage.stageData.rightPressed)
					{
						dir = this == levelLogic.mirrorStage.part1 ? -1 : 1;
					}
				}
				else
				{
					if (stage.stageData.rightPressed && !stage.stageData.leftPressed)
					{
						dir = -1;
					}
					else if (stage.stageData.leftPressed && !stage.stageData.rightPressed)
					{
						dir = 1;
					}
				}
				// Eases the tilt toward ±20 at 200 per scaled second. For example, reaching 20
				// from 0 takes 0.1 s.
				rotZ = Mathf.MoveTowards(rotZ, dir * 20, Time.fixedDeltaTime * speedFactor * (200));
			}

			piece.SetRotY(rotZ + glideWave * 10);

			// At tiltWave 1, the piece rises 0.2 and scales to 1.04. At glideWave 1, it shifts 0.1
			// sideways.
			piece.transform.localPosition = new Vector3(glideWave * 0.1f, tiltWave * 0.2f, 0);
			piece.SetRotZ(rotZ + tiltWave * 2);
			piece.SetScaleXY(1 + tiltWave * 0.04f, 1 + tiltWave * 0.04f);
		}
	}
}
