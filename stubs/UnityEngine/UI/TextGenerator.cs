// Stand-in for the Unity engine (namespace UnityEngine, as in Unity): lays text out. There are no
// fonts here, so the metrics are simple and fixed: a full-width character (CJK, full-width forms)
// is fontSize wide, any other character half that, a line is fontSize * lineSpacing high, and rich
// text tags take no room. Lines break at '\n' and, when wrapping within a width, before the
// character that would overflow it.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public class TextGenerator
    {
        private readonly List<float> m_LineWidths = new List<float>();

        public TextGenerator()
        {
        }

        // The lines of the last text laid out.
        public int lineCount
        {
            get { return m_LineWidths.Count; }
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            Layout(str, settings, false);
            float widest = 0f;
            foreach (float w in m_LineWidths)
                widest = Mathf.Max(widest, w);
            return widest * Scale(settings);
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            Layout(str, settings, settings.horizontalOverflow == HorizontalWrapMode.Wrap);
            float spacing = settings.lineSpacing == 0f ? 1f : settings.lineSpacing;
            return m_LineWidths.Count * settings.fontSize * spacing * Scale(settings);
        }

        private static float Scale(TextGenerationSettings settings)
        {
            return settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
        }

        // Fills m_LineWidths with the width of each line; an empty text has no lines.
        private void Layout(string str, TextGenerationSettings settings, bool wrap)
        {
            m_LineWidths.Clear();
            if (string.IsNullOrEmpty(str))
                return;
            string plain = settings.richText ? StripTags(str) : str;
            float limit = wrap ? settings.generationExtents.x : 0f;
            float width = 0f;
            foreach (char c in plain)
            {
                if (c == '\r')
                    continue;
                if (c == '\n')
                {
                    m_LineWidths.Add(width);
                    width = 0f;
                    continue;
                }
                float cw = CharWidth(c, settings.fontSize);
                if (limit > 0f && width > 0f && width + cw > limit)
                {
                    m_LineWidths.Add(width);
                    width = 0f;
                }
                width += cw;
            }
            m_LineWidths.Add(width);
        }

        private static float CharWidth(char c, int fontSize)
        {
            bool full = (c >= 0x1100 && c <= 0x11FF) || (c >= 0x2E80 && c <= 0xA4CF)
                || (c >= 0xAC00 && c <= 0xD7A3) || (c >= 0xF900 && c <= 0xFAFF)
                || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60)
                || (c >= 0xFFE0 && c <= 0xFFE6);
            return full ? fontSize : fontSize * 0.5f;
        }

        // Drops the rich text tags the UI knows (<b>, <i>, <size=..>, <color=..>, <material=..>,
        // <quad ..>, and their closing forms); any other '<' is text.
        private static string StripTags(string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);
            int i = 0;
            while (i < str.Length)
            {
                if (str[i] == '<')
                {
                    int close = str.IndexOf('>', i + 1);
                    if (close > i && IsTag(str.Substring(i + 1, close - i - 1)))
                    {
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(str[i]);
                i++;
            }
            return sb.ToString();
        }

        private static bool IsTag(string inner)
        {
            string name = inner.StartsWith("/") ? inner.Substring(1) : inner;
            int end = name.IndexOfAny(new[] { '=', ' ' });
            if (end >= 0)
                name = name.Substring(0, end);
            switch (name)
            {
                case "b":
                case "i":
                case "size":
                case "color":
                case "material":
                case "quad":
                    return true;
                default:
                    return false;
            }
        }
    }
}
