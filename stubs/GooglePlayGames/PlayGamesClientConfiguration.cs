// Stand-in for the Google Play Games plugin's PlayGamesClientConfiguration and its Builder.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Builder keeps only the saved-games flag, which Build copies into a new configuration, unlike
    /// the plugin's fuller Builder.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            private bool enableSavedGames;

            public Builder EnableSavedGames()
            {
                enableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();
                configuration.EnableSavedGames = enableSavedGames;
                return configuration;
            }
        }
    }
}
