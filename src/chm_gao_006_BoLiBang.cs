/*
 * Registers the object with Lab3D in Awake as a LabObjectChem record holding its name, starting
 * transform, position and rotation limits, a three-entry menu and one int slot. Start then sets
 * container values and resets the transform from that record. Each frame, Update does several
 * jobs: it marks a container as stirred while the object is dragged, tracks which container holds
 * it, recomputes liquid volume and refills from a container it sits in, and switches rigidbody
 * settings by grab state. It then reapplies links and limits. Trigger callbacks snap the object
 * into fixed poses and transfer contents to probe objects.
 */
using UnityEngine;
using System;

public class chm_gao_006_BoLiBang : MonoBehaviour
{
	LabObjectChem labObj;
	GameObject gmeBody;

	public GameObject gmeLiuShui;

	/// <summary>
	/// Mouse position from the previous frame. Start seeds it so the first Update sees no jump, and
	/// Update overwrites it after the stirring check.
	/// </summary>
	float oldMouseX;
	float oldMouseY;

	void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "body");
		// The name takes the counter before it is incremented, and showName uses ObjNameNO - 1, so
		// both carry the same number: a counter of 5 gives "tc_5" and a suffix of 5.
		gameObject.name = "tc_" + Lab3D.ObjNameNO++;

		labObj = new LabObjectChem();

		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "玻璃棒" + (Lab3D.ObjNameNO - 1);

		labObj.parentName = "";

		labObj.prefabName = "chm_gao_006_BoLiBang";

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

		// X and Z are inset 0.005 from the desktop edges. Y runs from the desktop bottom to its
		// top plus 1001, so in practice only the lower Y bound applies.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y + 1001, Lab3D.labScene.desktopMax.z - 0.005f);

		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		// Y rotation is fixed while X and Z are free. Update changes the X type to LIMIT_FIXED on
		// the first grab, and that change turns on the container-tracking block.
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

		Lab3D.AddTCBoxA(labObj, "TCBOX_NAME");

		// Slot 0 of intDates. OnTriggerEnter sets the same slot to 1 on a probe object's record
		// after sending it contents.
		labObj.intDates.Add(0);

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30, 30, 0f);
		labObj.labMenu.iCount = 3;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.strMenu[0] = "参考用量";
		labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;//1:按钮按下状态 0:按钮正常状态 -1:不是按钮
		labObj.labMenu.strMenu[1] = "颜色状态";
		labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;//1:按钮按下状态 0:按钮正常状态 -1:不是按钮
		labObj.labMenu.strMenu[2] = "显示残留液";
		// The third entry gets state 2, while the first two use Hide.
		labObj.labMenu.iMenuState[2] = 2;

		labObj.settingDialogName = "setting_38_BoLiBang";

		Lab3D.labObjs.Add(labObj);
	}

	// Use this for initialization
	void Start()
	{
		// Runs after Awake, so chemContainer and labRongQi are read here rather than set up. fMaxV
		// of 0.01 becomes 10000 in the volume formula in Update.
		labObj.chemContainer.isMiFeng = false;
		labObj.labRongQi.isTalmeRel = true;
		labObj.labRongQi.speedXiShuQD = 10000;
		labObj.labRongQi.talmeRelPoint = Vector3.zero;
		labObj.chemContainer.fMaxV = 0.01f;

		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;

		labObj.gmeObj.transform.position = labObj.position0;
		// Rotation is cleared to identity and then rotated by the angles captured in Awake,
		// restoring the starting orientation.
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

		// Calling Update once applies volume, links and limits before the first rendered frame.
		Update();
	}

	// Update is called once per frame
	void Update()
	{
		// The stream object copies child 1's angles every frame, so the poses set in the trigger
		// callbacks also show on it.
		gmeLiuShui.transform.eulerAngles = transform.GetChild(1).eulerAngles;

		if (gameObject.layer == LayerMask.NameToLayer("GrabMoving"))
		{
			if (Lab3D.mouseState == MouseState.MouseDown)
			{
				// Stirring counts only while the object is grabbed with the mouse down and the
				// mouse has moved more than 0.1 on either axis since the last frame.
				if ((Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f) || (Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f))
				{
					LabObjectChem tmpLab;
					tmpLab = LabRongQi.WorldPositionInWitchRongQiInWater(gameObject.transform.position);
					if (tmpLab != null)
					{
						tmpLab.labRongQi.isJiaoBan = true;
					}
				}
			}
		}

		if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
		{
			LabObjectChem rongQiLab;
			float stepY;
			// A container found here becomes the parent. A positive stepY marks the object as
			// outside the parent's liquid, and zero or below marks it as inside. Finding no
			// container clears the parent name, the parent link and the in-liquid flag.
			rongQiLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gameObject.transform.position, out stepY);
			if (rongQiLab != null)
			{
				labObj.parentName = rongQiLab.name;
				labObj.chemContainer.parentLabObj = rongQiLab;
				if (stepY > 0f)
				{
					labObj.chemContainer.isInParentLiquid = false;
				}
				else
				{
					labObj.chemContainer.isInParentLiquid = true;
				}
			}
			else
			{
				labObj.parentName = "";
				labObj.chemContainer.parentLabObj = null;
				labObj.chemContainer.isInParentLiquid = false;
			}
		}

		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;

		labObj.labRongQi.MixYeTi(labObj.chemContainer);

		// Solid volume is scaled by how full the liquid is. Example: liquid 2, solid 1 and fMaxV
		// 0.01 give 2 + 1 × (2 / 10000) = 2.0002.
		labObj.labRongQi.liquidV = labObj.chemContainer.all_yeti_tiji + labObj.chemContainer.all_guti_tiji * (labObj.chemContainer.all_yeti_tiji / (labObj.chemContainer.fMaxV * 1e6f));
		labObj.chemContainer.liquidV = labObj.labRongQi.liquidV;

		// This code only hides the stream object; nothing in this class turns it back on.
		if (labObj.labRongQi.liquidV < 0.0501)
		{
			gmeLiuShui.SetActive(false);
		}

		labObj.labRongQi.DealTalmeRel(labObj, 0.05f);

		// When the object holds less than 0.05 of liquid and sits in the liquid of an unsealed
		// container, SendYaoPin is called with that container first and this one second. This is
		// the reverse of the argument order in OnTriggerEnter.
		if (labObj.chemContainer.all_yeti_tiji < 0.05f)
		{
			LabObjectChem tmpLab;
			tmpLab = LabRongQi.WorldPositionInWitchRongQiInWater(transform.position);
			if (tmpLab != null)
			{
				if (!tmpLab.chemContainer.isMiFeng)
				{
					LabRongQi.SendYaoPin("chm_yao_0031_naijutalmerel", tmpLab.chemContainer, labObj.chemContainer, 0.05f);
				}
			}
		}

		// While grabbed, gravity is off and velocity is zeroed. The X limit switches from NONE to
		// FIXED once. When released, the record's gravity and kinematic flags return and only
		// vertical velocity is kept.
		if (gameObject.layer == LayerMask.NameToLayer("GrabMoving") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}

			if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
			{
				labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			}
		}
		else
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		// The order is: link properties, linked objects, view correction, position and velocity
		// clamping, then link properties again, so the stored link positions reflect the clamped
		// position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		//3玻璃棒关联
		Lab3D.UpdateLinkTos(labObj);

		//视角修正
		UpdateTransFormForLink();

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.name == "tc_probetest_in_p")
		{
			// Contents go to the probe's parent record only when this object holds more than
			// 0.00001 of liquid.
			if (labObj.chemContainer.all_yeti_tiji > 0.00001)
			{
				LabObjectChem otLab1;
				otLab1 = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;

				if (otLab1 != null)
				{
					LabRongQi.SendYaoPin("chm_yao_0031_naijutalmerel", labObj.chemContainer, otLab1.chemContainer, 0.05f);
					otLab1.intDates[0] = 1;
				}
			}
		}

		// An unsealed container tilts child 1 to -86.5. A sealed one leaves the angle unchanged.
		// The return skips the "db_" branch.
		if (other.gameObject.name.StartsWith("c1_"))
		{
			LabObjectChem otLab;
			otLab = Lab3D.FindLabObjectByGameObject(other.gameObject) as LabObjectChem;

			if (!otLab.chemContainer.isMiFeng)
			{
				transform.GetChild(1).eulerAngles = new Vector3(-86.50f, -90, 90);
			}
			return;
		}

		if (other.gameObject.name.StartsWith("db_"))
		{
			transform.GetChild(1).eulerAngles = new Vector3(-77, -90, 90);

			other.transform.parent.GetComponent<_LvZhi_S>().isHaveBoLiBang = true;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("BOLIBANG_IGNORE_LAYER"))
		{
			return;
		}

		if (other.name == "tc_probetest_in_p")
		{
			// Keeps the object at least 0.0001 above the probe collider's Y.
			if (transform.position.y < other.transform.position.y)
			{
				transform.position = new Vector3(transform.position.x, other.transform.position.y + 0.0001f, transform.position.z);
			}
			return;
		}

		if (other.name.StartsWith("gxa_smallnong"))
		{
			if (transform.position.y < other.transform.parent.transform.position.y)
			{
				transform.position = new Vector3(transform.position.x, other.transform.parent.transform.position.y, transform.position.z);
			}
			return;
		}

		// While the object is dragged, no snapping happens. Otherwise a sealed container puts it
		// 0.04 along X with child 1 upright, and an unsealed one puts it at offset (0.002, 0.077,
		// 0) with the -86.5 tilt.
		if (other.gameObject.name.StartsWith("c1_"))
		{
			if (Lab3D.mouseState == MouseState.MouseDown)
			{
				if (gameObject.layer == LayerMask.NameToLayer("GrabMoving"))
				{
					return;
				}
			}

			LabObjectChem otLab;
			otLab = Lab3D.FindLabObjectByGameObject(other.gameObject) as LabObjectChem;

			if (otLab.chemContainer.isMiFeng)
			{
				transform.position = other.transform.position + new Vector3(0.04f, 0f, 0f);

				transform.GetChild(1).eulerAngles = new Vector3(-90, -90, 90);
			}
			else
			{
				transform.position = other.transform.position + new Vector3(0.002f, 0.077f, 0f);

				transform.GetChild(1).eulerAngles = new Vector3(-86.50f, -90, 90);
			}
			return;
		}

		if (other.gameObject.name.StartsWith("db_"))
		{
			if (Lab3D.mouseState == MouseState.MouseDown)
			{
				if (gameObject.layer == LayerMask.NameToLayer("GrabMoving"))
				{
					return;
				}
			}

			// The offset is in the parent's local space, so the snap point follows that parent's
			// rotation and scale.
			transform.position = other.transform.parent.TransformPoint(new Vector3(0.0233f, 0.039f, 0f));

			transform.GetChild(1).eulerAngles = new Vector3(-77, -90, 90);

			other.transform.parent.GetComponent<_LvZhi_S>().isHaveBoLiBang = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		// Leaving either kind of collider restores the upright -90 pose of child 1. Leaving "db_"
		// also clears the flag on the _LvZhi_S component.
		if (other.gameObject.name.StartsWith("c1_"))
		{
			transform.GetChild(1).eulerAngles = new Vector3(-90, -90, 90);
			return;
		}

		if (other.gameObject.name.StartsWith("db_"))
		{
			transform.GetChild(1).eulerAngles = new Vector3(-90, -90, 90);

			other.transform.parent.GetComponent<_LvZhi_S>().isHaveBoLiBang = false;
		}
	}

	/// <summary>
	/// Empty; Start and Update still call it in each link pass.
	/// </summary>
	public void UpdateLinkByPropertys()
	{

	}

	public void UpdateLinkToPropertys()
	{
		// Stores the current world position in every link-to property this object owns.
		foreach (Lab3D.LinkToProperty linkPro in labObj.linkToPropertys)
		{
			linkPro.position = labObj.gmeObj.transform.position;
		}
	}
	public void UpdateTransFormForLink()
	{
		if (gameObject.layer == LayerMask.NameToLayer("GrabMoving"))
		{
			if (Lab3D.mouseState == MouseState.MouseDown)
			{
				return;
			}
		}

		// A link type other than "+Y~0" makes the body kinematic and places it at the linked
		// position plus its offset; with several such links, the last one wins. For "+Y~0", only Z
		// is copied from the linked object, and only while grabbed or when it is the sole link.
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "+Y~0")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else
			{
				if (labObj.gmeObj.layer == LayerMask.NameToLayer("GrabMoving") || labObj.linkedTos.Count == 1)
				{
					LabObject linkLab;
					linkLab = Lab3D.FindLabObjectByGuid(linkedTo.guid);
					if (linkLab != null)
					{
						GameObject linkObj;
						linkObj = linkLab.gmeObj;
						labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkObj.transform.position.z);
					}
				}
			}
		}
	}
}
