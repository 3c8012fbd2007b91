// Stand-in for the Unity engine (UnityEngine.UI): a shadow copied to the four diagonal offsets,
// which outlines the graphic.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            int count = verts.Count;
            float dx = effectDistance.x;
            float dy = effectDistance.y;
            // Each pass turns the newest block of originals into shadows and appends the originals again.
            ApplyShadow(verts, effectColor, 0, count, dx, dy);
            ApplyShadow(verts, effectColor, count, count * 2, dx, -dy);
            ApplyShadow(verts, effectColor, count * 2, count * 3, -dx, dy);
            ApplyShadow(verts, effectColor, count * 3, count * 4, -dx, -dy);

            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
