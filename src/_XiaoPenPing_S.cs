/*
 * Sets up and runs a spraying lab container. Awake finds its child meshes and particle systems by
 * name, gives the root a numbered name and builds a LabObjectChem: movement limits, four link
 * points, a menu and a settings dialog name. It then adds that object to Lab3D.labObjs. Start,
 * which depends on labObj from Awake, fills the container's profile tables, wires the particle
 * systems and restores the start pose. Each Update fires one spray when the valve flag is set,
 * redraws contents, recomputes mass, switches physics while dragged and resyncs link positions.
 * LateUpdate then corrects the particle positions.
 */
using UnityEngine;
using UnityEngine.Rendering;

public partial class _XiaoPenPing_S : MonoBehaviour
{
	private GameObject gmeObjMain;

	private GameObject gmeBody;

	private GameObject gmeTextNoraml;

	private GameObject gmePointText;

	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Set to 1 in Awake; every profile height, radius and menu offset below is multiplied by it,
	/// so changing it scales all of that geometry together.
	/// </summary>
	private float initMeshScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Granule meshes looked up by the suffixes 0 through 9, matching the array length of 10.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;

	private GameObject gmePSQiPaoTypeA;

	private GameObject gmePSQiPaoTypeB;

	private GameObject gmePSChenDianTypeA;

	private GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;

	private GameObject gmePenShui;

	private ParticleSystem psPenShui;

	private void Awake()
	{
		gmeObjMain = base.gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Tt_Body");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeB");
		gmePenShui = Lab3D.GetChildGameObjectByName(base.gameObject, "KC_PxXDeng_ShuiDi");
		// Needs a child named exactly "KC_PxXDeng_ShuiDi" carrying a ParticleSystem; Start and
		// Update use psPenShui without a null check.
		psPenShui = gmePenShui.GetComponent<ParticleSystem>();
		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PointText");
		// Uses the shared counter, then post-increments it; the display name below reads ObjNameNO
		// - 1, so both carry the same number (counter 4 gives "Vap_4" and suffix 4, leaving the
		// counter at 5).
		gmeObjMain.name = "Vap_" + Lab3D.ObjNameNO++;
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Tt_GasColor");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Tt_GasColor");
		initMeshScale = 1f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Tt_SolidColor");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Tt_SolidFenMo");
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Tt_SolidColorKeLi" + i);
		}
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = "显微镜-" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "_XiaoPenPing_S";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		// Reads the root Rigidbody, so the prefab must have one at Awake time.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is limited to the scene's desktop box on all three axes, copied component by
		// component.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		// X and Y rotation are fixed and Z is left free.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		// Four "Position" link points of kind "Black"; only the second sets ryRevType 1 and ry
		// 0.015. Their positions start at zero and are overwritten with the object's position
		// every frame by UpdateLinkToPropertys.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Position";
		linkToProperty.linkNameSW = "Black";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Position";
		linkToProperty.linkNameSW = "Black";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.ry = 0.015f;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Position";
		linkToProperty.linkNameSW = "Black";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Position";
		linkToProperty.linkNameSW = "Black";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "ZhenWei");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
		labObj.labMenu.iCount = 5;
		labObj.labMenu.strMenu = new string[5];
		labObj.labMenu.strMenu[0] = "取出仪器";
		labObj.labMenu.strMenu[1] = "重置仪器到初始位置";
		labObj.labMenu.strMenu[2] = "截图上传到数据中心";
		labObj.labMenu.strMenu[3] = "分享实验结果";
		labObj.labMenu.iMenuState = new int[5];
		// Of the menu entries set here, only the reset entry is enabled; the others are hidden.
		labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.settingDialogName = "ess_PenJi";
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		psPenShui.Stop();
		// Eight rows whose first column rises from 0.002 to 0.163, with both columns scaled by
		// initMeshScale. CreatInitMesh reads this table, so it must stay after the table is
		// filled.
		labObj.labRongQi.HRCount = 8;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep[0, 1] = 0.03f * initMeshScale;
		labObj.labRongQi.HRStep[1, 0] = 0.013f * initMeshScale;
		labObj.labRongQi.HRStep[1, 1] = 0.0358f * initMeshScale;
		labObj.labRongQi.HRStep[2, 0] = 0.1345f * initMeshScale;
		labObj.labRongQi.HRStep[2, 1] = 0.0358f * initMeshScale;
		labObj.labRongQi.HRStep[3, 0] = 0.1472f * initMeshScale;
		labObj.labRongQi.HRStep[3, 1] = 0.0322f * initMeshScale;
		labObj.labRongQi.HRStep[4, 0] = 0.1539f * initMeshScale;
		labObj.labRongQi.HRStep[4, 1] = 0.0274f * initMeshScale;
		labObj.labRongQi.HRStep[5, 0] = 0.1552f * initMeshScale;
		labObj.labRongQi.HRStep[5, 1] = 0.0263f * initMeshScale;
		labObj.labRongQi.HRStep[6, 0] = 0.1602f * initMeshScale;
		labObj.labRongQi.HRStep[6, 1] = 0.0196f * initMeshScale;
		labObj.labRongQi.HRStep[7, 0] = 0.163f * initMeshScale;
		labObj.labRongQi.HRStep[7, 1] = 0.0163f * initMeshScale;
		labObj.labRongQi.CreatInitMesh(true, true, true);
		// Three rows pairing the same heights with 0, 600 and 650; the last row's second column
		// also sets the capacity below.
		labObj.labRongQi.HVCount = 3;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.1345f * initMeshScale;
		labObj.labRongQi.HVStep[1, 1] = 600f;
		labObj.labRongQi.HVStep[2, 0] = 0.163f * initMeshScale;
		labObj.labRongQi.HVStep[2, 1] = 650f;
		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 90f;
		labObj.labRongQi.QDStep[0, 1] = 0f;
		labObj.labRongQi.QDStep[0, 2] = 0f;
		labObj.labRongQi.QDStep[1, 0] = 28f;
		labObj.labRongQi.QDStep[1, 1] = 70f;
		labObj.labRongQi.QDStep[1, 2] = 0f;
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.018f * initMeshScale;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.018f * initMeshScale;
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0548f * initMeshScale, 0.1802f * initMeshScale);
		labObj.labRongQi.yBottomQD = 0.002f;
		// At scale 1 this is 0.1934 + 0.05 = 0.2434.
		labObj.labRongQi.maxHeightQD = 0.1934f * initMeshScale + 0.05f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.163f * initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.01f * initMeshScale;
		// Taken from the last HVStep row, so adding rows moves the capacity with them: 650 ×
		// 0.000001 = 0.00065. initGasDX runs after this assignment.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
		LabRongQi.initGasDX(labObj.chemContainer);
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
		// The emission and shape modules are cached next to each system. Each system is stopped so
		// nothing plays until the Draw methods in Update start it.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();
		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity before Rotate rebuilds the exact Awake rotation instead of adding
		// eulerAngles0 to the current one.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamps the pose, syncs link points and then calls Update directly, so the first rendered
		// frame already shows drawn contents.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	private void LateUpdate()
	{
		// The last argument is 0 for both bubble systems and 1 for the precipitate system.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
	}

	private void Update()
	{
		// Cleared at the start of every frame, so the container is treated as unsealed whenever
		// the code below runs.
		labObj.chemContainer.isMiFeng = false;
		// The valve flag works as a one-shot trigger: it is reset below whether or not the ray
		// hits, so each set produces one spray.
		if (labObj.labRongQi.isFaMenOpen)
		{
			psPenShui.Play();
			RaycastHit hit;
			// The ray starts at the nozzle and uses a fixed world-space direction with no length
			// limit, so it does not follow the object's rotation.
			if (Physics.Raycast(new Ray(gmePenShui.transform.position, new Vector3(-0.0395f, -0.021f, 0f)), out hit))
			{
				// A hit object whose name starts with "SprayTarget_" receives 3 of the reagent
				// into its own container. If that object is not a LabObjectChem, nothing is sent.
				// Any other hit sends with a null destination, and a miss sends nothing.
				if (hit.collider.gameObject.name.StartsWith("SprayTarget_"))
				{
					LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(hit.collider.gameObject) as LabObjectChem;
					if (labObjectChem != null)
					{
						LabRongQi.SendYaoPin("SprayReagent", labObj.chemContainer, labObjectChem.chemContainer, 3f);
					}
				}
				else
				{
					LabRongQi.SendYaoPin("SprayReagent", labObj.chemContainer, null, 3f);
				}
			}
			labObj.labRongQi.isFaMenOpen = false;
		}
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);
		// Mass is rebuilt from scratch each frame: Rigidbody mass, plus all_zhi_liang × 0.001,
		// minus all_fuli. For example, 0.2 + 50 × 0.001 − 0.01 = 0.24.
		labObj.mass = 0f;
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.mass = rigidbody.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		// Adds the mass of each object linked onto this one, except an object being dragged (on
		// layer VapMid2 while the mouse is down).
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState != MouseState.MouseDown || labObject.gmeObj.layer != LayerMask.NameToLayer("VapMid2"))
			{
				labObj.mass += labObject.mass;
			}
		}
		if (gmeTextNoraml != null)
		{
			// Keeps the on-screen label at the screen projection of the PointText child.
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}
		// While dragged or while isTalmeRel is set, gravity is off and the body sleeps at zero
		// velocity. Otherwise the stored gravity and kinematic settings come back and only
		// vertical velocity is kept, so the body can fall but not slide.
		if ((gmeObjMain.layer == LayerMask.NameToLayer("VapMid2") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
			if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
			{
				Object.Destroy(gmeTextNoraml);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Shadows are cast when the global flag is set or while the object sits on layer VapMid2,
		// and are off otherwise.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else if (gmeObjMain.layer != LayerMask.NameToLayer("VapMid2"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		// Link points are synced, Lab3D processes the links, the object snaps to its parents and
		// is clamped. Links are then synced again, so other objects reading link positions this
		// frame see the final pose.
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
		// Copies the current world position into every link-by entry.
		foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
		{
			linkByProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Skipped entirely while this object is being dragged, so the mouse controls the pose instead
	/// of the parent.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (gmeObjMain.layer == LayerMask.NameToLayer("VapMid2") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// A non-Anchor link makes the body kinematic and places it at the parent's link point
			// plus the stored relativePosition.
			if (linkedTo.linkType != "Anchor")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				Transform gmeObjTransform = labObj.gmeObj.transform;
				Vector3 position = (labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition);
				gmeObjTransform.position = position;
			}
			else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("VapMid2") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}
}
