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
    MeshFilter component = base.GetComponent<MeshFilter>();
    Mesh mesh = new Mesh();
    int num = 1 + splitnum;
    Vector3[] array = new Vector3[num];
    array[0] = Vector3.zero;
    float num2 = 360f;
    // Step angle in radians; for splitnum 4 this is 2π/4 ≈ 1.5708.
    float num3 = 0.017453292f * num2 / (float)splitnum;
    float num4 = 0f;
    for (int i = 1; i < num; i++)
        {
        float num5 = Mathf.Cos(num4);
        float num6 = Mathf.Sin(num4);
        array[i] = new Vector3(num5 * radiu, 0f, num6 * radiu);
        // Angle decreases, so rim points run clockwise seen from above and the triangles face up.
        num4 -= num3;
    }
    int[] array2 = new int[splitnum * 3];
    // The last triangle closes the fan from the final rim vertex back to vertex 1.
    array2[array2.Length - 3] = 0;
    array2[array2.Length - 2] = num - 1;
    array2[array2.Length - 1] = 1;
    // Triangle k uses centre 0 and rim vertices k+1, k+2; splitnum must be at least 1.
    for (int j = 0; j < array2.Length - 3; j += 3)
        {
        array2[j] = 0;
        array2[j + 1] = j / 3 + 1;
        array2[j + 2] = j / 3 + 2;
    }
    mesh.Clear();
    mesh.vertices = array;
    mesh.triangles = array2;
    component.mesh = mesh;
}
}
