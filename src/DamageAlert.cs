/*
 * Drives a damage overlay's opacity: TakeDamage makes it fully opaque, then each fixed step eases
 * alpha toward 0, or toward 0.5 while ship health is 1 during a MAIN stage.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class DamageAlert : LevelMonoBehaviour
	{
		public CanvasGroup canvasGroup;
		
		private void FixedUpdate()
		{
			if(!paused)
			{
				float mod = 0;
				if(matchData.ship_health == 1)
				{
					if(levelLogic.currentStage != null && levelLogic.currentStage.stageType == StageType.MAIN)
					{
						mod = 0.5f;
					}
				}
				if(canvasGroup.alpha != mod)
				{
					canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, mod, Time.deltaTime);
				}
			}
		}
		
		public void TakeDamage()
		{
			canvasGroup.alpha = 1;
		}
		
		public void ResetDamage()
		{
			canvasGroup.alpha = 0;
		}
	}
}
