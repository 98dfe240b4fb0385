/*
 * Registers a draggable lab object with the shared Lab3D scene, then keeps its transform,
 * rigidbody and link records in step with the mouse on every frame. Awake builds a LabObjectChem
 * with a one-entry menu, drag limits taken from the desktop bounds and one link property, then
 * adds it to Lab3D.labObjs. Start restores the recorded pose and runs Update once. Update flags
 * the water container around the object when it is dragged far enough, passes liquid in when its
 * own volume is low, and repeats the link and position-fix passes around Lab3D.UpdateLinkTos. The
 * trigger callbacks send liquid to objects named kelongping11 and keep this object resting on top
 * of them.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;


public class _BoLiBang_S : MonoBehaviour {
	private LabObjectChem labObj;
	private GameObject gmeBody;
	private float oldMouseX;
	private float oldMouseY;
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake()
	{
		#region 物体信息
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "Body");
		// The name uses the shared counter and then increments it, so showName below subtracts one
		// to get the same number. For example, a counter of 4 gives OBJ_NAME_PREFIX4 and 物体4.
		gameObject.name = "OBJ_NAME_PREFIX" + Lab3D.ObjNameNO++;

		// 物体名称,可用来辨识不同的物体，也可以用来显示显示提示信息
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.parentName = "";
		labObj.name = gameObject.name;
		labObj.prefabName = "PREFAB_NAME";

		// 是否启动菜单
		labObj.isMenuEnable = true;

		// 菜单显示名
		labObj.showName = "物体" + (Lab3D.ObjNameNO - 1);

		// 菜单数量
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
		labObj.labMenu.iCount = 1;

		// 菜单内容
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.strMenu[0] = "Chem_BoLiBang";

		// 菜单显示状态
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.iMenuState[0] = 2;

		// 拖放限制
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// X and z are inset 0.005 from each desktop edge, while y may rise to 1001 above
		// desktopMax.y.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y + 1001, Lab3D.labScene.desktopMax.z - 0.005f);

		// 旋转限制
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		// Only Y rotation is fixed here; Z starts unrestricted and becomes fixed in Update while
		// the object is dragged.
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		// 设置对话框的名字
		labObj.settingDialogName = "BoLiBang_Setting";

		// This starting pose is reapplied in Start.
		labObj.position0 = gameObject.transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isCastShadows = true;

		#endregion

		#region 建立连接属性
		Lab3D.LinkToProperty linkProperty = new Lab3D.LinkToProperty();
		linkProperty.linkType = Lab3D.LinkX;
		linkProperty.yRevType = Lab3D.RevType.DingDian;
		linkProperty.xRevType = Lab3D.RevType.DingDian;
		linkProperty.zRevType = Lab3D.RevType.DingDian;
		linkProperty.linkNameSW = "CengFenQi1";
		linkProperty.position = gameObject.transform.position;
		linkProperty.rangeMin = new Vector3(0, 0, 0);
		linkProperty.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkProperty);
		// AddTCBoxA receives the same link name as the property just added.
		Lab3D.AddTCBoxA(labObj, "CengFenQi1");

		#endregion

		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start()
	{
		// Seeding the previous mouse values keeps the first Update from reading a jump from zero
		// as movement.
		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;

		labObj.gmeObj.transform.position = labObj.position0;
		// Rotation is reset to identity before Rotate, so the stored Euler angles apply absolutely
		// instead of adding to the current rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// 矫正位置
		Lab3D.FixPosition(labObj);

		// 矫正速度
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Runs the per-frame logic once right away.
		Update();

	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update()
	{
		// In VR, the object's own position is compared with the last frame's using a 0.002
		// threshold. Otherwise, Lab3D mouse coordinates are compared using a 0.1 threshold. The
		// old values are overwritten each frame, so only per-frame movement counts.
		if (CameraMain_S.IsVR)
		{
			if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
			{
				if (transform.eulerAngles != Vector3.zero)
				{
					transform.eulerAngles = Vector3.zero;
				}
				// For example, x moving from 0.100 to 0.103 within one frame (0.003 > 0.002) sets
				// isJiaoBan on the container whose water holds the object.
				if (Mathf.Abs(oldMouseX - transform.position.x) > 0.002f || Mathf.Abs(oldMouseY - transform.position.y) > 0.002f)
				{
					LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiInWater(gameObject.transform.position);
					if (rongQi != null)
					{
						rongQi.labRongQi.isJiaoBan = true;
					}
				}
			}
			oldMouseX = transform.position.x;
			oldMouseY = transform.position.y;
		}
		else
		{
			if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
			{
				if (transform.eulerAngles != Vector3.zero)
				{
					transform.eulerAngles = Vector3.zero;
				}
				if (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f)
				{
					LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiInWater(gameObject.transform.position);
					if (rongQi != null)
					{
						rongQi.labRongQi.isJiaoBan = true;
					}
				}
			}
			oldMouseX = Lab3D.mouseX;
			oldMouseY = Lab3D.mouseY;
		}

		// While the held liquid volume is below 0.05, each frame passes the surrounding container
		// and this one to SendYaoPin with an amount of 0.05.
		if (labObj.chemContainer.all_yeti_tiji < 0.05f)
		{
			LabObjectChem rjjP = LabRongQi.WorldPositionInWitchRongQiInWater(transform.position);
			if (rjjP != null)
			{
				LabRongQi.SendYaoPin(LabRongQi.YaoPinChengFenClassName, rjjP.chemContainer, labObj.chemContainer, 0.05f);
			}
		}

		// A drag is being on the Default layer with the mouse down. During a drag, any rigidbody
		// loses gravity, sleeps and is zeroed. On release, the stored flags return and only the
		// vertical velocity is kept.
		if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
			if (labObj.limitEZType == ConstLimit.LIMIT_NONE)
			{
				// Once set here, this code does not switch the Z rotation limit back.
				labObj.limitEZType = ConstLimit.LIMIT_FIXED;
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
		}

		// Link positions are refreshed both before and after FixPosition, so linked objects read
		// the corrected position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();

		// 矫正位置
		Lab3D.FixPosition(labObj);

		// 矫正速度
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "kelongping11")
		{
			// The transfer needs more than 0.00001 volume held. The receiver is the lab object
			// found for the collider's parent, and its intDates[0] is set to 1.
			if (this.labObj.chemContainer.all_yeti_tiji > 0.00001)
			{
				LabObjectChem lab = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;
				if (lab != null)
				{
					LabRongQi.SendYaoPin(LabRongQi.YaoPinChengFenClassName, this.labObj.chemContainer, lab.chemContainer, 0.05f);
					lab.intDates[0] = 1;
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerStay(Collider other)
	{
		// While below a kelongping11 collider, the object is lifted to 0.0001 above it. This check
		// uses Contains, where OnTriggerEnter needs an exact name.
		if (transform.position.y < other.transform.position.y)
		{
			if (other.gameObject.name.Contains("kelongping11"))
			{
				transform.position = new Vector3(transform.position.x, other.transform.position.y + 0.0001f, transform.position.z);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	/// <summary>
	/// Each outgoing link record copies the object's current position.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// 固定物
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			// 设置连接属性
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While the object is dragged, links do not move it.
		if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo Tempt in labObj.linkedTos)
		{
			// A non-LinkXAndZ link snaps the object to the partner's position plus the stored
			// offset, and the last such link in the list wins. A LinkXAndZ link copies only z, and
			// only on the Default layer or when it is the sole link.
			if (Tempt.linkType != Lab3D.LinkXAndZ)
			{
				labObj.gmeObj.transform.position = Tempt.linkByProperty.position + Tempt.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || labObj.linkedTos.Count == 1)
			{
				LabObject linkedObj = Lab3D.FindLabObjectByGuid(Tempt.guid);
				if (linkedObj != null)
				{
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.gmeObj.transform.position.z);
				}
			}
		}
	}
}
