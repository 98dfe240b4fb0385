/*
 * Sets up and drives a lab-desk container. Awake recognizes one of two name prefixes, picks
 * size-dependent settings and registers a LabObjectChem record in Lab3D.labObjs. Start tries to
 * pair that record with the record of the FreeObject child, then fills labRongQi with shape,
 * volume and particle data. Each frame Update clamps motion, moves some solid items into the
 * child's container, decides sealing from a linked XiangPiGuan object, redraws the contents,
 * handles the valve and rigidbody, and reapplies link constraints. The link helpers copy current
 * transform positions into the link property lists, and Update calls them before and after the
 * object is moved.
 */
using UnityEngine;

public class _QiPuFaShengQiMain_S : MonoBehaviour 
{
	GameObject gmeObjMain = null;
	GameObject gmeBody   = null;
	GameObject gmeFreeObject = null;
	GameObject gmeLinkByCenterDaoGuan    = null;
	GameObject gmeXiangPiGuan  = null;
	/// <summary>
	/// Public, so it is assigned in the Inspector. Update rotates it every frame without a null
	/// check, so the field must be set.
	/// </summary>
	public GameObject gmeShapeKaiGuan    = null;
	GameObject gmeLiquidMesh = null;
	/// <summary>
	/// Ratio of the Body's x scale to 6.3, computed in Awake. Every length in the shape, volume and
	/// link tables is multiplied by it. It stays 1.0 until Awake runs.
	/// </summary>
	float initMeshScale  = 1.0f;
	GameObject gmeGasMesh    = null;
	GameObject gmeSolidMesh  = null;
	GameObject gmeSolidMeshFenMo     = null;
	GameObject[] gmeSolidMeshKeLi    = null;
	GameObject gmePSQiPaoTypeA   = null;
	GameObject gmePSQiPaoTypeB   = null;
	GameObject gmePSChenDianTypeA   = null;
	GameObject gmePSChenDianTypeB   = null;
	LabObjectChem labObj = null;
	LabObjectChem labObjFreeObject = null;
	/// <summary>
	/// Set from the name prefix to "250" or "500". Start parses it as a number to scale the volume
	/// tables.
	/// </summary>
	string mlType;
	/// <summary>
	/// Set per size in Awake and subtracted from the desk bounds on x and z, so the allowed
	/// position range shrinks on both sides.
	/// </summary>
	float halfR;

	//Awake
	void Awake()
	{
		//Script必须绑定在一个Perfab上,这样name才能统一变化
		gmeObjMain = gameObject;

		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject,"Body");
		gmeLinkByCenterDaoGuan = Lab3D.GetChildGameObjectStartsWith(gameObject,"LinkByCenterDaoGuan");
		gmeXiangPiGuan = Lab3D.GetChildGameObjectStartsWith(gmeLinkByCenterDaoGuan,"XiangPiGuan");

		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject,"PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject,"PSQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject,"PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject,"PSChenDianTypeB");

		// The prefix chooses the size. The GameObject is renamed with the current Lab3D.ObjNameNO,
		// which is then post-incremented. Any other name leaves mlType unset and reaches the
		// LogError branch below.
		if (gmeObjMain.name.StartsWith("eggBalloon_"))
		{
			mlType = "250";
			gmeObjMain.name = "Freeze_"+Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith("sodiumHydroxideBalloon_"))
		{
			mlType = "500";
			gmeObjMain.name = "sodiumHydroxideBalloon1_"+Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Liquid");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Gas");
		// Worked example: a Body localScale.x of 6.3 gives initMeshScale 1.0, and 12.6 gives 2.0.
		initMeshScale = gmeBody.transform.localScale.x / 6.3F;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Solid");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidFenMo");
		// Exactly ten slots are filled, using the names SolidKeLi0 through SolidKeLi9.
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++) 
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidKeLi"+i);
		}

		labObj = new LabObjectChem();//初始化labObj
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		// ObjNameNO was post-incremented during the rename, so subtracting 1 reuses the number
		// just put in the name. Example: with ObjNameNO 5 the name becomes Freeze_5, the counter
		// becomes 6, and showName ends in 5.
		labObj.showName = "容器"+(Lab3D.ObjNameNO-1);
		labObj.parentName = "";

		if (mlType == "250")
		{
			labObj.prefabName = "CheSiPingPrefab_P";
			labObj.type = "CheSiPing";
			halfR = 0.035F;
		}
		else if (mlType == "500")
		{
			labObj.prefabName = "QiPuFaShengQiPrefab_P";
			labObj.type = "QiPuFaShengQi";
			halfR = 0.045F;
		}
		else 
		{
			Debug.LogError("SetTypeAndPrefabName");
		}

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;//显示阴影
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// The y bounds are the raw desk bounds, while x and z are pulled in by halfR. Example:
		// desktopMin.x 0 with halfR 0.045 gives a minimum x of 0.045.
		labObj.limitMinPosition = new Vector3( Lab3D.labScene.desktopMin.x + halfR,
			Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3( Lab3D.labScene.desktopMax.x - halfR,
			Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

		// All three rotation axes are fixed, and the fixed angles come from limitMinEulerAngles
		// set to zero.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		// This entry is added first, so it sits at index 0 of linkByPropertys.
		// UpdateLinkByPropertys relies on that index to write the container's own position.
		Lab3D.LinkByProperty cp = new Lab3D.LinkByProperty();
		cp.linkNameSW = "XiangPiGuan";
		cp.maxLinkCount = 1;
		// The 500 size accepts links of type "switchtype" and the 250 size accepts links of type
		// "contact". Each has its own box of offsets.
		if (mlType == "500")
		{
			cp.linkType = "switchtype";
			cp.rangeMin.x = -0.04f;
			cp.rangeMax.x =  0.04f;
			cp.rangeMin.y = -0.04f;
			cp.rangeMax.y =  0.08f;
			cp.rangeMin.z = -0.04f;
			cp.rangeMax.z =  0.04f;
		}
		else if (mlType == "250")
		{
			cp.linkType = "contact";
			cp.rangeMin.x = -0.03f;
			cp.rangeMax.x =  0.03f;
			cp.rangeMin.y = -0.03174603f;
			cp.rangeMax.y =  0.06349206f;
			cp.rangeMin.z = -0.03f;
			cp.rangeMax.z =  0.03f;
		}
		labObj.linkByPropertys.Add(cp);

		// This entry lands at index 1, and UpdateLinkByPropertys writes the LinkByCenterDaoGuan
		// child's position into it. Its z range is much thinner than its x and y ranges.
		cp = new Lab3D.LinkByProperty();
		cp.linkType = "chargeincenter";
		cp.linkNameSW = "LinkByCenterDaoGuan";
		cp.maxLinkCount = 1;
		cp.rangeMin.x = -0.01f;
		cp.rangeMax.x =  0.01f;
		cp.rangeMin.y = -0.01f;
		cp.rangeMax.y =  0.01f;
		cp.rangeMin.z = -0.0001f;
		cp.rangeMax.z =  0.0001f;
		labObj.linkByPropertys.Add(cp);

		Lab3D.LinkToProperty cp2 = new Lab3D.LinkToProperty();
		cp2.linkType = "switchtype";
		cp2.linkNameSW = "XiangPiGuan";
		// This zero position is overwritten with the container's position by every
		// UpdateLinkToPropertys call.
		cp2.position = new Vector3(0.0f, 0.00f, 0.0f);
		cp2.yRevType = Lab3D.RevType.DingDian;
		cp2.rangeMin.y = 0.0f;
		labObj.linkToPropertys.Add(cp2);

		cp2 = new Lab3D.LinkToProperty();
		cp2.linkType = "yangchengwuzhicha";
		cp2.linkNameSW = "XiangPiGuan";
		cp2.position = new Vector3(0.0f, 0.00f, 0.0f);
		cp2.yRevType = Lab3D.RevType.DingDian;
		cp2.rangeMin.y = 0.0f;
		labObj.linkToPropertys.Add(cp2);

		Lab3D.AddTCBoxA(labObj,"XiangPiGuan");

		labObj.intDates.Add(0);
		labObj.strDates.Add("");//用于记录是否被阀门截断。截断为"1",否则为""
		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		// The menu offset scales with the container. Example: initMeshScale 1.0 gives (30, 30, 0).
		labObj.labMenu.menuPosition = new Vector3(30.0F*initMeshScale, 30.0F*initMeshScale, 0);
		labObj.labMenu.iCount = 4;
		labObj.labMenu.strMenu = new string[4];
		labObj.labMenu.strMenu[0] = "阀门";
		labObj.labMenu.strMenu[1] = "塞子";
		labObj.labMenu.strMenu[2] = "重做";
		labObj.labMenu.strMenu[3] = "PVC";
		labObj.labMenu.iMenuState = new int[4];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
		labObj.settingDialogName = "PanelQiPuFaShengQi";

		// Registration happens in Awake, which puts the record in Lab3D.labObjs before any Start
		// runs its lookups.
		Lab3D.labObjs.Add(labObj);
	}

	//Start
	void Start() 
	{
		// The first search matches records by GameObject reference. When it finds one, it also
		// sets the child's parentName so a later lookup by parent name can find it.
		gmeFreeObject = Lab3D.GetChildGameObjectStartsWith(gameObject,"FreeObject");
		Debug.Log(gmeFreeObject.name);

		bool isFind = false;
		foreach (LabObject ilabObjFreeObject in Lab3D.labObjs)
		{
			if (ilabObjFreeObject.gmeObj == gmeFreeObject)
			{
				labObjFreeObject = ilabObjFreeObject as LabObjectChem;
				labObjFreeObject.parentName = gameObject.name;//引用和被引用都要设定
				labObjFreeObject.chemContainer.parentLabObj = labObj;
				labObj.chemContainer.sonLabObj = labObjFreeObject;
				isFind = true;
				break;
			}
		}

		// In the fallback, a record whose parentName equals this container's name and whose name
		// starts with "FreeObject" is rebound. The child GameObject takes the record's name, the
		// record points at the child, and the child's _FreeObjectForQiPu_S component gets the
		// record. Only the first match is used.
		if (!isFind)
		{
			foreach (LabObject ilabObjFreeObject in Lab3D.labObjs)
			{
				if (ilabObjFreeObject.parentName == labObj.name && ilabObjFreeObject.name.StartsWith("FreeObject"))
				{
					labObjFreeObject = ilabObjFreeObject as LabObjectChem;
					labObjFreeObject.chemContainer.parentLabObj = labObj;
					labObj.chemContainer.sonLabObj = labObjFreeObject;
					gmeFreeObject.name = labObjFreeObject.name;//统一名字
					labObjFreeObject.gmeObj = gmeFreeObject;
					gmeFreeObject.GetComponent<_FreeObjectForQiPu_S>().labObj = ilabObjFreeObject as LabObjectChem;
					break;
				}
			}
		}

		// Hidden at start. Update shows it again only while some linkedBy has type
		// "chargeincenter".
		gmeXiangPiGuan.SetActive(false);

		labObj.labRongQi.HRCount = 41;
		labObj.labRongQi.degStep = 6.0F;
		// The table has 41 rows of two scaled values. In the second column, offsetY times
		// initMeshScale is subtracted from every row. CreatInitMesh below is called after the
		// table is filled.
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount,2];

		float offsetY = 0.0003F;
		labObj.labRongQi.HRStep[0,0] = 0.002F * initMeshScale;
		labObj.labRongQi.HRStep[0,1] = 0.02305F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[1,0] = 0.00819F * initMeshScale;
		labObj.labRongQi.HRStep[1,1] = 0.04137F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[2,0] = 0.0099F * initMeshScale;
		labObj.labRongQi.HRStep[2,1] = 0.04439F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[3,0] = 0.01189F * initMeshScale;
		labObj.labRongQi.HRStep[3,1] = 0.04673F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[4,0] = 0.01413F * initMeshScale;
		labObj.labRongQi.HRStep[4,1] = 0.04858F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[5,0] = 0.01701F * initMeshScale;
		labObj.labRongQi.HRStep[5,1] = 0.05018F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[6,0] = 0.02005F * initMeshScale;
		labObj.labRongQi.HRStep[6,1] = 0.0511F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[7,0] = 0.02344F * initMeshScale;
		labObj.labRongQi.HRStep[7,1] = 0.05144F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[8,0] = 0.02714F * initMeshScale;
		labObj.labRongQi.HRStep[8,1] = 0.05101F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[9,0] = 0.03168F * initMeshScale;
		labObj.labRongQi.HRStep[9,1] = 0.04999F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[10,0] = 0.03732F * initMeshScale;
		labObj.labRongQi.HRStep[10,1] = 0.04786F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[11,0] = 0.03976F * initMeshScale;
		labObj.labRongQi.HRStep[11,1] = 0.04659F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[12,0] = 0.04384F * initMeshScale;
		labObj.labRongQi.HRStep[12,1] = 0.04344F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[13,0] = 0.04614F * initMeshScale;
		labObj.labRongQi.HRStep[13,1] = 0.04114F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[14,0] = 0.04977F * initMeshScale;
		labObj.labRongQi.HRStep[14,1] = 0.03761F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[15,0] = 0.05452F * initMeshScale;
		labObj.labRongQi.HRStep[15,1] = 0.0325F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[16,0] = 0.06019F * initMeshScale;
		labObj.labRongQi.HRStep[16,1] = 0.02509F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[17,0] = 0.06274F * initMeshScale;
		labObj.labRongQi.HRStep[17,1] = 0.01998F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[18,0] = 0.06514F * initMeshScale;
		labObj.labRongQi.HRStep[18,1] = 0.01329F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[19,0] = 0.07168F * initMeshScale;
		labObj.labRongQi.HRStep[19,1] = 0.01298F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[20,0] = 0.07357F * initMeshScale;
		labObj.labRongQi.HRStep[20,1] = 0.01329F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[21,0] = 0.07536F * initMeshScale;
		labObj.labRongQi.HRStep[21,1] = 0.01395F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[22,0] = 0.07684F * initMeshScale;
		labObj.labRongQi.HRStep[22,1] = 0.01523F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[23,0] = 0.07771F * initMeshScale;
		labObj.labRongQi.HRStep[23,1] = 0.01687F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[24,0] = 0.07879F * initMeshScale;
		labObj.labRongQi.HRStep[24,1] = 0.01922F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[25,0] = 0.08017F * initMeshScale;
		labObj.labRongQi.HRStep[25,1] = 0.02157F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[26,0] = 0.08242F * initMeshScale;
		labObj.labRongQi.HRStep[26,1] = 0.02459F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[27,0] = 0.08498F * initMeshScale;
		labObj.labRongQi.HRStep[27,1] = 0.02745F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[28,0] = 0.08825F * initMeshScale;
		labObj.labRongQi.HRStep[28,1] = 0.03016F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[29,0] = 0.09096F * initMeshScale;
		labObj.labRongQi.HRStep[29,1] = 0.03185F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[30,0] = 0.095F * initMeshScale;
		labObj.labRongQi.HRStep[30,1] = 0.03364F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[31,0] = 0.10006F * initMeshScale;
		labObj.labRongQi.HRStep[31,1] = 0.03461F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[32,0] = 0.10512F * initMeshScale;
		labObj.labRongQi.HRStep[32,1] = 0.03451F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[33,0] = 0.10977F * initMeshScale;
		labObj.labRongQi.HRStep[33,1] = 0.03374F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[34,0] = 0.11279F * initMeshScale;
		labObj.labRongQi.HRStep[34,1] = 0.03302F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[35,0] = 0.11631F * initMeshScale;
		labObj.labRongQi.HRStep[35,1] = 0.03216F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[36,0] = 0.12035F * initMeshScale;
		labObj.labRongQi.HRStep[36,1] = 0.03068F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[37,0] = 0.12786F * initMeshScale;
		labObj.labRongQi.HRStep[37,1] = 0.02674F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[38,0] = 0.13339F * initMeshScale;
		labObj.labRongQi.HRStep[38,1] = 0.02127F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[39,0] = 0.13942F * initMeshScale;
		labObj.labRongQi.HRStep[39,1] = 0.01529F * initMeshScale - offsetY * initMeshScale;
		labObj.labRongQi.HRStep[40,0] = 0.14813F * initMeshScale;
		labObj.labRongQi.HRStep[40,1] = 0.01545F * initMeshScale - offsetY * initMeshScale;

		labObj.labRongQi.CreatInitMesh(true, true, true);

		//气液
		labObj.labRongQi.HVCount = 5;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount,2];
		labObj.labRongQi.HVStep[0,0] = 0.002F * initMeshScale;
		labObj.labRongQi.HVStep[0,1] = 0.0F;
		labObj.labRongQi.HVStep[1,0] = 0.0656F * initMeshScale;
		labObj.labRongQi.HVStep[1,1] = 250.0F * float.Parse(mlType)/250.0F;
		labObj.labRongQi.HVStep[2,0] = 0.0776F * initMeshScale;
		labObj.labRongQi.HVStep[2,1] = 260.0F * float.Parse(mlType)/250.0F;
		labObj.labRongQi.HVStep[3,0] = 0.1398F * initMeshScale;
		labObj.labRongQi.HVStep[3,1] = 400.0F * float.Parse(mlType)/250.0F;
		labObj.labRongQi.HVStep[4,0] = 0.148F * initMeshScale;
		labObj.labRongQi.HVStep[4,1] = 410.0F * float.Parse(mlType)/250.0F;

		//液
		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount,3];
		labObj.labRongQi.QDStep[0,0] = 90.0F;
		labObj.labRongQi.QDStep[0,1] = 0.0F;
		labObj.labRongQi.QDStep[0,2] = 0.0F;
		labObj.labRongQi.QDStep[1,0] = 28.0F;
		// Scaled the same way, so 435 becomes 870 for the 500 size.
		labObj.labRongQi.QDStep[1,1] = 435.0F * float.Parse(mlType)/250.0F;
		labObj.labRongQi.QDStep[1,2] = 0.0F;

		//固
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount,2];
		// The rows are symmetric: -90 maps to +0.018 and 90 maps to -0.018, both scaled by
		// initMeshScale, with 0 in the middle.
		labObj.labRongQi.QDSolidStep[0,0] = -90.0F;
		labObj.labRongQi.QDSolidStep[0,1] = 0.018F * initMeshScale;
		labObj.labRongQi.QDSolidStep[1,0] = 0.0F;
		labObj.labRongQi.QDSolidStep[1,1] = 0.0F;
		labObj.labRongQi.QDSolidStep[2,0] = 90.0F;
		labObj.labRongQi.QDSolidStep[2,1] = -0.018F * initMeshScale;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.02F * initMeshScale, 0.1777F * initMeshScale);
		labObj.labRongQi.yBottomQD = 0.002F;
		labObj.labRongQi.maxHeightQD = 0.1777F * initMeshScale + 0.05F;

		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002F * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1777F * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisR = 0.01F * initMeshScale;

		// This matches the last volume row times 1e-6. Example: 410 * 500/250 * 1e-6 = 8.2e-4 for
		// the 500 size, and 4.1e-4 for the 250 size. initGasDX is called only after this is set.
		labObj.chemContainer.fMaxV = 410.0F * float.Parse(mlType)/250.0F * 1e-6f;

		LabRongQi.initGasDX(labObj.chemContainer);

		//声光电
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005F, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005F, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05F, 0);

		// Each particle system's emission and shape modules are cached, and the system is stopped,
		// so nothing emits until the drawing code starts it.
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

		// Reapplies the transform captured in Awake. The rotation is reset to identity before
		// Rotate so the stored angles are not added to the current ones.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// Position and velocity are clamped before the link positions are first written, so those
		// positions start from a clamped transform.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		//LinkBy
		UpdateLinkByPropertys();

		//LinkTo
		UpdateLinkToPropertys();
	}

	/// <summary>
	/// Runs after every Update has run, and corrects each particle system against its child's local
	/// position. The first two calls pass 0 as the last argument and the third passes 1.
	/// </summary>
	void LateUpdate()
	{
		//ps
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		//ps
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		//ps
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
	}

	void Update() 
	{
		// Clamping happens at the start of the frame and again near the end, after links may have
		// moved the object.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		//固体放入内部容器
		for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
		{
			if (labObj.chemContainer.yp[i].subWuTai == "・S")
			{
				int err = LabRongQi.SendYPBySymbol(labObj.chemContainer.yp[i].symbol, labObj.chemContainer, labObjFreeObject.chemContainer, 1e8f, true);
				if (err != -1)
				{
					labObjFreeObject.chemContainer.iType[err] = 1;
				}
				else
				{
					Debug.LogError("Sodium Hydroxide");
				}
			}
		}

		// Sealing is recomputed from scratch each frame. It becomes true only when the first
		// linkedBy whose type starts with "XiangPiGuan" has its object exactly 0.04*initMeshScale
		// above this container, within 0.001. The loop stops at that first such link whether or
		// not it is close.
		labObj.chemContainer.isMiFeng = false;
		GameObject gmeLinkBy = null;
		LabObjectChem labObjLinkBy = null;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			if (linkedBy.linkType.StartsWith("XiangPiGuan"))
			{
				labObjLinkBy = (LabObjectChem)Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
				gmeLinkBy = labObjLinkBy.gmeObj;
				if (Vector3.Distance(gmeLinkBy.transform.position - new Vector3(0, 0.04F * initMeshScale, 0), transform.position) < 0.001)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}

		// The same mesh and particle references are passed by ref into the drawing calls every
		// frame.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
		labObj.labRongQi.DealTalmeRel(labObj, 0.0F);
		labObj.labRongQi.DealYiChu(labObj);

		//阀门
		gmeShapeKaiGuan.transform.localRotation = Quaternion.identity;
		gmeShapeKaiGuan.transform.Rotate(0, 90 - 90 * labObj.fSwitch1, 0);

		// When the cut plane rises above 0.1175*initMeshScale while fSwitch1 is nonzero, fSwitch1
		// is forced to 0. The valve is then rotated again because it was already turned with the
		// old value above. A warning panel is shown.
		if (labObj.labRongQi.cutPlanePosition.y > 0.1175F * initMeshScale && labObj.fSwitch1 != 0)
		{
			labObj.fSwitch1 = 0;
			gmeShapeKaiGuan.transform.localRotation = Quaternion.identity;
			gmeShapeKaiGuan.transform.Rotate(0, 90 - 90 * labObj.fSwitch1, 0);

			Lab3D.ShowWaringPanel("PanelHint 发现bug,拿起来以前，遇的在水面下的点不显示");

			GameObject gmePanelSliderBar = GameObject.Find("PanelSliderBar");
			// The slider panel is destroyed only when it is bound to this same record. The cast to
			// object makes the comparison a plain reference check.
			if (gmePanelSliderBar != null && (object)gmePanelSliderBar.GetComponent<_PanelSliderBar_S>().labObject == labObj)
			{
				DestroyImmediate(gmePanelSliderBar);
			}
		}

		//密封时与气球交换气体
		if (gmeLinkBy != null && labObj.labRongQi.liquidHeight < 0.04F * initMeshScale && labObjLinkBy.labRongQi.liquidV < 0.001)
		{
			ChemKernel.SendQTBetween2RongQi(labObj, labObjLinkBy);
		}

		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
		// While the object is dragged with the mouse down, or while isTalmeRel is set, the body is
		// held still: no gravity, put to sleep and zero velocity. Otherwise the Awake flags are
		// restored and only vertical velocity is kept, so sideways drift is dropped each frame.
		if ((gmeObjMain.layer == LayerMask.NameToLayer("DragBox") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
		{
			if (rb != null)
			{
				rb.useGravity = false;
				rb.isKinematic = false;
				rb.Sleep();
				rb.velocity = new Vector3(0, 0, 0);
			}
		}
		else if (rb != null)
		{
			rb.useGravity = labObj.isUseGravity;
			rb.isKinematic = labObj.isKinematic;
			rb.WakeUp();
			rb.velocity = new Vector3(0, rb.velocity.y, 0);
		}

		// Shows the XiangPiGuan child when any linkedBy has type "chargeincenter", and hides it
		// when none does.
		bool isAlwaysShow = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			if (labObj.linkedBys[i].linkType == "chargeincenter")
			{
				isAlwaysShow = true;
			}
		}
		gmeXiangPiGuan.SetActive(isAlwaysShow);

		// Shadows are turned on while the object is in the DragBox layer or when the global flag
		// is set, and turned off otherwise.
		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("DragBox"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		// Link positions are refreshed before UpdateLinkTos and the snapping step, then refreshed
		// again after clamping so they match the transform the frame ends with.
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
		// Depends on the order in Awake: index 0 is the XiangPiGuan entry and index 1 is the
		// LinkByCenterDaoGuan entry. Changing that order, or the list length, would make these
		// writes go to the wrong entry or throw.
		labObj.linkByPropertys[0].position = this.gameObject.transform.position;
		labObj.linkByPropertys[1].position = this.gmeLinkByCenterDaoGuan.transform.position;
	}

	public void UpdateLinkToPropertys()
	{
		// Every linkTo entry gets the same value, the container's current world position.
		foreach (Lab3D.LinkToProperty ip in labObj.linkToPropertys)
		{
			ip.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Snapping is skipped while the object is being dragged with the mouse down, so the user's
		// drag is not overridden.
		if (gmeObjMain.layer == LayerMask.NameToLayer("DragBox") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo up in labObj.linkedTos)
		{
			// For any link other than "chargeincenter", the body becomes kinematic and is placed
			// at the linked property's position plus the stored relative offset.
			if (up.linkType != "chargeincenter")
			{
				//绑定
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = up.linkByProperty.position + up.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("DragBox") || labObj.linkedTos.Count == 1)
			{
				GameObject gmeObj1 = Lab3D.FindLabObjectByGuid(up.guid).gmeObj;
				labObj.gmeObj.transform.position = 
					new Vector3(labObj.gmeObj.transform.position.x, 
					            labObj.gmeObj.transform.position.y, 
					            gmeObj1.transform.position.z);
			}
		}
	}
}
