/*
 * Sets up one draggable lab container. Awake names the scene object with a running number,
 * collects its child meshes and particle systems by name prefix, and registers a LabObjectChem
 * with Lab3D that holds movement limits, link points and a six-entry menu. Start fills the
 * labRongQi lookup tables and particle references, restores the saved transform and runs a first
 * Update. Each frame, Update sets menu states, asks labRongQi to redraw contents and effects,
 * switches the Rigidbody between held and free physics, and runs the link and clamping pass.
 * LateUpdate passes three of the particle systems to LabRongQi.PSXiuZheng.
 */
using UnityEngine;
using UnityEngine.UI;


public class _YanBo_S : MonoBehaviour
{

    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Multiplies every length in Start's tables and the menu position; at 1 all values stay as
    /// written.
    /// </summary>
    float initMeshScale;
    /// <summary>
    /// Parsed as a float and divided by 250 to scale the volume entries in Start; "250" gives a
    /// factor of 1.
    /// </summary>
    string mlType;

    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Holds ten children, SolidMeshKeLi0 through SolidMeshKeLi9, filled by the loop in Awake.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    /// <summary>
    /// Record shared with Lab3D; it is created and added to Lab3D.labObjs in Awake, so Start,
    /// Update and LateUpdate all depend on Awake having run first.
    /// </summary>
    LabObjectChem labObj;
    void Awake()
    {
        gmeObjMain = gameObject;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeB");

        // Post-increment names the object with the current counter and then advances it, so
        // showName below uses ObjNameNO - 1 to get the same number: counter 5 gives name
        // SmartLabObj5, counter becomes 6, showName is SmartLabObj5.
        gmeObjMain.name = "SmartLabObj" + Lab3D.ObjNameNO++;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        initMeshScale = 1f;
        mlType = "250";
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");

        gmeSolidMeshKeLi = new GameObject[10];
        int i = 0;
        while (i < 10)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi" + i);
            i++;
        }

        labObj = new LabObjectChem();

        labObj.gmeObj = gmeObjMain;

        labObj.name = gmeObjMain.name;
        labObj.showName = "SmartLabObj" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        labObj.prefabName = "YanBoChemContainer";
        labObj.type = "Liquid";

        // Spawn transform is captured here and written back onto the object in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;

        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // Reads the mass from the object's own Rigidbody, so the prefab must carry one.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position limits sit 0.04 inside the desktop edges on x and z, and reach from
        // desktopMin.y to 3 above desktopMax.y; for example, desktopMin.x = -1 gives a lower x
        // limit of -0.96.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y + 3, Lab3D.labScene.desktopMax.z - 0.04f);
        // X and Y rotation are limited as fixed and Z is left free, with zero as the minimum
        // angles.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        Lab3D.LinkToProperty linkTemp;

        // Seven link-to entries, all named YanBoChemContainer, are added below. Their positions
        // start at zero and are overwritten with the object's world position by
        // UpdateLinkToPropertys. Their y offsets differ: Roof 0, Container -0.0018, WaterArea
        // -0.007, Mouth -0.013.
        linkTemp = new Lab3D.LinkToProperty();
        linkTemp.linkType = "Roof";
        linkTemp.linkNameSW = "YanBoChemContainer";
        linkTemp.position = new Vector3(0, 0, 0);
        linkTemp.xRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.x = 0;
        linkTemp.yRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.y = 0;
        linkTemp.zRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkTemp);

        linkTemp = new Lab3D.LinkToProperty();
        // Unlike the other entries, Scale40 also sets ryRevType to 1 and ry to 0.01; it, ScaleZero
        // and Mouth0 configure only the y axis.
        linkTemp.linkType = "Scale40";
        linkTemp.linkNameSW = "YanBoChemContainer";
        linkTemp.position = new Vector3(0, 0, 0);
        linkTemp.yRevType = Lab3D.RevType.DingDian;
        linkTemp.ryRevType = 1;
        linkTemp.rangeMin.y = 0;
        linkTemp.ry = 0.01f;
        labObj.linkToPropertys.Add(linkTemp);

        linkTemp = new Lab3D.LinkToProperty();
        linkTemp.linkType = "ScaleZero";
        linkTemp.linkNameSW = "YanBoChemContainer";
        linkTemp.position = new Vector3(0, 0, 0);
        linkTemp.yRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkTemp);

        linkTemp = new Lab3D.LinkToProperty();
        linkTemp.linkType = "Container";
        linkTemp.linkNameSW = "YanBoChemContainer";
        linkTemp.position = new Vector3(0, 0, 0);
        linkTemp.xRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.x = 0;
        linkTemp.yRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.y = -0.0018f;
        linkTemp.zRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkTemp);

        linkTemp = new Lab3D.LinkToProperty();
        linkTemp.linkType = "WaterArea";
        linkTemp.linkNameSW = "YanBoChemContainer";
        linkTemp.position = new Vector3(0, 0, 0);
        linkTemp.xRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.x = 0;
        linkTemp.yRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.y = -0.007f;
        linkTemp.zRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkTemp);

        linkTemp = new Lab3D.LinkToProperty();
        linkTemp.linkType = "Mouth";
        linkTemp.linkNameSW = "YanBoChemContainer";
        linkTemp.position = new Vector3(0, 0, 0);
        linkTemp.xRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.x = 0;
        linkTemp.yRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.y = -0.013f;
        linkTemp.zRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkTemp);

        linkTemp = new Lab3D.LinkToProperty();
        linkTemp.linkType = "Mouth0";
        linkTemp.linkNameSW = "YanBoChemContainer";
        linkTemp.position = new Vector3(0, 0, 0);
        linkTemp.yRevType = Lab3D.RevType.DingDian;
        linkTemp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkTemp);

        Lab3D.AddTCBoxA(labObj, "LooglassCover");

        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();

        // Menu offset of 30 by 30, scaled by initMeshScale.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);

        // iCount, strMenu and iMenuState must agree at six entries, because the two arrays are
        // indexed in parallel by menu position.
        labObj.labMenu.iCount = 6;

        labObj.labMenu.strMenu = new string[6];
        labObj.labMenu.strMenu[0] = "倾  倒";
        labObj.labMenu.strMenu[1] = "滴  管";

        labObj.labMenu.strMenu[2] = "放  入";
        labObj.labMenu.strMenu[3] = "数  据";

        labObj.labMenu.strMenu[4] = "回  到";
        labObj.labMenu.strMenu[5] = "设  置";

        labObj.labMenu.iMenuState = new int[6];
        // Entry 0 starts enabled and the rest start at raw state 2; when auto control is on,
        // Update rewrites only entries 0 and 1.
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.iMenuState[5] = 2;

        labObj.settingDialogName = "FormulaDialog";

        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        // Ten rows of pairs in which both columns rise row by row: the first from 0 to 0.0355, the
        // second from 0.02 to 0.07. The array is sized from HRCount, so the count and the filled
        // rows must match.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0 * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.02f * initMeshScale;

        labObj.labRongQi.HRStep[1, 0] = 0.0014f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.03f * initMeshScale;

        labObj.labRongQi.HRStep[2, 0] = 0.00332f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.03524f * initMeshScale;

        labObj.labRongQi.HRStep[3, 0] = 0.00575f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.04001f * initMeshScale;

        labObj.labRongQi.HRStep[4, 0] = 0.01205f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.05002f * initMeshScale;

        labObj.labRongQi.HRStep[5, 0] = 0.01579f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.05427f * initMeshScale;

        labObj.labRongQi.HRStep[6, 0] = 0.02325f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.05973f * initMeshScale;

        labObj.labRongQi.HRStep[7, 0] = 0.02839f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.06258f * initMeshScale;

        labObj.labRongQi.HRStep[8, 0] = 0.0332f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0699f * initMeshScale;

        labObj.labRongQi.HRStep[9, 0] = 0.0355f * initMeshScale;
        labObj.labRongQi.HRStep[9, 1] = 0.07f * initMeshScale;

        // Runs after the HR table is filled and before the HV table is set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Four rows whose second column is 0, 80, 200, 250 times mlType/250; with "250" the factor
        // is 1, so these values stay unchanged.
        labObj.labRongQi.HVCount = 4;

        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0 * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;

        labObj.labRongQi.HVStep[1, 0] = 0.0131f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 80 * float.Parse(mlType) / 250f;

        labObj.labRongQi.HVStep[2, 0] = 0.0267f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 200 * float.Parse(mlType) / 250f;

        labObj.labRongQi.HVStep[3, 0] = 0.0353f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 250 * float.Parse(mlType) / 250f;


        // Six rows of three values: the first column falls 33, 25, 20, 15, 10, 5 while the second
        // rises 0, 5, 30, 80, 150, 250 (scaled by mlType/250); the third column is always zero.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 33;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;

        labObj.labRongQi.QDStep[1, 0] = 25;
        // float.Parse yields a float, so dividing by the integer 250 is still float division and
        // matches the 250f used elsewhere.
        labObj.labRongQi.QDStep[1, 1] = 5 * float.Parse(mlType) / 250;
        labObj.labRongQi.QDStep[1, 2] = 0;

        labObj.labRongQi.QDStep[2, 0] = 20;
        labObj.labRongQi.QDStep[2, 1] = 30 * float.Parse(mlType) / 250;
        labObj.labRongQi.QDStep[2, 2] = 0;

        labObj.labRongQi.QDStep[3, 0] = 15;
        labObj.labRongQi.QDStep[3, 1] = 80 * float.Parse(mlType) / 250;
        labObj.labRongQi.QDStep[3, 2] = 0;

        labObj.labRongQi.QDStep[4, 0] = 10;
        labObj.labRongQi.QDStep[4, 1] = 150 * float.Parse(mlType) / 250;
        labObj.labRongQi.QDStep[4, 2] = 0;

        labObj.labRongQi.QDStep[5, 0] = 5;
        labObj.labRongQi.QDStep[5, 1] = 250 * float.Parse(mlType) / 250f;
        labObj.labRongQi.QDStep[5, 2] = 0;


        // Symmetric table: -33 maps to 0.03, 0 to 0, and 33 to -0.03.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -33;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.03f * initMeshScale;

        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;

        labObj.labRongQi.QDSolidStep[2, 0] = 33;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.03f * initMeshScale;


        labObj.labRongQi.talmeRelPoint = new Vector2(-0.07937f * initMeshScale, 0.04208f * initMeshScale);

        // Same value as daoGuanAxisMin.y below, while daoGuanAxisMax.y repeats the last HRStep
        // first-column value, 0.0355.
        labObj.labRongQi.yBottomQD = 0.00672f * initMeshScale;

        // Only the first term is scaled; at scale 1 this is 0.0355 + 0.09 = 0.1255.
        labObj.labRongQi.maxHeightQD = 0.0355f * initMeshScale+0.09f;

        labObj.labRongQi.SQXb2 = 4f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f,0.00672f*initMeshScale,0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.0355f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.03f * initMeshScale;

        // Taken from the last HV row, so it must follow the HVStep fill: 250 * 0.000001 = 0.00025.
        // initGasDX then receives a container with this limit already set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount-1, 1] * 0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // For each of the four systems, the emission and shape modules are cached and the system
        // is stopped so nothing emits at start; each child needs a ParticleSystem component.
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

        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity and then calling Rotate with the saved Euler angles gives the same
        // rotation as assigning those angles directly.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Applies the flags set in Awake: gravity on and not kinematic.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Link positions are refreshed, then Update is called directly so the first draw and link
        // pass happen during Start rather than a frame later.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    void LateUpdate()
    {
        // The last argument is 0 for the two QiPao systems and 1 for ChenDianTypeA.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }
    void Update()
    {
        // Reset to false at the start of every frame.
        labObj.chemContainer.isMiFeng = false;

        // Entry 0 is first set to enabled, then forced to 0 if isTalmeRel or isDaoZhi is set, or
        // if there is exactly one linkedTo whose type is not "NullType". An entry set to Hide is
        // left untouched.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "NullType")
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            // Entry 1 is enabled only while isDaoZhi or isTalmeRel holds, and is 0 otherwise.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                if (labObj.labRongQi.isDaoZhi || labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                }
                else
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        labObj.labRongQi.DrawAll(labObj,ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        labObj.labRongQi.DealTalmeRel(labObj , 0);
        labObj.labRongQi.DealYiChu(labObj);

        // Counts as held while the object is on the GbDesktopSel layer and the mouse is down;
        // UpdateTransFormForLink uses the same test.
        bool isDragged = gmeObjMain.layer == LayerMask.NameToLayer("GbDesktopSel") && Lab3D.mouseState == MouseState.MouseDown;
        // While held, or while isTalmeRel is set, the body loses gravity, is put to sleep and has
        // its velocity zeroed. Otherwise the stored flags are restored and only vertical velocity
        // is kept: (0.2, -1, 0.3) becomes (0, -1, 0).
        if (isDragged || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Body shadows are on when Lab3D forces them or when the object is on the selected layer,
        // and off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("GbDesktopSel"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        }

        // Link properties are refreshed, the links are updated, the object is moved onto its link
        // and then clamped, and the properties are refreshed again so they hold the final clamped
        // position.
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

    }
    /// <summary>
    /// Copies the object's current world position into every link-to entry, whatever its type.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Does nothing while the object is being dragged, so the held position is not overridden.
        if (gmeObjMain.layer == LayerMask.NameToLayer("GbDesktopSel") && Lab3D.mouseState == MouseState.MouseDown) { return; }
        foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
        {
            // The object is made kinematic and snapped to the linked property's position plus
            // relativePosition; with several such entries, the last one in the list sets the final
            // position.
            if (linkTo.linkType != "NullType")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("GbDesktopSel") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
                {
                    GameObject gmeObjLab = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjLab.transform.position.z);
                }
            }
        }
    }


}
