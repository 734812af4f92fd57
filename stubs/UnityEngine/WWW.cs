// Stand-in for the engine's UnityEngine.WWW: http(s) addresses are downloaded for real (isDone once the download ends), file:// addresses are read from disk (a folder is an asset bundle); LoadFromCacheOrDownload keeps what it downloads in a cache on disk under FrameLoop.DataFolder, by address and version.
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();

        byte[] m_Bytes;
        string m_Error;
        bool m_Done;
        // a download under way: what it has received, its length when the server names it, its end
        Task m_Download;
        long m_Received, m_Length = -1;
        byte[] m_Downloaded;
        string m_DownloadError;
        // where LoadFromCacheOrDownload keeps the download
        readonly string m_CacheFile;

        public WWW(string url) : this(url, null) { }

        WWW(string url, string cacheFile)
        {
            this.url = url;
            m_CacheFile = cacheFile;
            if (cacheFile != null && File.Exists(cacheFile)) m_Bytes = File.ReadAllBytes(cacheFile);
            else if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                else if (Directory.Exists(path)) m_Bundle = new AssetBundle(path);
                else m_Error = "Couldn't open file " + path;
            }
            else if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                m_Download = Download(url);
                return;
            }
            else m_Error = "Cannot connect to destination host";
            m_Done = true;
        }

        async Task Download(string address)
        {
            try
            {
                using (HttpResponseMessage response = await s_Http.GetAsync(address, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        m_DownloadError = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    Interlocked.Exchange(ref m_Length, response.Content.Headers.ContentLength ?? -1);
                    using (Stream body = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        MemoryStream into = new MemoryStream();
                        byte[] buffer = new byte[65536];
                        int n;
                        while ((n = await body.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                        {
                            into.Write(buffer, 0, n);
                            Interlocked.Add(ref m_Received, n);
                        }
                        m_Downloaded = into.ToArray();
                    }
                }
            }
            catch (HttpRequestException e) { m_DownloadError = e.Message; }
            catch (IOException e) { m_DownloadError = e.Message; }
            catch (TaskCanceledException) { m_DownloadError = "Request timeout"; }
        }

        // a finished download becomes the result (and goes into the cache when asked from it)
        void Finish()
        {
            if (m_Done || !m_Download.IsCompleted) return;
            m_Bytes = m_Downloaded;
            m_Error = m_DownloadError;
            if (m_Error == null && m_CacheFile != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_CacheFile));
                File.WriteAllBytes(m_CacheFile, m_Bytes);
            }
            m_Done = true;
        }

        public string url { get; private set; }
        public bool isDone { get { Finish(); return m_Done; } }
        public float progress
        {
            get
            {
                if (isDone) return 1f;
                long length = Interlocked.Read(ref m_Length);
                return length > 0 ? (float)Interlocked.Read(ref m_Received) / length : 0f;
            }
        }
        public string error { get { Finish(); return m_Error; } }
        public byte[] bytes { get { Finish(); return m_Bytes ?? new byte[0]; } }
        public string text { get { Finish(); return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }
        public Texture2D texture
        {
            get
            {
                Finish();
                Texture2D t = new Texture2D(2, 2);
                if (m_Bytes != null) t.LoadImage(m_Bytes);
                return t;
            }
        }

        public int bytesDownloaded { get { Finish(); return m_Bytes == null ? 0 : m_Bytes.Length; } }
        // a file:// folder gives its bundle, a downloaded or read bundle file (AssetBundle's format) its
        // bundle; a WWW made from a loaded bundle gives that bundle
        AssetBundle m_Bundle;
        public AssetBundle assetBundle
        {
            get
            {
                Finish();
                if (m_Bundle == null && m_Bytes != null)
                {
                    m_Bundle = AssetBundle.FromFile(m_Bytes, Path.GetFileName(url.Split('?')[0]));
                    if (m_Bundle == null) Debug.LogError("The AssetBundle '" + url + "' can't be loaded: not an asset bundle.");
                }
                return m_Bundle;
            }
        }

        WWW(AssetBundle bundle) { m_Bundle = bundle; url = ""; m_Done = true; }
        // callers pass a loaded bundle where a finished download of it is expected
        public static implicit operator WWW(AssetBundle bundle) { return bundle == null ? null : new WWW(bundle); }
        // and a finished download where its bundle is expected
        public static implicit operator AssetBundle(WWW www) { return www == null ? null : www.assetBundle; }

        // the engine's cache: a download kept under FrameLoop.DataFolder by its address and version
        internal static string CacheFile(string url, int version)
        {
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url ?? ""));
            return Path.Combine(FrameLoop.DataFolder, "bundle-cache", Convert.ToHexString(hash) + "_" + version);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, CacheFile(url, version)); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        public void Dispose() { }
    }
}
