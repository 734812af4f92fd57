// Stand-in for the engine's UnityEngine.Application: paths under FrameLoop.DataFolder, level loads that record the scene's name.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string Folder(string name)
        {
            string path = Path.Combine(FrameLoop.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Each path is a folder under FrameLoop.DataFolder and is created when read, whereas Unity
        /// gives fixed platform folders.
        /// </summary>
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        public static string dataPath { get { return Folder("data"); } }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Set by Quit: the program asked to end.</summary>
        public static bool isQuitRequested { get; private set; }
        /// <summary>
        /// This only raises the flag and the program keeps running, whereas Unity closes the
        /// player.
        /// </summary>
        public static void Quit() { isQuitRequested = true; }

        /// <summary>The last URL the program asked to open (no browser here).</summary>
        public static string lastOpenedURL { get; private set; }
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        public static void LoadLevelAdditive(string name) { SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManagement.SceneManager.LoadSceneAsync(levelName); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return SceneManagement.SceneManager.LoadSceneAsync(levelName, SceneManagement.LoadSceneMode.Additive); }
    }

    public enum NetworkReachability
    {
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
