/*
 * Drags lab objects with the mouse and handles the clicks from the camera's buttons and panels.
 * MoveGameObjectByMouse tries three drag modes in order: the first translate control in
 * Lab3D.tranCtrls bound to the object, then the object's first link of type XML_KV, then a free
 * screen-to-world translation. It reads and updates drag state shared with the rest of the class:
 * isFirstMove, RayCastPoint, RayCastPointToPosition, oldPositionUsedByMove and the TCControlPlane
 * object. ClearAll empties Lab3D's object lists and destroys players, while the other handlers set
 * Lab3D flags, spawn prefabs or toggle the bottom panel's lock.
 */
using DG.Tweening;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

// CameraMain_S
// Task: Provide camera main script functionality that was hookup to Camera Main Component in the platform, such as Move GameObject by Mouse
// Note: It is supposed to add reference to this script in Camera Main Component in platform, such as reference to Buttons and Panels.
public partial class CameraMain_S : MonoBehaviour
{
    private const string PanelBottomLockName = "PanelBottomLock";

    // Moves the dragged object with the mouse: through its translate control if it has one,
    // otherwise along a linked object, otherwise freely in world space.
    [MethodImpl(MethodImplOptions.NoInlining)]
	private void MoveGameObjectByMouse(GameObject tmpGmeObj, float oldMouseX, float oldMouseY, float newMouseX, float newMouseY)
	{
	Vector3 pos;
	Vector3 newPos;
	bool handled = false;
	// labObject can be null here; it is only dereferenced inside the null-guarded linked-object
	// branch.
	LabObject labObject = Lab3D.FindLabObjectByName(tmpGmeObj.name);
	// Only the first control whose gameObject is the dragged object is used, because the loop
	// breaks after handling it.
	foreach (Lab3D.TranslateControl translateControl in Lab3D.tranCtrls)
	{
		if (translateControl.gameObject != tmpGmeObj)
		{
			continue;
		}
		// Type 0 projects both mouse positions at the object's current distance from this camera
		// object, so their difference is the drag measured in world units on a plane at the
		// object's depth.
		if (translateControl.type == 0)
		{
			pos = Camera.main.ScreenToWorldPoint(new Vector3(oldMouseX, oldMouseY, Vector3.Distance(base.transform.position, tmpGmeObj.transform.position)));
			newPos = Camera.main.ScreenToWorldPoint(new Vector3(newMouseX, newMouseY, Vector3.Distance(base.transform.position, tmpGmeObj.transform.position)));
			tmpGmeObj.transform.Translate(newPos - pos, Space.World);
		}
		else
		{
			// Other types place the control plane in the parent's space at the control's local
			// position and rotation, so raycasts against it keep the object on that plane.
			TCControlPlane.transform.SetParent(tmpGmeObj.transform.parent);
			TCControlPlane.transform.localRotation = Quaternion.identity;
			TCControlPlane.transform.localPosition = translateControl.position;
			TCControlPlane.transform.Rotate(translateControl.rotate);
			// On the first move of a non-local control, the object is dropped onto the plane along
			// the plane's local up axis. The hit-to-object offset is reduced by the same shift, so
			// hit minus offset lands on the projected position.
			if (isFirstMove && !translateControl.isLocal)
			{
				Vector3 positionBefore = tmpGmeObj.transform.position;
				tmpGmeObj.transform.position = Math3D.GetFootOfPlane3D(tmpGmeObj.transform.position, TCControlPlane.transform.TransformDirection(0f, 1f, 0f), TCControlPlane.transform.position);
				RayCastPointToPosition -= tmpGmeObj.transform.position - positionBefore;
			}
			// The plane is moved to the stored ray point so the cursor ray crosses it there. If
			// nothing on the physics-simulation layer is hit within 100 units, the position stays
			// unchanged.
			TCControlPlane.transform.position = RayCastPoint;
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
			int layerMask = 1 << LayerMask.NameToLayer(XmlConst.PHYSICS_SIMULATION);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, 100f, layerMask))
			{
				tmpGmeObj.transform.position = hitInfo.point - RayCastPointToPosition;
			}
			// Each local axis is clamped on its own. For example, local x 0.3 with min.x -0.1 and
			// max.x 0.2 becomes 0.2. If a min exceeds its max, the max wins because it is checked
			// second.
			if (translateControl.type == 1 && translateControl.isCheckMinMax)
			{
				float x = tmpGmeObj.transform.localPosition.x;
				float y = tmpGmeObj.transform.localPosition.y;
				float z = tmpGmeObj.transform.localPosition.z;
				if (x < translateControl.min.x)
				{
					x = translateControl.min.x;
				}
				if (x > translateControl.max.x)
				{
					x = translateControl.max.x;
				}
				if (y < translateControl.min.y)
				{
					y = translateControl.min.y;
				}
				if (y > translateControl.max.y)
				{
					y = translateControl.max.y;
				}
				if (z < translateControl.min.z)
				{
					z = translateControl.min.z;
				}
				if (z > translateControl.max.z)
				{
					z = translateControl.max.z;
				}
				tmpGmeObj.transform.localPosition = new Vector3(x, y, z);
			}
			// Types 2 and 3 snap the local position onto the line from lineBegin to lineEnd. The
			// last argument is false for type 2 and true for type 3.
			if (translateControl.type == 2 || translateControl.type == 3)
			{
				tmpGmeObj.transform.localPosition = Math3D.GetFootOfLine3D(tmpGmeObj.transform.localPosition, translateControl.lineBegin, translateControl.lineEnd, translateControl.type != 2);
			}
		}
		handled = true;
		break;
	}
	// The linked mode runs only when no translate control matched the object.
	if (labObject != null && !handled)
	{
		foreach (Lab3D.LinkedTo current in labObject.linkedTos)
		{
			if (current.linkType != XmlConst.XML_KV)
			{
				continue;
			}
			// The object's z is pinned to the linked object's z, and the plane is turned 90
			// degrees about x before being moved to the ray point.
			tmpGmeObj.transform.position = new Vector3(tmpGmeObj.transform.position.x, tmpGmeObj.transform.position.y, Lab3D.FindLabObjectByGuid(current.guid).gmeObj.transform.position.z);
			LabObject linkedObject = Lab3D.FindLabObjectByGuid(current.guid);
			TCControlPlane.transform.position = linkedObject.gmeObj.transform.position;
			TCControlPlane.transform.rotation = Quaternion.identity;
			TCControlPlane.transform.Rotate(90f, 0f, 0f);
			TCControlPlane.transform.position = RayCastPoint;
			// The offset is reduced by how far the object moved since the last call, which
			// includes the z snap above.
			RayCastPointToPosition -= tmpGmeObj.transform.position - oldPositionUsedByMove;
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
			int layerMask = 1 << LayerMask.NameToLayer(XmlConst.PHYSICS_SIMULATION);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, 100f, layerMask))
			{
				tmpGmeObj.transform.position = hitInfo.point - RayCastPointToPosition;
			}
			handled = true;
			break;
		}
	}
	// The fallback is the same camera-depth translation as type 0.
	if (!handled)
	{
		pos = Camera.main.ScreenToWorldPoint(new Vector3(oldMouseX, oldMouseY, Vector3.Distance(base.transform.position, tmpGmeObj.transform.position)));
		newPos = Camera.main.ScreenToWorldPoint(new Vector3(newMouseX, newMouseY, Vector3.Distance(base.transform.position, tmpGmeObj.transform.position)));
		tmpGmeObj.transform.Translate(newPos - pos, Space.World);
	}
	Lab3D.FixPosition(labObject);
	// The stored position feeds the next call's linked-mode offset. Clearing isFirstMove limits
	// the plane projection to the first call of a drag.
	oldPositionUsedByMove = tmpGmeObj.transform.position;
	isFirstMove = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void NoMove()
	{
	// This sets the same shared Lab3D flag that OnPanelBottomMouseDown sets.
	Lab3D.isMouseCtrlButton = true;
	}

	// Task: destroys the panel buttons, players and player controllers, clears the lab objects and translate controls and resets ObjNameNO.
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ClearAll()
	{
	UnityEngine.Debug.LogError(XmlConst.SOUND_SPLASH);
	if (gmePanelQJXButtons != null)
	{
		foreach (Transform button in gmePanelQJXButtons.transform)
		{
			UnityEngine.Object.Destroy(button.gameObject);
		}
	}
	Lab3D.labQJX.buttons.Clear();
	// Destroy takes effect only after the current frame's update. The retag applies immediately,
	// while the object is still in the scene.
	foreach (GameObject tmpGmeObj in Lab3D.Players)
	{
		tmpGmeObj.tag = XmlConst.FLOOR;
		UnityEngine.Object.Destroy(tmpGmeObj);
	}
	foreach (GameObject tmpGmeObj2 in Lab3D.PlayerControllers)
	{
		tmpGmeObj2.tag = XmlConst.FLOOR;
		UnityEngine.Object.Destroy(tmpGmeObj2);
	}
	Lab3D.labObjs.Clear();
	Lab3D.tranCtrls.Clear();
	Lab3D.ObjNameNO = 0;
	// When the scene has the isTCBoxA flag and no object is found for the XML_KV name, the PHOTO_F
	// prefab is spawned just below the origin at y -0.0004.
	if (Lab3D.labScene.isTCBoxA && Lab3D.FindLabObjectByNameSW(XmlConst.XML_KV) == null)
	{
		Object.Instantiate(Resources.Load(XmlConst.PHOTO_F), new Vector3(0f, -0.0004f, 0f), Quaternion.identity);
	}
	// The player lists are refreshed after the clear, so they reflect the destroyed and newly
	// spawned objects.
	Lab3D.UpdatePlayerAndPlayerControl();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnCameraInit()
	{
	Lab3D.isCameraInit = true;
	Debug.Log(XmlConst.SOUND_CLICK);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnButtonLoadClick()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnButtonSaveClick()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnButtonCreatGOClick()
	{
	// Thirteen copies are spawned: one at the origin, plus two rows of six at z -0.08 and z -0.12
	// with x ±0.15, ±0.2 and ±0.25 and y 0.01.
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(-0.15f, 0.01f, -0.08f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(-0.2f, 0.01f, -0.08f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(-0.25f, 0.01f, -0.08f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(0.15f, 0.01f, -0.08f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(0.2f, 0.01f, -0.08f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(0.25f, 0.01f, -0.08f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(0f, 0f, 0f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(-0.15f, 0.01f, -0.12f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(-0.2f, 0.01f, -0.12f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(-0.25f, 0.01f, -0.12f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(0.15f, 0.01f, -0.12f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(0.2f, 0.01f, -0.12f), Quaternion.identity);
	Object.Instantiate(Resources.Load(XmlConst.SOUND_STEROID), new Vector3(0.25f, 0.01f, -0.12f), Quaternion.identity);
	// The player lists are refreshed once, after all thirteen copies exist.
	Lab3D.UpdatePlayerAndPlayerControl();
	Debug.Log(XmlConst.SOUND_ESCAPE);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnButtonClearClick()
	{
	ClearAll();
	Debug.Log(XmlConst.SOUND_SPLASH);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnPanelBottomLock()
	{
	// Each click flips isPanelBottomLocked and swaps the RawImage texture to match the new state.
	GameObject panelBottomLock = GameObject.Find(PanelBottomLockName);
	if (isPanelBottomLocked)
	{
		isPanelBottomLocked = false;
		panelBottomLock.GetComponent<RawImage>().texture = (Resources.Load(XmlConst.BS_SHUTDOWN) as Texture);
	}
	else
	{
		isPanelBottomLocked = true;
		panelBottomLock.GetComponent<RawImage>().texture = (Resources.Load(XmlConst.SOUND_FUSION) as Texture);
	}
	Debug.Log(XmlConst.LILIES);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnPanelBottomMouseDown()
	{
	Lab3D.isMouseCtrlButton = true;
	}
}
