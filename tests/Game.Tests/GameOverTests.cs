/*
 * Checks what follows the end of a match: the defeat and victory panels, experience counted up
 * over several seconds and saved, style and ship unlocks, social reports, editor-only keys, the
 * experience level table, per-style high scores and the time text. Die causes a defeat on demand.
 * MenuTests.Saved reads the stored save text, so tests can check what was written.
 */
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Game over, sign-in, editor keys, and the experience and time rules they show.</summary>
    public class GameOverTests
    {
        static void Die(GameRun run)
        {
            // Setting health to 1 first makes a single hit of 1 end the match whatever health the
            // ship had.
            run.Match.ship_health = 1;
            run.Level.mainStage.TakeDamage(1);
        }

        [Fact]
        public void DefeatCountsScoreAndExperienceAndAnnouncesTheUnlockedStyle()
        {
            using (var run = new GameRun(veteran: true))
            {
                // Set so the test can show that a standard-style defeat leaves the laser best
                // untouched.
                run.Global.laserHighscore = 99;
                run.Do("tap Play", "wait 1", "tap Select", "wait 2");
                run.Match.match_coinsCollected = 60.7f;
                run.Match.match_enemiesKilled = 7;
                run.Match.match_gameTime = 155.4f;
                Die(run);
                string score = run.Do("wait 1.5", "show GameOverPanel");
                Assert.DoesNotContain("MedalPanel", score);
                // 60.7 coins show as 60 and 155.4 seconds as 02:35, so the score drops the
                // fraction.
                Assert.Contains("ScoreText \"60\"", score);
                Assert.Contains("GameTime \"02:35\"", score);
                Assert.Contains("EnemiesKilled \"7\"", score);
                Assert.Contains("CoinsCollected \"60\"", score);
                Assert.Contains("HighScore \"Best score: 60\"", score);
                Assert.Contains("ExpLevel \"1 / 50 to the next reward\"", score);
                Assert.DoesNotContain("Restart", score);

                // Experience is added over time: two seconds in it lies between 10 and 50. After
                // four more it is 62, that is 12 into level 1, whose 75 points lead to level 2 at
                // 125.
                run.Do("wait 2");
                Assert.InRange(run.Global.exp, 10, 50);
                string unlocked = run.Do("wait 4", "show GameOverPanel");
                Assert.Equal(62, run.Global.exp);
                Assert.Contains("ExpLevel \"12 / 75 to the next reward\"", unlocked);
                Assert.Contains("NewStylePanel", unlocked);
                Assert.Contains("Description \"Laser:", unlocked);
                Assert.Contains("\"exp\":62", MenuTests.Saved(run));
                Assert.Contains("\"standardHighscore\":60", MenuTests.Saved(run));
                Assert.Equal(99, run.Global.laserHighscore);

                // Play again and Menu appear only after the unlocked style's panel is closed.
                string buttons = run.Do("tap CloseStyle", "wait 1", "show GameOverPanel");
                Assert.Contains("Restart \"Play again\" [button]", buttons);
                Assert.Contains("Menu \"Menu\" [button]", buttons);
                run.Do("tap Restart", "wait 2");
                Assert.Equal(StyleType.STANDARD, run.Match.match_style);
                Assert.True(run.Level.mainStage.stageData.stageStarted);
                Assert.Equal(0, run.Match.match_enemiesKilled);
                Assert.DoesNotContain("[exception]", run.Everything);
            }
        }

        [Fact]
        public void FirstVictoryShowsTheMedalAnUnlockedShipAndOffersInfinite()
        {
            using (var run = new GameRun(veteran: true))
            {
                // 120 experience reaches 130 after the victory, past level 2's start at 125, and
                // the new ship panel shows once the medal is closed.
                run.Global.exp = 120;
                run.Do("tap Play", "wait 1", "tap Select", "wait 2");
                run.Match.match_coinsCollected = 10;
                run.Level.mainStage.ForceEndStage(true);
                string medal = run.Do("wait 2");
                Assert.Contains("[sound] victory", medal);
                string screen = run.Screen();
                Assert.Contains("Title \"Victory!\"", screen);
                Assert.DoesNotContain("ScorePanel", screen);

                string ship = run.Do("tap CloseMedal", "wait 4", "show GameOverPanel");
                Assert.Equal(130, run.Global.exp);
                Assert.Contains("NewShipPanel", ship);
                Assert.Contains("ShipVisual sprite=ship1_icon", ship);
                // gameFinished stays false until TryShip is tapped, which also shows the Infinite
                // style and saves the flag.
                Assert.False(run.Global.gameFinished);

                string infinite = run.Do("tap TryShip", "wait 2", "show GameOverPanel");
                Assert.Contains("Description \"Infinite:", infinite);
                Assert.True(run.Global.gameFinished);
                Assert.Contains("\"gameFinished\":true", MenuTests.Saved(run));

                // TryStyle starts an Infinite match with ship 1, which has 4 maximum health.
                run.Do("tap TryStyle", "wait 2");
                Assert.Equal(StyleType.INFINITE, run.Match.match_style);
                Assert.Equal(1, run.Global.selectedShip);
                Assert.Equal(4, run.Match.ship_maxHealth);
                Assert.True(run.Level.mainStage.stageData.stageStarted);
                Assert.False(StateManager.instance.paused);
                Assert.DoesNotContain("[exception]", run.Everything);
            }
        }

        [Fact]
        public void SignInShowsAchievementsAndLeaderboardsAndReportsTheGame()
        {
            using (var run = new GameRun(veteran: true))
            {
                // Before any game the social lists are empty. After Next and Select the reports
                // name the laser IDs.
                Assert.Contains("[social] achievements: none", run.Do("tap Achievements"));
                Assert.Contains("[social] leaderboards: none", run.Do("tap Leaderboard"));
                run.Global.exp = 50;
                run.Global.gameFinished = true;
                run.Do("tap Play", "wait 1", "tap Next", "tap Select", "wait 2");
                run.Match.match_coinsCollected = 25;
                run.Level.mainStage.ForceEndStage(true);
                Assert.Contains("[social] achievement YOUR_ANDROID_ACHIEVEMENT_LASER_ID 100%", run.Do("wait 2"));
                // The achievement is reported when the victory shows, and the 25-coin score only
                // after the medal is closed.
                Assert.Contains("[social] score 25 to YOUR_ANDROID_LEADERBOARD_LASER_ID", run.Do("tap CloseMedal", "wait 1"));
                Assert.DoesNotContain("NewStylePanel", run.Do("wait 4", "show GameOverPanel"));
                run.Do("tap Menu", "wait 1");
                Assert.Contains("[social]   YOUR_ANDROID_LEADERBOARD_LASER_ID 25", run.Do("tap Leaderboard"));
                Assert.Contains("[social]   YOUR_ANDROID_ACHIEVEMENT_LASER_ID 100%", run.Do("tap Achievements"));
            }
            // An editor run prints no social output for the same taps.
            using (var run = new GameRun(editor: true, veteran: true))
            {
                Assert.DoesNotContain("[social]", run.Do("tap Achievements", "tap Leaderboard"));
            }
        }

        [Fact]
        public void EditorKeysPlayClearTheSaveOpenGameOverAndChangeCoins()
        {
            using (var run = new GameRun(veteran: true))
            {
                // Outside the editor, the coin and defeat keys change nothing.
                run.Do("tap Play", "wait 1", "tap Select", "wait 2", "key KeypadPlus", "key Alpha2", "wait 1");
                Assert.Equal(0, run.Match.GetCoins());
                Assert.DoesNotContain("GameOverPanel", run.Screen());
            }
            using (var run = new GameRun(editor: true, veteran: true))
            {
                // In the editor A raises the shield, RightArrow fires, Alpha2 forces a defeat and
                // Alpha1 a victory. KeypadPlus and KeypadMinus change coins, two pluses and a
                // minus leaving 100. End clears experience and its save.
                run.Do("tap Play", "wait 1", "tap Select", "wait 2", "keydown A", "wait 0.3");
                Assert.Contains("shield up", run.Screen());
                run.Do("keyup A", "keydown RightArrow", "wait 1", "keyup RightArrow", "wait 0.1");
                Assert.Contains("bullet SHIP", run.Screen());
                Assert.True(run.Match.ship_ammo < run.Match.ship_maxAmmo);

                run.Do("key Alpha2", "wait 2");
                string defeat = run.Screen();
                Assert.Contains("ScorePanel", defeat);
                Assert.DoesNotContain("MedalPanel", defeat);

                run.Do("wait 1", "tap Menu", "wait 1", "tap Play", "wait 1", "tap Select", "wait 2");
                run.Do("key KeypadPlus", "key KeypadPlus", "key KeypadMinus");
                Assert.Equal(100, run.Match.GetCoins());
                run.Do("key End");
                Assert.Equal(0, run.Global.exp);
                Assert.Contains("\"exp\":0", MenuTests.Saved(run));
                run.Do("key Alpha1", "wait 2");
                Assert.Contains("Title \"Victory!\"", run.Screen());
            }
        }

        [Fact]
        public void ExperienceLevelsAndTheMaximumLevel()
        {
            using (var run = new GameRun(veteran: true))
            {
                // Each row is total experience, level and experience into that level. 124 is level
                // 1 with 74 over its 50. 1425 starts level 9, the top, after which the remainder
                // keeps growing past 399, reaching 575 at 2000.
                int[,] cases = { { 0, 0, 0 }, { 49, 0, 49 }, { 50, 1, 0 }, { 124, 1, 74 }, { 125, 2, 0 }, { 1424, 8, 299 }, { 1425, 9, 0 }, { 1824, 9, 399 }, { 1825, 9, 400 }, { 2000, 9, 575 } };
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    run.Global.exp = cases[i, 0];
                    Assert.Equal((cases[i, 1], cases[i, 2]), (run.Global.GetCurrentExpLevel(), run.Global.GetCurrentExp()));
                }

                // At 1500, inside level 9, a defeat adds no experience, shows the max-level text
                // with a full bar and offers no new style or ship panel.
                run.Global.exp = 1500;
                run.Do("tap Play", "wait 1", "tap Select", "wait 2");
                run.Match.match_coinsCollected = 40;
                Die(run);
                string max = run.Do("wait 6", "show GameOverPanel");
                Assert.Equal(1500, run.Global.exp);
                Assert.Contains("ExpLevel \"Max level reached!\"", max);
                Assert.Equal(1f, run.UI.gameOverPanel.expBar.percent);
                Assert.DoesNotContain("NewS", max);
            }
        }

        [Fact]
        public void HighScoreIsKeptPerStyleAndOnlyRaised()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Global.patientHighscore = 50;
                run.Match.match_style = StyleType.PATIENT;
                // Patient's best of 50 survives a 30-coin result and is raised by a 70-coin one.
                // The other styles' bests stay 0 and the save holds 70.
                foreach ((int coins, int best) in new[] { (30, 50), (70, 70) })
                {
                    run.Match.match_coinsCollected = coins;
                    run.UI.ShowGameOverPanel(false);
                    Assert.Contains("HighScore \"Best score: " + best + "\"", run.Do("wait 1", "show HighScore"));
                    Assert.Equal(best, run.Global.patientHighscore);
                }
                Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { run.Global.standardHighscore, run.Global.laserHighscore, run.Global.oneDimensionHighscore, run.Global.infiniteHighscore });
                Assert.Contains("\"patientHighscore\":70", MenuTests.Saved(run));
            }
        }

        /// <summary>
        /// Minutes are not capped at 60, and seconds are cut rather than rounded: 3725.5 gives
        /// 62:05 and 59.99 gives 00:59.
        /// </summary>
        [Theory]
        [InlineData(155.4f, "02:35")]
        [InlineData(0f, "00:00")]
        [InlineData(59.99f, "00:59")]
        [InlineData(3725.5f, "62:05")]
        public void GameOverTimeReadsMinutesAndSeconds(float seconds, string text)
        {
            Assert.Equal(text, BaseQuick.SecondsToTimeString(seconds, false, false, true, false));
        }
    }
}
