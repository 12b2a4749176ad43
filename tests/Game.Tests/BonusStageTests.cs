/*
 * Plays the dodge, mirror and circle bonus stages by holding the HUD's Left and Right buttons.
 * Ship positions are read from the printed "ship" line, and coin losses are counted from the
 * lose-coins sound lines. Each run starts with 50 coins, so every check expects 50 minus 2 per
 * counted loss.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The three bonus stages, each played with the HUD's Left/Right from its start.</summary>
    public class BonusStageTests
    {
        /// <summary>
        /// Sets the coins and the level before switching stage. Level 9 gives a speed factor of
        /// 1.5, per the dodge test. The run gets 2 s of play before it is returned.
        /// </summary>
        static GameRun Bonus(StageType type, int level = 0)
        {
            var run = new GameRun(veteran: true);
            run.Match.ship_coins = 50;
            run.Match.match_level = level;
            run.Level.SwitchStage(type);
            run.UI.ShowLevel();
            run.Do("wait 2");
            return run;
        }

        /// <summary>
        /// Presses, waits and releases. The seconds are formatted with the invariant culture so the
        /// command always uses a dot, as in "0.2". Returns the text printed by all three commands.
        /// </summary>
        static string Hold(GameRun run, string button, float seconds)
        {
            return run.Do("down " + button, "wait " + seconds.ToString(CultureInfo.InvariantCulture), "up " + button);
        }

        static string Ships(GameRun run)
        {
            // Multiline lets ^ match at any line start. Captures everything between "ship " and "
            // health", which is two positions in the mirror stage. An empty string is returned
            // when no line matches.
            return Regex.Match(run.Screen(), @"^ship (.*?) health", RegexOptions.Multiline).Groups[1].Value;
        }

        static int Lost(string printed)
        {
            return Regex.Matches(printed, @"\[sound\] shipLoseCoins").Count;
        }

        [Fact]
        public void Dodge_LeftRightMoveOneOfFiveLanes_ObstaclesCostCoins()
        {
            using (var run = Bonus(StageType.DODGE))
            {
                var lanes = new[] { "Left", "Left", "Left", "Right", "Right", "Right", "Right", "Right", "Left" }
                    .Select(b => { Hold(run, b, 0.2f); return Ships(run); }).ToArray();
                // The ship starts at 3.60, and lanes lie 1.28 apart from 1.04 to 6.16. A third
                // Left at 1.04 and a fifth Right at 6.16 are blocked. That leaves 7 of the 9 holds
                // that move, which matches the sound count below.
                Assert.Equal(new[] { "(2.32, 1.50)", "(1.04, 1.50)", "(1.04, 1.50)", "(2.32, 1.50)", "(3.60, 1.50)",
                    "(4.88, 1.50)", "(6.16, 1.50)", "(6.16, 1.50)", "(4.88, 1.50)" }, lanes);
                Assert.Equal(7, Regex.Matches(run.Everything, @"\[sound\] shipDodgeMove").Count);

                string free = run.Do("wait 5");
                Assert.Equal(0, Lost(free));
                Assert.Equal(50, run.Match.GetCoins());

                // From lane 4.88, 5 s pass with no loss. One step Left to 3.60 then gets hit
                // between 1 and 10 times in 6 s.
                string blocked = Hold(run, "Left", 0.2f) + run.Do("wait 6");
                Assert.InRange(Lost(blocked), 1, 10);
                Assert.Equal(50 - 2 * Lost(blocked), run.Match.GetCoins());
            }
        }

        [Fact]
        public void Dodge_PiecesCloseTheirOffsetsAsTheObstacleReachesTheShip_AtTheTopSpeed()
        {
            using (var run = Bonus(StageType.DODGE, 9))
            {
                Assert.Equal(1.5f, run.Match.match_speedFactor);
                var above = new Dictionary<EnemyBase, bool>();
                int reached = 0;
                // Runs at most 500 steps of 0.02 s (10 s). An enemy counts only when it goes from
                // above the ship to not above it. Enemies first seen below the ship never count.
                for (int i = 0; i < 500 && reached < 4; i++)
                {
                    run.Do("wait 0.02");
                    foreach (EnemyBase e in run.Level.dodgeStage.stageData.activeEnemies)
                    {
                        bool up = e.GetPosY() > run.Level.dodgeStage.ship.GetPosY();
                        if (above.TryGetValue(e, out bool was) && was && !up)
                        {
                            reached++;
                            // At that moment every active piece must sit within 0.2 of its
                            // parent's y.
                            Assert.All(e.pieces.Where(p => p.gameObject.activeSelf), p => Assert.InRange(p.transform.localPosition.y, -0.2f, 0.2f));
                        }
                        above[e] = up;
                    }
                }
                Assert.Equal(4, reached);
            }
        }

        [Fact]
        public void Mirror_HalvesMoveApartAndTogether_ObstaclesFallPastCostCoinsAndLeave()
        {
            using (var run = Bonus(StageType.MIRROR))
            {
                Assert.Equal("(3.40, 1.50) (3.80, 1.50)", Ships(run));
                Hold(run, "Right", 0.8f);
                // Holding for 0.8 s drives the halves to their outer limits and back. Each pair
                // sums to 7.2: 3.40 + 3.80, then 0.60 + 6.60, so the halves mirror each other
                // about x = 3.6.
                Assert.Equal("(0.60, 1.50) (6.60, 1.50)", Ships(run));
                Hold(run, "Left", 0.8f);
                Assert.Equal("(3.40, 1.50) (3.80, 1.50)", Ships(run));
                Hold(run, "Right", 0.33f);
                Vector3 a = run.Level.mirrorStage.part1.transform.position, b = run.Level.mirrorStage.part2.transform.position;
                // A 0.33 s hold stops partway, between the closed and open positions, while still
                // keeping the mirror sum.
                Assert.InRange(a.x, 1.5f, 2.3f);
                Assert.Equal(7.2f, a.x + b.x, 3);

                float lowest = 99;
                string free = "";
                for (int i = 0; i < 16; i++)
                {
                    free += run.Do("wait 0.5");
                    foreach (EnemyBase e in run.Level.mirrorStage.stageData.activeEnemies)
                    {
                        lowest = Math.Min(lowest, e.GetPosY());
                    }
                }
                // Over 8 s at that spacing, obstacles fall below the ships' y of 1.5 (to between
                // -1.2 and 1) without costing a coin.
                Assert.InRange(lowest, -1.2f, 1f);
                Assert.Equal(0, Lost(free));

                string blocked = Hold(run, "Left", 0.8f);
                // With the halves closed again, the test waits until the stage leaves MIRROR, up
                // to 30 s, and counts the losses on the way.
                for (int i = 0; i < 60 && run.Level.currentStage.stageType == StageType.MIRROR; i++)
                {
                    blocked += run.Do("wait 0.5");
                }
                Assert.InRange(Lost(blocked), 1, 20);
                Assert.Equal(50 - 2 * Lost(blocked), run.Match.GetCoins());
                Assert.Equal(StageType.MAIN, run.Level.currentStage.stageType);
            }
        }

        [Fact]
        public void Circle_LeftRightTurnArena_RingsMoveOut_CirclesExpand_ContactCostsCoins()
        {
            using (var run = Bonus(StageType.CIRCLE))
            {
                CircleStage stage = run.Level.circleStage;
                Hold(run, "Left", 0.5f);
                float left = stage.container.transform.localEulerAngles.z;
                // At 120 degrees per second, the 0.5 s Left hold turns about 60 degrees. The 1 s
                // Right hold then ends about 60 degrees the other way, near 300.
                Assert.InRange(left, 55f, 75f);
                Assert.Equal(left, stage.rotateBackground.transform.localEulerAngles.z);
                Hold(run, "Right", 1f);
                Assert.InRange(stage.container.transform.localEulerAngles.z, 360f - left - 10f, 360f - left + 10f);

                Vector2 centre = new Vector2(3.6f, 6.4f);
                // Takes the first `divisions` active enemies as one ring. They must be equally far
                // from the centre and spaced 360 / count degrees apart, for example 90 for four.
                var ring = stage.stageData.activeEnemies.Cast<CircleEnemy>().Take(stage.stageData.activeEnemies.Cast<CircleEnemy>().First().divisions).ToList();
                Assert.InRange(ring.Count, 3, 6);
                float before = Vector2.Distance(ring[0].GetPosXY(), centre);
                Assert.All(ring, e => Assert.Equal(before, Vector2.Distance(e.GetPosXY(), centre), 2));
                Assert.Equal(360 / ring.Count, ring[1].angle - ring[0].angle, 1);

                CircleExpand expand = UnityEngine.Object.FindObjectsOfType<CircleExpand>().First();
                float scale = expand.transform.localScale.x;
                run.Do("wait 0.3");
                Assert.True(Vector2.Distance(ring[0].GetPosXY(), centre) > before);
                Assert.True(expand.transform.localScale.x > scale);
                // The expanding circle is a child of the turning container.
                Assert.Same(stage.container.transform, expand.transform.parent);

                string printed = "";
                for (int i = 0; i < 30 && Lost(printed) == 0; i++)
                {
                    printed += run.Do("wait 0.1");
                    // Picks the enemy within 1.2 of the centre that needs the smallest turn. If
                    // that turn is under 70 degrees, holds long enough to turn it by that many
                    // degrees at 120 x speed factor per second, then waits 1.5 s. This stops after
                    // the first loss or 30 rounds.
                    CircleEnemy next = stage.stageData.activeEnemies.Cast<CircleEnemy>()
                        .Where(e => Vector2.Distance(e.GetPosXY(), centre) < 1.2f)
                        .OrderBy(e => Math.Abs(Turn(e, centre))).FirstOrDefault();
                    if (next != null && Math.Abs(Turn(next, centre)) < 70)
                    {
                        float turn = Turn(next, centre);
                        printed += Hold(run, turn > 0 ? "Left" : "Right", Math.Abs(turn) / (120f * run.Match.match_speedFactor));
                        printed += run.Do("wait 1.5");
                    }
                }
                Assert.InRange(Lost(printed), 1, 3);
                Assert.Equal(50 - 2 * Lost(printed), run.Match.GetCoins());
            }
        }

        static float Turn(CircleEnemy e, Vector2 centre)
        {
            Vector2 d = e.GetPosXY() - centre;
            // The signed turn, in (-180, 180], that brings the enemy to -90 degrees, straight
            // below the centre. Adding 540 keeps the % operand positive. An enemy at 0 degrees
            // gives (450 % 360) - 180 = -90, so Right. One at 180 gives 90, so Left.
            float turn = (-90f - Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg + 540f) % 360f - 180f;
            return turn;
        }
    }
}
