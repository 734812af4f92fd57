// Stand-in for the engine's UnityEngine.Resources: what the run's host put under a path (FrameLoop.PutResource) loads back; else a text file under FrameLoop.DataFolder/Resources loads as a TextAsset, a texture is blank, anything else is null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Object put;
            if (s_Assets.TryGetValue(path, out put) && put && systemTypeInstance.IsInstanceOfType(put)) return put;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
                return new Texture2D(2, 2) { name = Path.GetFileName(path) };
            return null;
        }

        // the engine's Resources folders, as the run's host fills them (paths compare as the engine's do, case aside)
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        static string FindFile(string path)
        {
            string dir = Path.Combine(FrameLoop.DataFolder, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == stem) return f;
            return null;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
    }
}
