// Stand-in for the Unity engine (UnityEngine.UI): a graphic showing a sprite, optionally only a
// filled part of it (fillAmount).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        private Sprite m_Sprite;
        private Sprite m_OverrideSprite;
        private Type m_Type = Type.Simple;
        private bool m_PreserveAspect;
        private bool m_FillCenter = true;
        private FillMethod m_FillMethod = FillMethod.Radial360;
        private float m_FillAmount = 1f;
        private bool m_FillClockwise = true;
        private int m_FillOrigin;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                    return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        // The sprite shown: the override when one is set, else sprite.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set
            {
                if (m_OverrideSprite == value)
                    return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                    return;
                m_Type = value;
                SetVerticesDirty();
            }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; SetVerticesDirty(); }
        }

        public bool fillCenter
        {
            get { return m_FillCenter; }
            set { m_FillCenter = value; SetVerticesDirty(); }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set
            {
                if (m_FillMethod == value)
                    return;
                m_FillMethod = value;
                m_FillOrigin = 0;
                SetVerticesDirty();
            }
        }

        // The filled part, kept within 0..1.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount == v)
                    return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { m_FillClockwise = value; SetVerticesDirty(); }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { m_FillOrigin = value; SetVerticesDirty(); }
        }

        public override Texture mainTexture
        {
            // Without a sprite this getter gives null, unlike Unity's Image, which falls back to
            // the material's main texture or else a plain white texture.
            get
            {
                Sprite s = overrideSprite;
                return s != null ? s.texture : null;
            }
        }

        // Sprite pixels per UI unit: the sprite's pixels per unit over the canvas's reference (100).
        public float pixelsPerUnit
        {
            get
            {
                Sprite s = overrideSprite;
                if (s == null)
                    return 1f;
                Canvas c = canvas;
                float reference = c != null && c.referencePixelsPerUnit > 0f ? c.referencePixelsPerUnit : 100f;
                return s.pixelsPerUnit / reference;
            }
        }

        // Sizes the rect to the sprite's own size, anchors drawn together so sizeDelta is the size.
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s == null)
                return;
            RectTransform rt = rectTransform;
            if (rt == null)
                return;
            float ppu = pixelsPerUnit;
            if (ppu <= 0f)
                ppu = 1f;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(s.rect.width / ppu, s.rect.height / ppu);
            SetAllDirty();
        }
    }
}
