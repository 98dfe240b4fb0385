/*
 * Registers the attached object in Lab3D's shared object list on Awake, limiting its position to a
 * box inside the desktop bounds and fixing its velocity and its X and Y rotation limits. Start
 * restores the recorded transform, applies the limits once and runs one Update pass. Each Update
 * switches Rigidbody physics on or off depending on the layer and mouse state. It then follows
 * linked objects, reapplies the limits and republishes its position to its link entries. Start
 * reads labObj, so Awake must have run first.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_gao_040_Knife : MonoBehaviour
{
	private LabObject labObj;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// The counter is read before it is incremented, and showName uses ObjNameNO - 1, so both
		// names share one number. With a counter of 5, the names are "ライト5" and "物姿5", and the
		// counter ends at 6.
		gameObject.name = "ライト" + Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "物姿" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.isFreeObject = true;
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.0024f, Lab3D.labScene.desktopMin.z + 0.04f);
		// X and Z are inset from the desktop edges on both sides. Y may rise up to 2000 above the
		// desktop maximum.
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000f, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(90f, 90f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		Lab3D.AddTCBoxA(labObj, "ライト");
		labObj.settingDialogName = "";
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		// Rotating from identity applies eulerAngles0 as a fresh rotation rather than adding it to
		// the prefab's rotation.
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// Awake sets isRigidbody to false, so this branch runs only if that flag is changed before
		// Start.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// While the object is on the "摘出不可" layer and the mouse is down, physics is frozen. These
		// limit changes are not reverted when the mouse is released.
		if (gameObject.layer == LayerMask.NameToLayer("摘出不可") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.limitMinEulerAngles = new Vector3(0f, 90f, 0f);
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.04f);
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Properties are refreshed, links are propagated and followed, and limits are clamped.
		// Properties are refreshed again so the link entries hold the clamped position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// Copies the current world position into every outgoing link entry.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// No link following happens while the object is held on that layer.
		if (gameObject.layer == LayerMask.NameToLayer("摘出不可") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo current in labObj.linkedTos)
		{
			// Any link other than "受け渡し" pins the object at the linker's position plus the offset
			// and makes it kinematic.
			if (current.linkType != "受け渡し")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = current.linkByProperty.position + current.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("摘出不可") || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObject = Lab3D.FindLabObjectByGuid(current.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObject.transform.position.z);
			}
		}
	}
}
