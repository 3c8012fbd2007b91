/*
 * Base for UI mesh effects that rework a vertex list: ModifyMesh moves the mesh into a pooled
 * list, lets ModifyVertices change it, then rebuilds the mesh from the result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class ModifiedShadow : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            var verts = ListPool<UIVertex>.Get();
            vh.GetUIVertexStream(verts);

            ModifyVertices(verts);

            vh.Clear();
            // The pooled list is released only after the mesh has copied its contents back.
            vh.AddUIVertexTriangleStream(verts);
            ListPool<UIVertex>.Release(verts);
        }


        /// <summary>
        /// The default does nothing, so the graphic is rebuilt unchanged and no shadow is added.
        /// </summary>
        public virtual void ModifyVertices(List<UIVertex> verts)
        {
        }
    }
}
