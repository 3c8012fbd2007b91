// Stand-in for the Unity engine: UnityEngine.WWW and UnityEngine.AssetBundle over local files.
//   jar:file://<anything>!/assets/<name>  ->  Application.dataPath/StreamingAssets/<name>
//   file://<path>                         ->  <path> on disk
//   http(s)://...                         ->  no network: error "Cannot resolve destination host"
// A bundle is a folder: each file in it is one asset, named as the file (with or without extension).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>A download of a local file; done (isDone) from the frame after it was made.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        readonly int m_StartFrame;
        readonly string m_Path;
        readonly string m_Error;
        byte[] m_Bytes;
        AssetBundle m_Bundle;

        /// <summary>
        /// Unity fetches http and https urls over the network, but this stub never downloads: a url
        /// with no local path only gets the error below.
        /// </summary>
        public WWW(string url)
        {
            m_Url = url;
            m_StartFrame = EngineLoop.s_FrameCount;
            m_Path = ToLocalPath(url);
            if (m_Path == null)
                m_Error = "Cannot resolve destination host";
            else if (!File.Exists(m_Path) && !Directory.Exists(m_Path))
                m_Error = "File not found: " + url;
        }

        /// <summary>The local path a url names, or null for a network url.</summary>
        internal static string ToLocalPath(string url)
        {
            if (url == null) return null;
            const string jar = "jar:file://";
            const string assets = "!/assets/";
            if (url.StartsWith(jar, StringComparison.OrdinalIgnoreCase))
            {
                int i = url.IndexOf(assets, StringComparison.Ordinal);
                if (i < 0) return null;
                string rest = url.Substring(i + assets.Length).Replace('\\', '/').TrimStart('/');
                return Path.Combine(Application.streamingAssetsPath, rest.Replace('/', Path.DirectorySeparatorChar));
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string p = Uri.UnescapeDataString(url.Substring(7));
                if (p.Length >= 3 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
                return p;
            }
            if (url.Contains("://")) return null;
            return url;
        }

        public string url { get { return m_Url; } }

        /// <summary>
        /// Unlike Unity, completion depends only on the frame count here: done from the next frame,
        /// whatever the file size.
        /// </summary>
        public bool isDone { get { return EngineLoop.s_FrameCount > m_StartFrame; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>Null on success, else a message.</summary>
        public string error { get { return m_Error; } }

        public byte[] bytes
        {
            get
            {
                if (m_Bytes == null)
                    m_Bytes = m_Error == null && File.Exists(m_Path) ? File.ReadAllBytes(m_Path) : new byte[0];
                return m_Bytes;
            }
        }

        public string text
        {
            get
            {
                string s = new UTF8Encoding(false).GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public int bytesDownloaded { get { return bytes.Length; } }

        /// <summary>The bundle when the url names a bundle folder, else null.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Error == null && Directory.Exists(m_Path))
                    m_Bundle = AssetBundle.Open(m_Path);
                return m_Bundle;
            }
        }

        public Texture2D texture
        {
            // Unity decodes the downloaded image bytes into this texture; this stub ignores the
            // bytes and returns a blank placeholder named after the file.
            get { return (Texture2D)Placeholders.Create(typeof(Texture2D), Path.GetFileNameWithoutExtension(m_Path ?? "")); }
        }

        /// <summary>
        /// Empty body: Unity's Dispose aborts the download and frees its data, while here nothing
        /// is freed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_Assets = new Object[0];

        public Object asset { get { return m_Assets.Length > 0 ? m_Assets[0] : null; } }

        public Object[] allAssets { get { return m_Assets; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;

        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    /// <summary>
    /// A folder of assets. A TextAsset is the file's content; a Sprite, Texture, AudioClip, ... is a
    /// blank one named as the file (without extension). Names are matched with or without extension,
    /// ignoring case; GetAllAssetNames lists the files in ordinal order.
    /// </summary>
    public class AssetBundle : Object
    {
        string m_Folder;
        bool m_Unloaded;
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        AssetBundle()
        {
        }

        internal static AssetBundle Open(string folder)
        {
            AssetBundle b = new AssetBundle();
            b.m_Folder = folder;
            b.name = Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar, '/'));
            return b;
        }

        /// <summary>
        /// Unity loads a bundle file from this path; this stub takes a folder and gives null for
        /// anything else.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? Open(path) : null;
        }

        /// <summary>
        /// Finished at once: the bundle is opened synchronously, not in the background as in Unity.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            r.m_Bundle = LoadFromFile(path);
            return r;
        }

        string[] Files()
        {
            if (!Directory.Exists(m_Folder)) return new string[0];
            var list = new List<string>();
            foreach (string f in Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories))
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) list.Add(f);
            list.Sort((a, b) => string.CompareOrdinal(Rel(a), Rel(b)));
            return list.ToArray();
        }

        string Rel(string file)
        {
            return Path.GetRelativePath(m_Folder, file).Replace('\\', '/');
        }

        string FindAsset(string name)
        {
            if (name == null) return null;
            string n = name.Replace('\\', '/');
            string loose = null;
            foreach (string f in Files())
            {
                string rel = Rel(f);
                string relNoExt = rel.Contains(".") ? rel.Substring(0, rel.LastIndexOf('.')) : rel;
                string file = Path.GetFileName(f);
                string fileNoExt = Path.GetFileNameWithoutExtension(f);
                if (n == rel || n == relNoExt || n == file || n == fileNoExt) return f;
                if (loose == null && (string.Equals(n, rel, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(n, relNoExt, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(n, file, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(n, fileNoExt, StringComparison.OrdinalIgnoreCase)))
                    loose = f;
            }
            return loose;
        }

        Object LoadFile(string file, Type type)
        {
            string key = (type == null ? "" : type.FullName) + "|" + file;
            Object o;
            if (m_Loaded.TryGetValue(key, out o) && !IsNull(o)) return o;
            o = Placeholders.FromFile(file, type, Path.GetFileNameWithoutExtension(file));
            if (o != null) m_Loaded[key] = o;
            return o;
        }

        bool CheckLoaded()
        {
            if (!m_Unloaded) return true;
            Debug.LogError("AssetBundle " + name + " was unloaded");
            return false;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        /// <summary>The asset, or null when the bundle has no file of that name.</summary>
        public Object LoadAsset(string name, Type type)
        {
            if (!CheckLoaded()) return null;
            string f = FindAsset(name);
            return f == null ? null : LoadFile(f, type);
        }

        /// <summary>
        /// The asset is loaded at once, not in the background as in Unity.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            Object o = LoadAsset(name, type);
            r.m_Assets = o == null ? new Object[0] : new[] { o };
            return r;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in LoadAllAssets(typeof(T)))
            {
                T x = o as T;
                if (x != null) list.Add(x);
            }
            return list.ToArray();
        }

        public Object[] LoadAllAssets(Type type)
        {
            var list = new List<Object>();
            if (!CheckLoaded()) return list.ToArray();
            foreach (string f in Files())
            {
                Object o = LoadFile(f, type);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        /// <summary>The files' paths inside the folder ("scene.txt", "sub/a.png"), ordinal order.</summary>
        public string[] GetAllAssetNames()
        {
            // Unity lists lowercased project asset paths; this stub gives folder-relative paths
            // with their case kept.
            var list = new List<string>();
            if (m_Unloaded) return list.ToArray();
            foreach (string f in Files()) list.Add(Rel(f));
            return list.ToArray();
        }

        public bool Contains(string name)
        {
            return !m_Unloaded && FindAsset(name) != null;
        }

        /// <summary>Frees the bundle; with unloadAllLoadedObjects the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Loaded.Values) o.m_Destroyed = true;
            m_Loaded.Clear();
            m_Unloaded = true;
        }
    }
}
