/*
 * Registers this object as a lab item in the shared Lab3D lists, then works each frame with liquid
 * containers found under its position. While dragged, moving it by more than a threshold sets
 * isJiaoBan on the container it sits in. When its own liquid is nearly empty, it draws 0.05 from
 * the container it is in. On trigger contact it passes its contents on. The fields
 * oldMouseX/oldMouseY, lastLabobj and isQingLi carry state from one frame to the next.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class _BoLiBang_087 : MonoBehaviour
{
	private LabObjectChem labObj;

	private GameObject gmeBody;

	private float oldMouseX;

	private float oldMouseY;

	private LabObjectChem lastLabobj;

	public _Message_S message_S;

	public bool isQingLi;

	/// <summary>
	/// Awake must run before Start, because Start reads position0, eulerAngles0 and scale0 back
	/// from this record.
	/// </summary>
	private void Awake()
	{
		message_S.gameObject.SetActive(false);
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "Quad");
		// The counter is read and then incremented, so showName uses ObjNameNO - 1 to repeat the
		// same number: with a counter of 5, both names end in 5 and the counter becomes 6.
		gameObject.name = "物体" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "物体" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "_BoLiBang_087";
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
		// The position range is the desktop box inset by 0.005 on x and z; the y maximum is raised
		// by 1001, so height is effectively unbounded.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y + 1001f, Lab3D.labScene.desktopMax.z - 0.005f);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "同步位置";
		linkToProperty.linkNameSW = "烧瓶";
		// This position is only a snapshot here; UpdateLinkToPropertys refreshes it every frame.
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0f, 0f, 0f);
		linkToProperty.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "烧瓶");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount must match the length of strMenu and iMenuState, which each have one entry.
		labObj.labMenu.iCount = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.strMenu[0] = "移动";
		labObj.labMenu.iMenuState[0] = 2;
		labObj.settingDialogName = "页面_设置0";
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;
		labObj.gmeObj.transform.position = labObj.position0;
		// Rotation is reset to identity before Rotate, so the saved angles replace the current
		// rotation instead of adding to it.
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
		// Update is called once here so the first frame's linking and clamping apply immediately.
		Update();
	}

	private void Update()
	{
		if (CameraMain_S.IsVR)
		{
			if (gameObject.layer == LayerMask.NameToLayer("Clone") && Lab3D.mouseState == MouseState.MouseDown)
			{
				if (transform.eulerAngles != Vector3.zero)
				{
					transform.eulerAngles = Vector3.zero;
				}
				// The VR branch measures movement from the object's own position with a 0.002
				// threshold. The desktop branch measures it from mouse coordinates with a 0.1
				// threshold.
				if (Mathf.Abs(oldMouseX - transform.position.x) > 0.002f || Mathf.Abs(oldMouseY - transform.position.y) > 0.002f)
				{
					LabObjectChem labObjectChem2 = LabRongQi.WorldPositionInWitchRongQiInWater(gameObject.transform.position);
					if (labObjectChem2 != null)
					{
						labObjectChem2.labRongQi.isJiaoBan = true;
					}
				}
			}
			// This is recorded every frame, even when not dragging, so the next comparison covers
			// only one frame of movement.
			oldMouseX = transform.position.x;
			oldMouseY = transform.position.y;
		}
		else
		{
			if (gameObject.layer == LayerMask.NameToLayer("Clone") && Lab3D.mouseState == MouseState.MouseDown)
			{
				if (transform.eulerAngles != Vector3.zero)
				{
					transform.eulerAngles = Vector3.zero;
				}
				if (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f)
				{
					LabObjectChem labObjectChem2 = LabRongQi.WorldPositionInWitchRongQiInWater(gameObject.transform.position);
					if (labObjectChem2 != null)
					{
						labObjectChem2.labRongQi.isJiaoBan = true;
					}
				}
			}
			oldMouseX = Lab3D.mouseX;
			oldMouseY = Lab3D.mouseY;
		}
		LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiInWater(transform.position);
		// The first time the object is in a container, with lastLabobj null and isQingLi false,
		// nothing is transferred; only lastLabobj is set. From the next frame on, lastLabobj
		// matches, so 0.05 is drawn each frame until the object's own volume reaches 0.05.
		if (labObj.chemContainer.all_yeti_tiji < 0.05f && labObjectChem != null && labObjectChem.labRongQi.liquidV >= 0.05f)
		{
			if (isQingLi || lastLabobj == labObjectChem)
			{
				LabRongQi.SendYaoPin("烧瓶", labObjectChem.chemContainer, labObj.chemContainer, 0.05f);
			}
			if (lastLabobj == null)
			{
				lastLabobj = labObjectChem;
			}
			isQingLi = false;
		}
		// With isQingLi set, lastLabobj is forgotten, so the next container entered becomes the
		// new source.
		if (isQingLi)
		{
			if (message_S.gameObject.activeSelf)
			{
				message_S.gameObject.SetActive(false);
			}
			lastLabobj = null;
		}
		else if (labObjectChem != null && lastLabobj != null && labObjectChem != lastLabobj)
		{
			// lastLabobj is not replaced here, so while the object stays in a different container,
			// the message and ClearYP repeat every frame.
			message_S.ShowMessage("提示", 0);
			labObj.chemContainer.ClearYP();
		}
		// While dragged, the body is held still. The Z rotation limit is switched to fixed, and
		// nothing here switches it back.
		if (gameObject.layer == LayerMask.NameToLayer("Clone") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
			if (labObj.limitEZType == ConstLimit.LIMIT_NONE)
			{
				labObj.limitEZType = ConstLimit.LIMIT_FIXED;
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			// Outside a drag, the stored physics flags are restored, and the horizontal velocity
			// is zeroed while vertical motion is kept.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Link positions are refreshed before links are resolved, and refreshed again after
		// clamping, so linked objects see the final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	private void OnTriggerEnter(Collider other)
	{
		// Contents pass only when this object holds more than 1E-05; the collider is assumed to
		// have a parent.
		if (other.name == "FreeColliderModule" && labObj.chemContainer.all_yeti_tiji > 1E-05f)
		{
			LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;
			if (labObjectChem != null)
			{
				LabRongQi.SendYaoPin("烧瓶", labObj.chemContainer, labObjectChem.chemContainer, 0.05f);
				labObjectChem.intDates[0] = 1;
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (transform.position.y < other.transform.position.y && other.gameObject.name.Contains("FreeColliderModule"))
		{
			// The object is lifted 0.0001 above the collider's origin, which stops it sinking
			// below it while touching.
			transform.position = new Vector3(transform.position.x, other.transform.position.y + 0.0001f, transform.position.z);
		}
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		// Copies the current position into every outgoing link for other objects to follow.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		if (gameObject.layer == LayerMask.NameToLayer("Clone") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// Links are skipped during a drag so they don't fight the user's movement.
			return;
		}
		foreach (Lab3D.LinkedTo current in labObj.linkedTos)
		{
			if (current.linkType != "同步位置")
			{
				// Links other than "同步位置" snap to the linked position plus the stored offset. A
				// "同步位置" link copies only the z coordinate, and only when the object is on the
				// Clone layer or has a single link.
				labObj.gmeObj.transform.position = current.linkByProperty.position + current.relativePosition;
			}
			else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("Clone") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(current.guid) != null)
			{
				GameObject gmeObj = Lab3D.FindLabObjectByGuid(current.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}
}
