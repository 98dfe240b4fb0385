/*
 * Drives one test tube object in the lab scene. Awake sizes it from the prefab name and registers
 * a LabObjectChem with its movement limits, link points and menu. Start fills the height, radius,
 * volume and tilt tables that the shared LabRongQi drawing code reads. Each frame, Update reads
 * the chemContainer volumes, works out sealing, menu states and snap angles, draws the contents,
 * rebuilds three cloned liquid layers for stacked liquids, runs the shake animation and re-applies
 * links and limits. LateUpdate then recolors the layer materials from the moles of a few named
 * species. Shake timing is shared between the two: Update sets startTimeZD, and LateUpdate times
 * its color blends from it.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class chm_gao_038_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// The tube's visible body. Its local scale sets initMeshScaleX and initMeshScaleY, and Update
    /// switches its renderer's shadow mode every frame.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Child found by the LhuojuM prefix. The center-point link-to entries follow its world
    /// position, and UpdateTransFormForLink subtracts its offset so this point, not the object
    /// origin, lands on the anchor.
    /// </summary>
    private GameObject linkToCenter; 
    /// <summary>
    /// Child at the tube mouth. Both link-by entries sit on it, and a stopper only seals the tube
    /// when it is within 1 mm of this point.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;

    private GameObject gmeShake;//容器震荡用到的组件
    private GameObject gmeLiquidMesh;//液体mesh

    /// <summary>
    /// Ratios of the body's local scale to 0.024 on x and 0.02146 on y. Every radius and height in
    /// the Start tables is multiplied by them, so a body at exactly those scales gives 1.
    /// </summary>
    private float initMeshScaleX;
    private float initMeshScaleY;
    /// <summary>
    /// fml divided by the largest size's 98.125, used to scale every volume entry. For the A size,
    /// 6.28 / 98.125 gives 0.064, so its full volume of 98 becomes 98 × 0.064 = 6.272.
    /// </summary>
    private float initmlScale;

    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    private GameObject[] gmeSolidMeshKeLi;
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public, so it is assigned outside this code. Start stops it, and Update either stops it
    /// while sealed or hands it to DrawZhengQi.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    /// <summary>
    /// The single LabObjectChem holding this tube's state, created in Awake and read by every other
    /// method here.
    /// </summary>
    private LabObjectChem labObj;
    /// <summary>
    /// Size code picked from the name prefix in Awake. Its first two characters are also parsed as
    /// a number to set the shake pivot height.
    /// </summary>
    private string mlType;
    private float fml;

    /// <summary>
    /// Every known size sets 0.03 here; it insets the desktop position limits on x and z.
    /// </summary>
    private float halfR;//容器半径

    /// <summary>
    /// Pose saved when a shake starts and restored when it ends.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Time.time when the last shake started. Both the shake end test in Update and the color
    /// blends in LateUpdate measure from it.
    /// </summary>
    private float startTimeZD;

    /// <summary>
    /// True from the frame the shake pivot is created until lifeTimeZD has passed.
    /// </summary>
    private bool isShaking;

    /// <summary>
    /// Liquid volume at the last layer-mesh rebuild. It is compared with labRongQi.liquidV so the
    /// layers are only recut when the volume moves.
    /// </summary>
    private float liquidV;

    /// <summary>
    /// Layer boundary volumes read each frame. v_H2O is stored as water plus CCl4, the top of the
    /// second layer, because CCl4 is drawn as the bottom layer. If a species loses its index, its
    /// field keeps the last value read.
    /// </summary>
    private float v_CCl4;
    private float v_H2O;
    private float v_C7H8;

    /// <summary>
    /// Indices into the container's species arrays; GetYPIndex returns -1 for an absent species.
    /// </summary>
    private int indexCCl4;
    private int indexH2O;
    private int indexC7H8;

    /// <summary>
    /// Filter of the original liquid mesh. The three layer filters below belong to the clones made
    /// in Awake.
    /// </summary>
    private MeshFilter mesh;
    private GameObject gmeFenCeng1;
    private GameObject gmeFenCeng2;
    private GameObject gmeFenCeng3;
    private MeshFilter meshFengCeng1;
    private MeshFilter meshFengCeng2;
    private MeshFilter meshFengCeng3;

    /// <summary>
    /// Per-layer materials: mat_CCl4 colors the first clone, mat_H2O the second and mat_C7H8 the
    /// third. mat_Liquid is the hidden original's material, whose color the middle layer copies
    /// until LateUpdate takes over.
    /// </summary>
    private Material mat_H2O;
    private Material mat_C7H8;
    private Material mat_CCl4;
    private Material mat_Liquid;
    /// <summary>
    /// Tilt at the last layer-mesh rebuild, compared with labRongQi.forceDeg to decide whether to
    /// recut.
    /// </summary>
    private float forceDeg;

    /// <summary>
    /// Latched by a shake while CCl4 is present and C2H3ClO or C13H10 has moles. Nothing in this
    /// class clears it.
    /// </summary>
    private bool isShaked;
    /// <summary>
    /// The same latch for the case without CCl4. Once set, LateUpdate blends mat_H2O from
    /// startColor to endColor.
    /// </summary>
    private bool isShaked2;   

    /// <summary>
    /// Set once LateUpdate has colored the water layer itself. From then on, Update stops copying
    /// mat_Liquid's color onto that layer.
    /// </summary>
    private bool changColor;
    /// <summary>
    /// Blend ends for the water layer. startColor is where a shake blend begins, and endColor is
    /// the target picked on the first frame the shake is seen.
    /// </summary>
    private Color startColor;
    private Color endColor;

    /// <summary>
    /// Runs once per instance before Start. Start and Update read labObj, the clones and the size
    /// fields set here, so this must run first.
    /// </summary>
    protected void Awake()
    {
        int i;
        float linkToRangeY;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "shiguan_body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "enQiTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "enQiTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "chendianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "chendianTypeB");

        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LhuojuM");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "shiguan_liuguan");

        // The name prefix picks the size code and nominal volume. The object is then renamed with
        // Lab3D.ObjNameNO, which is post-incremented: with the counter at 7, a B tube becomes
        // ..._S_B_7 and the counter moves to 8. With no matching prefix, mlType stays null and fml
        // stays 0.
        if (gameObject.name.StartsWith("chm_gao_038_ShiGuan_S_A"))
        {
            mlType = "01ml";
            fml = 6.28f;
            gameObject.name = "chm_gao_038_ShiGuan_S_A_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_038_ShiGuan_S_B"))
        {
            mlType = "02ml";
            fml = 10.85f;
            gameObject.name = "chm_gao_038_ShiGuan_S_B_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_038_ShiGuan_S_C"))
        {
            mlType = "03ml";
            fml = 21.2f;
            gameObject.name = "chm_gao_038_ShiGuan_S_C_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_038_ShiGuan_S_D"))
        {
            mlType = "04ml";
            fml = 36.6f;
            gameObject.name = "chm_gao_038_ShiGuan_S_D_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_038_ShiGuan_S_E"))
        {
            mlType = "05ml";
            fml = 50.24f;
            gameObject.name = "chm_gao_038_ShiGuan_S_E_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_038_ShiGuan_S_F"))
        {
            mlType = "06ml";
            fml = 98.125f;
            gameObject.name = "chm_gao_038_ShiGuan_S_F_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "hunshuibo");
        mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
        // Renderer.material gives this renderer its own material instance, so recoloring it does
        // not change other objects that share the asset.
        mat_Liquid = gmeLiquidMesh.GetComponent<MeshRenderer>().material;

        // Three clones of the liquid mesh, under the same parent and at the same position, render
        // the stacked liquid layers. Each clone has its own filter and material instance.
        gmeFenCeng1 = Instantiate(gmeLiquidMesh,
                          gmeLiquidMesh.transform.position,
                          Quaternion.identity,
                          gmeLiquidMesh.transform.parent);
        gmeFenCeng1.name = "hunshuibo_fencheng1";
        mat_CCl4 = gmeFenCeng1.GetComponent<MeshRenderer>().material;
        meshFengCeng1 = gmeFenCeng1.GetComponent<MeshFilter>();

        gmeFenCeng2 = Instantiate(gmeLiquidMesh,
                          gmeLiquidMesh.transform.position,
                          Quaternion.identity,
                          gmeLiquidMesh.transform.parent);
        gmeFenCeng2.name = "hunshuibo_fencheng2";
        mat_H2O = gmeFenCeng2.GetComponent<MeshRenderer>().material;
        meshFengCeng2 = gmeFenCeng2.GetComponent<MeshFilter>();

        gmeFenCeng3 = Instantiate(gmeLiquidMesh,
                          gmeLiquidMesh.transform.position,
                          Quaternion.identity,
                          gmeLiquidMesh.transform.parent);
        gmeFenCeng3.name = "hunshuibo_fencheng3";
        mat_C7H8 = gmeFenCeng3.GetComponent<MeshRenderer>().material;
        meshFengCeng3 = gmeFenCeng3.GetComponent<MeshFilter>();

        // The original is hidden so only the layers show. It is still passed to DrawAll every
        // frame, and its material color is still read.
        gmeLiquidMesh.SetActive(false);

        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "hunshuibo_qiti");

        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;

        initmlScale = fml / 98.125f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "hunshuibo_chendian");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "hunshuibo_chendianfenmo");
        // Exactly ten particle children are looked up, named with the keli prefix followed by 0 to
        // 9.
        gmeSolidMeshKeLi = new GameObject[10];
        for (i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "hunshuibo_keli" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // ObjNameNO was post-incremented during renaming, so subtracting 1 gives the number just
        // used in the name.
        labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // halfR is 0.03 for every known size. An unknown size logs an error and leaves halfR at 0.
        if (mlType == "01ml")
        {
            labObj.prefabName = "chm_gao_038_ShiGuan_S_A";
            labObj.type = "chm_gao_038_ShiGuan_S_A";
            halfR = 0.03f;
        }
        else if (mlType == "02ml")
        {
            labObj.prefabName = "chm_gao_038_ShiGuan_S_B";
            labObj.type = "chm_gao_038_ShiGuan_S_B";
            halfR = 0.03f;
        }
        else if (mlType == "03ml")
        {
            labObj.prefabName = "chm_gao_038_ShiGuan_S_C";
            labObj.type = "chm_gao_038_ShiGuan_S_C";
            halfR = 0.03f;
        }
        else if (mlType == "04ml")
        {
            labObj.prefabName = "chm_gao_038_ShiGuan_S_D";
            labObj.type = "chm_gao_038_ShiGuan_S_D";
            halfR = 0.03f;
        }
        else if (mlType == "05ml")
        {
            labObj.prefabName = "chm_gao_038_ShiGuan_S_E";
            labObj.type = "chm_gao_038_ShiGuan_S_E";
            halfR = 0.03f;
        }
        else if (mlType == "06ml")
        {
            labObj.prefabName = "chm_gao_038_ShiGuan_S_F";
            labObj.type = "chm_gao_038_ShiGuan_S_F";
            halfR = 0.03f;
        }
        else
        {
            Debug.LogError("chm_gao_038_ShiGuan_S: unknown mlType");
        }

        // Spawn pose kept so Start can put the object back exactly.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.mass = 1f;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position is held inside the desktop box, inset by halfR on x and z so the tube's outline
        // stays on the desk. There is no inset on y.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // Rotation about x and y is fixed at 0 and only z is free, which is the axis that all
        // tilting and shaking here use. Velocity and angular velocity are held at zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        Lab3D.LinkByProperty labLinkBy;
        Lab3D.LinkToProperty labLinkTo;

        // Two identical link-by entries at the mouth, each accepting one link.
        // UpdateLinkByPropertys moves both to the mouth every frame.
        labLinkBy = new Lab3D.LinkByProperty();
        labLinkBy.linkType = "LLT_Meet_LinkTo";
        labLinkBy.linkNameSW = "shiguan_liuguan";
        labLinkBy.maxLinkCount = 1;
        labLinkBy.rangeMin.x = -0.02f; labLinkBy.rangeMax.x = 0.02f;
        labLinkBy.rangeMin.y = -0.05f; labLinkBy.rangeMax.y = 0.03f;
        labLinkBy.rangeMin.z = -0.02f; labLinkBy.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(labLinkBy);

        labLinkBy = new Lab3D.LinkByProperty();
        labLinkBy.linkType = "LLT_Meet_LinkTo";
        labLinkBy.linkNameSW = "shiguan_liuguan";
        labLinkBy.maxLinkCount = 1;
        labLinkBy.rangeMin.x = -0.02f; labLinkBy.rangeMax.x = 0.02f;
        labLinkBy.rangeMin.y = -0.05f; labLinkBy.rangeMax.y = 0.03f;
        labLinkBy.rangeMin.z = -0.02f; labLinkBy.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(labLinkBy);

        // Half-height of the vertical slide range for the center-point links, growing with size
        // from 0.04 for A to 0.1 for F. For an unknown size it stays 0, and no range is set below.
        linkToRangeY = 0f;
        if (mlType == "01ml")
        {
            linkToRangeY = 0.04f;
        }
        else if (mlType == "02ml")
        {
            linkToRangeY = 0.048f;
        }
        else if (mlType == "03ml")
        {
            linkToRangeY = 0.06f;
        }
        else if (mlType == "04ml")
        {
            linkToRangeY = 0.072f;
        }
        else if (mlType == "05ml")
        {
            linkToRangeY = 0.08f;
        }
        else if (mlType == "06ml")
        {
            linkToRangeY = 0.1f;
        }

        // Two identical center-point link-to entries that slide on y within ±linkToRangeY. Update
        // switches the first one off whenever the tilt is neither 0 nor 180.
        labLinkTo = new Lab3D.LinkToProperty();
        labLinkTo.linkType = "LLT_Meet_LinkBy_CenterPoint";
        labLinkTo.linkNameSW = "LhuojuM";
        labLinkTo.position = gameObject.transform.position;
        labLinkTo.yRevType = Lab3D.RevType.HuaDong;
        if (linkToRangeY > 0f)
        {
            labLinkTo.rangeMin.y = -linkToRangeY; labLinkTo.rangeMax.y = linkToRangeY;
            labLinkTo._rangeMin.y = -linkToRangeY; labLinkTo._rangeMax.y = linkToRangeY;
        }
        labLinkTo.ryRevType = 1;
        labLinkTo.ry = 0f;
        labLinkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(labLinkTo);

        labLinkTo = new Lab3D.LinkToProperty();
        labLinkTo.linkType = "LLT_Meet_LinkBy_CenterPoint";
        labLinkTo.linkNameSW = "LhuojuM";
        labLinkTo.position = gameObject.transform.position;
        labLinkTo.yRevType = Lab3D.RevType.HuaDong;
        if (linkToRangeY > 0f)
        {
            labLinkTo.rangeMin.y = -linkToRangeY; labLinkTo.rangeMax.y = linkToRangeY;
            labLinkTo._rangeMin.y = -linkToRangeY; labLinkTo._rangeMax.y = linkToRangeY;
        }
        labLinkTo.ryRevType = 1;
        labLinkTo.ry = 0f;
        labLinkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(labLinkTo);

        // The third link-to, of type PM, sits at the object origin with fixed revolution on every
        // axis and is not checked by trigger. UpdateTransFormForLink places PM links by the
        // origin, without the center offset.
        labLinkTo = new Lab3D.LinkToProperty();
        labLinkTo.linkType = "PM";
        labLinkTo.linkNameSW = "hunshuibo_To";
        labLinkTo.position = gameObject.transform.position;
        labLinkTo.xRevType = Lab3D.RevType.DingDian;
        labLinkTo.yRevType = Lab3D.RevType.DingDian;
        labLinkTo.zRevType = Lab3D.RevType.DingDian;
        labLinkTo.rangeMin = new Vector3(0f, 0f, 0f);
        labLinkTo.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(labLinkTo);

        Lab3D.AddTCBoxA(labObj, "LhuojuM");

        // intDates[0] holds the target tilt in degrees and starts upright. Update snaps to 0, -45,
        // -95 and 180.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;

        // Ten menu entries; only entry 2 starts enabled and the rest are hidden. Update's auto
        // control only recomputes entries that are not hidden, so hidden entries stay hidden.
        labObj.labMenu = new LabMenu();
        // The menu anchor scales with body width, for example 30 units on x and y at
        // initMeshScaleX 1.
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[0] = "测量";

        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = "发生器";

        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "摇晃";

        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[3] = "气体搅拌器";

        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "倒置";

        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[5] = "振荡";

        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[6] = "分液漏斗";

        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[7] = "设置沸石";

        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[8] = "疏水活栓";

        labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[9] = "重置";

        labObj.settingDialogName = "menu_chem_guantongshili_jiansuqi";

        Lab3D.labObjs.Add(labObj);
    }


    /// <summary>
    /// Runs after Awake, so labObj exists. It fills the geometry tables before CreatInitMesh and
    /// the first Update, because both read them.
    /// </summary>
    protected void Start()
    {
        psParticleSteam.Stop();

        labObj.labRongQi.HRCount = 10;

        labObj.labRongQi.degStep = 3f;

        // Rows of height (column 0) and radius (column 1) from the bottom up, scaled by the body.
        // The radius widens over the first nine rows, and the last row holds 0.0113 up to a height
        // of 0.1991.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScaleY;
        labObj.labRongQi.HRStep[0, 1] = 0.0031f * initMeshScaleX;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScaleY;
        labObj.labRongQi.HRStep[1, 1] = 0.0062f * initMeshScaleX;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScaleY;
        labObj.labRongQi.HRStep[2, 1] = 0.0075f * initMeshScaleX;
        labObj.labRongQi.HRStep[3, 0] = 0.005f * initMeshScaleY;
        labObj.labRongQi.HRStep[3, 1] = 0.0085f * initMeshScaleX;
        labObj.labRongQi.HRStep[4, 0] = 0.006f * initMeshScaleY;
        labObj.labRongQi.HRStep[4, 1] = 0.00935f * initMeshScaleX;
        labObj.labRongQi.HRStep[5, 0] = 0.007f * initMeshScaleY;
        labObj.labRongQi.HRStep[5, 1] = 0.01f * initMeshScaleX;
        labObj.labRongQi.HRStep[6, 0] = 0.008f * initMeshScaleY;
        labObj.labRongQi.HRStep[6, 1] = 0.0106f * initMeshScaleX;
        labObj.labRongQi.HRStep[7, 0] = 0.009f * initMeshScaleY;
        labObj.labRongQi.HRStep[7, 1] = 0.0111f * initMeshScaleX;
        labObj.labRongQi.HRStep[8, 0] = 0.01f * initMeshScaleY;
        labObj.labRongQi.HRStep[8, 1] = 0.0113f * initMeshScaleX;
        labObj.labRongQi.HRStep[9, 0] = 0.1991f * initMeshScaleY;
        labObj.labRongQi.HRStep[9, 1] = 0.0113f * initMeshScaleX;

        // Builds labRongQi.initMesh from the HR table. The layer cuts in Update start from that
        // mesh, so the table must be filled first.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Height-to-volume line used by GetHeight. It runs from height 0.001 at volume 0 to height
        // 0.198 at volume 98 × initmlScale, with heights scaled by the body.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98f* initmlScale;

        // Tilt table: column 0 is an angle in degrees and column 1 a volume scaled by initmlScale.
        // The angle falls from 90 to 30 as the volume rises from 0 to the full 98.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
      
        labObj.labRongQi.QDStep[1, 0] = 85f;
        labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 80f;
        labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0f;

        labObj.labRongQi.QDStep[3, 0] = 75f;
        labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 70f;
        labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0f;

        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0f;


        // Three rows pair -95.1, 0 and 95.1 degrees with offsets of ±0.0115 in body-width units,
        // and zero offset upright.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f; labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;     labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;  labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Relative point at the top rim. Half its height is also the pivot for the snap rotations
        // in Update.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);

        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;

        labObj.labRongQi.maxHeightQD = 0.25f* initMeshScaleY;

        labObj.labRongQi.SQXb2 = 0.2f;

        // Axis segment from height 0.002 to 0.1988 with radius 0.009, scaled by the body like the
        // other tables.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScaleY, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Capacity is the last volume in the HV table times 1e-6. For the F size, 98 × 1 gives
        // 9.8e-5.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

        LabRongQi.initGasDX(labObj.chemContainer);

        // Emitter offsets: bubbles start 0.001 above the base and sediment 0.01.
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);

        // Each particle system gets its emission and shape modules cached and is stopped until the
        // drawing code starts it.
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

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Restores the pose saved in Awake. Rotation is rebuilt from identity so the stored euler
        // angles are applied only once.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps to the limits set in Awake, then moves the link points to the clamped pose.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // One direct call draws the first frame's liquid and links before the engine's own Update
        // runs.
        Update();
    }

    /// <summary>
    /// Only colliders on the IgnoreRaycast layer are recorded as link-by candidates. The same
    /// object entering twice is added twice.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("IgnoreRaycast"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }
    /// <summary>
    /// Removes only the first matching entry, so one exit undoes one enter.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        int i;
        if (other.gameObject.layer == LayerMask.NameToLayer("IgnoreRaycast"))
        {
            for (i = 0; i < labObj.gmeLinkByColliders.Count; i++)
            {
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Runs after Update each frame, so it overrides any layer colors Update reset during a mesh
    /// rebuild. Blends are time-driven: t = (Time.time - startTimeZD) / lifeTimeZD, which
    /// Color.Lerp clamps to 0..1, so a 2 s shake is half done after 1 s.
    /// </summary>
    void LateUpdate()
    {
        // With CCl4 present, the tube shows separated layers, and both the water layer and the
        // CCl4 layer are tinted.
        if (labObj.chemContainer.GetYPIndex("CCl4") != -1)
        {
            if (labObj.chemContainer.GetYPIndex("C2H3ClO") != -1
                && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")] > 0f)
            {
                if (labObj.labRongQi.isZhenDang)
                {
                    isShaked = true;
                }

                // mat_H2O is lerped from its own current color each frame, so it closes in on the
                // target faster than t alone suggests. mat_CCl4 is lerped from the water color and
                // is no longer written once it equals its target exactly.
                if (isShaked)
                {
                    mat_H2O.color = Color.Lerp(mat_H2O.color, new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f), 
                       (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);

                    if (mat_CCl4.color != new Color(0.5686275f, 0f, 0.5686275f, 0.5882353f))
                    {
                        mat_CCl4.color = Color.Lerp(mat_H2O.color, new Color(0.5686275f, 0f, 0.5686275f, 0.5882353f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                    }
                }
                else if (isShaked2)
                {
                    // isShaked2 can only have been set on an earlier frame without CCl4. In that
                    // case the water keeps that run's endColor.
                    mat_H2O.color = endColor;
                }
            }
            else if (labObj.chemContainer.GetYPIndex("C13H10") != -1
                && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")] > 0f)
            {
                if (labObj.labRongQi.isZhenDang)
                {
                    isShaked = true;
                }

                if (isShaked)
                {
                    mat_H2O.color = Color.Lerp(mat_H2O.color, new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f),
                       (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);

                    if (mat_CCl4.color != new Color(1f, 0.41568628f, 0.13333334f, 0.5882353f))
                    {
                        mat_CCl4.color = Color.Lerp(mat_H2O.color, new Color(1f, 0.41568628f, 0.13333334f, 0.5882353f),
                           (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                    }
                }
                else if (isShaked2)
                {
                    mat_H2O.color = endColor;
                }
            }
        }
        else
        {
            // Without CCl4, only the water layer is tinted.
            if (labObj.chemContainer.GetYPIndex("C2H3ClO") != -1
                && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")] > 0f)
            {
                // The shake frame picks endColor. While no shake runs, startColor is moved to
                // endColor, so a later shake starts from where the last one stopped.
                if (labObj.labRongQi.isZhenDang)
                {
                    isShaked2 = true;

                    if (labObj.chemContainer.GetYPIndex("CCl4") == -1)
                    {
                        endColor = new Color(0.6509804f, 0.26666668f, 0f, 0.6313726f);
                    }
                    else if (labObj.chemContainer.GetYPIndex("C13H10") != -1
                        && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")] > 0f)
                    {
                        // 1/720 is a moles-per-volume threshold. Below it, the divisor
                        // 0.0013888889 (also 1/720) scales t so it reaches 1 exactly at the
                        // threshold; for example, a ratio of 0.0007 gives t of about 0.5. Above
                        // it, t is the mole sum over half the CCl4 moles plus the C2H3ClO moles.
                        if ((labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")] 
                            + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")]) / labObj.labRongQi.liquidV > 1f / 720f)
                        {
                            endColor = Color.Lerp(new Color(0.88235295f, 0.6666667f, 0.039215688f, 0.6117647f), new Color(0.6509804f, 0.26666668f, 0f, 0.6313726f),
                                                  (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")]
                                                   + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")])
                                                  / (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("CCl4")] / 2f
                                                     + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")]));
                        }
                        else
                        {
                            endColor = Color.Lerp(startColor, new Color(0.88235295f, 0.6666667f, 0.039215688f, 0.6117647f),
                                                 (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")]
                                                  + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")])
                                                  / labObj.labRongQi.liquidV / 0.0013888889f);
                        }
                    }
                    else if (labObj.chemContainer.GetYPIndex("C7H8O") != -1
                        && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")] > 0f)
                    {
                        if ((labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")]
                            + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")]) / labObj.labRongQi.liquidV > 1f / 720f)
                        {
                            endColor = Color.Lerp(new Color(0.9019608f, 0.7058824f, 0f, 0.54901963f),
                                                  new Color(0.6509804f, 0.26666668f, 0f, 0.6313726f),
                                                  (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")]
                                                   + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")])
                                                  / (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("CCl4")] / 2f
                                                     + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")]));
                        }
                        else
                        {
                            endColor = Color.Lerp(startColor, new Color(0.9019608f, 0.7058824f, 0f, 0.54901963f),
                               (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")]
                                + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")])
                               / labObj.labRongQi.liquidV / 0.0013888889f);
                        }
                    }
                }
                else
                {
                    startColor = endColor;
                }

                // While the shake latch holds, the water blends over the shake time. Otherwise its
                // color is set directly from concentration, and changColor stops Update from
                // overwriting it.
                if (isShaked2)
                {
                    mat_H2O.color = Color.Lerp(startColor, endColor, (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                }
                else if (labObj.chemContainer.GetYPIndex("C13H10") != -1
                    && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")] > 0f)
                {
                    // t here is (C13H10 + C2H3ClO moles) / liquidV × 720, so the start color
                    // reaches the target at the same 1/720 threshold.
                    startColor = Color.Lerp(new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f), new Color(0.88235295f, 0.6666667f, 0.039215688f, 0.6117647f),
                                      (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")]
                                       + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")])
                                      / labObj.labRongQi.liquidV / 0.0013888889f);
                    mat_H2O.color = startColor;
                    changColor = true;
                }
                else if (labObj.chemContainer.GetYPIndex("C7H8O") != -1
                    && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")] > 0f)
                {
                    // Here the start point is the current water color and the divisor is 0.5, so t
                    // = moles / liquidV × 2. Because it lerps from the color set on the previous
                    // frame, it compounds toward the target.
                    startColor = Color.Lerp(mat_H2O.color, new Color(0.9372549f, 0.78039217f, 0.21960784f, 0.4509804f),
                                      (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")]
                                       + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C2H3ClO")])
                                      / labObj.labRongQi.liquidV / 0.5f);
                    mat_H2O.color = startColor;
                    changColor = true;
                }
            }
            else if (labObj.chemContainer.GetYPIndex("C13H10") != -1
                && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")] > 0f)
            {
                // Same scheme keyed on C13H10. The shake picks endColor: a fixed color when
                // C13H16O has no index, otherwise a blend from startColor weighted by the C13H10
                // moles (plus C7H8O if present) over half the C13H16O moles plus the C13H10 moles.
                if (labObj.labRongQi.isZhenDang)
                {
                    isShaked2 = true;

                    if (labObj.chemContainer.GetYPIndex("C13H16O") == -1)
                    {
                        endColor = new Color(0.83137256f, 0.7058824f, 0.047058824f, 0.54901963f);
                    }
                    else if (labObj.chemContainer.GetYPIndex("C7H8O") != -1
                        && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")] > 0f)
                    {
                        endColor = Color.Lerp(startColor, new Color(0.83137256f, 0.7058824f, 0.047058824f, 0.54901963f),
                            (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")]
                             + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")])
                            / (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H16O")] / 2f
                            + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")]));
                    }
                    else
                    {
                        endColor = Color.Lerp(startColor, new Color(0.83137256f, 0.7058824f, 0.047058824f, 0.54901963f),
                            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")]
                            / (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H16O")] / 2f
                            + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")]));
                    }
                }
                else
                {
                    startColor = endColor;
                }

                if (isShaked2)
                {
                    mat_H2O.color = Color.Lerp(startColor, endColor, (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                }
                else if (labObj.chemContainer.GetYPIndex("C7H8O") != -1
                    && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")] > 0f)
                {
                    // Starts from the current water color with t = (C7H8O + C13H10 moles) /
                    // liquidV × 2, compounding each frame toward the target.
                    startColor = Color.Lerp(mat_H2O.color, new Color(0.7529412f, 0.7921569f, 0.6666667f, 0.21568628f),
                      (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C7H8O")]
                       + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")])
                      / labObj.labRongQi.liquidV / 0.5f);

                    mat_H2O.color = startColor;
                    changColor = true;
                }
                else
                {
                    // With no shake and no C7H8O, the water follows C13H10 concentration: t =
                    // moles / liquidV / 0.25, so 0.1 moles per unit volume gives t = 0.4.
                    // startColor tracks it for a later shake.
                    mat_H2O.color = Color.Lerp(new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f), new Color(0.7607843f, 0.41960785f, 0.11372549f, 0.4509804f),
                      labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")]
                      / labObj.labRongQi.liquidV / 0.25f);
                    startColor = mat_H2O.color;
                }
            }
        }

        // Particle systems are corrected last, after all tinting, with mode 0 for both bubble
        // systems and modes 1 and 2 for the two sediment systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
    /// <summary>
    /// Main per-frame pass, also called once from Start. Order matters: volumes and seal state
    /// first, then menu and tilt snap, then drawing, layers, physics and shake. Links and limits
    /// come last, refreshed both before and after the limit clamp so the link points match the
    /// final pose.
    /// </summary>
    protected void Update()
    {
        int i;
        LabObject labObj2;
        Vector3 vec1, vec2, postionShake;

        // Reads layer volumes from yp_tiji. v_H2O adds v_CCl4 so it marks the cumulative boundary
        // at the top of the water layer.
        indexCCl4 = labObj.chemContainer.GetYPIndex("CCl4");
        if (indexCCl4 != -1)
        {
            v_CCl4 = labObj.chemContainer.yp_tiji[indexCCl4];
        }

        indexH2O = labObj.chemContainer.GetYPIndex("H2O");
        if (indexH2O != -1)
        {
            v_H2O = labObj.chemContainer.yp_tiji[indexH2O] + v_CCl4;
        }

        indexC7H8 = labObj.chemContainer.GetYPIndex("C7H8");
        if (indexC7H8 != -1)
        {
            v_C7H8 = labObj.chemContainer.yp_tiji[indexC7H8];
        }

        // A running shake sets the reaction speed factor to 1; nothing in this class lowers it
        // again.
        if (labObj.labRongQi.isZhenDang)
        {
            labObj.chemContainer.fanYingSpeed = 1f;
        }

        // Sealing is worked out afresh each frame. Only the first linked-by object whose name
        // starts with Stopper is checked. It seals only if it has links of its own and sits within
        // 1 mm of the mouth, and the loop stops at that stopper whatever the distance.
        labObj.chemContainer.isMiFeng = false;
        for (i = 0; i < labObj.linkedBys.Count; i++)
        {
            labObj2 = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (labObj2.name.StartsWith("Stopper") && labObj2.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, labObj2.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
        }

        // The first link-to entry is disabled at any tilt other than upright or inverted. The
        // link-enable block further down keeps it off while tilted.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Auto control resets each visible entry to an enabled state and then sets it to 0 on any
        // blocking condition, so one match is enough to turn an entry off.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entry 0 stays usable only when unsealed, not in the talmeRel or isDaoZhi state, not
            // linked by anything, and either not linked to anything or linked to exactly one Fix
            // link.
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

                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }

                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Fix")
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            // Entry 5 starts at state 2 and is set to 0 when upright or when linked to more than
            // one object.
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[5] = 2;

                if (labObj.intDates[0] == 0)
                {
                    labObj.labMenu.iMenuState[5] = 0;
                }

                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[5] = 0;
                }

                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "Fix")
                {
                    labObj.labMenu.iMenuState[5] = 0;
                }
            }

            // Entry 6 starts at state 2 and is set to 0 at the -45 tilt or with more than one
            // link-to.
            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[6] = 2;

                if (labObj.intDates[0] == -45)
                {
                    labObj.labMenu.iMenuState[6] = 0;
                }

                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[6] = 0;
                }

                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "Fix")
                {
                    labObj.labMenu.iMenuState[6] = 0;
                }
            }

            // Entry 1 is enabled only in the isDaoZhi or talmeRel state.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }

            // Entry 2 follows the same link-to rule as entry 0 but ignores sealing, tilt and
            // link-bys.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;

                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }

                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Fix")
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
        }

        // In the talmeRel state, the tilt is recorded as 180 without forcing a rotation.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // Outside a shake, the tube snaps to intDates[0] when that is one of the four listed
            // angles and forceDeg is more than 1 degree away from it. Any other value of
            // intDates[0] never triggers a snap.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f)
                || (labObj.intDates[0] == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];

                // The pivot is the point halfway up the talmeRel height on the tube axis, in world
                // space. Rotating about it by minus the current z angle first moves the position
                // to where an upright tube would be, so resetting to identity keeps the pivot in
                // place. The last rotation then tilts by the target, for example -45 degrees about
                // world z.
                vec1 = new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
                vec2 = gameObject.transform.TransformPoint(vec1);

                labObj.gmeObj.transform.RotateAround(vec2, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(vec2, Vector3.forward, (float)labObj.intDates[0]);
            }
        }

        // At -95 degrees with nothing linked by, the liquid is emptied on every such frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // DrawAll receives the hidden original liquid mesh, the gas mesh and the solid meshes by
        // reference.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        // The layer meshes are recut only when the volume moves by more than 0.01 or the tilt
        // changes. Each cut takes the negated tilt as its angle.
        if (Mathf.Abs(liquidV - labObj.labRongQi.liquidV) > 0.01f || forceDeg != labObj.labRongQi.forceDeg)
        {
            // Layer 1 is the initial mesh cut at the CCl4 height. Its color is reset here, and
            // LateUpdate may retint it later in the same frame.
            if (v_CCl4 > 0f)
            {
                LabMesh.CreatCutMesh(1, -labObj.labRongQi.forceDeg, new Vector3(0f, GetHeight(v_CCl4), 0f), labObj.labRongQi.initMesh, meshFengCeng1.mesh);
                mat_CCl4.color = new Color(0.69803923f, 0.8f, 0.79607844f, 0.2f);
            }

            // Layer 2 is cut at the water top, then cut again with the opposite side flag at the
            // CCl4 top, leaving the band between them. GetHeight turns each cumulative volume into
            // a height.
            if (v_H2O > 0f)
            {
                LabMesh.CreatCutMesh(1, -labObj.labRongQi.forceDeg, new Vector3(0f, GetHeight(v_H2O), 0f), labObj.labRongQi.initMesh, meshFengCeng2.mesh);
                LabMesh.CreatCutMesh(-1, -labObj.labRongQi.forceDeg, new Vector3(0f, GetHeight(v_CCl4), 0f), meshFengCeng2.mesh, meshFengCeng2.mesh);

                // Until LateUpdate takes over, the water layer copies the original liquid color,
                // tinted by C13H10 concentration with the same 0.25 scale that LateUpdate uses.
                if (!changColor)
                {
                    mat_H2O.color = mat_Liquid.color;
                    startColor = mat_H2O.color;

                    if (labObj.chemContainer.GetYPIndex("C13H10") != -1
                        && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")] > 0f)
                    {
                        mat_H2O.color = Color.Lerp(new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f), new Color(0.7607843f, 0.41960785f, 0.11372549f, 0.4509804f),
                            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C13H10")] / labObj.labRongQi.liquidV / 0.25f);
                        startColor = mat_H2O.color;
                    }
                }
            }

            // Layer 3 runs from the water top, or from the CCl4 top when there is no water, up to
            // the full liquid height.
            if (v_C7H8 > 0f)
            {
                LabMesh.CreatCutMesh(1, -labObj.labRongQi.forceDeg, new Vector3(0f, GetHeight(labObj.labRongQi.liquidV), 0f), labObj.labRongQi.initMesh, meshFengCeng3.mesh);

                if (v_H2O > 0f)
                {
                    LabMesh.CreatCutMesh(-1, -labObj.labRongQi.forceDeg, new Vector3(0f, GetHeight(v_H2O), 0f), meshFengCeng3.mesh, meshFengCeng3.mesh);
                }
                else
                {
                    LabMesh.CreatCutMesh(-1, -labObj.labRongQi.forceDeg, new Vector3(0f, GetHeight(v_CCl4), 0f), meshFengCeng3.mesh, meshFengCeng3.mesh);
                }
            }

            // Stores what was drawn so later frames can skip the recut.
            liquidV = labObj.labRongQi.liquidV;
            forceDeg = labObj.labRongQi.forceDeg;
        }

        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // Steam is stopped while sealed.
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

        // While the tube is dragged on the Desktop layer, gravity is off and the body is
        // non-kinematic. Otherwise the saved flags are restored, the body is woken, and x and z
        // velocity are zeroed, keeping only y.
        if (gameObject.layer == LayerMask.NameToLayer("Desktop") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // The body casts shadows when shadows are forced on or when it is on the Desktop layer.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("Desktop"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // A shake request only starts when nothing is linked by and the tube is either free or
        // held by one Fix link. Otherwise the request is cancelled in the same frame.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "Fix")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;

                // The pivot is raised by the size digits times 0.0075. For example, 03ml gives 3 ×
                // 0.0075 = 0.0225 above the origin, so the tube swings about a point above it.
                postionShake = gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
                gmeShake = Instantiate(Resources.Load("ShakeCenter"), postionShake, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;

                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }

        // While shaking, the tube is parented to the pivot, the pivot angle is stepped, the tube's
        // local rotation is zeroed, and the tube is unparented. This leaves the tube at the
        // pivot's swing angle in world space.
        if (isShaking)
        {
            // After lifeTimeZD, the saved pose is restored and the pivot destroyed. The tube is
            // unparented every frame, so destroying the pivot does not take the tube with it.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                gameObject.transform.parent = gmeShake.transform;

                // currentRadZD moves by speedZD × deltaTime each frame, toward maxRadZD while
                // boolZD is true and toward minRadZD otherwise, turning round at each end. A value
                // over 180 is first mirrored to its negative.
                if (labObj.labRongQi.boolZD)
                {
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

                gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                gameObject.transform.parent = null;
            }
        }

        // Links are off during talmeRel, a shake or the -45 tilt, except Fix link-tos. Otherwise
        // they all turn back on, with the first link-to still off when tilted away from 0 and 180.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates[0] == -45)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }

            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "Fix")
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
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Link points are refreshed before Lab3D.UpdateLinkTos reads them, and again after
        // FixPosition may move the object, so the next frame starts with matching positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
        
    /// <summary>
    /// Keeps both link-by entries on the tube mouth. It needs at least the two entries Awake adds.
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
    /// The center-point entries follow the LhuojuM child and the PM entry follows the object
    /// origin. Index 3 is also written, so the list must hold at least four entries by the time
    /// this runs.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }

    /// <summary>
    /// Moves the tube onto the objects it is linked to, except while it is being dragged on the
    /// Desktop layer.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("Desktop") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo labLinkedTo in labObj.linkedTos)
        {
            // A non-Fix link makes the body kinematic and places it at the anchor plus the stored
            // relative position. For non-PM links, the world offset of the LhuojuM child is
            // subtracted so that child, not the origin, meets the anchor.
            if (labLinkedTo.linkType != "Fix")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                if (labLinkedTo.linkType == "PM")
                {
                    labObj.gmeObj.transform.position = labLinkedTo.linkByProperty.position + labLinkedTo.relativePosition;
                }
                else
                {
                    labObj.gmeObj.transform.position = labLinkedTo.linkByProperty.position + labLinkedTo.relativePosition
                        - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Desktop") || labObj.linkedTos.Count == 1)
            {
                // A Fix link only aligns z with the linked object, and only on the Desktop layer
                // or when it is the sole link. A guid that no longer resolves is skipped.
                if (Lab3D.FindLabObjectByGuid(labLinkedTo.guid) != null)
                {
                    GameObject linkByGmeObj = Lab3D.FindLabObjectByGuid(labLinkedTo.guid).gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                        labObj.gmeObj.transform.position.y,
                        linkByGmeObj.transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Converts a volume to a fill height by linear interpolation over HVStep. Volumes at or above
    /// the last volume return the top height, and volumes below the first match no row and return
    /// 0. With the F table (0.001 at 0, 0.198 at 98, body scale 1), a volume of 49 gives 0.001 +
    /// 0.5 × 0.197 = 0.0995.
    /// </summary>
    float GetHeight(float liquidV)
    {
        float height = 0;

        int i = 0;
        // The outer loop runs once; both paths leave it by break.
        while (true)
        {
            if (liquidV >= labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1])
            {
                height = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 0];
                break;
            }

            i = 0;
            while (i < labObj.labRongQi.HVCount - 1)
            {
                if ((liquidV >= labObj.labRongQi.HVStep[i, 1]) && (liquidV < labObj.labRongQi.HVStep[i + 1, 1]))
                {
                    // 1 - (upper volume - v) / (upper volume - lower volume) is the fraction of
                    // the way from the lower row to the upper row, applied to the height
                    // difference.
                    height = labObj.labRongQi.HVStep[i, 0] + (1f - (labObj.labRongQi.HVStep[i + 1, 1] - liquidV) / (labObj.labRongQi.HVStep[i + 1, 1] - labObj.labRongQi.HVStep[i, 1])) * (labObj.labRongQi.HVStep[i + 1, 0] - labObj.labRongQi.HVStep[i, 0]);
                    break;
                }

                i++;
            }

            break;
        }

        return height;
    }
}
