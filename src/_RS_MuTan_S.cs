/*
 * Simulates one burning-sample lab item whose remaining amount of "p002_cao_chuzilizhao" drives
 * its size, colour, heating state and flare and spark effects. Awake registers it with Lab3D, and
 * Start then seeds its chemical container and stops both particle systems. Each Update finds which
 * container the flare point sits in and reads that container's gas fraction or liquid temperature.
 * That fraction sets fanYingSpeed, turns the flare on or off and tints both cubes. LateUpdate
 * keeps live sparks inside the container's wall profile, and the link methods at the end of Update
 * sync linked objects.
 */
using UnityEngine;

public partial class _RS_MuTan_S : MonoBehaviour
{
	public GameObject gmeFlare;
	public GameObject gmeSparks;
	public GameObject gmeCubeMuTan1;
	public GameObject gmeCubeMuTan2;
	public GameObject gmeQianBi1;
	public GameObject gmeQianBi2;

	Quaternion qQianBi1;
	Quaternion qQianBi2;
	_MuTiaoDuan_S scriptMuTiaoDuan;
	ParticleSystem psFlare;
	ParticleSystem psSparks;
	Vector3 initGmeFlareLocalPosition;

	LabObjectChem labObj;

	void Awake()
	{
		// ObjNameNO is post-incremented, so the showName on the line below subtracts one to reuse
		// the same number. For example, 5 gives "chem008__5" and leaves the counter at 6.
		gameObject.name = "chem008__" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();

		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;

		labObj.parentName = "";
		labObj.isFreeObject = true;

		labObj.prefabName = "chem008";
		labObj.showName = "chem008__" + (Lab3D.ObjNameNO - 1);

		labObj.settingDialogName = "";

		labObj.scale0 = transform.localScale;

		// Position is kept inside the desktop bounds, with y held 0.005 above the desktop floor.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y - 0.0f, Lab3D.labScene.desktopMax.z - 0.0f);

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;

		Lab3D.AddTCBoxA(labObj, "chem008_tcbox");

		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isCastShadows = true;

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		labObj.labMenu.isShowing = false;

		labObj.labMenu.menuPosition = new Vector3(30, 30, 0);

		labObj.labMenu.iCount = 3;
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.strMenu[0] = "";
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = "重置";
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.strMenu[2] = "设置";
		labObj.labMenu.iMenuState[2] = 2;

		labObj.chemContainer.isShowWDAndQY = false;

		Lab3D.labObjs.Add(labObj);
	}

	void Start()
	{
		// The local offset is captured before the flare is detached, because Update rebuilds the
		// flare's world position from it every frame.
		initGmeFlareLocalPosition = gmeFlare.transform.localPosition;

		gmeFlare.transform.SetParent(null);

		// Restores the pose stored in Awake, building rotation from identity plus eulerAngles0.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.fMaxV = 1;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

		qQianBi1 = gmeQianBi1.transform.rotation;
		qQianBi2 = gmeQianBi2.transform.rotation;

		// Clears the container before adding 0.1 of the sample. Update divides by that 0.1 to get
		// a 0 to 1 fraction remaining.
		labObj.chemContainer.ClearYP();

		labObj.mass = 0.01f;

		labObj.chemContainer.AddYP("p002_cao_chuzilizhao", 0.1f);
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("p002_cao_chuzilizhao")] = 1;

		labObj.chemContainer.fanYingSpeed = 0.5f;

		psFlare = gmeFlare.GetComponent<ParticleSystem>();
		psSparks = gmeSparks.GetComponent<ParticleSystem>();

		// Both effects start off, and only Update's high-gas, hot branch plays them.
		psFlare.Stop();
		psSparks.Stop();
	}

	void LateUpdate()
	{
		// Sparks are only adjusted while they play inside a parent container, which is looked up
		// by name.
		if (psSparks.isPlaying == false)
			return;
		if (labObj.parentName == "")
			return;

		LabObjectChem labObjChem = null;
		foreach (LabObject labObj2 in Lab3D.labObjs)
		{
			if (labObj2.name == labObj.parentName)
			{
				labObjChem = labObj2 as LabObjectChem;
				break;
			}
		}
		if (labObjChem == null)
			return;

		float ySong = 0.001f;
		// Works in the parent's local space, with v9 as the spark emitter's position in that
		// space.
		Vector3 v9 = labObjChem.gmeObj.transform.InverseTransformPoint(psSparks.transform.position);
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[psSparks.particleCount];
		int particleCount = psSparks.GetParticles(particles);
		for (int i = 0; i < particleCount; i++)
		{
			Vector3 vl = labObjChem.gmeObj.transform.InverseTransformPoint(particles[i].position);
			float hl = vl.y;
			float ll = vl.x;
			float ml = vl.z;

			float ddxl = ll - v9.x;
			float ddzl = ml - v9.z;
			float wxl = Mathf.Sqrt(ddxl * ddxl + ddzl * ddzl);
			float radl = Math3D.XYToRad(ddxl, ddzl);
			// Each frame pushes a particle 0.01 per second further out horizontally from the
			// emitter, keeping its angle from Math3D.XYToRad.
			wxl += 0.01f * Time.deltaTime;
			ll = v9.x + wxl * Mathf.Cos(radl);
			ml = v9.z + wxl * Mathf.Sin(radl);

			// Particles that fall below the container floor plus ySong are sent far away with zero
			// lifetime, which removes them.
			if (hl < labObjChem.labRongQi.HRStep[0, 0] + ySong)
			{
				particles[i].position = new Vector3(0, 10000, 0);
				particles[i].remainingLifetime = 0;
				continue;
			}

			float wl = Mathf.Sqrt(ll * ll + ml * ml);
			bool isOut = false;
			// Finds the HRStep band containing the height. Particles above the last band match no
			// band and are kept.
			for (int hrCount = 0; hrCount < labObjChem.labRongQi.HRCount - 1; hrCount++)
			{
				if (hl >= labObjChem.labRongQi.HRStep[hrCount, 0] && hl < labObjChem.labRongQi.HRStep[hrCount + 1, 0])
				{
					// Linearly interpolates the wall radius at height hl and subtracts ySong. For
					// example, with rows (0, 0.02) and (0.1, 0.03) and hl of 0.05, rl is 0.02 +
					// 0.5 * 0.01 - 0.001 = 0.024.
					float rl = labObjChem.labRongQi.HRStep[hrCount, 1] + (1.0f - (labObjChem.labRongQi.HRStep[hrCount + 1, 0] - hl) / (labObjChem.labRongQi.HRStep[hrCount + 1, 0] - labObjChem.labRongQi.HRStep[hrCount, 0])) * (labObjChem.labRongQi.HRStep[hrCount + 1, 1] - labObjChem.labRongQi.HRStep[hrCount, 1]) - ySong;
					if (wl > rl)
					{
						particles[i].position = new Vector3(0, 10000, 0);
						particles[i].remainingLifetime = 0;
						isOut = true;
					}
					break;
				}
			}

			if (isOut == false)
				particles[i].position = labObjChem.gmeObj.transform.TransformPoint(new Vector3(ll, hl, ml));
		}
		psSparks.SetParticles(particles, particleCount);
	}

	void Update()
	{
		gmeFlare.transform.position = transform.position + initGmeFlareLocalPosition;

		float belowHeatingChuZiLiZhaoV = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("p002_cao_chuzilizhao")];
		// The fraction of the initial 0.1 that remains. For example, 0.05 gives a scale of 0.5 and
		// a cube of 0.0055 x 0.0085 x 0.0035.
		float belowHeatingChuZiLiZhaoScale = belowHeatingChuZiLiZhaoV / 0.1f;
		gmeCubeMuTan1.transform.localScale = new Vector3(0.011f * belowHeatingChuZiLiZhaoScale, 0.017f * belowHeatingChuZiLiZhaoScale, 0.007f * belowHeatingChuZiLiZhaoScale);

		string parentNameOld = labObj.parentName;
		float upV;
		// A positive upV means the flare point is above the parent's liquid.
		LabObjectChem parentObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFlare.transform.position, out upV);
		if (parentObj != null)
		{
			labObj.parentName = parentObj.name;
			labObj.chemContainer.parentLabObj = parentObj;
			if (upV > 0)
				labObj.chemContainer.isInParentLiquid = false;
			else
				labObj.chemContainer.isInParentLiquid = true;
		}
		else
		{
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
			labObj.chemContainer.isInParentLiquid = false;
			parentObj = null;
		}

		if (parentNameOld != labObj.parentName)
		{
			// A parent change flags the container so its reactions are re-evaluated.
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}

		// The default of 0.21 applies when there is no parent container, and it lands in the
		// middle band below.
		float qiTiNongDu = 0.21f;
		if (parentObj != null)
		{
			if (labObj.chemContainer.isInParentLiquid)
			{
				qiTiNongDu = 0;
				// Temperature moves a tenth of the gap toward the liquid each frame, so 500 next
				// to 300 becomes 480.
				labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - parentObj.chemContainer.wendu) / 10.0f;
			}
			else
			{
				float qiTiMol = 0;
				int qiTiIndex = parentObj.chemContainer.GetYPIndex("p001_cao_tanhuang");
				if (qiTiIndex != -1)
					qiTiMol = parentObj.chemContainer.yp_mol[qiTiIndex];

				// A near-zero gas total is treated as no gas, which avoids dividing by zero.
				if (parentObj.chemContainer.all_qiti_mol < 0.0000000001f)
					qiTiNongDu = 0;
				else
					qiTiNongDu = qiTiMol / parentObj.chemContainer.all_qiti_mol;
			}
		}

		// Above 0.3 the reaction speeds up, and effects start only if the sample is already hot.
		// Between 0.03 and 0.3 it runs at the normal speed with effects off. At 0.03 or below
		// heating is cancelled.
		if (qiTiNongDu > 0.3f)
		{
			labObj.chemContainer.fanYingSpeed = 2.0f;
			if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
			{
				if (psFlare.isPlaying == false)
				{
					psFlare.Play();
					psSparks.Play();
				}
			}
		}
		else
		{
			if (qiTiNongDu > 0.03f)
			{
				labObj.chemContainer.fanYingSpeed = 0.5f;
				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
				{
					psFlare.Stop();
					psSparks.Stop();
				}
			}
			else
			{
				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
				{
					psFlare.Stop();
					psSparks.Stop();
				}
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			}
		}

		if (labObj.chemContainer.wendu > 300.0f)
		{
			if (belowHeatingChuZiLiZhaoV > 0 && labObj.chemContainer.wendu > 400.0f)
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
			if (belowHeatingChuZiLiZhaoV <= 0)
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			// While hot, the temperature is held at 400 or more.
			if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && labObj.chemContainer.wendu < 400)
				labObj.chemContainer.wendu = 400;

			// Glow level from temperature. For example, 370 gives (370 - 270) / 200 = 0.5.
			float liqigaodu = (labObj.chemContainer.wendu - 270) / 200.0f;
			if (liqigaodu > 1.0f)
				liqigaodu = 1.0f;

			if (belowHeatingChuZiLiZhaoV > 0 && labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && qiTiNongDu > 0.3f)
				liqigaodu = 1.0f;
			else if (belowHeatingChuZiLiZhaoV > 0 && labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && qiTiNongDu <= 0.21f && qiTiNongDu > 0.03f)
				liqigaodu = liqigaodu * (qiTiNongDu - 0.03f) / 0.18f;
			else if (qiTiNongDu <= 0.03f || belowHeatingChuZiLiZhaoV == 0)
				liqigaodu = 0;

			// At a glow of 0 both channels are 26/255, about 0.102, which matches the cold grey
			// below. A glow of 0.5 gives about (0.502, 0.227, 0).
			float v = (204 * liqigaodu + 26) / 255.0f;
			float s = (64 * liqigaodu + 26) / 255.0f;

			gmeCubeMuTan1.GetComponent<MeshRenderer>().material.color = new Color(v, s, 0);
			gmeCubeMuTan2.GetComponent<MeshRenderer>().material.color = new Color(v, s, 0);
		}
		else
		{
			// When the sample is below 300 but still hot, the last colour is left unchanged.
			if (labObj.chemContainer.iHeatingType != LabChem.HEATING_TYPE_HOT)
			{
				gmeCubeMuTan1.GetComponent<MeshRenderer>().material.color = new Color(0.102f, 0.102f, 0.102f);
				gmeCubeMuTan2.GetComponent<MeshRenderer>().material.color = new Color(0.102f, 0.102f, 0.102f);
			}
		}

		// Clamps the amount at zero and shuts off heating and effects once the sample is used up.
		if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("p002_cao_chuzilizhao")] <= 0)
		{
			labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("p002_cao_chuzilizhao")] = 0;
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

			psFlare.Stop();
			psSparks.Stop();
		}

		// The rotation is rebuilt from the stored base each frame, so the tilt tracks the amount
		// used and does not accumulate. Half used gives -0.75 degrees about z.
		float qianBiSpeed = 1.0f - belowHeatingChuZiLiZhaoV / 0.1f;
		gmeQianBi1.transform.rotation = qQianBi1;
		gmeQianBi1.transform.Rotate(0.0f, 0.0f, -1.5f * qianBiSpeed);
		gmeQianBi2.transform.rotation = qQianBi2;
		gmeQianBi2.transform.Rotate(0.0f, 0.0f, -1.5f * qianBiSpeed);

		// Link positions are published, applied, then clamped by FixPosition, and published again
		// so linked objects read the clamped position.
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
		// Publishes this object's current world position to every link that follows it.
		foreach (Lab3D.LinkToProperty ltPro in labObj.linkToPropertys)
		{
			ltPro.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Links are not applied while the object is on the Ignore Raycast layer and the mouse is
		// down.
		if (gameObject.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == Lab3D.MouseState.MouseDown)
			return;

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// A non-default link type makes the body kinematic and snaps it to the linked position
			// plus its offset.
			if (linkedTo.linkType != "默认按层设置")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				//位置
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}

			// A default link only copies the linked object's z, and only when the object is on the
			// Ignore Raycast layer or has exactly one link.
			if (labObj.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast") || labObj.linkedTos.Count == 1)
			{
				GameObject gme1 = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme1.transform.position.z);
			}
		}
	}
}
