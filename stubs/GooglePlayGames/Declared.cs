// Stand-in for the Google Play Games plugin's and Android GMS's types that the program's own
// declarations name (DustinHorne/Json/Examples/MoGlobalConstants.cs keeps the interfaces it
// declares; only the types it names and does not declare are here). Nothing else uses them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}
