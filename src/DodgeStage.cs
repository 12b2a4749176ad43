/*
 * Runs a lane-dodging stage in which the ship occupies one of five lanes, 0 to 4, and slides
 * toward the chosen lane's x. Press input only changes the lane index. UpdatePosition, called from
 * InitStage and every running physics step, does the movement. Each spawn creates one DodgeEnemy
 * centred above the top edge and applies the spawn value to its piece offsets.
 */
using Base;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class DodgeStage : StageBase
    {
        public DodgeShip dodgeShip;

        private int currentPos;
        /// <summary>
        /// Slide speed in units per scaled second.
        /// </summary>
        private float speed = 10;

        //Spawning Enemies------------------------------------------
        protected override List<EnemyBase> SpawnEnemy(EnemyBase enemyBase, EnemyPath path, bool infiniteLoop, int value)
        {
            DodgeEnemy enemyPrefab = enemyBase.GetComponent<DodgeEnemy>();

            //Create Enemy
            DodgeEnemy enemy = enemiesLogic.GetDodgeEnemy(enemyPrefab);
            enemy.transform.SetParent(transform);
            enemy.dodgeStage = this;
            enemy.parentStage = this;
            // Spawns at the horizontal centre, one screen margin above the top edge.
            enemy.SetPosXY(uiLogic.configUI.screenWidth / 2f, uiLogic.configUI.screenHeight + uiLogic.configUI.screenMargin);
            enemy.ResetEnemy();
            // Must follow ResetEnemy, which clears the piece speeds this call appends.
            enemy.SetPiecesOffset(value);

            List<EnemyBase> enemies = new List<EnemyBase> { enemy };
            return enemies;
        }

        public override void InitStage()
        {
            base.InitStage();

            stageData.waitForEnemiesToStartPattern = config.dodgeConfig.waitForEnemiesToStarPattern;

            // The ship starts in the middle lane.
            currentPos = 2;
            background.SetSpeed(config.dodgeConfig.backgroundSpeed);

            // Moves at most one step toward lane 2 here; it does not snap to the lane.
            UpdatePosition();

            SoundManager.instance.PlayMusic(audioLogic.songOtherStage);
        }

        //Update----------------------------------------------------
        private void FixedUpdate()
        {
            if (!paused && stageData.stageStarted)
            {
                UpdatePosition();
            }
        }

        private void UpdatePosition()
        {
            // Lane x is 1.04 + 1.28 × lane: lane 0 is 1.04, lane 2 is 3.6 and lane 4 is 6.16.
            float target = 1.04f + currentPos * 1.28f;
            float x = dodgeShip.GetPosX();
            if (target != x)
            {
                // MoveTowards never passes the target. At 0.02 s, speedFactor 1 and speed 10, the
                // ship moves 0.2 per step, so a 1.28 lane change takes 7 steps.
                x = Mathf.MoveTowards(x, target, Time.fixedDeltaTime * speedFactor * speed);
                dodgeShip.SetPosX(x);
            }
        }

        //Ship movement------------------------------
        public override void PressLeft()
        {
            base.PressLeft();

            if (stageData.stageStarted)
            {
                // At the edge lanes, presses do nothing and play no sound.
                if (currentPos > 0)
                {
                    currentPos--;
                    SoundManager.instance.PlaySound(audioLogic.shipDodgeMove);
                }
            }
        }
        public override void PressRight()
        {
            base.PressRight();

            if (stageData.stageStarted)
            {
                if (currentPos < 4)
                {
                    currentPos++;
                    SoundManager.instance.PlaySound(audioLogic.shipDodgeMove);
                }
            }
        }
    }
}
