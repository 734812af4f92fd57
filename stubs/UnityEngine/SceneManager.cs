// Stand-in for the engine's UnityEngine.SceneManagement: no scene files; a load records the scene's name and takes effect at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string m_Name;
        internal int m_BuildIndex;

        public string name { get { return m_Name ?? ""; } }
        public int buildIndex { get { return m_BuildIndex; } }
    }

    public static class SceneManager
    {
        static readonly List<string> s_Loaded = new List<string>();
        static readonly List<string> s_Names = new List<string>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static Scene GetActiveScene()
        {
            if (s_Loaded.Count == 0) return new Scene { m_Name = "", m_BuildIndex = -1 };
            string name = s_Loaded[0];
            // buildIndex here is the order in which scene names were first requested. In Unity it
            // is the scene's place in the Build Settings list.
            return new Scene { m_Name = name, m_BuildIndex = s_Names.IndexOf(name) };
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Any name is accepted and recorded here. Unity refuses a scene that is not in the
            // build settings and logs an error instead.
            if (!s_Names.Contains(sceneName)) s_Names.Add(sceneName);
            FrameLoop.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation(false);
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            LoadScene(sceneName, mode);
            return op;
        }

        internal static void SceneLoadedNow(string sceneName, bool additive)
        {
            if (!additive) s_Loaded.Clear();
            s_Loaded.Add(sceneName);
            int i = s_Pending.FindIndex(p => p.Key == sceneName);
            if (i >= 0) { s_Pending[i].Value.m_Done = true; s_Pending.RemoveAt(i); }
        }

        /// <summary>Not an engine member: the names of the scenes loaded so far, in order (the stand-in's record).</summary>
        public static string[] LoadedSceneNames { get { return s_Loaded.ToArray(); } }
    }
}
