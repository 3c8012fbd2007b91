// Stand-in for the Unity engine (UnityEngine.UI): a mesh effect that draws an offset, tinted copy
// of the graphic behind it.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Shadow : BaseMeshEffect
    {
        private const float kMaxEffectDistance = 600f;

        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        // Each axis is kept within +-600.
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                value.x = Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance);
                value.y = Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance);
                if (m_EffectDistance.x == value.x && m_EffectDistance.y == value.y)
                    return;
                m_EffectDistance = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        // When on, each shadow vertex takes effectColor's alpha times the alpha of the vertex it copies.
        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        // For the block verts[start, end): a copy of each vertex is appended to the list, and the
        // vertex in the block becomes its shadow (moved by x, y and tinted). So the block now holds
        // the shadow, drawn first, and the originals follow at the end of the list.
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int needed = verts.Count + end - start;
            if (verts.Capacity < needed)
                verts.Capacity = needed;

            for (int i = start; i < end; i++)
            {
                UIVertex original = verts[i];
                verts.Add(original);

                UIVertex shadow = original;
                Vector3 p = shadow.position;
                p.x += x;
                p.y += y;
                shadow.position = p;

                Color32 c = color;
                if (m_UseGraphicAlpha)
                    c.a = (byte)(c.a * original.color.a / 255);
                shadow.color = c;
                verts[i] = shadow;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
