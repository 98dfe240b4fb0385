/*
 * Registers a tabletop lab object with the shared Lab3D registry and keeps its transform in step
 * with what it is linked to. Awake builds a LabObjectChem with its name, starting transform,
 * movement limits and one outgoing link point, then adds it to Lab3D.labObjs. Start applies
 * rigidbody settings and clamps the object. Each Update refreshes the link point, lets Lab3D
 * resolve links, moves the object after its links, then clamps it.
 */
using UnityEngine;

public class FenBi : MonoBehaviour
{
	private LabObject labObj;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// Post-increment: with the counter at 5 the object is named "d5" and the counter becomes
		// 6, so ObjNameNO - 1 below gives the same "d5".
		this.gameObject.name = "d" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "d" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = string.Empty;
		labObj.prefabName = string.Empty;
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Keeps the object 0.005 inside the desktop edges in X and Z and 0.0066 above its surface
		// in Y, until Update lowers the Y limit.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0066f, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "v";
		linkToProperty.linkNameSW = "v";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0.002f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		linkToProperty._rangeMin.y = -0.02f;
		linkToProperty._rangeMax.y = 0.03f;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "声");
		Lab3D.labObjs.Add(labObj);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Start()
	{
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// One Update pass settles link positions and the transform before the first frame.
		Update();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Update()
	{
		// One-time switch: the first time the object is on the "标签" layer while the mouse is down,
		// X rotation is locked and the Y lower limit drops to the desktop surface; the LIMIT_NONE
		// check stops it from repeating.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE && this.gameObject.layer == LayerMask.NameToLayer("标签") && Lab3D.mouseState == MouseState.MouseDown)
		{
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		}
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		// Refreshes the link point again so it matches the final, clamped position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While held on the "标签" layer, the object is not pulled to its links.
		if (this.gameObject.layer == LayerMask.NameToLayer("标签") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Non-"绝对" links place the object at the partner's link position plus the stored
			// offset; with several links, the last in the list wins.
			if (linkedTo.linkType != "绝对")
			{
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("标签") || labObj.linkedTos.Count == 1)
			{
				// "绝对" links copy only the linked object's Z, and only on the "标签" layer or when
				// this is the sole link.
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
