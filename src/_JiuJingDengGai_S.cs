/*
 * Registers this object as a physics-driven lab item in the shared Lab3D registry, then keeps it
 * aligned with its links every frame. Awake builds the LabObject: prefab path, spawn transform,
 * rigidbody flags, a clamp box and five link entries. Start reads those values back, so Awake must
 * run first. Each Update switches gravity on or off depending on whether an object is being
 * dragged. It then refreshes the link positions, lets Lab3D resolve the links, snaps the object to
 * whatever it is linked to, and clamps it again.
 */
using DG.Tweening;
using System.Runtime.CompilerServices;
using UnityEngine;

public class _JiuJingDengGai_S : MonoBehaviour
{
	private GameObject gmeObjMain;

	private LabObject labObj;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// Renames the object with an increasing counter, so each cap gets a unique name even when
		// duplicated.
		gmeObjMain = base.gameObject;
		gmeObjMain.name = "酒精灯盖_" + Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		labObj.prefabName = "Lab最终预设/按钮或闭合电路/玻尔原子模型桌4/Prefab/主机/酒精灯盖";
		labObj.type = "酒精灯盖";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isSeparateXZ = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The clamp box is inset 0.03 on X and Z from the desktop bounds and reaches 3 above the
		// desktop top on Y. For example, a desktopMin.x of -1 gives a limit of -0.97.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.03f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		// Every link entry's zero position is only a starting value, because UpdateLinkToPropertys
		// overwrites it with the object's world position.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "TC到台";
		linkToProperty.linkNameSW = "酒精灯盖";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.ry = 0.01f;
		labObj.linkToPropertys.Add(linkToProperty);
		// This is the only entry marked isStrong, and the only one that sets ranges on X and Z as
		// well as Y. It also sets a separate _rangeMin/_rangeMax Y band from -0.123 to -0.038.
		Lab3D.LinkToProperty linkToProperty2 = new Lab3D.LinkToProperty();
		linkToProperty2.linkType = "TC到turn";
		linkToProperty2.linkNameSW = "酒精灯盖";
		linkToProperty2.isStrong = true;
		linkToProperty2.position = new Vector3(0f, 0f, 0f);
		linkToProperty2.xRevType = Lab3D.RevType.DingDian;
		linkToProperty2.rangeMin.x = 0f;
		linkToProperty2.zRevType = Lab3D.RevType.DingDian;
		linkToProperty2.rangeMin.z = 0f;
		linkToProperty2.yRevType = Lab3D.RevType.DingDian;
		linkToProperty2.rangeMin.y = -0.043f;
		linkToProperty2._rangeMin.y = -0.122999996f;
		linkToProperty2._rangeMax.y = -0.038000003f;
		labObj.linkToPropertys.Add(linkToProperty2);
		Lab3D.LinkToProperty linkToProperty3 = new Lab3D.LinkToProperty();
		linkToProperty3.linkType = "TC到主体";
		linkToProperty3.linkNameSW = "酒精灯盖";
		linkToProperty3.position = new Vector3(0f, 0f, 0f);
		linkToProperty3.yRevType = Lab3D.RevType.DingDian;
		linkToProperty3.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty3);
		Lab3D.LinkToProperty linkToProperty4 = new Lab3D.LinkToProperty();
		linkToProperty4.linkType = "TC到器材";
		linkToProperty4.linkNameSW = "酒精灯盖";
		linkToProperty4.position = new Vector3(0f, 0f, 0f);
		linkToProperty4.yRevType = Lab3D.RevType.DingDian;
		linkToProperty4.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty4);
		Lab3D.LinkToProperty linkToProperty5 = new Lab3D.LinkToProperty();
		linkToProperty5.linkType = "TC结构盒";
		linkToProperty5.linkNameSW = "TC结构盒";
		linkToProperty5.position = new Vector3(0f, 0f, 0f);
		linkToProperty5.yRevType = Lab3D.RevType.DingDian;
		linkToProperty5.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty5);
		// The TC box is added before the object goes into Lab3D.labObjs, so it is already attached
		// when the object is registered.
		Lab3D.AddTCBoxA(labObj, "酒精灯盖");
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		// The transform is rebuilt from the values captured in Awake. Rotation is reset to
		// identity before Rotate applies eulerAngles0, so the angles are absolute rather than
		// added to the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamping comes before the link refresh, so the first link positions match the clamped
		// position.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// While the mouse is down and the object is on the pickable layer, gravity is disabled,
		// velocity is zeroed and the body is put to sleep. This stops it from falling while it is
		// moved.
		if (gmeObjMain.layer == LayerMask.NameToLayer("图层7_在桌面上可拿取物体") && Lab3D.mouseState == MouseState.MouseDown)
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
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Links are refreshed before Lab3D resolves them and refreshed again after the snap and
		// clamp, so the stored positions match this frame's final position.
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
	private void LateUpdate()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// Every link entry receives the same current world position.
		foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
		{
			item.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While dragging, links are ignored so the drag alone controls the position.
		if (gmeObjMain.layer == LayerMask.NameToLayer("图层7_在桌面上可拿取物体") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// A link of any type other than "偏移" makes the body kinematic and places it at the
			// linked position plus relativePosition. With several such links, the last one in the
			// list wins.
			if (linkedTo.linkType != "偏移")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			// A "偏移" link applies only when the object is on the pickable layer or has exactly one
			// link. It copies just the Z coordinate of the object found by guid, keeping X and Y,
			// and skips the link if the guid finds nothing.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("图层7_在桌面上可拿取物体") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
			{
				continue;
			}
			GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
		}
	}
}
