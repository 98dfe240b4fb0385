/*
 * Builds and runs one container object in a 3D chemistry lab scene. Awake finds the child parts by
 * name prefix and registers a LabObjectChem record in Lab3D.labObjs, with position limits, link
 * points, a menu and stored data. Start fills that record's container profile and volume tables,
 * caches its particle systems and runs one Update. Each frame Update handles the seal test,
 * redraws the contents, drips or pours by switch position, recomputes mass and applies links.
 * LateUpdate then fixes particle positions, snaps the lid and emits bubbles while the object sits
 * in another container's liquid. The methods share labObj, dropTime, the lid position kept in
 * labObj.vector3Dates[0] and the gas amount kept in labObj.floatDates[0].
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class chm_FenCeng_FenYeLouDou_S : MonoBehaviour {

    private GameObject gmeObjMain;
    private GameObject gmeBody;
    private GameObject gmeGaiZi;
    /// <summary>
    /// Lid rest position captured in Awake. Update counts the container as sealed only within 0.001
    /// of it, and LateUpdate snaps the released lid back to it from within 0.03.
    /// </summary>
    private Vector3 v3GaiZiInitLocalPosition;
    private GameObject gmeInnerMeshGuan;
    /// <summary>
    /// Its world position is copied into every link-to entry each frame, and its local position is
    /// subtracted when the object is placed on a parent link.
    /// </summary>
    private GameObject linkToCenter;
	/// <summary>
	/// Assigned in the inspector; Update rotates it by -90 * fSwitch2 about X, so a switch value of
	/// 1 gives a quarter turn.
	/// </summary>
	public GameObject gmeShapeKaiGuan;

    /// <summary>
    /// Assigned in the inspector; LateUpdate drives it only while this object's position is inside
    /// another container's liquid.
    /// </summary>
    public ParticleSystem psQiPaoTypeC1;
    /// <summary>
    /// Cached in Awake so LateUpdate can force the emission rate to zero and emit bubbles only
    /// through explicit Emit calls.
    /// </summary>
    private ParticleSystem.EmissionModule emQiPaoTypeC1;
    
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Fixed at 1 in Awake; it scales the profile radii and heights in Start and the menu offset,
    /// so at 1 each HRStep height is simply h - 0.0628.
    /// </summary>
    private float initMeshScale;
    private float initOtherScale;

    private GameObject gmeGasMesh;

    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake from children named SolidMeshKeLi0 to SolidMeshKeLi9, and passed
    /// by ref to DrawAll every frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    /// <summary>
    /// The record every method here reads and writes; Awake creates it and adds it to Lab3D.labObjs
    /// once all its fields are set.
    /// </summary>
    private LabObjectChem labObj;

    /// <summary>
    /// Time.time of the last drip check; Update starts a new drip only after the switch-dependent
    /// interval has passed since it.
    /// </summary>
    private float dropTime;


    #region 创建后设置初始物体参数值
    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");
        gmeGaiZi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GaiZi");
        // Captured before anything moves the lid; Awake also stores the current lid position in
        // vector3Dates[0], and Start restores the lid from there.
        v3GaiZiInitLocalPosition = gmeGaiZi.transform.localPosition;
        gmeInnerMeshGuan = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "InnerMeshGuan");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "linkTo_center");

        // The counter is read again below as ObjNameNO - 1 for showName, so the post-increment
        // must stay here.
        gmeObjMain.name = "" + Lab3D.ObjNameNO++;

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDian_B");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDian_B_Solid");
        


        this.initMeshScale = 1;
        this.initOtherScale = 1;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");

        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi" + i);
        }

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDian_A");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDian_B");

        // EmissionModule is a struct view onto the particle system, so setting its rate later
        // still changes the live system.
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        Lab3D.LinkToProperty _lnp;
        

        labObj = new LabObjectChem();

        labObj.gmeObj = gmeObjMain;


        // Start writes these three values back onto the transform, so a different starting
        // placement has to be set on labObj and not on the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        // With isRigidbody false, Start skips the Rigidbody setup; Update still adjusts a
        // Rigidbody whenever one is present.
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.mass = 0.75f;

        labObj.name = gmeObjMain.name;

        labObj.showName = "" + (Lab3D.ObjNameNO - 1);

        labObj.prefabName = "fenCeng_FenYeLouDou_S";

        labObj.type = "";

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // X and Z are kept 0.03 inside the desktop bounds, while Y uses the desktop bounds as they
        // are; for example, a desktopMin.x of -1 gives a minimum of -0.97.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

        // X and Y rotation use the fixed limit type with zero minimum angles, and Z rotation has
        // no limit.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // All three velocity axes use the fixed limit type with a zero minimum.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		
        labObj.limitMinVelocity = Vector3.zero;



        labObj.parentName = "";


        // First link point, index 0, with an empty link type: all axes are DingDian, with a
        // separate _rangeMin/_rangeMax Y band of -0.03 to 0.04.
        _lnp = new Lab3D.LinkToProperty();
        _lnp.linkType = "";
        _lnp.linkNameSW = "linkTo_center";
        _lnp.position = new Vector3(0, 0, 0);
        _lnp.xRevType = Lab3D.RevType.DingDian;
        _lnp.rangeMin.x = 0f;
        _lnp.yRevType = Lab3D.RevType.DingDian;
        _lnp.rangeMin.y = 0f;
        _lnp.zRevType = Lab3D.RevType.DingDian;
        _lnp.rangeMin.z = 0f;
        _lnp._rangeMin.y = -0.03f;
        _lnp._rangeMax.y = 0.04f;
        labObj.linkToPropertys.Add(_lnp);

        // Second link point, index 1, for "TCBox1": only Y is HuaDong, within 0.1088 to 0.1588 (a
        // 0.05 span), and both range pairs are set to the same values.
        _lnp = new Lab3D.LinkToProperty();
        _lnp.linkType = "TCBox1";
        _lnp.linkNameSW = "linkTo_center";
        _lnp.position = new Vector3(0, 0, 0);
        _lnp.xRevType = Lab3D.RevType.DingDian;
        _lnp.yRevType = Lab3D.RevType.HuaDong;
        _lnp.zRevType = Lab3D.RevType.DingDian;
        _lnp.rangeMin.x = 0f;
        _lnp.rangeMin.y = 0.1088f;
        _lnp.rangeMax.y = 0.1588f;
        _lnp._rangeMin.y = 0.1088f;
        _lnp._rangeMax.y = 0.1588f;
        _lnp.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(_lnp);

        // UpdateLinkToPropertys writes indexes 0 to 2 of linkToPropertys, so the list needs at
        // least three entries by then; the two above fill indexes 0 and 1.
        Lab3D.AddTCBoxA(labObj, "linkTo_center");


        labObj.labMenu = new LabMenu();
        // Offset of 30,30 scaled by initMeshScale, which gives exactly 30,30 here.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 4;


        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.strMenu = new string[5];

        // Entries 0 to 3 use the raw state value 2; only entry 4 uses the named enable constant.
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[0] = "固液鉴别";
        
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[1] = "加热实验";
        
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[2] = "蒸发结晶";
        
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[3] = "清洗结晶水";
        
        labObj.labMenu.iMenuState[4] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[4] = "(3DOnly)分层实验";

        labObj.isMenuEnable = true;

        labObj.settingDialogName = "";

        // Index 0 holds the lid's local position; LateUpdate rewrites it every frame and Start
        // restores the lid from it.
        labObj.vector3Dates.Add(gmeGaiZi.transform.localPosition);

        // Index 0 is the amount LateUpdate scales by temperature and pressure into bubbles; at 0
        // it emits none.
        labObj.floatDates.Add(0);

        Lab3D.labObjs.Add(labObj);
    }


    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {

        // Radius profile of 23 rows, each [height, radius], with heights measured from the 0.0628
        // bottom: row 0 is height 0 and radius 0.001, row 1 is 0.0372 and 0.0119. QiPaoXiuZhengDG
        // searches these rows in order, so the heights must keep rising, as they do.
        labObj.labRongQi.HRCount = 23;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

        labObj.labRongQi.HRStep[0, 0] = 0.0628f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[0, 1] = 0.001f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.1f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[1, 1] = 0.0119f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.14f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[2, 1] = 0.023f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.158f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[3, 1] = 0.0276f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.1731f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[4, 1] = 0.0303f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.1763f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[5, 1] = 0.0304f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.1806f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[6, 1] = 0.0296f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.182f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[7, 1] = 0.0291f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.183f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[8, 1] = 0.0285f * initMeshScale;
        labObj.labRongQi.HRStep[9, 0] = 0.184f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[9, 1] = 0.0279f * initMeshScale;
        labObj.labRongQi.HRStep[10, 0] = 0.185f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[10, 1] = 0.0272f * initMeshScale;
        labObj.labRongQi.HRStep[11, 0] = 0.186f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[11, 1] = 0.0263f * initMeshScale;
        labObj.labRongQi.HRStep[12, 0] = 0.187f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[12, 1] = 0.0253f * initMeshScale;
        labObj.labRongQi.HRStep[13, 0] = 0.188f  * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[13, 1] = 0.0241f * initMeshScale;
        labObj.labRongQi.HRStep[14, 0] = 0.189f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[14, 1] = 0.0228f * initMeshScale;
        labObj.labRongQi.HRStep[15, 0] = 0.19f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[15, 1] = 0.021f * initMeshScale;
        labObj.labRongQi.HRStep[16, 0] = 0.191f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[16, 1] = 0.019f * initMeshScale;
        labObj.labRongQi.HRStep[17, 0] = 0.192f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[17, 1] = 0.0168f * initMeshScale;
        labObj.labRongQi.HRStep[18, 0] = 0.193f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[18, 1] = 0.014f * initMeshScale;
        labObj.labRongQi.HRStep[19, 0] = 0.194f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[19, 1] = 0.0105f * initMeshScale;
        labObj.labRongQi.HRStep[20, 0] = 0.195f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[20, 1] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[21, 0] = 0.2056f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[21, 1] = 0.007f * initMeshScale;
        labObj.labRongQi.HRStep[22, 0] = 0.2153f * initMeshScale - 0.0628f;
        labObj.labRongQi.HRStep[22, 1] = 0.0077f * initMeshScale;

        // Runs only after all 23 rows are filled, so it sees the complete profile.
        labObj.labRongQi.CreatInitMesh(true, true, true);


        // Seven [height, volume] rows with both columns rising; the last volume, 252, sets the
        // capacity below.
        labObj.labRongQi.HVCount = 7;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.0f;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.030100003f;
        labObj.labRongQi.HVStep[1, 1] = 10f;
        labObj.labRongQi.HVStep[2, 0] = 0.052200004f;
        labObj.labRongQi.HVStep[2, 1] = 50f;
        labObj.labRongQi.HVStep[3, 0] = 0.0699f;
        labObj.labRongQi.HVStep[3, 1] = 100f;
        labObj.labRongQi.HVStep[4, 0] = 0.10650001f;
        labObj.labRongQi.HVStep[4, 1] = 200f;
        labObj.labRongQi.HVStep[5, 0] = 0.1327f;
        labObj.labRongQi.HVStep[5, 1] = 250f;
        labObj.labRongQi.HVStep[6, 0] = 0.15150002f;
        labObj.labRongQi.HVStep[6, 1] = 252f;

        // Two rows of three values; the middle value of row 1 equals the last HVStep volume, 252.
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 135f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 30f;
        labObj.labRongQi.QDStep[1, 1] = 252f;
        labObj.labRongQi.QDStep[1, 2] = 0f;

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        // Three [angle, value] rows at -90, 0 and 90, with every value zero.
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0f * this.initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = 0f * this.initOtherScale;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.00988f, 0.21308f);

        labObj.labRongQi.speedXiShuQD = 10f;

        labObj.labRongQi.isFaMenOpen = true;

        // yBottomQD, yRongQi and fRongQi_y all equal the 0.0628 offset subtracted from the profile
        // heights; Update uses yBottomQD and maxHeightQD of a drip's target to limit drop height.
        labObj.labRongQi.yBottomQD = 0.0628f;

        labObj.labRongQi.yRongQi = 0.0628f;

        labObj.labRongQi.maxHeightQD = 0.2653f;

        labObj.labRongQi.fRongQi_y = 0.0628f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0, 0);
        labObj.labRongQi.daoGuanAxisR = 0f;

        // Capacity is taken from the last volume row: 252 * 1e-6 = 0.000252.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // The internal particle systems are fetched, their emission and shape modules cached, and
        // then they are stopped.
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

        // Starting the timer here makes the first drip wait a full interval.
        dropTime = Time.time;

        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity before Rotate, so the stored Euler angles apply from a
        // clean orientation instead of adding to the current one.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        gmeGaiZi.transform.localPosition = labObj.vector3Dates[0];

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // The object is clamped to its limits and the link points refreshed, then Update runs once
        // so the first frame already has meshes drawn and links applied.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }


    /// <summary>
    /// Keeps the bubble particles of ps inside another container, otherLabobj. Each particle is
    /// moved into that container's local space and pushed horizontally away from the emitter at
    /// 0.01 units per second. It is removed above the liquid surface, clamped to the floor or to
    /// the interpolated wall radius, and written back to world space.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        // Emitter position in the container's local space; the spreading is measured in x and z
        // around it.
        var p = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        // The array is sized to the current particle count; GetParticles returns how many were
        // filled, and only that many are processed and written back.
        var particles = new ParticleSystem.Particle[ps.particleCount];
        var lives = ps.GetParticles(particles);
        var rongQi = otherLabobj.labRongQi;
        var b = false;
        float x, y, z, a, r, rMax, dist, aP;
        // Margin that keeps particles 0.0025 inside the wall, the floor and the surface.
        float gap = 0.0025f;
        Vector3 pc;

        // The upright branch; the isDaoZhi branch below does the same with the surface under the
        // particles and the last profile row acting as the floor.
        if (rongQi.isDaoZhi == false)
        {
            var deg = rongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

            for (int j = 0; j < lives; j++)
            {
                pc = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[j].position);
                x = pc.x;
                y = pc.y;
                z = pc.z;

                // 气泡以发射点为中心缓慢向外扩散
                dist = Mathf.Sqrt((x - p.x) * (x - p.x) + (z - p.z) * (z - p.z));
                aP = Math3D.XYToRad(x - p.x, z - p.z);
                // For example, at a frame time of 0.02 the distance grows by 0.0002 in that frame.
                dist += 0.01f * Time.deltaTime;
                x = p.x + dist * Mathf.Cos(aP);
                z = p.z + dist * Mathf.Sin(aP);

                b = false;

                // The liquid surface is tilted by oldTalmeRelDeg. The test compares the particle's
                // height along the tilted normal with the height of the cut plane along that same
                // normal.
                if (x * Mathf.Sin(deg) + y * Mathf.Cos(deg) > -gap + rongQi.cutPlanePosition.y * Mathf.Cos(deg) + rongQi.cutPlanePosition.x * Mathf.Sin(deg))
                {
                    // 超出液面的气泡直接消失
                    particles[j].position = new Vector3(0, 1e30f, 0);
                    // A zero remaining lifetime removes the particle, and it is also moved far out
                    // of view for the current frame.
                    particles[j].remainingLifetime = 0;
                    b = true;
                }
                else if (y < rongQi.HRStep[0, 0] + gap)
                {
                    // The particle is clamped up to the floor height plus gap, and its vertical
                    // velocity is zeroed so it does not keep sinking.
                    r = Mathf.Sqrt(x * x + z * z);
                    a = Math3D.XYToRad(x, z);
                    rMax = rongQi.HRStep[0, 1] - gap;
                    if (r > rMax)
                    {
                        pc = new Vector3(rMax * Mathf.Cos(a), rongQi.HRStep[0, 0] + gap, rMax * Mathf.Sin(a));
                    }
                    else
                    {
                        pc = new Vector3(x, rongQi.HRStep[0, 0] + gap, z);
                    }

                    particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(pc);
                    b = true;
                    particles[j].velocity = new Vector3(particles[j].velocity.x, 0, particles[j].velocity.z);
                }
                else
                {
                    r = Mathf.Sqrt(x * x + z * z);
                    a = Math3D.XYToRad(x, z);
                    // Finds the row pair around y and interpolates the wall radius. For example, y
                    // = 0.06 lies between rows 1 (0.0372) and 2 (0.0772): fraction 1 - 0.0172/0.04
                    // = 0.57, radius 0.0119 + 0.57 * 0.0111 ≈ 0.01823, minus gap ≈ 0.01573. Only
                    // particles outside that radius are pulled in, at the same height, and a y
                    // above the last row matches no pair.
                    for (int m = 0; m < rongQi.HRCount - 1; m++)
                    {
                        if (rongQi.HRStep[m, 0] <= y && y < rongQi.HRStep[m + 1, 0])
                        {
                            rMax = rongQi.HRStep[m, 1] + (1 - (rongQi.HRStep[m + 1, 0] - y) / (rongQi.HRStep[m + 1, 0] - rongQi.HRStep[m, 0])) * (rongQi.HRStep[m + 1, 1] - rongQi.HRStep[m, 1]) - gap;
                            if (r > rMax)
                            {
                                pc = new Vector3(rMax * Mathf.Cos(a), y, rMax * Mathf.Sin(a));
                                particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(pc);
                                b = true;
                            }
                            break;
                        }
                    }
                }

                // When nothing was clamped, the spread position is written back; a clamp replaces
                // the spread for that frame.
                if (b == false)
                {
                    particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
                }
            }
        }
        else
        {
            for (int j = 0; j < lives; j++)
            {
                pc = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[j].position);
                y = pc.y;
                x = pc.x;
                z = pc.z;

                // 气泡以发射点为中心缓慢向外扩散
                dist = Mathf.Sqrt((x - p.x) * (x - p.x) + (z - p.z) * (z - p.z));
                aP = Math3D.XYToRad(x - p.x, z - p.z);
                dist += 0.01f * Time.deltaTime;
                x = p.x + dist * Mathf.Cos(aP);
                z = p.z + dist * Mathf.Sin(aP);

                b = false;

                // Inverted case: a particle is removed once it is less than gap above the untilted
                // cut plane.
                if (y - gap < rongQi.cutPlanePosition.y)
                {
                    particles[j].position = new Vector3(0, 1e30f, 0);
                    particles[j].remainingLifetime = 0;
                    b = true;
                }
                else if (y + gap > rongQi.HRStep[rongQi.HRCount - 1, 0])
                {
                    r = Mathf.Sqrt(x * x + z * z);
                    a = Math3D.XYToRad(x, z);
                    rMax = rongQi.HRStep[0, 1] - gap;
                    if (r > rMax)
                    {
                        pc = new Vector3(rMax * Mathf.Cos(a), rongQi.HRStep[rongQi.HRCount - 1, 0] - gap, rMax * Mathf.Sin(a));
                    }
                    else
                    {
                        pc = new Vector3(x, rongQi.HRStep[rongQi.HRCount - 1, 0] - gap, z);
                    }

                    particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(pc);
                    b = true;
                    particles[j].velocity = new Vector3(particles[j].velocity.x, 0, particles[j].velocity.z);
                }
                else
                {
                    r = Mathf.Sqrt(x * x + z * z);
                    a = Math3D.XYToRad(x, z);
                    for (int m = 0; m < rongQi.HRCount - 1; m++)
                    {
                        if (rongQi.HRStep[m, 0] <= y && y < rongQi.HRStep[m + 1, 0])
                        {
                            rMax = rongQi.HRStep[m, 1] + (1 - (rongQi.HRStep[m + 1, 0] - y) / (rongQi.HRStep[m + 1, 0] - rongQi.HRStep[m, 0])) * (rongQi.HRStep[m + 1, 1] - rongQi.HRStep[m, 1]) - gap;
                            if (r > rMax)
                            {
                                pc = new Vector3(rMax * Mathf.Cos(a), y, rMax * Mathf.Sin(a));
                                particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(pc);
                                b = true;
                            }
                            break;
                        }
                    }
                }

                if (b == false)
                {
                    particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
                }
            }
        }

        // Writes back only the live count that GetParticles reported.
        ps.SetParticles(particles, lives);
    }
    #endregion 创建后设置初始物体参数值

    #region 定时回调函数以及更新
    //粒子系统生成后在Update中没法修改一些系统固有属性，所以将如下代码挪到了LateUpdate调用
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        LabObjectChem otherLabobj;
        ParticleSystem ps;
        ParticleSystem.EmissionModule em;
        float pl;
        int n;

        // The three internal particle systems are corrected every frame before the lid and bubble
        // handling.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);

        // Local z of the lid is forced to 0, so dragging can move it only in the body's local x-y
        // plane.
        gmeGaiZi.transform.localPosition = new Vector3(gmeGaiZi.transform.localPosition.x, gmeGaiZi.transform.localPosition.y, 0);

        if (Lab3D.mouseState != MouseState.MouseDown)
        {
            // When released within 0.03 of rest, the lid snaps back, so a lid dropped 0.02 away is
            // sealed again at the next Update.
            if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.03f)
            {
                gmeGaiZi.transform.localPosition = v3GaiZiInitLocalPosition;
            }
        }

        labObj.vector3Dates[0] = gmeGaiZi.transform.localPosition;

        // Looks for a container whose liquid holds this object's position; with none, the bubbles
        // are stopped and cleared.
        otherLabobj = LabRongQi.WorldPositionInWitchRongQiInWater(transform.position);
        ps = psQiPaoTypeC1;
        em = emQiPaoTypeC1;

        if (otherLabobj == null)
        {
            ps.Stop();
            ps.Clear();
        }
        else if (Lab3D.iEditStation == 1)
        {
            // Bubbles run only while that container holds more than 0.1 of liquid.
            if(otherLabobj.chemContainer.all_yeti_tiji > 0.1f)
            {
                // Scales the stored amount by temperature over standard temperature and divides by
                // pressure over standard pressure; at standard conditions 0.2 stays 0.2.
                var qiTiTiJi = labObj.floatDates[0] * (otherLabobj.chemContainer.wenduK / Lab3D.standardT) / (otherLabobj.chemContainer.fPa / Lab3D.standardAP);

                // Each emitted particle accounts for this much of the scaled amount.
                var pmax = 0.06544985f;

                // With 0.2 stored, pl ≈ 3.056 and n = 3, and the stored amount becomes 0.2 * 0.056
                // / 3.056 ≈ 0.00365, the fraction left after three bubbles.
                pl = qiTiTiJi / pmax;

                n = (int)pl;

                // Nothing is emitted while pl is at most 1, so the amount keeps building until
                // more than one bubble's worth exists.
                if (pl > 1)
                {
                    labObj.floatDates[0] = labObj.floatDates[0] * (pl - n) / pl;

                    // The cap comes after the stored amount is reduced, so a pl of 8.5 removes
                    // eight bubbles' worth and emits six.
                    if (n > 6)
                    {
                        n = 6;
                    }

                    // Adds the emitted count to the shared counter Math3D.intVar1.
                    Math3D.intVar1 += n;

                    ps.Emit(n);
                }

                // A zero rate means only the Emit call above creates bubbles, while Play keeps the
                // particles already alive simulating.
                em.rate = new ParticleSystem.MinMaxCurve(0);

                ps.Play();

                QiPaoXiuZhengDG(ps, otherLabobj);
            }
            else
            {
                ps.Stop();
                ps.Clear();
            }
        }
        else
        {
            // On any other edit station the particles are frozen in place instead of being
            // cleared.
            ps.Pause();
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        float jianGe;
        Vector3 dropPosition;
        RaycastHit hit;
        LabObjectChem toLabobj;
        float yBottom;

        // The seal flag is reset each frame and set only when the lid is within 0.001 of its rest
        // position.
        labObj.chemContainer.isMiFeng = false;
        if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.001f)
        {
            labObj.chemContainer.isMiFeng = true;
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.DealTalmeRel(labObj, 0f);
        }

        labObj.labRongQi.DealYiChu(labObj);

        gmeShapeKaiGuan.transform.localRotation = Quaternion.identity;
        // Rotation is reset before Rotate, so the valve angle follows fSwitch2 instead of adding
        // up from frame to frame.
        gmeShapeKaiGuan.transform.Rotate(-90f * labObj.fSwitch2, 0, 0);

        // Below 0.5 the valve drips; at 0.5 and above it pours continuously.
        if (labObj.fSwitch2 < 0.5f)
        {
            if (labObj.gmeLiuShui != null && labObj.gmeLiuShui.activeSelf)
            {
                labObj.gmeLiuShui.SetActive(false);
            }

            // 开关开得越大，滴落间隔越短
            jianGe = (0.53f - labObj.fSwitch2) * 5f;

            // Drips need a switch value above 0.1; the interval is (0.53 - fSwitch2) * 5, so 0.3
            // gives 1.15 s and 0.49 gives 0.2 s.
            if (labObj.fSwitch2 > 0.1f && Time.time - dropTime > jianGe)
            {
                // A visual drop is spawned only when DealLouDouShuChu returns 1.
                if (labObj.labRongQi.DealLouDouShuChu(labObj, 0f, 0) == 1)
                {
                    dropPosition = labObj.gmeObj.transform.position;

                    // Casts straight down from the object's origin, reaching 0.5.
                    Ray ray = new Ray(dropPosition, Vector3.down);
                    int layerMask = 1 << LayerMask.NameToLayer("");

                    if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
                    {
                        // The hit is traced to its root object, which is looked up as a container;
                        // its bottom is converted to world height.
                        GameObject rootGme = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
                        toLabobj = Lab3D.FindLabObjectByGameObject(rootGme) as LabObjectChem;
                        yBottom = rootGme.transform.TransformPoint(0, toLabobj.labRongQi.yBottomQD, 0).y;

                        // A drop spawns only from above the target's liquid surface, within
                        // maxHeightQD of its bottom, and while this container holds more than
                        // 0.001 of liquid.
                        if (dropPosition.y > toLabobj.gmeObj.transform.TransformPoint(toLabobj.labRongQi.cutPlanePosition).y
                            && dropPosition.y - yBottom < toLabobj.labRongQi.maxHeightQD
                            && labObj.chemContainer.all_yeti_tiji > 0.001f)
                        {
                            GameObject gmeShuiDi = Instantiate(Resources.Load(""), dropPosition, Quaternion.identity) as GameObject;
                            // The drop uses the liquid's colour at half alpha.
                            gmeShuiDi.GetComponent<MeshRenderer>().material.color = new Color(labObj.labRongQi.liquidColor.r, labObj.labRongQi.liquidColor.g, labObj.labRongQi.liquidColor.b, 0.5f);

                            _ShuiDi_S shuiDi = gmeShuiDi.GetComponent<_ShuiDi_S>();
                            shuiDi.startPosition = dropPosition;
                            // The drop lands at the hit's x and z, at the height of the target's
                            // liquid surface.
                            shuiDi.endPosition = new Vector3(hit.point.x, toLabobj.gmeObj.transform.TransformPoint(toLabobj.labRongQi.cutPlanePosition).y, hit.point.z);
                            shuiDi.from = labObj;
                            shuiDi.to = toLabobj;
                        }
                    }
                }

                // The timer restarts once the interval has passed, whether or not a drop was
                // spawned.
                dropTime = Time.time;
            }
        }
        else
        {
            // Continuous flow speed rises with the switch: 0.5 gives (0.5) * 2 = 1, and 1.0 gives
            // (0.5 + 4.5) * 2 = 10.
            labObj.labRongQi.speedXiShuQD = 0.5f + (labObj.fSwitch2 - 0.5f) * 9f;
            labObj.labRongQi.speedXiShuQD *= 2f;
            labObj.labRongQi.DealLouDouShuChu(labObj, 0f, 1);
        }

        // Replaces Awake's 0.75 every frame with 0.15 plus contents * 0.001 minus buoyancy; for
        // example 100 and 0.02 give 0.23.
        labObj.mass = 0.15f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Adds the mass of each object linked onto this one, skipping those on the YiChu layer
        // while the mouse is down.
        foreach (var item in labObj.linkedBys)
        {
            LabObject linkByLabObj = Lab3D.FindLabObjectByGuid(item.linkByGuid);

            if (Lab3D.mouseState == MouseState.MouseDown && linkByLabObj.gmeObj.layer == LayerMask.NameToLayer("YiChu"))
            {
                continue;
            }

            labObj.mass += linkByLabObj.mass;
        }

        // The inner tube is hidden unless isTalmeRel is off, the switch is above 0.3 and there is
        // more than 0.001 of liquid; when shown, it takes the liquid colour.
        gmeInnerMeshGuan.SetActive(false);

        if (!labObj.labRongQi.isTalmeRel && labObj.fSwitch2 > 0.3f && labObj.labRongQi.liquidV > 0.001f)
        {
            gmeInnerMeshGuan.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
            gmeInnerMeshGuan.SetActive(true);
        }

        // While this object is dragged on the YiChu layer, gravity is off and velocity is zeroed;
        // otherwise the stored flags return and only vertical velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("YiChu") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are cast when the global flag is set or while the object is on the YiChu layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("YiChu"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Link points are refreshed, links resolved and the object placed and clamped, then the
        // points are refreshed again so they match the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }



    #endregion 定时回调函数以及更新




    #region 操控和取值方法
    /// <summary>
    /// Has an empty body; its calls in Start and Update change nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys() {
    }

    /// <summary>
    /// Copies the centre's world position into link-to entries 0, 1 and 2, so the list must hold at
    /// least three entries.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys() {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        
        labObj.linkToPropertys[2].position = linkToCenter.transform.position;
    }


    /// <summary>
    /// Places the object on its parent links, except while it is being dragged on the YiChu layer.
    /// Each non-"Cube" link sets the position to the parent point plus the relative offset minus
    /// the centre's local offset, so with several such links the last one wins. A "Cube" link
    /// aligns only z, and only on the YiChu layer or when it is the sole link.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink() {
        if ((Lab3D.mouseState == MouseState.MouseDown) && (gmeObjMain.layer == LayerMask.NameToLayer("YiChu")))
        {
            // 拖动卸除装置时什么也不做，为抬起时刷新做准备
        }
        else
        {
            foreach (var item in labObj.linkedTos) {
                Lab3D.LinkByProperty linkByProperty = item.linkByProperty;

                if (item.linkType != "Cube")
                {
                    labObj.gmeObj.transform.position = linkByProperty.position + item.relativePosition - linkToCenter.transform.localPosition;
                    continue;
                }

                if (labObj.gmeObj.layer == LayerMask.NameToLayer("YiChu") || labObj.linkedTos.Count == 1)
                {
                    GameObject panRongQiGme = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, panRongQiGme.transform.position.z);
                }
            }
        }
    }

    #endregion 操控和取值方法
    
}
