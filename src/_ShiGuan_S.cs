/*
 * Sets up a lab object in Awake from the size prefix in the scene object's name, registers it in
 * Lab3D.labObjs, and keeps it in step each frame. Awake sets its movement limits, link points,
 * menu and a fifth-size lookup of child objects. Start fills the labRongQi profile, volume and
 * pour tables and hooks up the particle systems. Update derives the isMiFeng flag from what is
 * linked at the mouth, sets menu states, applies fixed tilts and a timed shake, and drives the
 * draw calls. Each frame ends by re-aligning linked transforms through UpdateTransFormForLink and
 * Lab3D.FixPosition.
 */
using UnityEngine;

public partial class _ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Body child whose Renderer gets its shadow casting mode switched in Update; its local scale
    /// in Awake also sets both mesh scale factors.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Pose saved when a shake starts; only backupPosition is put back when the shake ends.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Child whose world position UpdateLinkToPropertys copies into link-to entries 0, 1 and 4, and
    /// whose local offset UpdateTransFormForLink subtracts when snapping to a link.
    /// </summary>
    private GameObject linkToCenter;
    /// <summary>
    /// Child marking the point that other objects link onto; its world position feeds both link-by
    /// entries and the isMiFeng distance tests in Update.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Child whose position feeds link-to entry 3; for a LiquidBodyPX_Link the object is moved so
    /// that this point, not the pivot, lands on the linked point.
    /// </summary>
    private GameObject hitPoint;

    /// <summary>
    /// Instance created from Resources when a shake starts; the object is re-parented under it
    /// every shaking frame and it is destroyed when the shake time runs out.
    /// </summary>
    private GameObject gmeShake;
    //-------------------------------------------------------
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratio of the body's x scale to 0.024, applied to every radius-like table value, to the menu
    /// position and to daoGuanAxisR; a body x scale of 0.048 gives 2.
    /// </summary>
    private float initMeshScaleX;
    /// <summary>
    /// Ratio of the body's y scale to 0.02146, applied to every height-like table value; a body y
    /// scale of 0.02146 gives 1.
    /// </summary>
    private float initMeshScaleY;
    //--------------------------------
    private float initmlScale;//试管形状不影响容积 
    /// <summary>
    /// Passed by ref to DrawAll each frame together with the liquid and solid objects.
    /// </summary>
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    /// <summary>
    /// Passed by ref to DrawAll together with the ten gmeSolidMeshKeLi slots.
    /// </summary>
    private GameObject gmeSolidMeshFenMo;
    private GameObject[] gmeSolidMeshKeLi;

    //P1
    private GameObject gmePSQiPaoTypeA;
    /// <summary>
    /// This and gmePSQiPaoTypeA are children whose ParticleSystem components Start hands to
    /// labRongQi; LateUpdate reads their local positions for PSXiuZheng.
    /// </summary>
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Never assigned in this class, so it must be set on the component before Start, which stops
    /// it; Update stops it while isMiFeng is set and otherwise passes it to DrawZhengQi.
    /// </summary>
    public ParticleSystem psParticleSteam;
    //P2
    private GameObject gmePSChenDianTypeA;
    /// <summary>
    /// This and gmePSChenDianTypeA are set up and used the same way as the QiPao pair, with
    /// PSXiuZheng codes 1 and 2 instead of 0.
    /// </summary>
    private GameObject gmePSChenDianTypeB;
    //-------------------------------------------------------
    private LabObjectChem labObj;
    /// <summary>
    /// Set from the name prefix in Awake; every size-specific branch compares against it, and the
    /// shake start reads its first two characters as a number.
    /// </summary>
    private string mlType;//ml液体
    /// <summary>
    /// Per-size value, used only through initmlScale.
    /// </summary>
    private float fml;//ml
    //-------------------------------------------------------
    private float halfR;
    //--------------------
    private float startTimeZD;
    /// <summary>
    /// True from the frame a shake object is created until its lifetime runs out, so the start
    /// branch runs once per shake.
    /// </summary>
    private bool isShaking;

    //--------------------------------------------------------
    private int number;
    /// <summary>
    /// Awake builds the LabObjectChem and its link, limit and menu data and adds it to
    /// Lab3D.labObjs; Start then reads fields set here (initMeshScaleX/Y, initmlScale, position0,
    /// number), so Awake must run first.
    /// </summary>
    void Awake()
    {
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeBody");
        //P1
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSQiPaoTypeB");
        //P2
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSChenDianTypeB");
        //-------
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenterShiGuanKou");
        hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, "hitPoint");
        //-------------------
        if (name.StartsWith("ShiGuan_06ml"))
        {
            // Matching is by prefix of the scene name; the name is then replaced with the prefix
            // plus the post-incremented global counter, so a counter of 5 gives the suffix _5 and
            // leaves the counter at 6.
            mlType = "06ml";
            fml = 6.28F;
            name = "ShiGuan_06ml_" + Lab3D.ObjNameNO++;
        }
        else if (name.StartsWith("ShiGuan_10ml"))
        {
            mlType = "10ml";
            fml = 10.85F;
            name = "ShiGuan_10ml_" + Lab3D.ObjNameNO++;
        }
        else if (name.StartsWith("ShiGuan_20ml"))
        {
            mlType = "20ml";
            fml = 21.2F;
            name = "ShiGuan_20ml_" + Lab3D.ObjNameNO++;
        }
        else if (name.StartsWith("ShiGuan_35ml"))
        {
            mlType = "35ml";
            fml = 36.6F;
            name = "ShiGuan_35ml_" + Lab3D.ObjNameNO++;
        }
        else if (name.StartsWith("ShiGuan_50ml"))
        {
            mlType = "50ml";
            fml = 50.24F;
            name = "ShiGuan_50ml_" + Lab3D.ObjNameNO++;
        }
        else if (name.StartsWith("ShiGuan_99ml"))
        {
            mlType = "99ml";
            fml = 98.125F;
            name = "ShiGuan_99ml_" + Lab3D.ObjNameNO++;
        }
        //-------------------------------------------------------
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeLiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeGasMesh");
        //--------------------
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024F;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146F;
        //--------------------
        initmlScale = fml / 98.125F;
        //-------------------------------------------------------
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshFenMo");
        // Ten slots looked up by prefix gmeSolidMeshKeLi0 to gmeSolidMeshKeLi9; DrawAll receives
        // the whole array by ref.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshKeLi" + i);
        }
        //-------------------------------------------------------
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // Placeholder key plus number; Start overwrites it with the looked-up text from
        // Lab3D.languagesDic.
        labObj.showName = "Y3" + (Lab3D.ObjNameNO - 1);
        // ObjNameNO was post-incremented when the name was set, so subtracting 1 gives the same
        // suffix the name received.
        number = Lab3D.ObjNameNO - 1;
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
        //-------------------
        if (mlType == "06ml")
        {
            // Each size picks its prefab path and type string; halfR is 0.03 in every branch. A
            // name with no known prefix reaches the error log and keeps these fields unset.
            labObj.prefabName = "LabObjs/ShiGuan_06ml";
            labObj.type = "ShiGuan06";
            halfR = 0.03F;
        }
        else if (mlType == "10ml")
        {
            labObj.prefabName = "LabObjs/ShiGuan_10ml";
            labObj.type = "ShiGuan10";
            halfR = 0.03F;
        }
        else if (mlType == "20ml")
        {
            labObj.prefabName = "LabObjs/ShiGuan_20ml";
            labObj.type = "ShiGuan20";
            halfR = 0.03F;
        }
        else if (mlType == "35ml")
        {
            labObj.prefabName = "LabObjs/ShiGuan_35ml";
            labObj.type = "ShiGuan35";
            halfR = 0.03F;
        }
        else if (mlType == "50ml")
        {
            labObj.prefabName = "LabObjs/ShiGuan_50ml";
            labObj.type = "ShiGuan50";
            halfR = 0.03F;
        }
        else if (mlType == "99ml")
        {
            labObj.prefabName = "LabObjs/ShiGuan_99ml";
            labObj.type = "ShiGuan99";
            halfR = 0.03F;
        }
        else
        {
            Debug.LogError("ShiGuan: unknown mlType");
        }
        //--------------------------------------------------------
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        // Rigidbody without gravity and non-kinematic; Update puts these same flags back whenever
        // the object is not being dragged.
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Mass is copied from an existing Rigidbody, with 1 as the fallback when there is none.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.mass = 1F;
        }
        //--------------------------------------------------
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;//不释放 
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        //--
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0F, 0F, 0F);
        //--
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        //--
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;
        //linkBy 0-----------------------------
        Lab3D.LinkByProperty myDaoGuanKouLinkByProperty = new Lab3D.LinkByProperty();
        myDaoGuanKouLinkByProperty.linkType = "ShiGuanKou_Link";
        myDaoGuanKouLinkByProperty.linkNameSW = "linkByCenterShiGuanKou";
        myDaoGuanKouLinkByProperty.maxLinkCount = 1;
        myDaoGuanKouLinkByProperty.rangeMin.x = -0.02F;
        myDaoGuanKouLinkByProperty.rangeMax.x = 0.02F;
        myDaoGuanKouLinkByProperty.rangeMin.y = -0.05F;//相对于地面的绝对值
        myDaoGuanKouLinkByProperty.rangeMax.y = 0.03F;
        myDaoGuanKouLinkByProperty.rangeMin.z = -0.02F;
        myDaoGuanKouLinkByProperty.rangeMax.z = 0.02F;
        labObj.linkByPropertys.Add(myDaoGuanKouLinkByProperty);
        //linkBy 1-----------------------------
        myDaoGuanKouLinkByProperty = new Lab3D.LinkByProperty();
        myDaoGuanKouLinkByProperty.linkType = "ShiGuanKouB_Link";
        myDaoGuanKouLinkByProperty.linkNameSW = "linkByCenterShiGuanKou";
        myDaoGuanKouLinkByProperty.maxLinkCount = 1;
        myDaoGuanKouLinkByProperty.rangeMin.x = -0.02F;
        myDaoGuanKouLinkByProperty.rangeMax.x = 0.02F;
        myDaoGuanKouLinkByProperty.rangeMin.y = -0.05F;//相对于地面的绝对值
        myDaoGuanKouLinkByProperty.rangeMax.y = 0.03F;
        myDaoGuanKouLinkByProperty.rangeMin.z = -0.02F;
        myDaoGuanKouLinkByProperty.rangeMax.z = 0.02F;
        labObj.linkByPropertys.Add(myDaoGuanKouLinkByProperty);
        //linkTo 0-----------------------------
        Lab3D.LinkToProperty myDaoGuanKouLinkToProperty = new Lab3D.LinkToProperty();
        myDaoGuanKouLinkToProperty.linkType = "ShiGuanJia_Link";
        myDaoGuanKouLinkToProperty.linkNameSW = "linkToCenter";
        myDaoGuanKouLinkToProperty.position = gameObject.transform.position;
        myDaoGuanKouLinkToProperty.yRevType = Lab3D.RevType.HuaDong;
        // Both rangeMin/rangeMax and _rangeMin/_rangeMax get the same bounds for each size.
        if (mlType == "06ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.04F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.04F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.04F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.04F;
        }
        else if (mlType == "10ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.048F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.048F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.048F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.048F;
        }
        else if (mlType == "20ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.06F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.06F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.06F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.06F;
        }
        else if (mlType == "35ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.072F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.072F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.072F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.072F;
        }
        else if (mlType == "50ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.08F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.08F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.08F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.08F;
        }
        else if (mlType == "99ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.1F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.1F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.1F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.1F;
        }
        // Rotation about y is set with ryRevType 1 and ry 0, and the link is found through
        // collider triggers.
        myDaoGuanKouLinkToProperty.ryRevType = 1;
        myDaoGuanKouLinkToProperty.ry = 0F;
        myDaoGuanKouLinkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(myDaoGuanKouLinkToProperty);
        //linkTo 1-----------------------------
        myDaoGuanKouLinkToProperty = new Lab3D.LinkToProperty();
        myDaoGuanKouLinkToProperty.linkType = "ShiGuanJiaB_Link";
        myDaoGuanKouLinkToProperty.linkNameSW = "linkToCenter";
        myDaoGuanKouLinkToProperty.position = gameObject.transform.position;
        myDaoGuanKouLinkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "06ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.04F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.04F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.04F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.04F;
        }
        else if (mlType == "10ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.048F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.048F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.048F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.048F;
        }
        else if (mlType == "20ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.06F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.06F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.06F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.06F;
        }
        else if (mlType == "35ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.072F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.072F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.072F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.072F;
        }
        else if (mlType == "50ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.08F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.08F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.08F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.08F;
        }
        else if (mlType == "99ml")
        {
            myDaoGuanKouLinkToProperty.rangeMin.y = -0.1F;
            myDaoGuanKouLinkToProperty.rangeMax.y = 0.1F;
            myDaoGuanKouLinkToProperty._rangeMin.y = -0.1F;
            myDaoGuanKouLinkToProperty._rangeMax.y = 0.1F;
        }
        myDaoGuanKouLinkToProperty.ryRevType = 1;
        myDaoGuanKouLinkToProperty.ry = 0F;
        myDaoGuanKouLinkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(myDaoGuanKouLinkToProperty);
        //linkTo 2-----------------------------
        myDaoGuanKouLinkToProperty = new Lab3D.LinkToProperty();
        myDaoGuanKouLinkToProperty.linkType = "ShiGuanKou_L_Link";
        myDaoGuanKouLinkToProperty.linkNameSW = "ChuangTi";
        myDaoGuanKouLinkToProperty.position = gameObject.transform.position;
        myDaoGuanKouLinkToProperty.xRevType = Lab3D.RevType.DingDian;
        myDaoGuanKouLinkToProperty.yRevType = Lab3D.RevType.DingDian;
        myDaoGuanKouLinkToProperty.zRevType = Lab3D.RevType.DingDian;//可翻转
        myDaoGuanKouLinkToProperty.rangeMin = new Vector3(0F, 0F, 0F);
        myDaoGuanKouLinkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(myDaoGuanKouLinkToProperty);
        //linkTo 3-----------------------------
        myDaoGuanKouLinkToProperty = new Lab3D.LinkToProperty();
        myDaoGuanKouLinkToProperty.linkType = "LiquidBodyPX_Link";
        myDaoGuanKouLinkToProperty.linkNameSW = "ChuangTi";
        myDaoGuanKouLinkToProperty.position = gameObject.transform.position;
        myDaoGuanKouLinkToProperty.xRevType = Lab3D.RevType.DingDian;
        myDaoGuanKouLinkToProperty.yRevType = Lab3D.RevType.DingDian;
        myDaoGuanKouLinkToProperty.zRevType = Lab3D.RevType.DingDian;//可翻转
        myDaoGuanKouLinkToProperty.rangeMin = new Vector3(0F, 0F, 0F);
        myDaoGuanKouLinkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(myDaoGuanKouLinkToProperty);
        //=============================
        Lab3D.AddTCBoxA(labObj, "ChuangTi");
        //========
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;
        //-------------------------
        labObj.labMenu = new LabMenu();
        // Menu anchor scales with body width: 30 on x and y when initMeshScaleX is 1.
        labObj.labMenu.menuPosition = new Vector3(30F * initMeshScaleX, 30F * initMeshScaleX, 0F);
        labObj.labMenu.iCount = 11;
        labObj.labMenu.strMenu = new string[11];
        labObj.labMenu.iMenuState = new int[11];
        // Entries are Y keys of the same kind as the Y3 key used for showName. The first three
        // start enabled and the rest start with state 2; Update rewrites entries 0, 1, 2, 5, 6 and
        // 7 when auto control is on.
        labObj.labMenu.strMenu[0] = "Y3";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "Y4";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "Y5";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "Y6";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "Y7";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "Y8";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "Y9";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.labMenu.strMenu[7] = "Y10";
        labObj.labMenu.iMenuState[7] = 2;
        labObj.labMenu.strMenu[8] = "Y11";
        labObj.labMenu.iMenuState[8] = 2;
        labObj.labMenu.strMenu[9] = "Y12";
        labObj.labMenu.iMenuState[9] = 2;
        labObj.labMenu.strMenu[10] = "Y13";
        labObj.labMenu.iMenuState[10] = 2;
        //----------
        labObj.settingDialogName = "ShiGuanSettingPanel";
        //--------------
        Lab3D.labObjs.Add(labObj);
        // Link positions are synced right after registration so the entries start at the current
        // child positions instead of the pose captured above.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    /// <summary>
    /// Start sets up the container tables, which are scaled by the factors computed in Awake, then
    /// restores the Awake pose and runs one Update so the first frame is already consistent.
    /// </summary>
    void Start()
    {
        // Key Y3 must exist in Lab3D.languagesDic; the suffix is the same number that ended up in
        // the object's name.
        labObj.showName = Lab3D.languagesDic["Y3"] + number;
        psParticleSteam.Stop();
        //==========================
        //r,h 顺序必须 从小到大
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3F;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        // Both columns grow row by row, and column 1 levels off at 0.0113 from row 8, so the last
        // two rows share the same width.
        labObj.labRongQi.HRStep[0, 0] = 0.002F * initMeshScaleY;
        labObj.labRongQi.HRStep[0, 1] = 0.0031F * initMeshScaleX;
        labObj.labRongQi.HRStep[1, 0] = 0.003F * initMeshScaleY;
        labObj.labRongQi.HRStep[1, 1] = 0.0062F * initMeshScaleX;
        labObj.labRongQi.HRStep[2, 0] = 0.004F * initMeshScaleY;
        labObj.labRongQi.HRStep[2, 1] = 0.0075F * initMeshScaleX;
        labObj.labRongQi.HRStep[3, 0] = 0.005F * initMeshScaleY;
        labObj.labRongQi.HRStep[3, 1] = 0.0085F * initMeshScaleX;
        labObj.labRongQi.HRStep[4, 0] = 0.006F * initMeshScaleY;
        labObj.labRongQi.HRStep[4, 1] = 0.00935F * initMeshScaleX;
        labObj.labRongQi.HRStep[5, 0] = 0.007F * initMeshScaleY;
        labObj.labRongQi.HRStep[5, 1] = 0.01F * initMeshScaleX;
        labObj.labRongQi.HRStep[6, 0] = 0.008F * initMeshScaleY;
        labObj.labRongQi.HRStep[6, 1] = 0.0106F * initMeshScaleX;
        labObj.labRongQi.HRStep[7, 0] = 0.009F * initMeshScaleY;
        labObj.labRongQi.HRStep[7, 1] = 0.0111F * initMeshScaleX;
        labObj.labRongQi.HRStep[8, 0] = 0.01F * initMeshScaleY;
        labObj.labRongQi.HRStep[8, 1] = 0.0113F * initMeshScaleX;
        // Last row reaches 0.1991 on the y scale, the same height later used for talmeRelPoint.
        labObj.labRongQi.HRStep[9, 0] = 0.1991F * initMeshScaleY;
        labObj.labRongQi.HRStep[9, 1] = 0.0113F * initMeshScaleX;
        //--------
        labObj.labRongQi.CreatInitMesh(true, true, true);
        //==========================
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001F * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0F;
        labObj.labRongQi.HVStep[1, 0] = 0.198F * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98F * initmlScale;
        //==========================
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90F;
        labObj.labRongQi.QDStep[0, 1] = 0F;
        labObj.labRongQi.QDStep[0, 2] = 0F;
        labObj.labRongQi.QDStep[1, 0] = 85F;
        labObj.labRongQi.QDStep[1, 1] = 30F * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0F;
        labObj.labRongQi.QDStep[2, 0] = 80F;
        labObj.labRongQi.QDStep[2, 1] = 60F * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0F;
        labObj.labRongQi.QDStep[3, 0] = 75F;
        labObj.labRongQi.QDStep[3, 1] = 80F * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0F;
        labObj.labRongQi.QDStep[4, 0] = 70F;
        labObj.labRongQi.QDStep[4, 1] = 90F * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0F;
        labObj.labRongQi.QDStep[5, 0] = 30F;
        labObj.labRongQi.QDStep[5, 1] = 98F * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0F;
        //===============
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1F;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115F * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0F;
        labObj.labRongQi.QDSolidStep[1, 1] = 0F;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1F;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115F * initMeshScaleX;
        //0---------------------------------
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111F * initMeshScaleX, 0.1991F * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002F * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.22F * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2F;
        //----------------------
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0F, 0.002F * initMeshScaleY, 0F);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0F, 0.1988F * initMeshScaleY, 0F);
        labObj.labRongQi.daoGuanAxisR = 0.009F * initMeshScaleX;

        // Takes the last HVStep value times 1E-06: for the 99ml size 98 becomes 9.8E-05, for 10ml
        // about 1.084E-05.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06F;
        //===========
        LabRongQi.initGasDX(labObj.chemContainer);
        //-------
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0F, 0.001F, 0F);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0F, 0.001F, 0F);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0F, 0.01F, 0F);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0F, 0.01F, 0F);
        //0-----------
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();
        //1-----------
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();
        //2-----------------------
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();
        //3------------------------------
        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();
        //........
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // isRigidbody is set true in Awake, so this branch always runs and expects a Rigidbody
        // component to be present.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps the restored pose and velocity to the limits set in Awake before the first
        // Update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        //........
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }
    /// <summary>
    /// Only colliders on the TransMesh layer are tracked; an object may be added more than once if
    /// it re-enters before leaving.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("TransMesh"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }

    }
    /// <summary>
    /// Removes only the first matching entry, so each exit undoes exactly one earlier enter.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("TransMesh")) return;
        int i = 0;
        for (; i < labObj.gmeLinkByColliders.Count; i++)
        {
            if (labObj.gmeLinkByColliders[i] == other.gameObject) break;
        }
        // A collider that was never recorded ends the loop at Count and is ignored.
        if (i == labObj.gmeLinkByColliders.Count) return;
        labObj.gmeLinkByColliders.RemoveAt(i);
    }

    /// <summary>
    /// Runs after every Update in the frame, so PSXiuZheng gets the final pose; each system goes
    /// with its emitter's local position and an integer code, 0 for both QiPao systems, 1 and 2 for
    /// the ChenDian pair.
    /// </summary>
    void LateUpdate()
    {
        //喷射粒子数据修正
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
    /// <summary>
    /// Per-frame order matters: tilt reset, seal check, menu states, fixed tilt, drawing, physics
    /// flags, shake, link enabling, then link alignment and clamping. Start also calls it once
    /// directly.
    /// </summary>
    void Update()
    {
        // When the object is tilted and linked to more than one target, a ShiGuanKou_L_Link among
        // them forces it upright and clears the stored tilt and forceDeg, with a full redraw.
        if (transform.localEulerAngles.z != 0F && labObj.linkedTos.Count > 1)
        {
            for (int i = 0; i < labObj.linkedTos.Count; i++)
            {
                if (labObj.linkedTos[i].linkType == "ShiGuanKou_L_Link")
                {
                    labObj.intDates[0] = 0;
                    labObj.labRongQi.forceDeg = 0F;
                    labObj.labRongQi.isReDrawAll = true;
                    transform.localEulerAngles = new Vector3(0F, 0F, 0F);
                }
            }
        }
        //--------
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject other = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            // A DaoGuan_ object that itself has links seals only when within 0.001 of the mouth,
            // and the scan stops at the first such object either way.
            if (other.name.StartsWith("DaoGuan_") && other.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, other.gmeObj.transform.position) < 0.001F)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            // Any other linked object must sit within 0.001 of the mouth. SaiZiA_ seals on its
            // own, while SaiZiB_, SaiZiC_ and SaiZiD_ need more than 0, 1 and 2 links of their
            // own; the first prefix match ends the scan.
            if (Vector3.Distance(other.gmeObj.transform.position, linkByCenterShiGuanKou.transform.position) < 0.001)
            {
                if (other.name.StartsWith("SaiZiA_"))
                {
                    labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (other.name.StartsWith("SaiZiB_"))
                {
                    if (other.linkedBys.Count > 0) labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (other.name.StartsWith("SaiZiC_"))
                {
                    if (other.linkedBys.Count > 1) labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (other.name.StartsWith("SaiZiD_"))
                {
                    if (other.linkedBys.Count > 2) labObj.chemContainer.isMiFeng = true;
                    break;
                }
            }
        }
        //--------
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            // Link-to entry 0 is disabled unless the stored tilt is 0 or 180; the link-enable pass
            // later in Update repeats this after re-enabling every link.
            labObj.linkToPropertys[0].isEnable = false;
        }
        //LabMenu
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // isMenuDone skips the per-angle entries and entry 1 when entries 0 and 1 have already
            // been forced to state 0 by isTalmeRel or by multiple links.
            bool isMenuDone = false;
            // A Hide state is never overwritten; every other entry is reset to enabled and then
            // lowered by each condition that applies.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
                // While isTalmeRel is set, entries 0 and 1 both go to 0 and the rest of the
                // non-angle logic is skipped.
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                    labObj.labMenu.iMenuState[1] = 0;
                    isMenuDone = true;
                }
                else
                {
                    if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
                    // More than one link-to forces entries 0 and 1 to 0; a single link-to to
                    // something other than ChuangTi affects entry 0 only.
                    if (labObj.linkedTos.Count > 1)
                    {
                        labObj.labMenu.iMenuState[0] = 0;
                        labObj.labMenu.iMenuState[1] = 0;
                        isMenuDone = true;
                    }
                    else if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "ChuangTi")
                    {
                        labObj.labMenu.iMenuState[0] = 0;
                    }
                }
            }
            if (!isMenuDone)
            {
                // Entries 5, 6 and 7 each drop to 0 when the stored tilt already equals its angle
                // (0, -45, -90) or when there are several link-tos; entry 7 also drops for a
                // single non-ChuangTi link.
                if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
                {
                    labObj.labMenu.iMenuState[5] = 2;
                    if (labObj.intDates[0] == 0) labObj.labMenu.iMenuState[5] = 0;
                    if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[5] = 0;
                }
                if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
                {
                    labObj.labMenu.iMenuState[6] = 2;
                    if (labObj.intDates[0] == -45) labObj.labMenu.iMenuState[6] = 0;
                    if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[6] = 0;
                }
                if (labObj.labMenu.iMenuState[7] != (int)EnumMenuState.Hide)
                {
                    labObj.labMenu.iMenuState[7] = 2;
                    if (labObj.intDates[0] == -90) labObj.labMenu.iMenuState[7] = 0;
                    if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[7] = 0;
                    if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "ChuangTi") labObj.labMenu.iMenuState[7] = 0;
                }
                // Entry 1 stays enabled only while isDaoZhi or isTalmeRel is set.
                if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
                {
                    labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                    if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
                }
            }
            // Entry 2 is handled even when isMenuDone is set, and is disabled by any link-to other
            // than a single ChuangTi one.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "ChuangTi") labObj.labMenu.iMenuState[2] = 0;
            }
        }
        //-------倾倒
        if (labObj.labRongQi.isTalmeRel)
        {
            // While isTalmeRel is set the tilt is pinned at 180 and the fixed-angle branch below
            // is skipped.
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180F;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // A tilt is applied only for stored values 0, -45 and -95, and only when forceDeg is
            // more than 1 degree away. With intDates[0] at -45 and forceDeg at 0 the difference is
            // 45, so the object turns to -45 once; later frames see a match and leave it alone.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0F) > 1.0F)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45F) > 1.0F)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95F) > 1.0F))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];

                // The pivot is computed before the transform changes; undoing the current z angle,
                // resetting to identity and turning by the target keeps that point fixed while the
                // angle is set absolutely.
                Vector3 center = transform.TransformPoint(new Vector3(0F, labObj.labRongQi.talmeRelPoint.y / 2F, 0F));
                labObj.gmeObj.transform.RotateAround(center, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(center, Vector3.forward, labObj.intDates[0]);
            }
        }
        // At -95 with nothing linked at the mouth the liquid is cleared every frame the condition
        // holds.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }
        //============================
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        // Each draw call gets the child objects by ref after the tilt for this frame has been
        // applied.
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // Sealed contents never show steam; otherwise DrawZhengQi gets the steam system each
        // frame.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        // DealTalmeRel gets 0 as its extra argument and DealYiChu runs right after it, each frame.
        labObj.labRongQi.DealTalmeRel(labObj, 0F);
        labObj.labRongQi.DealYiChu(labObj);
        //........
        if (gameObject.layer == LayerMask.NameToLayer("Unregister") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // While the object is on the Unregister layer with the mouse held, physics is paused:
            // no gravity, asleep and at rest.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0F, 0F, 0F);
            }
        }
        else
        {
            // Otherwise the Awake flags come back and horizontal velocity is cancelled, keeping
            // only the y component, so the object can fall but not slide.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0F, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0F);
            }
        }
        //........
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("Unregister"))
        {
            // Shadows are on while on the Unregister layer or when Lab3D.isAlwaysShowShadow is
            // set, and off otherwise.
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        //--------振荡
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            // A shake starts only when nothing is linked at the mouth and the object is free or
            // linked only to ChuangTi; in any other case the request is dropped by clearing
            // isZhenDang.
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "ChuangTi")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // Pivot height comes from the size digits: "10ml" gives 10 × 0.0075 = 0.075 above
                // the object, "06ml" gives 0.045.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0F, float.Parse(mlType.Substring(0, 2)) * 0.0075F, 0F);
                // The prefab is loaded and created at the pivot and the object becomes its child,
                // so rotating the instance swings the object about that pivot.
                gmeShake = Instantiate(Resources.Load("SkytechTornadoRelease/Prefabs/EF_SkytechTornado"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                // Clearing isZhenDang here keeps the request from being retried every frame.
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }
        if (isShaking)
        {
            // After lifeTimeZD seconds the saved position is restored with zero rotation, the
            // shake object is destroyed and a full redraw is requested.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = new Vector3(0F, 0F, 0F);
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
                labObj.labRongQi.isReDrawAll = true;
            }
            else
            {
                // Each shaking frame the object is re-parented, the parent is rotated, and then it
                // is detached again; since assigning transform.parent keeps the world pose, the
                // object carries the swung pose but has no parent between frames.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // A value above 180 is negated, e.g. 190 becomes -190, before the rising step
                    // continues.
                    if (labObj.labRongQi.currentRadZD > 180F)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    // The angle rises by speedZD × deltaTime until it reaches maxRadZD, then
                    // boolZD flips and it starts falling.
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
                    // Falling mirrors rising: down to minRadZD, then boolZD flips back, so the
                    // angle swings between the two limits.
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
                gmeShake.transform.eulerAngles = new Vector3(0F, 0F, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0F, 0F, 0F);
                gameObject.transform.parent = null;
            }
        }
        //--------
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            // While pouring or shaking, every link-by entry is disabled and every link-to entry
            // except those typed ChuangTi.
            foreach (Lab3D.LinkByProperty it in labObj.linkByPropertys)
            {
                it.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty it in labObj.linkToPropertys)
            {
                if (it.linkType != "ChuangTi")
                {
                    it.isEnable = false;
                }
            }
        }
        else
        {
            // Otherwise everything is re-enabled, then link-to entry 0 is switched off again for
            // any tilt other than 0 or 180.
            foreach (Lab3D.LinkByProperty it in labObj.linkByPropertys)
            {
                it.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty it in labObj.linkToPropertys)
            {
                it.isEnable = true;
            }
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }
        // Link entry positions are refreshed before Lab3D.UpdateLinkTos so links are matched
        // against this frame's pose.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // UpdateTransFormForLink may move the object, FixPosition and FixVelocity clamp it, and
        // the final refresh stores the positions after those moves.
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// Writes the mouth child's world position into both link-by entries; the list must already
    /// hold at least two entries, as Awake adds them before the first call.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
    }
    /// <summary>
    /// Copies child positions into the link-to entries by index, matching the order Awake added
    /// them: 0 and 1 use linkToCenter, 2 the root, 3 hitPoint. Index 4 must also exist, and Awake
    /// adds only four directly, so the list must hold a fifth entry before Awake's call reaches
    /// here.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[4].position = linkToCenter.transform.position;

        labObj.linkToPropertys[3].position = hitPoint.transform.position;
    }

    /// <summary>
    /// Snaps the object to its active links; it does nothing while the object is being dragged
    /// (Unregister layer with the mouse held).
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("Unregister") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo it in labObj.linkedTos)
        {
            if (it.linkType != "ChuangTi")
            {
                // Any link other than ChuangTi makes the Rigidbody kinematic, so physics stops
                // moving the object while it follows the link.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                if (it.linkType == "ShiGuanKou_L_Link")
                {
                    // For this link type the root itself is placed at the target point plus the
                    // stored offset.
                    labObj.gmeObj.transform.position = it.linkByProperty.position + it.relativePosition;
                }
                else if (it.linkType == "LiquidBodyPX_Link")
                {
                    // The world-space offset of hitPoint is subtracted so that hitPoint, not the
                    // pivot, lands on the target.
                    labObj.gmeObj.transform.position = it.linkByProperty.position + it.relativePosition
                        - gameObject.transform.TransformVector(hitPoint.transform.localPosition);

                    // The linked object's rotation is copied only when its z angle differs by more
                    // than 1 degree, so small differences do not reset the pose every frame.
                    Vector3 gmeEulerAngle = Lab3D.FindLabObjectByGuid(it.guid).gmeObj.transform.eulerAngles;
                    if (Mathf.Abs(gmeEulerAngle.z - transform.eulerAngles.z) > 1.0F)
                    {
                        labObj.gmeObj.transform.eulerAngles = gmeEulerAngle;
                    }
                }
                else
                {
                    // Other link types align linkToCenter with the target point in the same way.
                    labObj.gmeObj.transform.position = it.linkByProperty.position + it.relativePosition
                        - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else
            {
                // A ChuangTi link is applied only while on the Unregister layer or when it is the
                // only link, and only if its target can still be found.
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("Unregister") && labObj.linkedTos.Count != 1) { continue; }
                if (Lab3D.FindLabObjectByGuid(it.guid) == null) { continue; }
                GameObject gme = Lab3D.FindLabObjectByGuid(it.guid).gmeObj;

                // Only z is taken from the ChuangTi object; x and y keep the object's current
                // values.
                labObj.gmeObj.transform.position = new Vector3(
                    labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
            }
        }
    }
}
