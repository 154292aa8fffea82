/*
 * Builds one camera-facing ribbon mesh each frame from several chains of transforms, turning every
 * consecutive pair of transforms in a chain into a quad width units wide. Start sizes fixed
 * vertex, triangle and UV buffers for maxSegments quads. Update calls GenerateMesh, which writes
 * quads back to back across all chains and then hands the buffers to the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineRendererMulti : MonoBehaviour
{
    public List<TransformsLineRenderer> lineRenderers;
    public float width;
    public int maxSegments;

    private Mesh mesh;
    private Vector3[] vertices;
    private int[] triangles;
    private Vector2[] uvs;

    static Vector2[] QUAD_UVS = new Vector2[]
    {
        new Vector2(0, 1),
        new Vector2(1, 1),
        new Vector2(0, 0),
        new Vector2(1, 0),
    };

    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        if(mesh == null)
        {
            mesh = new Mesh();
        }
        // Each segment takes 4 vertices and 6 triangle indices, so 10 maxSegments gives 40
        // vertices and 60 indices.
        vertices = new Vector3[maxSegments * 4];
        triangles = new int[maxSegments * 6];
        uvs = new Vector2[vertices.Length];
    }

    void Update()
    {
        GenerateMesh();
    }

    void GenerateMesh()
    {
        mesh.Clear(false);
        // Slots past the last segment stay at index 0, so their triangles are degenerate and draw
        // nothing.
        System.Array.Clear(triangles, 0, triangles.Length); // wipe triangles array

        int vertexArrayIndex = 0;
        int triangleArrayIndex = 0;

        // Corners are computed in world space and then converted into this object's local space,
        // where mesh vertices live.
        Matrix4x4 worldToLocal = transform.worldToLocalMatrix;
        Vector3 cameraPos = Camera.main.transform.position;

        for(int i = 0; i < lineRenderers.Count; i++)
        {
            List<Transform> trans = lineRenderers[i].gameObjects;

            for(int j = 0; j < trans.Count - 1; j++)
            {
                Vector3 position1 = trans[j].position;
                Vector3 position2 = trans[j+1].position;

                Vector3 forward = position1 - position2;
                Vector3 toCamera = cameraPos - position1;

                // This is perpendicular to both the segment and the view line, so the quad faces
                // the camera. It is zero if the segment points straight at the camera.
                Vector3 right = Vector3.Cross(forward, toCamera).normalized;


                // With width 2, each corner sits 1 unit to either side of its endpoint.
                vertices[vertexArrayIndex] = worldToLocal.MultiplyPoint(position1 + right * (width * 0.5f));
                vertices[vertexArrayIndex + 1] = worldToLocal.MultiplyPoint(position2 + right * (width * 0.5f));
                vertices[vertexArrayIndex + 2] = worldToLocal.MultiplyPoint(position1 + -right * (width * 0.5f));
                vertices[vertexArrayIndex + 3] = worldToLocal.MultiplyPoint(position2 + -right * (width * 0.5f));

                triangles[triangleArrayIndex] = vertexArrayIndex; // tr
                triangles[triangleArrayIndex + 1] = vertexArrayIndex + 3; // tl
                triangles[triangleArrayIndex + 2] = vertexArrayIndex + 1; // br
                triangles[triangleArrayIndex + 3] = vertexArrayIndex + 2; //bl

                triangles[triangleArrayIndex + 4] = vertexArrayIndex + 3; // tl
                triangles[triangleArrayIndex + 5] = vertexArrayIndex; // tr

                uvs[vertexArrayIndex] = QUAD_UVS[0];
                uvs[vertexArrayIndex + 1] = QUAD_UVS[1];
                uvs[vertexArrayIndex + 2] = QUAD_UVS[2];
                uvs[vertexArrayIndex + 3] = QUAD_UVS[3];

                vertexArrayIndex += 4;
                triangleArrayIndex += 6;

            }
        }

        mesh.MarkDynamic();
        // Vertices are set before triangles because the mesh checks triangle indices against the
        // current vertex count.
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }
}
