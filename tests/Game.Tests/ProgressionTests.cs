using System.IO;
using Game;
using Xunit;

namespace Game.Tests
{
    public class ProgressionTests
    {
        [Fact]
        public void Explore()
        {
            using (var run = new GameRun(veteran: true))
            {
                var log = new StringWriter();
                log.Write(run.Do("tap Play", "tap Select"));
                run.Level.avoidDead = true;
                for (int i = 0; i < 40; i++)
                {
                    log.Write(run.Do("wait 5"));
                    log.WriteLine("== t" + (i * 5) + " stage " + run.Level.currentStage.stageType + " lvl " + run.Match.match_level + "-" + run.Match.match_subLevel + " int " + run.Match.match_intensity + " sp " + run.Match.match_speedFactor + " coins " + run.Match.ship_coins);
                    if (i % 4 == 0) log.Write(run.Screen());
                }
                File.WriteAllText("/tmp/explore/prog.txt", log.ToString());
            }
        }
    }
}
