// Stand-in for the Unity engine: Renderer, SpriteRenderer, TextMesh, Collider2D, BoxCollider2D.
// Nothing is drawn; they keep their values. TextMesh's text shows in EngineLoop.DumpScreen.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal bool m_RendererEnabled = true;

        public bool enabled
        {
            get { return m_RendererEnabled; }
            set { m_RendererEnabled = value; }
        }

        /// <summary>
        /// Only the enabled flag and the object's active state count here, while Unity gives true
        /// only while some camera renders the object.
        /// </summary>
        public bool isVisible { get { return m_RendererEnabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }

        public Material material { get; set; }
        /// <summary>
        /// Both properties share one value here, whereas in Unity reading material gives this
        /// renderer its own copy.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>A placeholder object's renderer shows a blank sprite, as the prefab's would show its art.</summary>
        internal override void OnPlaceholderCreated()
        {
            sprite = Placeholders.BlankSprite(name);
        }
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool richText { get; set; } = true;

        internal override string ScreenText
        {
            get
            {
                Renderer r = m_GameObject == null ? null : m_GameObject.FindComponent(typeof(Renderer)) as Renderer;
                return r != null && !r.enabled ? null : text;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        public bool OverlapPoint(Vector2 point)
        {
            // This always returns false here, while Unity tests the point against the collider's
            // shape.
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
}
