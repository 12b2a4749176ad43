// Stand-in for the engine: the social platform API (sign-in, leaderboards, achievements), kept locally
// for the run.

using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// A local stand-in: sign-in succeeds, scores (best per leaderboard) and achievement progress are kept
    /// for the run, and each report and each UI call prints `[social] ...`.
    /// </summary>
    public static class Social
    {
        private static LocalUser user = new LocalUser();
        private static SortedDictionary<string, long> scores = new SortedDictionary<string, long>();
        private static SortedDictionary<string, double> achievements = new SortedDictionary<string, double>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                long best;
                if (!scores.TryGetValue(board, out best) || score > best)
                {
                    scores[board] = score;
                }
                Player.Out.WriteLine("[social] score " + score + " to " + board);
            }
            callback(ok);
        }

        public static void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                double old;
                if (!achievements.TryGetValue(achievement, out old) || progress > old)
                {
                    achievements[achievement] = progress;
                }
                Player.Out.WriteLine("[social] achievement " + achievement + " " + progress + "%");
            }
            callback(ok);
        }

        public static void ShowLeaderboardUI()
        {
            Player.Out.WriteLine("[social] leaderboards:" + (scores.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, long> kv in scores)
            {
                Player.Out.WriteLine("[social]   " + kv.Key + " " + kv.Value);
            }
        }

        public static void ShowAchievementsUI()
        {
            Player.Out.WriteLine("[social] achievements:" + (achievements.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, double> kv in achievements)
            {
                Player.Out.WriteLine("[social]   " + kv.Key + " " + kv.Value + "%");
            }
        }

        /// <summary>
        /// Stand-in only, for tests (Player.Reset calls it): signed out, nothing reported.
        /// </summary>
        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
            achievements.Clear();
        }
    }
}
