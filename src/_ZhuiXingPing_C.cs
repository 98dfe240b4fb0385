/*
 * Sets up and runs one container object in the lab scene. Awake resolves child objects by name
 * prefix, picks mlType and halfR from the object's own name, renames it with a shared counter, and
 * fills a LabObjectChem record with limits, link properties and a seven-entry menu before adding
 * it to Lab3D.labObjs. Start stops the particle systems, fills the labRongQi step tables scaled
 * from the body's scale, builds the initial mesh and applies the first frame by calling Update
 * directly. Each frame, Update recomputes the sealed state, menu states, drawing, mass and fire,
 * flare and smoke effects, then re-applies links. LateUpdate carries world particles inside the
 * container along with its movement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;

public class _ZhuiXingPing_C : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeBody;

    GameObject gmeTextNoraml;

    GameObject gmePointText;

    GameObject linkByCenter;

    GameObject gmeLiquidMesh;
    /// <summary>
    /// Body x scale divided by 2.751778; it equals 1 at that scale and scales the HRStep table, the
    /// bottom heights and the menu position.
    /// </summary>
    float initMeshScale = 0;
    /// <summary>
    /// Body x scale divided by 4.70577; it scales the HVStep heights, the solid-angle offsets and
    /// the top-of-container values set in Start.
    /// </summary>
    float initOtherScale = 0;
    GameObject gmeGasMesh;

    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children, looked up as the same prefix followed by the digits 0 through 9.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public and read without a null check; it must be assigned before Start calls Stop on it.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;
    public GameObject gmePointLight;
    public GameObject gmeFire_P;
    public GameObject gmeFlare_P;
    public GameObject gmeSmoke_P2O5;
    GameObject gmeRongQi;

    /// <summary>
    /// These are taken from the public GameObjects in Start, so those objects must each carry a
    /// ParticleSystem.
    /// </summary>
    ParticleSystem psFire_P;
    ParticleSystem psFlare_P;
    ParticleSystem psSmoke_P2O5;

    LabObjectChem labObj;
    /// <summary>
    /// Numeric string set from the name prefix in Awake; Start parses it with float.Parse to scale
    /// the volume columns.
    /// </summary>
    string mlType;
    /// <summary>
    /// Margin taken off the desktop bounds on x and z only; it stays 0 if no name prefix matched.
    /// </summary>
    float halfR;
    void Awake()
    {
        //加载模型
        gmeObjMain = gameObject;
        // Each child reference is resolved once here and reused by Start, Update and LateUpdate
        // without further lookups.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(53218));
        gmeRongQi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(91926));

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, StringUtil.GetString(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, StringUtil.GetString(31756));
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, StringUtil.GetString(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, StringUtil.GetString(31842));

        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(35554));

        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(39114));

        // The post-increment gives the new name the current counter value and then advances the
        // shared counter; if the counter is 5, the name ends in 5 and the counter becomes 6, which
        // is why showName below uses ObjNameNO - 1.
        if (gmeObjMain.name.StartsWith(StringUtil.GetString(58800)))
        {
            mlType = StringUtil.GetString(40562);
            gmeObjMain.name = StringUtil.GetString(58840) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(StringUtil.GetString(58880)))
        {
            mlType = StringUtil.GetString(48522);
            gmeObjMain.name = StringUtil.GetString(58920) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(StringUtil.GetString(58960)))
        {
            mlType = StringUtil.GetString(35336);
            gmeObjMain.name = StringUtil.GetString(59000) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(StringUtil.GetString(59040)))
        {
            mlType = StringUtil.GetString(35882);
            gmeObjMain.name = StringUtil.GetString(59080) + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(31940));
        // Read after gmeBody is found; a body x scale of 5.503556 gives initMeshScale 2.
        initMeshScale = gmeBody.transform.localScale.x / 2.751778f;
        initOtherScale = gmeBody.transform.localScale.x / 4.70577f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(31980));
        // The size is fixed at 10 to match the loop and the ten names it builds.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringUtil.GetString(32012) + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = StringUtil.GetString(59206) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // These branches compare against the same string ids used to set mlType above, so each
        // name prefix maps to one prefab name, type and halfR.
        if (mlType == StringUtil.GetString(40562))
        {
            labObj.prefabName = StringUtil.GetString(59216);
            labObj.type = StringUtil.GetString(24112);
            halfR = 0.03f;
        }
        else if (mlType == StringUtil.GetString(48522))
        {
            labObj.prefabName = StringUtil.GetString(59306);
            labObj.type = StringUtil.GetString(24150);
            halfR = 0.034f;
        }
        else if (mlType == StringUtil.GetString(35336))
        {
            labObj.prefabName = StringUtil.GetString(59396);
            labObj.type = StringUtil.GetString(24188);
            halfR = 0.04f;
        }
        else if (mlType == StringUtil.GetString(35882))
        {
            labObj.prefabName = StringUtil.GetString(59486);
            labObj.type = StringUtil.GetString(59040);
            halfR = 0.05f;
        }
        else
        {
            // With no match, prefabName and type stay unset and halfR stays 0, so the position
            // limits below are the full desktop bounds.
            Debug.LogError(StringUtil.GetString(59700));
        }

        // The pose captured here is written back to the transform in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        //设置是否启用重力
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // The Rigidbody's mass is read directly, so the object must have a Rigidbody when Awake
        // runs.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        //位置与角度限制
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Only x and z are shrunk: with halfR 0.03 and desktopMin.x -0.5, the x limit becomes
        // -0.47, while y keeps the desktop's own bounds.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about x and y is fixed and rotation about z is left free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //===============链接属性====================
        Lab3D.LinkByProperty labByP;
        Lab3D.LinkToProperty labTo;

        // One link-by slot that accepts at most one link within ±0.03 on x and z and ±0.05 on y;
        // its name prefix is the same id used to find linkByCenter, and UpdateLinkByPropertys
        // moves it to that child every frame.
        labByP = new Lab3D.LinkByProperty();
        labByP.linkType = StringUtil.GetString(23694);
        labByP.linkNameSW = StringUtil.GetString(39114);
        labByP.maxLinkCount = 1;
        labByP.rangeMin.x = -0.03f;
        labByP.rangeMax.x = 0.03f;
        labByP.rangeMin.y = -0.05f;
        labByP.rangeMax.y = 0.05f;
        labByP.rangeMin.z = -0.03f;
        labByP.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(labByP);

        // Seven link-to entries follow, all with the same name prefix and differing by link type
        // and by which axes are fixed at 0; each origin position is overwritten every frame by
        // UpdateLinkToPropertys.
        labTo = new Lab3D.LinkToProperty();
        labTo.linkType = StringUtil.GetString(19648);
        labTo.linkNameSW = StringUtil.GetString(31082);
        labTo.position = new Vector3(0, 0, 0);
        labTo.xRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.x = 0;
        labTo.yRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.y = 0;
        labTo.zRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.z = 0;
        labObj.linkToPropertys.Add(labTo);

        labTo = new Lab3D.LinkToProperty();
        labTo.linkType = StringUtil.GetString(19002);
        labTo.linkNameSW = StringUtil.GetString(31082);
        labTo.position = new Vector3(0, 0, 0);
        labTo.yRevType = Lab3D.RevType.DingDian;
        // Only this entry sets ryRevType and ry; ry is 0.02 for the first name type and 0.01 for
        // the other three.
        labTo.ryRevType = 1;
        labTo.rangeMin.y = 0;
        if (mlType == StringUtil.GetString(40562))
            labTo.ry = 0.02f;
        else
            labTo.ry = 0.01f;
        labObj.linkToPropertys.Add(labTo);

        labTo = new Lab3D.LinkToProperty();
        labTo.linkType = StringUtil.GetString(19610);
        labTo.linkNameSW = StringUtil.GetString(31082);
        labTo.position = new Vector3(0, 0, 0);
        labTo.yRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.y = 0;
        labObj.linkToPropertys.Add(labTo);

        labTo = new Lab3D.LinkToProperty();
        labTo.linkType = StringUtil.GetString(20812);
        labTo.linkNameSW = StringUtil.GetString(31082);
        labTo.position = new Vector3(0, 0, 0);
        labTo.xRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.x = 0;
        labTo.yRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.y = 0;
        labTo.zRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.z = 0;
        labObj.linkToPropertys.Add(labTo);

        labTo = new Lab3D.LinkToProperty();
        labTo.linkType = StringUtil.GetString(20844);
        labTo.linkNameSW = StringUtil.GetString(31082);
        labTo.position = new Vector3(0, 0, 0);
        labTo.xRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.x = 0;
        labTo.yRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.y = 0;
        labTo.zRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.z = 0;
        labObj.linkToPropertys.Add(labTo);

        labTo = new Lab3D.LinkToProperty();
        labTo.linkType = StringUtil.GetString(20206);
        labTo.linkNameSW = StringUtil.GetString(31082);
        labTo.position = new Vector3(0, 0, 0);
        labTo.xRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.x = 0;
        labTo.yRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.y = 0;
        labTo.zRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.z = 0;
        labObj.linkToPropertys.Add(labTo);

        labTo = new Lab3D.LinkToProperty();
        labTo.linkType = StringUtil.GetString(19632);
        labTo.linkNameSW = StringUtil.GetString(31082);
        labTo.position = new Vector3(0, 0, 0);
        labTo.yRevType = Lab3D.RevType.DingDian;
        labTo.rangeMin.y = 0;
        labObj.linkToPropertys.Add(labTo);

        Lab3D.AddTCBoxA(labObj, StringUtil.GetString(31082));

        //菜单
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        //设置显示菜单文字，设置对应的指向为-1
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        // iCount and both arrays must all have length 7. Entries 0, 1 and 6 start hidden and the
        // rest start at state 2; Update's auto-control skips entries 0 and 1 while they are
        // hidden.
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = StringUtil.GetString(32156);
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = StringUtil.GetString(32264);
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = StringUtil.GetString(32374);
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = StringUtil.GetString(32478);
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = StringUtil.GetString(32584);
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = StringUtil.GetString(21320);
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = StringUtil.GetString(19370);
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;

        labObj.settingDialogName = StringUtil.GetString(32692);
        // Registered only after every field above is filled.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        psParticleSteam.Stop();
        // The fire object is detached from the hierarchy, so it no longer follows the parent;
        // Update copies gmeRongQi's position onto it each frame instead.
        gmeFire_P.transform.SetParent(null);
        (Resources.Load(StringUtil.GetString(46768), typeof(Material)) as Material).renderQueue = 2010;

        psFire_P = gmeFire_P.GetComponent<ParticleSystem>();
        psFlare_P = gmeFlare_P.GetComponent<ParticleSystem>();
        psSmoke_P2O5 = gmeSmoke_P2O5.GetComponent<ParticleSystem>();
        psFire_P.Stop();
        psFlare_P.Stop();
        psSmoke_P2O5.Stop();

        // Heating starts off; Update plays the fire only on the change from this state to hot.
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        // Joins the shared list that LateUpdate walks to move particles with containers; OnDestroy
        // removes it again.
        Lab3D.psWorlds.Add(psSmoke_P2O5);

        int i = 0;
        // Nine rows of two values, with the first column rising from 0.002 to 0.1005 before
        // scaling; the table must be complete before CreatInitMesh is called below.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[i, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0241f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0272f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0286f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.008f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0298f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0305f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.012f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0308f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.0783f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.011f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.095f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.011f * initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.1005f * initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0125f * initMeshScale;
        i++;

        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Ten rows. The first column holds heights, with row 0 scaled by initMeshScale and the
        // rest by initOtherScale. The second column is k * mlType / 500 for k from 0 to 580; if
        // mlType parsed to 100, the rows run 0, 20, 40 and so on up to 116.
        labObj.labRongQi.HVCount = 10;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        i = 0;
        labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[i, 1] = 0;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0203f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 100 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0372f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 200 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0474f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 250 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0603f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 300 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0732f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 350 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0889f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 400 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.1041f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 450 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.1232f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 500 * float.Parse(mlType) / 500f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.172f * initOtherScale;
        labObj.labRongQi.HVStep[i, 1] = 580 * float.Parse(mlType) / 500f;
        i++;

        // Seven rows of three: the first column falls from 105 to 30, the second reuses the same
        // mlType-scaled series as HVStep (without the 250 and 450 steps), and the third is always
        // 0.
        labObj.labRongQi.QDCount = 7;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        i = 0;
        labObj.labRongQi.QDStep[i, 0] = 105f;
        labObj.labRongQi.QDStep[i, 1] = 0;
        labObj.labRongQi.QDStep[i, 2] = 0;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 92f;
        labObj.labRongQi.QDStep[i, 1] = 100 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[i, 2] = 0;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 83.43069f;
        labObj.labRongQi.QDStep[i, 1] = 200 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[i, 2] = 0;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 76.8317f;
        labObj.labRongQi.QDStep[i, 1] = 300 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[i, 2] = 0;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 70.9f;
        labObj.labRongQi.QDStep[i, 1] = 400 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[i, 2] = 0;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 61f;
        labObj.labRongQi.QDStep[i, 1] = 500 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[i, 2] = 0;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 30f;
        labObj.labRongQi.QDStep[i, 1] = 580 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[i, 2] = 0;

        // Three symmetric rows: -105 maps to +0.04 * initOtherScale, 0 maps to 0, and 105 maps to
        // -0.04 * initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        i = 0;
        labObj.labRongQi.QDSolidStep[i, 0] = -105;
        labObj.labRongQi.QDSolidStep[i, 1] = 0.04f * initOtherScale;
        i++;
        labObj.labRongQi.QDSolidStep[i, 0] = 0;
        labObj.labRongQi.QDSolidStep[i, 1] = 0;
        i++;
        labObj.labRongQi.QDSolidStep[i, 0] = 105;
        labObj.labRongQi.QDSolidStep[i, 1] = -0.04f * initOtherScale;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0218f * initOtherScale, 0.1715f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        // Only the 0.172 part is scaled; the extra 0.05 is a fixed amount added on top.
        labObj.labRongQi.maxHeightQD = 0.172f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        // The axis top at 0.1719 sits just under the last HVStep height of 0.172, both scaled by
        // initOtherScale.
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1719f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.016f * initOtherScale;

        // Uses the last HVStep row, so that table must be filled first; a last value of 116 gives
        // fMaxV 0.000116. initGasDX runs after fMaxV is set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // Each of the four systems is cached with its emission and shape modules and then stopped,
        // so nothing emits until the draw calls start it.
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

        // Restores the pose captured in Awake by resetting rotation to identity and then rotating
        // by the stored Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Calls Update directly, so the first frame's links, drawing and mass are in place before
        // the first regular Update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    void LateUpdate()
    {
        // Runs on all four cached systems; the last argument is 0 for both bubble systems, 1 for
        // type A and 2 for type B.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);

        //位置或角度变化时，容器内的粒子跟随移动
        if (labObj.oldPosition != gameObject.transform.position || labObj.oldEulerAngles != gameObject.transform.eulerAngles)
        {
            Vector3 newPosition = gameObject.transform.position;
            Vector3 newEulerAngles = gameObject.transform.eulerAngles;
            foreach (ParticleSystem ps in Lab3D.psWorlds)
            {
                //粒子系统当前所有的粒子
                ParticleSystem.Particle[] m_Particles = new ParticleSystem.Particle[ps.particleCount];
                //粒子的数量
                int numParticlesAlive = ps.GetParticles(m_Particles);
                for (int i = 0; i < numParticlesAlive; i++)
                {
                    //回到原始位置
                    gameObject.transform.position = labObj.oldPosition;
                    gameObject.transform.eulerAngles = labObj.oldEulerAngles;
                    float hr;
                    if (LabRongQi.WorldPositionInWitchRongQiByHRStep(null, m_Particles[i].position, out hr) == labObj)
                    {
                        //计算点在物体内部的坐标
                        Vector3 localPosition = transform.InverseTransformPoint(m_Particles[i].position);
                        gameObject.transform.position = newPosition;
                        gameObject.transform.eulerAngles = newEulerAngles;
                        //计算粒子世界坐标
                        m_Particles[i].position = transform.TransformPoint(localPosition);
                    }
                }
                //设置回去
                ps.SetParticles(m_Particles, numParticlesAlive);
            }
            // A miss, or the last particle tested, can leave the old pose on the transform, so the
            // new pose is set once more here.
            gameObject.transform.position = newPosition;
            gameObject.transform.eulerAngles = newEulerAngles;
        }
        //记录原始位置
        labObj.oldPosition = gameObject.transform.position;
        labObj.oldEulerAngles = gameObject.transform.eulerAngles;

        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_P2O5);
    }

    void Update()
    {
        // Position and velocity are clamped here and again at the end, after link moves.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // Keeps the detached fire on the container.
        gmeFire_P.transform.position = gmeRongQi.transform.position;

        //判断是否密封
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject labLinkBy = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (Vector3.Distance(labLinkBy.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)
            {
                if (labLinkBy.name.StartsWith(StringUtil.GetString(36632)))
                {
                    labObj.chemContainer.isMiFeng = true;
                    break;
                }
                else if (labLinkBy.name.StartsWith(StringUtil.GetString(36660)))
                {
                    if (labLinkBy.linkedBys.Count > 0)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
                else if (labLinkBy.name.StartsWith(StringUtil.GetString(36688)))
                {
                    if (labLinkBy.linkedBys.Count > 1)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
                else if (labLinkBy.name.StartsWith(StringUtil.GetString(36716)))
                {
                    if (labLinkBy.linkedBys.Count > 2)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
            }
        }

        //判断是否自动控制菜单
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0)
                    labObj.labMenu.iMenuState[0] = 0;
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        //绘制气泡
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        // Type A and type B are passed as the two precipitate arguments, so both are drawn here.
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        //绘制蒸气
        if (labObj.chemContainer.isMiFeng)
            psParticleSteam.Stop();
        else
            labObj.labRongQi.DrawZhengQi(psParticleSteam);

        // Runs after drawing, on this frame's container state.
        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        //质量一直计算
        labObj.mass = 0;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        //links
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labTemp = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked object on that named layer is left out of the sum while the mouse is down.
            if (Lab3D.mouseState == MouseState.MouseDown && labTemp.gmeObj.layer == LayerMask.NameToLayer(StringUtil.GetString(2812)))
            {
                continue;
            }
            labObj.mass += labTemp.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While dragging on the named layer, the body is held still with gravity off, zero
        // velocity and Sleep. Otherwise, when isTalmeRel is true, the effects block below is
        // skipped. In all other cases the Rigidbody flags are restored and horizontal velocity is
        // cleared while vertical velocity is kept.
        bool isShowFire = true;
        if (gmeObjMain.layer == LayerMask.NameToLayer(StringUtil.GetString(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.labRongQi.isTalmeRel)
        {
            isShowFire = false;
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            //是否启用重力
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadow and flame logic run only when isShowFire is still true.
        if (isShowFire)
        {
            //阴影
            if (Lab3D.isAlwaysShowShadow)
                gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
            else if (gmeObjMain.layer == LayerMask.NameToLayer(StringUtil.GetString(2812)))
                gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
            else
                gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;

            //温度控制火焰
            if (labObj.chemContainer.wendu > 40)
            {
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO)
                    psFire_P.Play();
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            }

            // sma is one species' share of the total gas moles; an absent species or a total below
            // 1e-10 gives 0, which also avoids dividing by zero.
            float sma = 0f;
            float fMol = 0f;
            int index = labObj.chemContainer.GetYPIndex(StringUtil.GetString(38238));
            if (index != -1)
            {
                fMol = labObj.chemContainer.yp_mol[index];
            }
            if (labObj.chemContainer.all_qiti_mol < 1e-10)
                sma = 0f;
            else
                sma = fMol / labObj.chemContainer.all_qiti_mol;

            // With sma above 0.22 (for example 0.05 / 0.2 = 0.25), light, flare and smoke at rate
            // 75 are on. Between 0.1 and 0.22 (0.03 / 0.2 = 0.15), light and flare go off and the
            // smoke rate drops to 30 without a Play call. At 0.1 or below, heating returns to none
            // and all three stop.
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                if (sma > 0.22f)
                {
                    gmePointLight.GetComponent<Light>().enabled = true;
                    if (!psFlare_P.isPlaying)
                        psFlare_P.Play();
                    if (!psSmoke_P2O5.isPlaying)
                    {
                        psSmoke_P2O5.Play();
                    }
                    else
                    {
                        ParticleSystem.EmissionModule em = psSmoke_P2O5.emission;
                        em.enabled = true;
                        em.type = ParticleSystemEmissionType.Time;
                        em.rate = new ParticleSystem.MinMaxCurve(75f);
                    }
                }
                else if (sma > 0.1f)
                {
                    gmePointLight.GetComponent<Light>().enabled = false;
                    psFlare_P.Stop();
                    ParticleSystem.EmissionModule em = psSmoke_P2O5.emission;
                    em.enabled = true;
                    em.type = ParticleSystemEmissionType.Time;
                    em.rate = new ParticleSystem.MinMaxCurve(30f);
                }
                else
                {
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmePointLight.GetComponent<Light>().enabled = false;
                    psFire_P.Stop();
                    psFlare_P.Stop();
                    psSmoke_P2O5.Stop();
                }
            }
        }

        // A second species that is present but has no moles left turns heating, light and fire
        // off, and leaves the flare and smoke as they are.
        if (labObj.chemContainer.GetYPIndex(StringUtil.GetString(101766)) != -1)
        {
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(StringUtil.GetString(101766))] <= 0)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmePointLight.GetComponent<Light>().enabled = false;
                psFire_P.Stop();
            }
        }

        // Inside a parent's liquid, every effect stops and heating is cleared, regardless of the
        // checks above.
        if (labObj.chemContainer.isInParentLiquid)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmePointLight.GetComponent<Light>().enabled = false;
            psFire_P.Stop();
            psFlare_P.Stop();
            psSmoke_P2O5.Stop();
        }

        // Pinning the temperature at 400 keeps it above 40, so hot heating continues until one of
        // the stop conditions clears it.
        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
        {
            labObj.chemContainer.wendu = 400;
        }

        // Link properties are refreshed before the links are applied, then the position is clamped
        // and the properties are refreshed again so the stored positions match the final pose.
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
        // Index 0 is the single link-by entry added in Awake.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty lTo in labObj.linkToPropertys)
        {
            // Every link-to entry takes the object's own position.
            lTo.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Links do not move the object while it is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer(StringUtil.GetString(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        // Links of other types make the body kinematic and snap it to the linked position plus its
        // offset. The named type only copies the linked object's z, and only on the named layer or
        // when it is the sole link. With several links, the last snap wins.
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != StringUtil.GetString(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(StringUtil.GetString(2812))
                || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    GameObject gmeLinkTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                        labObj.gmeObj.transform.position.y, gmeLinkTo.transform.position.z);
                }
            }
        }
    }

    void OnDestroy()
    {
        // Removing the smoke system keeps other containers' LateUpdate from walking it after this
        // object is gone.
        Lab3D.psWorlds.Remove(psSmoke_P2O5);
        // Destroys only the ParticleSystem component on the detached fire object; the GameObject
        // itself is not destroyed here.
        DestroyImmediate(psFire_P);
    }
}
