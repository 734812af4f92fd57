// Stand-in for the engine's UnityEngine.AssetBundle: a bundle is a folder (a file:// WWW of a folder gives one) or a bundle file, a zip archive whose entries are its assets (what a WWW downloads or reads gives one); Load gives what the run's host put into the bundle (FrameLoop.PutAsset), else a file of that name in its folder or archive as a TextAsset; any other asset is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string m_Folder;
        // a bundle file's entries by their file names
        readonly Dictionary<string, byte[]> m_Files;
        internal readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public AssetBundle() { }
        internal AssetBundle(string folder) { m_Folder = folder; name = Path.GetFileName(folder); }
        AssetBundle(Dictionary<string, byte[]> files, string name) { m_Files = files; this.name = name; }

        // the bundle in a bundle file's bytes, or null when they are not a bundle file
        internal static AssetBundle FromFile(byte[] bytes, string name)
        {
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            try
            {
                using (ZipArchive archive = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.Name.Length == 0) continue;
                        MemoryStream into = new MemoryStream();
                        using (Stream s = entry.Open()) s.CopyTo(into);
                        files[entry.Name] = into.ToArray();
                    }
            }
            catch (InvalidDataException) { return null; }
            return new AssetBundle(files, name);
        }

        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            Object put;
            if (name != null && m_Assets.TryGetValue(name, out put) && put && type.IsInstanceOfType(put)) return put;
            if (name == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
            // the asset's name is the file's name, or the file's name without its last extension
            if (m_Folder != null)
                foreach (string f in Directory.GetFiles(m_Folder))
                    if (Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name)
                        return new TextAsset(File.ReadAllBytes(f)) { name = name };
            if (m_Files != null)
                foreach (KeyValuePair<string, byte[]> f in m_Files)
                    if (f.Key == name || Path.GetFileNameWithoutExtension(f.Key) == name)
                        return new TextAsset(f.Value) { name = name };
            return null;
        }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }

        // the callers hold bundles where older code held the WWW that downloaded them, and read the bundle through it
        public AssetBundle assetBundle { get { return this; } }
    }
}
