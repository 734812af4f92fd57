// Stand-in for the engine's device facts (SystemInfo, Handheld, Network, QualitySettings, Caching): read from this machine or kept as values.
using System;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
        // no video here: the movie is skipped at once
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return false; }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFit = 1
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public struct NetworkPlayer
    {
        // this machine's first IPv4 address
        public string ipAddress
        {
            get
            {
                try
                {
                    foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()))
                        if (a.AddressFamily == AddressFamily.InterNetwork) return a.ToString();
                }
                catch (SocketException) { }
                return "127.0.0.1";
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;
    }

    public enum BlendWeights
    {
        OneBone = 1,
        TwoBones = 2
    }

    // Asset bundles kept by address and version in the cache WWW.LoadFromCacheOrDownload fills (on disk).
    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
        public static bool IsVersionCached(string url, int version) { return System.IO.File.Exists(WWW.CacheFile(url, version)); }
        public static bool MarkAsUsed(string url, int version) { return IsVersionCached(url, version); }
    }
}
