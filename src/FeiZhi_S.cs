/*
 * Sets up a lab object with a sealed chemical container and runs a small ignition state machine on
 * it. Awake registers a LabObjectChem in Lab3D.labObjs, with desktop position limits, fixed
 * rotation, one link point and a menu. Start puts 0.1 mol of one substance in the container. Each
 * Update, iDianRanState steps from 1 (helper object moving in) to 2 (burning) and on to 0 or -1
 * (stopped). While burning, the body mesh shrinks and fades with the remaining amount, and the
 * oxygen fraction around the body sets the flame size or puts it out. Update then handles physics
 * while the object is held and applies link positions.
 */
using UnityEngine;

public partial class FeiZhi_S : MonoBehaviour
{
	private Material mat_Body;
	public GameObject gmeBodyCube;
	public GameObject gmeFire;
	private GameObject gmeSmoke;
	public GameObject gmeHuoChai;
	/// <summary>
	/// Ignition state: 1 while the helper object approaches, 2 while burning, 0 after cancel, -1
	/// after the flame goes out.
	/// </summary>
	public int iDianRanState;
	public LabObjectChem labObj;
	/// <summary>
	/// Heating flag: 3 means heating is on and 0 means off; it is mirrored into
	/// chemContainer.iHeatingType each burning frame.
	/// </summary>
	private float iHeatingType_HC;
	private float _addiTween;
	private float _KongQiStartSize;
	private ParticleSystem psFire;
	private bool _zhenDang;
	private float startTimeZD;
	private bool isShaking;
	Vector3 backupPosition;
	Vector3 backupeulerAngles;
	/// <summary>
	/// Last flame world position sampled by ZhengDangXiMie; Vector3.zero means no sample has been
	/// taken yet.
	/// </summary>
	private Vector3 OldPos;

	private void Awake()
	{
		// The counter is post-incremented, so showName below subtracts 1 to show the same number
		// as the object name.
		gameObject.name = "试管" + Lab3D.ObjNameNO++;
		gmeHuoChai.SetActive(value: false);
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.isFreeObject = true;
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is limited to the scene desktop box on every axis; the zero offsets leave the
		// box unchanged.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		// Rotation is fixed on all three axes.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "试管";
		linkToProperty.linkNameSW = "试管";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = -0.001f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "试管");
		labObj.isMenuEnable = false;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f);
		// iCount is 2, but only entry 0 gets a label and an enabled state here.
		labObj.labMenu.iCount = 2;
		labObj.labMenu.strMenu = new string[2];
		labObj.labMenu.strMenu[0] = "撞击";
		labObj.labMenu.iMenuState = new int[2];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.AddYP("二氧化氮四氧化二氮", 0.1f);
		labObj.chemContainer.fMaxV = 1f;
		// The container maximum is set after the substance is added, and the substance's iType
		// slot is set to 1 through its index lookup.
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("二氧化氮四氧化二氮")] = 1;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "火焰_Smoke");
		// Reading .material gives this renderer its own material instance, so the color changes in
		// Update affect only this object.
		mat_Body = gmeBodyCube.GetComponent<MeshRenderer>().material;
		// Smoke is stopped at start and plays only when a lit flame goes out.
		gmeSmoke.GetComponent<ParticleSystem>().Stop();
		psFire = gmeFire.GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if (labObj.isDianRaning)
		{
			// With exactly one object linked by this one, ignition is cancelled and the state goes
			// back to 0.
			if (labObj.linkedBys.Count == 1)
			{
				labObj.isDianRaning = false;
				iDianRanState = 0;
			}
			else if (iDianRanState == 1)
			{
				// Ignition happens once the helper object is within 0.03 units of this object's
				// origin.
				if (Vector3.Distance(gmeHuoChai.transform.position, gameObject.transform.position) < 0.03f)
				{
					labObj.isDianRaning = false;
					gmeHuoChai.SetActive(value: false);
					gmeFire.SetActive(value: true);
					if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
					{
						gmeFire.GetComponent<ParticleSystem>().Play();
					}
					_KongQiStartSize = 0.03f;
					gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
					iDianRanState = 2;
					iTween.Stop(gmeHuoChai);
					// The helper object goes back to its fixed local offset so a later ignition
					// starts from the same place.
					gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0f);
				}
				else if (Time.time - _addiTween > 1f)
				{
					// A 1-second MoveTo is started at most once per second, so it is not restarted
					// every frame while the helper is still travelling.
					iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f), 1f);
					_addiTween = Time.time;
				}
			}
		}
		if (iDianRanState == 2)
		{
			iHeatingType_HC = 3f;
			float fuelMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("二氧化氮四氧化二氮")];
			// Scale and color follow the remaining amount divided by the 0.1 mol start amount. At
			// 0.05 mol the ratio is 0.5, the scale is (0.5, 0.1776, 0.5) and red is (36+105)/255.
			gmeBodyCube.transform.localScale = new Vector3(fuelMol / 0.1f, fuelMol / 0.1f * 0.35521f, fuelMol / 0.1f);
			mat_Body.color = new Color((36f + 210f * fuelMol / 0.1f) / 255f, (31f + 211f * fuelMol / 0.1f) / 255f, (31f + 211f * fuelMol / 0.1f) / 255f);
			LabObjectChem labBeaker = null;
			string parentName = labObj.parentName;
			float outDistance = 0f;
			// Finds the container holding the body position; a positive outDistance leaves the
			// body out of its liquid, and zero or less puts the flame out.
			labBeaker = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeBodyCube.transform.position, out outDistance);
			if (labBeaker != null)
			{
				labObj.parentName = labBeaker.name;
				labObj.chemContainer.parentLabObj = labBeaker;
				if (outDistance > 0f)
				{
					labObj.chemContainer.isInParentLiquid = false;
				}
				else
				{
					labObj.chemContainer.isInParentLiquid = true;
					iDianRanState = -1;
					iHeatingType_HC = 0f;
					gmeFire.GetComponent<ParticleSystem>().Stop();
				}
			}
			else
			{
				labObj.parentName = "";
				labObj.chemContainer.parentLabObj = null;
				labObj.chemContainer.isInParentLiquid = false;
				labBeaker = null;
			}
			// A change of parent container makes the reaction logic update.
			if (parentName != labObj.parentName)
			{
				labObj.chemContainer.isAutoFanYingNeedUpdate = true;
			}
			float ratio = 0f;
			if (labBeaker != null)
			{
				float amount = 0f;
				int index = labBeaker.chemContainer.GetYPIndex("O2");
				if (index != -1)
				{
					amount = labBeaker.chemContainer.yp_mol[index];
				}
				// Guards against dividing by a near-zero gas amount; an empty gas phase counts as
				// no oxygen.
				if (labBeaker.chemContainer.all_qiti_mol < 1E-10)
				{
					ratio = 0f;
				}
				else
				{
					ratio = amount / labBeaker.chemContainer.all_qiti_mol;
				}
			}
			else
			{
				// In open air the oxygen fraction is taken as 0.21, and fuel burns down only here,
				// at 0.0005 mol/s, so 0.1 mol lasts 200 s.
				ratio = 0.21f;
				// A zero-size or stopped flame turns heating off, so no fuel is used.
				if (gmeFire.GetComponent<ParticleSystem>().startSize == 0f || !gmeFire.GetComponent<ParticleSystem>().isPlaying)
				{
					iHeatingType_HC = 0f;
				}
				if (iHeatingType_HC == 3f)
				{
					int index = labObj.chemContainer.GetYPIndex("二氧化氮四氧化二氮");
					if (labObj.chemContainer.yp_mol[index] > 0f)
					{
						labObj.chemContainer.yp_mol[index] -= 0.0005f * Time.deltaTime;
					}
				}
			}
			// Above 0.22 oxygen the flame grows linearly; a ratio of 0.5 gives 0.05*0.29+0.03 =
			// 0.0445.
			if (ratio > 0.22)
			{
				gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (ratio - 0.21f) + 0.03f;
				iHeatingType_HC = 3f;
			}
			else if (ratio > 0.03)
			{
				// Between 0.03 and 0.22, the flame grows by 0.02/s and drifts +x by 0.0066/s while
				// it is under 0.05 and left of center. Then it snaps to a fixed local position
				// with a size of 0.05 times the body scale.
				if (psFire.startSize < 0.05f && gmeFire.transform.localPosition.x < 0f)
				{
					psFire.startSize += 0.020000001f * Time.deltaTime;
					gmeFire.transform.localPosition += new Vector3(0.0066f * Time.deltaTime, 0f, 0f);
				}
				else
				{
					gmeFire.transform.localPosition = new Vector3(0f, 0.008f, 0.004f);
					psFire.startSize = 0.05f * gmeBodyCube.transform.localScale.x;
				}
				ZhengDangXiMie();
			}
			else
			{
				// At 0.03 oxygen or less the flame goes out, with smoke only if it was still
				// heating.
				if (iHeatingType_HC == 3f)
				{
					gmeSmoke.GetComponent<ParticleSystem>().Play();
				}
				iDianRanState = -1;
				iHeatingType_HC = 0f;
				gmeFire.GetComponent<ParticleSystem>().Stop();
			}
			// The negated test also catches NaN; the amount is clamped to 0 and the fire object is
			// disabled.
			if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("二氧化氮四氧化二氮")] > 0f))
			{
				labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("二氧化氮四氧化二氮")] = 0f;
				if (iHeatingType_HC == 3f)
				{
					gmeSmoke.GetComponent<ParticleSystem>().Play();
				}
				iHeatingType_HC = 0f;
				gmeFire.SetActive(value: false);
			}
			if (iHeatingType_HC == 3f)
			{
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
			}
			else
			{
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			}
		}
		// A small flame (above 0 and up to 0.03) is checked for fast movement; a zero-size flame
		// resets this object's local rotation.
		if (gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f && gmeFire.GetComponent<ParticleSystem>().startSize > 0f)
		{
			ZhengDangXiMie();
		}
		else if (gmeFire.GetComponent<ParticleSystem>().startSize == 0f)
		{
			gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		// While on this layer with the mouse down, the rigidbody is frozen in place. Otherwise
		// gravity and kinematic mode come back from labObj, and horizontal velocity is cleared
		// while vertical velocity is kept.
		if (gameObject.layer == LayerMask.NameToLayer("契阔左手") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Link bookkeeping runs after physics so link positions use this frame's final transform.
		Lab3D.UpdateLinkTos(labObj);
		UpdateLinkToPropertys();
		UpdateTransFormForLink();
	}

	public void UpdateLinkToPropertys()
	{
		// Each link point this object offers is set to its current world position.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Skipped while held, so dragging is not overridden by links.
		if (base.gameObject.layer == LayerMask.NameToLayer("契阔左手") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
		{
			// Links other than "Translucent" snap this object to the linked point plus its stored
			// offset and make it kinematic.
			if (linkTo.linkType != "Translucent")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("契阔左手") || labObj.linkedTos.Count == 1)
			{
				if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
				{
					GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
				}
			}
		}
	}

	private void ZhengDangXiMie()
	{
		// Exact float comparison: only a flame whose size is exactly 0.03 is checked.
		if (gmeFire.GetComponent<ParticleSystem>().startSize != 0.03f)
		{
			return;
		}
		Vector3 position = gmeFire.transform.position;
		float movedDistance = 0f;
		if (OldPos != Vector3.zero)
		{
			movedDistance = Vector3.Distance(position, OldPos);
		}
		OldPos = position;
		// A flame speed above 5 units/s records a zero size; at a deltaTime of 0.02 that means
		// moving more than 0.1 units in one frame.
		if (movedDistance / Time.deltaTime > 5f)
		{
			_KongQiStartSize = 0f;
		}
	}

	private void _ShakeGame()
	{
		// A shake starts only for a free object: nothing linked to it, and no link of its own
		// other than a single "Translucent" one. The transform is saved so it can be restored.
		if (!isShaking && _zhenDang)
		{
			if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "Translucent")))
			{
				backupPosition = base.gameObject.transform.position;
				backupeulerAngles = base.gameObject.transform.eulerAngles;
				isShaking = true;
				startTimeZD = Time.time;
				_zhenDang = false;
			}
			else
			{
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
			}
		}
		if (!isShaking)
		{
			return;
		}
		// After 2 seconds the saved transform is restored and the shake flags are reset.
		if (Time.time - startTimeZD > 2f)
		{
			isShaking = false;
			_zhenDang = true;
			base.gameObject.transform.position = backupPosition;
			base.gameObject.transform.eulerAngles = backupeulerAngles;
			labObj.labRongQi.isZhenDang = false;
			_KongQiStartSize = 0f;
			return;
		}
		if (labObj.labRongQi.boolZD)
		{
			// Angles above 180 are made negative. The angle then ping-pongs between minRadZD and
			// maxRadZD at speedZD per second; with -10, 10 and 100 each half swing takes 0.2 s.
			if (labObj.labRongQi.currentRadZD > 180f)
			{
				labObj.labRongQi.currentRadZD = 0f - labObj.labRongQi.currentRadZD;
			}
			if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
			{
				labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
			}
			else
			{
				labObj.labRongQi.boolZD = false;
				labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
			}
		}
		else if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
		{
			labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
		}
		else
		{
			labObj.labRongQi.boolZD = true;
			labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
		}
		base.gameObject.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
		// The object is detached from any parent so the rotation applies in world space.
		base.gameObject.transform.parent = null;
		// While the container is marked as shaking, link points are disabled (link-to points other
		// than "Translucent"); otherwise all are enabled again.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if (linkToProperty.linkType != "Translucent")
				{
					linkToProperty.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkByProperty2 in labObj.linkByPropertys)
			{
				linkByProperty2.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkToProperty2 in labObj.linkToPropertys)
			{
				linkToProperty2.isEnable = true;
			}
		}
		// The recorded size decays at 0.015 per second and is clamped at zero once it goes
		// negative.
		if (_KongQiStartSize >= 0f)
		{
			_KongQiStartSize -= 0.015f * Time.deltaTime;
		}
		else
		{
			_KongQiStartSize = 0f;
		}
	}
}
