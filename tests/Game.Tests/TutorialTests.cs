/*
 * Drives the tutorial through GameRun by polling the rendered screen text and sending scripted
 * touches. The first test starts a fresh player and checks four hints: they appear in order, each
 * one unlocks HUD bars, the input it teaches clears it, and its completion flag survives
 * run.Start(). The second test uses a veteran run with some tutorial flags cleared and saved, then
 * checks the charge hint on sub-level 3 and a hint on each bonus stage type.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial's hints, the HUD bars they unlock and the kept steps (J12).</summary>
    public class TutorialTests
    {
        [Fact]
        public void FirstStart_HoldShootShieldBarsHintsInOrder_BarsAppearPerStep_StepsKept()
        {
            using (GameRun run = new GameRun())
            {
                // The arrays are read together: when the k-th hint first appears, the first
                // barsAtStep[k-1] bars are shown and the rest are hidden. For example, ShieldHint
                // third means AmmoPanel and ShieldPanel are shown.
                string[] hints = { "HoldHint", "ShootHint", "ShieldHint", "BarsHint" };
                string[] bars = { "AmmoPanel", "ShieldPanel", "HealthPanel", "CoinPanel" };
                int[] barsAtStep = { 0, 1, 2, 4 };
                var order = new List<string>();
                string seen = "", s = run.Screen();
                // Polls until the level text appears, with 200 rounds as a guard against a stuck
                // tutorial.
                for (int i = 0; i < 200 && !s.Contains("LevelText"); i++)
                {
                    string hint = hints.FirstOrDefault(s.Contains);
                    if (hint != null && !order.Contains(hint))
                    {
                        order.Add(hint);
                        int n = barsAtStep[order.Count - 1];
                        Assert.All(bars.Take(n), b => Assert.Contains(b, s));
                        Assert.All(bars.Skip(n), b => Assert.DoesNotContain(b, s));
                        // Taps both sides during the first two hints only. Those taps must not
                        // raise the shield, and during HoldHint they must not fire. Later hints
                        // get an empty string, so these checks pass.
                        string pressed = order.Count < 3 ? run.Do("down Right", "up Right", "down Left", "wait 0.1", "up Left") : "";
                        Assert.DoesNotContain("[sound] shipShield\n", pressed);
                        Assert.True(hint != "HoldHint" || !pressed.Contains("bulletMainShip"));
                    }
                    // Input that completes each hint: a tap on the right to shoot, or holding the
                    // left for 2.5 s to shield. Otherwise the loop just waits.
                    run.Do(hint == "ShootHint" ? new[] { "down Right", "up Right", "wait 1" }
                        : hint == "ShieldHint" ? new[] { "down Left", "wait 2.5", "up Left", "wait 2" } : new[] { "wait 0.5" });
                    // The screens are collected so that the second text pages, which show only
                    // briefly, can be checked after the loop.
                    seen += s;
                    s = run.Screen();
                }
                Assert.Equal(hints, order);
                Assert.Contains("HoldText2", seen);
                Assert.Contains("BarsText2", seen);
                Assert.DoesNotContain("ChargeHint", seen);
                Assert.All(bars, b => Assert.Contains(b, s));

                // Restarting reloads the saved data, so these flags show that the steps were kept.
                run.Start();
                TutorialData t = run.Global.tutorialData;
                Assert.True(t.stageMainHoldCompleted && t.stageMainShootCompleted && t.stageMainShieldCompleted && t.stageMainBarsCompleted);
                Assert.False(t.stageMainChargeCompleted || t.stageDodgeCompleted);
            }
        }

        [Fact]
        public void ChargeHintOnTheLastSubLevel_AHintOnEachFirstBonusStage()
        {
            using (GameRun run = new GameRun(veteran: true))
            {
                TutorialData t = run.Global.tutorialData;
                // Cleared and saved so that run.Start() loads these tutorials as not yet done.
                t.stageMainChargeCompleted = t.stageDodgeCompleted = t.stageMirrorCompleted = t.stageCircleCompleted = false;
                run.Global.SaveGlobalData();
                run.Start();
                run.Match.match_subLevel = 3;
                string s = run.Do("tap Play", "tap Select", "wait 1", "show");
                Assert.Contains("ChargeHint", s);
                Assert.Contains("prop MAIN_WALL", s);
                for (int i = 0; i < 10 && run.Screen().Contains("ChargeHint"); i++)
                {
                    // Holds the right side for 0.7 s, then taps again, repeating until the hint
                    // clears, at most 10 times.
                    run.Do("down Right", "wait 0.7", "up Right", "wait 1", "down Right", "up Right", "wait 1.5");
                }
                s = run.Screen();
                Assert.DoesNotContain("ChargeHint", s);
                Assert.DoesNotContain("MAIN_WALL", s);
                Assert.True(run.Global.tutorialData.stageMainChargeCompleted);

                run.Start();
                run.Do("tap Play", "tap Select");
                var bonus = new List<StageType>();
                for (int i = 0; i < 3; i++)
                {
                    run.Level.currentStage.ForceEndStage(false);
                    s = run.Do("wait 3", "show");
                    StageType type = run.Level.currentStage.stageType;
                    // The hint name comes from the stage type, for example DODGE gives
                    // "DodgeHint".
                    string hint = type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower() + "Hint";
                    Assert.Contains(hint, s);
                    // The hint stays for two more seconds and clears only after input on both
                    // sides.
                    Assert.Contains(hint, run.Do("wait 2", "show"));
                    Assert.DoesNotContain(hint, run.Do("down Left", "up Left", "down Right", "up Right", "wait 1", "show"));
                    bonus.Add(type);
                    run.Level.currentStage.ForceEndStage(false);
                    run.Do("wait 3", "tap Continue");
                }
                run.Start();
                t = run.Global.tutorialData;
                // Three distinct bonus types were met, and each one is marked completed after a
                // restart.
                Assert.Equal(3, bonus.Distinct().Count());
                Assert.True(t.stageDodgeCompleted && t.stageMirrorCompleted && t.stageCircleCompleted);
            }
        }
    }
}
