/*
 * Builds a flat disc mesh at start as a triangle fan and assigns it to this object's MeshFilter.
 * The disc has one centre vertex at the origin and split rim vertices of radius r in the XZ plane.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

public class CreatMeshCire : MonoBehaviour
{
public float r;

public int split;

[MethodImpl(MethodImplOptions.NoInlining)]
private void Start()
{
    this.Creatmesh(this.r, this.split);
}

[MethodImpl(MethodImplOptions.NoInlining)]
private void Creatmesh(float radiu, int splitnum)
{
    MeshFilter meshFilter = base.GetComponent<MeshFilter>();
    Mesh mesh = new Mesh();
    int vertexCount = 1 + splitnum;
    Vector3[] vertices = new Vector3[vertexCount];
    vertices[0] = Vector3.zero;
    float fullTurnDegrees = 360f;
    // Angle between neighbouring rim vertices in radians. For split 4 it is π/2, so the rim sits
    // at 0, -π/2, -π and -3π/2.
    float stepAngle = Mathf.Deg2Rad * fullTurnDegrees / (float)splitnum;
    float angle = 0f;
    for (int i = 1; i < vertexCount; i++)
        {
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);
        vertices[i] = new Vector3(cos * radiu, 0f, sin * radiu);
        angle -= stepAngle;
    }
    int[] triangles = new int[splitnum * 3];
    // The last triangle closes the fan from the final rim vertex back to vertex 1, and the loop
    // fills the rest. For split 4 the triangles are (0,1,2), (0,2,3), (0,3,4) and (0,4,1).
    triangles[triangles.Length - 3] = 0;
    triangles[triangles.Length - 2] = vertexCount - 1;
    triangles[triangles.Length - 1] = 1;
    for (int j = 0; j < triangles.Length - 3; j += 3)
        {
        triangles[j] = 0;
        triangles[j + 1] = j / 3 + 1;
        triangles[j + 2] = j / 3 + 2;
    }
    mesh.Clear();
    mesh.vertices = vertices;
    mesh.triangles = triangles;
    meshFilter.mesh = mesh;
}
}
