/*
 * Recolors a UI graphic's mesh in one of two ways, chosen by isMid. With isMid set, each quad is
 * split by two new midpoint vertices painted with color, so the quad blends from its corner colors
 * toward a band of color across its middle. Otherwise every vertex is lerped from the first
 * vertex's color toward color by its position within the whole mesh's bounds along the chosen
 * direction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorExt : BaseMeshEffect
{
    private enum Direction
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Color of the midpoint band in the split path, and end color of the gradient otherwise.
    /// </summary>
    [SerializeField]
    public Color color=Color.white;
    [SerializeField]
    private Direction mDirection;

    /// <summary>
    /// True selects the quad-splitting path; mDirection only matters when this is false.
    /// </summary>
    [SerializeField]
    private bool isMid = true;

    public override void ModifyMesh(VertexHelper vh)
    {

        if (!IsActive())
        {
            return;
        }

        if (vh.currentVertCount == 0)
        {
            return;
        }

        if (isMid)
        {
            List<UIVertex> original = new List<UIVertex>();
            for (int index = 0; index < vh.currentVertCount; index += 4)
            {
                UIVertex a0 = new UIVertex();
                UIVertex a1 = new UIVertex();
                UIVertex a2 = new UIVertex();
                UIVertex a3 = new UIVertex();
                vh.PopulateUIVertex(ref a0, index + 0);
                vh.PopulateUIVertex(ref a1, index + 1);
                vh.PopulateUIVertex(ref a2, index + 2);
                vh.PopulateUIVertex(ref a3, index + 3);

                // The new vertices sit halfway along edges 1-2 and 0-3, and only they take color,
                // so the corners keep their own colors.
                UIVertex a4 = new UIVertex();
                a4.position = (a1.position + a2.position) / 2;
                a4.uv0 = (a1.uv0 + a2.uv0) / 2;
                a4.color = color;
                a4.normal = a0.normal;
                a4.tangent = a0.tangent;

                UIVertex a5 = new UIVertex();
                a5.position = (a0.position + a3.position) / 2;
                a5.uv0 = (a0.uv0 + a3.uv0) / 2;
                a5.color = color;
                a5.normal = a0.normal;
                a5.tangent = a0.tangent;
                // Each quad becomes six vertices, in the order that the index offsets below
                // assume.
                original.Add(a0);
                original.Add(a1);
                original.Add(a4);
                original.Add(a2);
                original.Add(a3);
                original.Add(a5);
            }

            List<int> triangles = new List<int>();

            // Local triangles (0,1,2) and (0,2,5) fill the half holding corners 0 and 1; (2,3,4)
            // and (2,4,5) fill the other half.
            for (int index = 0; index < original.Count; index += 6)
            {
                triangles.Add(index);
                triangles.Add(index + 1);
                triangles.Add(index + 2);

                triangles.Add(index);
                triangles.Add(index + 2);
                triangles.Add(index + 5);

                triangles.Add(index + 2);
                triangles.Add(index + 3);
                triangles.Add(index + 4);

                triangles.Add(index + 2);
                triangles.Add(index + 4);
                triangles.Add(index + 5);
            }

            vh.Clear();
            vh.AddUIVertexStream(original, triangles);
            return;
        }

        List<UIVertex> stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        if (stream == null || stream.Count == 0)
        {
            return;
        }
        // Despite their names, top and bottom hold the minimum and maximum x, and left and right
        // hold the minimum and maximum y.
        Color cr = stream[0].color;
        float top = stream[0].position.x;
        float bottom = stream[0].position.x;
        float left = stream[0].position.y;
        float right = stream[0].position.y;

        for (int i = 1; i < stream.Count; i++)
        {
            float y = stream[i].position.y;
            if (y > right)
            {
                right = y;
            }
            else if (y < left)
            {
                left = y;
            }

            float x = stream[i].position.x;
            if (x > bottom)
            {
                bottom = x;
            }
            else if (x < top)
            {
                top = x;
            }
        }
        // For y spanning -50 to 50, a vertex at y = 0 gets t = 0.5, which puts it halfway between
        // the first vertex's color and color.
        for (int i = 0; i < stream.Count; i++)
        {
            UIVertex uiVertex = stream[i];
            float tempColor = 0;
            if (mDirection == Direction.Vertical)
            {
                tempColor = (uiVertex.position.y - left) / (right - left);
            }
            else
            {
                 tempColor = (uiVertex.position.x - top) / (bottom - top);
            }
            uiVertex.color = Color.Lerp(cr, color, tempColor);
            stream[i] = uiVertex;
        }
        // Clearing first makes the recolored stream replace the mesh rather than add to it.
        vh.Clear();
        vh.AddUIVertexTriangleStream(stream);
    }
}
