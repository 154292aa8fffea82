/*
 * Fills geometry and returns new edges, triangles and triangle edges as int arrays.
 */
using UnityEngine;

namespace ShatterToolkit
{
    public interface ITriangulator
    {
        void Fill(out int[] newEdges, out int[] newTriangles, out int[] newTriangleEdges);
    }
}
