/*
 * Coroutines that glide a GameObject's camera to a target position while blending the shared
 * look-at point held in Lab3D.labScene toward a target look-at. Both overloads sweep along a
 * curved arc when the start and target lie on opposite sides of the target look-at, and move in a
 * straight line otherwise. Lab3D.isMouseCtrlButton is raised during the move, and the end pose is
 * written back to the scene's init fields before EndEvent runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraMainMove
{
	public static IEnumerator Curve_CameraMove(GameObject camera, Vector3 targetPos, Vector3 targetLookAtPos, float duration, Action EndEvent = null)
	{
		float elapsed = 0f;
		Vector3 startPos = camera.transform.position;
		Vector3 startLookAt = Lab3D.labScene.lookAtPositionNow1;
		Vector3 center = (startPos + targetPos) / 2f;
		// A non-positive dot product means the start and target, seen from the target look-at, are
		// at least 90 degrees apart, so a straight path could pass near or through the look-at
		// point.
		float side = Vector3.Dot(startPos - targetLookAtPos, targetPos - targetLookAtPos);
		Vector3 controlPoint;
		if (side <= 0f)
		{
			// The plane runs through start, target and the midpoint dropped to y = 0, so its
			// normal points sideways from the chord.
			Plane plane = new Plane(startPos, new Vector3(center.x, 0f, center.z), targetPos);
			Vector3 normal = plane.normal;
			// Each candidate control point sits half the chord length off the midpoint, one on
			// either side of the plane.
			Vector3 candidate1 = center + Vector3.Distance(targetPos, startPos) / 2f * normal;
			Vector3 candidate2 = center + Vector3.Distance(targetPos, startPos) / 2f * -normal;
			// The candidate farther from the look-at wins, with ties going to candidate1, so the
			// arc bows away from the point being viewed.
			controlPoint = Vector3.SqrMagnitude(targetLookAtPos - candidate1) >= Vector3.SqrMagnitude(targetLookAtPos - candidate2) ? candidate1 : candidate2;
		}
		else
		{
			controlPoint = Vector3.zero;
		}
		Lab3D.isMouseCtrlButton = true;
		while (true)
		{
			elapsed += Time.deltaTime;
			float t = elapsed / duration;
			// This reduces to 2t - t², an ease-out curve: at t = 0.5 progress is 0.75.
			float progress = Mathf.Clamp((2f * t * (1f - t) * new Vector2(0f, 1f) + t * t * new Vector2(1f, 1f)).y, 0f, 1f);
			// Once elapsed reaches duration the loop exits before moving, and the pose is then
			// snapped exactly. With a zero duration this happens on the first pass without
			// yielding.
			if (!(elapsed < duration))
			{
				break;
			}
			if (side <= 0f)
			{
				camera.transform.position = (1f - progress) * (1f - progress) * startPos + 2f * progress * (1f - progress) * controlPoint + progress * progress * targetPos;
			}
			else
			{
				camera.transform.position = Vector3.Lerp(startPos, targetPos, progress);
			}
			Lab3D.labScene.lookAtPositionNow1 = Vector3.Lerp(startLookAt, targetLookAtPos, progress);
			yield return new WaitForEndOfFrame();
		}
		camera.transform.position = targetPos;
		Lab3D.labScene.lookAtPositionNow1 = targetLookAtPos;
		// Storing the end pose as the init values makes it the new base pose in Lab3D.labScene.
		Lab3D.labScene.initCameraPosition1 = targetPos;
		Lab3D.labScene.initLookAtPosition1 = targetLookAtPos;
		Lab3D.isMouseCtrlButton = false;
		if (EndEvent != null)
		{
			EndEvent();
		}
	}

	/// <summary>
	/// Same as the overload above, but the duration comes from the path type.
	/// </summary>
	public static IEnumerator Curve_CameraMove(GameObject camera, Vector3 targetPos, Vector3 targetLookAtPos, Action EndEvent = null)
	{
		float elapsed = 0f;
		Vector3 startPos = camera.transform.position;
		Vector3 startLookAt = Lab3D.labScene.lookAtPositionNow1;
		Vector3 center = (startPos + targetPos) / 2f;
		float side = Vector3.Dot(startPos - targetLookAtPos, targetPos - targetLookAtPos);
		Vector3 controlPoint;
		float duration;
		if (side <= 0f)
		{
			Plane plane = new Plane(startPos, new Vector3(center.x, 0f, center.z), targetPos);
			Vector3 normal = plane.normal;
			Vector3 candidate1 = center + Vector3.Distance(targetPos, startPos) / 2f * normal;
			Vector3 candidate2 = center + Vector3.Distance(targetPos, startPos) / 2f * -normal;
			controlPoint = Vector3.SqrMagnitude(targetLookAtPos - candidate1) >= Vector3.SqrMagnitude(targetLookAtPos - candidate2) ? candidate1 : candidate2;
			duration = 2f;
		}
		else
		{
			controlPoint = Vector3.zero;
			// Straight moves take their distance in seconds, clamped to 1–2. For example, 0.4
			// gives 1, 1.5 gives 1.5 and 5 gives 2.
			duration = Mathf.Clamp(Vector3.Distance(targetPos, startPos), 1f, 2f);
		}
		Lab3D.isMouseCtrlButton = true;
		while (true)
		{
			elapsed += Time.deltaTime;
			float t = elapsed / duration;
			float progress = Mathf.Clamp((2f * t * (1f - t) * new Vector2(0f, 1f) + t * t * new Vector2(1f, 1f)).y, 0f, 1f);
			if (!(elapsed < duration))
			{
				break;
			}
			if (side <= 0f)
			{
				camera.transform.position = (1f - progress) * (1f - progress) * startPos + 2f * progress * (1f - progress) * controlPoint + progress * progress * targetPos;
			}
			else
			{
				camera.transform.position = Vector3.Lerp(startPos, targetPos, progress);
			}
			Lab3D.labScene.lookAtPositionNow1 = Vector3.Lerp(startLookAt, targetLookAtPos, progress);
			yield return new WaitForEndOfFrame();
		}
		camera.transform.position = targetPos;
		Lab3D.labScene.lookAtPositionNow1 = targetLookAtPos;
		Lab3D.labScene.initCameraPosition1 = targetPos;
		Lab3D.labScene.initLookAtPosition1 = targetLookAtPos;
		Lab3D.isMouseCtrlButton = false;
		if (EndEvent != null)
		{
			EndEvent();
		}
	}
}
