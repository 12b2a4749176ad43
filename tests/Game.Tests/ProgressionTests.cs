/*
 * Checks how a match advances through sub-levels, bonus stages, shops, rune stages and levels, and
 * the helpers beneath them. The long tests play through a GameRun and record what its screen dumps
 * show. The others call MatchData directly or reach non-public StageBase methods through Call.
 * Displayed level numbers are one higher than the stored ones, so match_level 1 at sub-level 0
 * reads as level 2-1.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>Sub-levels, bonus stages, levels and the end of a match, and the rules under them.</summary>
    public class ProgressionTests
    {
        /// <summary>
        /// Plays level 0 for up to 400 simulated seconds and logs each change of stage as "TYPE
        /// level-subLevel". Shops are passed with Continue, and a rune seen at its fixed position
        /// is answered by holding Right for one second. The loop stops as soon as match_level
        /// leaves 0.
        /// </summary>
        [Fact]
        public void Level_SubLevelsAlternateWithEachBonusStageOnce_ShopsBetween_RuneStageLeadsToNextLevel()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Do("tap Play", "tap Select");
                run.Level.avoidDead = true;
                var stages = new List<string>();
                var shops = new List<string>();
                var intensity = new Dictionary<string, string>();
                var texts = new HashSet<string>();
                for (int i = 0; i < 400 && run.Match.match_level == 0; i++)
                {
                    string screen = run.Do("wait 1", "show");
                    MatchData m = run.Match;
                    string now = run.Level.currentStage.stageType + " " + m.match_level + "-" + m.match_subLevel;
                    // Only changes are appended, so each stage appears once however many seconds
                    // it lasts.
                    if (stages.LastOrDefault() != now) stages.Add(now);
                    if (now.StartsWith("MAIN")) intensity[now] = m.match_intensity + " " + m.match_speedFactor.ToString("0.000");
                    texts.UnionWith(Regex.Matches(screen, "LevelText \"(.*)\"").Select(x => x.Groups[1].Value));
                    if (screen.Contains("Continue \"Continue\" [button]"))
                    {
                        shops.Add(now);
                        run.Do("tap Continue");
                    }
                    if (screen.Contains("prop MAIN_RUNE (3.60, 10.50)"))
                    {
                        run.Do("down Right", "wait 1", "up Right", "wait 0.5");
                    }
                }
                // The expected sequence has eight entries: main stages 0-0 to 0-3 at even indices
                // 0 to 6, a bonus stage after each of the first three, and MAIN 1-0 at index 7.
                Assert.Equal(new[] { "MAIN 0-0", "MAIN 0-1", "MAIN 0-2", "MAIN 0-3", "MAIN 1-0" }, stages.Where((s, i) => i % 2 == 0 || i == 7));
                // The three bonus stages must be one each of CIRCLE, DODGE and MIRROR; sorting
                // removes their order.
                Assert.Equal(new[] { "CIRCLE", "DODGE", "MIRROR" }, new[] { stages[1], stages[3], stages[5] }.Select(s => s.Split(' ')[0]).OrderBy(s => s));
                Assert.Equal(8, stages.Count);
                // A shop is recorded under the main stage that follows a bonus stage, which gives
                // three shops, for 0-1 to 0-3.
                Assert.Equal(new[] { "MAIN 0-1", "MAIN 0-2", "MAIN 0-3" }, shops);
                // Speed follows 1 + 0.5·(intensity−1)/12: intensity 3 gives 1.083, 4 gives 1.125
                // and 5 gives 1.167. The rune stage 0-3 repeats the values of 0-2.
                Assert.Equal(new[] { "3 1.083", "4 1.125", "5 1.167", "5 1.167" }, new[] { "0-0", "0-1", "0-2", "0-3" }.Select(s => intensity["MAIN " + s]));
                // The set is sorted because HashSet order is unspecified. Exactly three distinct
                // level texts appear across the four main stages.
                Assert.Equal(new[] { "Level 1-1", "Level 1-2", "Level 1-3" }, texts.OrderBy(s => s));
                string level2 = run.Screen();
                Assert.Contains("RunePanel", level2);
                Assert.Contains("stage MAIN level 2-1 (not started)", level2);
            }
        }

        /// <summary>
        /// At level 4, sub-level 3, the standard style faces a MAIN_BOSS and the infinite style a
        /// MAIN_RUNE. Destroying every piece ends the match with a victory and medals, or moves
        /// infinite on to level 5, shown as 6-1.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LastLevel_BossEndsInVictory_InfiniteGoesOnWithARune(bool infinite)
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Global.gameFinished = true;
                run.Match.match_level = 4;
                run.Match.match_subLevel = 3;
                run.Do("tap Play");
                // Four Next taps from standard reach the infinite style, which gameFinished
                // unlocked.
                if (infinite) run.Do("tap Next", "tap Next", "tap Next", "tap Next");
                run.Do("tap Select", "wait 3");
                MainStage stage = run.Level.mainStage;
                EnemyBase last = stage.stageData.activeProps.Single(e => e.type == EnemyType.MAIN_BOSS || e.type == EnemyType.MAIN_RUNE);
                Assert.Equal(infinite ? EnemyType.MAIN_RUNE : EnemyType.MAIN_BOSS, last.type);
                foreach (EnemyPiece piece in last.pieces)
                {
                    last.TakeDamage(piece.health, piece);
                }
                string end = run.Do("wait 2", "show");
                Assert.Equal(!infinite, end.Contains("[sound] victory"));
                Assert.Equal(!infinite, end.Contains("MedalPanel"));
                Assert.Equal(infinite ? 5 : 4, run.Match.match_level);
                Assert.Equal(infinite, end.Contains("stage MAIN level 6-1"));
            }
        }

        /// <summary>
        /// Invokes a non-public instance method declared on StageBase, by name, on any stage
        /// object. A wrong name makes GetMethod return null, so Invoke throws a
        /// NullReferenceException. Exceptions thrown by the method arrive wrapped in
        /// TargetInvocationException, and the cast throws if T doesn't match the return type.
        /// </summary>
        static T Call<T>(object target, string method, params object[] args)
        {
            return (T)typeof(StageBase).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        [Fact]
        public void GetEnemyPattern_UnusedFirst_LeastUsedNext_LowerIntensityRetry_NullAtBottom_ShuffledInAnyOrder()
        {
            using (var run = new GameRun(veteran: true))
            {
                MainStage main = run.Level.mainStage;
                var used = main.stageData.usedEnemyTemplates;
                used.Clear();
                // With no usage recorded, three calls at intensity 1 return the t values 1, 2 and
                // 3 once each, in some order. Each call records one use in the dictionary, keyed
                // by the same number.
                var first = Enumerable.Range(0, 3).Select(i => Call<EnemyPattern>(main, "GetEnemyPattern", 1, EnemyPatternFilter.LEVEL_NORMAL).t).ToList();
                Assert.Equal(new[] { 1, 2, 3 }, first.OrderBy(t => t));
                Assert.All(used.Values, n => Assert.Equal(1, n));

                // With counts 3, 1 and 2, the least-used key, 2, is chosen and its count rises to
                // 2.
                used[1] = 3; used[2] = 1; used[3] = 2;
                Assert.Equal(2, Call<EnemyPattern>(main, "GetEnemyPattern", 1, EnemyPatternFilter.LEVEL_NORMAL).t);
                Assert.Equal(2, used[2]);

                // Intensity 20 is answered from a lower intensity, with d between 10 and 12.
                Assert.InRange(Call<EnemyPattern>(main, "GetEnemyPattern", 20, EnemyPatternFilter.LEVEL_NORMAL).d, 10, 12);
                Assert.Equal(101, Call<EnemyPattern>(main, "GetEnemyPattern", 0, EnemyPatternFilter.SHOOT_TUTORIAL).t);
                Assert.Null(Call<EnemyPattern>(run.Level.dodgeStage, "GetEnemyPattern", 9, EnemyPatternFilter.RUNE_BOSS));

                var orders = new HashSet<string>();
                // 200 shuffles of three items must produce all six orders. The chance of missing
                // one is about 6·(5/6)^200, which is negligible.
                for (int i = 0; i < 200; i++)
                {
                    var three = new List<EnemyPattern> { new EnemyPattern { t = 1 }, new EnemyPattern { t = 2 }, new EnemyPattern { t = 3 } };
                    Utils.ShufflePatternsList(three);
                    orders.Add(string.Join(",", three.Select(p => p.t)));
                }
                Assert.Equal(6, orders.Count);
            }
        }

        [Fact]
        public void GetPatternCount_ScalesWithIntensity_OneDimensionMore_RuneStageHundred()
        {
            using (var run = new GameRun(veteran: true))
            {
                MatchData m = run.Match;
                // The circle stage reads run.Match, so changing m below changes what this helper
                // returns.
                int Count(int intensity) => Call<int>(run.Level.circleStage, "GetPatternCount", intensity);
                // In the standard style, intensity 0 gives 3, 6 and 7 give 4, and 13 gives 5.
                // ONEDIMENSION doubles these values, and sub-level 3 gives 100 at any intensity.
                Assert.Equal(new[] { 3, 4, 4, 5 }, new[] { 0, 6, 7, 13 }.Select(Count));
                m.match_style = StyleType.ONEDIMENSION;
                Assert.Equal(new[] { 6, 8 }, new[] { 6, 13 }.Select(Count));
                m.match_subLevel = 3;
                Assert.Equal(100, Count(1));
            }
        }

        /// <summary>
        /// Uses MatchData alone. Before the first level is done, intensity follows the tutorial
        /// ramp: 0-0 gives 1, 0-3 gives 3 and 1-1 gives 5. After it, intensity starts at 3 and is
        /// capped at 13. Speed is 1 + 0.5·(intensity−1)/12, so 13 gives 1.5, and isTutorial is the
        /// inverse of firstLevelCompleted.
        /// </summary>
        [Theory]
        [InlineData(false, 0, 0, 1)]
        [InlineData(false, 0, 3, 3)]
        [InlineData(false, 1, 1, 5)]
        [InlineData(true, 0, 0, 3)]
        [InlineData(true, 9, 0, 13)]
        public void UpdateIntensity_TutorialRampThenLevelPlusSubLevel_ClampedWithSpeed(bool levelDone, int level, int subLevel, int expected)
        {
            using (var run = new GameRun(veteran: true))
            {
                var m = new MatchData { tutorialData = new TutorialData { firstLevelCompleted = levelDone }, match_level = level, match_subLevel = subLevel };
                m.UpdateIntensity();
                Assert.Equal(expected, m.match_intensity);
                Assert.Equal(1f + 0.5f * (expected - 1) / 12f, m.match_speedFactor, 4);
                Assert.Equal(!levelDone, m.isTutorial);
            }
        }

        /// <summary>
        /// The balance is clamped to 0..10000 and read as a whole number, while
        /// match_coinsCollected adds only gains. For example, 30.4 then −50 leaves 0; +20000 is
        /// capped at 10000 with 20030.4 collected; −2.6 leaves 9997.4, which reads as 9997.
        /// </summary>
        [Fact]
        public void GainCoins_KeepsBalanceIn0To10000_CountsOnlyGains_PercentGettersClamp()
        {
            var m = new MatchData();
            m.GainCoins(30.4f);
            m.GainCoins(-50);
            Assert.Equal(0, m.GetCoins());
            m.GainCoins(20000);
            Assert.Equal(10000, m.GetCoins());
            Assert.Equal(20030.4f, m.match_coinsCollected, 1);
            m.GainCoins(-2.6f);
            Assert.Equal(9997, m.GetCoins());

            // The percent getters clamp the stored value into 0..max and write it back: health 5
            // of 3 becomes 3 and gives 1, shield −1 becomes 0, and ammo 1 of 4 gives 0.25.
            m.ship_maxHealth = 3; m.ship_health = 5;
            m.ship_maxShield = 4; m.ship_shield = -1;
            m.ship_maxAmmo = 4; m.ship_ammo = 1;
            Assert.Equal(new[] { 1f, 0f, 0.25f }, new[] { m.GetHealthPercent(), m.GetShieldPercent(), m.GetAmmoPercent() });
            Assert.Equal(3, m.ship_health);
            Assert.Equal(0, m.ship_shield);
        }

        /// <summary>
        /// Runs twenty rounds of three calls on one Level. Each round must hold every bonus stage
        /// once, which assumes a fresh run starts on a round boundary. Across the rounds, more than
        /// one order must occur.
        /// </summary>
        [Fact]
        public void NextOtherStage_EachBonusStageOncePerRound_InChangingOrder()
        {
            using (var run = new GameRun(veteran: true))
            {
                var rounds = new List<string>();
                for (int r = 0; r < 20; r++)
                {
                    var round = Enumerable.Range(0, 3).Select(i => { run.Level.NextOtherStage(); return run.Level.currentStage.stageType; }).ToList();
                    Assert.Equal(new[] { StageType.DODGE, StageType.MIRROR, StageType.CIRCLE }, round.OrderBy(t => t));
                    rounds.Add(string.Join(",", round));
                }
                Assert.True(rounds.Distinct().Count() > 1);
            }
        }
    }
}
