/*
 * Draws an outline by repeating the graphic's vertices at sample points on concentric ellipses
 * sized by effectDistance. The setters clamp the three ring settings and mark the vertices dirty.
 * ModifyVertices then walks ring by ring, calling the inherited ApplyShadow once per point with
 * the effect color and that point's offset.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CircleOutline : ModifiedShadow
{
    [SerializeField]
    private int m_circleCount = 2;

    [SerializeField]
    private int m_firstSample = 4;

    [SerializeField]
    private int m_sampleIncrement = 2;

    public int circleCount
    {
        get { return m_circleCount; }
        set
        {
            m_circleCount = Mathf.Max(value, 1);

            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public int firstSample
    {
        get { return m_firstSample; }
        set
        {
            m_firstSample = Mathf.Max(value, 2);

            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public int sampleIncrement
    {
        get { return m_sampleIncrement; }
        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);

            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // The points over all rings form an arithmetic series: the defaults give 2 rings with 4
        // and 6 points, so (8+2)*2/2 = 10.
        int sampleCount = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
        int count = verts.Count * (sampleCount + 1);

        if (verts.Capacity < count)
        {
            verts.Capacity = count;
        }

        int orignalCount = verts.Count;
        int start = 0;
        int sample = m_firstSample;
        // Ring i lies at i/circleCount of effectDistance, so the last ring reaches the full
        // distance.
        float radiusX = effectDistance.x / circleCount;
        float radiusY = effectDistance.y / circleCount;

        for (int i = 1; i <= m_circleCount; i++)
        {
            float x = radiusX * i;
            float y = radiusY * i;

            float cast = 2 * Mathf.PI / sample;
            // Odd rings start half a step further round. For example, 4 points give a step of π/2
            // and a start of π/4, which staggers the points of neighbouring rings.
            float initial = ((i % 2) * cast * 0.5f);

            for (int j = 0; j < sample; j++)
            {
                // Each call gets the next block of orignalCount vertices, so block k belongs to
                // sample point k.
                int end = start + orignalCount;
                ApplyShadow(verts, effectColor, start, end, x * Mathf.Cos(initial), y * Mathf.Sin(initial));
                start = end;

                initial += cast;
            }

            sample += m_sampleIncrement;
        }
    }
}
