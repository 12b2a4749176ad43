/*
 * Tests the sound manager in two ways: through a scripted game run, and through direct calls on a
 * bare player whose output is captured. The tests find out what is playing by reading AudioSources
 * on the manager's object. The music source sits on the object itself, and each pooled effect
 * source sits on a child. Each clip that starts writes a "[sound] name" line to Player.Out, so
 * tests check the captured text to see whether a sound was started or dropped.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J20 sound: stage music with fades, the effect pool, muting.</summary>
    public class SoundTests
    {
        static AudioSource Music { get { return SoundManager.instance.GetComponent<AudioSource>(); } }

        /// <summary>
        /// One source per child transform, in child order, so the length is the number of effect
        /// sources created so far.
        /// </summary>
        static AudioSource[] Pool { get { return Enumerable.Range(0, SoundManager.instance.transform.childCount).Select(i => SoundManager.instance.transform.GetChild(i).GetComponent<AudioSource>()).ToArray(); } }

        /// <summary>
        /// Sorted so that assertions don't depend on which pooled source ended up holding which
        /// clip.
        /// </summary>
        static string[] Playing { get { return Pool.Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n).ToArray(); } }

        /// <summary>
        /// Runs a test against a reset Player without a GameRun, with Player.Out redirected into
        /// the writer passed to the test.
        /// </summary>
        static void Bare(System.Action<StringWriter> test)
        {
            Player.Reset();
            var output = new StringWriter();
            Player.Out = output;
            try
            {
                test(output);
            }
            finally
            {
                // Runs in finally so that a failed assertion doesn't leave player state or
                // captured output behind for the next test.
                Player.Reset();
                Player.Out = System.Console.Out;
            }
        }

        /// <summary>
        /// The 0.6 s steps below outlast the 0.5 passed with each clip, after which earlier effects
        /// have stopped and their sources are idle.
        /// </summary>
        static BaseAudioElement Sound(string name, int group, int priority = 0, bool loop = false)
        {
            return new BaseAudioElement { audioClip = new AudioClip(name, 0.5f), group = group, priority = priority, loop = loop };
        }

        [Fact]
        public void EachStagePlaysItsMusicWithFadesAndMutingFadesTheVolume()
        {
            using (var run = new GameRun(veteran: true))
            {
                Assert.Equal("songMainStage", Music.clip.name);
                Assert.True(Music.isPlaying);
                Assert.Equal(1f, Music.volume, 3);
                Assert.Contains("[sound] buttonPress", run.Do("tap Play"));
                run.Do("tap Select", "wait 1", "tap Pause");

                // Toggling sound while paused fades the listener volume: it is about halfway after
                // 0.5 s and silent after 1.1 s, even though timeScale is 0.
                run.Do("tap Sound", "wait 0.5");
                Assert.Equal(0f, Time.timeScale);
                Assert.InRange(AudioListener.volume, 0.4f, 0.6f);
                run.Do("wait 0.6");
                Assert.Equal(0f, AudioListener.volume);
                // Unmuting fades back up at the same rate, and Continue then restores full volume
                // and normal time.
                run.Do("tap Sound", "wait 0.5");
                Assert.InRange(AudioListener.volume, 0.4f, 0.6f);
                run.Do("wait 0.6", "tap Continue", "wait 1.2");
                Assert.Equal(1f, AudioListener.volume);
                Assert.Equal(1f, Time.timeScale);

                var stages = new HashSet<StageType>();
                for (int i = 0; i < 3; i++)
                {
                    // After the main stage ends, its song is still fading out at 1.5 s, the bonus
                    // song starts within the next second, and it reaches full volume one second
                    // later.
                    run.Level.currentStage.ForceEndStage(false);
                    Assert.DoesNotContain("songOtherStage", run.Do("wait 1.5"));
                    stages.Add(run.Level.currentStage.stageType);
                    Assert.Equal("songMainStage", Music.clip.name);
                    Assert.InRange(Music.volume, 0.3f, 0.7f);
                    Assert.Contains("[sound] songOtherStage", run.Do("wait 1"));
                    Assert.InRange(Music.volume, 0.2f, 0.8f);
                    run.Do("wait 1");
                    Assert.Equal(1f, Music.volume, 3);

                    // Ending the bonus stage returns to MAIN, and the main song is back at full
                    // volume within 3.5 s.
                    run.Level.currentStage.ForceEndStage(false);
                    Assert.Contains("[sound] songMainStage", run.Do("wait 3.5"));
                    Assert.Equal(StageType.MAIN, run.Level.currentStage.stageType);
                    Assert.Equal(1f, Music.volume, 3);
                }
                Assert.Equal(3, stages.Count);
                Assert.DoesNotContain(StageType.MAIN, stages);
                // Collected across all stages, the pool never grew beyond the cap.
                Assert.InRange(Pool.Length, 1, SoundManager.instance.maxConcurrentEffects);
            }
        }

        [Fact]
        public void EffectPoolReusesIdleSourcesTakesOverByGroupOrPriorityAndIsCapped()
        {
            Bare(output =>
            {
                SoundManager sm = SoundManager.instance;
                // "a" has finished after 0.6 s, so "b" reuses its source and the pool stays at
                // one.
                sm.PlaySound(Sound("a", 0));
                Player.Step(0.6f);
                sm.PlaySound(Sound("b", 1));
                Assert.Single(Pool);

                // "c" needs a second source while "b" plays, and "c2" in the same group takes over
                // the source of "c" instead of adding a third.
                sm.PlaySound(Sound("c", 2));
                sm.PlaySound(Sound("c2", 2));
                Assert.Equal(2, Pool.Length);
                Assert.Equal(new[] { "b", "c2" }, Playing);

                sm.PlaySound(Sound("d", 3));
                // The pool stays at three, so "e" displaces "b".
                sm.PlaySound(Sound("e", 4));
                Assert.Equal(3, Pool.Length);
                Assert.Equal(new[] { "c2", "d", "e" }, Playing);

                Player.Step(0.6f);
                // Three looping priority-1 sounds fill the pool. "low" at priority 0 is dropped
                // without output, and "high" at priority 2 replaces "hum".
                sm.PlaySound(Sound("hum", 5, 1, true));
                BaseAudioElement h2 = Sound("h2", 6, 1, true);
                sm.PlaySound(h2);
                sm.PlaySound(Sound("h3", 7, 1, true));
                sm.PlaySound(Sound("low", 8, 0));
                Assert.DoesNotContain("[sound] low", output.ToString());
                sm.PlaySound(Sound("high", 9, 2));
                Assert.Equal(3, Pool.Length);
                Assert.Equal(new[] { "h2", "h3", "high" }, Playing);

                // Stopping by element stops only the source playing that element.
                sm.StopSound(h2);
                Assert.Equal(new[] { "h3", "high" }, Playing);
            });
        }

        [Fact]
        public void MusicFadesInRealTimeIgnoresTheSameTrackStopsWithAFadeOutAndStaysMuted()
        {
            Bare(output =>
            {
                // Pausing first shows that the fade advances with Player.Step while the game is
                // paused.
                StateManager.instance.Pause(true);
                BaseAudioElement song = Sound("song", 0, 0, true);
                song.volume = 0.6f;
                SoundManager.instance.PlayMusic(song);
                Player.Step(0.5f);
                Assert.Contains("[sound] song", output.ToString());
                // The target is 0.6, so reaching about 0.3 after 0.5 s and 0.6 after 1.1 s shows a
                // fade-in of roughly a second.
                Assert.InRange(Music.volume, 0.2f, 0.4f);
                Player.Step(0.6f);
                Assert.Equal(0.6f, Music.volume, 3);

                // Passing the same element again neither restarts it nor changes its volume.
                SoundManager.instance.PlayMusic(song);
                Player.Step(0.5f);
                Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("[sound]"));
                Assert.Equal(0.6f, Music.volume, 3);

                // The stop fades down from 0.6 and the track keeps playing until the fade ends,
                // then it stops at volume 0.
                SoundManager.instance.StopMusic();
                Player.Step(0.5f);
                Assert.InRange(Music.volume, 0.2f, 0.4f);
                Assert.True(Music.isPlaying);
                Player.Step(0.6f);
                Assert.False(Music.isPlaying);
                Assert.Equal(0f, Music.volume);

                // While muted, a new track plays at volume 0, and unmuting jumps to 1 at once
                // without a fade.
                SoundManager.instance.MuteMusic(true);
                SoundManager.instance.PlayMusic(Sound("other", 0, 0, true));
                Player.Step(1.2f);
                Assert.True(Music.isPlaying);
                Assert.Equal(0f, Music.volume);
                SoundManager.instance.MuteMusic(false);
                Assert.Equal(1f, Music.volume);
            });
        }
    }
}
