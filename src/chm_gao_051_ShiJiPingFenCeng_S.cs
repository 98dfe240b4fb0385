/*
 * Registers one reagent-bottle lab object with the Lab3D scene and keeps it in step with that
 * scene. Awake picks a reagent type from the GameObject's name prefix and renames the object with
 * the shared Lab3D.ObjNameNO counter. It then fills a LabObjectChem with physics limits and a
 * six-entry menu, and adds it to Lab3D.labObjs. Start fills the LabRongQi geometry tables, all
 * scaled by the body scale, and caches the particle systems. Update recomputes the sealed state,
 * menu states, drawn contents, total mass, rigidbody, shadow and link flags, then clamps position
 * and velocity. Unity runs Awake before Start, and Start also calls Update once directly.
 */
using UnityEngine;

public class chm_gao_051_ShiJiPingFenCeng_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject gmeBody;
    private GameObject linkByCenter;

    private GameObject gmeTextNoraml;  //对象正常显示用Text
    private GameObject gmePointText;   //对象放置模型附近的计算点

    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Set in Awake to the Body child's x scale divided by 1.3, so a body at scale 1.3 gives a
    /// factor of 1. Every geometry constant in Start is multiplied by it.
    /// </summary>
    private float initMeshScale = 1.0f;
    private float initOtherScale = 1.0f;

    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake from children named SolidMesh_KeLi0 to SolidMesh_KeLi9, and
    /// passed by ref to DrawAll each frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    private GameObject gmePSQiPaoTypeA;  //固体冒泡
    private GameObject gmePSQiPaoTypeB;  //液体冒泡

    private GameObject gmePSChenDianTypeA;   //沉淀 
    private GameObject gmePSChenDianTypeB;   //未用

    private LabObjectChem labObj;
    /// <summary>
    /// Chosen from the name prefix in Awake. The switch then uses it to pick prefabName, type and
    /// halfR.
    /// </summary>
    private string mlType;
    /// <summary>
    /// How far the allowed position box is pulled in from the desktop edges on x and z.
    /// </summary>
    private float halfR;

    void Awake()
    {
        // Everything else is looked up under this object.
        gmeObjMain = gameObject;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_QiPaoTypeA");  //固体冒泡
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_QiPaoTypeB");  //液体冒泡
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_ChenDianTypeA");  //沉淀
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PS_ChenDianTypeB");  //沉淀
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");

        // Two separate if-chains test the name. A name that starts with one prefix cannot start
        // with another, so at most one branch renames the object.
        if (gmeObjMain.name.StartsWith("A_H30_JC_00_GaoHuaZhongCheng"))
        {
            mlType = "SE_KMnO4";

            // The post-increment gives this object the current counter value and advances the
            // shared counter for the next object.
            gmeObjMain.name = "A_H30_JC_00_GaoHuaZhongCheng" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("A_H30_JC_00_GaoHuaSuanKa"))
        {
            mlType = "SE_KMnO4_K";

            gmeObjMain.name = "A_H30_JC_00_GaoHuaSuanKa" + Lab3D.ObjNameNO++;
        }

        if (gmeObjMain.name.StartsWith("A_H30_JC_00_GaoLvSuanKa"))
        {
            mlType = "SE_NaClO3";

            gmeObjMain.name = "A_H30_JC_00_GaoLvSuanKa" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("A_H30_JC_00_ErYangHuaMeng"))
        {
            mlType = "SE_MnO2";

            gmeObjMain.name = "A_H30_JC_00_ErYangHuaMeng" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("A_H30_JC_00_GanRanMianHua"))
        {
            mlType = "SE_fenmoliuju";

            gmeObjMain.name = "A_H30_JC_00_GanRanMianHua" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("A_H30_JC_00_ShiYongMianHua"))
        {
            mlType = "SE_ShiYongMianHua";

            gmeObjMain.name = "A_H30_JC_00_ShiYongMianHua" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("A_H30_JC_00_KaoGanGuo"))
        {
            mlType = "SE_KaoGanGuo";

            gmeObjMain.name = "A_H30_JC_00_KaoGanGuo" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("A_H30_JC_00_TieFen"))
        {
            mlType = "SE_TieFen";

            gmeObjMain.name = "A_H30_JC_00_TieFen" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");

        if (gmeBody == null) Debug.Log(gameObject.name);

        // Worked example: a Body x scale of 2.6 gives 2.6 / 1.3 = 2.0. Both factors come from the
        // same expression, so they always hold equal values.
        initMeshScale = gmeBody.transform.localScale.x / 1.3f;
        initOtherScale = gmeBody.transform.localScale.x / 1.3f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh_FenMo");

        // The loop builds the names SolidMesh_KeLi0 through SolidMesh_KeLi9, one per array slot.
        for(int a = 0; a < 10; a ++) gmeSolidMeshKeLi[a] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh_KeLi" + a);

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // Subtracting 1 undoes the earlier post-increment, so the display number matches the name
        // suffix. With the counter at 5, the name ends in 5, the counter becomes 6, and the
        // showName ends in 5.
        labObj.showName = "试剂瓶" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Gives the chemistry container a back reference to the lab object that owns it.
        labObj.chemContainer.labObj = labObj;

        // halfR is 0.02 for the first four reagents, 0.03 for the two cotton types, and 0.04 for
        // the last two.
        switch (mlType)
        {
            case "SE_KMnO4":
                labObj.prefabName = "A_H30_JC_00_GaoHuaZhongCheng";
                labObj.type = "SE_GaoHuaZhongCheng";
                halfR = 0.02f;

                break;

            case "SE_KMnO4_K":
                labObj.prefabName = "A_H30_JC_00_GaoHuaSuanKa";
                labObj.type = "SE_GaoHuaSuanKa";
                halfR = 0.02f;

                break;

            case "SE_NaClO3":
                labObj.prefabName = "A_H30_JC_00_GaoLvSuanKa";
                labObj.type = "SE_GaoLvSuanKa";
                halfR = 0.02f;

                break;

            case "SE_MnO2":
                labObj.prefabName = "A_H30_JC_00_ErYangHuaMeng";
                labObj.type = "SE_ErYangHuaMeng";
                halfR = 0.02f;

                break;

            case "SE_fenmoliuju":
                labObj.prefabName = "A_H30_JC_00_GanRanMianHua";
                labObj.type = "SE_GanRanMianHua";
                halfR = 0.03f;

                break;

            case "SE_ShiYongMianHua":
                labObj.prefabName = "A_H30_JC_00_ShiYongMianHua";
                labObj.type = "SE_ShiYongMianHua";
                halfR = 0.03f;

                break;

            case "SE_KaoGanGuo":
                labObj.prefabName = "A_H30_JC_00_KaoGanGuo";
                labObj.type = "SE_KaoGanGuo";
                halfR = 0.04f;

                break;

            case "SE_TieFen":
                labObj.prefabName = "A_H30_JC_00_TieFen";
                labObj.type = "SE_TieFen";
                halfR = 0.04f;

                break;

            // If no name prefix matched, mlType is still null. A C# switch on a null string goes
            // to default, so prefabName and type stay unset and halfR stays 0.
            default:
                Debug.LogError("命名错误！");

                break;
        }

        // Start puts the object back to these captured values before physics is set up.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        // The root object must have a Rigidbody. GetComponent returns null otherwise, and reading
        // mass would then throw.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The desktop box is inset by halfR on x and z, while y uses the desktop limits unchanged.
        // For example, desktopMin.x of -0.5 with halfR 0.02 gives -0.48.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // Rotation about x and y is marked LIMIT_FIXED with a zero minimum, and rotation about z
        // is left unlimited.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // The menu offset grows with the body scale, for example 60 on both axes when
        // initMeshScale is 2.
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0);
        labObj.labMenu.iCount = 6;
        labObj.labMenu.strMenu = new string[6];
        labObj.labMenu.iMenuState = new int[6];

        // Update rewrites entries 0 and 1 only while their state is not Hide. Because both start
        // as Hide here, Update leaves them as they are.
        labObj.labMenu.strMenu[0] = "打开\\关闭试管";
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = "稀释\\浓缩";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = "更改浓度";
        labObj.labMenu.iMenuState[2] = -2;
        labObj.labMenu.strMenu[3] = "翻转";
        labObj.labMenu.iMenuState[3] = -2;
        labObj.labMenu.strMenu[4] = "透明\\半透明";
        labObj.labMenu.iMenuState[4] = -2;
        labObj.labMenu.strMenu[5] = "倒水";
        labObj.labMenu.iMenuState[5] = -2;

        labObj.settingDialogName = "SettingDialog";

        // Adding to the global list is what lets other objects find this one through
        // Lab3D.FindLabObjectByGuid.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // HRStep has 18 rows of two columns. Column 0 rises from 0.002 to 0.0773, and column 1
        // ranges from 0.0068 to 0.0189, both before scaling. The whole table is filled before
        // CreatInitMesh runs.
        labObj.labRongQi.HRCount = 18;

        labObj.labRongQi.degStep = 3f*2;

        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

        for (int a = 0; a < labObj.labRongQi.HRCount; a++)
        {
            // Example: with initMeshScale 1, row 3 column 0 is 0.02. With a Body scale of 2.6, it
            // becomes 0.04.
            if (a == 0) labObj.labRongQi.HRStep[a, 0] = 0.002f * initMeshScale;
            if (a == 1) labObj.labRongQi.HRStep[a, 0] = 0.003f * initMeshScale;
            if (a == 2) labObj.labRongQi.HRStep[a, 0] = 0.004f * initMeshScale;
            if (a == 3) labObj.labRongQi.HRStep[a, 0] = 0.02f * initMeshScale;
            if (a == 4) labObj.labRongQi.HRStep[a, 0] = 0.031f * initMeshScale;
            if (a == 5) labObj.labRongQi.HRStep[a, 0] = 0.0484f * initMeshScale;
            if (a == 6) labObj.labRongQi.HRStep[a, 0] = 0.0544f * initMeshScale;
            if (a == 7) labObj.labRongQi.HRStep[a, 0] = 0.056f * initMeshScale;
            if (a == 8) labObj.labRongQi.HRStep[a, 0] = 0.0575f * initMeshScale;
            if (a == 9) labObj.labRongQi.HRStep[a, 0] = 0.058f * initMeshScale;
            if (a == 10) labObj.labRongQi.HRStep[a, 0] = 0.0585f * initMeshScale;
            if (a == 11) labObj.labRongQi.HRStep[a, 0] = 0.059f * initMeshScale;
            if (a == 12) labObj.labRongQi.HRStep[a, 0] = 0.06f * initMeshScale;
            if (a == 13) labObj.labRongQi.HRStep[a, 0] = 0.061f * initMeshScale;
            if (a == 14) labObj.labRongQi.HRStep[a, 0] = 0.062f * initMeshScale;
            if (a == 15) labObj.labRongQi.HRStep[a, 0] = 0.063f * initMeshScale;
            if (a == 16) labObj.labRongQi.HRStep[a, 0] = 0.0717f * initMeshScale;
            if (a == 17) labObj.labRongQi.HRStep[a, 0] = 0.0773f * initMeshScale;


            if (a == 0) labObj.labRongQi.HRStep[a, 1] = 0.0145f * initMeshScale;
            if (a == 1) labObj.labRongQi.HRStep[a, 1] = 0.0153f * initMeshScale;
            if (a == 2) labObj.labRongQi.HRStep[a, 1] = 0.0156f * initMeshScale;
            if (a == 3) labObj.labRongQi.HRStep[a, 1] = 0.01715f * initMeshScale;
            if (a == 4) labObj.labRongQi.HRStep[a, 1] = 0.0178f * initMeshScale;
            if (a == 5) labObj.labRongQi.HRStep[a, 1] = 0.0189f * initMeshScale;
            if (a == 6) labObj.labRongQi.HRStep[a, 1] = 0.0189f * initMeshScale;
            if (a == 7) labObj.labRongQi.HRStep[a, 1] = 0.0186f * initMeshScale;
            if (a == 8) labObj.labRongQi.HRStep[a, 1] = 0.0179f * initMeshScale;
            if (a == 9) labObj.labRongQi.HRStep[a, 1] = 0.0172f * initMeshScale;
            if (a == 10) labObj.labRongQi.HRStep[a, 1] = 0.0161f * initMeshScale;
            if (a == 11) labObj.labRongQi.HRStep[a, 1] = 0.0154f * initMeshScale;
            if (a == 12) labObj.labRongQi.HRStep[a, 1] = 0.0123f * initMeshScale;
            if (a == 13) labObj.labRongQi.HRStep[a, 1] = 0.0093f * initMeshScale;
            if (a == 14) labObj.labRongQi.HRStep[a, 1] = 0.0077f * initMeshScale;
            if (a == 15) labObj.labRongQi.HRStep[a, 1] = 0.0068f * initMeshScale;
            if (a == 16) labObj.labRongQi.HRStep[a, 1] = 0.0069f * initMeshScale;
            if (a == 17) labObj.labRongQi.HRStep[a, 1] = 0.0089f * initMeshScale;

        }

        labObj.labRongQi.CreatInitMesh(true, true, true);

        // HVStep pairs three column-0 values, 0.002, 0.0582 and 0.07719 (scaled), with 0, 60 and
        // 62. Rows 1 and 2 use initOtherScale, which equals initMeshScale.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

        for (int a = 0; a < labObj.labRongQi.HVCount; a ++)
        {
            if (a == 0) labObj.labRongQi.HVStep[a, 0] = 0.002f * initMeshScale;
            if (a == 1) labObj.labRongQi.HVStep[a, 0] = 0.0582f * initOtherScale;
            if (a == 2) labObj.labRongQi.HVStep[a, 0] = 0.07719f * initOtherScale;

            if (a == 0) labObj.labRongQi.HVStep[a, 1] = 0f;
            if (a == 1) labObj.labRongQi.HVStep[a, 1] = 60f;
            if (a == 2) labObj.labRongQi.HVStep[a, 1] = 62f;
        }

        // Each QDStep row has three columns, ending up as (105, 0, 0) and (30, 62, 0).
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (int a=0;a< labObj.labRongQi.QDCount;a++)
        {
            if (a == 0) labObj.labRongQi.QDStep[a, 0] = 105f;
            if (a == 1) labObj.labRongQi.QDStep[a, 0] = 30f;

            if (a == 0) labObj.labRongQi.QDStep[a, 1] = 0f;
            if (a == 1) labObj.labRongQi.QDStep[a, 1] = 62f;

            labObj.labRongQi.QDStep[a, 2] = 0;
        }
        
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        // Column 0 is zeroed first and then overwritten only for rows 0 and 2. The result is
        // (-105, 0.013), (0, 0) and (105, -0.013).
        for (int a = 0; a < labObj.labRongQi.QDSolidCount; a++)
        {
            labObj.labRongQi.QDSolidStep[a, 0] = 0;
           
            if (a == 0) labObj.labRongQi.QDSolidStep[a, 0] = -105f;
            if (a == 2) labObj.labRongQi.QDSolidStep[a, 0] = 105f;

            if (a == 0) labObj.labRongQi.QDSolidStep[a, 1] = 0.013f;
            if (a == 1) labObj.labRongQi.QDSolidStep[a, 1] = 0;
            if (a == 2) labObj.labRongQi.QDSolidStep[a, 1] = -0.013f;
        }

        // The y value 0.07719 is the same scaled top used in the last HVStep row and in
        // daoGuanAxisMax.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.01f * initOtherScale, 0.07719f * initOtherScale);
        // Not scaled: 0.003 - 0.001 = 0.002.
        labObj.labRongQi.yBottomQD = 3 * 0.001f - 1 * 0.001f;
        // The scaled top plus 0.05 gives 0.12719 at scale 1.
        labObj.labRongQi.maxHeightQD = 0.07719f * initOtherScale + 0.05f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax =  new Vector3(0, 0.07719f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.005f * initOtherScale;

        // Reads column 1 of the last HVStep row, so HVStep must be filled before this line. With
        // 62 there, fMaxV is 62 * 1e-6 = 6.2e-5.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;

        // Runs after fMaxV is set on the same container.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // Each particle system's emission and shape modules are cached and the system is stopped.
        // The bubbles and precipitate start off until DrawQiPao or DrawChenDian drive them.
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

        // Rotation is reset to identity and then turned by the Euler angles captured in Awake.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps position and velocity, then calls Update directly. Unity calls Update again in
        // the same frame, because Start runs before the first Update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        Update();
    }

    void LateUpdate()
    {
        // Each particle system is corrected using its emitter's local position. The last argument
        // is 0 for the two bubble systems and 1 for the precipitate.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }

    void Update()
    {
        // The sealed flag is reset every frame and is true only while at least one object is
        // linked onto this one.
        labObj.chemContainer.isMiFeng = false;

        if (labObj.linkedBys.Count > 0) labObj.chemContainer.isMiFeng = true;

        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entry 0 is set to enabled, then forced to 0 if the container is sealed, isTalmeRel
            // is set, isDaoZhi is set, or anything is linked.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

                // Entry 1 stays enabled only while isDaoZhi or isTalmeRel is set.
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
            }
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from scratch each frame so nothing builds up between frames. It is the
        // rigidbody mass plus all_zhi_liang * 0.001, minus all_fuli, plus the mass of each
        // linked-by object.
        labObj.mass = 0;

        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();

        if (rigidbody != null) labObj.mass = rigidbody.mass;

        // Example: rigidbody mass 0.2, all_zhi_liang 50 and all_fuli 0 give 0.25.
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            // Links whose guid no longer resolves to an object are skipped.
            if (Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) == null) continue;

            LabObject lO = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);

            // A linked object on the Wall layer is left out of the mass while the mouse is held
            // down.
            if (Lab3D.mouseState == MouseState.MouseDown && lO.gmeObj.layer == LayerMask.NameToLayer("Wall")) continue;

            labObj.mass += lO.mass;
        }

        if (gmeTextNoraml != null) gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);

        // While isTalmeRel is set, or while the mouse is down on a Wall-layer object, the body is
        // held still: gravity off, put to sleep, velocity zeroed.
        if (labObj.labRongQi.isTalmeRel || (gmeObjMain.layer == LayerMask.NameToLayer("Wall") && Lab3D.mouseState == MouseState.MouseDown))
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }

            if (!Lab3D.isMouseCtrlButton)
            {
                if (gmeTextNoraml != null) Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are on when forced globally or when the object is on the Wall layer, and off in
        // every other case.
        if (Lab3D.isAlwaysShowShadow) gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        else if (gmeObjMain.layer == LayerMask.NameToLayer("Wall")) gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        else gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        // While isTalmeRel or isZhenDang is set, every link-by property and every link-to property
        // is disabled, except link-to properties of type LT_JBiHuaLinLao_Disc.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }

            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "LT_JBiHuaLinLao_Disc") linkToProperty.isEnable = false;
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

        // Clamps after all the rigidbody changes above so the object stays within the limits set
        // in Awake.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    /// <summary>
    /// Moves the first link-by property onto the LinkByCenter child. This needs at least one entry
    /// in linkByPropertys.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        // Every link-to point follows the root object's position.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;

        }
    }

    public void UpdateTransFormForLink()
    {
        // Linked placement is skipped while the object is on the Wall layer and the mouse is down.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Wall") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link type other than LT_JBiHuaLinLao_Disc makes the body kinematic and snaps it
            // to the linked point plus its stored offset.
            if (linkedTo.linkType != "LT_JBiHuaLinLao_Disc")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

                continue;
            }

            // A disc link is used only when the object is on the Wall layer or has exactly one
            // linkedTo entry.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Wall") && labObj.linkedTos.Count != 1) continue;

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

            GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

            // Only z is copied from the target object. x and y keep their current values.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
        }
    }
}
