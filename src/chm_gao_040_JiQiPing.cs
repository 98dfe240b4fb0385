/*
 * Runs a chemistry-lab vessel whose lid is a sliding glass plate. Awake registers it with Lab3D as
 * a LabObjectChem with position and rotation limits, link slots, a nine-entry menu and a drag
 * control for the plate. Start fills the container's height, volume and tilt tables and its
 * particle systems, then runs Update once. Each frame, Update decides whether the vessel is sealed
 * from the plate's position and from objects linked at its Center child, draws the contents,
 * recomputes mass and rigidbody state, and resolves link positions. LateUpdate saves the plate
 * offset into floatDates[0], which Start reads back, and carries world particles inside the vessel
 * along with any move or turn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class chm_gao_040_JiQiPing : MonoBehaviour
{
	GameObject gmeObjMain;
	/// <summary>
	/// Glass plate child whose name starts with "Cube". Update detaches it when it is pushed off
	/// the mouth and re-parents it when it is dropped back on.
	/// </summary>
	GameObject gmeCubeBoLiPian;

	/// <summary>
	/// Drag control for the plate, added to Lab3D.tranCtrls. It is type 3 along a horizontal
	/// segment while the plate sits on the vessel, and becomes type 1 with min/max checks once the
	/// plate is pushed off.
	/// </summary>
	Lab3D.TranslateControl TC;
	/// <summary>
	/// Child at the mouth. Its world position anchors the single link-by slot and gives the
	/// reference height for putting the plate back.
	/// </summary>
	GameObject linkByCenter;
	
	chm_gao_040_BoLiPianInJiQiPing script_BoLiPianInJiQiPing_S;
	
	/// <summary>
	/// Visual pieces spawned for the SolidFeO3 substance and parented to this object. Update stops
	/// changing the count once it reaches 100.
	/// </summary>
	List<GameObject> gmeFe3O4s = new List<GameObject> ();
	/// <summary>
	/// SolidFeO3 amount at which a piece was last added or removed. Update compares the current
	/// amount against it with a 0.00005 threshold.
	/// </summary>
	float fFe3O4;

	GameObject gmeBody;
	GameObject gmeLiquidMesh;
	/// <summary>
	/// Body x scale divided by 0.95, so a body scaled 0.95 gives 1 and one scaled 1.9 gives 2. It
	/// multiplies the reference dimensions used in Start and Update.
	/// </summary>
	float initMeshScale;
	/// <summary>
	/// Computed the same way as initMeshScale and used for the volume, tilt and pour-point
	/// dimensions.
	/// </summary>
	float initOtherScale;
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh;
	GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Children ke0 to ke9, passed by reference to DrawAll together with the powder mesh.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi = new GameObject[10];
	
	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	LabObjectChem labObj;
	string mlType;
	/// <summary>
	/// Margin kept off each desktop edge in x and z: 0.02 to 0.04 depending on mlType, or 0 when no
	/// mlType matched.
	/// </summary>
	float halfR;
	/// <summary>
	/// The ObjNameNO value this instance took, reused by Start to build the localized display name.
	/// </summary>
	int number;
		
	/// <summary>
	/// ObjNameNO is post-incremented when renaming, so ObjNameNO - 1 afterwards is this instance's
	/// number. For example, a counter of 7 gives the suffix 7 and leaves the counter at 8.
	/// </summary>
	private void Awake()
	{
		// While a scene is loading, the first child whose name contains "Cube" is unregistered and
		// destroyed immediately rather than at frame end, so it is gone before the "Cube" lookup
		// below runs.
		if (Lab3D.isLoading) {
			foreach (Transform child in transform) {
				if (child.gameObject.name.IndexOf ("Cube") == -1) {
					continue;
				}
				Lab3D.labObjs.Remove (Lab3D.FindLabObjectByGameObject (child.gameObject));
				DestroyImmediate (child.gameObject);
				break;
			}
		}

		gmeObjMain = base.gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "body");
		
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith (base.gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith (base.gameObject, "PSQiPaoTypeB");
		
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith (base.gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith (base.gameObject, "PSChenDianTypeB");

		gmeFe3O4s.Clear ();
		
		linkByCenter = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "Center");

		// The name prefix picks mlType, which in turn selects the plate segment, margin, prefab
		// and link radius below. A name with no matching prefix leaves mlType null and the name
		// unchanged.
		if (gmeObjMain.name.StartsWith ("JiQiPingPrefixA")) {
			mlType = "mlTypeA";
			gmeObjMain.name = "JiQiPingNameA" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith ("JiQiPingPrefixB")) {
			mlType = "mlTypeB";
			gmeObjMain.name = "JiQiPingNameB" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith ("JiQiPingPrefixC")) {
			mlType = "mlTypeC";
			gmeObjMain.name = "JiQiPingNameC" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith ("JiQiPingPrefixD")) {
			mlType = "mlTypeD";
			gmeObjMain.name = "JiQiPingNameD" + Lab3D.ObjNameNO++;
		}
		
		gmeCubeBoLiPian = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "Cube");
		script_BoLiPianInJiQiPing_S = gmeCubeBoLiPian.GetComponent<chm_gao_040_BoLiPianInJiQiPing> ();

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "liquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "gasMesh");

		initMeshScale = gmeBody.transform.localScale.x / 0.95f;
		initOtherScale = gmeBody.transform.localScale.x / 0.95f;

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "solidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "fen");

		for (int ix = 0; ix < 10; ix++) {
			gmeSolidMeshKeLi[ix] = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "ke" + ix);
		}
		
		TC = new Lab3D.TranslateControl ();
		TC.gameObject = gmeCubeBoLiPian;
		TC.type = 3;
		TC.isCheckMinMax = false;
		// For mlTypeB the plate gets the segment from x -0.048 to 0.048 at height 0.1009, centred
		// at the origin. With no mlType match, none of the three vectors is set.
		if (mlType == "mlTypeA") {
			TC.position = new Vector3 (0, 0.0793f, 0);
			TC.lineBegin = new Vector3 (-0.05f, 0.0793f, 0);
			TC.lineEnd = new Vector3 (0.05f, 0.0793f, 0);
		} else if (mlType == "mlTypeB") {
			TC.position = new Vector3 (0, 0.1009f, 0);
			TC.lineBegin = new Vector3 (-0.048f, 0.1009f, 0);
			TC.lineEnd = new Vector3 (0.048f, 0.1009f, 0);
		} else if (mlType == "mlTypeC") {
			TC.position = new Vector3 (0, 0.1267f, 0);
			TC.lineBegin = new Vector3 (-0.059f, 0.1267f, 0);
			TC.lineEnd = new Vector3 (0.059f, 0.1267f, 0);
		} else if (mlType == "mlTypeD") {
			TC.position = new Vector3 (0, 0.1593f, 0);
			TC.lineBegin = new Vector3 (-0.076f, 0.1593f, 0);
			TC.lineEnd = new Vector3 (0.076f, 0.1593f, 0);
		}
		TC.rotate = Vector3.zero;
		Lab3D.tranCtrls.Add(TC);

		labObj = new LabObjectChem ();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = "铁架台" + (Lab3D.ObjNameNO - 1);
		number = Lab3D.ObjNameNO - 1;
		labObj.parentName = "";

		switch (mlType) {
		case "mlTypeA":
			labObj.prefabName = "PrefabA";
			labObj.type = "RongQiTypeA";
			halfR = 0.02f;
			break;
		case "mlTypeB":
			labObj.prefabName = "PrefabB";
			labObj.type = "RongQiTypeB";
			halfR = 0.025f;
			break;
		case "mlTypeC":
			labObj.prefabName = "PrefabC";
			labObj.type = "RongQiTypeC";
			halfR = 0.03f;
			break;
		case "mlTypeD":
			labObj.prefabName = "PrefabD";
			labObj.type = "RongQiTypeD";
			halfR = 0.04f;
			break;
		// Reached when the prefix matched nothing: halfR stays 0, and prefabName and type stay
		// unset.
		default:
			Debug.LogError ("JiQiPing mlType not found");
			break;
		}

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody> ().mass;

		labObj.isSeparateXZ = true;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// Example: with desktopMin.x 0 and halfR 0.03, the vessel's x may not go below 0.03. The y
		// limit gets no margin.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

		// Rotation about x and y is fixed at 0. Only z is free, which is the axis Update turns
		// about when the vessel is inverted.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);

		// One slot (maxLinkCount 1) at the Center child. It accepts a partner within ±0.03 in x
		// and z and ±0.05 in y, and Update keeps its position on Center.
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty ();
		linkByProperty.linkType = "绳子链接";
		linkByProperty.linkNameSW = "Center";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.03f;
		linkByProperty.rangeMax.x = 0.03f;
		linkByProperty.rangeMin.y = -0.05f;
		linkByProperty.rangeMax.y = 0.05f;
		linkByProperty.rangeMin.z = -0.03f;
		linkByProperty.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add (linkByProperty);

		// Four ways this vessel can attach to another object, all pinned at its own world position
		// by UpdateLinkToPropertys. Only LinkTypeB sets ry: 0.02 for mlTypeA and mlTypeB, 0.01
		// otherwise.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "LinkTypeA";
		linkToProperty.linkNameSW = "绳子绑定点";
		linkToProperty.position = new Vector3 (0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add (linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "LinkTypeB";
		linkToProperty.linkNameSW = "绳子绑定点";
		linkToProperty.position = new Vector3 (0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0;
		if (mlType == "mlTypeA" || mlType == "mlTypeB") {
			linkToProperty.ry = 0.02f;
		} else {
			linkToProperty.ry = 0.01f;
		}
		labObj.linkToPropertys.Add (linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "LinkTypeC";
		linkToProperty.linkNameSW = "绳子绑定点";
		linkToProperty.position = new Vector3 (0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		labObj.linkToPropertys.Add (linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "LinkTypeD";
		linkToProperty.linkNameSW = "绳子绑定点";
		linkToProperty.position = new Vector3 (0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		labObj.linkToPropertys.Add (linkToProperty);

		Lab3D.AddTCBoxA (labObj, "绳子绑定点");

		labObj.isMenuEnable = true;
		// When the menu is auto-controlled, Update rewrites the states of entries 1 to 3 from the
		// container flags. Entries 4 to 8 start at state 2 here.
		labObj.labMenu = new LabMenu ();
		labObj.labMenu.menuPosition = new Vector3 (30 * initMeshScale, 30 * initMeshScale, 0);
		labObj.labMenu.iCount = 9;
		labObj.labMenu.strMenu = new string[9];
		labObj.labMenu.iMenuState = new int[9];
		labObj.labMenu.isShowing = false;
		labObj.labMenu.strMenu [0] = "揭托盘";
		labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [1] = "悬挂铜棒";
		labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [2] = "悬挂冰块";
		labObj.labMenu.iMenuState [2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [3] = "悬挂铁架台";
		labObj.labMenu.iMenuState [3] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [4] = "悬挂橡胶excel";
		labObj.labMenu.iMenuState [4] = 2;
		labObj.labMenu.strMenu [5] = "悬挂玻璃baldeContent";
		labObj.labMenu.iMenuState [5] = 2;
		labObj.labMenu.strMenu [6] = "悬挂大橡胶";
		labObj.labMenu.iMenuState [6] = 2;
		labObj.labMenu.strMenu [7] = "悬挂直导线";
		labObj.labMenu.iMenuState [7] = 2;
		labObj.labMenu.strMenu [8] = "让铁架台回到最初位置";
		labObj.labMenu.iMenuState [8] = 2;
		labObj.settingDialogName = "SettingDialogJiQiPing";
		Lab3D.labObjs.Add (labObj);

		if (script_BoLiPianInJiQiPing_S != null) {
			script_BoLiPianInJiQiPing_S.labObjParent = labObj;
		}
		// floatDates[0] holds the plate's local x. LateUpdate writes it every frame and Start
		// reads it back, so a value placed here before Start sets where the plate starts.
		labObj.floatDates.Add (0f);
	}
	
    /// <summary>
    /// Builds the container geometry, binds the particle systems and resets the transform to the
    /// pose recorded in Awake. It ends with a direct Update call so the vessel is drawn and its
    /// links resolved before the first frame.
    /// </summary>
    void Start()
    {
		labObj.showName = Lab3D.languagesDic ["铁架台"] + number;
		labObj.chemContainer.isDissolving = true;
		psParticleSteam.Stop ();
		gmeCubeBoLiPian.transform.localPosition = new Vector3 (labObj.floatDates [0], gmeCubeBoLiPian.transform.localPosition.y, gmeCubeBoLiPian.transform.localPosition.z);

		// Nine two-value rows scaled by initMeshScale. The first column rises from 0.002 to
		// 0.0778, the same 0.0778 that Update adds to the lower y limit when the vessel is
		// inverted.
		labObj.labRongQi.HRCount = 9;
		labObj.labRongQi.degStep = 6;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep [0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep [0, 1] = 0.018f * initMeshScale;
		labObj.labRongQi.HRStep [1, 0] = 0.003f * initMeshScale;
		labObj.labRongQi.HRStep [1, 1] = 0.0192f * initMeshScale;
		labObj.labRongQi.HRStep [2, 0] = 0.004f * initMeshScale;
		labObj.labRongQi.HRStep [2, 1] = 0.0195f * initMeshScale;
		labObj.labRongQi.HRStep [3, 0] = 0.0443f * initMeshScale;
		labObj.labRongQi.HRStep [3, 1] = 0.0198f * initMeshScale;
		labObj.labRongQi.HRStep [4, 0] = 0.058f * initMeshScale;
		labObj.labRongQi.HRStep [4, 1] = 0.0194f * initMeshScale;
		labObj.labRongQi.HRStep [5, 0] = 0.0585f * initMeshScale;
		labObj.labRongQi.HRStep [5, 1] = 0.019f * initMeshScale;
		labObj.labRongQi.HRStep [6, 0] = 0.0629f * initMeshScale;
		labObj.labRongQi.HRStep [6, 1] = 0.0132f * initMeshScale;
		labObj.labRongQi.HRStep [7, 0] = 0.0646f * initMeshScale;
		labObj.labRongQi.HRStep [7, 1] = 0.0125f * initMeshScale;
		labObj.labRongQi.HRStep [8, 0] = 0.0778f * initMeshScale;
		labObj.labRongQi.HRStep [8, 1] = 0.0144f * initMeshScale;

		labObj.labRongQi.CreatInitMesh (true, true, true);

		labObj.labRongQi.HVCount = 3;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HVStep [0, 1] = 0;
		labObj.labRongQi.HVStep [1, 0] = 0.06f * initOtherScale;
		// The level-to-volume table is scaled by the number parsed from mlType; one that is not a
		// number keeps the reference 60.
		float mlVolume = float.TryParse (mlType, out float mlValue) ? mlValue : 60.0f;
		// For every mlType set in Awake the parse fails, so mlVolume is 60. This row's second
		// value is then 60 and the next row's is 70, which later makes fMaxV 70 * 1e-06 = 7e-05.
		labObj.labRongQi.HVStep [1, 1] = (60 * mlVolume) / 60.0f;
		labObj.labRongQi.HVStep [2, 0] = 0.0775f * initOtherScale;
		labObj.labRongQi.HVStep [2, 1] = (70 * mlVolume) / 60.0f;

		// Two rows: the first column is 90 then 28, and the second row carries the same top volume
		// as the last HVStep row.
		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep [0, 0] = 90;
		labObj.labRongQi.QDStep [0, 1] = 0;
		labObj.labRongQi.QDStep [0, 2] = 0;
		labObj.labRongQi.QDStep [1, 0] = 28;
		labObj.labRongQi.QDStep [1, 1] = (70 * mlVolume) / 60.0f;
		labObj.labRongQi.QDStep [1, 2] = 0;

		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep [0, 0] = -90;
		labObj.labRongQi.QDSolidStep [0, 1] = 0.018f * initOtherScale;
		labObj.labRongQi.QDSolidStep [1, 0] = 0;
		labObj.labRongQi.QDSolidStep [1, 1] = 0;
		labObj.labRongQi.QDSolidStep [2, 0] = 90;
		labObj.labRongQi.QDSolidStep [2, 1] = -0.018f * initOtherScale;

		// At scale 1 its y is 0.0775. Update places the inversion centre at half this y minus
		// 0.0006.
		labObj.labRongQi.talmeRelPoint = new Vector2 (-0.0159f * initOtherScale, 0.0775f * initOtherScale);
		labObj.labRongQi.yBottomQD = 0.002f;
		labObj.labRongQi.maxHeightQD = 0.0775f * initOtherScale + 0.05f;
		
		labObj.labRongQi.daoGuanAxisMin = new Vector3 (0, 0.002f * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3 (0, 0.0775f * initOtherScale, 0);
		labObj.labRongQi.daoGuanAxisR = 0.01f * initOtherScale;

		// Capacity is read from the last HVStep row, so it must be set after that table is filled.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep [labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

		LabRongQi.initGasDX (labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3 (0, 0.005f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3 (0, 0.005f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3 (0, 0.05f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3 (0, 0.05f, 0);
		
		// Each of the four particle systems is handed to labRongQi with its emission and shape
		// modules, then stopped. LateUpdate later passes each one to PSXiuZheng with mode 0, 0, 1
		// or 2.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop ();
		
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop ();
		
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop ();
		
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop ();

		// Rotation is cleared before Rotate so eulerAngles0 is applied from identity rather than
		// added to the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Seeds the previous pose for LateUpdate, so its first pass only moves particles if the
		// vessel has moved since this point.
		labObj.oldPosition = transform.position;
		labObj.oldEulerAngles = transform.eulerAngles;

		Update ();
    }
	/// <summary>
	/// Keeps index 0, the only link-by slot Awake adds, on the Center child. Does nothing when
	/// Center was not found.
	/// </summary>
	public void UpdateLinkByPropertys()
	{
		if(linkByCenter!=null)
			labObj.linkByPropertys [0].position = linkByCenter.transform.position;
	}
	/// <summary>
	/// Pins every link-to property at the vessel's current world position.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Makes the vessel follow what it is linked to, except while it is being dragged (Touch layer
	/// with the mouse down).
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (gmeObjMain.layer == LayerMask.NameToLayer ("Touch") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			// Any link other than LinkTypeJing makes the body kinematic and snaps the vessel to
			// the partner's link point plus the stored offset. For example, a point (1, 0.5, 0)
			// with offset (0, -0.1, 0) places it at (1, 0.4, 0).
			if (linkedTo.linkType != "LinkTypeJing") {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			// A LinkTypeJing link aligns only z, and only when the vessel is touched or this is
			// its sole link and the partner still exists. x and y stay unchanged.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer ("Touch") && labObj.linkedTos.Count != 1) {
				continue;
			}
			if (Lab3D.FindLabObjectByGuid (linkedTo.guid) == null) {
				continue;
			}
			GameObject gmeObjK = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjK.transform.position.z);
		}
	}
	
	/// <summary>
	/// Order matters here. Sealing is decided before drawing so steam stops on a sealed vessel,
	/// mass and rigidbody settings follow the drawing, and link positions are refreshed both before
	/// and after the Lab3D position and velocity calls so other objects read the final pose.
	/// </summary>
	private void Update()
	{
		// When inverted, the lowest allowed y rises by 0.0778 * initMeshScale, the first-column
		// value of the last HRStep row.
		if (labObj.labRongQi.isDaoZhi) {
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.0778f * initMeshScale, Lab3D.labScene.desktopMin.z + halfR);
		} else {
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		}

		// Pushed 0.045 or more from centre while visible, the plate is unparented and becomes a
		// free object limited to x ±1.5 and y 0.0015 to 2. When free and brought back within 0.045
		// in x and 0.001 in y of Center, it is re-parented at local height 0.0793 and returns to
		// the line control.
		if (gmeCubeBoLiPian.activeSelf) {
			if (gmeCubeBoLiPian.transform.parent != null) {
				if ((gmeCubeBoLiPian.transform.localPosition.x >= 0.045f || gmeCubeBoLiPian.transform.localPosition.x <= -0.045f)
					&& gmeCubeBoLiPian.GetComponent<MeshRenderer> ().enabled) {
					gmeCubeBoLiPian.transform.parent = null;
					labObj.chemContainer.isMiFeng = false;
					TC.type = 1;
					TC.isCheckMinMax = true;
					TC.rotate = new Vector3 (90, 0, 0);
					TC.max = new Vector3 (1.5f, 2, 0);
					TC.min = new Vector3 (-1.5f, 0.0015f, 0);
				}
			} else if (Mathf.Abs (gmeCubeBoLiPian.transform.position.x - transform.position.x) < 0.045f
				&& Mathf.Abs (gmeCubeBoLiPian.transform.position.y - linkByCenter.transform.position.y) < 0.001f) {
				gmeCubeBoLiPian.transform.parent = gmeObjMain.transform;
				gmeCubeBoLiPian.transform.localPosition = new Vector3 (gmeCubeBoLiPian.transform.localPosition.x, 0.0793f, gmeCubeBoLiPian.transform.localPosition.z);
				TC.type = 3;
				TC.isCheckMinMax = false;
				labObj.chemContainer.isMiFeng = true;
			}
		}

		// This parent-based result is cleared after the SolidFeO3 block, before the link and plate
		// checks set sealing afresh.
		if (gmeCubeBoLiPian.transform.parent == transform) {
			labObj.chemContainer.isMiFeng = true;
		} else {
			labObj.chemContainer.isMiFeng = false;
		}

		// If the substance is absent, every piece is removed. Otherwise at most one piece is added
		// or removed per frame, and only when the amount has moved more than 0.00005 from fFe3O4.
		if (labObj.chemContainer.GetYPIndex ("SolidFeO3") == -1) {
			for (int ix = 0; ix < gmeFe3O4s.Count; ix++) {
				Destroy (gmeFe3O4s [ix]);
			}
			gmeFe3O4s.Clear ();
		} else {
			float fFe3O4New = labObj.chemContainer.yp_mol [labObj.chemContainer.GetYPIndex ("SolidFeO3")];
			// With 100 pieces neither branch runs, so the count stays until the amount falls below
			// 0.00001 or the substance disappears.
			if (gmeFe3O4s.Count < 100) {
				// Example: with fFe3O4 at 0.0001, a new amount of 0.0003 spawns one piece and sets
				// fFe3O4 to 0.0003. A later 0.00028 differs by only 0.00002 and changes nothing.
				if (fFe3O4New - fFe3O4 > 0.00005f) {
					GameObject gmeObjK = Instantiate (Resources.Load ("PSObj/PSFe3O4Solid"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
					gmeObjK.name = "RongQiFeSolid";
					gmeObjK.transform.parent = base.gameObject.transform;
					// Each piece sits 0.003 * initMeshScale above the local origin, with x and z
					// each up to 0.016 * initMeshScale from the axis, and gets a random uniform
					// scale between 0.5 and 1.5.
					gmeObjK.transform.localPosition = new Vector3 (Random.Range (0f, initMeshScale) * 0.016f * Mathf.Cos (Random.Range (0f, 2 * Mathf.PI)), 0.003f * initMeshScale, Random.Range (0f, initMeshScale) * 0.016f * Mathf.Sin (Random.Range (0f, 2 * Mathf.PI)));
					float scale = Random.Range (0.5f, 1.5f);
					gmeObjK.transform.localScale = new Vector3 (scale, scale, scale);
					fFe3O4 = fFe3O4New;
					gmeFe3O4s.Add (gmeObjK);
				} else if (fFe3O4 - fFe3O4New > 0.00005f) {
					if (gmeFe3O4s.Count > 0) {
						Destroy (gmeFe3O4s [gmeFe3O4s.Count - 1]);
						gmeFe3O4s.RemoveAt (gmeFe3O4s.Count - 1);
					}
					fFe3O4 = fFe3O4New;
				}
			}
			// Below 0.00001 every piece is removed, though fFe3O4 keeps its last value.
			if (fFe3O4New < 0.00001f) {
				for (int ix = 0; ix < gmeFe3O4s.Count; ix++) {
					Destroy (gmeFe3O4s [ix]);
				}
				gmeFe3O4s.Clear ();
			}
		}
		// Sealing is rebuilt from scratch by the checks below.
		labObj.chemContainer.isMiFeng = false;

		// The plate is shown again here and hidden again below whenever anything is linked, so it
		// ends the frame hidden while links exist.
		if (!gmeCubeBoLiPian.activeSelf) {
			gmeCubeBoLiPian.SetActive (true);
			Lab3D.UpdatePlayerAndPlayerControl ();
		}

		// An object within 0.001 of Center seals the mouth depending on its name prefix and its
		// own link count. LinkObjA always seals; LinkObjB needs at least one link, LinkObjC two
		// and LinkObjD three. The first prefix match ends the search.
		for (int i = 0; i < labObj.linkedBys.Count; i++) {
			LabObject labObjK = Lab3D.FindLabObjectByGuid (labObj.linkedBys [i].linkByGuid);
			if (Vector3.Distance (labObjK.gmeObj.transform.position, linkByCenter.transform.position) >= 0.001) {
				continue;
			}
			if (labObjK.name.StartsWith ("LinkObjA")) {
				labObj.chemContainer.isMiFeng = true;
				break;
			}
			if (labObjK.name.StartsWith ("LinkObjB")) {
				if (labObjK.linkedBys.Count > 0) {
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
			if (labObjK.name.StartsWith ("LinkObjC")) {
				if (labObjK.linkedBys.Count > 1) {
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
			if (labObjK.name.StartsWith ("LinkObjD")) {
				if (labObjK.linkedBys.Count > 2) {
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}

		if (labObj.linkedBys.Count > 0 && gmeCubeBoLiPian.activeSelf) {
			gmeCubeBoLiPian.SetActive (false);
			Lab3D.UpdatePlayerAndPlayerControl ();
		}

		// A visible plate still on the vessel within ±0.01 of centre seals it. A plate slid
		// between 0.01 and 0.045 leaves the vessel open.
		if (gmeCubeBoLiPian.activeSelf && gmeCubeBoLiPian.transform.parent == transform
			&& gmeCubeBoLiPian.transform.localPosition.x >= -0.01f && gmeCubeBoLiPian.transform.localPosition.x <= 0.01f
			&& gmeCubeBoLiPian.GetComponent<MeshRenderer> ().enabled) {
			labObj.chemContainer.isMiFeng = true;
		}

		// Each of entries 1 to 3 that is not hidden is first enabled. Entry 1 is then set to 0
		// while isTalmeRel, entry 2 when the vessel is neither inverted nor isTalmeRel, and
		// entries 1 and 3 while inverted.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
			if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState [1] = 0;
				}
			}
			if (labObj.labMenu.iMenuState [2] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [2] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState [2] = 0;
				}
			}
			if (labObj.labMenu.iMenuState [3] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [3] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.labRongQi.isDaoZhi) {
					if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide) {
						labObj.labMenu.iMenuState [1] = 0;
					}
					labObj.labMenu.iMenuState [3] = 0;
				}
			}
		}

		// The vessel is held at 180 degrees about a world z axis through a point at half the
		// pour-point height minus 0.0006. The current z angle is undone about that point, the
		// rotation is reset, then 180 is applied, so the angle does not accumulate over frames. If
		// the attached plate then sits below y 0.0065, the vessel is lifted by 0.0065.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.isDaoZhi) {
			labObj.labRongQi.isForceDeg = true;
			labObj.labRongQi.forceDeg = 180;
			Vector3 centerLocal = new Vector3 (0, labObj.labRongQi.talmeRelPoint.y / 2 - 0.0006f, 0);
			Vector3 center = base.gameObject.transform.TransformPoint (centerLocal);
			labObj.gmeObj.transform.RotateAround (center, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.RotateAround (center, Vector3.forward, labObj.labRongQi.forceDeg);
			if (gmeCubeBoLiPian.transform.position.y < 0.0065f && gmeCubeBoLiPian.transform.parent == transform) {
				labObj.gmeObj.transform.position += new Vector3 (0, 0.0065f, 0);
			}
		}

		// While inverted, WuTaiA substances are always emptied, and WuTaiB to WuTaiE ones too
		// unless the vessel is sealed or isDaoZhiAndInWater. Entries are zeroed rather than
		// removed, so the parallel arrays keep their indices. LinkTypeJing link-to properties are
		// disabled while inverted, and all are re-enabled otherwise.
		if (labObj.labRongQi.isDaoZhi) {
			for (int m = 0; m < labObj.chemContainer.yp.Count; m++) {
				string wutai = labObj.chemContainer.yp [m].wutai;
				if (wutai.StartsWith ("WuTaiA")
					|| (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater
						&& (wutai.StartsWith ("WuTaiB") || wutai.StartsWith ("WuTaiC") || wutai.StartsWith ("WuTaiD") || wutai.StartsWith ("WuTaiE")))) {
					labObj.chemContainer.yp_zhiliang [m] = 0;
					labObj.chemContainer.yp_tiji [m] = 0;
					labObj.chemContainer.yp_mol [m] = 0;
					labObj.chemContainer.yp_zhiliang_bl [m] = "";
					labObj.chemContainer.yp_mol_bl [m] = "";
					labObj.chemContainer.iType [m] = 0;
					labObj.chemContainer.chendian_mol [m] = 0;
					labObj.chemContainer.chendian_mol_add [m] = 0;
					labObj.chemContainer.chendian_mol_reduce [m] = 0;
				}
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
				if (linkToProperty.linkType == "LinkTypeJing") {
					linkToProperty.isEnable = false;
				}
			}
		} else {
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
				linkToProperty.isEnable = true;
			}
		}

		// Steam is drawn only while the vessel is unsealed and stopped otherwise.
		labObj.labRongQi.DrawAll (labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao (labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian (labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		if (labObj.chemContainer.isMiFeng) {
			psParticleSteam.Stop ();
		} else {
			labObj.labRongQi.DrawZhengQi (psParticleSteam);
		}
		labObj.labRongQi.DealTalmeRel (labObj, 0);
		labObj.labRongQi.DealYiChu (labObj);

		// Mass is the rigidbody mass plus all_zhi_liang * 0.001, minus all_fuli, plus the mass of
		// each linked object not being dragged. Example: 0.2 + 50 * 0.001 - 0.01 = 0.24 before
		// linked objects are added.
		labObj.mass = 0;
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rigidbody != null) {
			labObj.mass = rigidbody.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
			LabObject labObjK = Lab3D.FindLabObjectByGuid (linkedBy.linkByGuid);
			if (Lab3D.mouseState != MouseState.MouseDown || labObjK.gmeObj.layer != LayerMask.NameToLayer ("Touch")) {
				labObj.mass += labObjK.mass;
			}
		}

		// When dragged, isTalmeRel or inverted, gravity is turned off, velocity zeroed and the
		// body put to sleep, so it holds the pose set above. Otherwise the stored settings return
		// and only vertical velocity is kept.
		if ((gmeObjMain.layer == LayerMask.NameToLayer ("Touch") && Lab3D.mouseState == MouseState.MouseDown)
			|| labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi) {
			if (rigidbody != null) {
				rigidbody.useGravity = false;
				rigidbody.isKinematic = false;
				rigidbody.Sleep ();
				rigidbody.velocity = new Vector3 (0, 0, 0);
			}
		} else if (rigidbody != null) {
			rigidbody.useGravity = labObj.isUseGravity;
			rigidbody.isKinematic = labObj.isKinematic;
			rigidbody.WakeUp ();
			rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 0);
		}

		// Body shadow is on when forced globally or when the vessel is on the Touch layer, and off
		// otherwise.
		if (Lab3D.isAlwaysShowShadow) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else if (gmeObjMain.layer == LayerMask.NameToLayer ("Touch")) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}
	/// <summary>
	/// Runs after every Update. It corrects the four particle systems against the vessel, stores
	/// the plate offset, and when the vessel moved or turned since the last LateUpdate, moves world
	/// particles that were inside it by the same motion.
	/// </summary>
	private void LateUpdate(){
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao,labObj,gmePSQiPaoTypeA.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao,labObj,gmePSQiPaoTypeB.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA,labObj,gmePSChenDianTypeA.transform.localPosition,1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB,labObj,gmePSChenDianTypeB.transform.localPosition,2);
		labObj.floatDates [0] = gmeCubeBoLiPian.transform.localPosition.x;

		// For each particle, the transform is put back to the old pose to test containment and
		// take the particle's local coordinates, then restored to the new pose to map them back to
		// world. The final pose is restored after the loop whatever the last test returned.
		if(labObj.oldPosition!=base.gameObject.transform.position||labObj.oldEulerAngles!=base.gameObject.transform.eulerAngles)
		{
			Vector3 position0=base.gameObject.transform.position;
			Vector3 eulerAngles0=base.gameObject.transform.eulerAngles;
			foreach(ParticleSystem ps in Lab3D.psWorlds){
				// The buffer is sized to the current count; GetParticles returns how many it
				// filled, and only that many are written back.
				ParticleSystem.Particle[] particles=new ParticleSystem.Particle[ps.particleCount];
				int particlesLen=ps.GetParticles(particles);
				for(int ix=0;ix<particlesLen;ix++){
					base.gameObject.transform.position=labObj.oldPosition;
					base.gameObject.transform.eulerAngles=labObj.oldEulerAngles;
					float hr;
					if(LabRongQi.WorldPositionInWitchRongQiByHRStep(null,particles[ix].position,out hr)==labObj)
					{
						Vector3 vec3Local=transform.InverseTransformPoint(particles[ix].position);
						base.gameObject.transform.position=position0;
						base.gameObject.transform.eulerAngles=eulerAngles0;
						particles[ix].position=transform.TransformPoint(vec3Local);
					}
				}
				ps.SetParticles(particles,particlesLen);
			}
			base.gameObject.transform.position=position0;
			base.gameObject.transform.eulerAngles=eulerAngles0;
		}
		// Recorded every frame whether or not the vessel moved, so the next comparison sees only
		// the latest change.
		labObj.oldPosition=base.gameObject.transform.position;
		labObj.oldEulerAngles=base.gameObject.transform.eulerAngles;
	}
}
