/*
 * Drives a lab container object (its own log messages call it a beaker) in a Lab3D chemistry
 * scene. Awake picks a size from the GameObject's name prefix and renames the object. It then
 * builds a LabObjectChem with movement limits, link properties and a seven-entry menu, and
 * registers it in Lab3D.labObjs. Start finds the companion layer object gmeFenCengShape among the
 * registered objects and fills the labRongQi geometry, pouring and volume tables. Each Update
 * syncs menu states, liquid meshes, a two-layer liquid split shared with the companion's
 * container, a timed shake, mass and physics flags, then runs the link update and clamping
 * sequence; LateUpdate adjusts the four particle systems after all Updates.
 */
using DG.Tweening;
using UnityEngine;

public partial class ShaoBei_125_S : MonoBehaviour
{
    /// <summary>
    /// The GameObject this script sits on. Awake renames it, and labObj.gmeObj points to the same
    /// object.
    /// </summary>
    private GameObject gmeObjMain;
    private GameObject gmeBody;
    private GameObject gmeScreen2DCenter;
    /// <summary>
    /// Only read in Update: while it is non-null it is moved to the screen point of gmePointText,
    /// and it is destroyed while the object is held or pouring.
    /// </summary>
    private GameObject gmeTextNoraml;

    GameObject gmePointText;  //显示文字的物体位置
    /// <summary>
    /// Both scales are ratios of the Body child's x scale. For a Body scale of 0.513,
    /// initOtherScale is 1 and initMeshScale is 0.513 / 0.3 = 1.71. Start multiplies most geometry
    /// tables by one of them.
    /// </summary>
    private float initMeshScale;
    private float initOtherScale;

    GameObject gmeTalmeRelPoint;
    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Awake fills all ten slots from children named SolidKeLi0 to SolidKeLi9. Update passes the
    /// array by ref to DrawAll.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Start calls Stop on this with no null check, so it has to be assigned on the component
    /// before Start runs.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;

    GameObject gmePSChenDianTypeB;
    LabObjectChem labObj;

    /// <summary>
    /// Set in Awake to "10", "150", "200", "250" or "125" from the name prefix, and left null if no
    /// prefix matches. Start parses it as a float, and the shake code parses its first two
    /// characters.
    /// </summary>
    string mlType;
    /// <summary>
    /// Inset applied to the desktop bounds in x and z, so the object's position limit stays this
    /// far inside the desk edges.
    /// </summary>
    float halfR;

    /// <summary>
    /// Update reads activeSelf and labFenCengShape every frame without checks. Start must therefore
    /// find this object in Lab3D.labObjs for Update to work.
    /// </summary>
    public GameObject gmeFenCengShape;
    LabObjectChem labFenCengShape;

    /// <summary>
    /// CCl4 volume last copied into the layer container. Update compares it with the main
    /// container's CCl4 volume and adds only the difference.
    /// </summary>
    float vFenCeng;

    MeshFilter mesh;
    MeshFilter meshFenCeng;
    Material liquidMaterial;
    GameObject gmeFenCengLiquid;
    Material fenCengMaterial;
    /// <summary>
    /// Forces the resting-layer path in Update to resync once even if no volume changed. It is set
    /// while pouring, on a liquid volume change and when a shake ends.
    /// </summary>
    bool needReDrew = false;

    int index_CCl4 = -1;
    int index_H2O = -1;

    int index_KMnO4 = -1;

    /// <summary>
    /// Looked up in the layer object's own container, so it can differ from index_KMnO4 for the
    /// same species.
    /// </summary>
    int index_KMnO4_FC = -1;

    /// <summary>
    /// Main container liquid volume seen on the last frame the change check fired; Update compares
    /// it to detect any change.
    /// </summary>
    float lastLiquidV = 0f;

    GameObject gmeShake;

    /// <summary>
    /// Time.time when the current shake began; a shake ends once lifeTimeZD seconds have passed.
    /// </summary>
    float startTimeZD = 0f;

    bool isShaking = false;
    /// <summary>
    /// Captured when a shake starts; the end of the shake restores the position from
    /// backupPosition.
    /// </summary>
    Vector3 backupPosition;
    Vector3 backupeulerAngles;
    /// <summary>
    /// Set at the end of the first shake that finds both H2O and CCl4 present. While it is set, the
    /// I2 and Br2 scaling during a shake and the zeroing at its end are skipped.
    /// </summary>
    bool hasShak = false;

    /// <summary>
    /// Last collider named "reactent" found near the pour point. The position-follow logic moves
    /// this object relative to it.
    /// </summary>
    GameObject boLiBangYL = null;

    /// <summary>
    /// True whenever the pour-follow conditions fail. The first qualifying frame afterwards starts
    /// a 0.5 s tween instead of snapping.
    /// </summary>
    bool needMove = false;

    /// <summary>
    /// Builds and registers the LabObjectChem. Start, both this one and the one on the layer
    /// object, searches Lab3D.labObjs, so registration here must happen before any Start runs.
    /// </summary>
    void Awake()
    {
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");
        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Screen2DCenter");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_Particle_QiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_Particle_QiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_Particle_ChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_Particle_ChenDianTypeB");
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PointText");

        // The prefix decides mlType, then the object is renamed with Lab3D.ObjNameNO and the
        // counter is post-incremented. Example: with the counter at 4, "Shaobei_150..." becomes
        // "Shaobei_150_4" and the counter becomes 5. A "Shaobei_125_R" prefix maps to type "10".
        if (gmeObjMain.name.StartsWith("Shaobei_125_R"))
        {
            mlType = "10";
            gmeObjMain.name = "Shaobei_10_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("Shaobei_150"))
        {
            mlType = "150";
            gmeObjMain.name = "Shaobei_150_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("Shaobei_200"))
        {
            mlType = "200";
            gmeObjMain.name = "Shaobei_200_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("Shaobei_250"))
        {
            mlType = "250";
            gmeObjMain.name = "Shaobei_250_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("Shaobei_125_S"))
        {
            mlType = "125";
            gmeObjMain.name = "Shaobei_125_" + Lab3D.ObjNameNO++;
        }

        // Both scale factors are taken from the Body child as it stands in the prefab, before any
        // table in Start is built from them.
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Liquid");
        mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
        liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Gas");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Solid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidFenMo");
        // Children are matched by name prefix, so SolidKeLi1 is looked up with the prefix
        // "SolidKeLi1".
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidKeLi" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // Uses ObjNameNO - 1 so the displayed number matches the one just put into the name. If no
        // prefix matched, the counter was not incremented and the previous number is reused.
        labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so code holding only the chemistry container can reach its owning lab
        // object.
        labObj.chemContainer.labObj = labObj;

        // Sets the prefab path and halfR per type. The default branch leaves halfR at 0 and
        // prefabName unset.
        switch (mlType)
        {
            case "10":
                labObj.prefabName = "Prefabs/Experiment/Shaobei_10";
                labObj.type = "实体";
                halfR = 0.025f;
                break;
            case "150":
                labObj.prefabName = "Prefabs/Experiment/Shaobei_150";
                labObj.type = "实体";
                halfR = 0.03f;
                break;
            case "200":
                labObj.prefabName = "Prefabs/Experiment/Shaobei_200";
                labObj.type = "实体";
                halfR = 0.0325f;
                break;
            case "250":
                labObj.prefabName = "Prefabs/Experiment/Shaobei_250";
                labObj.type = "实体";
                halfR = 0.035f;
                break;
            case "125":
                labObj.prefabName = "Prefabs/Experiment/Shaobei_125";
                labObj.type = "实体";
                halfR = 0.0425f;
                break;
            default:
                Debug.LogError("ShaoBei_125_S: unknown beaker type");
                break;
        }

        // Snapshot of the spawn transform; Start writes these values back to the transform before
        // its first clamp.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Copies the Rigidbody settings into labObj. Without a Rigidbody, the object is treated as
        // not physical with mass 1.
        Rigidbody rigbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigbody != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigbody.useGravity;
            labObj.isKinematic = rigbody.isKinematic;
            labObj.mass = rigbody.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        // Position is limited to the desktop box, inset by halfR on x and z only. Euler x and y
        // use fixed limits with zero minimums, and z is free. Velocity x and z use fixed limits,
        // while y is limited to the interval -10 to 0.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);
        labObj.limitMaxVelocity = new Vector3(0f, 0f, 0f);

        Lab3D.LinkByProperty lbpThis;
        // Only types "10" and "200" get a LinkByProperty: up to 2 links within 0.03 in y for "10",
        // and 1 link within 0.15 for "200". UpdateLinkByPropertys writes to index 0 for exactly
        // these two types.
        if (mlType == "10")
        {
            lbpThis = new Lab3D.LinkByProperty();
            lbpThis.linkNameSW = "empty";
            lbpThis.maxLinkCount = 2;
            lbpThis.linkType = "xz";
            lbpThis.rangeMin.x = -0.04f;
            lbpThis.rangeMax.x = 0.04f;
            lbpThis.rangeMin.y = 0.0f;
            lbpThis.rangeMax.y = 0.03f;
            lbpThis.rangeMin.z = -0.04f;
            lbpThis.rangeMax.z = 0.04f;
            labObj.linkByPropertys.Add(lbpThis);
        }
        if (mlType == "200")
        {
            lbpThis = new Lab3D.LinkByProperty();
            lbpThis.linkNameSW = "empty";
            lbpThis.maxLinkCount = 1;
            lbpThis.linkType = "xz";
            lbpThis.rangeMin.x = -0.04f;
            lbpThis.rangeMax.x = 0.04f;
            lbpThis.rangeMin.y = 0.0f;
            lbpThis.rangeMax.y = 0.15f;
            lbpThis.rangeMin.z = -0.04f;
            lbpThis.rangeMax.z = 0.04f;
            labObj.linkByPropertys.Add(lbpThis);
        }

        // Six LinkToProperty entries follow, with link types xz, y, z, a, b and ay, all anchored
        // on Body at the origin. UpdateLinkToPropertys overwrites each position with the world
        // position every frame.
        Lab3D.LinkToProperty ltpThis = new Lab3D.LinkToProperty();
        ltpThis.linkType = "xz";
        ltpThis.linkNameSW = "Body";
        ltpThis.position = new Vector3(0f, 0f, 0f);
        ltpThis.xRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.x = 0.0f;
        ltpThis.yRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.y = 0.0f;
        ltpThis.zRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.z = 0.0f;
        labObj.linkToPropertys.Add(ltpThis);

        ltpThis = new Lab3D.LinkToProperty();
        ltpThis.linkType = "y";
        ltpThis.linkNameSW = "Body";
        ltpThis.position = new Vector3(0f, 0f, 0f);
        ltpThis.yRevType = Lab3D.RevType.DingDian;
        ltpThis.ryRevType = 1;
        ltpThis.rangeMin.y = 0.0f;
        // Type "10" gets an ry of 0.02; every other type gets 0.01.
        if (mlType == "10")
        {
            ltpThis.ry = 0.02f;
        }
        else
        {
            ltpThis.ry = 0.01f;
        }
        labObj.linkToPropertys.Add(ltpThis);

        ltpThis = new Lab3D.LinkToProperty();
        ltpThis.linkType = "z";
        ltpThis.linkNameSW = "Body";
        ltpThis.position = new Vector3(0f, 0f, 0f);
        ltpThis.yRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.y = 0.0f;
        labObj.linkToPropertys.Add(ltpThis);

        ltpThis = new Lab3D.LinkToProperty();
        ltpThis.linkType = "a";
        ltpThis.linkNameSW = "Body";
        ltpThis.position = new Vector3(0f, 0f, 0f);
        ltpThis.xRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.x = 0.0f;
        ltpThis.yRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.y = 0.0f;
        ltpThis.zRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.z = 0.0f;
        labObj.linkToPropertys.Add(ltpThis);

        ltpThis = new Lab3D.LinkToProperty();
        ltpThis.linkType = "b";
        ltpThis.linkNameSW = "Body";
        ltpThis.position = new Vector3(0f, 0f, 0f);
        ltpThis.xRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.x = 0.0f;
        ltpThis.yRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.y = 0.0f;
        ltpThis.zRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.z = 0.0f;
        labObj.linkToPropertys.Add(ltpThis);

        ltpThis = new Lab3D.LinkToProperty();
        ltpThis.linkType = "ay";
        ltpThis.linkNameSW = "Body";
        ltpThis.position = new Vector3(0f, 0f, 0f);
        ltpThis.yRevType = Lab3D.RevType.DingDian;
        ltpThis.rangeMin.y = 0.0f;
        labObj.linkToPropertys.Add(ltpThis);

        Lab3D.AddTCBoxA(labObj, "Body");

        labObj.isMenuEnable = true;

        // Menu offset scales with initMeshScale. Entries 0 to 2 start as MENU_STATE_ENABLE and
        // entries 3 to 6 as state 2. Update only manages entries 0 and 1.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = "加液";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "倾倒";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "使用";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "收集";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "摇晃";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "搅动";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "使用2";
        labObj.labMenu.iMenuState[6] = 2;

        labObj.settingDialogName = "SettingDialog_KPHBD";

        // Seeds the link positions from the spawn transform before the object becomes visible to
        // others through Lab3D.labObjs.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Registered last, so other objects searching the list only ever see a fully configured
        // labObj.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Finds the layer object's LabObjectChem by matching its gmeObj, then caches its Liquid child,
    /// material and MeshFilter. Update depends on these four references.
    /// </summary>
    void Start()
    {
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.gmeObj == gmeFenCengShape)
            {
                labFenCengShape = labObject as LabObjectChem;
                gmeFenCengLiquid = Lab3D.GetChildGameObjectStartsWith(gmeFenCengShape, "Liquid");
                fenCengMaterial = gmeFenCengLiquid.GetComponent<MeshRenderer>().material;
                meshFenCeng = Lab3D.GetChildGameObjectStartsWith(gmeFenCengShape, "Liquid").GetComponent<MeshFilter>();
            }
        }

        psParticleSteam.Stop();

        // Nine pairs, both columns scaled by initMeshScale, with column 0 rising from 0.002 to
        // 0.0688. CreatInitMeshShaoBei reads this table on the next call, so it must be filled
        // first.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0159f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0195f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0213f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0229f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.008f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0236f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.024f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.056f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0249f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.064f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.026f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0688f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0267f * initMeshScale;

        labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);
        // Local point on the container. Update transforms it to world space to search for a
        // "reactent" collider.
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);

        //固体颗粒
        labObj.labRongQi.QDSolidCount = 3;
        // Three symmetric rows: at -90 the value is +0.04, at 0 it is 0, and at 90 it is -0.04,
        // all times initOtherScale.
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        //倾倒参数
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        // Example: with initOtherScale at 1, the pour height limit is 0.1172 + 0.05 = 0.1672. The
        // fixed 0.05 is not scaled.
        labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        //容器中反应液的总体积
        switch (mlType)
        {
            // Column 0 rises with column 1. Only row 0 here is scaled by initMeshScale, and rows 1
            // to 6 are used as written. The last row's column 1 becomes the container capacity
            // below: 650 for type "125".
            case "125":
                labObj.labRongQi.HVCount = 7;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
                labObj.labRongQi.HVStep[0, 1] = 0f;
                labObj.labRongQi.HVStep[1, 0] = 0.0262f;
                labObj.labRongQi.HVStep[1, 1] = 100f;
                labObj.labRongQi.HVStep[2, 0] = 0.04419f;
                labObj.labRongQi.HVStep[2, 1] = 200f;
                labObj.labRongQi.HVStep[3, 0] = 0.0622f;
                labObj.labRongQi.HVStep[3, 1] = 300f;
                labObj.labRongQi.HVStep[4, 0] = 0.0802f;
                labObj.labRongQi.HVStep[4, 1] = 400f;
                labObj.labRongQi.HVStep[5, 0] = 0.0982f;
                labObj.labRongQi.HVStep[5, 1] = 500f;
                labObj.labRongQi.HVStep[6, 0] = 0.1172f;
                labObj.labRongQi.HVStep[6, 1] = 650f;
                break;
            case "250":
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
                labObj.labRongQi.HVStep[0, 1] = 0f;
                labObj.labRongQi.HVStep[1, 0] = 0.0216f;
                labObj.labRongQi.HVStep[1, 1] = 50f;
                labObj.labRongQi.HVStep[2, 0] = 0.0789f;
                labObj.labRongQi.HVStep[2, 1] = 250f;
                // Same expression as 0.1172 * initOtherScale, written out from the Body scale.
                labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                labObj.labRongQi.HVStep[3, 1] = 310f;
                break;
            case "200":
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
                labObj.labRongQi.HVStep[0, 1] = 0f;
                labObj.labRongQi.HVStep[1, 0] = 0.01937f;
                labObj.labRongQi.HVStep[1, 1] = 40f;
                labObj.labRongQi.HVStep[2, 0] = 0.0724f;
                labObj.labRongQi.HVStep[2, 1] = 200f;
                labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                labObj.labRongQi.HVStep[3, 1] = 250f;
                break;
            case "150":
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
                labObj.labRongQi.HVStep[0, 1] = 0f;
                labObj.labRongQi.HVStep[1, 0] = 0.01882f;
                labObj.labRongQi.HVStep[1, 1] = 30f;
                labObj.labRongQi.HVStep[2, 0] = 0.06692f;
                labObj.labRongQi.HVStep[2, 1] = 150f;
                labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                labObj.labRongQi.HVStep[3, 1] = 185f;
                break;
            case "10":
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
                labObj.labRongQi.HVStep[0, 1] = 0f;
                labObj.labRongQi.HVStep[1, 0] = 0.01475f;
                labObj.labRongQi.HVStep[1, 1] = 20f;
                labObj.labRongQi.HVStep[2, 0] = 0.05693f;
                labObj.labRongQi.HVStep[2, 1] = 100f;
                labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                labObj.labRongQi.HVStep[3, 1] = 125f;
                break;
            default:
                Debug.LogError("ShaoBei_125_S: unknown beaker volume");
                break;
        }

        // Eight rows with angles falling from 90 to 15. Column 1 is a base value times mlType /
        // 500, and column 2 is always 0. Example for "250": row 1 is 20 * 250 / 500 = 10, and row
        // 7 is 650 * 250 / 500 = 325.
        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 70f;
        labObj.labRongQi.QDStep[1, 1] = 20f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 60f;
        labObj.labRongQi.QDStep[2, 1] = 100f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 50f;
        labObj.labRongQi.QDStep[3, 1] = 250f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 40f;
        labObj.labRongQi.QDStep[4, 1] = 350f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[4, 2] = 0f;
        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 400f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[5, 2] = 0f;
        labObj.labRongQi.QDStep[6, 0] = 20f;
        labObj.labRongQi.QDStep[6, 1] = 500f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[6, 2] = 0f;
        labObj.labRongQi.QDStep[7, 0] = 15f;
        labObj.labRongQi.QDStep[7, 1] = 650f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[7, 2] = 0f;

        // Capacity is the last HVStep volume times 1e-6; for type "10" that is 125 * 1e-6 =
        // 1.25e-4. initGasDX runs after this line, once fMaxV is set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        //气泡设置
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // Each of the four particle systems is handed to labRongQi with its emission and shape
        // modules and then stopped. LateUpdate and the Draw methods in Update drive them
        // afterwards.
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

        // Restores the Awake snapshot: rotation is reset to identity, then rotated by the saved
        // Euler angles, before clamping to the limits.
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
        // Calls Update directly so meshes, menu and links are already in their drawn state before
        // the engine's first Update call.
        Update();
    }

    /// <summary>
    /// Runs after every Update has moved the object, adjusting each particle system with its own
    /// local position. It passes mode 0 for both QiPao systems, 1 for ChenDianTypeA and 2 for
    /// ChenDianTypeB.
    /// </summary>
    void LateUpdate()
    {
        //气泡
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    void Update()
    {
        // Pins the layer object to the container's local origin with no rotation, so the two
        // liquid meshes stay overlaid.
        if (gmeFenCengShape.activeSelf)
        {
            gmeFenCengShape.transform.localPosition = Vector3.zero;
            gmeFenCengShape.transform.localEulerAngles = Vector3.zero;
        }

        // Only in "ShaoBeiScene": while a DOTween runs on the transform, the object is put on the
        // Ignore Raycast layer. If ShowLine.UseObj is this object, ShowLine.IsResUse is set as
        // well.
        if (Lab3D.currentSceneName == "ShaoBeiScene")
        {
            if (DOTween.IsTweening(transform))
            {
                gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                if (ShowLine.UseObj == gameObject)
                {
                    ShowLine.IsResUse = true;
                }
            }

            // While pouring with liquid inside, hovered and with the mouse idle, a 0.01 radius
            // sphere around the world pour point is searched. If several colliders are named
            // "reactent", the last one in the array wins. boLiBangYL keeps its earlier value when
            // none is found this frame.
            if (labObj.labRongQi.isTalmeRel
                && labObj.chemContainer.all_yeti_tiji > 0f
                && gameObject.layer == LayerMask.NameToLayer("HandHover")
                && Lab3D.mouseState == MouseState.None)
            {
                Vector3 v1 = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
                Collider[] coll = Physics.OverlapSphere(v1, 0.01f);
                for (int i = 0; i < coll.Length; i++)
                {
                    if (coll[i].gameObject.name == "reactent")
                    {
                        boLiBangYL = coll[i].gameObject;
                    }
                }
                if (boLiBangYL != null)
                {
                    if (!DOTween.IsTweening(transform) && needMove)
                    {
                        // The target is rod position + offset - v1 + current position, which
                        // shifts the object so its pour point lands at the rod plus the offset.
                        // needMove then turns false, so every later frame, including frames during
                        // the tween, takes the direct-set branch.
                        transform.DOMove(boLiBangYL.transform.position + new Vector3(-0.003f, 0.1f, 0f) - v1 + transform.position, 0.5f, false);
                        needMove = false;
                    }
                    else
                    {
                        // Direct placement uses an x offset of -0.004, 1 mm different from the
                        // -0.003 used by the tween target.
                        gameObject.transform.position = boLiBangYL.transform.position + new Vector3(-0.004f, 0.1f, 0f) - v1 + transform.position;
                    }
                }
            }
            else
            {
                boLiBangYL = null;
                needMove = true;
            }
        }

        // isMiFeng is cleared at the start of every frame; the menu checks and the steam check
        // below read it after this assignment.
        labObj.chemContainer.isMiFeng = false;
        // Hidden entries are left alone. Entry 0 is enabled, then set to 0 if the container is
        // sealed, pouring, isDaoZhi, or has anything linked onto it. Entry 1 is enabled only while
        // isDaoZhi or isTalmeRel is true.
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

        //液体颜色显示及缩放
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        // The species indices are read again every frame, because reactions can add or remove
        // species. -1 means the species is absent, and every use below is guarded against it.
        index_CCl4 = labObj.chemContainer.GetYPIndex("CCl4");
        index_H2O = labObj.chemContainer.GetYPIndex("H2O");
        index_KMnO4 = labObj.chemContainer.GetYPIndex("KMnO4");
        // The layer container's KMnO4 index, looked up in its own container on every frame.
        index_KMnO4_FC = labFenCengShape.chemContainer.GetYPIndex("KMnO4");

        // Pouring branch. needReDrew is raised so the resting branch resyncs once pouring stops.
        // When water is present, the first pouring frame sets isForceDeg and moves all CCl4 volume
        // into H2O. Example: 5 ml CCl4 gives H2O +5 ml and CCl4 -5 ml.
        if (labObj.labRongQi.isTalmeRel)
        {
            needReDrew = true;
            if (index_H2O != -1 && labObj.chemContainer.yp_mol[index_H2O] > 0f)
            {
                float currentDeg = 0f;
                if (!labFenCengShape.labRongQi.isForceDeg)
                {
                    labFenCengShape.labRongQi.isForceDeg = true;
                    if (index_CCl4 != -1)
                    {
                        labObj.chemContainer.AddYP_By_ml("H2O", labObj.chemContainer.yp_tiji[index_CCl4]);
                        labObj.chemContainer.AddYP_By_ml("CCl4", -labObj.chemContainer.yp_tiji[index_CCl4]);
                    }
                }
                // Converts the z angle from 0..360 to a signed value. Example: 30 stays 30, and
                // 350 becomes -10.
                if (transform.localEulerAngles.z >= 0f && transform.localEulerAngles.z < 180f)
                {
                    currentDeg = transform.localEulerAngles.z;
                }
                else if (transform.localEulerAngles.z >= 180f && transform.localEulerAngles.z < 360f)
                {
                    currentDeg = transform.localEulerAngles.z - 360f;
                }

                // The split is redrawn only when the angle differs from the last forced angle and
                // both containers hold liquid, so a steady tilt does no mesh work.
                if (Mathf.Abs(labFenCengShape.labRongQi.forceDeg - currentDeg) > 0f
                    && labObj.labRongQi.liquidV > 0f
                    && labFenCengShape.labRongQi.liquidV > 0f)
                {
                    labFenCengShape.labRongQi.forceDeg = currentDeg;
                    labFenCengShape.labRongQi.isReDrawAll = true;
                    // Layer smaller than main liquid: the layer mesh is cut from the full mesh at
                    // the main cut plane lowered by 0.005. The main mesh is then cut on side 1 at
                    // its plane and on side -1 at the lowered plane, with the angle passed
                    // negated.
                    if (labFenCengShape.labRongQi.liquidV < labObj.labRongQi.liquidV)
                    {
                        meshFenCeng.mesh = LabMesh.CreatCutMesh(1, -currentDeg, labObj.labRongQi.cutPlanePosition - new Vector3(0f, 0.005f, 0f), labObj.labRongQi.initMesh, meshFenCeng.mesh);
                        mesh.mesh = LabMesh.CreatCutMesh(1, -currentDeg, labObj.labRongQi.cutPlanePosition, labObj.labRongQi.initMesh, mesh.mesh);
                        mesh.mesh = LabMesh.CreatCutMesh(-1, -currentDeg, labObj.labRongQi.cutPlanePosition - new Vector3(0f, 0.005f, 0f), mesh.mesh, mesh.mesh);
                    }
                    else
                    {
                        // Layer at least as large: the layer shows the main mesh. Once per pour,
                        // the main liquid is hidden, cleared and refilled with CCl4 equal to the
                        // layer volume. KMnO4 from the layer is added to main only if main has
                        // none.
                        meshFenCeng.mesh = mesh.mesh;
                        if (gmeLiquidMesh.activeSelf)
                        {
                            gmeLiquidMesh.SetActive(false);
                            labObj.chemContainer.ClearLiquid();
                            labObj.chemContainer.AddYP_By_ml("CCl4", labFenCengShape.labRongQi.liquidV);
                        }
                        if (index_KMnO4_FC != -1)
                        {
                            if (index_KMnO4 == -1 || labObj.chemContainer.yp_mol[index_KMnO4] <= 0f)
                            {
                                labObj.chemContainer.AddYP("KMnO4", labFenCengShape.chemContainer.yp_mol[index_KMnO4_FC]);
                            }
                        }
                        // index_KMnO4 was read before the AddYP above. On the frame that first
                        // adds KMnO4 to main, this copy therefore waits until the next frame.
                        if (index_KMnO4 != -1 && index_KMnO4_FC != -1)
                        {
                            // This overwrite runs only when both KMnO4 indices are present.
                            labFenCengShape.chemContainer.yp_mol[index_KMnO4_FC] = labObj.chemContainer.yp_mol[index_KMnO4];
                        }
                    }
                }
            }
        }
        else
        {
            // Leaving the pour: unforces the layer angle, shows the main liquid again, and moves
            // the layer volume back from H2O to CCl4 when the layer is smaller. Example: 5 ml
            // gives CCl4 +5 ml and H2O -5 ml.
            if (labFenCengShape.labRongQi.isForceDeg)
            {
                labFenCengShape.labRongQi.isForceDeg = false;
                labFenCengShape.labRongQi.forceDeg = 0f;
                labFenCengShape.labRongQi.isReDrawAll = true;
                gmeLiquidMesh.SetActive(true);
                if (labFenCengShape.labRongQi.liquidV < labObj.labRongQi.liquidV)
                {
                    labObj.chemContainer.AddYP_By_ml("CCl4", labFenCengShape.labRongQi.liquidV);
                    labObj.chemContainer.AddYP_By_ml("H2O", -labFenCengShape.labRongQi.liquidV);
                }
            }
            gmeFenCengLiquid.transform.localPosition = Vector3.zero;
            // Any change in the main liquid volume triggers a layer resync below, even if the CCl4
            // volume itself is unchanged.
            if (Mathf.Abs(labObj.chemContainer.liquidV - lastLiquidV) > 0f)
            {
                needReDrew = true;
                lastLiquidV = labObj.chemContainer.liquidV;
            }
            if (index_CCl4 != -1)
            {
                // With water present, the layer container receives only the CCl4 difference.
                // Example: vFenCeng 3 ml and CCl4 5 ml adds 2 ml. The main mesh is then cut
                // between its own cut plane and the layer's cut plane.
                if (Mathf.Abs(vFenCeng - labObj.chemContainer.yp_tiji[index_CCl4]) > 0f || needReDrew)
                {
                    needReDrew = false;
                    if (index_H2O != -1 && labObj.chemContainer.yp_mol[index_H2O] > 0f)
                    {
                        labFenCengShape.chemContainer.AddYP_By_ml("CCl4", labObj.chemContainer.yp_tiji[index_CCl4] - vFenCeng);
                        vFenCeng = labObj.chemContainer.yp_tiji[index_CCl4];
                        mesh.mesh = LabMesh.CreatCutMesh(1, 0f, labObj.labRongQi.cutPlanePosition, labObj.labRongQi.initMesh, mesh.mesh);
                        mesh.mesh = LabMesh.CreatCutMesh(-1, 0f, labFenCengShape.labRongQi.cutPlanePosition, mesh.mesh, mesh.mesh);
                    }
                    else if (labFenCengShape.chemContainer.liquidV > 0f)
                    {
                        labFenCengShape.chemContainer.ClearLiquid();
                        vFenCeng = 0f;
                    }
                }
            }
        }

        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // Steam is drawn only when the container is not sealed.
        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is the Rigidbody mass + all_zhi_liang * 0.001 - all_fuli, plus the mass of each
        // object linked onto it. Linked objects whose guid lookup fails, or that are being
        // dragged, are skipped. Example: a Rigidbody mass of 0.1 and all_zhi_liang of 50 give
        // 0.15.
        labObj.mass = 0f;
        Rigidbody rigbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigbody != null)
        {
            labObj.mass = rigbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedByThis in labObj.linkedBys)
        {
            LabObject labObjT = Lab3D.FindLabObjectByGuid(linkedByThis.linkByGuid);
            if (labObjT == null)
            {
                continue;
            }
            if (Lab3D.mouseState == MouseState.MouseDown && labObjT.gmeObj.layer == LayerMask.NameToLayer("HandHover"))
            {
                continue;
            }
            labObj.mass += labObjT.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While held or pouring, gravity is turned off and the body is put to sleep at zero
        // velocity; the text object is destroyed unless Lab3D.isMouseCtrlButton is set. Otherwise
        // the stored flags return and only the vertical velocity is kept.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("HandHover") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
            if (!Lab3D.isMouseCtrlButton)
            {
                if (gmeTextNoraml != null)
                {
                    Destroy(gmeTextNoraml);
                }
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }

        // Shadows are cast when always-on is set or while the object is hovered; otherwise they
        // are off.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("HandHover"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // A shake starts only when nothing is linked onto the object and it is linked to nothing
        // or to a single "angle" link; otherwise the request is dropped. The pivot sits above the
        // object by the first two digits of mlType times 0.0075. Example: "125" gives 12 * 0.0075
        // = 0.09, and "10" gives 0.075.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "angle")))
            {
                labObj.isUseGravity = false;
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
                gmeShake = Instantiate(Resources.Load("Experiment/Shake"), shakePosition, Quaternion.identity) as GameObject;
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

        if (isShaking)
        {
            // When lifeTimeZD elapses, the position is restored, the rotation is zeroed, the pivot
            // is destroyed and gravity returns. The shake flag clears and the liquid is flagged
            // for a full redraw.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
                labObj.labRongQi.isReDrawAll = true;
                labObj.isUseGravity = true;
                needReDrew = true;
                if (!hasShak && index_H2O != -1 && index_CCl4 != -1
                    && labObj.chemContainer.yp_mol[index_H2O] > 0f
                    && labObj.chemContainer.yp_mol[index_CCl4] > 0f)
                {
                    // The I2 index is checked against -1 here, like the Br2 index below.
                    if (labObj.chemContainer.GetYPIndex("I2") != -1)
                    {
                        labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("I2")] = 0f;
                    }
                    hasShak = true;
                    if (labObj.chemContainer.GetYPIndex("Br2") != -1)
                    {
                        labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Br2")] = 0f;
                    }
                }
            }
            else
            {
                // During a shake with water and CCl4 both present, I2 and Br2 are multiplied by
                // 0.9 once per frame regardless of deltaTime. KMnO4 is added to the layer
                // container at 7 per second. Example: ten frames leave 0.9^10 ≈ 0.35 of the I2.
                if (!hasShak && index_H2O != -1 && index_CCl4 != -1
                    && labObj.chemContainer.yp_mol[index_H2O] > 0f
                    && labObj.chemContainer.yp_mol[index_CCl4] > 0f)
                {
                    if (labObj.chemContainer.GetYPIndex("I2") != -1)
                    {
                        labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("I2")] *= 0.9f;
                    }
                    labFenCengShape.chemContainer.AddYP("KMnO4", 7f * Time.deltaTime);
                    if (labObj.chemContainer.GetYPIndex("Br2") != -1)
                    {
                        labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Br2")] *= 0.9f;
                    }
                }
                // The object is parented to the pivot, the pivot is rotated to currentRadZD, the
                // local rotation is zeroed and the object is unparented. This leaves it swung
                // around the pivot and detached at the end of each frame.
                gameObject.transform.parent = gmeShake.transform;
                //震荡参数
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
                gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                gameObject.transform.parent = null;
            }
        }

        // While pouring or shaking, every LinkByProperty is disabled, and every LinkToProperty
        // except those of type "angle"; otherwise all are enabled again.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "angle")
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

        // Link positions are refreshed, Lab3D resolves links, the transform follows its links and
        // is clamped to the limits, then positions are refreshed again so they match the final
        // transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }

    //更新从属对象的方法
    public void UpdateLinkByPropertys()
    {
        if (mlType == "10")
        {
            labObj.linkByPropertys[0].position = transform.position;
        }
        else if (mlType == "200")
        {
            labObj.linkByPropertys[0].position = transform.position;
        }
    }

    //更新附属对象的方法
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    //更新从属物体transform的方法
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("HandHover") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedToThis in labObj.linkedTos)
        {
            if (linkedToThis.linkType != "angle")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedToThis.linkByProperty.position + linkedToThis.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("HandHover") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkedToThis.guid) != null)
                {
                    GameObject gmeT = Lab3D.FindLabObjectByGuid(linkedToThis.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeT.transform.position.z);
                }
            }
        }

        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
}
