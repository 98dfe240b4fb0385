/*
 * Runs one container object in the 3D lab scene, whose capacity variant (250, 500, 1000 or 2000)
 * comes from the GameObject's name prefix. Awake works out that capacity, renames the object, and
 * builds the shared LabObjectChem record with its limits, link points and menu, then adds it to
 * Lab3D.labObjs. Start fills that record's labRongQi shape and volume tables, scaled by the body's
 * scale and the capacity, and connects the particle systems. Each frame, Update works out the
 * sealed state from linked objects and then sets menu states. It then draws the contents, works
 * out mass and physics, runs the shaking animation and repositions link points, while LateUpdate
 * adjusts the four particle systems. Start reads labObj and mlType, so it depends on Awake having
 * run first.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class chm_gao_117_ZhuiXingPing_S : MonoBehaviour
{
	/// <summary>
	/// The object this script is attached to; Awake renames it and registers it as labObj.gmeObj.
	/// </summary>
	GameObject gmeObjMain;
	GameObject gmeBody;
	GameObject gmeTextNoraml;
	GameObject gmePointText;

	GameObject linkByCenter;

	GameObject gmeLiquidMesh;
	/// <summary>
	/// Both scales are the body's x scale divided by a fixed constant, and every geometry value in
	/// Start is multiplied by one of them. For example, a body x scale of 2.751778 gives
	/// initMeshScale 1, so the table values are used unchanged.
	/// </summary>
	float initMeshScale;
	float initOtherScale;
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh;
	GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Ten granule meshes, looked up as children named MeshSolidKeLi01_0 through MeshSolidKeLi01_9
	/// and passed to DrawAll.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi;

	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;

	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	LabObjectChem labObj;

	/// <summary>
	/// Capacity string taken from the name prefix in Awake. Start parses it as a float to scale
	/// volumes, and the shake code reads its first two characters.
	/// </summary>
	String mlType;

	/// <summary>
	/// Margin removed from the desktop bounds on x and z in Awake, so the position limits keep the
	/// body this far inside the desk edges.
	/// </summary>
	float halfR;

	GameObject gmeShake;
	/// <summary>
	/// Transform saved when shaking starts and put back when it ends.
	/// </summary>
	Vector3 backupPosition, backupeulerAngles;
	float startTimeZD;
	bool isShaking;

	/// <summary>
	/// Must be assigned in the inspector. It is hidden here and shown, then detached from the
	/// object, when a shake starts with enough contents.
	/// </summary>
	public GameObject gmeMiaoBiao;


    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeMiaoBiao.SetActive(false);

		#region init
		gmeObjMain = this.gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "zhuiXingPing");

		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeB");

		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeB");

        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PointText");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");

        // The capacity is chosen by name prefix, and the rename uses the global counter and
        // advances it. For example, "chm_gao_117_ZhuiXingPing_S_1000(Clone)" with ObjNameNO 7
        // becomes "..._1000_7" and leaves the counter at 8. The 500 variant is renamed without
        // "500". If no prefix matches, mlType stays null, the switch below logs an error, and
        // float.Parse in Start throws.
        if (gmeObjMain.name.StartsWith("chm_gao_117_ZhuiXingPing_S_250"))
        {
            mlType = "250";
            gmeObjMain.name = "chm_gao_117_ZhuiXingPing_S_250_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_117_ZhuiXingPing_S_500"))
        {
            mlType = "500";
            gmeObjMain.name = "chm_gao_117_ZhuiXingPing_S_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_117_ZhuiXingPing_S_1000"))
        {
            mlType = "1000";
            gmeObjMain.name = "chm_gao_117_ZhuiXingPing_S_1000_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_117_ZhuiXingPing_S_2000"))
        {
            mlType = "2000";
            gmeObjMain.name = "chm_gao_117_ZhuiXingPing_S_2000_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "MeshLiquidObject01");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "MeshGasObject01");

        // These two ratios must be set before Start, which multiplies every HR, HV, QD and DaoGuan
        // entry by them.
        initMeshScale = gmeBody.transform.localScale.x / 2.751778f;
        initOtherScale = gmeBody.transform.localScale.x / 4.70577f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "MeshSolidObject01");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "MeshSolidFenMo01");
        #endregion //init

        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "MeshSolidKeLi01_" + i);
        }

		#region init LabObjectChem
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		// Subtracts 1 because the rename above already post-incremented ObjNameNO, so the display
		// number matches the number in the new name.
		labObj.showName = "锥形瓶 " + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";

		// Each capacity sets its own prefab name, type name and edge margin; the default case
		// leaves halfR at 0.
		switch (mlType)
		{
			case "250":
				labObj.prefabName = "chm_gao_117_ZhuiXingPing_250_Prefab";
				labObj.type = "chm_gao_117_ZhuiXingPing_250_S";
				halfR = 0.03f;
				break;
			case "500":
				labObj.prefabName = "chm_gao_117_ZhuiXingPing_Prefab"; //这个prefab里的脚本名称和以下的CreatObject第二个参数名称必须相同
				labObj.type = "chm_gao_117_ZhuiXingPing_S"; //相当于以前版本的第二个参数
				halfR = 0.034f;
				break;
			case "1000":
				labObj.prefabName = "chm_gao_117_ZhuiXingPing_1000_Prefab";
				labObj.type = "chm_gao_117_ZhuiXingPing_1000_S";
				halfR = 0.04f;
				break;
			case "2000":
				labObj.prefabName = "chm_gao_117_ZhuiXingPing_2000_Prefab";
				labObj.type = "chm_gao_117_ZhuiXingPing_S_2000";
				halfR = 0.05f;
				break;
			default:
				Debug.LogError("mlType error");
				break;
		}

		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;

		// Reads the mass from a Rigidbody that must already be on the object; Update later adds
		// the contents to this base value.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass; //z20180828

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// On x and z the allowed interval is the desktop bounds shrunk by halfR on each side. For
		// example, the 1000 variant (halfR 0.04) gets min x = desktopMin.x + 0.04. On y it is the
		// unshrunk desktop range.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// Rotation about x and y is held fixed, and rotation about z is left free.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
		#endregion //init LabObjectChem


		#region linkBy
		Lab3D.LinkByProperty linkByProperty;
		Lab3D.LinkToProperty linkToProperty;
		// The single link-by point, at the LinkByCenter child, takes at most one object within
		// ±0.03 on x and z and ±0.05 on y. It must stay first in linkByPropertys, because
		// UpdateLinkByPropertys writes only index 0.
		linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "ON-OFF";
		linkByProperty.linkNameSW = "LinkByCenter";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.03f;
		linkByProperty.rangeMax.x = 0.03f;
		linkByProperty.rangeMin.y = -0.05f;
		linkByProperty.rangeMax.y = 0.05f;
		linkByProperty.rangeMin.z = -0.03f;
		linkByProperty.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add(linkByProperty);
		#endregion //linkBy

		#region linkTo
		// Six link-to entries follow, one per link type. Their positions start at zero because
		// UpdateLinkToPropertys overwrites them with the object's position every frame.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "PUT-IN";
		linkToProperty.linkNameSW = "在前面双击对应的通讯盒";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "CAST-ADD-WATER";
		linkToProperty.linkNameSW = "在前面双击对应的通讯盒";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0f;
		// The CAST-ADD-WATER entry uses ry 0.02 for the 250 variant and 0.01 for every other
		// capacity.
		if (mlType == "250")
		{
			linkToProperty.ry = 0.02f;
		}
		else
		{
			linkToProperty.ry = 0.01f;
		}
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "HANG";
		linkToProperty.linkNameSW = "在前面双击对应的通讯盒";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "CLAMP";
		linkToProperty.linkNameSW = "在前面双击对应的通讯盒";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "PLUG";
		linkToProperty.linkNameSW = "在前面双击对应的通讯盒";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "PLACE";
		linkToProperty.linkNameSW = "在前面双击对应的通讯盒";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		#endregion //linkTo
		Lab3D.AddTCBoxA(labObj, "在前面双击对应的通讯盒");

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// The menu offset grows with the body scale, so it stays in the same place relative to the
		// model.
		labObj.labMenu.menuPosition = new Vector3(30*initMeshScale, 30*initMeshScale, 0);
		labObj.labMenu.iCount = 8;
		labObj.labMenu.strMenu = new String[8];
		labObj.labMenu.iMenuState = new int[8];
		// Entries 0 and 1 are recomputed every frame in Update when auto control is on. Entries 3
		// to 7 start with the raw state value 2 rather than a named constant.
		labObj.labMenu.strMenu[0] = "打开开关";
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = "关闭开关";
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = "设置量程";
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE; //仪器菜单中的设置量程单独处理，这个参数留在这就可以了
		labObj.labMenu.strMenu[3] = "开始振荡";
		labObj.labMenu.iMenuState[3] = 2;
		labObj.labMenu.strMenu[4] = "排气";
		labObj.labMenu.iMenuState[4] = 2;
		labObj.labMenu.strMenu[5] = "滴汞";
		labObj.labMenu.iMenuState[5] = 2;
		labObj.labMenu.strMenu[6] = "取下单个瓶子";
		labObj.labMenu.iMenuState[6] = 2;
		labObj.labMenu.strMenu[7] = "取下全部瓶子";
		labObj.labMenu.iMenuState[7] = 2;

		labObj.settingDialogName = "chem_ZhuiXingPing_S";

		// Registration in the global list is the last step, so other objects see a fully
		// configured record.
		Lab3D.labObjs.Add(this.labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    // Use this for initialization
    void Start()
    {
        // The steam effect stays off until Update decides, through DrawZhengQi, whether to run it.
        psParticleSteam.Stop();

        #region set HR
        // Nine (first, second) pairs, each multiplied by initMeshScale. CreatInitMesh is called
        // once this table is filled and before the HV table below is set up.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];//初始化HRStep为9组
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0241f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0272f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0286f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.008f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0298f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0305f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.012f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.0308f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0783f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.011f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.095f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.011f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.1005f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0125f * initMeshScale;
        #endregion //set HR

        labObj.labRongQi.CreatInitMesh(true, true, true);

        #region set HV
        // Ten height-and-volume pairs. Heights use initOtherScale, except row 0, which uses
        // initMeshScale. Volumes are the listed values times mlType/500, so the 1000 variant gets
        // 1000 at row 8 and 1160 at row 9, and the 250 variant gets 250 and 290.
        labObj.labRongQi.HVCount = 10;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];//初始化HVStep为10组
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.0203f * initOtherScale;
        labObj.labRongQi.HVStep[1, 1] = 100f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[2, 0] = 0.0372f * initOtherScale;
        labObj.labRongQi.HVStep[2, 1] = 200f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[3, 0] = 0.0474f * initOtherScale;
        labObj.labRongQi.HVStep[3, 1] = 250f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[4, 0] = 0.0603f * initOtherScale;
        labObj.labRongQi.HVStep[4, 1] = 300f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[5, 0] = 0.0732f * initOtherScale;
        labObj.labRongQi.HVStep[5, 1] = 350f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[6, 0] = 0.0889f * initOtherScale;
        labObj.labRongQi.HVStep[6, 1] = 400f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[7, 0] = 0.1041f * initOtherScale;
        labObj.labRongQi.HVStep[7, 1] = 450f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[8, 0] = 0.1232f * initOtherScale;
        labObj.labRongQi.HVStep[8, 1] = 500f * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[9, 0] = 0.172f * initOtherScale;
        labObj.labRongQi.HVStep[9, 1] = 580f * float.Parse(mlType) / 500;
        #endregion //set HV

        #region set QD
        // Seven rows whose first column falls from 105 to 30 as the volume column rises. The
        // volumes use the same mlType/500 scaling as HVStep, and the third column is always 0.
        labObj.labRongQi.QDCount = 7;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 105f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 92f;
        labObj.labRongQi.QDStep[1, 1] = 100 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 83.43069f;
        labObj.labRongQi.QDStep[2, 1] = 200 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 76.8317f;
        labObj.labRongQi.QDStep[3, 1] = 300 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 70.9f;
        labObj.labRongQi.QDStep[4, 1] = 400 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 61;
        labObj.labRongQi.QDStep[5, 1] = 500 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[5, 2] = 0;
        labObj.labRongQi.QDStep[6, 0] = 30;
        labObj.labRongQi.QDStep[6, 1] = 580 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[6, 2] = 0;

        // Three symmetric rows: -105 maps to +0.04·initOtherScale, 0 maps to 0, and 105 maps to
        // -0.04·initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -105f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 105f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;
        #endregion //set QD

        #region set DaoGuan
        // Tube anchor point and axis limits, all expressed in the body's scaled units, so resized
        // prefabs keep the same proportions.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0218f * initOtherScale, 0.1715f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.172f * initOtherScale + 0.05f; //下方液面高度，加0.05米，确保能画到右端管口
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1719f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.016f * initOtherScale;
        #endregion //set DaoGuan

        #region init chemContainer
		// Uses the last HVStep volume, so this must run after the HV table is filled. For the 500
		// variant, 580 × 1e-6 gives 5.8e-4.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f; //50ml要乘以1e-6；和实际的50ml（再多一点点）相对应；这个值貌似只是为了显示刻度值好看
		// Runs after fMaxV is set, because it is given the container whose maximum volume was just
		// written.
		LabRongQi.initGasDX(labObj.chemContainer);
		#endregion //init chemContainer

        #region set QiPao
        // Emitter offsets for the bubble and precipitate effects, written before the systems are
        // cached below.
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // Caches each particle system with its emission and shape modules and stops it. DrawQiPao
        // and DrawChenDian then turn them on as needed. Each child named in Awake must exist and
        // carry a ParticleSystem.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();
        #endregion //set QiPao

        #region set ChenDian
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();
        #endregion //set ChenDian

        // Puts back the transform recorded in Awake: the rotation is reset to identity and then
        // rotated by the saved Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the position, places the link points and then calls Update once, so the first
        // frame is fully drawn before the engine's first regular Update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Adjusts all four particle systems every frame after Update has moved the object. The
        // mode value is 0 for both bubble systems and 1 or 2 for the two precipitate systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    // Update is called once per frame
    void Update()
    {
        // The position is clamped at the start and again at the end of Update, because the shaking
        // and link steps in between can move the object.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        #region check MiFeng
        // The sealed flag is rebuilt from scratch every frame, using only objects whose position
        // is within 1 mm of LinkByCenter. A118 seals at once. A119, A120 and A121 seal only when
        // they themselves have more than 0, 1 or 2 linked-by objects. Any of these four prefixes
        // stops the loop even if it does not seal; for example, an A120 with one linked-by object
        // leaves the flag false.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject labObjLinkBy = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (Vector3.Distance(labObjLinkBy.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)
            {
                if (labObjLinkBy.name.StartsWith("A118"))
                {
                    labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (labObjLinkBy.name.StartsWith("A119"))
                {
                    if (labObjLinkBy.linkedBys.Count > 0)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
                if (labObjLinkBy.name.StartsWith("A120"))
                {
                    if (labObjLinkBy.linkedBys.Count > 1)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
                if (labObjLinkBy.name.StartsWith("A121"))
                {
                    if (labObjLinkBy.linkedBys.Count > 2)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
            }
        }
        #endregion //check MiFeng

        #region menu state
        // Only runs when the menu is enabled and under auto control. Entries set to Hide are left
        // as they are. Entry 0 becomes 0 when the container is sealed, tilted (isDaoZhi), flagged
        // isTalmeRel, or has any linked-by object. Entry 1 is enabled only while isDaoZhi or
        // isTalmeRel is set.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }
        #endregion //menu state

        #region draw
        // The drawing calls receive the mesh and particle objects by ref, so labRongQi may replace
        // the objects this script holds.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // Steam is stopped while the container is sealed; otherwise DrawZhengQi decides whether to
        // show it.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);
        #endregion //draw

        #region mass
        // Mass is rebuilt every frame as Rigidbody mass + all_zhi_liang × 0.001 − all_fuli, plus
        // the mass of each linked-by object. A linked-by object is skipped only when the mouse is
        // down and that object is in the JinYong layer. For example, a 0.2 body with all_zhi_liang
        // 100 and no buoyancy gives 0.3.
        labObj.mass = 0f;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObjLinkBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if ((Lab3D.mouseState != MouseState.MouseDown) || (labObjLinkBy.gmeObj.layer != LayerMask.NameToLayer("JinYong")))
            {
                labObj.mass += labObjLinkBy.mass;
            }
        }
        #endregion //mass

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        #region physics
        // The object counts as held while it is dragged (JinYong layer with the mouse down), while
        // shaking, or while isTalmeRel is set. When it is free, the labObj gravity settings are
        // restored and only the vertical velocity is kept. When it is held, the body is put to
        // sleep with all velocity cleared.
        bool isHeld = ((gmeObjMain.layer == LayerMask.NameToLayer("JinYong")) && (Lab3D.mouseState == MouseState.MouseDown)) ||
            labObj.labRongQi.isZhenDang ||
            labObj.labRongQi.isTalmeRel;
        if (!isHeld)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            // The floating text is destroyed while the object is held, unless the
            // Lab3D.isMouseCtrlButton flag is set.
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        #endregion //physics

        #region shadow
        // Shadows are on when the always-show flag is set or the object is in the JinYong layer,
        // and off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer != LayerMask.NameToLayer("JinYong"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        #endregion //shadow

        #region start shaking
        // A shake starts once per isZhenDang request. It is allowed only with no linked-by objects
        // and either no linked-to objects or a single STRING link; otherwise the request is
        // cleared. The stopwatch also needs guti, qiti and yeti entries and more than 49 of liquid
        // volume, and showing it turns the menu off.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if ((labObj.linkedBys.Count == 0) &&
                ((labObj.linkedTos.Count == 0) ||
                ((labObj.linkedTos.Count == 1) && (labObj.linkedTos[0].linkType == "STRING"))))
            {
                if ((labObj.chemContainer.GetYPIndex("guti") != -1) &&
                    (labObj.chemContainer.GetYPIndex("qiti") != -1) &&
                    (labObj.chemContainer.GetYPIndex("yeti") != -1) &&
                    (labObj.chemContainer.all_yeti_tiji > 49f))
                { //有足够的液体时，显示秒表计时
                    labObj.isMenuEnable = false;
                    gmeMiaoBiao.SetActive(true);
                    gmeMiaoBiao.transform.SetParent(null);
                    gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().startRun = true;
                    gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().timer = 0f;
                }

                backupPosition = this.gameObject.transform.position;
                backupeulerAngles = this.gameObject.transform.eulerAngles;

                // The pivot is placed above the object at the first two digits of mlType × 0.0075.
                // This gives 0.1875 for 250, 0.375 for 500, 0.075 for 1000 and 0.15 for 2000.
                Vector3 shakePosition = this.gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("ShakeHolder"), shakePosition, Quaternion.identity) as GameObject;
                // Parenting to the holder lets rotating the holder swing the object about the
                // raised pivot.
                this.gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }
        #endregion //start shaking

        #region shaking
        if (isShaking)
        {
            // While shaking, the object moves to the Shaking layer, unless it is in the JinYong
            // layer, which is left unchanged.
            if (this.gameObject.layer != LayerMask.NameToLayer("JinYong"))
            {
                this.gameObject.layer = LayerMask.NameToLayer("Shaking");
            }

            // After lifeTimeZD seconds the saved transform is restored and the holder destroyed.
            // The stopwatch is reattached 0.17 above the object but stays visible.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            { //振荡结束，复位
                isShaking = false;
                this.gameObject.transform.position = backupPosition;
                this.gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
                gmeMiaoBiao.transform.SetParent(gmeObjMain.transform);
                gmeMiaoBiao.transform.localPosition = new Vector3(0, 0.17f, 0);
            }
            else
            {
                // Each frame the object is reparented, the holder's z angle is advanced, the
                // object's local rotation is zeroed, and the object is unparented again. This
                // leaves it with the holder's swing position and rotation in world space.
                this.gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // The angle moves back and forth: it rises by speedZD × deltaTime until
                    // maxRadZD, then falls until minRadZD, flipping boolZD at each end. For
                    // example, speed 60 at 0.02 s per frame gives 1.2 per frame. A value above 180
                    // is first negated.
                    if (labObj.labRongQi.currentRadZD > 180f)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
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
                else
                {
                    if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
                    {
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = true;
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);

                this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                this.gameObject.transform.parent = null;
            }
        }
        #endregion //shaking

        #region links
        // While tilted or shaking, every link point is disabled except STRING link-to entries;
        // otherwise all of them are enabled again.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "STRING")
                {
                    linkToProperty.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                linkToProperty.isEnable = true;
            }
        }

        // Link points are refreshed before UpdateLinkTos so it sees the current positions. They
        // are refreshed again after this object snaps to its parent and is clamped, so other
        // objects read the moved positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        #endregion //links
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		// Index 0 is the LinkByCenter entry added in Awake, so linkByPropertys must not be empty.
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// Every link-to point follows the object's origin.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Nothing is moved while the user drags this object, so the drag is not overridden.
		if((Lab3D.mouseState == MouseState.MouseDown) && (gmeObjMain.layer == LayerMask.NameToLayer("JinYong")))
		{
			return;
		}
		// A non-STRING link makes the body kinematic and snaps it to the parent's link point plus
		// the stored offset; when there are several, the last one in the list decides. A STRING
		// link only aligns z to its target, and only while dragged or when it is the sole link; a
		// target whose guid is not found is skipped.
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "STRING")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}

			if ((labObj.gmeObj.layer != LayerMask.NameToLayer("JinYong")) && (labObj.linkedTos.Count != 1))
			{
				continue;
			}

			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
			{
				continue;
			}

			GameObject target = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, target.transform.position.z);
		}
	}
}
