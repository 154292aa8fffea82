/*
 * A hull reports whether it is empty, builds a Mesh and splits by a local plane into two output
 * hulls.
 */
using UnityEngine;

namespace ShatterToolkit
{
    public interface IHull
    {
        bool IsEmpty { get; }
        Mesh GetMesh();
        void Split(Vector3 localPointOnPlane, Vector3 localPlaneNormal, bool fillCut, UvMapper uvMapper, ColorMapper colorMapper, out IHull resultA, out IHull resultB);
    }
}
