/*
 * Sets up one lab container object and drives it every frame. Awake builds a LabObjectChem record
 * with its name, motion limits, a single link point and a four-entry menu, and adds it to Lab3D's
 * lists; Start and Update both depend on labObj, so Awake must run first. Start fills labRongQi
 * with shape tables, particle systems and capacity, resets the transform to the stored pose and
 * runs Update once. Update draws the contents and turns the valve value fSwitch2 into either timed
 * drop prefabs aimed at a container below or a continuous outflow. It then recomputes mass,
 * rigidbody state, shadows and link placement, and LateUpdate corrects the particles and
 * re-applies the position and velocity limits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Valve.VR;


/// <summary>
/// 算式滴定管
/// </summary>
public class _SuanShiDiDingGuan_S : MonoBehaviour
{
	/// <summary>
	/// Child-name prefix; Awake appends the digits 0 to 9 to it to look up the ten granule meshes.
	/// </summary>
	const string NAME_SOLID_MESH_KE_LI = "SolidMeshKeLi";
	const string NAME_SLIDER_VR = "Slider_VR";
	const string NAME_SLIDER_SETTING = "Slider_Setting";
	/// <summary>
	/// Resources path of the drop prefab spawned in Update; its _ShuiDi_S component receives start,
	/// end, source and target.
	/// </summary>
	const string PREFAB_SHUI_DI = "LabPrefab/_ShuiDi_S";
	/// <summary>
	/// Layer names are turned into indices with LayerMask.NameToLayer on each use: LAYER_CONTAINER
	/// filters the downward raycast, and LAYER_DRAG marks an object currently being dragged.
	/// </summary>
	const string LAYER_CONTAINER = "ChemContainer";
	const string LAYER_DRAG = "LabDrag";
	/// <summary>
	/// Link type checked in UpdateTransFormForLink; links of this type copy only the z coordinate
	/// instead of snapping the whole position.
	/// </summary>
	const string LINK_TYPE_FREE = "LinkFree";

	GameObject gmeObjMain= null;
	/// <summary>
	/// Assigned in the Inspector: gmeShapeKaiGuan is rotated from fSwitch2, gmeBody's renderer gets
	/// the shadow mode, and gmeLinkToCenter supplies the world point used by the link property and
	/// by snapping.
	/// </summary>
	public GameObject gmeInnerMeshGuan;
	public GameObject gmeBody;
	public GameObject gmeShapeKaiGuan;
    public GameObject gmeLinkToCenter;


	GameObject gmeTalmeRelPoint = null;
	GameObject gmeLiquidMesh = null;
    GameObject gmeGasMesh = null;
    GameObject gmeSolidMesh = null;
    GameObject gmeSolidMeshFenMo = null;
    /// <summary>
    /// Filled by index in Awake and passed by ref to DrawAll every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    GameObject gmePSQiPaoTypeA = null;
    GameObject gmePSQiPaoTypeB = null;
    GameObject gmePSChenDianTypeA = null;
    GameObject gmePSChenDianTypeB = null;

    LabObjectChem labObj = null;

    /// <summary>
    /// Time.time of the last drop attempt; Update compares it with the interval derived from
    /// fSwitch2.
    /// </summary>
    float dropTime;
    GameObject gmeSlider_VR = null;

	void Awake()
	{
		gmeObjMain = gameObject;


		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeB");


		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeB");

		gmeSlider_VR = Lab3D.GetChildGameObjectStartsWith(gameObject, NAME_SLIDER_VR);

		//设置对象的名称后缀
		gmeObjMain.name = "TCBoxA" + Lab3D.ObjNameNO++;


		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");

		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, NAME_SOLID_MESH_KE_LI + i);
		}

		labObj = new LabObjectChem();

		//反应容器对象
		labObj.gmeObj = gmeObjMain;

		//加载对象到物体栏
		labObj.name = gmeObjMain.name;
		labObj.showName = "滴定管" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;
		labObj.prefabName = "LabPrefab/_SuanShiDiDingGuan_S";
		labObj.type = "TCBoxA";

        //位置角度，用于复位
        labObj.position0 = transform.position;
        // Start reads these three values back to rebuild the transform, applying the rotation with
        // Rotate from identity.
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Rigidbody settings are recorded so Update can restore them after a drag ends; without a
        // Rigidbody the record falls back to no gravity, non-kinematic and mass 1.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rb.useGravity;
            labObj.isKinematic = rb.isKinematic;
            labObj.mass = rb.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            //重力
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        // Position is kept inside the desktop box of the lab scene on all three axes; rotation has
        // no limit.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        // X and Z velocity are pinned to 0 and Y may range from -10 to 0, matching Update, which
        // also keeps only the vertical component of velocity.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);
        labObj.limitMaxVelocity = new Vector3(0f, 0f, 0f);



        //链接参数
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        // A single link point placed at gmeLinkToCenter, with a y range of ±0.2 in both
        // rangeMin/rangeMax and the underscore-prefixed copies; UpdateLinkToPropertys relies on
        // this being element 0 of linkToPropertys.
        linkToProperty.linkType = Lab3D.TYPE_LINK_ALONE;
		linkToProperty.linkNameSW = "Scale0Text";
        linkToProperty.position = gmeLinkToCenter.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		linkToProperty.rangeMin.y = -0.2f;
		linkToProperty.rangeMax.y = 0.2f;
		linkToProperty._rangeMin.y = -0.2f;
		linkToProperty._rangeMax.y = 0.2f;
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, "TCBoxA");

		//菜单项
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
		// iCount, strMenu and iMenuState must all describe the same four entries; each entry gets
		// state 2.
		labObj.labMenu.iCount = 4;
		labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
		//自动化控制
		labObj.labMenu.strMenu[0] = Lab3D.LANG_COM_AUTO_CONTROL;
        labObj.labMenu.iMenuState[0] = 2;
		//设置
		labObj.labMenu.strMenu[1] = Lab3D.LANG_COM_SETTINGS;
		labObj.labMenu.iMenuState[1] = 2;
		//放大
		labObj.labMenu.strMenu[2] = Lab3D.LANG_COM_ZOOM_IN;
		labObj.labMenu.iMenuState[2] = 2;
		//删除
		labObj.labMenu.strMenu[3] = Lab3D.LANG_COM_DELETE;
		labObj.labMenu.iMenuState[3] = 2;
		labObj.settingDialogName = Lab3D.LANG_BASE_SETTING;


        Lab3D.labObjs.Add(labObj);
	}

	void Start()
	{
		int i;

		// Twelve two-column rows whose first column rises from 0.0003 to 0.56518; the last row
		// reappears in talmeRelPoint below and at the top of the axis range.
		labObj.labRongQi.HRCount = 12;
		labObj.labRongQi.degStep = 3f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		i = 0;
		labObj.labRongQi.HRStep[i, 0] = 0.0003f;
		labObj.labRongQi.HRStep[i, 1] = 0.00095f;
		i = 1;
		labObj.labRongQi.HRStep[i, 0] = 0.0546f;
		labObj.labRongQi.HRStep[i, 1] = 0.00133f;
		i = 2;
		labObj.labRongQi.HRStep[i, 0] = 0.06928f;
		labObj.labRongQi.HRStep[i, 1] = 0.00169f;
		i = 3;
		labObj.labRongQi.HRStep[i, 0] = 0.07635f;
		labObj.labRongQi.HRStep[i, 1] = 0.00237f;

		i = 4;
		labObj.labRongQi.HRStep[i, 0] = 0.08114f;
		labObj.labRongQi.HRStep[i, 1] = 0.00308f;
		i = 5;
		labObj.labRongQi.HRStep[i, 0] = 0.085930005f;
		labObj.labRongQi.HRStep[i, 1] = 0.0041f;
		i = 6;
		labObj.labRongQi.HRStep[i, 0] = 0.09f;
		labObj.labRongQi.HRStep[i, 1] = 0.00488f;
		i = 7;
		labObj.labRongQi.HRStep[i, 0] = 0.09426f;
		labObj.labRongQi.HRStep[i, 1] = 0.00542f;


		i = 8;
		labObj.labRongQi.HRStep[i, 0] = 0.09754f;
		labObj.labRongQi.HRStep[i, 1] = 0.00567f;
		i = 9;
		labObj.labRongQi.HRStep[i, 0] = 0.10065f;
		labObj.labRongQi.HRStep[i, 1] = 0.00588f;
		i = 10;
		labObj.labRongQi.HRStep[i, 0] = 0.109960005f;
		labObj.labRongQi.HRStep[i, 1] = 0.00591f;
		i = 11;
		labObj.labRongQi.HRStep[i, 0] = 0.56518f;
		labObj.labRongQi.HRStep[i, 1] = 0.00591f;


		//固液气绘制
		labObj.labRongQi.CreatInitMesh(true, true, true);


		// y comes from the last HRStep row's first column (0.56518) and x from its second column
		// negated (-0.00591).
		labObj.labRongQi.talmeRelPoint = new Vector3(-0.00591f, 0.56518f, 0f);


		labObj.labRongQi.speedXiShuQD = 10f;


        //隔离层
        labObj.labRongQi.isFaMenOpen = true;


		// Three symmetric rows: -90 pairs with 0.005, 0 with 0, and 90 with -0.005.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

		i = 0;
		labObj.labRongQi.QDSolidStep[i, 0] = -90f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0.005f;

		i = 1;
		labObj.labRongQi.QDSolidStep[i, 0] = 0f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0f;

		i = 2;
		labObj.labRongQi.QDSolidStep[i, 0] = 90f;
		labObj.labRongQi.QDSolidStep[i, 1] = -0.005f;


		// These are the same fields the drop check in Update reads from a target: a source must
		// sit less than maxHeightQD above the target's yBottomQD point.
		labObj.labRongQi.yBottomQD = 0.002f;
		labObj.labRongQi.maxHeightQD = 0.61518f;

		// The axis runs from the bottom height 0.002 up to 0.56518, the top of the HRStep table.
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.56518f, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.001f;



		// Five rows with rising first-column heights and second-column values 0, 1, 6, 106, 116;
		// the last value sets fMaxV below.
		labObj.labRongQi.HVCount = 5;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		i = 0;
		labObj.labRongQi.HVStep[i, 0] = 0.0003f;
		labObj.labRongQi.HVStep[i, 1] = 0f;
		i = 1;
		labObj.labRongQi.HVStep[i, 0] = 0.08f;
		labObj.labRongQi.HVStep[i, 1] = 1f;
		i = 2;
		labObj.labRongQi.HVStep[i, 0] = 0.11273f;
		labObj.labRongQi.HVStep[i, 1] = 6f;
		i = 3;
		labObj.labRongQi.HVStep[i, 0] = 0.4857f;
		labObj.labRongQi.HVStep[i, 1] = 106f;

		i = 4;
		labObj.labRongQi.HVStep[i, 0] = 0.56515f;
		labObj.labRongQi.HVStep[i, 1] = 116f;


		// Eight three-column rows: the first column falls from 90 to 15, the second rises from 0
		// to 115, and the third is always 0.
		labObj.labRongQi.QDCount = 8;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		i = 0;
		labObj.labRongQi.QDStep[i, 0] = 90f;
		labObj.labRongQi.QDStep[i, 1] = 0f;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		i = 1;
		labObj.labRongQi.QDStep[i, 0] = 70f;
		labObj.labRongQi.QDStep[i, 1] = 4f;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		i = 2;
		labObj.labRongQi.QDStep[i, 0] = 60f;
		labObj.labRongQi.QDStep[i, 1] = 20f;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		i = 3;
		labObj.labRongQi.QDStep[i, 0] = 50f;
		labObj.labRongQi.QDStep[i, 1] = 50f;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		i = 4;
		labObj.labRongQi.QDStep[i, 0] = 40f;
		labObj.labRongQi.QDStep[i, 1] = 70f;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		i = 5;
		labObj.labRongQi.QDStep[i, 0] = 30f;
		labObj.labRongQi.QDStep[i, 1] = 80f;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		i = 6;
		labObj.labRongQi.QDStep[i, 0] = 20f;
		labObj.labRongQi.QDStep[i, 1] = 100f;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		i = 7;
		labObj.labRongQi.QDStep[i, 0] = 15f;
		labObj.labRongQi.QDStep[i, 1] = 115f;
		labObj.labRongQi.QDStep[i, 2] = 0f;


		// Capacity comes from the last HVStep row: 116 * 1e-06 = 0.000116, so changing HVCount or
		// that row changes the capacity.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;


        LabRongQi.initGasDX(labObj.chemContainer);


		// All four emitters start at the same local point, 0.002 up the axis, which equals
		// yBottomQD.
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.002f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.002f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.002f, 0f);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.002f, 0f);



		//气泡
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		// The emission and shape modules are cached, and each system is stopped until the
		// container logic starts it. This requires the four particle children found in Awake.
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();
		//沉淀
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();
		//沉淀
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();


		// Starting the timer here means the first drop comes no sooner than one interval after
		// Start.
		dropTime = Time.time;


		// Rotation is rebuilt from identity plus eulerAngles0, so the stored pose replaces
		// whatever the scene had.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;


		// Flags recorded in Awake are applied only if a Rigidbody was found there.
		if (labObj.isRigidbody)
		{
			//对象添加重力
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}


		//固定位置
		Lab3D.FixPosition(labObj);

		//固定速度
		Lab3D.FixVelocity(labObj);


		// Link data is refreshed before Update is called directly, so the first pass of drawing
		// and linking runs during Start.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		Update();
    }

    /// <summary>
    /// Runs after every Update. It repositions and sizes the four particle systems, with last
    /// argument 0 for both QiPao systems and 1 and 2 for the ChenDian systems, then re-applies the
    /// position and velocity limits to whatever moved this frame.
    /// </summary>
    void LateUpdate()
    {
        //粒子位置，大小，显示
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);


        //固定位置
        Lab3D.FixPosition(labObj);

        //固定速度
        Lab3D.FixVelocity(labObj);
    }

    void Update()
    {
        //化学场---------------------------start------------

        labObj.chemContainer.isMiFeng = false;


        //固液气绘制
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);


        //气泡
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);


        //沉淀
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);


        // DealTalmeRel runs only while isTalmeRel is set; the same flag later turns gravity off
        // and zeroes velocity.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.DealTalmeRel(labObj, 0f);
        }

        labObj.labRongQi.DealYiChu(labObj);


        // Handle angle from fSwitch2: 0 gives 90 degrees about X, 0.5 gives 45 and 1 gives 0.
        // Resetting to identity first keeps the rotation from accumulating.
        gmeShapeKaiGuan.transform.localRotation = Quaternion.identity;
        gmeShapeKaiGuan.transform.Rotate(90f - 90f * labObj.fSwitch2, 0f, 0f);

        // Below 0.5 the valve drips: gmeLiuShui is hidden and discrete drops are spawned. From 0.5
        // upward, DealLouDouShuChu handles the outflow instead.
        if (labObj.fSwitch2 < 0.5f)
        {
            if (labObj.gmeLiuShui != null && labObj.gmeLiuShui.activeSelf)
            {
                labObj.gmeLiuShui.SetActive(false);
            }

            // The interval shrinks as the valve opens: 0.2 gives (0.53 - 0.2) * 5 = 1.65 s and
            // 0.45 gives 0.4 s. At or below 0.1 nothing drips.
            float dropInterval = (0.53f - labObj.fSwitch2) * 5f;
            if (labObj.fSwitch2 > 0.1f && Time.time - dropTime > dropInterval)
            {
                Vector3 dropPosition = labObj.gmeObj.transform.position;
                Ray ray = new Ray(dropPosition, Vector3.down);
                // The ray goes 0.5 units straight down from the object's pivot and only hits the
                // container layer; the hit collider is walked up to its root to find the target's
                // record.
                int layerMask = 1 << LayerMask.NameToLayer(LAYER_CONTAINER);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
                {
                    GameObject gmeTarget = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
                    LabObjectChem labTarget = Lab3D.FindLabObjectByGameObject(gmeTarget) as LabObjectChem;
                    // The target's bottom point and cut plane are converted to world Y. A drop is
                    // spawned only if the source is above the cut plane, less than maxHeightQD
                    // above the bottom, and holds more than 0.001 of liquid volume.
                    float yBottom = gmeTarget.transform.TransformPoint(0f, labTarget.labRongQi.yBottomQD, 0f).y;
                    float yCutPlane = labTarget.gmeObj.transform.TransformPoint(labTarget.labRongQi.cutPlanePosition).y;

                    if (dropPosition.y > yCutPlane
                        && dropPosition.y - yBottom < labTarget.labRongQi.maxHeightQD
                        && labObj.chemContainer.all_yeti_tiji > 0.001f)
                    {
                        // The drop takes the current liquid color at half alpha and travels from
                        // this pivot to the hit point's X/Z at cut-plane height; the source and
                        // target records are handed to it.
                        GameObject gmeDrop = Instantiate(Resources.Load(PREFAB_SHUI_DI), dropPosition, Quaternion.identity) as GameObject;
                        gmeDrop.GetComponent<MeshRenderer>().material.color = new Color(labObj.labRongQi.liquidColor.r, labObj.labRongQi.liquidColor.g, labObj.labRongQi.liquidColor.b, 0.5f);
                        _ShuiDi_S shuiDi = gmeDrop.GetComponent<_ShuiDi_S>();
                        shuiDi.startPosition = dropPosition;
                        shuiDi.endPosition = new Vector3(hit.point.x, yCutPlane, hit.point.z);
                        shuiDi.from = labObj;
                        shuiDi.to = labTarget;
                    }
                }

                // The timer resets even when nothing was hit or spawned, so a failed attempt still
                // waits a full interval.
                dropTime = Time.time;
            }
        }
        else
        {
            // Speed grows linearly: 0.5 gives 0.5, 0.75 gives 2.75 and 1 gives 5, overwriting the
            // 10 set in Start.
            labObj.labRongQi.speedXiShuQD = 0.5f + (labObj.fSwitch2 - 0.5f) * 9f;
            labObj.labRongQi.DealLouDouShuChu(labObj, 0f, 1);
        }


        // An empty container closes the valve and pushes 0 into the settings slider (only when
        // this object was last selected) and into the VR slider, so the UI matches fSwitch2.
        if (labObj.labRongQi.liquidV <= 0f)
        {
            labObj.fSwitch2 = 0f;

            if (Lab3D.lastSelectedGmeObjName == labObj.name)
            {
                GameObject gmeSlider = GameObject.Find(NAME_SLIDER_SETTING);
                if (gmeSlider != null)
                {
                    gmeSlider.GetComponentInChildren<Slider>().value = 0f;
                }
            }

            if (gmeSlider_VR.activeSelf)
            {
                gmeSlider_VR.GetComponentInChildren<Slider>().value = 0f;
            }
        }


        //碰撞后化学反应，显示到物体栏中
        labObj.mass = 0f;
        // Mass is rebuilt from zero each frame as Rigidbody mass plus all_zhi_liang * 0.001 minus
        // all_fuli; mass 0.1, all_zhi_liang 20 and all_fuli 0 give 0.12.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Masses of objects linked onto this one are added, except one on the drag layer while the
        // mouse is down.
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labLinkBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && labLinkBy.gmeObj.layer == LayerMask.NameToLayer(LAYER_DRAG))
            {
                continue;
            }
            labObj.mass += labLinkBy.mass;
        }


        //-------------化学反应，实时重力计算开始---------------------

        if ((gmeObjMain.layer == LayerMask.NameToLayer(LAYER_DRAG) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            // While this object is dragged or isTalmeRel is set, the body gets no gravity, sleeps
            // and has zero velocity.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // Otherwise the Awake settings return and horizontal velocity is dropped, keeping only
            // Y.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        //-------------化学反应，实时重力计算结束---------------------


        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(LAYER_DRAG))
        {
            // Shadows are cast only when forced globally or while the object is on the drag layer.
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }


        //连接操作，连接更新
        UpdateLinkByPropertys();
		// Link points are refreshed, Lab3D.UpdateLinkTos and the snap run, then the points are
		// refreshed again so they reflect this frame's move.
		UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        //化学场---------------------------end------------
    }


    public void UpdateLinkByPropertys()
    {
    }


    public void UpdateLinkToPropertys()
    {
		// Copies gmeLinkToCenter's world position into the link property created in Awake; index 0
		// requires that list to be non-empty.
		labObj.linkToPropertys[0].position = gmeLinkToCenter.transform.position;
    }


    public void UpdateTransFormForLink()
    {
        // No snapping while this object itself is being dragged, so the drag is not overridden.
        if (gmeObjMain.layer == LayerMask.NameToLayer(LAYER_DRAG) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != LINK_TYPE_FREE)
            {
                // Non-free links place the object so its link center lands on the linked point
                // plus the stored relative offset.
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gmeLinkToCenter.transform.localPosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(LAYER_DRAG) || labObj.linkedTos.Count == 1)
            {
                // Free links copy only the linked object's z, and only while dragged or when this
                // is the sole link, leaving x and y unchanged.
                GameObject gmeLinkTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkTo.transform.position.z);
            }
        }
    }
}
