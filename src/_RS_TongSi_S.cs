/*
 * Registers a lab object in the shared Lab3D lists with a menu and desktop position limits, then
 * sets up its container contents in Start. Each frame it reads the "热能J" and "自身势能J" amounts to
 * slide the flare and smoke along local z, collapse the mesh up to that point and fade the colour.
 * It also finds the container this object sits in; enough water vapour in that container's gas,
 * plus heat and a temperature above 200, starts the particle effects and pins the temperature at
 * 1000. It ends each frame by syncing link positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class _RS_TongSi_S : MonoBehaviour
{
	private Mesh mesh;

	public GameObject gmeShapeTongsi;

	public GameObject gmePS;

	public GameObject gmeFlare;

	public GameObject gmeSparks;

	public GameObject gmeSmoke;

	public GameObject gmeIn;

	private ParticleSystem psFlare;

	private ParticleSystem psSparks;

	private ParticleSystem psSmoke;

	private LabObjectChem labObj;

	private int iHeatingType_Cu;

	private void Awake()
	{
		mesh = gmeShapeTongsi.GetComponent<MeshFilter>().mesh;
		base.gameObject.name = "_RS_TongSi_S_" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "通用容器" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "_RS_TongSi_S";
		labObj.isFreeObject = true;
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
		// Keeps the position inside the desktop bounds, with the bottom raised 0.005 above the
		// desktop minimum.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		// Rotation is fixed on all axes, with the current local angles as the limit.
		labObj.limitMinEulerAngles = base.transform.localEulerAngles;
		Lab3D.AddTCBoxA(labObj, "TCBoxA");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.labMenu.iCount = 3;
		// The array sizes match iCount; all three entries get state 2.
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.isShowing = false;
		labObj.labMenu.strMenu[0] = "查看信息";
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = "复制";
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.strMenu[2] = "删除";
		labObj.labMenu.iMenuState[2] = 2;
		labObj.settingDialogName = "";
		labObj.chemContainer.isShowWDAndQY = false;
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// Detached so the effects no longer follow this object's transform; Update moves gmePS
		// back to this object's position every frame.
		gmePS.transform.SetParent(null);
		Material material = Resources.Load("ParticleLib/_HFX_Flare_00", typeof(Material)) as Material;
		// The material comes from Resources, so the render-queue change applies to that loaded
		// asset.
		material.renderQueue = 2010;
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		iHeatingType_Cu = 0;
		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.fMaxV = 1f;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		labObj.chemContainer.ClearYP();
		labObj.mass = 0.01f;
		// The starting 0.01 of "热能J" matches the divisor in Update, so a full amount puts the
		// flare at z = 0.
		labObj.chemContainer.AddYP("热能J", 0.01f);
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("热能J")] = 1;
		labObj.chemContainer.AddYP("自身势能J", 0f);
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("自身势能J")] = 1;
		psFlare = gmeFlare.GetComponent<ParticleSystem>();
		psSparks = gmeSparks.GetComponent<ParticleSystem>();
		psSmoke = gmeSmoke.GetComponent<ParticleSystem>();
		psFlare.Stop();
		psSparks.Stop();
		psSmoke.Stop();
		Lab3D.psWorlds.Add(psSmoke);
	}

	/// <summary>
	/// Runs after every Update, so the helper sees the particle systems after this frame's Play and
	/// Stop calls.
	/// </summary>
	private void LateUpdate()
	{
		LabRongQi.PSXiuZheng_RS_Smoke(psSparks);
		LabRongQi.PSXiuZheng_RS_Smoke(psSmoke);
	}

	private void Update()
	{
		gmePS.transform.position = base.transform.position;
		float a = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("热能J")];
		float b = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("自身势能J")];
		// Offset is 0.04·(1 − (a+b)/0.01): a+b = 0.01 gives 0, a+b = 0.005 gives 0.02. The smoke
		// sits 0.005 lower.
		gmeFlare.transform.localPosition = new Vector3(0f, 0f, 0.04f - (0.04f * (a + b) / 0.01f));
		gmeSmoke.transform.localPosition = new Vector3(0f, 0f, 0.04f - (0.04f * (a + b) / 0.01f) - 0.005f);
		for (int g = 0; g < labObj.chemContainer.fcs.Count; g++)
		{
			// The entry's speed is set every frame, and the entry is disabled once b reaches
			// 0.003, the same threshold at which the colour fades to black.
			if (labObj.chemContainer.fcs[g].name == "C_0002._冰_(s)")
			{
				labObj.chemContainer.fcs[g].fSpeed = 0.0001f;
				if (b >= 0.003f)
				{
					labObj.chemContainer.fcs[g].isEnabled = false;
				}
				else
				{
					labObj.chemContainer.fcs[g].isEnabled = true;
				}
			}
		}
		// Vertices below the flare's z collapse onto the axis at that z, so the shape shortens as
		// the flare moves. This code never restores those vertices, so the shortening is
		// permanent.
		Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < mesh.vertexCount; i++)
		{
			if (vertices[i].z < gmeFlare.transform.localPosition.z)
			{
				vertices[i].y = 0f;
				vertices[i].z = gmeFlare.transform.localPosition.z;
				vertices[i].x = 0f;
			}
		}
		mesh.vertices = vertices;
		// Each channel scales by 1 − b/0.003: b = 0.0015 halves it, and b ≥ 0.003 clamps it to 0.
		float red = 0.85490197f * (1f - b / 0.003f);
		if (red < 0f)
		{
			red = 0f;
		}
		float green = 0.40392157f * (1f - b / 0.003f);
		if (green < 0f)
		{
			green = 0f;
		}
		float blue = 0.050980393f * (1f - b / 0.003f);
		if (blue < 0f)
		{
			blue = 0f;
		}
		Color color = new Color(red, green, blue);
		if (labObj.chemContainer.wendu > 300f)
		{
			// Above 300 degrees the red channel is boosted: at 427.5, (127.5)/255 = 0.5, divided
			// by 4 gives 0.125 added to red, capped at 1. In that branch the saturation and bloom
			// values are left unchanged.
			float hotRed = (labObj.chemContainer.wendu - 300f) / 255f;
			if (hotRed > 1f)
			{
				hotRed = 1f;
			}
			hotRed /= 4f;
			hotRed += color.r;
			if (hotRed > 1f)
			{
				hotRed = 1f;
			}
			gmeShapeTongsi.GetComponent<MeshRenderer>().material.color = new Color(hotRed, color.g, color.b);
		}
		else
		{
			gmeShapeTongsi.GetComponent<MeshRenderer>().material.color = color;
			float effectAmount = 0.82f * (1f - b / 0.003f);
			if (effectAmount < 0f)
			{
				effectAmount = 0f;
			}
			gmeShapeTongsi.GetComponent<MeshRenderer>().material.SetFloat("_SaturationAmount", effectAmount);
			effectAmount = 0.48f * (1f - b / 0.003f);
			if (effectAmount < 0f)
			{
				effectAmount = 0f;
			}
			gmeShapeTongsi.GetComponent<MeshRenderer>().material.SetFloat("_BloomAmount", effectAmount);
		}
		string parentName = labObj.parentName;
		float d = 0f;
		// d comes back through the out parameter; a positive d counts as being above the parent's
		// liquid.
		LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out d);
		if (labObjectChem != null)
		{
			labObj.parentName = labObjectChem.name;
			labObj.chemContainer.parentLabObj = labObjectChem;
			if (d > 0f)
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
		// A change of parent, including entering or leaving one, flags the container's reactions
		// for recomputation.
		if (parentName != labObj.parentName)
		{
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}
		float vapourRatio = 0f;
		if (labObjectChem != null)
		{
			float waterMol = 0f;
			int yPIndex = labObjectChem.chemContainer.GetYPIndex("C_0001._水_(l)");
			if (yPIndex != -1)
			{
				waterMol = labObjectChem.chemContainer.yp_mol[yPIndex];
			}
			// Guards the division when the parent holds almost no gas.
			if (labObjectChem.chemContainer.all_qiti_mol < 1E-10)
			{
				vapourRatio = 0f;
			}
			else
			{
				vapourRatio = waterMol / labObjectChem.chemContainer.all_qiti_mol;
			}
		}
		if (labObj.chemContainer.isInParentLiquid)
		{
			vapourRatio = 0f;
			if (labObjectChem == null)
			{
				labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20f) / 10f;
			}
			else
			{
				// While in the parent's liquid, the gap to the parent's temperature shrinks by a
				// tenth each frame: 120 against 20 gives 110, then 100.
				labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - labObjectChem.chemContainer.wendu) / 10f;
			}
		}
		if (vapourRatio > 0.1)
		{
			if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("热能J")] > 0f && labObj.chemContainer.wendu > 200f)
			{
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
				// Play is called only on the frame burning starts, so running systems are not
				// restarted every frame.
				if (iHeatingType_Cu == 0)
				{
					psFlare.Play();
					psSparks.Play();
					psSmoke.Play();
				}
				iHeatingType_Cu = 3;
			}
		}
		else
		{
			iHeatingType_Cu = 0;
			psFlare.Stop();
			psSparks.Stop();
			psSmoke.Stop();
		}
		// The negated test also catches NaN, and it clamps negative heat to zero and stops the
		// effects.
		if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("热能J")] > 0f))
		{
			labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("热能J")] = 0f;
			iHeatingType_Cu = 0;
			psFlare.Stop();
			psSparks.Stop();
			psSmoke.Stop();
		}
		if (iHeatingType_Cu == 3)
		{
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
		}
		else
		{
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		}
		if (iHeatingType_Cu == 3)
		{
			labObj.chemContainer.wendu = 1000f;
		}
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		// The link properties are refreshed again so that linked objects see the position left by
		// FixPosition and FixVelocity.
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
		// While the object is on the hand layer and the mouse is down, the object does not follow
		// its links.
		if (base.gameObject.layer == LayerMask.NameToLayer("HandRightModelLayer") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Non-"柔性连接" links snap the object to the link's position plus its stored offset. The
			// other links only match z, and only while held or when this is the sole link.
			if (linkedTo.linkType != "柔性连接")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("HandRightModelLayer") || labObj.linkedTos.Count == 1)
			{
				GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
			}
		}
	}

	/// <summary>
	/// gmePS was unparented in Start, so it must be destroyed explicitly. Removing the smoke system
	/// keeps psWorlds from holding a destroyed system.
	/// </summary>
	private void OnDestroy()
	{
		Lab3D.psWorlds.Remove(psSmoke);
		UnityEngine.Object.DestroyImmediate(gmePS);
	}
}
