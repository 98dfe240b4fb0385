/*
 * Registers this object with the shared Lab3D registry when it awakes, setting up a one-item menu,
 * axis limits (X and Y rotation fixed, position bounded inside the desktop, velocity fixed) and
 * its starting transform. Start puts that transform back on the object, applies the rigidbody
 * flags and clamps position and velocity. Each Update either freezes the rigidbody during a mouse
 * press while the object is on the Default layer, or restores its configured flags. It then shares
 * its position with linked objects, follows the objects it is linked to, and clamps again.
 */
using UnityEngine;

public class _GanGuoQian_S : MonoBehaviour
{
	LabObject labObj;

	void Awake()
	{
		labObj = new LabObject();
		gameObject.name = "_GanGuoQian_S" + Lab3D.ObjNameNO ++;

		labObj.settingDialogName = "";

		//菜单设置
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.strMenu[0] = "友情提示";
		labObj.labMenu.iCount = 1;
	
		//刚体设置
		labObj.isRigidbody = false;
		labObj.isKinematic = false;
		labObj.isUseGravity = false;
		labObj.isCastShadows = true;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;

		// Bounds are the desktop box shrunk by 0.08 on each X side and 0.04 on each Z side, with
		// the Y range left unchanged.
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
		labObj.limitMinVelocity = Vector3.zero;


		//objectname in Unity3D scene
		labObj.gmeObj = gameObject;
		labObj.position0 = transform.position;
		labObj.scale0 = transform.localScale;
		labObj.eulerAngles0 = transform.eulerAngles;

		labObj.name = gameObject.name;
		labObj.showName = "干果签－" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "_GanGuoQian_S";

		Lab3D.AddTCBoxA(labObj, "51.8.7.9.3.53.36.57.33.5.14.9.46.31.20.16.33.27.37.10.");

		Lab3D.labObjs.Add(labObj);
	}

	void Start()
	{
		labObj.gmeObj.transform.position = labObj.position0;

		// Rotate is relative to the current rotation, so the rotation is reset to identity first
		// to land exactly on eulerAngles0.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Runs one Update pass at once so drag and link handling take effect before the first
		// frame.
		Update();
	}

	void Update()
	{
		if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				// During a press the body sleeps with zero velocity, so physics does not move it.
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		}
		else
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;

				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				// Horizontal motion is cleared but vertical speed is kept, so a body with gravity
				// still falls.
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		// Links are refreshed again so other objects get the clamped position, not the pre-clamp
		// one.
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
			//To which other labObject need to update position. This object changing.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// While this object is being dragged it does not follow any link.
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			//to determine the link is Hook link to, or that is Joint link to.
			if (linkedTo.linkType != "2")
			{
				if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
					labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || labObj.linkedTos.Count == 1)
			{
				GameObject gameObj2 = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gameObj2.transform.position.z);
			}
		}//end foreach
	}
}
