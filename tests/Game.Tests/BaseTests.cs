/*
 * Tests for choosing the top input group, fade transitions, pause and the ship's hit flash. Tests
 * that build their own objects run inside Bare, which resets Player around them and advances time
 * with Player.Step. Tests that use GameRun drive the whole game through text commands such as
 * "tap" and "wait", then read the printed screen and the match fields.
 */
using System;
using System.Linq;
using Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>J21 input groups, and the Base rules the game rests on: transitions, pause, flash.</summary>
    public class BaseTests
    {
        /// <summary>
        /// Runs a test between two Player resets. The reset sits in finally, so a failed assertion
        /// still clears the state before the next test.
        /// </summary>
        static void Bare(Action test)
        {
            Player.Reset();
            try
            {
                test();
            }
            finally
            {
                Player.Reset();
            }
        }

        /// <summary>
        /// Keeps the screen text from the first line that starts with "stage " to the end, so
        /// comparisons skip the text above it. If no such line exists, IndexOf returns -1 and
        /// Substring throws.
        /// </summary>
        static string World(GameRun run)
        {
            string screen = run.Screen();
            return screen.Substring(screen.IndexOf("\nstage ", StringComparison.Ordinal));
        }

        [Fact]
        public void InputManagerPlacedInASceneStays_FindsTheHighestActiveInputGroup()
        {
            Bare(() =>
            {
                InputManager m = null;
                SceneManager.RegisterScene("Input", () =>
                {
                    // The builder runs during LoadScene. The assertion inside it checks that
                    // InputManager.instance is set as soon as the component is added.
                    m = new GameObject("InputManager").AddComponent<InputManager>();
                    Assert.Same(m, InputManager.instance);
                });
                SceneManager.LoadScene("Input");
                // Listeners are added in the group order 1, 4, 3, 2, so l[1] holds group 4, l[2]
                // group 3, l[3] group 2 and l[0] group 1.
                BaseInputListener[] l = new[] { 1, 4, 3, 2 }.Select(g =>
                {
                    var listener = new GameObject("Listener" + g).AddComponent<BaseInputListener>();
                    listener.inputGroup = g;
                    m.AddInputListener(listener);
                    return listener;
                }).ToArray();
                // Raises the changed flag, steps one frame and checks that the manager cleared the
                // flag before reading topGroup. The plain step below, with the flag unset, leaves
                // topGroup at 0.
                Func<int> top = () =>
                {
                    InputManager.inputListenerChanged = true;
                    Player.Step(0.05f);
                    Assert.False(InputManager.inputListenerChanged);
                    return m.topGroup;
                };

                Player.Step(0.05f);
                Assert.Equal(0, m.topGroup);
                Assert.Equal(4, top());
                // Group 4 on an inactive object is skipped (3). A disabled component is skipped
                // too, even when its object is active.
                l[1].gameObject.SetActive(false);
                Assert.Equal(3, top());
                l[1].gameObject.SetActive(true);
                l[1].enabled = false;
                Assert.Equal(3, top());
                l[1].enabled = true;
                l[1].toRemove = l[2].toRemove = true;
                Assert.Equal(2, top());
                // Clearing toRemove does not bring groups 4 and 3 back: the answer stays 2.
                l[1].toRemove = l[2].toRemove = false;
                Assert.Equal(2, top());
                l[3].toRemove = true;
                // Once group 2 is removed and the last listener has group -1, the result is 0, not
                // -1.
                l[0].inputGroup = -1;
                Assert.Equal(0, top());
                Assert.Same(m, InputManager.instance);
            });
        }

        [Fact]
        public void TransitionsFadeInAndOutInRealTime()
        {
            Bare(() =>
            {
                // Pausing first shows that the fades below keep running while the game is paused.
                StateManager.instance.Pause(true);
                GameObject go = new GameObject("Panel");
                go.AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.8f);
                go.SetActive(false);

                go.TransitionIn();
                Assert.True(go.activeSelf && go.IsOnTransitionIn());
                Player.Step(0.125f);
                // At 0.125 s the alpha lies between 0.3 and 0.5, about half of the 0.8 target. By
                // 0.275 s the fade has finished at 0.8.
                Assert.InRange(go.GetColor2DAlha(), 0.3f, 0.5f);
                Player.Step(0.15f);
                Assert.Equal(0.8f, go.GetColor2DAlha(), 3);
                Assert.False(go.IsOnTransitionIn());

                go.TransitionOut();
                Assert.True(go.IsOnTransitionOut());
                Player.Step(0.125f);
                Assert.True(go.activeSelf);
                Assert.InRange(go.GetColor2DAlha(), 0.3f, 0.5f);
                // Starting a fade-in during a fade-out cancels the fade-out. The object stays
                // active and returns to 0.8.
                go.TransitionIn();
                Assert.False(go.IsOnTransitionOut());
                Player.Step(0.3f);
                Assert.True(go.activeSelf);
                Assert.Equal(0.8f, go.GetColor2DAlha(), 3);

                go.TransitionOut();
                // A finished fade-out deactivates the object and puts the alpha back to 0.8.
                Player.Step(0.3f);
                Assert.False(go.activeSelf || go.IsOnTransitionOut());
                Assert.Equal(0.8f, go.GetColor2DAlha(), 3);
                go.SetColor2DAlpha(0.5f);
                // On an inactive object TransitionOut does nothing: the 0.5 set just above is
                // kept.
                go.TransitionOut();
                Assert.False(go.activeSelf || go.IsOnTransitionOut());
                Assert.Equal(0.5f, go.GetColor2DAlha(), 3);

                GameObject parent = new GameObject("Parent");
                parent.SetActive(false);
                go.transform.SetParent(parent.transform);
                // Under an inactive parent the object is switched on with no fade running, and its
                // alpha becomes 0.8 rather than the 0.5 it had.
                go.TransitionIn();
                Assert.True(go.activeSelf);
                Assert.False(go.IsOnTransitionIn());
                Assert.Equal(0.8f, go.GetColor2DAlha(), 3);
            });
        }

        [Fact]
        public void PauseFreezesTheStageWhileThePausePanelFadesIn()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Do("tap Play", "tap Select");
                string world = "", moving;
                // Waits in 0.5 s steps until the stage text shows an enemy and a bullet and has
                // changed since the last wait, or until game time reaches 30. This way the frozen
                // check below is made on a stage that was moving.
                do
                {
                    moving = world;
                    run.Do("wait 0.5");
                    world = World(run);
                }
                while ((!world.Contains("\nenemy ") || !world.Contains("\nbullet ") || world == moving) && run.Match.match_gameTime < 30);
                GameObject panel = run.UI.pausePanel.gameObject;
                run.Do("tap Pause");
                Assert.True(StateManager.instance.paused);
                Assert.True(panel.activeSelf && panel.IsOnTransitionIn());
                float gameTime = run.Match.match_gameTime;
                run.Do("wait 2");
                Assert.False(panel.IsOnTransitionIn());
                // After 2 s of pause the stage text and the game time are exactly unchanged.
                Assert.Equal(world, World(run));
                Assert.Equal(gameTime, run.Match.match_gameTime);

                // Between 0.9 and 1.2 s after Continue the panel is already inactive but the game
                // is still paused. The game resumes within that window.
                run.Do("tap Continue", "wait 0.9");
                Assert.True(StateManager.instance.paused);
                Assert.False(panel.activeSelf);
                run.Do("wait 0.3");
                Assert.False(StateManager.instance.paused);
                Assert.True(run.Match.match_gameTime > gameTime);
            }
        }

        [Fact]
        public void TheShipFlashesAfterAHitFrozenWhilePausedAndStopRestoresIt()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Do("tap Play", "tap Select", "wait 1");
                GameObject piece = run.Level.mainStage.ship.piece;
                run.Level.mainStage.TakeDamage(1);
                float min = 1f;
                // Samples the alpha five times, 0.1 s apart. A flash that never dips to 0.3 or
                // lower fails.
                for (int i = 0; i < 5; i++)
                {
                    run.Do("wait 0.1");
                    min = Math.Min(min, piece.GetColor2DAlha());
                }
                Assert.InRange(min, 0f, 0.3f);
                run.Do("tap Pause");
                float paused = piece.GetColor2DAlha();
                // Requires the pause to land mid-flash, so the exact match after 1 s of pause
                // proves the flash is frozen rather than resting at an end value.
                Assert.InRange(paused, 0.05f, 0.95f);
                run.Do("wait 1");
                Assert.Equal(paused, piece.GetColor2DAlha());
                run.Do("tap Continue", "wait 2.5");
                Assert.Equal(1f, piece.GetColor2DAlha());

                run.Level.mainStage.TakeDamage(1);
                run.Do("wait 0.3");
                Assert.True(piece.GetColor2DAlha() < 0.5f);
                // StopFlashEffect sets the alpha back to 1 at once. It stays 1 a frame later, so
                // the running flash has stopped too.
                run.Level.mainStage.ship.StopFlashEffect();
                Assert.Equal(1f, piece.GetColor2DAlha());
                run.Do("wait 0.1");
                Assert.Equal(1f, piece.GetColor2DAlha());
            }
        }
    }
}
