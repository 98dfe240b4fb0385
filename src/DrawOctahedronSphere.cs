using System.Collections.Generic;
using UnityEngine;

//钠块变成小球：startChange 后每 changeOneTime 秒把网格细分一级，从八面体逐步变成球体
public class DrawOctahedronSphere : MonoBehaviour
{
    public int subdivisions = 0;
    public int maxSubdivisions = 4;
    public float radius = 0.5f;
    public bool startChange = false;
    public float changeOneTime = 0.5f;
    float timer;

    void Update()
    {
        if (!startChange || subdivisions >= maxSubdivisions)
            return;
        timer += Time.deltaTime;
        if (timer < changeOneTime)
            return;
        timer = 0;
        subdivisions++;
        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf != null)
            mf.mesh = Create(subdivisions, radius);
    }

    //八面体的每个三角形细分 level 次，顶点投到半径为 r 的球面上
    public static Mesh Create(int level, float r)
    {
        Vector3[] o = { Vector3.up, Vector3.right, Vector3.forward, Vector3.left, Vector3.back, Vector3.down };
        var tris = new List<Vector3[]>();
        for (int i = 0; i < 4; i++)
        {
            tris.Add(new[] { o[0], o[1 + (i + 1) % 4], o[1 + i] });
            tris.Add(new[] { o[5], o[1 + i], o[1 + (i + 1) % 4] });
        }
        for (int l = 0; l < level; l++)
        {
            var next = new List<Vector3[]>();
            foreach (var t in tris)
            {
                Vector3 ab = ((t[0] + t[1]) / 2).normalized, bc = ((t[1] + t[2]) / 2).normalized, ca = ((t[2] + t[0]) / 2).normalized;
                next.Add(new[] { t[0], ab, ca }); next.Add(new[] { ab, t[1], bc }); next.Add(new[] { ca, bc, t[2] }); next.Add(new[] { ab, bc, ca });
            }
            tris = next;
        }
        var v = new Vector3[tris.Count * 3];
        var idx = new int[v.Length];
        for (int i = 0; i < v.Length; i++) { v[i] = tris[i / 3][i % 3] * r; idx[i] = i; }
        var mesh = new Mesh();
        mesh.vertices = v;
        mesh.triangles = idx;
        mesh.RecalculateNormals();
        return mesh;
    }
}
