using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the program does (scenes from src/Scenes, data from src/Data) in its own
    /// save folder, and drives it through the text-mode player's commands.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly string saveDir = Directory.CreateTempSubdirectory("game-test").FullName;
        private readonly StringWriter output = new StringWriter();

        /// <summary>
        /// A first start (no save: the tutorial), or with veteran a start with the tutorial done
        /// and some experience, which opens the main menu.
        /// </summary>
        public GameRun(bool editor = false, bool veteran = false)
        {
            Start(editor);
            if (veteran)
            {
                Global.exp = 1;
                Global.tutorialData = new TutorialData
                {
                    stageMainHoldCompleted = true, stageMainShootCompleted = true, stageMainShieldCompleted = true,
                    stageMainBarsCompleted = true, stageMainChargeCompleted = true, stageDodgeCompleted = true,
                    stageMirrorCompleted = true, stageCircleCompleted = true, firstLevelCompleted = true
                };
                Global.SaveGlobalData();
                Start(editor);
            }
        }

        /// <summary>Starts the program again on the same save folder, as a new run would.</summary>
        public void Start(bool editor = false)
        {
            Player.Reset();
            Player.Out = output;
            Application.persistentDataPath = saveDir;
            Program.Start(editor);
            Do("wait 3");
        }

        /// <summary>Runs the player's commands and returns what they printed.</summary>
        public string Do(params string[] commands)
        {
            int from = output.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                Player.Execute(command);
            }
            return output.GetStringBuilder().ToString(from, output.GetStringBuilder().Length - from);
        }

        /// <summary>What `show` prints: the UI on screen, the stage, ship, enemies and bullets.</summary>
        public string Screen()
        {
            return Do("show");
        }

        public LevelLogic Level { get { return LevelLogic.instance; } }
        public MatchData Match { get { return LevelLogic.instance.matchData; } }
        public GlobalData Global { get { return LevelLogic.instance.globalData; } }
        public UILogic UI { get { return UILogic.instance; } }
        public string Everything { get { return output.ToString(); } }

        public void Dispose()
        {
            Player.Reset();
            Player.Out = Console.Out;
            Directory.Delete(saveDir, true);
        }
    }
}
