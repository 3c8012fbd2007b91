// Stand-in for the Unity engine: asset types (TextAsset, Texture, Texture2D, Sprite, Material,
// AudioClip, RuntimeAnimatorController) and the blank placeholders made for art that is not in the repository.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>A text file read as an asset: text is UTF-8 (BOM removed), bytes the raw content.</summary>
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = new UTF8Encoding(false).GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes;
            this.name = name;
        }

        public string text
        {
            get
            {
                string s = new UTF8Encoding(false).GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public override string ToString() { return text; }
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>A texture with a real pixel array (all clear at first).</summary>
    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Pixels = new Color[m_Width * m_Height];
        }

        /// <summary>
        /// The requested format and mipChain are ignored, and format always reads RGBA32. Unity
        /// keeps the requested format and builds mipmaps when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        public TextureFormat format { get { return TextureFormat.RGBA32; } }

        int Index(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return -1;
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % m_Width) + m_Width) % m_Width;
                y = ((y % m_Height) + m_Height) % m_Height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, m_Width - 1);
                y = Mathf.Clamp(y, 0, m_Height - 1);
            }
            return y * m_Width + x;
        }

        public Color GetPixel(int x, int y)
        {
            int i = Index(x, y);
            return i < 0 ? Color.clear : m_Pixels[i];
        }

        /// <summary>Pixels outside the texture are ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length)
                throw new ArgumentException("SetPixels: array size does not match the texture");
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        /// <summary>
        /// Apply sends nothing anywhere here, because pixels are read straight back from the array;
        /// Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }
    }

    /// <summary>A part of a texture; pivot is in pixels, as in Unity.</summary>
    public class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;

        internal Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.m_PixelsPerUnit = pixelsPerUnit;
            return s;
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>Blank stand-ins for the art the repository does not hold.</summary>
    internal static class Placeholders
    {
        internal const int SpriteSize = 100;

        internal static Sprite BlankSprite(string name)
        {
            Texture2D tex = new Texture2D(SpriteSize, SpriteSize);
            tex.name = name;
            Sprite s = Sprite.Create(tex, new Rect(0f, 0f, SpriteSize, SpriteSize), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        /// <summary>A template GameObject (not in the scene) whose parts are made on first look-up.</summary>
        internal static GameObject Prefab(string name)
        {
            GameObject g = GameObject.CreateRaw(name, typeof(RectTransform));
            g.m_Asset = true;
            g.m_Auto = true;
            EngineLoop.Register(g);
            return g;
        }

        /// <summary>A blank asset of type t, or null if t cannot be made.</summary>
        internal static Object Create(Type t, string name)
        {
            Object o;
            if (t == typeof(GameObject)) return Prefab(name);
            if (t == typeof(Sprite)) return BlankSprite(name);
            if (t == typeof(Texture2D) || t == typeof(Texture))
            {
                // An opaque white square, so code that reads a shape from the art (alpha) finds one.
                Color[] white = new Color[SpriteSize * SpriteSize];
                Array.Fill(white, Color.white);
                Texture2D tex = new Texture2D(SpriteSize, SpriteSize);
                tex.SetPixels(white);
                o = tex;
            }
            else if (t == typeof(AudioClip)) o = new AudioClip();
            else if (t == typeof(Material)) o = new Material();
            else if (t == typeof(TextAsset)) return null;
            else if (typeof(Component).IsAssignableFrom(t))
            {
                if (!GameObject.CanAutoAdd(t)) return null;
                return Prefab(name).GetComponent(t);
            }
            else if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                o = (Object)Activator.CreateInstance(t, true);
            else return null;
            o.name = name;
            return o;
        }

        static readonly HashSet<string> s_TextExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".txt", ".json", ".bytes", ".xml", ".csv", ".lang", ".html", ".htm", ".yaml", ".fnt", ".md"
        };

        static readonly HashSet<string> s_ImageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif"
        };

        /// <summary>The asset a file stands for, as type t (Object: its natural type).</summary>
        internal static Object FromFile(string path, Type t, string name)
        {
            // Only a text asset gets the file's content. Images and prefabs become blank
            // placeholders whatever the file holds, unlike Unity, where an imported image keeps
            // its pixels.
            if (t == null || t == typeof(Object))
            {
                string ext = Path.GetExtension(path);
                if (s_ImageExtensions.Contains(ext)) t = typeof(Texture2D);
                else if (ext.Equals(".prefab", StringComparison.OrdinalIgnoreCase)) t = typeof(GameObject);
                else t = typeof(TextAsset);
            }
            if (t == typeof(TextAsset))
                return new TextAsset(File.ReadAllBytes(path), name);
            return Create(t, name);
        }

        internal static bool IsTextFile(string path)
        {
            return s_TextExtensions.Contains(Path.GetExtension(path));
        }
    }
}
