/*
 * Registers a lab-scene object with the shared Lab3D registry when it awakes, recording its
 * starting transform, rigidbody settings, position, rotation and velocity limits, and a one-entry
 * menu. Each frame, Update freezes the rigidbody while the object sits on the "DontSee" layer with
 * the mouse down, and otherwise restores the recorded physics settings. It then pushes its
 * position to its link properties, follows what it is linked to, and has Lab3D clamp its position
 * and velocity.
 */
using UnityEngine;

public class chm_gao_035_ShuiCao : MonoBehaviour
{
	private LabObject labObj;

	private void Awake()
	{
		// ObjNameNO is post-incremented, so the display name below subtracts one to reuse the same
		// number: a counter of 3 gives "ShuiCao3", leaves the counter at 4, and 4 - 1 gives "水草3".
		base.gameObject.name = "ShuiCao" + Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "水草" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "水草";
		labObj.type = "";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isSeparateXZ = true;
		// These recorded gravity and kinematic flags are what Update restores on every frame when
		// the freeze condition does not hold.
		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
		if (body != null)
		{
			labObj.isRigidbody = true;
			labObj.isUseGravity = body.useGravity;
			labObj.isKinematic = body.isKinematic;
			labObj.mass = body.mass;
		}
		else
		{
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 1f;
		}
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Keeps the object 0.1 inside the desktop's x edges and 0.08 inside its z edges, while y
		// uses the desktop's own bounds.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.1f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.08f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.1f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.08f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		// Velocity x and z have fixed limits, and y has an interval from -10 to 0.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);
		labObj.limitMaxVelocity = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(labObj, "ShuiCao");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.labMenu.iCount = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		Lab3D.labObjs.Add(labObj);
	}

	private void Update()
	{
		// Same condition as in UpdateTransFormForLink: while it holds, gravity is off, the body
		// sleeps and its velocity is zeroed.
		if (base.gameObject.layer == LayerMask.NameToLayer("DontSee") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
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
			// Zeroes horizontal velocity and keeps only the vertical component.
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// The link properties are refreshed both before and after the clamping steps, so the final
		// values reflect the clamped position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer("DontSee") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Any link type other than "5" makes the body kinematic and snaps the object to the
			// linked property's position plus its stored offset.
			if (linkedTo.linkType != "5")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			// A type "5" link copies only the linked object's z, and only while the object is on
			// "DontSee" or has exactly one link.
			if ((labObj.gmeObj.layer == LayerMask.NameToLayer("DontSee") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}
}
