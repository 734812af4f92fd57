// Stand-in for the engine's UnityEngine.WWW: file:// addresses are read from disk (a folder is an asset bundle); every other address fails (no network download here).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        byte[] m_Bytes;

        public WWW(string url)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                else if (Directory.Exists(path)) m_Bundle = new AssetBundle(path);
                else error = "Couldn't open file " + path;
            }
            else error = "Cannot connect to destination host";
            isDone = true;
        }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get; private set; }
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text { get { return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                if (m_Bytes != null) t.LoadImage(m_Bytes);
                return t;
            }
        }

        public int bytesDownloaded { get { return m_Bytes == null ? 0 : m_Bytes.Length; } }
        // a file:// folder gives its bundle; a WWW made from a loaded bundle gives that bundle
        AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }

        WWW(AssetBundle bundle) { m_Bundle = bundle; url = ""; isDone = true; }
        // callers pass a loaded bundle where a finished download of it is expected
        public static implicit operator WWW(AssetBundle bundle) { return bundle == null ? null : new WWW(bundle); }
        // and a finished download where its bundle is expected
        public static implicit operator AssetBundle(WWW www) { return www == null ? null : www.assetBundle; }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        public void Dispose() { }
    }
}
