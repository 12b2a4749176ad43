/*
 * Runs the mirror stage, where two ship halves sit symmetrically around the screen centre. Holding
 * left or right shrinks or grows their half-distance, and UpdateShipDistance clamps it and
 * positions both halves. Obstacles spawn above the top centre, and their pieces are offset from
 * the enemy's distance to the ship.
 */
using System.Collections.Generic;
using UnityEngine;
using Base;

namespace Game
{
	public class MirrorStage : StageBase
	{
		public MirrorShip mirrorShip;

		public MirrorShip part1;
		public MirrorShip part2;

		/// <summary>
		/// Half the gap between the two halves, kept within minDistance..maxDistance by
		/// UpdateShipDistance.
		/// </summary>
		private float distance;
		private float minDistance;
		private float maxDistance;

		protected override List<EnemyBase> SpawnEnemy(EnemyBase enemyBase, EnemyPath path, bool infiniteLoop, int value)
		{
			MirrorEnemy original = enemyBase.GetComponent<MirrorEnemy>();

			MirrorEnemy enemy = enemiesLogic.GetMirrorEnemy(original);

			enemy.transform.SetParent(this.transform);
			enemy.mirrorStage = this;
			enemy.parentStage = this;

			enemy.SetPosXY(uiLogic.configUI.screenWidth / 2, uiLogic.configUI.screenHeight + uiLogic.configUI.screenMargin);
			enemy.ResetEnemy();
			// ResetEnemy runs first because it clears the per-piece speeds that SetPiecesOffset
			// appends to.
			enemy.SetPiecesOffset(value);

			List<EnemyBase> enemies = new List<EnemyBase>() { enemy };
			return enemies;
		}

		public override void InitStage()
		{
			base.InitStage();

			stageData.waitForEnemiesToStartPattern = config.mirrorConfig.waitForEnemiesToStarPattern;
			minDistance = 0.2f;
			background.SetSpeed(config.mirrorConfig.backgroundSpeed);
			//left side outer edge + padding
			maxDistance = uiLogic.configUI.screenWidth / 2 - uiLogic.configUI.screenPadding;
			distance = minDistance;

			UpdateShipDistance();

			BaseSingleton<SoundManager>.instance.PlayMusic(audioLogic.songOtherStage);

			//Show piece 2
			part2.piece.SetActive(false);
			part2.piece.TransitionIn();
			if (part2.trailParticles1 != null)
			{
				part2.trailParticles1.Play();
			}
		}

		protected override void EndStage()
		{
			base.EndStage();

			part2.piece.TransitionOut();
		}

		public override void PressLeft()
		{
			base.PressLeft();
			if (stageData.stageStarted)
				BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipCircleMove);
		}

		public override void PressRight()
		{
			base.PressRight();
			if (stageData.stageStarted)
				BaseSingleton<SoundManager>.instance.PlaySound(audioLogic.shipCircleMove);
		}

		public override void HoldLeft()
		{
			base.HoldLeft();
			// Left pulls the halves together and right pushes them apart, at expandSpeed per
			// scaled second.
			distance -= Time.deltaTime * speedFactor * config.mirrorConfig.expandSpeed;
			UpdateShipDistance();
		}

		public override void HoldRight()
		{
			base.HoldRight();
			distance += Time.deltaTime * speedFactor * config.mirrorConfig.expandSpeed;
			UpdateShipDistance();
		}

		public void UpdateShipDistance()
		{
			distance = Mathf.Clamp(distance, minDistance, maxDistance);
			// For example, with screenWidth 10 and distance 2, part1 sits at x 3 and part2 at x 7.
			part1.SetPosX(uiLogic.configUI.screenWidth / 2 - distance);
			part2.SetPosX(uiLogic.configUI.screenWidth / 2 + distance);
		}
	}
}
