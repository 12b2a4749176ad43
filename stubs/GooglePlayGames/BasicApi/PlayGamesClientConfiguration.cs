// Stand-in for the Play Games sign-in plugin: the client settings (none are needed by the local sign-in).

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Client settings made by a Builder; holds nothing.
    /// </summary>
    public class PlayGamesClientConfiguration
    {
        /// <summary>
        /// Builds the client settings.
        /// </summary>
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
