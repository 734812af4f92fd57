// Stand-in for the Google Play Games plugin's PlayGamesPlatform: takes the configuration and is activated; there is no Play service behind it.
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled { get; set; }

        public PlayGamesClientConfiguration Configuration { get; private set; }
        public bool IsActive { get; private set; }

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            Configuration = configuration;
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null)
                InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
            Instance.IsActive = true;
            return Instance;
        }
    }
}
