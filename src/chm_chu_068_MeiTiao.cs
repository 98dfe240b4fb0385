/*
 * Registers a free lab object with Lab3D in Awake, then in Start turns it into a sealed chemical
 * container holding one substance at 0.03 and detaches the gmePS object. Each Update scales
 * gmeMeiTiao by the fraction of that substance left and lowers the minimum height to match. It
 * moves gmePS onto gmeIn and asks LabRongQi which container that point is in, which sets the
 * parent and in-liquid flags. It then runs the link and position fixes. gmePS is outside this
 * object's hierarchy, so it is moved and destroyed here by hand.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_chu_068_MeiTiao : MonoBehaviour
{
	public GameObject gmeMeiTiao;
	public GameObject gmePS;
	public GameObject gmeIn;
	public GameObject gmeCollider;
	public ParticleSystem psQiPao;

	LabObjectChem labObj;

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake()
	{
		labObj = new LabObjectChem();
		gameObject.name = "chm_chu_068_MeiTiao" + Lab3D.ObjNameNO++;
		labObj.gmeObj = gameObject;
		labObj.prefabName = "chm_chu_068_MeiTiao";
		labObj.isFreeObject = true;
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.showName = "Í²" + (Lab3D.ObjNameNO - 1);
		labObj.name = gameObject.name;
		labObj.parentName = "";
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30, 30);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		// The floor sits 0.005 above the desktop; Update lowers it as the substance is used up.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0f);
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;

		labObj.isKinematic = false;
		labObj.isUseGravity = false;

		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// All three rotation axes are fixed, and the current angles are used as their minimum.
		labObj.limitMinEulerAngles = transform.localEulerAngles;

		labObj.labMenu.isShowing = false;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.strMenu[0] = "¼U²£Ä¦mh";
		labObj.labMenu.strMenu[1] = "Z³ª¨ê";
		labObj.labMenu.strMenu[2] = "°k";
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.iCount = 3;
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.iMenuState[2] = 2;
		labObj.isMenuEnable = true;
		labObj.settingDialogName = "";
		labObj.chemContainer.isShowWDAndQY = false;
		Lab3D.AddTCBoxA(labObj, "Í²");

		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start()
	{
		(Resources.Load("materials/Lay_PSChu", typeof(Material)) as Material).renderQueue = 2010;
		// Rotation is reset to identity before Rotate, so the saved Euler angles are applied
		// absolutely, not added to the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		labObj.mass = 0.01f;
		// Once detached, gmePS no longer follows this transform, so Update places it on gmeIn and
		// OnDestroy destroys it explicitly.
		gmePS.transform.SetParent(null);
		labObj.chemContainer.ClearYP();
		labObj.chemContainer.AddYP("y¼2", 0.03f);
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("y¼2")] = 1;
		labObj.chemContainer.fMaxV = 1;
		labObj.chemContainer.isMiFeng = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void LateUpdate()
	{
		// parentLabObj is null whenever Update found no container.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj.chemContainer.parentLabObj, psQiPao.transform.localPosition, 0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update()
	{
		float fHC = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("y¼2")];
		// The ratio to the starting 0.03 sets the height: 0.015 left gives a Y scale of 0.5.
		gmeMeiTiao.transform.localScale = new Vector3(1, fHC / 0.03f, 1);
		// The floor drops by 0.0735 times the used fraction: at 0.015 left it is 0.03675 lower.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f - (0.0735f - 0.0735f * fHC / 0.03f), Lab3D.labScene.desktopMin.z + 0f);

		gmePS.transform.position = gmeIn.transform.position;

		LabObjectChem pLabObjChem = null;
		string sParentName = labObj.parentName;
		float fYSum = 0;
		// fYSum comes back above zero when the point is in a container but not in its liquid.
		pLabObjChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmePS.transform.position, out fYSum);

		bool isNeedUpdate = false;
		if (pLabObjChem != null)
		{
			labObj.parentName = pLabObjChem.name;
			labObj.chemContainer.parentLabObj = pLabObjChem;
			pLabObjChem.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA;
			if (fYSum > 0)
				labObj.chemContainer.isInParentLiquid = false;
			else
			{
				// isNeedUpdate is set only on the frame the object enters the liquid, not on every
				// frame while it stays in.
				if (!labObj.chemContainer.isInParentLiquid)
					isNeedUpdate = true;
				labObj.chemContainer.isInParentLiquid = true;
			}
		}
		else
		{
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
			labObj.chemContainer.isInParentLiquid = false;
			pLabObjChem = null;
		}

		// A reaction recheck is requested when the parent changes, including entering or leaving
		// any container, or when the object enters the liquid.
		if (sParentName != labObj.parentName || isNeedUpdate)
		{
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		// Link positions are refreshed again so linked objects read the position after
		// FixPosition.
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
		foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
			ltp.position = labObj.gmeObj.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While this object is dragged on the Grid layer, links do not move it.
		if (Lab3D.mouseState == MouseState.Dragging && gameObject.layer == LayerMask.NameToLayer("Grid"))
			return;

		foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
		{
			// A link that is not XZ pins the object to the linked position plus its offset and
			// makes its body kinematic.
			if (lt.linkType != "XZ")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
				continue;
			}
			// An XZ link copies only the linked object's Z, and only on the Grid layer or when it
			// is the sole link.
			if (labObj.gmeObj.layer == LayerMask.NameToLayer("Grid") || labObj.linkedTos.Count == 1)
			{
				GameObject gmeMuTai = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeMuTai.transform.position.z);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnDestroy()
	{
		DestroyImmediate(gmePS);
	}
}
