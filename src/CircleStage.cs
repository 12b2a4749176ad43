/*
 * Runs a stage where the player turns a container and its background around their centre. Enemies
 * spawn in evenly spaced rings starting from a drifting barrel angle, and an expanding circle is
 * spawned at the star's position every 2 seconds of scaled time. InitStage resets all angles and
 * the spawn timer. FixedUpdate turns barrelAngle in the direction and at the speed that
 * SwitchedPattern picks, and SpawnEnemy lays each ring out from that angle. EndStage pushes the
 * spawn timer to 10 and fades out the star and every expand. CleanStage destroys the remaining
 * expands before the base cleanup runs.
 */
using Base;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CircleStage : StageBase
    {
        public GameObject container;
        public CircleShip circleShip;
        public GameObject star;
        public GameObject circleExpandPrefab;
        public GameObject rotateBackground;

        /// <summary>
        /// Player rotation in degrees. HoldLeft and HoldRight apply it to container and
        /// rotateBackground together, so the two stay aligned.
        /// </summary>
        [HideInInspector] public float stageAngle;
        /// <summary>
        /// Angle of the first enemy in the next spawned ring. It drifts every physics step while
        /// the stage runs.
        /// </summary>
        [HideInInspector] public float barrelAngle;

        /// <summary>
        /// Direction and speed are re-rolled by SwitchedPattern. spinSpeed stays 0 on this object
        /// until the first pattern switch, so barrelAngle holds still before that.
        /// </summary>
        private bool spinLeft;
        private float spinSpeed;

        /// <summary>
        /// Scaled seconds until the next CircleExpand is spawned.
        /// </summary>
        private float circleSpawnCooldown;

        //Init Stage-------------------------------------------------------
        public override void InitStage()
        {
            base.InitStage();

            stageData.waitForEnemiesToStartPattern = config.circleConfig.waitForEnemiesToStarPattern;

            container.SetRotZ(0f);
            rotateBackground.SetRotZ(0f);

            barrelAngle = 0;
            circleSpawnCooldown = 2f;
            stageAngle = 0f;

            SoundManager.instance.PlayMusic(audioLogic.songOtherStage);

            star.gameObject.SetActive(false);
            star.TransitionIn();
        }

        //End Stage--------------------------------------------------------
        protected override void EndStage()
        {
            base.EndStage();

            circleSpawnCooldown = 10f;

            star.TransitionOut();

            // FindObjectsOfType searches the whole scene for active CircleExpand components, not
            // only children of container.
            CircleExpand[] expands = FindObjectsOfType<CircleExpand>();
            foreach (CircleExpand expand in expands)
            {
                expand.TransitionOut();
            }
        }

        //Clean Stage--------------------------------------------------------
        protected override void CleanStage()
        {
            // Leftover expands are destroyed, not pooled, before the base stage cleanup runs.
            CircleExpand[] expands = FindObjectsOfType<CircleExpand>();
            foreach (CircleExpand expand in expands)
            {
                Destroy(expand.gameObject);
            }

            base.CleanStage();
        }

        //Update------------------------------------------------------------
        protected void FixedUpdate()
        {
            // Both the barrel spin and the expand timer freeze while paused or before the stage
            // has started.
            if (!paused && stageData.stageStarted)
            {
                // Example: spinSpeed 30, speedFactor 1 and a 0.02 s step add 0.6 degrees per step,
                // positive when spinning left.
                barrelAngle += (spinLeft ? 1 : -1) * Time.fixedDeltaTime * speedFactor * spinSpeed;

                circleSpawnCooldown -= Time.fixedDeltaTime * speedFactor;
                if (circleSpawnCooldown <= 0)
                {
                    // The timer resets to a flat 2, so any overshoot below zero is not carried
                    // into the next interval.
                    circleSpawnCooldown = 2f;
                    // The expand is parented to container, so it turns with the player's rotation.
                    GameObject expand = Instantiate(circleExpandPrefab, container.transform);
                    expand.SetPosXY(star.GetPosXY());
                }
            }
        }

        //Spawning Enemies------------------------------------------
        protected override List<EnemyBase> SpawnEnemy(EnemyBase enemyBase, EnemyPath path, bool infiniteLoop, int value)
        {
            CircleEnemy circleEnemyPrefab = enemyBase.GetComponent<CircleEnemy>();

            List<EnemyBase> enemies = new List<EnemyBase>();

            // One enemy per division, each taken from enemiesLogic's pool and set up from the same
            // prefab.
            for (int i = 0; i < circleEnemyPrefab.divisions; i++)
            {
                CircleEnemy circleEnemy = enemiesLogic.GetCircleEnemy(circleEnemyPrefab);
                circleEnemy.transform.SetParent(transform);
                circleEnemy.circleStage = this;
                // circleStage is set for circle-specific access; parentStage is the field that
                // EnemyBase code such as Kill and the piece effects reads.
                circleEnemy.parentStage = this;
                // 7 divisions give steps of 51.43 degrees.
                circleEnemy.angle = barrelAngle + i * (360f / circleEnemyPrefab.divisions);
                // Every enemy in the ring shares the spin direction of the current pattern.
                circleEnemy.rotateLeft = spinLeft;
                // On this stage, value is used as the enemy scale.
                circleEnemy.SetScale(value);
                // ResetEnemy restores health and sets the distance back to 0 before the position is
                // set from angle and distance.
                circleEnemy.ResetEnemy();
                circleEnemy.UpdatePosition();

                enemies.Add(circleEnemy);
            }

            return enemies;
        }

        //Patterns---------------------------------------------------
        protected override void SwitchedPattern()
        {
            //Randomize Spin
            spinLeft = Random.value < 0.5f;
            // spinSpeed falls between 0.8 and 1.1 times barrelRotateSpeed; Random.value 0.5 gives
            // 0.95 times.
            spinSpeed = (0.8f + Random.value * 0.3f) * config.circleConfig.barrelRotateSpeed;
        }

        //Ship Movement-----------------------------------------------
        public override void PressLeft()
        {
            base.PressLeft();

            // The base press handling always runs; only the move sound waits for the stage to
            // start.
            if (stageData.stageStarted)
            {
                SoundManager.instance.PlaySound(audioLogic.shipCircleMove);
            }
        }
        public override void PressRight()
        {
            base.PressRight();

            if (stageData.stageStarted)
            {
                SoundManager.instance.PlaySound(audioLogic.shipCircleMove);
            }
        }

        public override void HoldLeft()
        {
            base.HoldLeft();

            // Unlike the press handlers, rotation is not gated on stageStarted. It advances
            // rotateSpeed degrees per second of Time.deltaTime, scaled by speedFactor.
            stageAngle += Time.deltaTime * speedFactor * config.circleConfig.rotateSpeed;
            container.SetRotZ(stageAngle);
            rotateBackground.SetRotZ(stageAngle);
        }

        public override void HoldRight()
        {
            base.HoldRight();

            stageAngle -= Time.deltaTime * speedFactor * config.circleConfig.rotateSpeed;
            container.SetRotZ(stageAngle);
            rotateBackground.SetRotZ(stageAngle);
        }
    }
}
