/*
 * Registers this GameObject with Lab3D as a LabObject, with rigidbody settings, desktop movement
 * limits, four link properties and a three-item menu, and then runs a per-frame ignition state
 * machine. iDianRanState moves between 0, 1 and 2, driven by the labObj.isDianRaning and
 * labObj.isXiMieing flags, and it hides or shows gmeHuoChai and gmeFire. The state lives in
 * labObj.intDates[0]: Awake adds it, Start reads it back and Update writes it at the end of each
 * frame. Awake must run before Start because Start reads labObj.
 */
using UnityEngine;

public class _JiuJingPenDeng_S : MonoBehaviour
{
	GameObject gmeObjMain;
	public GameObject gmeHuoChai;
	public GameObject gmeFire;
	LabObject labObj;
	/// <summary>
	/// Holds 0, 1 or 2 as listed in Update; the value set in the inspector seeds intDates[0] in
	/// Awake.
	/// </summary>
	public int iDianRanState;
	
	// Use this for initialization
	void Awake()
	{
		Lab3D.LinkToProperty linkToProperty;

		gmeObjMain = gameObject;

		// Post-increment: if ObjNameNO is 5, the name ends in "5" and the counter becomes 6.
		gmeObjMain.name = "_JiuJingPenDeng_S" + Lab3D.ObjNameNO++;

		//火焰与火柴初始隐藏

		gmeFire.SetActive(false);
		gmeHuoChai.SetActive(false);
		// While hidden, the match is parked far away at 100000 on each axis; Update reuses the
		// same spot.
		gmeHuoChai.transform.position = new Vector3(100000, 100000, 100000);

		//标识初始化

		labObj = new LabObject();

		labObj.gmeObj = gmeObjMain;

		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		labObj.prefabName = "_JiuJingPenDeng_S";
		labObj.type = "_JiuJingPenDeng_S";

		// Start reapplies these initial transform values.
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;

		labObj.isCastShadows = true;

		labObj.isSeparateXZ = true;

		//物件放在桌面上，初始化

		labObj.isRigidbody = true;

		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		// Needs a Rigidbody on this object, because GetComponent is dereferenced directly.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

		//限制移动范围

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// Keeps a 0.03 margin inside the desktop on X and Z, and lets Y rise up to 3 above
		// desktopMax.y; if desktopMin.x is -1, the minimum x is -0.97.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.03f);

		// All three rotation axes are fixed, with a zero minimum angle.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		//受力转动、移动、关联设置

		linkToProperty = new Lab3D.LinkToProperty();
		// The zero positions given here are overwritten each frame with the object's position by
		// UpdateLinkToPropertys.
		linkToProperty.linkType = "LBOX";
		linkToProperty.linkNameSW = "_JiuJingPenDeng_S";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.ry = 0.010f;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "LBOX";
		linkToProperty.linkNameSW = "_JiuJingPenDeng_S";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "LBOX";
		linkToProperty.linkNameSW = "_JiuJingPenDeng_S";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "LBOX";
		// Unlike the other three entries, this one uses "LBOX" as linkNameSW.
		linkToProperty.linkNameSW = "LBOX";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, "_JiuJingPenDeng_S");

		//保存点火状态

		labObj.intDates.Add(iDianRanState);

		//拾取菜单项

		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
		// iCount matches the three array entries. Item 2 starts hidden and this file never changes
		// it, while Update toggles items 0 and 1.
		labObj.labMenu.iCount = 3;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.strMenu[0] = "点燃";
		labObj.labMenu.strMenu[1] = "凹痕";
		labObj.labMenu.strMenu[2] = "遮挡";
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;

		//增加到场景物件列表

		Lab3D.labObjs.Add(labObj);
	}
	
	void Start()
	{
		//恢复点火状态

		iDianRanState = labObj.intDates[0];

		labObj.gmeObj.transform.position = labObj.position0;
		// Resets to identity before Rotate, so the recorded angles are applied absolutely rather
		// than added to the current rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// Clamps the restored position to the limits set in Awake.
		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);

		//根据关联对象设置自身状态

		UpdateLinkByPropertys();

		//更新位置信息到所有与之连接的物件

		UpdateLinkToPropertys();
	}
	
	// Update is called once per frame
	void Update()
	{
		//点火状态:0已熄灭;1点燃中;2燃烧中

		if (labObj.isXiMieing)
		{
			//熄灭

			labObj.isDianRaning = false;

			iTween.Stop(gmeHuoChai);

			gmeHuoChai.SetActive(false);
			gmeHuoChai.transform.position = new Vector3(100000, 100000, 100000);

			gmeFire.SetActive(false);

			iDianRanState = 0;

			labObj.isXiMieing = false;
		}
		else
		{
			if (labObj.isDianRaning)
			{
				// Ignition spans two frames: the first frame moves 0 to 1, and the next moves 1 to
				// 2, showing the fire and clearing the flag.
				if (iDianRanState == 0)
				{
					iDianRanState = 1;
				}
				else
				{
					//点燃完成，改为“燃烧中”

					if (iDianRanState == 1)
					{
						labObj.isDianRaning = false;

						gmeHuoChai.SetActive(false);
						gmeHuoChai.transform.position = new Vector3(100000, 100000, 100000);

						gmeFire.SetActive(true);

						iDianRanState = 2;

						iTween.Stop(gmeHuoChai);
					}
				}
			}
			else
			{
				//燃烧中

				if (iDianRanState == 2)
				{
					// Re-asserts the visuals every frame, which also covers a state of 2 restored
					// from intDates.
					if (gmeHuoChai.activeSelf)
					{
						gmeHuoChai.SetActive(false);
						gmeHuoChai.transform.position = new Vector3(100000, 100000, 100000);
					}

					if (!gmeFire.activeSelf)
					{
						gmeFire.SetActive(true);
					}

					// Only labObj.mass drops, by 0.00006 per second, until it reaches 0.1; at 60
					// fps that is about 0.000001 per frame. The Rigidbody's mass is not written
					// here.
					if (labObj.mass > 0.1f)
					{
						labObj.mass = labObj.mass - 0.00006f * Time.deltaTime;
					}
				}
			}
		}

		//菜单状态

		if (iDianRanState == 1 || iDianRanState == 2)
		{
			labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		}
		else
		{
			labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
			labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
		}

		// While the object is dragged on the DesktopUI layer, it is held still with gravity off
		// and zero velocity.
		if (gmeObjMain.layer == LayerMask.NameToLayer("DesktopUI") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		}
		else
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				// Keeps only the vertical velocity: (0.2, -1, 0.3) becomes (0, -1, 0).
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		Lab3D.UpdateLinkTos(labObj);

		UpdateTransFormForLink();

		// The link properties are updated again after clamping, so linked objects see the final
		// position.
		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Persists the state so that Start can restore it.
		labObj.intDates[0] = iDianRanState;
	}

	//更新自身状态根据关联物件

	public void UpdateLinkByPropertys()
	{
	}

	//更新关联对象状态根据自身

	public void UpdateLinkToPropertys()
	{
		// Every link property receives the object's current world position.
		foreach (Lab3D.LinkToProperty linkedToProperty in labObj.linkToPropertys)
		{
			//把自己的状态（位置，变换）赋予给关联的对象
			linkedToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	//只用于移动物件时

	public void UpdateTransFormForLink()
	{
		GameObject gmeLinkByMove = null;

		// Link following is skipped while the object is being dragged.
		if (gmeObjMain.layer == LayerMask.NameToLayer("DesktopUI"))
			if (Lab3D.mouseState == MouseState.MouseDown)
				return;

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// A non-LBOX link makes the object kinematic and snaps it to the linked position plus
			// its relative offset.
			if (linkedTo.linkType != "LBOX")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

				continue;
			}

			// Off the DesktopUI layer, LBOX links apply only when exactly one link exists.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("DesktopUI"))
				if (labObj.linkedTos.Count != 1)
					continue;

			// Links whose guid no longer resolves are skipped.
			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
				continue;

			gmeLinkByMove = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

			// Takes only the linked object's z: own (1, 0.5, 2) with linked z 3 becomes (1, 0.5,
			// 3).
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkByMove.transform.position.z);
		}
	}
}
