/*
 * Drives a lab object whose "Mg" amount sizes a strip model, and whose surroundings decide whether
 * flare, spark, smoke and light effects run. Awake builds a LabObjectChem and registers it with
 * Lab3D, including position limits, one link-to point and a three-entry menu. Start restores the
 * saved transform and seeds the sealed container with 0.05 of "Mg". Each Update rescales the
 * visuals from the remaining "Mg" and finds the container holding the particle anchor. It reads
 * gas fractions from that container and starts or ramps down the effects. Finally it recomputes
 * mass, sets rigidbody state for dragging and updates link positions.
 */
using UnityEngine;

public class _RS_MeiTiao_S032 : MonoBehaviour
{
	private Mesh mesh;

	public GameObject gmeMeiTiao;

	public GameObject gmePS;

	public GameObject gmeIn;

	public GameObject gmeFlare;

	public GameObject gmeSparks;

	public GameObject gmeSmoke_Mg_O2;

	public GameObject gmeSmoke_Mg_Cl2;

	public GameObject gmePointLight;

	public GameObject gmeCanBeFired;

	public GameObject gmeCollider;

	private ParticleSystem psFlare;

	private ParticleSystem psSparks;

	private ParticleSystem psSmoke_Mg_O2;

	private ParticleSystem psSmoke_Mg_Cl2;

	public ParticleSystem psSmoke_Smoke;

	private LabObjectChem labObj;

	private int iHeatingType_Mg;

	private bool isPSStoping;

	private bool isPSStarting;

	private bool isFirstSelected;

	private void Awake()
	{
		base.gameObject.name = "烧杯" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "RS/R/RS_MeiTiao_S032";
		labObj.isFreeObject = true;
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		// The rigidbody flags are stored so that Start, and Update whenever the object is not
		// being dragged, can restore them.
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
		// The minimum Y is 0.005 above the desktop here, but Update rebuilds it every frame and
		// lowers it as the strip shrinks.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = base.transform.localEulerAngles;
		// This link point's position is overwritten each frame by UpdateLinkToPropertys with this
		// object's world position.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "渣漏斗";
		linkToProperty.linkNameSW = "SW_632";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0.03f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0.0011f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "Lab_BoxA_S032");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount must match the lengths of both arrays, which are sized 3 below.
		labObj.labMenu.iCount = 3;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.isShowing = false;
		labObj.labMenu.strMenu[0] = "修改名称";
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = "放置烧杯";
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.strMenu[2] = "删除烧杯";
		labObj.labMenu.iMenuState[2] = 2;
		labObj.settingDialogName = "";
		labObj.chemContainer.isShowWDAndQY = false;
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// gmePS is detached from this object, so Update must place it every frame and OnDestroy
		// must destroy it separately.
		gmePS.transform.SetParent(null);
		(Resources.Load("RS/M/RS_MiHuoYaoYanShe_S032", typeof(Material)) as Material).renderQueue = 2010;
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		// The rotation is reset to identity before Rotate, so the result equals the saved angles
		// instead of adding to the current rotation.
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		iHeatingType_Mg = 0;
		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.fMaxV = 5E-05f;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		labObj.chemContainer.ClearYP();
		// This mass is temporary, because Update rebuilds labObj.mass every frame.
		labObj.mass = 0.01f;
		labObj.chemContainer.AddYP("Mg", 0.05f);
		// Update relies on this "Mg" entry existing, because it indexes yp_mol with
		// GetYPIndex("Mg") without checking for -1.
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Mg")] = 1;
		psFlare = gmeFlare.GetComponent<ParticleSystem>();
		psSparks = gmeSparks.GetComponent<ParticleSystem>();
		psSmoke_Mg_O2 = gmeSmoke_Mg_O2.GetComponent<ParticleSystem>();
		psSmoke_Mg_Cl2 = gmeSmoke_Mg_Cl2.GetComponent<ParticleSystem>();
		psFlare.Stop();
		psSparks.Stop();
		psSmoke_Mg_O2.Stop();
		gmePointLight.GetComponent<Light>().enabled = false;
		// These two systems are registered in Lab3D.psWorlds, and OnDestroy removes them.
		Lab3D.psWorlds.Add(psSmoke_Mg_O2);
		Lab3D.psWorlds.Add(psSmoke_Mg_Cl2);
	}

	private void LateUpdate()
	{
		// This runs after every Update, so the correction sees the particle settings chosen in
		// that frame.
		LabRongQi.PSXiuZheng_RS_Smoke(psSparks);
		LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_Mg_O2);
		LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_Mg_Cl2);
	}

	private void Update()
	{
		if (isFirstSelected && base.gameObject.layer == LayerMask.NameToLayer("LabItemCanLink") && Lab3D.mouseState == MouseState.MouseDown)
		{
			base.gameObject.transform.eulerAngles = Vector3.zero;
			labObj.limitMinEulerAngles = base.transform.localEulerAngles;
			isFirstSelected = false;
		}
		gmePS.transform.position = base.transform.position;
		float mgMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")];
		// The scale is the remaining fraction of the 0.05 start: 0.025 mol gives 0.5.
		gmeMeiTiao.transform.localScale = new Vector3(1f, mgMol / 0.05f, 1f);
		gmeCollider.transform.localScale = new Vector3(1f, mgMol / 0.05f, 1f);
		// gmeIn moves up as the strip shrinks. At a ratio of 0.5, y = 0.0735 - 0.03675 = 0.03675.
		gmeIn.transform.localPosition = new Vector3(0f, 0.0735f - 0.0735f * mgMol / 0.05f, 0f);
		// The same offset is subtracted from the minimum Y, so the object can move lower as the
		// strip gets shorter.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f - (0.0735f - 0.0735f * mgMol / 0.05f), Lab3D.labScene.desktopMin.z + 0f);
		gmePS.transform.position = gmeIn.transform.position;
		gmeCanBeFired.transform.localPosition = gmeIn.transform.localPosition;
		string parentName = labObj.parentName;
		float rangeY = 0f;
		// The container lookup uses the particle anchor, which now sits at gmeIn. A positive
		// rangeY is treated as being above the liquid.
		LabObjectChem labObject = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmePS.transform.position, out rangeY);
		if (labObject != null)
		{
			labObj.parentName = labObject.name;
			labObj.chemContainer.parentLabObj = labObject;
			if (rangeY > 0f)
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
			labObject = null;
		}
		// A change of container, including leaving one, flags the automatic reaction for an
		// update.
		if (parentName != labObj.parentName)
		{
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}
		float gas1Fraction;
		float gas2Fraction;
		if (labObject != null)
		{
			float gas1Mol = 0f;
			float gas2Mol = 0f;
			int yPIndex = labObject.chemContainer.GetYPIndex("Gas1");
			if (yPIndex != -1)
			{
				gas1Mol = labObject.chemContainer.yp_mol[yPIndex];
			}
			yPIndex = labObject.chemContainer.GetYPIndex("Gas2");
			if (yPIndex != -1)
			{
				gas2Mol = labObject.chemContainer.yp_mol[yPIndex];
			}
			// The 1E-10 guard avoids dividing by an empty gas total. For example, Gas1 0.002 out
			// of 0.01 gives 0.2.
			if (labObject.chemContainer.all_qiti_mol < 1E-10)
			{
				gas1Fraction = 0f;
				gas2Fraction = 0f;
			}
			else
			{
				gas1Fraction = gas1Mol / labObject.chemContainer.all_qiti_mol;
				gas2Fraction = gas2Mol / labObject.chemContainer.all_qiti_mol;
			}
		}
		else
		{
			// Outside any container, fixed fractions are used: 0.21 for Gas1 and 0 for Gas2.
			gas1Fraction = 0.21f;
			gas2Fraction = 0f;
		}
		// In liquid, both fractions are zeroed so the effects go out. Temperature moves a tenth of
		// the gap each frame toward the container's value, or toward 20 if there is none: 300
		// becomes 272.
		if (labObj.chemContainer.isInParentLiquid)
		{
			gas1Fraction = 0f;
			gas2Fraction = 0f;
			if (labObject != null)
			{
				labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - labObject.chemContainer.wendu) / 10f;
			}
			else
			{
				labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20f) / 10f;
			}
		}
		// Ignition needs either fraction above 0.1, "Mg" above 0, and a temperature above 300. If
		// the fractions pass but the other two tests fail, the state stays unchanged.
		if (gas1Fraction > 0.1f || gas2Fraction > 0.1f)
		{
			if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] > 0f && labObj.chemContainer.wendu > 300f)
			{
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
				// An iHeatingType_Mg of 0 means the effects are not running. On the first burning
				// frame the flare starts small and isPSStarting ramps it up.
				if (iHeatingType_Mg == 0)
				{
					psFlare.Play();
					psSparks.Play();
					if (gas1Fraction > 0.1f)
					{
						psSmoke_Mg_O2.Play();
					}
					if (gas2Fraction > 0.1f)
					{
						psSmoke_Mg_Cl2.Play();
					}
					psFlare.startSize = 0.030000001f;
					psFlare.startSpeed = 0.015000001f;
					psFlare.gravityModifier = -0.21000001f;
					psSparks.startSpeed = 0.15f;
					isPSStarting = true;
					isPSStoping = false;
					gmePointLight.GetComponent<Light>().enabled = true;
				}
				iHeatingType_Mg = 3;
				// These checks restart a smoke system when its gas fraction rises above 0.1 after
				// ignition.
				if (gas1Fraction > 0.1f && !psSmoke_Mg_O2.isPlaying)
				{
					psSmoke_Mg_O2.Play();
				}
				if (gas2Fraction > 0.1f && !psSmoke_Mg_Cl2.isPlaying)
				{
					psSmoke_Mg_Cl2.Play();
				}
			}
		}
		else
		{
			// Without enough of either gas, the effects ramp down and the light turns off.
			iHeatingType_Mg = 0;
			isPSStoping = true;
			gmePointLight.GetComponent<Light>().enabled = false;
		}
		// The negated test also catches NaN. The amount is clamped to 0 and the effects ramp down.
		if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] > 0f))
		{
			labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] = 0f;
			iHeatingType_Mg = 0;
			isPSStoping = true;
			gmePointLight.GetComponent<Light>().enabled = false;
		}
		// Stopping takes priority over starting. startSize drops by 0.1 per second, so going from
		// 0.1 to below 0.01 takes about 0.9 s before all four systems stop.
		if (isPSStoping)
		{
			psFlare.startSize -= 0.1f * Time.deltaTime;
			psFlare.startSpeed -= 0.05f * Time.deltaTime;
			psFlare.gravityModifier += 0.7f * Time.deltaTime;
			psSparks.startSpeed -= 0.5f * Time.deltaTime;
			if (psFlare.startSize < 0.01f)
			{
				psFlare.Stop();
				psSparks.Stop();
				psSmoke_Mg_O2.Stop();
				psSmoke_Mg_Cl2.Stop();
				isPSStoping = false;
			}
		}
		else if (isPSStarting)
		{
			// Growing from 0.03 passes 0.1 after about 0.7 s. All values are then clamped to their
			// full settings.
			psFlare.startSize += 0.1f * Time.deltaTime;
			psFlare.startSpeed += 0.05f * Time.deltaTime;
			psFlare.gravityModifier -= 0.7f * Time.deltaTime;
			psSparks.startSpeed += 0.5f * Time.deltaTime;
			if (psFlare.startSize > 0.1f)
			{
				psFlare.startSize = 0.1f;
				psFlare.startSpeed = 0.05f;
				psFlare.gravityModifier = -0.7f;
				psSparks.startSpeed = 0.5f;
				isPSStarting = false;
			}
		}
		if (psFlare.isPlaying && !isPSStoping && !isPSStarting)
		{
			// The steady size follows the Gas1 fraction. A fraction of 0.21 gives 0.1, 1.0 gives
			// 0.2, and 0 gives about 0.073. Spark speed scales the same way around 0.5.
			psFlare.startSize = 0.1f + (gas1Fraction - 0.21f) / 0.79f * 0.1f;
			psSparks.startSpeed = 0.5f + (gas1Fraction - 0.21f) / 0.79f * 0.5f;
		}
		if (psFlare.isPlaying)
		{
			// The extra smoke plays only while the flare is active outside any container.
			if (labObject != null)
			{
				psSmoke_Smoke.Stop();
			}
			else if (!psSmoke_Smoke.isPlaying)
			{
				psSmoke_Smoke.Play();
			}
		}
		else
		{
			psSmoke_Smoke.Stop();
		}
		// Mass is rebuilt each frame from the rigidbody mass, plus yp_zhiliang × 0.001 for every
		// "WuTai1" entry, plus the masses of linked objects that are not being dragged.
		labObj.mass = 0f;
		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
		if (body != null)
		{
			labObj.mass = body.mass;
		}
		for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
		{
			if (labObj.chemContainer.yp[i].wutai == "WuTai1")
			{
				labObj.chemContainer.iType[i] = 1;
				labObj.mass += labObj.chemContainer.yp_zhiliang[i] * 0.001f;
			}
		}
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject labObject2 = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState != MouseState.MouseDown || labObject2.gmeObj.layer != LayerMask.NameToLayer("LabItemCanLink"))
			{
				labObj.mass += labObject2.mass;
			}
		}
		// While dragged (layer LabItemCanLink with the mouse down), gravity is off and velocity is
		// zeroed. Otherwise the stored flags return and only vertical velocity is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer("LabItemCanLink") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
			Lab3D.GetChildGameObjectByName(base.gameObject, "ChildObject1").SetActive(true);
		}
		else
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
			}
			Lab3D.GetChildGameObjectByName(base.gameObject, "ChildObject1").SetActive(false);
		}
		if (gmePointLight.GetComponent<Light>().enabled)
		{
			// The intensity is redrawn from 1 to 2 each frame, which makes the light flicker.
			gmePointLight.GetComponent<Light>().intensity = Random.Range(1f, 2f);
		}
		if (iHeatingType_Mg == 3)
		{
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
		}
		else
		{
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		}
		if (iHeatingType_Mg == 3)
		{
			// While the effects run, the temperature is held at 310. That is above the 300
			// threshold, so burning continues until the gas, the "Mg" or immersion in liquid stops
			// it.
			labObj.chemContainer.wendu = 310f;
		}
		// The link updates run both before and after FixPosition and FixVelocity, so the link
		// points and snapped transform reflect the corrected position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		UpdateTransFormForLink();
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
		// While the object is being dragged, linked positions are not applied.
		if (base.gameObject.layer == LayerMask.NameToLayer("LabItemCanLink") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Any link type other than "渣漏斗" makes the object kinematic, places it at the linker's
			// property position plus the relative offset, and sets its rotation to (90, 0, 90).
			if (linkedTo.linkType != "渣漏斗")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				labObj.gmeObj.transform.localEulerAngles = new Vector3(90f, 0f, 90f);
				continue;
			}
			// A "渣漏斗" link is applied only on the LabItemCanLink layer or when it is the only
			// link.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("LabItemCanLink") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			// Only the z coordinate is copied from the linked object; x and y stay as they are.
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
		}
	}

	private void OnDestroy()
	{
		Lab3D.psWorlds.Remove(psSmoke_Mg_O2);
		Lab3D.psWorlds.Remove(psSmoke_Mg_Cl2);
		// gmePS was detached in Start, so it is not destroyed with this object and is removed
		// here.
		Object.DestroyImmediate(gmePS);
	}
}
