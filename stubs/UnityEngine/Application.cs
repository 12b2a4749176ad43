// Stand-in for the engine: Application, the running game's settings.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Platform, editor flag, save folder and frame rate (set by the start), language from the
    /// machine's locale; Quit ends the player's run.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isEditor { get; set; }

        public static string persistentDataPath { get; set; } = DefaultDataPath();

        /// <summary>Frames per second of simulated time; 0 or less means 60.</summary>
        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es" ? SystemLanguage.Spanish : SystemLanguage.English;
            }
        }

        public static void Quit()
        {
            Player.Out.WriteLine("[quit]");
            Engine.quitRequested = true;
        }

        private static string DefaultDataPath()
        {
            string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : dir;
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            isEditor = false;
            persistentDataPath = DefaultDataPath();
            targetFrameRate = -1;
        }
    }
}
