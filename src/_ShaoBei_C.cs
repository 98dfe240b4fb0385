/*
 * Sets up and runs one beaker in the 3D lab scene. Awake reads the object's name prefix to pick
 * one of five sizes, renames the object, builds a LabObjectChem with movement limits, link points
 * and a seven-item menu, and registers it in Lab3D.labObjs. Start fills the container's shape,
 * pour and volume tables, scaled from the body's X scale, and hooks up the bubble, sediment and
 * steam particle systems. Each Update redraws the contents, rebuilds the mass, switches the
 * Rigidbody between held and free, and resolves links and limits. LateUpdate then passes the
 * particle systems to PSXiuZheng. Start relies on the fields Awake sets.
 */
using UnityEngine;

public class _ShaoBei_C : MonoBehaviour
{
    GameObject gmeObjMain;//用于控制整个对象 是对象的父目标
    GameObject gmeBody;//烧杯主体
    GameObject gmeScreen2DCenter;//menu center for screen
    GameObject gmeTextNoraml;//对象上显示的文字    
    GameObject gmePointText;
    /// <summary>
    /// Body X scale divided by 0.3. A body at X scale 0.3 gives 1 and one at 0.6 gives 2. It
    /// multiplies the inner tables in Start and the menu offset in Awake.
    /// </summary>
    float initMeshScale;
    /// <summary>
    /// Body X scale divided by 0.513, so a body at X scale 0.513 gives 1. It multiplies the outer
    /// sizes in Start, such as the pour point, the pour axis and the solid pour offsets.
    /// </summary>
    float initOtherScale;//烧杯外的比例    
    GameObject gmeTalmeRelPoint;
    GameObject gmeLiquidMesh;//烧杯内液体 可视对象
    GameObject gmeGasMesh;//烧杯内气体 可视对象
    GameObject gmeSolidMesh;//烧杯底部固体 可视对象
    GameObject gmeSolidMeshFenMo;//烧杯底部固体 可视对象
    /// <summary>
    /// Ten slots, filled in Awake from children named solidMeshKeLi0 to solidMeshKeLi9 and passed
    /// by ref to DrawAll every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;//烧杯底部固体 可视对象

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public and not assigned in this class. Start stops it, and Update hands it to DrawZhengQi on
    /// frames where the container is not sealed.
    /// </summary>
    public ParticleSystem psParticleSteam;//水气方法
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;
    LabObjectChem labObj;

    /// <summary>
    /// Size key taken from the name prefix in Awake: "SCREW", "NUT", "1", "2" or "3". It picks
    /// halfR, the prefab name and the type in Awake, and the volume table in Start. It stays null
    /// if no prefix matched.
    /// </summary>
    string mlType;

    /// <summary>
    /// Margin taken off each X and Z edge of the desktop limits in Awake. It runs from 0.025 for
    /// SCREW up to 0.0425 for "3", and stays 0 when no size matched.
    /// </summary>
    float halfR;

    private void Awake()
    {
        gmeObjMain = gameObject;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "body");
        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "capacity_");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "QiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "QiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "ChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "ChenDianTypeB");
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "qigai_zhongxin");

        // The prefix checks run in order and the first match wins. Each match renames the object
        // to ShaoBei_ plus the shared counter and then increments it. For example, with ObjNameNO
        // at 4 the name becomes ShaoBei_4 and the counter becomes 5. With no match, the name stays
        // as it was, mlType stays null and the type branch below logs an error.
        if (gmeObjMain.name.StartsWith("Screw"))
        {
            mlType = "SCREW";
            gmeObjMain.name = "ShaoBei_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("Nut"))
        {
            mlType = "NUT";
            gmeObjMain.name = "ShaoBei_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("SheetA"))
        {
            mlType = "1";
            gmeObjMain.name = "ShaoBei_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("SheetB"))
        {
            mlType = "2";
            gmeObjMain.name = "ShaoBei_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("SheetC"))
        {
            mlType = "3";
            gmeObjMain.name = "ShaoBei_" + Lab3D.ObjNameNO++;
        }

        // Worked example: a body X scale of 0.6 gives initMeshScale 2 and initOtherScale of about
        // 1.17.
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "liquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshFenMo");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshKeLi" + i);
        }

        Lab3D.LinkToProperty lp;

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;

        // When a prefix matched, ObjNameNO - 1 is the number the rename just used, so the display
        // name carries the same number as ShaoBei_4.
        labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // Both helpers get a back reference to the object that owns them.
        labObj.chemContainer.labObj = labObj;
        labObj.labRongQi.labObj = labObj;

        if (mlType == "SCREW")
        {
            labObj.prefabName = "ShaoBei_NaCl";
            labObj.type = LabType.shaoBeiA;
            halfR = 0.025f;
        }
        else if (mlType == "NUT")
        {
            labObj.prefabName = "ShaoBei_NONE";
            labObj.type = LabType.shaoBeiB;
            halfR = 0.03f;
        }
        else if (mlType == "1")
        {
            labObj.prefabName = "ShaoBei_MFk";
            labObj.type = LabType.shaoBeiC;
            halfR = 0.0325f;
        }
        else if (mlType == "2")
        {
            labObj.prefabName = "ShaoBei_MFna";
            labObj.type = LabType.shaoBeiD;
            halfR = 0.035f;
        }
        else if (mlType == "3")
        {
            labObj.prefabName = "ShaoBei_NaOH";
            labObj.type = LabType.shaoBeiE;
            halfR = 0.0425f;
        }
        else
        {
            Debug.LogError("ShaoBei type error");
        }

        // The spawn transform is captured here, and Start writes it back onto the object once all
        // setup is done.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Physics flags are copied from the Rigidbody so that Update can restore them after the
        // beaker has been held. Without a Rigidbody, gravity is off and mass defaults to 1.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigidbody.useGravity;
            labObj.isKinematic = rigidbody.isKinematic;
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1;
        }

        // Position is clamped to the desktop box shrunk by halfR on X and Z only, which keeps the
        // centre at least halfR from each side edge. For example, a desktopMin.x of -0.5 with
        // halfR 0.03 gives a minimum X of -0.47. Y keeps the full desktop range.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // X and Y rotation use LIMIT_FIXED with a zero minimum, and Z rotation is unlimited.
        // Velocity is fixed on X and Z, and Y uses the interval -10 to 0, which allows falling but
        // no upward speed.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        // Six link points follow. All are on the body child, use DingDian with zero minimums on
        // the axes they set, and start at the origin. Their positions are overwritten with the
        // object's world position by UpdateLinkToPropertys.
        lp = new Lab3D.LinkToProperty();
        lp.linkType = LinkType.abPos;
        lp.linkNameSW = "body";
        lp.position = new Vector3(0, 0, 0);
        lp.xRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.x = 0;
        lp.yRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.y = 0;
        lp.zRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(lp);

        lp = new Lab3D.LinkToProperty();
        lp.linkType = LinkType.aPos;
        lp.linkNameSW = "body";
        lp.position = new Vector3(0, 0, 0);
        lp.yRevType = Lab3D.RevType.DingDian;
        lp.ryRevType = 1;
        lp.rangeMin.y = 0;
        // Only the aPos point sets ry: 0.02 for SCREW and 0.01 for every other size.
        if (mlType == "SCREW")
            lp.ry = 0.02f;
        else
            lp.ry = 0.01f;
        labObj.linkToPropertys.Add(lp);

        lp = new Lab3D.LinkToProperty();
        lp.linkType = LinkType.a;
        lp.linkNameSW = "body";
        lp.position = new Vector3(0, 0, 0);
        lp.yRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(lp);

        lp = new Lab3D.LinkToProperty();
        lp.linkType = LinkType.b;
        lp.linkNameSW = "body";
        lp.position = new Vector3(0, 0, 0);
        lp.xRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.x = 0;
        lp.yRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.y = 0;
        lp.zRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(lp);

        lp = new Lab3D.LinkToProperty();
        lp.linkType = LinkType.bPos;
        lp.linkNameSW = "body";
        lp.position = new Vector3(0, 0, 0);
        lp.xRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.x = 0;
        lp.yRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.y = 0;
        lp.zRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(lp);

        lp = new Lab3D.LinkToProperty();
        lp.linkType = LinkType.ab;
        lp.linkNameSW = "body";
        lp.position = new Vector3(0, 0, 0);
        lp.yRevType = Lab3D.RevType.DingDian;
        lp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(lp);

        Lab3D.AddTCBoxA(labObj, "body");

        labObj.isMenuEnable = true;

        // The menu offset scales with initMeshScale, giving 30 at a body X scale of 0.3. Of the
        // seven items, only item 0 starts enabled. Update later manages items 0 and 1, and only
        // while isMenuAutoControl is set.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = "拖动烧杯          ";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "倾倒清倒滴试剂   ";
        labObj.labMenu.iMenuState[1] = 0;
        labObj.labMenu.strMenu[2] = "取出试剂添加试剂 ";
        labObj.labMenu.iMenuState[2] = 0;
        labObj.labMenu.strMenu[3] = "塞瓶            ";
        labObj.labMenu.iMenuState[3] = 0;
        labObj.labMenu.strMenu[4] = "存储到桌面       ";
        labObj.labMenu.iMenuState[4] = 0;
        labObj.labMenu.strMenu[5] = "放入实验室外     ";
        labObj.labMenu.iMenuState[5] = 0;
        labObj.labMenu.strMenu[6] = "放入废液桶       ";
        labObj.labMenu.iMenuState[6] = 0;

        labObj.settingDialogName = "SbNaOHDialog";

        // Registration puts the beaker in the list that Lab3D lookups and the mass loop in Update
        // walk through.
        Lab3D.labObjs.Add(labObj);
    }
    /// <summary>
    /// Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
    /// </summary>
    private void Start()
    {
        // Start runs after Awake, so labObj and the child references already exist here.
        psParticleSteam.Stop();

        int index = 0;
        // Nine rows of two values, each multiplied by initMeshScale, with column 0 rising from
        // 0.002 to 0.0688. The table and degStep are filled before CreatInitMeshShaoBei runs on
        // the same labRongQi with the same scale.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[index, 0] = 0.002f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.0159f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.003f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.0195f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.004f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.0213f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.006f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.0229f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.008f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.0236f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.01f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.024f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.056f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.0249f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.064f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.026f * initMeshScale; index++;
        labObj.labRongQi.HRStep[index, 0] = 0.0688f * initMeshScale; labObj.labRongQi.HRStep[index, 1] = 0.0267f * initMeshScale; index++;

        labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);

        // Outer offsets use initOtherScale, so at a body X scale of 0.513 the pour point sits at
        // (-0.06, 0.11752, 0).
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);

        // Three solid pour rows, each an angle and an offset: -90 with +0.04, 0 with 0, and 90
        // with -0.04. The offsets are scaled by initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;

        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;

        // Only the 0.1172 part scales; the 0.05 is added unscaled. At scale 1 this gives 0.1172 +
        // 0.05 = 0.1672.
        labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;

        // The axis runs from the inner bottom at 0.002 (inner scale) to 0.123 (outer scale), with
        // a radius of 0.04 (outer scale).
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        // One volume table per size. Column 0 starts at the scaled inner bottom, and column 1
        // rises from 0 to that size's capacity: 650, 310, 250, 185 or 125. The middle heights are
        // absolute values. The top row of each four-row table is 0.1172 times body X scale /
        // 0.513, which equals initOtherScale times 0.1172.
        if (mlType == "3")
        {
            labObj.labRongQi.HVCount = 7;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            index = 0;
            labObj.labRongQi.HVStep[index, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[index, 1] = 0; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.0262f; labObj.labRongQi.HVStep[index, 1] = 100; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.04419f; labObj.labRongQi.HVStep[index, 1] = 200; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.0622f; labObj.labRongQi.HVStep[index, 1] = 300; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.0802f; labObj.labRongQi.HVStep[index, 1] = 400; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.0982f; labObj.labRongQi.HVStep[index, 1] = 500; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.1172f; labObj.labRongQi.HVStep[index, 1] = 650; index++;
        }
        else if (mlType == "2")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            index = 0;
            labObj.labRongQi.HVStep[index, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[index, 1] = 0; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.0216f; labObj.labRongQi.HVStep[index, 1] = 50; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.0789f; labObj.labRongQi.HVStep[index, 1] = 250; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labObj.labRongQi.HVStep[index, 1] = 310; index++;
        }
        else if (mlType == "1")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            index = 0;
            labObj.labRongQi.HVStep[index, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[index, 1] = 0; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.01937f; labObj.labRongQi.HVStep[index, 1] = 40; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.0724f; labObj.labRongQi.HVStep[index, 1] = 200; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labObj.labRongQi.HVStep[index, 1] = 250; index++;
        }
        else if (mlType == "NUT")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            index = 0;
            labObj.labRongQi.HVStep[index, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[index, 1] = 0; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.01882f; labObj.labRongQi.HVStep[index, 1] = 30; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.06692f; labObj.labRongQi.HVStep[index, 1] = 150; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labObj.labRongQi.HVStep[index, 1] = 185; index++;
        }
        else if (mlType == "SCREW")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            index = 0;
            labObj.labRongQi.HVStep[index, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[index, 1] = 0; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.01475f; labObj.labRongQi.HVStep[index, 1] = 20; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.05693f; labObj.labRongQi.HVStep[index, 1] = 100; index++;
            labObj.labRongQi.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labObj.labRongQi.HVStep[index, 1] = 125; index++;
        }
        else
        {
            Debug.LogError("ShaoBei capacity error");
        }

        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        index = 0;
        labObj.labRongQi.QDStep[index, 0] = 90; labObj.labRongQi.QDStep[index, 1] = 0; labObj.labRongQi.QDStep[index, 2] = 0; index++;
        // Pour table rows are {tilt angle in degrees, amount, 0}, from upright 90 down to 15. The
        // amount is a fixed per-mille figure times the numeric value of mlType / 500, which exists
        // only for the types "1", "2" and "3". "SCREW" and "NUT" have no numeric value, so their
        // amounts stay 0 and the rest of Start still runs. With mlType
        // "2" the 70° row gives 20 * 2 / 500 = 0.08.
        float mlFactor;
        float.TryParse(mlType, out mlFactor);
        labObj.labRongQi.QDStep[index, 0] = 70; labObj.labRongQi.QDStep[index, 1] = 20f * mlFactor / 500f; labObj.labRongQi.QDStep[index, 2] = 0; index++;
        labObj.labRongQi.QDStep[index, 0] = 60; labObj.labRongQi.QDStep[index, 1] = 100f * mlFactor / 500f; labObj.labRongQi.QDStep[index, 2] = 0; index++;
        labObj.labRongQi.QDStep[index, 0] = 50; labObj.labRongQi.QDStep[index, 1] = 250f * mlFactor / 500f; labObj.labRongQi.QDStep[index, 2] = 0; index++;
        labObj.labRongQi.QDStep[index, 0] = 40; labObj.labRongQi.QDStep[index, 1] = 350f * mlFactor / 500f; labObj.labRongQi.QDStep[index, 2] = 0; index++;
        labObj.labRongQi.QDStep[index, 0] = 30; labObj.labRongQi.QDStep[index, 1] = 400f * mlFactor / 500f; labObj.labRongQi.QDStep[index, 2] = 0; index++;
        labObj.labRongQi.QDStep[index, 0] = 20; labObj.labRongQi.QDStep[index, 1] = 500f * mlFactor / 500f; labObj.labRongQi.QDStep[index, 2] = 0; index++;
        labObj.labRongQi.QDStep[index, 0] = 15; labObj.labRongQi.QDStep[index, 1] = 650f * mlFactor / 500f; labObj.labRongQi.QDStep[index, 2] = 0;

        // Column 1 of the last volume row, times 1e-6, becomes the container's maximum volume. For
        // example, 125 for SCREW gives 1.25e-4, and 650 for "3" gives 6.5e-4. initGasDX is called
        // on the container after fMaxV has been assigned.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        // Emitter offsets: both bubble systems sit at 0.005 and both sediment systems at 0.05
        // above the origin.
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // For each of the four child systems, the emission and shape modules are cached on
        // labRongQi and the system is stopped, so each one begins stopped.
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

        // Writes back the transform captured in Awake. Rotation is reset to identity and then
        // rotated by the saved Euler angles, which reproduces the spawn orientation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Restores the gravity and kinematic flags saved in Awake.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps position and velocity, syncs the link points, then calls Update directly. This
        // means the first frame is already drawn and constrained before Unity's first Update call.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }
    private void LateUpdate()
    {
        // Runs after all Updates each frame. Each of the four systems goes to PSXiuZheng with its
        // child's local position; the last argument is 0 for both bubble systems and 1 and 2 for
        // the two sediment systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
    void Update()
    {
        // isMiFeng is cleared at the start of every frame, before the menu checks and the steam
        // test read it.
        labObj.chemContainer.isMiFeng = false;

        // Menu states are rewritten each frame only for items that are not hidden, so a hidden
        // item stays hidden. Item 0 is set to enabled, then to 0 if the container is sealed, if
        // isTalmeRel or isDaoZhi is set, or if anything is linked onto the beaker.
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

            // Item 1 is enabled only while isDaoZhi or isTalmeRel is set.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        // Contents, bubbles and sediment are redrawn every frame through labRongQi using this
        // object's meshes and emitters. Steam is drawn only while the container is not sealed.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from scratch each frame: the Rigidbody mass (0 if there is none), plus
        // all_zhi_liang * 0.001, minus all_fuli. For example, a Rigidbody mass of 0.2 with
        // all_zhi_liang 150 and all_fuli 0.01 gives 0.2 + 0.15 - 0.01 = 0.34.
        labObj.mass = 0;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Adds the same contents term for every other chemistry object that
        // GetChildGameObjectByName finds under this object by name. Non-chemistry objects and the
        // beaker itself are skipped.
        foreach (LabObject lo in Lab3D.labObjs)
        {
            if (lo == labObj) continue;
            if (Lab3D.GetChildGameObjectByName(base.gameObject, lo.gmeObj.name) == null) continue;
            LabObjectChem rs = lo as LabObjectChem;
            if (rs == null) continue;
            labObj.mass += rs.chemContainer.all_zhi_liang * 0.001f - rs.chemContainer.all_fuli;
        }
        // Adds the full mass of each object linked onto this one, except an object in the Pour
        // layer while the mouse is down.
        foreach (Lab3D.LinkedBy lb in labObj.linkedBys)
        {
            LabObject rs = Lab3D.FindLabObjectByGuid(lb.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && rs.gmeObj.layer == LayerMask.NameToLayer("Pour"))
                continue;
            labObj.mass += rs.mass;
        }

        // Converts the anchor child's world position to screen coordinates every frame.
        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While the beaker is dragged (Pour layer with the mouse down) or isTalmeRel is set,
        // gravity is turned off, the body is made non-kinematic, put to sleep and its velocity
        // zeroed. Otherwise the flags saved in Awake are restored, the body is woken, and only
        // vertical speed is kept, matching the X and Z velocity limits.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Pour") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            // On such a frame the label is destroyed unless the control-button flag is set.
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are cast when the global flag is on or while the beaker is in the Pour layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("Pour"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // The order matters: read positions from links, sync the link points, let Lab3D update
        // links, snap to links, clamp position and velocity, then sync the link points again so
        // they carry the clamped position. Clamping before the snap would let a later snap leave
        // the beaker outside the limits.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // The menu anchor follows the capacity_ child.
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }

    /// <summary>
    /// Acts only when the first linkedTo entry is not an append link. For each entry whose guid
    /// still resolves, and only while the beaker is in the Pour layer, the position becomes that
    /// link's property position plus its relative offset. With several entries, the last one wins.
    /// </summary>
    public void UpdateLinkByPropertys()
    {

        if (labObj.linkedTos.Count > 0 && labObj.linkedTos[0].linkType != LinkType.append)
        {
            for (int i = 0; i < labObj.linkedTos.Count; i++)
            {
                bool isup = false;
                if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) == null) continue;
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Pour"))
                {
                    isup = true;
                }
                if (isup)
                    labObj.gmeObj.transform.position = labObj.linkedTos[i].linkByProperty.position + labObj.linkedTos[i].relativePosition;
            }
        }
    }
    /// <summary>
    /// Copies the current world position into every link point, replacing the zero positions set in
    /// Awake.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
        {
            lp.position = labObj.gmeObj.transform.position;

        }
    }
    /// <summary>
    /// Does nothing while the beaker is being dragged. Non-append links make the Rigidbody
    /// kinematic and snap the position to the link position plus its offset. Append links act only
    /// when the beaker is in the Pour layer or has exactly one link, and then copy just the linked
    /// object's Z, keeping X and Y.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("Pour") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            if (lt.linkType != LinkType.append)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Pour") && labObj.linkedTos.Count != 1) continue;
            if (Lab3D.FindLabObjectByGuid(lt.guid) == null) continue;
            GameObject goLink = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, goLink.transform.position.z);
        }
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
}
