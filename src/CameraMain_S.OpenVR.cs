/*
 * Coroutines that switch the app into VR: one loads an XR device by name, enables XR a frame
 * later, spawns a head-and-hands rig and hands its eye object to ShowLine, then resets LED display
 * and mouse state. The other runs a callback after a delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.XR;

public partial class CameraMain_S : MonoBehaviour
{
	private delegate void Fun();

	private struct RECT
	{
		public int left;

		public int top;

		public int right;

		public int bottom;
	}

	/// <summary>
	/// Waits the given number of seconds, then calls the callback only if it is not null.
	/// </summary>
	private IEnumerator OpenVR(float time, Fun function)
	{
		yield return new WaitForSeconds(time);
		if (function != null)
		{
			function();
		}
	}

	/// <summary>
	/// Switches to the named VR SDK: the XR start below.
	/// </summary>
	private IEnumerator ChangeVRSDK(string name) => OpenVR(name);

	private IEnumerator OpenVR(string name)
	{
		XRSettings.LoadDeviceByName(name);
		// Waits one frame because Unity loads the named device at the end of the frame, so
		// enabling XR must come after that.
		yield return null;
		XRSettings.enabled = true;
		// Checks only the rig's direct children. If none is named Center_Eye, ShowLine.VR_Head
		// keeps its old value.
		foreach (Transform item in ((GameObject)Object.Instantiate(Resources.Load("LMC/LMC_hand/LMC_Head_hand"), new Vector3(0f, -0.8587947f, -0.3f), Quaternion.identity)).transform)
		{
			if (item.name == "Center_Eye")
			{
				ShowLine.VR_Head = item.gameObject;
			}
		}
		ChangeLEDShow("2DLEDStart");
		Lab3D.mouseState = CameraMover.MouseState.None;
		isFirstMouseDown = false;
	}
}
