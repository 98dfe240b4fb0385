using System.Runtime.CompilerServices;
using UnityEngine;

public class CalculateBezier
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static LineRenderer JiaoDu(LineRenderer lineRenderer, int LineSize, Vector3 v1, Vector3 v2, Vector3 v3)
	{
		// Vertex count is LineSize + 1 so both ends are included; LineSize 4 gives t = 0, 0.25,
		// 0.5, 0.75, 1.
		lineRenderer.SetVertexCount(LineSize + 1);
		for (int num = 0; num <= LineSize; num++)
		{
			Vector3 position = CalculateCubicBezierPoint((float)num / (float)LineSize, v1, v2, v3);
			lineRenderer.SetPosition(num, position);
		}
		return lineRenderer;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
	{
		float num = 1f - t;
		float num2 = t * t;
		return num * num * p0 + 2f * num * t * p1 + num2 * p2;
	}
}
