/*
 * While the trigger is held and this panel is Lab3D.gmePanelControlDown, projects the VR
 * controller's forward ray onto the plane z = 0.584. It moves the panel so it follows the hit
 * point while keeping the offset captured at grab time, then clamps its anchored position.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

internal partial class FCSYPPanelMove : MonoBehaviour
{
	private Vector3 relativePos;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
		if (!Lab3D.isPanelControlDown || !ShowLine.isTriggerPressed || Lab3D.gmePanelControlDown != gameObject)
		{
			// A zero offset marks the next held frame as the start of a new grab, so a fresh
			// offset is captured then.
			relativePos = Vector3.zero;
			return;
		}
		float angle = Vector3.Angle(ShowLine.VRcontroller_obj.transform.forward, new Vector3(0f, 0f, 0.584f));
		// Distance along the ray to z = 0.584 is the z gap divided by the cosine of the angle to
		// +z; for example, a gap of 0.292 at 60° gives 0.584.
		float distance = (0.584f - ShowLine.VRcontroller_obj.transform.position.z) / Mathf.Cos(angle * Mathf.PI / 180f);
		Vector3 rayHit = ShowLine.VRcontroller_obj.transform.position + distance * ShowLine.VRcontroller_obj.transform.forward;
		// A zero offset means the first frame of this grab, so the panel keeps its spacing from
		// the hit point instead of jumping onto it.
		if (relativePos == Vector3.zero)
		{
			relativePos = Lab3D.gmePanelControlDown.transform.position - rayHit;
		}
		Lab3D.gmePanelControlDown.transform.position = rayHit + relativePos;
		// After the world move, clamp anchored x to [-630, -170] and y to [-215, 215].
		if (transform.GetComponent<RectTransform>().anchoredPosition.x <= -630f)
		{
			transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-630f, transform.GetComponent<RectTransform>().anchoredPosition.y);
		}
		else if (transform.GetComponent<RectTransform>().anchoredPosition.x >= -170f)
		{
			transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-170f, transform.GetComponent<RectTransform>().anchoredPosition.y);
		}
		if (transform.GetComponent<RectTransform>().anchoredPosition.y <= -215f)
		{
			transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(transform.GetComponent<RectTransform>().anchoredPosition.x, -215f);
		}
		else if (transform.GetComponent<RectTransform>().anchoredPosition.y >= 215f)
		{
			transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(transform.GetComponent<RectTransform>().anchoredPosition.x, 215f);
		}
	}
}
