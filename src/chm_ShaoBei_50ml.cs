/*
 * Sets up one chemistry container object in a 3D lab scene and then runs it every frame. Awake
 * finds child objects by name prefix, renames the object using a shared counter and picks a size
 * variant from the old name. It then fills a LabObjectChem record with movement limits, link
 * points and menu entries and adds it to Lab3D.labObjs. Start builds the scale tables on
 * labObj.labRongQi, binds four particle systems and restores the saved transform. Update redraws
 * the contents, rebuilds mass, pauses or restores physics and resolves links; LateUpdate
 * repositions the particle systems after the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using static Lab3D;

/// <summary>
/// Each instance owns one labObj, and the other methods depend on the child references and mlType
/// that Awake captures, so Awake must run before Start or Update.
/// </summary>
public class chm_ShaoBei_50ml : MonoBehaviour
{
    /// <summary>
    /// gmeObjMain is this object; gmeBody's x scale drives both scale factors, and its renderer
    /// gets the shadow mode set in Update.
    /// </summary>
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject gmeScreen2DCenter;

    /// <summary>
    /// gmeTextNoraml is only read here: Update moves it to gmePointText's screen position while it
    /// is non-null and destroys it in the physics block.
    /// </summary>
    GameObject gmeTextNoraml;
    GameObject gmePointText;

    /// <summary>
    /// The position of the JZw-prefixed child is copied into linkByPropertys[0] every frame.
    /// </summary>
    GameObject linkByCenter;

    /// <summary>
    /// Both factors are the body's x scale divided by a fixed base: with an x scale of 0.6,
    /// initMeshScale is 2 and initOtherScale is about 1.17.
    /// </summary>
    float initMeshScale;
    float initOtherScale;

    GameObject gmeTalmeRelPoint;

    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;


    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;

    /// <summary>
    /// Unlike the other particle objects this one is not looked up in Awake, so it must already be
    /// assigned when Start calls Stop on it.
    /// </summary>
    public ParticleSystem psParticleSteam;

    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;




    LabObjectChem labObj;


    /// <summary>
    /// Holds one of the FontName.SBMl constants, chosen by name prefix in Awake; the switches in
    /// Awake and Start branch on it, and Start parses it with float.Parse, so it must be a numeric
    /// string.
    /// </summary>
    string mlType;

    /// <summary>
    /// Inset per size variant: it is added to the desktop minimum and subtracted from the maximum
    /// on x and z, so the position limits keep the object that far from the edges.
    /// </summary>
    private float halfR;
    /// <summary>
    /// Child lookups go by name prefix under this object, so renaming children in the prefab
    /// changes which objects these fields receive.
    /// </summary>
    void Awake()
    {
        //创建主物体引用
        gmeObjMain = this.gameObject;

        //获得身体，为了缩放变大
        gmeBody = GetChildGameObjectStartsWith(gmeObjMain, FontName.RZw);

        gmeScreen2DCenter = GetChildGameObjectStartsWith(gmeObjMain, FontName.SBScreen2DCenter);

        //--------------------粒子
        gmePSQiPaoTypeA = GetChildGameObjectStartsWith(gameObject, FontName.PSQiPaoA);
        gmePSQiPaoTypeB = GetChildGameObjectStartsWith(gameObject, FontName.PSQiPaoB);

        gmePSChenDianTypeA = GetChildGameObjectStartsWith(gameObject, FontName.PSChenDianA);
        gmePSChenDianTypeB = GetChildGameObjectStartsWith(gameObject, FontName.PSChenDianB);

        gmePointText = GetChildGameObjectStartsWith(gmeObjMain, FontName.PointText);

        //获得物体中心
        linkByCenter = GetChildGameObjectStartsWith(gmeObjMain, FontName.JZw);

        //皮肤定制主物体名称
        if (gmeObjMain.name.StartsWith(FontName.SBNameStartA))
        {
            mlType = FontName.SBMlA;
            // ObjNameNO is post-incremented: if it was 5, the object gets 5 and the counter
            // becomes 6. If no prefix matches, the name and counter stay unchanged and mlType
            // stays null.
            gmeObjMain.name = FontName.SBObjNameA + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(FontName.SBNameStartB))
        {
            mlType = FontName.SBMlB;
            gmeObjMain.name = FontName.SBObjNameB + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(FontName.SBNameStartC))
        {
            mlType = FontName.SBMlC;
            gmeObjMain.name = FontName.SBObjNameC + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(FontName.SBNameStartD))
        {
            mlType = FontName.SBMlD;
            gmeObjMain.name = FontName.SBObjNameD + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(FontName.SBNameStartE))
        {
            mlType = FontName.SBMlE;
            gmeObjMain.name = FontName.SBObjNameE + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(FontName.SBNameStartF))
        {
            mlType = FontName.SBMlF;
            gmeObjMain.name = FontName.SBObjNameF + Lab3D.ObjNameNO++;
        }

        // Both factors come from the body's scale as it is in Awake, so later rescaling of the
        // body does not change the tables built in Start.
        initMeshScale = gmeBody.transform.localScale.x / 0.300f;
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        //--------------------液体
        gmeLiquidMesh = GetChildGameObjectStartsWith(gmeObjMain, FontName.NTTi);
        gmeGasMesh = GetChildGameObjectStartsWith(gmeObjMain, FontName.QT);
        gmeSolidMesh = GetChildGameObjectStartsWith(gmeObjMain, FontName.GT);
        gmeSolidMeshFenMo = GetChildGameObjectStartsWith(gmeObjMain, FontName.GTFenMo);

        // The ten lookups append the digits 0 to 9 to the GTKeLi prefix; the array is passed by
        // reference to DrawAll every frame.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = GetChildGameObjectStartsWith(gmeObjMain, FontName.GTKeLi + i);
        }

        //创建属性类实例
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // ObjNameNO - 1 is the number just written into this object's name by the branch above, so
        // the shown name and the object name match.
        labObj.showName = FontName.SBShowName + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so the chemistry container can reach the LabObjectChem that owns it.
        labObj.chemContainer.labObj = labObj;

        // Each variant sets the prefab name, type and halfR. If mlType matches no case, an error
        // is logged and halfR stays 0, so the position limits cover the whole desktop.
        switch (mlType)
        {
            case FontName.SBMlA:
                labObj.prefabName = FontName.SBPrefabA;
                labObj.type = FontName.SBTypeA;
                halfR = 0.02f;
                break;
            case FontName.SBMlB:
                labObj.prefabName = FontName.SBPrefabB;
                labObj.type = FontName.SBTypeB;
                halfR = 0.025f;
                break;
            case FontName.SBMlC:
                labObj.prefabName = FontName.SBPrefabC;
                labObj.type = FontName.SBTypeC;
                halfR = 0.03f;
                break;
            case FontName.SBMlD:
                labObj.prefabName = FontName.SBPrefabD;
                labObj.type = FontName.SBTypeD;
                halfR = 0.0325f;
                break;
            case FontName.SBMlE:
                labObj.prefabName = FontName.SBPrefabE;
                labObj.type = FontName.SBTypeE;
                halfR = 0.035f;
                break;
            case FontName.SBMlF:
                labObj.prefabName = FontName.SBPrefabF;
                labObj.type = FontName.SBTypeF;
                halfR = 0.0425f;
                break;
            default:
                Debug.LogError(FontName.SBMlTypeError);
                break;
        }

        // Snapshot of the starting transform; Start writes these values back onto the object.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;

        labObj.isSeparateXZ = true;

        labObj.isRigidbody = true;

        {
            // Copies the Rigidbody's gravity, kinematic and mass settings; Update restores
            // useGravity and isKinematic from these copies after physics is paused. With no
            // Rigidbody the object is marked non-physical and given mass 1.
            Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
            if (rb != null)
            {
                labObj.isUseGravity = rb.useGravity;
                labObj.isKinematic = rb.isKinematic;
                labObj.mass = rb.mass;
            }
            else
            {
                labObj.isRigidbody = false;
                labObj.isUseGravity = false;
                labObj.isKinematic = false;
                labObj.mass = 1f;
            }
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Example: with desktopMin.x at -0.5 and halfR 0.02, the minimum x is -0.48. The y bounds
        // come from the desktop unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // Rotation is fixed on x and y with minimum angles of zero, and z is left free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Velocity is fixed at zero on x and z, and y is kept in the interval from -10 to 0, so
        // velocity can move the object down but not sideways or up.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        //+++++++++++++++++++联动+++++++++++++++++++
        LinkByProperty lbpForTCBoxA = new LinkByProperty();
        // This entry must be added first: UpdateLinkByPropertys writes the center child's position
        // into index 0. It allows one link within ±0.03 on each axis.
        lbpForTCBoxA.linkType = FontName.TCBoxA;
        lbpForTCBoxA.linkNameSW = FontName.JZw;
        lbpForTCBoxA.maxLinkCount = 1;
        lbpForTCBoxA.rangeMin.x = -0.03f;
        lbpForTCBoxA.rangeMax.x = 0.03f;
        lbpForTCBoxA.rangeMin.y = -0.03f;
        lbpForTCBoxA.rangeMax.y = 0.03f;
        lbpForTCBoxA.rangeMin.z = -0.03f;
        lbpForTCBoxA.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(lbpForTCBoxA);

        // Second entry (index 1), which gets the object's own position each frame: one link, ±0.04
        // on x and z, and 0 to 0.15 on y.
        LinkByProperty lbpForBody = new LinkByProperty();
        lbpForBody.linkNameSW = FontName.JZw;
        lbpForBody.maxLinkCount = 1;
        lbpForBody.linkType = FontName.RZw;
        lbpForBody.rangeMin.x = -0.04f;
        lbpForBody.rangeMax.x = 0.04f;
        lbpForBody.rangeMin.y = 0f;
        lbpForBody.rangeMax.y = 0.15f;
        lbpForBody.rangeMin.z = -0.04f;
        lbpForBody.rangeMax.z = 0.04f;
        labObj.linkByPropertys.Add(lbpForBody);

        // The position values set on link-to entries here are replaced every frame by
        // UpdateLinkToPropertys with the object's world position.
        LinkToProperty ltpForLinkA = new LinkToProperty();
        ltpForLinkA.linkType = FontName.LinkToTypeA;
        ltpForLinkA.linkNameSW = FontName.RZw;
        ltpForLinkA.position = new Vector3(0, 0f, 0f);
        ltpForLinkA.xRevType = Lab3D.RevType.DingDian;
        ltpForLinkA.rangeMin.x = 0f;
        ltpForLinkA.yRevType = Lab3D.RevType.DingDian;
        ltpForLinkA.rangeMin.y = 0f;
        ltpForLinkA.zRevType = Lab3D.RevType.DingDian;
        ltpForLinkA.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(ltpForLinkA);

        LinkToProperty ltpForLinkB = new LinkToProperty();
        ltpForLinkB.linkType = FontName.LinkToTypeB;
        ltpForLinkB.linkNameSW = FontName.RZw;
        ltpForLinkB.position = new Vector3(0, 0f, 0f);
        ltpForLinkB.yRevType = Lab3D.RevType.DingDian;
        ltpForLinkB.ryRevType = 1;
        ltpForLinkB.rangeMin.y = 0f;
        // Only the SBMlB variant gets ry 0.02; every other variant, including an unmatched mlType,
        // gets 0.01.
        if (mlType == FontName.SBMlB)
        {
            ltpForLinkB.ry = 0.02f;
        }
        else
        {
            ltpForLinkB.ry = 0.01f;
        }
        labObj.linkToPropertys.Add(ltpForLinkB);

        LinkToProperty ltpForLinkC = new LinkToProperty();
        ltpForLinkC.linkType = FontName.LinkToTypeC;
        ltpForLinkC.linkNameSW = FontName.RZw;
        ltpForLinkC.position = new Vector3(0, 0f, 0f);
        ltpForLinkC.yRevType = Lab3D.RevType.DingDian;
        ltpForLinkC.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(ltpForLinkC);

        LinkToProperty ltpForLinkD = new LinkToProperty();
        ltpForLinkD.linkType = FontName.LinkToTypeD;
        ltpForLinkD.linkNameSW = FontName.RZw;
        ltpForLinkD.position = new Vector3(0, 0f, 0f);
        ltpForLinkD.yRevType = Lab3D.RevType.DingDian;
        ltpForLinkD.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(ltpForLinkD);

        LinkToProperty ltpForLinkE = new LinkToProperty();
        ltpForLinkE.linkType = FontName.LinkToTypeE;
        ltpForLinkE.linkNameSW = FontName.RZw;
        ltpForLinkE.xRevType = Lab3D.RevType.DingDian;
        ltpForLinkE.rangeMin.x = 0f;
        ltpForLinkE.yRevType = Lab3D.RevType.DingDian;
        ltpForLinkE.rangeMin.y = 0f;
        ltpForLinkE.zRevType = Lab3D.RevType.DingDian;
        ltpForLinkE.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(ltpForLinkE);

        // Called after every link entry is added, with the same RZw name the entries use.
        Lab3D.AddTCBoxA(labObj, FontName.RZw);

        labObj.isMenuEnable = true;

        //---------------------创建菜单值
        labObj.labMenu = new LabMenu();

        // Seven slots are allocated and entries 0 to 5 are set here. States 0 and 1 are recomputed
        // in Update when auto control is on, and 2 to 5 keep the value 2.
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.iMenuState[5] = 2;


        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.strMenu[0] = FontName.TJPZ;
        labObj.labMenu.strMenu[1] = FontName.CJZ;
        labObj.labMenu.strMenu[2] = FontName.LDFLChuAY;
        labObj.labMenu.strMenu[3] = FontName.BHYChuAY;
        labObj.labMenu.strMenu[4] = FontName.SJTBHYChuAY;
        labObj.labMenu.strMenu[5] = FontName.ZFChuAY;

        labObj.labMenu.iCount = 7;
        // With initMeshScale 2 the menu offset is (60, 60, 0).
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);

        labObj.settingDialogName = FontName.CJSZPa;

        // The record is added to the shared list only after all of its fields above are set.
        Lab3D.labObjs.Add(labObj);
    }


    /// <summary>
    /// Reads labObj.labRongQi, so it relies on LabObjectChem providing that object. Start ends by
    /// calling Update once so contents and links are drawn before the first regular frame.
    /// </summary>
    void Start()
    {

        LabRongQi labQt = labObj.labRongQi;

        psParticleSteam.Stop();

        int index = 0;

        labQt.HRCount = 9;

        labQt.degStep = 3;

        // Nine rows, each pairing two values scaled by initMeshScale; the first column rises from
        // 0.002 to 0.0688. The table is filled before CreatInitMeshShaoBei is called.
        labQt.HRStep = new float[labQt.HRCount, 2];

        //刻度
        labQt.HRStep[index, 0] = 0.002f * initMeshScale; labQt.HRStep[index, 1] = 0.0159f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.003f * initMeshScale; labQt.HRStep[index, 1] = 0.0195f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.004f * initMeshScale; labQt.HRStep[index, 1] = 0.0213f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.006f * initMeshScale; labQt.HRStep[index, 1] = 0.0229f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.008f * initMeshScale; labQt.HRStep[index, 1] = 0.0236f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.01f * initMeshScale; labQt.HRStep[index, 1] = 0.0240f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.056f * initMeshScale; labQt.HRStep[index, 1] = 0.0249f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.064f * initMeshScale; labQt.HRStep[index, 1] = 0.0260f * initMeshScale; index++;
        labQt.HRStep[index, 0] = 0.0688f * initMeshScale; labQt.HRStep[index, 1] = 0.0267f * initMeshScale; index++;

        labQt.CreatInitMeshShaoBei(true, true, true, initMeshScale);

        // Update converts this local point to world space and casts the alignment ray from it
        // while isTalmeRel is set.
        labQt.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);

        labQt.QDSolidCount = 3;
        labQt.QDSolidStep = new float[labQt.QDSolidCount, 2];
        index = 0;
        // Three rows pair the angles -90, 0 and 90 with offsets of +0.04, 0 and -0.04 times
        // initOtherScale.
        labQt.QDSolidStep[index, 0] = -90; labQt.QDSolidStep[index, 1] = 0.04f * initOtherScale; index++;
        labQt.QDSolidStep[index, 0] = 0; labQt.QDSolidStep[index, 1] = 0; index++;
        labQt.QDSolidStep[index, 0] = 90; labQt.QDSolidStep[index, 1] = -0.04f * initOtherScale;

        labQt.yBottomQD = 0.002f * initMeshScale;
        // Only the first term is scaled: with initOtherScale 1, maxHeightQD is 0.1672.
        labQt.maxHeightQD = 0.1172f * initOtherScale + 0.05f;
        labQt.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labQt.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labQt.daoGuanAxisR = 0.04f * initOtherScale;

        //液滴刻度
        switch (mlType)
        {
            // Each variant's table pairs a rising column-0 value with a column-1 volume, starting
            // at volume 0 at 0.002 × initMeshScale. The last row's volume becomes the maximum
            // volume below, for example 650 for SBMlF. Middle rows are fixed numbers, not scaled.
            case FontName.SBMlF:
                labQt.HVCount = 7;
                labQt.HVStep = new float[labQt.HVCount, 2];
                index = 0;
                labQt.HVStep[index, 0] = 0.002f * initMeshScale; labQt.HVStep[index, 1] = 0; index++;
                labQt.HVStep[index, 0] = 0.0262f; labQt.HVStep[index, 1] = 100; index++;
                labQt.HVStep[index, 0] = 0.04419f; labQt.HVStep[index, 1] = 200; index++;
                labQt.HVStep[index, 0] = 0.0622f; labQt.HVStep[index, 1] = 300; index++;
                labQt.HVStep[index, 0] = 0.0802f; labQt.HVStep[index, 1] = 400; index++;
                labQt.HVStep[index, 0] = 0.0982f; labQt.HVStep[index, 1] = 500; index++;
                labQt.HVStep[index, 0] = 0.1172f; labQt.HVStep[index, 1] = 650; index++;
                break;
            case FontName.SBMlE:
                labQt.HVCount = 4;
                labQt.HVStep = new float[labQt.HVCount, 2];
                index = 0;
                labQt.HVStep[index, 0] = 0.002f * initMeshScale; labQt.HVStep[index, 1] = 0; index++;
                labQt.HVStep[index, 0] = 0.0216f; labQt.HVStep[index, 1] = 50; index++;
                labQt.HVStep[index, 0] = 0.0789f; labQt.HVStep[index, 1] = 250; index++;
                // Equals 0.1172 × initOtherScale, because the body scale divided by 0.513 is the
                // same factor computed in Awake.
                labQt.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labQt.HVStep[index, 1] = 310; index++;
                break;
            case FontName.SBMlD:
                labQt.HVCount = 4;
                labQt.HVStep = new float[labQt.HVCount, 2];
                index = 0;
                labQt.HVStep[index, 0] = 0.002f * initMeshScale; labQt.HVStep[index, 1] = 0; index++;
                labQt.HVStep[index, 0] = 0.01937f; labQt.HVStep[index, 1] = 40; index++;
                labQt.HVStep[index, 0] = 0.0724f; labQt.HVStep[index, 1] = 200; index++;
                labQt.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labQt.HVStep[index, 1] = 250; index++;
                break;
            case FontName.SBMlC:
                labQt.HVCount = 4;
                labQt.HVStep = new float[labQt.HVCount, 2];
                index = 0;
                labQt.HVStep[index, 0] = 0.002f * initMeshScale; labQt.HVStep[index, 1] = 0; index++;
                labQt.HVStep[index, 0] = 0.01882f; labQt.HVStep[index, 1] = 30; index++;
                labQt.HVStep[index, 0] = 0.06692f; labQt.HVStep[index, 1] = 150; index++;
                labQt.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labQt.HVStep[index, 1] = 185; index++;
                break;
            case FontName.SBMlB:
                labQt.HVCount = 4;
                labQt.HVStep = new float[labQt.HVCount, 2];
                index = 0;
                labQt.HVStep[index, 0] = 0.002f * initMeshScale; labQt.HVStep[index, 1] = 0; index++;
                labQt.HVStep[index, 0] = 0.01475f; labQt.HVStep[index, 1] = 20; index++;
                labQt.HVStep[index, 0] = 0.05693f; labQt.HVStep[index, 1] = 100; index++;
                labQt.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labQt.HVStep[index, 1] = 125; index++;
                break;
            case FontName.SBMlA:
                labQt.HVCount = 4;
                labQt.HVStep = new float[labQt.HVCount, 2];
                index = 0;
                labQt.HVStep[index, 0] = 0.002f * initMeshScale; labQt.HVStep[index, 1] = 0; index++;
                labQt.HVStep[index, 0] = 0.0126f; labQt.HVStep[index, 1] = 10; index++;
                labQt.HVStep[index, 0] = 0.04881f; labQt.HVStep[index, 1] = 50; index++;
                labQt.HVStep[index, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f; labQt.HVStep[index, 1] = 70; index++;
                break;
            default:
                Debug.LogError(FontName.SBMlTypeErrorStart);
                break;
        }

        // Eight rows: column 0 steps down from 90 to 15, column 1 scales fixed amounts by
        // mlType/500, and column 2 is 0. With mlType "50", column 1 reads 0, 2, 10, 25, 35, 40,
        // 50, 65.
        labQt.QDCount = 7 + 1;
        labQt.QDStep = new float[labQt.QDCount, 3];
        index = 0;
        labQt.QDStep[index, 0] = 90; labQt.QDStep[index, 1] = 0; labQt.QDStep[index, 2] = 0; index++;
        labQt.QDStep[index, 0] = 70; labQt.QDStep[index, 1] = 20 * float.Parse(mlType) / 500; labQt.QDStep[index, 2] = 0; index++;
        labQt.QDStep[index, 0] = 60; labQt.QDStep[index, 1] = 100 * float.Parse(mlType) / 500; labQt.QDStep[index, 2] = 0; index++;
        labQt.QDStep[index, 0] = 50; labQt.QDStep[index, 1] = 250 * float.Parse(mlType) / 500; labQt.QDStep[index, 2] = 0; index++;
        labQt.QDStep[index, 0] = 40; labQt.QDStep[index, 1] = 350 * float.Parse(mlType) / 500; labQt.QDStep[index, 2] = 0; index++;
        labQt.QDStep[index, 0] = 30; labQt.QDStep[index, 1] = 400 * float.Parse(mlType) / 500; labQt.QDStep[index, 2] = 0; index++;
        labQt.QDStep[index, 0] = 20; labQt.QDStep[index, 1] = 500 * float.Parse(mlType) / 500; labQt.QDStep[index, 2] = 0; index++;
        labQt.QDStep[index, 0] = 15; labQt.QDStep[index, 1] = 650 * float.Parse(mlType) / 500; labQt.QDStep[index, 2] = 0;

        // The last HVStep volume times 0.000001; for SBMlF, 650 gives 0.00065. This must come
        // after HVStep is built and before initGasDX receives the container.
        labObj.chemContainer.fMaxV = labQt.HVStep[labQt.HVCount - 1, 1] * 0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labQt.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labQt.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labQt.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labQt.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // For each of the four systems, the emission and shape modules are cached on labQt and the
        // system is stopped at startup.
        labQt.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labQt.emSolidQiPao = labQt.psSolidQiPao.emission;
        labQt.shapeSolidQiPao = labQt.psSolidQiPao.shape;
        labQt.psSolidQiPao.Stop();

        labQt.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labQt.emLiquidQiPao = labQt.psLiquidQiPao.emission;
        labQt.shapeLiquidQiPao = labQt.psLiquidQiPao.shape;
        labQt.psLiquidQiPao.Stop();

        labQt.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labQt.emChenDianTypeA = labQt.psChenDianTypeA.emission;
        labQt.shapeChenDianTypeA = labQt.psChenDianTypeA.shape;
        labQt.psChenDianTypeA.Stop();

        labQt.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labQt.emChenDianTypeB = labQt.psChenDianTypeB.emission;
        labQt.shapeChenDianTypeB = labQt.psChenDianTypeB.shape;
        labQt.psChenDianTypeB.Stop();

        // Rotation is reset to identity before Rotate, so the stored Euler angles are applied
        // absolutely rather than added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // The restored transform and velocity are checked against the limits from Awake before the
        // link positions are refreshed.
        FixPosition(labObj);
        FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// The four systems are passed with their children's local positions and mode values 0, 0, 1
    /// and 2. Running after Update, they see this frame's final transform.
    /// </summary>
    void LateUpdate() //摄像机之后
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    void Update()
    {
        // While an iTween component is attached, the object is moved to the Obj3DForCamera layer,
        // and ShowLine.IsResUse is set if this object is ShowLine.UseObj.
        if (this.gameObject.GetComponent<iTween>() != null)
        {
            this.gameObject.layer = LayerMask.NameToLayer(FontName.Obj3DForCamera);

            //+++++++++++++++++++++摄像机效果
            if (ShowLine.UseObj == this.gameObject)
            {
                ShowLine.IsResUse = true;
            }
        }

        //+++++++++++++++++++++倾倒时对准目标
        if (labObj.labRongQi.isTalmeRel && labObj.chemContainer.all_yeti_tiji > 0)
        {
            // Alignment runs only while isTalmeRel is set and there is liquid volume. The ray
            // starts at talmeRelPoint in world space and goes 0.05 units along world -x; only a
            // collider named SBTalmeRelTarget counts as a hit.
            Vector3 pos = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
            Ray ray = new Ray(pos, Vector3.left);
            RaycastHit hit;
            GameObject gmeTarget = null;
            if (Physics.Raycast(ray, out hit, 0.05f))
            {
                if (hit.collider.gameObject.name == FontName.SBTalmeRelTarget)
                {
                    gmeTarget = hit.collider.gameObject;
                }
            }

            // The target's local x angle must exceed 270, and no tween may already be running, so
            // at most one move runs at a time.
            if (gmeTarget != null && gmeTarget.transform.localEulerAngles.x > 270)
            {
                if (this.gameObject.GetComponent<iTween>() == null)
                {
                    // The goal puts pos at the target position plus (-0.01, 0.05, 0), shifted to
                    // the object origin. Example: pos (0.1, 0.2, 0), object at the origin and
                    // target at (0.3, 0.1, 0) give the destination (0.19, -0.05, 0), reached over
                    // 0.5 seconds.
                    iTween.MoveTo(this.gameObject, gmeTarget.transform.position + new Vector3(-0.01f, 0.05f, 0) - pos + this.transform.position, 0.5f);
                }
            }
        }

        labObj.chemContainer.isMiFeng = false;

        //---------------------菜单状态
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entry 0 is re-enabled each frame and set to 0 if isMiFeng, isTalmeRel or isDaoZhi is
            // set or linkedBys is non-empty; an entry in the Hide state is left unchanged.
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

            // Entry 1 follows the opposite rule: it is enabled only while isDaoZhi or isTalmeRel
            // is set, and otherwise set to 0.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        //调用初始化反应
        labObj.labRongQi.DrawAll(labObj,
            ref gmeLiquidMesh, ref gmeGasMesh,
            ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);

        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        // These handlers run after all drawing, and the mass below is computed after them.
        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        //+++++++++++++++++++获得当前质量
        labObj.mass = 0;

        // Mass is rebuilt from zero each frame: Rigidbody mass, plus all_zhi_liang × 0.001, minus
        // all_fuli. Example: 0.1 + 50 × 0.001 - 0.01 = 0.14. Then the mass of each linked-by
        // object is added.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }

        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        {
            List<LinkedBy>.Enumerator i = labObj.linkedBys.GetEnumerator();
            while (i.MoveNext())
            {
                LabObject labObjForQuery = FindLabObjectByGuid(i.Current.linkByGuid);
                // A linked object's mass is left out only while the mouse is down and that object
                // is on the InAndOutHer layer.
                if (Lab3D.mouseState != MouseState.MouseDown || labObjForQuery.gmeObj.layer != LayerMask.NameToLayer(FontName.InAndOutHer))
                {
                    labObj.mass += labObjForQuery.mass;
                }
            }
        }

        //++++++++++++++++++++++调试界面
        if (gmeTextNoraml != null)
        {
            // Keeps the text at gmePointText's screen position through the main camera.
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        //++++++++++++++++++++是否关闭物理属性,让判定物体更准确
        if ((gmeObjMain.layer == LayerMask.NameToLayer(FontName.InAndOutHer) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            // Physics is paused while this object is on InAndOutHer with the mouse down, or while
            // isTalmeRel is set: gravity off, Rigidbody asleep and velocity zero.
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = false;
                rb.Sleep();
                rb.velocity = new Vector3(0, 0, 0);
            }

            // In that same state the debug text is destroyed unless Lab3D.isMouseCtrlButton is
            // set.
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        else if (rb != null)
        {
            // Otherwise the settings saved in Awake are restored and the horizontal velocity is
            // cleared, keeping only its y part.
            rb.useGravity = labObj.isUseGravity;
            rb.isKinematic = labObj.isKinematic;
            rb.WakeUp();
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
        }

        // The body casts shadows only when Lab3D.isAlwaysShowShadow is set or the object is on the
        // InAndOutHer layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(FontName.InAndOutHer))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;// 阴影
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;// 无阴影
        }

        //---------联动
        UpdateLinkByPropertys();
        // Order matters: positions are refreshed, links are resolved and the transform is snapped.
        // Then limits are applied and positions are refreshed again, so the stored link positions
        // match the corrected transform.
        UpdateLinkToPropertys();
        UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        FixPosition(labObj);
        FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }

    //---1. 获得操作位置及移动位置
    public void UpdateLinkByPropertys()
    {
        // Index 0 is the TCBoxA entry and index 1 the body entry from Awake; changing the order of
        // those Add calls would swap which position each receives.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position; //物体中心

        labObj.linkByPropertys[1].position = this.transform.position; //物体
    }

    //---2.  连入位置使用Update
    public void UpdateLinkToPropertys()
    {
        foreach (LinkToProperty ltp in labObj.linkToPropertys)
        {
            // Every link-to point takes the object's world position, replacing the positions set
            // in Awake.
            ltp.position = labObj.gmeObj.transform.position;
        }
    }

    //---3.  获得连出 位置
    public void UpdateTransFormForLink()
    {

        // Links do not move the object while it is on InAndOutHer with the mouse down, and the
        // menu center is not refreshed on that path.
        if (gmeObjMain.layer == LayerMask.NameToLayer(FontName.InAndOutHer) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (LinkedTo lt in labObj.linkedTos)
        {
            // For any link type other than TCBoxB, the object is made kinematic and placed at the
            // link-by position plus the stored relative offset; with several such links, the last
            // one processed decides the position.
            if (lt.linkType != FontName.TCBoxB)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(FontName.InAndOutHer) || labObj.linkedTos.Count == 1)
            {
                // For TCBoxB, only z is copied from the linked object, and only when this object
                // is on InAndOutHer or has exactly one linkedTo entry; a guid that finds no object
                // is skipped.
                LabObject labForChuang = FindLabObjectByGuid(lt.guid);
                GameObject gmeChuang;
                if (labForChuang != null)
                {
                    gmeChuang = labForChuang.gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                                                                         labObj.gmeObj.transform.position.y,
                                                                         gmeChuang.transform.position.z);
                }
            }
        }


        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
}
