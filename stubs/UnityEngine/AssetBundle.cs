// Stand-in for the engine's UnityEngine.AssetBundle: a bundle is a folder (a file:// WWW of a folder gives one); Load gives what the run's host put into the bundle (FrameLoop.PutAsset), else a file of that name in its folder as a TextAsset; any other asset is null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string m_Folder;
        internal readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public AssetBundle() { }
        internal AssetBundle(string folder) { m_Folder = folder; name = Path.GetFileName(folder); }

        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            Object put;
            if (name != null && m_Assets.TryGetValue(name, out put) && put && type.IsInstanceOfType(put)) return put;
            if (m_Folder == null || name == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
            // the asset's name is the file's name, or the file's name without its last extension
            foreach (string f in Directory.GetFiles(m_Folder))
                if (Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name)
                    return new TextAsset(File.ReadAllBytes(f)) { name = name };
            return null;
        }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }

        // the callers hold bundles where older code held the WWW that downloaded them, and read the bundle through it
        public AssetBundle assetBundle { get { return this; } }
    }
}
