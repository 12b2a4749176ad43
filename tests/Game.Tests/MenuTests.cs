/*
 * Drives the game through a GameRun and checks menu behaviour in two ways: through the text that
 * Do, Screen and Everything return, and through the live objects behind Global, Match, Level and
 * UI. Each test owns one GameRun in a using block. A later launch is exercised by calling Start
 * again on the same run, and values written before that call are expected back after it. Saved
 * reads the stored GlobalData from disk, and Labels reduces a screen dump to its quoted texts so
 * that whole screens can be compared across languages.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Start and saves, main menu, style and ship pickers, settings, pause, screenshots.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Reads PlayerPrefs.json from the run's save folder and returns the GlobalData entry,
        /// which is itself serialized text that callers search with Contains. JsonDocument.Parse
        /// throws if the file isn't JSON, and GetString throws if GlobalData isn't a JSON string,
        /// so call this only after the game has written a readable save.
        /// </summary>
        internal static string Saved(GameRun run)
        {
            string prefs = File.ReadAllText(Path.Combine(run.saveDir, "PlayerPrefs.json"));
            return JsonDocument.Parse(prefs).RootElement.GetProperty("GlobalData").GetString();
        }

        /// <summary>
        /// Returns every double-quoted substring of a screen dump, without the quotes and in order
        /// of appearance; an empty pair of quotes yields "". Order matters because the settings
        /// test compares these arrays position by position.
        /// </summary>
        static string[] Labels(string screen)
        {
            return Regex.Matches(screen, "\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>
        /// A run made without veteran starts in the tutorial. The second half saves changed
        /// globals, launches again, and checks that each value is reloaded and applied, including
        /// that the hold step stays done while the shoot step stays unfinished.
        /// </summary>
        [Fact]
        public void FirstStartPlaysTheTutorialAndALaterStartKeepsTheSave()
        {
            using (var run = new GameRun())
            {
                // (?s) lets .* cross line breaks, so the log only has to show the Splash scene
                // before the Level scene, with anything in between.
                Assert.Matches("(?s)\\[scene\\] Splash.*\\[scene\\] Level", run.Everything);
                Assert.True(run.Match.isTutorial);
                Assert.Equal(StageType.MAIN, run.Level.currentStage.stageType);
                Assert.True(run.Level.currentStage.stageData.stageStarted);
                Assert.Contains("HoldText1 \"Hold the right side", run.Do("wait 1", "show"));
                Assert.Contains("\"exp\":0", Saved(run));

                // Nine more seconds of play finish the hold step, and the save on disk already
                // shows it before SaveGlobalData is called below.
                run.Do("wait 9");
                Assert.Contains("\"stageMainHoldCompleted\":true", Saved(run));
                run.Global.exp = 130;
                run.Global.selectedShip = 1;
                run.Global.currentLanguage = TextLanguage.ES;
                run.Global.soundOn = false;
                run.Global.laserHighscore = 42;
                run.Global.SaveGlobalData();

                // After the relaunch on the same save folder, the Play label is in Spanish, the
                // match is no longer a tutorial, and the stage waits unstarted.
                run.Start();
                Assert.Contains("Play \"Jugar\" [button]", run.Screen());
                Assert.False(run.Match.isTutorial);
                Assert.False(run.Level.currentStage.stageData.stageStarted);
                Assert.Equal(130, run.Global.exp);
                // selectedShip 1 loads with a max health of 4. Muting is applied through
                // AudioListener.volume, not only through the flag.
                Assert.Equal(4, run.Match.ship_maxHealth);
                Assert.False(run.Global.soundOn);
                Assert.Equal(0f, AudioListener.volume);
                Assert.Equal(42, run.Global.laserHighscore);
                Assert.True(run.Match.tutorialData.stageMainHoldCompleted);
                Assert.False(run.Match.tutorialData.stageMainShootCompleted);
                Assert.DoesNotContain("[exception]", run.Everything);
            }
        }

        /// <summary>
        /// The style list runs tutorial, standard, laser, one dimension, then two more entries.
        /// With exp 225 the last two are locked, and setting gameFinished unlocks only the last
        /// one, the infinite style.
        /// </summary>
        [Fact]
        public void StylePickerBrowsesLocksAndStartsTheChosenStyle()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Global.exp = 225;
                Assert.Contains("sprite=style_standard_icon", run.Do("tap Play", "wait 1", "show StylePanel"));
                string tutorial = run.Do("tap Previous", "wait 1", "show StylePanel");
                Assert.Contains("sprite=style_tutorial_icon", tutorial);
                Assert.DoesNotContain("Previous", tutorial);
                // Five Next taps starting from the tutorial, so next[i] is entry i+1; each screen
                // is captured right after its tap.
                string[] next = Enumerable.Range(0, 5).Select(i => run.Do("tap Next", "wait 1", "show StylePanel")).ToArray();
                Assert.Contains("sprite=style_standard_icon", next[0]);
                Assert.Contains("sprite=style_laser_icon", next[1]);
                Assert.Contains("Description \"One Dimension:", next[2]);
                Assert.Contains("Select \"Select\" [button]", next[2]);
                foreach (string locked in new[] { next[3], next[4] })
                {
                    Assert.Contains("sprite=lockedStyle", locked);
                    Assert.Contains("Description \"\"", locked);
                    Assert.DoesNotContain("Select", locked);
                }
                Assert.DoesNotContain("Next", next[4]);

                // The flag change takes effect on the next redraw of the open picker: entry 4
                // stays locked, and entry 5 shows the infinite icon.
                run.Global.gameFinished = true;
                Assert.Contains("sprite=lockedStyle", run.Do("tap Previous", "wait 1", "show StylePanel"));
                Assert.Contains("sprite=style_infinite_icon", run.Do("tap Next", "wait 1", "show StylePanel"));
                run.Do("tap Select", "wait 2");
                Assert.Equal(StyleType.INFINITE, run.Match.match_style);
                Assert.True(run.Level.mainStage.stageData.stageStarted);
                Assert.Contains("Pause \"Pause\" [button]", run.Screen());

                run.Start();
                // After a relaunch the picker opens on standard again, so one Previous reaches the
                // tutorial entry. That entry starts a STANDARD match whose own tutorial data is
                // reset, while the global record keeps the hold step done, so the hold hint shows
                // again.
                run.Do("tap Play", "wait 1", "tap Previous", "tap Select", "wait 3");
                Assert.Equal(StyleType.STANDARD, run.Match.match_style);
                Assert.False(run.Match.tutorialData.stageMainHoldCompleted);
                Assert.True(run.Global.tutorialData.stageMainHoldCompleted);
                Assert.Contains("HoldHint", run.Screen());
            }
        }

        /// <summary>
        /// Ships ship0 to ship4 are browsed, and with exp 675 the fifth is locked. Select returns
        /// to the main menu, applies the ship's stats to the match, and applies its sprite to both
        /// the main and dodge stages.
        /// </summary>
        [Fact]
        public void ShipPickerLocksByLevelAndSelectKeepsTheShip()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Global.exp = 675;
                string first = run.Do("tap Ships", "wait 1", "show ShipPanel");
                Assert.Contains("sprite=ship0_icon", first);
                Assert.Contains("Stats", first);
                Assert.DoesNotContain("Previous", first);
                // Four Next taps, so next[i] shows ship i+1: next[2] is ship3 and next[3] is the
                // locked last ship.
                string[] next = Enumerable.Range(0, 4).Select(i => run.Do("tap Next", "wait 1", "show ShipPanel")).ToArray();
                Assert.Contains("sprite=ship3_icon", next[2]);
                Assert.Equal(0.5f, run.UI.shipPanel.healthStatBar.transform.localScale.x, 3);
                Assert.Contains("sprite=lockedShip", next[3]);
                Assert.DoesNotContain("Select", next[3]);
                Assert.DoesNotContain("Stats", next[3]);
                Assert.DoesNotContain("Next", next[3]);

                run.Do("tap Previous", "tap Select", "wait 1");
                Assert.Contains("MainMenuPanel", run.Screen());
                Assert.Equal(3, run.Global.selectedShip);
                // Maximum and current values must be equal, so picking a ship fills health, shield
                // and ammo to its maxima of 4.
                Assert.Equal(new[] { 4f, 4f, 4f, 4f, 4f, 4f },
                    new[] { run.Match.ship_maxHealth, run.Match.ship_health, run.Match.ship_maxShield, run.Match.ship_shield, run.Match.ship_maxAmmo, run.Match.ship_ammo });
                Assert.Equal("ship3_healthySprite", run.Level.mainStage.ship.spriteRenderer.sprite.name);
                Assert.Equal("ship3_healthySprite", run.Level.dodgeStage.ship.healthySprite.name);

                run.Start();
                Assert.Equal(3, run.Global.selectedShip);
                Assert.Equal(4, run.Match.ship_maxHealth);
            }
        }

        [Fact]
        public void SettingsSoundAndLanguageAreKeptAndApplied()
        {
            using (var run = new GameRun(veteran: true))
            {
                string[] english = Labels(run.Do("wait 1", "show"));
                Assert.Equal(1f, AudioListener.volume);
                Assert.Contains("Sound \"Sound: on\"", run.Do("tap Settings", "wait 1", "show SettingsPanel"));
                Assert.Contains("Sound \"Sound: off\"", run.Do("tap Sound", "wait 1.5", "show SettingsPanel"));
                Assert.False(run.Global.soundOn);
                Assert.Equal(0f, AudioListener.volume);

                string settings = run.Do("tap Language", "wait 1", "tap Spanish", "wait 1", "show SettingsPanel");
                Assert.Contains("Title \"Ajustes\"", settings);
                Assert.Contains("Sound \"Sonido: no\"", settings);
                string[] spanish = Labels(run.Do("tap Back", "wait 1", "show"));
                Assert.Equal(english.Length, spanish.Length);
                // The two arrays must have the same length and differ at every position. Every
                // quoted main-menu text must change with the language, so any label left in
                // English fails. Zip pairs by position, so the label order must also match.
                Assert.All(english.Zip(spanish), p => Assert.NotEqual(p.First, p.Second));

                run.Start();
                Assert.Equal(spanish, Labels(run.Screen()));
                Assert.Equal(0f, AudioListener.volume);
                Assert.Contains("Sound \"Sonido: sí\"", run.Do("tap Settings", "wait 1", "tap Sound", "wait 1.5", "show SettingsPanel"));
                Assert.Equal(1f, AudioListener.volume);
                run.Start();
                Assert.True(run.Global.soundOn);
                Assert.Equal(TextLanguage.ES, run.Global.currentLanguage);
            }
        }

        /// <summary>
        /// Pause freezes match time, and sound can be toggled from the pause panel. Continue
        /// resumes only after a delay, Restart builds a new match with the same style, and Menu
        /// leaves the match.
        /// </summary>
        [Fact]
        public void PauseStopsTheMatchAndContinuesRestartsOrQuits()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Global.exp = 50;
                // With exp 50, one Next from standard selects laser, which the Restart check below
                // expects.
                run.Do("tap Play", "wait 1", "tap Next", "tap Select", "wait 2");
                string pause = run.Do("tap Pause", "wait 1", "show PausePanel");
                Assert.Contains("Sound \"Sound: on\" [button]", pause);
                Assert.True(StateManager.instance.paused);
                float time = run.Match.match_gameTime;
                run.Do("wait 2");
                Assert.Equal(time, run.Match.match_gameTime);

                Assert.Contains("Sound \"Sound: off\"", run.Do("tap Sound", "show PausePanel"));
                Assert.False(run.Global.soundOn);
                // At 0.8 s after Continue the HUD is back but the game is still paused. By 1.2 s
                // it has resumed and time has moved, so the resume delay falls between those two
                // points.
                run.Do("tap Continue", "wait 0.8");
                Assert.True(StateManager.instance.paused);
                Assert.Contains("HUDPanel", run.Screen());
                run.Do("wait 0.4");
                Assert.False(StateManager.instance.paused);
                Assert.True(run.Match.match_gameTime > time);
                Assert.Equal(0f, AudioListener.volume);

                // Restart replaces the MatchData instance, so any reference held from before it
                // points to the old match.
                MatchData before = run.Match;
                run.Do("tap Pause", "wait 1", "tap Restart", "wait 2");
                Assert.NotSame(before, run.Match);
                Assert.Equal(StyleType.LASER, run.Match.match_style);
                Assert.True(run.Level.mainStage.stageData.stageStarted);
                // Match time starts over: two seconds after Restart it is about 2, not the earlier
                // total.
                Assert.InRange(run.Match.match_gameTime, 1.5f, 2.5f);

                run.Do("tap Pause", "wait 1", "tap Menu", "wait 1");
                Assert.Contains("MainMenuPanel", run.Screen());
                Assert.False(run.Level.mainStage.stageData.stageStarted);
                Assert.False(StateManager.instance.paused);
            }
        }

        [Fact]
        public void ScreenshotKeysWriteOneTwoAndFourTimesTheScreen()
        {
            using (var run = new GameRun())
            {
                string shots = run.Do("key Alpha6", "key Alpha7", "key Alpha8");
                // Each key logs one [screenshot] line. The rest of the line is the file path,
                // trimmed of a trailing carriage return, and log order must follow key order for
                // the scale check below.
                string[] files = Regex.Matches(shots, "\\[screenshot\\] (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
                Assert.Equal(3, files.Length);
                int scale = 1;
                foreach (string file in files)
                {
                    Assert.Equal(run.saveDir, Path.GetDirectoryName(file));
                    byte[] png = File.ReadAllBytes(file);
                    // Compares the first four bytes with a fixed signature, then reads big-endian
                    // 32-bit integers at offsets 16 and 20. For the second file scale is 2, so
                    // they must be 1440 and 2560.
                    Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
                    Assert.Equal(720 * scale, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
                    Assert.Equal(1280 * scale, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
                    scale *= 2;
                }
            }
        }

        /// <summary>
        /// Two kinds of broken save are tried on the same run: GlobalData holding text that doesn't
        /// parse, and a file that isn't JSON at all. Each launch must fall back to a first-start
        /// state and rewrite a readable save, which Saved then parses.
        /// </summary>
        [Fact]
        public void UnreadableSaveFallsBackToDefaults()
        {
            using (var run = new GameRun(veteran: true))
            {
                string prefs = Path.Combine(run.saveDir, "PlayerPrefs.json");
                foreach (string broken in new[] { "{\"GlobalData\": \"{exp: oops\"}", "not json at all" })
                {
                    File.WriteAllText(prefs, broken);
                    run.Start();
                    Assert.Equal(0, run.Global.exp);
                    Assert.True(run.Match.isTutorial);
                    Assert.True(run.Global.soundOn);
                    Assert.False(run.Global.tutorialData.stageMainHoldCompleted);
                    Assert.Contains("\"exp\":0", Saved(run));
                }
            }
        }
    }
}
