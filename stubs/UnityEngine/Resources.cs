// Stand-in for the Unity engine: UnityEngine.Resources, reading Application.dataPath/Resources/<path>.*
// Text files load as TextAsset; prefabs, sprites, sounds, materials... that are not there load as
// blank placeholders named after the path's last part (one per path and type, kept until EngineLoop.Reset).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            s_Placeholders.Clear();
        }

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        /// <summary>The file for a Resources path (no extension), or null. Names match exactly, else ignoring case.</summary>
        internal static string FindFile(string root, string path)
        {
            string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string dir = root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = FindEntry(dir, parts[i], true);
                if (dir == null) return null;
            }
            return FindEntry(dir, parts[parts.Length - 1], false);
        }

        static string FindEntry(string dir, string name, bool isDir)
        {
            if (!Directory.Exists(dir)) return null;
            if (isDir)
            {
                string exact = Path.Combine(dir, name);
                if (Directory.Exists(exact)) return exact;
                foreach (string d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), name, StringComparison.OrdinalIgnoreCase)) return d;
                return null;
            }
            string loose = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == name) return f;
                if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = f;
            }
            return loose;
        }

        static string LastPart(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            int i = p.LastIndexOf('/');
            return i < 0 ? p : p.Substring(i + 1);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// A text file as TextAsset (or as Object); any other type: a blank placeholder of that type
        /// (a GameObject for Object when there is no file). A missing TextAsset is null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException("path");
            Type t = systemTypeInstance ?? typeof(Object);
            string file = FindFile(Root, path);
            string name = LastPart(path);
            if (file != null && (t == typeof(Object) || t == typeof(TextAsset)))
                return Placeholders.FromFile(file, t, name);
            if (file == null && t == typeof(TextAsset)) return null;
            if (t == typeof(Object)) t = typeof(GameObject);
            string key = t.FullName + "|" + path;
            Object o;
            if (s_Placeholders.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
            o = Placeholders.Create(t, name);
            // A view file <path>.prefab lists parts (a path a line) the code counts or looks for; their
            // parents are plain objects that hold the listed parts and no others.
            if (file != null && o is GameObject && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
            {
                var parts = new List<Transform>();
                foreach (string part in File.ReadAllLines(file))
                    if (part.Trim().Length > 0) parts.Add(((GameObject)o).transform.Find(part.Trim()));
                foreach (Transform part in parts) part.parent.gameObject.m_Auto = false;
            }
            if (o != null) s_Placeholders[key] = o;
            return o;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        /// <summary>Loads now; the request reports isDone from the next frame on.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            r.m_Asset = Load(path, type);
            return r;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T)))
            {
                T x = o as T;
                if (x != null) list.Add(x);
            }
            return list.ToArray();
        }

        /// <summary>Every file in the folder at path (or the file itself), as type.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var list = new List<Object>();
            string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string dir = Root;
            foreach (string p in parts)
            {
                string next = Directory.Exists(dir) ? Path.Combine(dir, p) : null;
                dir = next;
                if (dir == null) break;
            }
            if (dir != null && Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                {
                    if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    Object o = Placeholders.FromFile(f, systemTypeInstance, Path.GetFileNameWithoutExtension(f));
                    if (o != null) list.Add(o);
                }
            }
            else
            {
                Object o = Load(path, systemTypeInstance);
                if (o != null && FindFile(Root, path) != null) list.Add(o);
            }
            return list.ToArray();
        }

        /// <summary>Nothing to free; a placeholder is made afresh at its next Load.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (ReferenceEquals(assetToUnload, null)) return;
            string found = null;
            foreach (var kv in s_Placeholders)
                if (ReferenceEquals(kv.Value, assetToUnload)) { found = kv.Key; break; }
            if (found != null) s_Placeholders.Remove(found);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
