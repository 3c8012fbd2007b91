// Stand-in for the Unity engine (UnityEngine.UI): a graphic showing a string. Its size is measured
// with the stand-in's TextGenerator metrics; nothing draws it.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        protected string m_Text = string.Empty;

        private int m_FontSize = 14;
        private float m_LineSpacing = 1f;
        private bool m_RichText = true;
        private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        private TextGenerator m_TextCache;
        private TextGenerator m_TextCacheForLayout;

        // null reads back as "".
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v)
                    return;
                m_Text = v;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        // What the screen shows of this component (the stand-in's screen print).
        internal override string ScreenText
        {
            get { return m_Text; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                    return;
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set
            {
                m_LineSpacing = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set
            {
                m_RichText = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set
            {
                m_HorizontalOverflow = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set
            {
                m_VerticalOverflow = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextGenerator cachedTextGenerator
        {
            get
            {
                if (m_TextCache == null)
                    m_TextCache = new TextGenerator();
                return m_TextCache;
            }
        }

        public TextGenerator cachedTextGeneratorForLayout
        {
            get
            {
                if (m_TextCacheForLayout == null)
                    m_TextCacheForLayout = new TextGenerator();
                return m_TextCacheForLayout;
            }
        }

        // Text pixels per UI unit: the canvas's scale (1 without a canvas).
        public float pixelsPerUnit
        {
            // Unity's Text uses the canvas scale only when it has no font or a dynamic one. With a
            // fixed-size font it uses the font's size over fontSize. This stub has no font, so it
            // always takes the canvas scale.
            get
            {
                Canvas c = canvas;
                return c != null && c.scaleFactor > 0f ? c.scaleFactor : 1f;
            }
        }

        // The settings for laying the text out within extents (0 = unlimited).
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // Unity's Text also fills in the font, alignment, font style and best-fit settings
            // from its font data. This stub leaves those at their defaults.
            TextGenerationSettings settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            settings.color = color;
            settings.fontSize = m_FontSize;
            settings.lineSpacing = m_LineSpacing;
            settings.richText = m_RichText;
            settings.scaleFactor = pixelsPerUnit;
            settings.horizontalOverflow = m_HorizontalOverflow;
            settings.verticalOverflow = m_VerticalOverflow;
            settings.pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f);
            return settings;
        }

        // Width of the text on one line per '\n'.
        public virtual float preferredWidth
        {
            get
            {
                TextGenerationSettings settings = GetGenerationSettings(Vector2.zero);
                return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, settings) / pixelsPerUnit;
            }
        }

        // Height of the text wrapped at the rect's current width.
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                TextGenerationSettings settings = GetGenerationSettings(new Vector2(width, 0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
            }
        }
    }
}
