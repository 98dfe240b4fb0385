/*
 * Turns a mesh into a sphere step by step. Once startChange is set, Update adds up frame time, and
 * every changeOneTime seconds it raises subdivisions by one and swaps the MeshFilter's mesh for
 * the result of Create; it stops at maxSubdivisions. Create starts from an octahedron and splits
 * every triangle into four at each level, and Mid shares each edge's midpoint between the
 * triangles on that edge.
 */
using System.Collections.Generic;
using UnityEngine;

// 八面体细分球：startChange 后每 changeOneTime 秒细分一级，网格由方块渐变成球（钠块熔成小球）
public class DrawOctahedronSphere : MonoBehaviour
{
	public int subdivisions = 0;
	public int maxSubdivisions = 5;
	public float radius = 1f;
	public float changeOneTime = 0.2f;
	public bool startChange;
	float timer;

	void Update()
	{
		if (!startChange || subdivisions >= maxSubdivisions) return;
		timer += Time.deltaTime;
		if (timer < changeOneTime) return;
		timer = 0f;
		subdivisions++;
		MeshFilter mf = GetComponent<MeshFilter>();
		// Without a MeshFilter no mesh is set, but the level still rises.
		if (mf != null) mf.mesh = Create(subdivisions, radius);
	}

	//以单位八面体为起点，每级把每个三角形分成四个，新顶点投到球面上
	public static Mesh Create(int level, float r)
	{
		List<Vector3> v = new List<Vector3> { Vector3.up, Vector3.right, Vector3.forward, Vector3.left, Vector3.back, Vector3.down };
		List<int> t = new List<int> { 0, 2, 1, 0, 3, 2, 0, 4, 3, 0, 1, 4, 5, 1, 2, 5, 2, 3, 5, 3, 4, 5, 4, 1 };
		for (int l = 0; l < level; l++)
		{
			Dictionary<long, int> mid = new Dictionary<long, int>();
			List<int> nt = new List<int>();
			for (int i = 0; i < t.Count; i += 3)
			{
				int a = t[i], b = t[i + 1], c = t[i + 2];
				int ab = Mid(v, mid, a, b), bc = Mid(v, mid, b, c), ca = Mid(v, mid, c, a);
				nt.AddRange(new[] { a, ab, ca, ab, b, bc, ca, bc, c, ab, bc, ca });
			}
			t = nt;
		}
		Mesh mesh = new Mesh();
		Vector3[] vs = new Vector3[v.Count];
		for (int i = 0; i < vs.Length; i++) vs[i] = v[i] * r;
		mesh.vertices = vs;
		mesh.triangles = t.ToArray();
		mesh.RecalculateNormals();
		return mesh;
	}

	static int Mid(List<Vector3> v, Dictionary<long, int> mid, int a, int b)
	{
		// Orders the pair so edges a-b and b-a share one midpoint; for example, level 1 gives
		// 6+12=18 vertices and 32 triangles.
		long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
		int i;
		if (mid.TryGetValue(key, out i)) return i;
		v.Add(((v[a] + v[b]) * 0.5f).normalized);
		mid[key] = v.Count - 1;
		return v.Count - 1;
	}
}
