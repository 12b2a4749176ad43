/*
 * Drives main-stage enemies that follow a copied path, turn toward a look target and shoot on a
 * timer. ResetEnemy starts FollowPoints, which places the enemy at the first point. For each later
 * point, FollowPoints sets up a move with SetMove and waits while FixedUpdate's calls to Move
 * carry it out, honouring waits and loop-backs before killing the enemy at the path's end. Moves
 * are straight for props or when the next point equals the end, otherwise a quadratic Bézier curve
 * bowed slightly sideways. Elimination on the main stage awards a share of coins and may burst
 * friendly bullets.
 */
using Base;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public abstract class MainEnemy : EnemyBase
    {
        public GameObject barrel;

        [HideInInspector] public MainStage mainStage;
        [HideInInspector] public GameObject prefab;

        protected float shootCooldown;
        /// <summary>
        /// Point that LookAt turns the enemy toward; SetMove, Move and path waits update it.
        /// </summary>
        protected Vector2 lookTowards;

        protected bool moving;
        protected Vector2 movingStart;
        protected Vector2 movingEnd;
        /// <summary>
        /// Point after movingEnd; it decides whether the move is straight or curved, and to which
        /// side it curves.
        /// </summary>
        protected Vector2 movingNext;
        protected Vector2 movingControl;
        protected float movingTotalTime;
        protected float movingTime;

        /// <summary>
        /// Scales movement, turning and the shot timer together; reset to 1 on every reuse.
        /// </summary>
        [HideInInspector] public float speedModifier = 1;

        //Setup ------------------------------------
        public override void ResetEnemy()
        {
            base.ResetEnemy();

            moving = false;
            movingTime = 0;
            speedModifier = 1;

            shootCooldown = enemyData.shotCooldown;

            // Starts by name after base ResetEnemy has stopped any earlier run, so only one path
            // walk is active.
            StartCoroutine("FollowPoints");
        }

        //Update ------------------------------------
        protected virtual void FixedUpdate()
        {
            if (!paused)
            {
                if (moving)
                {
                    Move();
                }

                LookAt();

                // Example: shotCooldown 2 with speedModifier 0.5 fires every 4 seconds at
                // speedFactor 1.
                shootCooldown -= Time.fixedDeltaTime * speedFactor * speedModifier;
                if (shootCooldown <= 0)
                {
                    shootCooldown = enemyData.shotCooldown;
                    Shoot();
                }
            }
        }

        //Path-------------------------------------
        protected virtual IEnumerator FollowPoints()
        {
            if (path != null && path.points.Count > 0)
            {
                bool first = true;

                // Path x is offset by half the screen width, so x 0 is the horizontal centre.
                Vector2 offset = new Vector2(uiLogic.configUI.screenWidth / 2f, 0);

                int i = 0;

                // A single-point prop is parked there and the coroutine ends without calling Kill,
                // so it stays until removed elsewhere.
                if (enemyData.isProp && path.points.Count == 1)
                {
                    SetPosXY(path.points[0].p + offset);
                    moving = false;
                }
                else
                {
                    while (i >= 0 && i < path.points.Count)
                    {
                        EnemyPathPoint p = path.points[i];

                        if (first)
                        {
                            SetPosXY(path.points[0].p + offset);
                            moving = false;
                            first = false;
                        }
                        else
                        {
                            movingStart = GetPosXY();
                            movingEnd = p.p + offset;
                            // Uses the same loop test as the index step below, so the curve bends
                            // toward where the enemy really goes next.
                            if (p.l >= 0 && (p.n > 0 || enemyData.isProp))
                            {
                                movingNext = path.points[p.l].p + offset;
                            }
                            else if (i < path.points.Count - 1)
                            {
                                movingNext = path.points[i + 1].p + offset;
                            }
                            else
                            {
                                movingNext = p.p + offset;
                            }

                            SetMove();

                            // Moves under 0.05 are not waited for; Move still finishes them in
                            // FixedUpdate while the path advances.
                            if (Vector2.Distance(movingStart, movingEnd) > 0.05f)
                            {
                                while (moving)
                                {
                                    // Polls in scaled Unity time, so speedFactor affects the move
                                    // itself but not this poll interval.
                                    yield return new WaitForSeconds(0.01f);
                                }
                            }
                        }

                        if (p.w > 0f)
                        {
                            // During a wait, the enemy faces where the ship was when the wait
                            // began.
                            lookTowards = parentStage.ship.GetPosXY();
                            yield return new WaitForSeconds(p.w);
                        }

                        // Loops back to p.l and counts down n on the copied point. Props loop
                        // whatever n is, so a looping prop never reaches the end.
                        if (p.l >= 0 && (p.n > 0 || enemyData.isProp))
                        {
                            i = p.l;
                            p.n--;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    // Reaching the end of the path removes and pools the enemy.
                    Kill();
                }
            }
        }

        //Look At--------------------------------------
        protected virtual void LookAt()
        {
            if (!enemyData.isProp)
            {
                if (Vector2.Distance(lookTowards, GetPosXY()) > 0.1f)
                {
                    Vector2 d = new Vector2(lookTowards.x - GetPosX(), lookTowards.y - GetPosY()).normalized;
                    float fromAngle = GetRotZ();
                    // Subtracting 90 degrees turns the enemy's local up axis, not its x axis,
                    // toward the target.
                    float toAngle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg - 90f;
                    // The blend factor is 10 × scaled step: 0.2 per 0.02 s step, easing in rather
                    // than snapping.
                    float newAngle = Mathf.LerpAngle(fromAngle, toAngle, Time.fixedDeltaTime * speedFactor * speedModifier * 10f);

                    SetRotZ(newAngle);
                }
            }
        }

        //Moving ---------------------------------------------
        protected virtual void SetMove()
        {
            moving = true;
            movingTime = 0;

            // Time at factor 1: a 5-unit move at speed 2 takes 2.5 seconds.
            movingTotalTime = Vector2.Distance(movingStart, movingEnd) / enemyData.speed;

            if (enemyData.isProp || movingEnd == movingNext)
            {
                lookTowards = movingEnd;
            }
            else
            {
                // Bearings measured from the y axis toward the end and the next point; their order
                // picks which perpendicular side the control point takes.
                float angle1 = Mathf.Atan2(movingEnd.x - movingStart.x, movingEnd.y - movingStart.y);
                float angle2 = Mathf.Atan2(movingNext.x - movingStart.x, movingNext.y - movingStart.y);

                Vector2 tangent = (movingEnd - movingStart);
                Vector2 middle = movingStart + tangent / 2;
                // The control point sits a tenth of the move length off the midpoint. For a
                // 10-unit move it is 1 unit out, and the curve's middle passes 0.5 units out.
                float outer = tangent.magnitude / 10;

                movingControl = new Vector2();
                if (angle1 > angle2)
                {
                    movingControl = middle + outer * new Vector2(tangent.y, -tangent.x).normalized;
                }
                else
                {
                    movingControl = middle + outer * new Vector2(-tangent.y, tangent.x).normalized;
                }
            }
        }

        protected virtual void Move()
        {
            movingTime += Time.fixedDeltaTime * speedFactor * speedModifier;

            float v = movingTime / movingTotalTime;
            // Clamps v to 1 on the last step so the enemy lands exactly on movingEnd.
            if (movingTime >= movingTotalTime)
            {
                moving = false;
                v = 1f;
            }

            Vector2 p;
            if (enemyData.isProp || movingEnd == movingNext)
            {
                p = Vector2.Lerp(movingStart, movingEnd, v);
            }
            else
            {
                // Quadratic Bézier from start through the pull of the control point to end, facing
                // the destination throughout.
                p = (1 - v) * (1 - v) * movingStart + 2 * v * (1 - v) * movingControl + v * v * movingEnd;
                lookTowards = movingEnd;
            }

            SetPosXY(p);
        }

        //Shooting ------------------------------------
        protected virtual void Shoot()
        {
            Vector2 c = (mainStage.ship.GetPosXY() - barrel.GetPosXY()).normalized;

            bulletsLogic.Shoot(barrel.GetPosXY(), c, gameObject, enemyData.bulletType, true);
        }

        //Kill and Disappear-----------------------------
        protected override void Eliminate(GameObject source)
        {
            if (!enemyData.isProp && parentStage.stageType == StageType.MAIN)
            {
                float coins;

                // No coins are given on the last sublevel of a level, for zero-coin enemies, or
                // when the stage total is zero, which also avoids dividing by zero.
                if (matchData.match_subLevel == config.game_subLevelsPerLevel - 1 || enemyData.coins == 0 || parentStage.stageData.totalCoins == 0)
                {
                    coins = 0;
                }
                else
                {
                    // Example: coins_perSubLevel 100, enemy coins 5 and a stage total of 50 award
                    // 10.
                    coins = config.upgradeConfig.coins_perSubLevel * enemyData.coins / (float)parentStage.stageData.totalCoins;
                }

                matchData.GainCoins(coins);
                matchData.match_enemiesKilled++;
                ExplodeEnemy(source);
            }

            // Props and enemies on other stages skip the reward but are still killed.
            base.Eliminate(source);
        }

        private void ExplodeEnemy(GameObject source)
        {
            if (matchData.rune_enemiesExplode)
            {
                MainBullet bullet = source.GetComponent<MainBullet>();
                // Only bullets reporting CauseEffectBullet trigger the burst.
                if (bullet != null && bullet.CauseEffectBullet())
                {
                    float startAngle = Random.value * Mathf.PI * 2;
                    for (int i = 0; i < 3; i++)
                    {
                        // Three directions 120 degrees apart, starting from a random angle.
                        Vector2 c = new Vector2(Mathf.Cos(startAngle + i * Mathf.PI * 2 / 3), Mathf.Sin(startAngle + i * Mathf.PI * 2 / 3));
                        bulletsLogic.Shoot(GetPosXY(), c, gameObject, MainBulletType.FRIENDLY_BULLET_SMALL, false);
                    }
                }
            }
        }

        public override void PoolEnemy()
        {
            enemiesLogic.PoolMainEnemy(this);
        }
    }
}
