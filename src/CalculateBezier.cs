/*
 * Fills a LineRenderer with LineSize + 1 evenly spaced points on the quadratic Bezier curve set by
 * control points v1, v2 and v3, then returns that same renderer.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class CalculateBezier
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static LineRenderer JiaoDu(LineRenderer lineRenderer, int LineSize, Vector3 v1, Vector3 v2, Vector3 v3)
	{
		lineRenderer.SetVertexCount(LineSize + 1);
		for (int i = 0; i <= LineSize; i++)
		{
			Vector3 position = CalculateCubicBezierPoint((float)i / (float)LineSize, v1, v2, v3);
			lineRenderer.SetPosition(i, position);
		}
		return lineRenderer;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
	{
		float oneMinusT = 1f - t;
		float tSquared = t * t;
		// Quadratic Bernstein weights (1-t)², 2(1-t)t and t²; at t = 0.5 they are 0.25, 0.5 and
		// 0.25.
		return oneMinusT * oneMinusT * p0 + 2f * oneMinusT * t * p1 + tSquared * p2;
	}
}
