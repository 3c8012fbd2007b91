/*
 * Outlines a UI graphic by adding eight offset, tinted copies of its vertices, one for each
 * neighbouring direction at effectDistance, drawn beneath the original.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Outline8 : ModifiedShadow
    {
        public override void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            int startIndex = 0;
            // The eight copies plus the original make nine times the starting count, e.g. 6
            // vertices → 54, so capacity is reserved once up front.
            int end = verts.Count * 9;
            if (verts.Capacity < end)
                verts.Capacity = end;

            var neededSpace = verts.Count;
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    if (x == 0 && y == 0)
                        continue;

                    // Each ApplyShadow call turns the block [startIndex, start) into an offset
                    // copy and appends the untouched vertices after it, so the next pass works on
                    // the block that follows.
                    var start = startIndex + neededSpace;
                    ApplyShadow(verts, effectColor, startIndex, start, effectDistance.x * x, effectDistance.y * y);
                    startIndex = start;
                }
            }
        }
    }
}
