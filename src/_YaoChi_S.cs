/*
 * Registers this object with Lab3D as a desk-bound lab item that can hold a solid and hands it on
 * to other vessels. While it is dragged, Update raycasts against registered objects and snaps it
 * beside a listed vessel. The snap either arms a scoop from a ChangJiaYeNeng_SY vessel or a
 * discharge into the vessel hit. Once the mouse state is None, a pending flag starts the matching
 * coroutine. While the particle system plays, Update moves material frame by frame, and every
 * frame it redraws the contents, recomputes mass and syncs linked objects.
 */
using System.Collections;
using UnityEngine;
public class _YaoChi_S : MonoBehaviour
{
	private GameObject gmeObjMain;
	private LabObjectChem labObj;
	private GameObject gmeBody;
	/// <summary>
	/// Plays while a discharge runs; Update uses PS.isPlaying to decide whether to move material
	/// this frame.
	/// </summary>
	public ParticleSystem PS;
	/// <summary>
	/// Symbol of the solid chosen in GetYP, looked up by name in this container and in the
	/// receiving one.
	/// </summary>
	private string YPname;
	/// <summary>
	/// Mass of the carried solid, cached on the first playing frame while it is 0; the discharge
	/// coroutines reset it to 0 so the next discharge reads it again.
	/// </summary>
	private float YPZhiLiangInYC;
	/// <summary>
	/// Pending scoop or discharge, set while dragging over a vessel and consumed once when the
	/// mouse state becomes None.
	/// </summary>
	private bool isAddYP;
	private bool isDelYP;
	/// <summary>
	/// Vessel the object is snapped to; null after a cancelled or undone snap.
	/// </summary>
	private GameObject gmeRongQi;
	/// <summary>
	/// Chemistry object that receives material during a discharge; set only on the discharge paths.
	/// </summary>
	private LabObjectChem labAddYPByYC;
	private GameObject gmeLiquidMesh;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	private GameObject[] gmeSolidMeshKeLi;
	/// <summary>
	/// True while snapped to a vessel, so a later ray that misses undoes the snap once; cleared as
	/// soon as particles play.
	/// </summary>
	private bool isFirstChangePosition;
	/// <summary>
	/// Name prefixes of objects this item may snap to; a hit object must start with one of them.
	/// </summary>
	private string[] CanAddYPByYC;
	private GameObject gmeChild;
	private GameObject Controller_right;
	private GameObject Controller_left;
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Awake()
	{
		int i = 0;
		gmeObjMain = base.gameObject;
		// Post-increment gives each instance a distinct suffix and advances the shared counter.
		gmeObjMain.name = "_YaoChi_S" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.prefabName = "_YaoChi_S";
		labObj.parentName = "";
		labObj.name = gmeObjMain.name;
		labObj.type = "_YaoChi_S";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		// The lower Y bound sits 0.006 above the desktop minimum, so the object cannot sink into
		// the desk surface.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// Four menu entries: the first is enabled with the named constant, and the other three are
		// given the raw state value 2.
		labObj.labMenu.iMenuState = new int[4];
		labObj.labMenu.strMenu = new string[4];
		labObj.labMenu.strMenu[0] = "取样";
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = "复位";
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.strMenu[2] = "清空";
		labObj.labMenu.iMenuState[2] = 2;
		labObj.labMenu.strMenu[3] = "开始注射";
		labObj.labMenu.iMenuState[3] = 2;
		labObj.labMenu.iCount = 4;
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isCastShadows = true;
		labObj.mass = 0f;
		// Registered with Lab3D before the child meshes are looked up.
		Lab3D.AddTCBoxA(labObj, "_YaoChi_S");
		Lab3D.labObjs.Add(labObj);
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "mianYe_CT");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "airShader_QT");
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shuiNiShader_GT");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shuiNiShaderFenMo_FT");
		// Ten solid-particle meshes are found by the prefixes "_000" to "_009" (i from 0 to 9
		// appended to "_00").
		gmeSolidMeshKeLi = new GameObject[10];
		for (i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_00" + i);
		}
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "body");
		// Stopped here so the particle system does not emit until a discharge calls Play.
		PS.Stop();
		CanAddYPByYC = new string[]
		{
			"sdye_01_SY",
			"N_SY",
			"jbfz_01_SY",
			"xjf_SY",
			"republicne_SY",
			"ChangJiaYeNeng_SY",
			"JiakongguanBig_SY"
		};
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Start()
	{
		gmeChild = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "modle");
		// Five rows of two columns; the first column rises in 0.001 steps from 0.001 to 0.005.
		labObj.labRongQi.HRCount = 5;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0.001f;
		labObj.labRongQi.HRStep[0, 1] = 0.0041f;
		labObj.labRongQi.HRStep[1, 0] = 0.002f;
		labObj.labRongQi.HRStep[1, 1] = 0.006f;
		labObj.labRongQi.HRStep[2, 0] = 0.003f;
		labObj.labRongQi.HRStep[2, 1] = 0.0081f;
		labObj.labRongQi.HRStep[3, 0] = 0.004f;
		labObj.labRongQi.HRStep[3, 1] = 0.0112f;
		labObj.labRongQi.HRStep[4, 0] = 0.005f;
		labObj.labRongQi.HRStep[4, 1] = 0.0135f;
		// The mesh is built after the HR table is filled and before the HV table exists.
		labObj.labRongQi.CreatInitMesh(true, true, true);
		labObj.labRongQi.HVCount = 5;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.002f;
		labObj.labRongQi.HVStep[0, 1] = 0.6f;
		labObj.labRongQi.HVStep[1, 0] = 0.003f;
		labObj.labRongQi.HVStep[1, 1] = 1.5f;
		labObj.labRongQi.HVStep[2, 0] = 0.0035f;
		labObj.labRongQi.HVStep[2, 1] = 2.7f;
		labObj.labRongQi.HVStep[3, 0] = 0.0042f;
		labObj.labRongQi.HVStep[3, 1] = 4.2f;
		labObj.labRongQi.HVStep[4, 0] = 0.0045f;
		labObj.labRongQi.HVStep[4, 1] = 6.5f;
		// Taken from the last HV row: 6.5 * 0.000001 gives an fMaxV of 6.5e-6.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
		LabRongQi.initGasDX(labObj.chemContainer);
		// Reapplies the saved transform: rotation is reset to identity and then rotated by
		// eulerAngles0.
		labObj.gmeObj.transform.position = labObj.position0;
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
		// Runs one Update at once, so the contents are drawn and the mass is computed before the
		// first frame.
		Update();
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
		bool isPlaying = PS.isPlaying;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Update()
	{
		// While an iTween animates the object, it is moved to layer 0, which takes it out of
		// UsedLayer.
		if (base.transform.GetComponent<iTween>() != null)
		{
			gmeObjMain.layer = 0;
		}
		if (gmeObjMain.layer == LayerMask.NameToLayer("UsedLayer") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// Mouse ray by default; in VR, when the left button was not pressed this frame and
			// ShowLine holds this object, the controller ray is used.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (CameraMain_S.IsVR && !Input.GetMouseButtonDown(0) && ShowLine.UseObj == base.gameObject)
			{
				ray = new Ray(ShowLine.VRcontroller_obj.transform.position, ShowLine.VRcontroller_dir);
			}
			RaycastHit hitInfo;
			int layerMask = 0;
			// The raycast tests only the RegistrationLayer, within 100 units.
			layerMask = 1 << LayerMask.NameToLayer("RegistrationLayer");
			LabObjectChem labObjectChem = null;
			if (Physics.Raycast(ray, out hitInfo, 100f, layerMask))
			{
				// A hit counts only if its transform belongs to one of Lab3D.Players; the loop
				// ends after that first match.
				foreach (GameObject players in Lab3D.Players)
				{
					if (hitInfo.transform != players.transform)
					{
						continue;
					}
					GameObject gmeHit = hitInfo.transform.gameObject;
					bool isCanAdd = false;
					for (int j = 0; j < CanAddYPByYC.Length; j++)
					{
						if (gmeHit.name.StartsWith(CanAddYPByYC[j]))
						{
							labObjectChem = Lab3D.FindLabObjectByGameObject(gmeHit) as LabObjectChem;
							isCanAdd = true;
							break;
						}
					}
					// A vessel not in the list, or one whose container is sealed (isMiFeng),
					// cancels any pending action.
					if (!isCanAdd || labObjectChem.chemContainer.isMiFeng)
					{
						isAddYP = false;
						isDelYP = false;
						gmeRongQi = null;
					}
					else if (isHaveSolid())
					{
						// Holding a solid: an upright sdye_01_SY or JiakongguanBig_SY vessel is
						// approached from above.
						if (gmeHit.name.StartsWith("sdye_01_SY") || gmeHit.name.StartsWith("JiakongguanBig_SY"))
						{
							// Only when the vessel's local z rotation is within 0.01 of 0.
							if (Mathf.Abs(hitInfo.transform.localEulerAngles.z - 0f) <= 0.01f)
							{
								Vector3 pos = Vector3.zero;
								if (gmeHit.name.StartsWith("sdye_01_SY"))
								{
									// Height scales with the child's x scale against 0.513: a
									// scale of 1.026 gives a ratio of 2, so the spoon sits
									// 2*0.12+0.02 = 0.26 above the vessel, 0.05 to its right.
									float scaleRatio = hitInfo.transform.Find("sdye_01_SY").localScale.x / 0.513f;
									pos = new Vector3(hitInfo.transform.position.x + 0.05f, scaleRatio * 0.12f + 0.02f + hitInfo.transform.position.y, 0f);
								}
								else
								{
									pos = new Vector3(hitInfo.transform.position.x + 0.05f, hitInfo.transform.position.y + 0.05f, 0f);
								}
								gmeObjMain.transform.position = pos;
								gmeObjMain.transform.localEulerAngles = new Vector3(0f, 0f, 15f);
								isDelYP = true;
								isFirstChangePosition = true;
								// Stays true while snapped and is cleared when the snap is undone.
								Lab3D.isMouseCtrlButton = true;
								gmeRongQi = gmeHit;
								labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
							}
						}
						else
						{
							// Setting the mouse state to None ends the drag, so the isDelYP branch
							// below starts the discharge in this same frame.
							Lab3D.mouseState = MouseState.None;
							gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(gmeHit, "zuiBuZhong").transform.position;
							gmeRongQi = gmeHit;
							labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
							isFirstChangePosition = true;
							// Orientation follows the vessel's tilt: at a vessel z of 30, the
							// flipped case gives 90-30 = 60 and the other case gives 30+90 = 120.
							if (labObjectChem.labRongQi.isTalmeRel || (labObjectChem.gmeObj.name.StartsWith("N_SY") && labObjectChem.gmeObj.transform.localEulerAngles.z <= 90f))
							{
								gmeObjMain.transform.localEulerAngles = new Vector3(0f, 180f, 90f - gmeRongQi.transform.localEulerAngles.z);
							}
							else
							{
								gmeObjMain.transform.localEulerAngles = new Vector3(0f, 0f, gmeRongQi.transform.localEulerAngles.z + 90f);
							}
							isDelYP = true;
							Lab3D.isMouseCtrlButton = true;
						}
					}
					else if (gmeHit.name.StartsWith("ChangJiaYeNeng_SY"))
					{
						// Empty spoon over a ChangJiaYeNeng_SY vessel: it snaps to the vessel's
						// zuiBuZhong child, turns 90 degrees and arms a scoop.
						gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(gmeHit, "zuiBuZhong").transform.position;
						gmeObjMain.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
						isAddYP = true;
						isFirstChangePosition = true;
						Lab3D.isMouseCtrlButton = true;
						gmeRongQi = gmeHit;
					}
					break;
				}
			}
			else if (isFirstChangePosition)
			{
				isAddYP = false;
				isDelYP = false;
				gmeRongQi = null;
				isFirstChangePosition = false;
				Lab3D.isMouseCtrlButton = false;
				Vector3 screenPoint = Camera.main.WorldToScreenPoint(base.transform.position);
				base.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
				gmeObjMain.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
				gmeObjMain.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			}
		}
		// Runs after release; each flag is cleared right after its coroutine starts, so each
		// action starts once.
		if (Lab3D.mouseState == MouseState.None)
		{
			if (isAddYP)
			{
				Vector3 toRongQi = gmeRongQi.transform.position - gmeObjMain.transform.position;
				// Moves to a point 0.08 short of the vessel, along the line from this object to
				// it.
				iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - toRongQi.normalized * 0.08f, 1f);
				base.StartCoroutine(GetYP());
				isAddYP = false;
			}
			if (isDelYP)
			{
				if (gmeRongQi.name.StartsWith("sdye_01_SY") || gmeRongQi.name.StartsWith("JiakongguanBig_SY"))
				{
					// Tilts x to -40 and keeps y and z; DelYP waits 1 s for this tilt before
					// emitting.
					iTween.RotateTo(gmeObjMain, new Vector3(-40f, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1f);
					base.StartCoroutine(DelYP());
				}
				else
				{
					Vector3 toRongQi = gmeRongQi.transform.position - gmeObjMain.transform.position;
					// Stops 0.085 short, scaled by this object's x scale, and then pours with
					// DelYPToShaoBei.
					iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - toRongQi.normalized * 0.085f * gmeObjMain.transform.localScale.x, 1f);
					base.StartCoroutine(DelYPToShaoBei());
				}
				isDelYP = false;
			}
		}
		if (PS.isPlaying)
		{
			isFirstChangePosition = false;
			if (YPZhiLiangInYC == 0f)
			{
				// The cached mass is read only while it is 0, so it stays fixed for the rest of
				// the discharge.
				YPZhiLiangInYC = labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(YPname)];
			}
			if (labObj.chemContainer.GetYPIndex(YPname) != -1)
			{
				// Moles drop by deltaTime*0.01*mass/midu each frame, and the container is then
				// recomputed.
				labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(YPname)] -= Time.deltaTime * 0.01f * YPZhiLiangInYC / labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)].midu;
				LabRongQi.UpdateChemContainer(labObj.chemContainer, 0f);
			}
			if (gmeRongQi.name.StartsWith("sdye_01_SY") || gmeRongQi.name.StartsWith("JiakongguanBig_SY"))
			{
				// The receiver gains mass*deltaTime grams per frame; over DelYP's 0.5 s of play
				// that is about half the cached mass.
				labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime);
			}
			else
			{
				// Twice the rate here, so DelYPToShaoBei's 1 s of play adds about twice the cached
				// mass.
				labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime * 2f);
				// The child model turns at 70 degrees per second about x, in a direction set by
				// whether the vessel's world z is below 90.
				if (gmeRongQi.transform.eulerAngles.z < 90f)
				{
					gmeChild.transform.Rotate(new Vector3(70f, 0f, 0f) * Time.deltaTime);
				}
				else
				{
					gmeChild.transform.Rotate(new Vector3(-70f, 0f, 0f) * Time.deltaTime);
				}
			}
		}
		// The body casts shadows when Lab3D shows them for all objects or while this object is
		// held.
		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("UsedLayer"))
		{
			gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DealYiChu(labObj);
		// Mass is rebuilt from scratch each frame: rigidbody mass (0 without one), plus
		// all_zhi_liang*0.001, minus all_fuli; for example, 500 with no rigidbody and no buoyancy
		// gives 0.5.
		labObj.mass = 0f;
		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rb != null)
		{
			labObj.mass = rb.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		// Adds the mass of objects linked to this one, except an object currently held in
		// UsedLayer during a drag.
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState != MouseState.MouseDown || labObject.gmeObj.layer != LayerMask.NameToLayer("UsedLayer"))
			{
				labObj.mass += labObject.mass;
			}
		}
		// Link properties are refreshed before and after positioning, so linked objects see the
		// final clamped position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private IEnumerator GetYP()
	{
		// The 1 s wait lets the MoveTo started in Update finish; the object is then lifted to 0.07
		// above the source's zuiBuZhong, keeping its x.
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(gmeObjMain, new Vector3(base.transform.position.x, gmeRongQi.transform.Find("zuiBuZhong").position.y + 0.07f, 0f), 1f);
		LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;
		bool isGetYP = false;
		// Only the first solid is considered. A scoop needs at least 1 g and enough for 3 ml; the
		// spoon then gains 1.5 ml while the source loses 3 * midu / fenziliang mol.
		for (int i = 0; i < labObjectChem.chemContainer.yp.Count; i++)
		{
			if (labObjectChem.chemContainer.yp[i].wutai == "S")
			{
				// YPname is set from the first solid even when the amount is too small and nothing
				// is taken.
				YPname = labObjectChem.chemContainer.yp[i].symbol;
				if (labObjectChem.chemContainer.yp_zhiliang[i] >= 1f && labObjectChem.chemContainer.yp_zhiliang[i] >= 3f * labObjectChem.chemContainer.yp[i].midu)
				{
					isGetYP = true;
					labObj.chemContainer.AddYP_By_ml(YPname, 1.5f);
					labObjectChem.chemContainer.yp_mol[i] -= 3f * labObjectChem.chemContainer.yp[i].midu / labObjectChem.chemContainer.yp[i].fenziliang;
					LabRongQi.UpdateChemContainer(labObjectChem.chemContainer, 0f);
				}
				break;
			}
		}
		yield return new WaitForSeconds(0.5f);
		// Tilts to 13 degrees after the lift, and the contents are settled once that tilt has had
		// 0.5 s.
		iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 13f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		if (isGetYP)
		{
			// Cleared and refilled, so after a scoop the content is 3 ml of the solid, not the 1.5
			// ml added earlier.
			labObj.chemContainer.ClearYP();
			labObj.chemContainer.AddYP_By_ml(YPname, 3f);
		}
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private IEnumerator DelYP()
	{
		// Waits for the 1 s tilt from Update, then emits for 0.5 s, tinted with the carried
		// substance's colour when it is present.
		yield return new WaitForSeconds(1f);
		PS.Play();
		if (labObj.chemContainer.GetYPIndex(YPname) != -1)
		{
			ChemYP chemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
			PS.startColor = new Color(chemYP.color_R, chemYP.color_G, chemYP.color_B, chemYP.color_A);
		}
		PS.startSize = 0.0001f;
		yield return new WaitForSeconds(0.5f);
		PS.Stop();
		PS.Clear();
		// Empties this container and resets the cached mass, so the next discharge reads it again.
		labObj.chemContainer.ClearYP();
		YPZhiLiangInYC = 0f;
		Vector3 toRongQi = gmeRongQi.transform.position - gmeObjMain.transform.position;
		// Backs away toward the vessel's zuiBuZhong, 0.08 scaled by this object's x scale, then
		// levels itself and its child model.
		iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "zuiBuZhong").transform.position - toRongQi.normalized * 0.08f * gmeObjMain.transform.localScale.x, 1f);
		yield return new WaitForSeconds(0.8f);
		iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 0f), 0.5f);
		iTween.RotateTo(gmeChild, Vector3.zero, 0.5f);
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private IEnumerator DelYPToShaoBei()
	{
		// Emits at once, during the move started in Update, and stops after 1 s.
		PS.Play();
		if (labObj.chemContainer.GetYPIndex(YPname) != -1)
		{
			ChemYP chemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
			PS.startColor = new Color(chemYP.color_R, chemYP.color_G, chemYP.color_B, chemYP.color_A);
		}
		yield return new WaitForSeconds(1f);
		PS.Stop();
		PS.Clear();
		YPZhiLiangInYC = 0f;
		iTween.RotateTo(gmeObjMain, Vector3.zero, 1f);
		labObj.chemContainer.ClearYP();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private bool isHaveSolid()
	{
		// True if any entry is a solid (wutai "S"); an empty container gives false.
		for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
		{
			if (labObj.chemContainer.yp[i].wutai == "S")
			{
				return true;
			}
		}
		return false;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
	{
		LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;
		// The buffer is sized to the current count, and only aliveCount particles are written back.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
		int aliveCount = ps.GetParticles(particles);
		for (int i = 0; i < aliveCount; i++)
		{
			// Each particle is tested in the local space of the other object.
			Vector3 localPos = labObjectChem.gmeObj.transform.InverseTransformPoint(particles[i].position);
			float y = localPos.y;
			if (labObjectChem.labRongQi.isTalmeRel)
			{
				float height;
				// For an isTalmeRel vessel, particles that are not inside any container are sent
				// far away with zero lifetime.
				if (LabRongQi.WorldPositionInWitchRongQi(particles[i].position, out height) == null)
				{
					particles[i].position = new Vector3(0f, 0f, 10000f);
					particles[i].remainingLifetime = 0f;
				}
			}
			else if (y < labObjectChem.labRongQi.HRStep[0, 0])
			{
				particles[i].position = new Vector3(0f, 0f, 1000f);
				particles[i].remainingLifetime = 0f;
			}
		}
		ps.SetParticles(particles, aliveCount);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			// Every link-to property gets this object's current world position, which linked
			// objects read.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Links do not move the object while it is being dragged.
		if (gmeObjMain.layer == LayerMask.NameToLayer("UsedLayer") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// A non-PosZ link sets the whole position to the link's position plus its offset; with
			// several links, the last one wins.
			if (linkedTo.linkType != "PosZ")
			{
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("UsedLayer") || labObj.linkedTos.Count == 1)
			{
				GameObject gmeLinkTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkTo.transform.position.z);
			}
		}
	}
}
