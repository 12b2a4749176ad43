// Stand-in for the Play Games sign-in plugin: the platform, which leaves the engine's local Social stand-in
// in charge.

using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Accepts initialization and activation; sign-in and reports go through UnityEngine.Social.
    /// </summary>
    public class PlayGamesPlatform
    {
        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
        }

        public static void Activate()
        {
        }
    }
}
