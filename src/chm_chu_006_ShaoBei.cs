/*
 * Sets up and runs one lab-scene object built on LabObjectChem. Awake picks a variant from the
 * GameObject's name prefix and renames the object. It then fills labObj with movement limits, six
 * link properties, a menu and a collision box, and adds it to Lab3D.labObjs. Start runs after
 * Awake in Unity, so it can rely on the children and mlType found there; it builds the labRongQi
 * tables (HRStep, HVStep, QDStep, QDSolidStep) and wires four particle systems. Update then runs
 * each frame and LateUpdate after it, both working on the shared labObj state, and Start also
 * calls Update once directly so that state is drawn before the first frame.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

public class chm_chu_006_ShaoBei : MonoBehaviour
{
    /// <summary>
    /// The GameObject this script sits on; Awake renames it, and every child lookup searches under
    /// it.
    /// </summary>
    private GameObject gmeObjMain;
    /// <summary>
    /// Its localScale.x sets both scale factors in Awake, and its Renderer gets its shadow mode set
    /// each frame in Update.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Its world position is copied into labMenu.screen2DCenterPosition at the end of Update and of
    /// UpdateTransFormForLink.
    /// </summary>
    private GameObject gmeScreen2DCenter;
    /// <summary>
    /// When gmeTextNoraml is set, Update places it at the screen position of gmePointText each
    /// frame.
    /// </summary>
    private GameObject gmeTextNoraml = null,gmePointText; 
    /// <summary>
    /// initMeshScale is the body's x-scale divided by 0.3 and initOtherScale is it divided by
    /// 0.513; with an x-scale of 0.3 they are 1 and about 0.585.
    /// </summary>
    private float initMeshScale, initOtherScale;

    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children found by the names kl0 to kl9, passed by ref to DrawAll together with the
    /// liquid, gas and powder meshes.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;
    /// <summary>
    /// Start hands the ParticleSystem of each of these four children to labRongQi, and LateUpdate
    /// passes each child's localPosition to PSXiuZheng.
    /// </summary>
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public, so it is assigned outside this code; Start stops it, and Update passes it to
    /// DrawZhengQi only while chemContainer.isMiFeng is false after the draw calls.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;


    /// <summary>
    /// The state every method here reads and writes; Awake registers it in Lab3D.labObjs.
    /// </summary>
    private LabObjectChem labObj;
    /// <summary>
    /// One of five codes picked by name prefix in Awake; if no prefix matches it stays null, both
    /// Awake and Start log an error, and float.Parse of it in Start throws ArgumentNullException.
    /// </summary>
    private string mlType;

    /// <summary>
    /// Margin taken off the desktop X and Z bounds in the position limits, for example 0.025 for
    /// "40562"; it stays 0 when mlType matches no branch.
    /// </summary>
    private float halfR;
    /// <summary>
    /// Child named with prefix "PS"; its direct children fill PaS in Start.
    /// </summary>
    private GameObject gmePS;
    private ParticleSystem[] PaS;
    /// <summary>
    /// Count of PaS entries filled in Start; both loops in Update run only up to it.
    /// </summary>
    private int Index;
    /// <summary>
    /// When true, Update sets playbackSpeed to 0 on every playing PaS entry, whatever isDaoZhi is.
    /// </summary>
    public bool _Stop;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        gmeObjMain = this.gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "");
        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "node_xy_point");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "par_liu");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "chm_ps_qipao");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_CD");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "par_guo");
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "text_lingqujuewedge");
        // The prefix test runs on the old name, and each branch then renames the object with
        // Lab3D.ObjNameNO post-incremented, so each matched instance takes the next counter value;
        // labObj.name copies the new name below.
        if (gmeObjMain.name.StartsWith("coni10_fenmo"))
        {
            mlType = "40562";
            gmeObjMain.name = "48462" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("coni04_fenmo"))
        {
            mlType = "48522";
            gmeObjMain.name = "48532" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("par03_fenmo"))
        {
            mlType = "48592";
            gmeObjMain.name = "48602" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("hmi02_xiyehao4"))
        {
            mlType = "35336";
            gmeObjMain.name = "hmi02_xiyehao4_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("coni01_fenmo"))
        {
            mlType = "35882";
            gmeObjMain.name = "48722" + Lab3D.ObjNameNO++;
        }
        // These two factors scale every size table in Start, so they must be set before Start
        // runs, which Awake guarantees.
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        initOtherScale = 1 * gmeBody.transform.localScale.x / 0.513f;
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "node_li_mesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "node_gu_mesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "fenmo");
        // Fixed at ten slots; each slot holds whatever the lookup returns for that name.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "kl" + i);
        gmePS = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS");

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // ObjNameNO - 1 is the number just used in the rename: if the counter was 5, the name ends
        // in 5, the counter becomes 6 and showName ends in 5. With no matching branch the counter
        // is unchanged and the previous number is reused.
        labObj.showName = "实验药品" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so the container can reach its owning lab object.
        labObj.chemContainer.labObj = labObj;

        // Second choice on mlType sets prefabName, type and halfR; an unknown mlType only logs and
        // leaves halfR at 0, so the limits below use the full desktop.
        if (mlType == "40562")
        {
            labObj.prefabName = "FenMoChem2";
            labObj.type = "48840";
            halfR = 0.025f;
        }
        else if (mlType == "48522")
        {
            labObj.prefabName = "48868";
            labObj.type = "48948";
            halfR = 0.03f;
        }
        else if (mlType == "48592")
        {
            labObj.prefabName = "48976";
            labObj.type = "49056";
            halfR = 0.0325f;
        }
        else if (mlType == "35336")
        {
            labObj.prefabName = "FenMoChem1";
            labObj.type = "49164";
            halfR = 0.035f;
        }
        else if (mlType == "35882")
        {
            labObj.prefabName = "49192";
            labObj.type = "49272";
            halfR = 0.0425f;
        }
        else
        {
            Debug.LogError("49300");
        }

        // Start resets the transform to these recorded values.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Copies the Rigidbody settings into labObj; without a Rigidbody the object counts as
        // non-gravity, non-kinematic with mass 1.
        Rigidbody rigidbody;
        rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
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

        // Position is kept in an interval: X and Z are narrowed by halfR on both sides and Y is
        // not; with desktopMin.x -0.5 and halfR 0.03 the minimum x is -0.47.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // X and Y rotation are fixed and Z is free; Update switches limitMinEulerAngles to (0, 0,
        // 180) while isDaoZhi holds.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // The limit values hold X and Z velocity at 0 and let Y range from -10 to 0.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        // Six link properties follow, each with its own linkType code and DingDian rev types on
        // chosen axes; their (0, 0, 0) positions are overwritten by UpdateLinkToPropertys in Start
        // and every Update.
        Lab3D.LinkToProperty todA;

        todA = new Lab3D.LinkToProperty();
        todA.linkType = "19648";
        todA.linkNameSW = "";
        todA.position = new Vector3(0, 0, 0);
        todA.xRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.x = 0;
        todA.yRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.y = 0;
        todA.zRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.z = 0;
        labObj.linkToPropertys.Add(todA);

        todA = new Lab3D.LinkToProperty();
        todA.linkType = "19002";
        todA.linkNameSW = "";
        todA.position = new Vector3(0, 0, 0);
        todA.yRevType = Lab3D.RevType.DingDian;
        // This entry also sets a Y rotation rate: 1/50 = 0.02 for "40562", 1/100 = 0.01 for every
        // other mlType.
        todA.ryRevType = 1;
        todA.rangeMin.y = 0;
        if (mlType == "40562")
            todA.ry = 1 / 50f;
        else
            todA.ry = 1 / 100f;
        labObj.linkToPropertys.Add(todA);

        todA = new Lab3D.LinkToProperty();
        todA.linkType = "19610";
        todA.linkNameSW = "";
        todA.position = new Vector3(0, 0, 0);
        todA.yRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.y = 0;
        labObj.linkToPropertys.Add(todA);

        todA = new Lab3D.LinkToProperty();
        todA.linkType = "20812";
        todA.linkNameSW = "";
        todA.position = new Vector3(0, 0, 0);
        todA.xRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.x = 0;
        todA.yRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.y = 0;
        todA.zRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.z = 0;
        labObj.linkToPropertys.Add(todA);

        todA = new Lab3D.LinkToProperty();
        todA.linkType = "20844";
        todA.linkNameSW = "";
        todA.position = new Vector3(0, 0, 0);
        todA.xRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.x = 0;
        todA.yRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.y = 0;
        todA.zRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.z = 0;
        labObj.linkToPropertys.Add(todA);

        todA = new Lab3D.LinkToProperty();
        todA.linkType = "19632";
        todA.linkNameSW = "";
        todA.position = new Vector3(0, 0, 0);
        todA.yRevType = Lab3D.RevType.DingDian;
        todA.rangeMin.y = 0;
        labObj.linkToPropertys.Add(todA);

        Lab3D.AddTCBoxA(labObj, "");

        labObj.isMenuEnable = true;
        // Eight menu entries offset by 30 * initMeshScale; Update rewrites states 1 and 7 every
        // frame while isMenuAutoControl is set.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 8;
        labObj.labMenu.strMenu = new string[8];
        labObj.labMenu.iMenuState = new int[8];
        labObj.labMenu.strMenu[0] = "40562";
        labObj.labMenu.iMenuState[0] = 0;
        labObj.labMenu.strMenu[1] = "35336";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "48522";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "10713";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "10803";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "10837";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "10871";
        labObj.labMenu.iMenuState[6] = 0;
        labObj.labMenu.strMenu[7] = "10873";
        labObj.labMenu.iMenuState[7] = LabMenu.MENU_STATE_ENABLE;
        labObj.settingDialogName = "32692";

        // Registered last, after every field above is filled.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        psParticleSteam.Stop();
        // Fills PaS with one entry per child of the PS object. PaS is sized to the child count,
        // and Index counts how many entries were filled; Update loops only up to Index.
        PaS = new ParticleSystem[gmePS.transform.childCount];
        foreach (Transform child in gmePS.transform)
        {
            PaS[Index] = child.GetComponent<ParticleSystem>();
            Index++;
        }

        // Nine rows of two values, all scaled by initMeshScale and both columns rising row by row;
        // at scale 1 row 0 is (0.002, 0.0159). The table is complete before CreatInitMeshShaoBei
        // runs.
        int st = 0;
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[st, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.0159f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.0195f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.0213f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.0229f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.008f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.0236f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.024f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.056f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.0249f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.064f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.026f * initMeshScale;
        st++;
        labObj.labRongQi.HRStep[st, 0] = 0.0688f * initMeshScale;
        labObj.labRongQi.HRStep[st, 1] = 0.0267f * initMeshScale;
        st++;

        labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);

        // Three rows of angle and offset: -90 with +0.04, 0 with 0 and 90 with -0.04, the offsets
        // scaled by initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 90;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        labObj.labRongQi.yBottomQD = 0.002f*initMeshScale;
        // The 0.05 term is added unscaled, so only the first part follows the body scale.
        labObj.labRongQi.maxHeightQD = 0.1172f* initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f* initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f* initOtherScale;

        // Per variant the first column is a height and the second a rising value. The first row is
        // 0.002 * initMeshScale with 0, and the last height is 0.1172 * body x-scale / 0.513,
        // which equals 0.1172 * initOtherScale. The middle heights, and every height of "35882"
        // after its first row, are not scaled.
        if (mlType == "40562")
        { 
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            st = 0;
            labObj.labRongQi.HVStep[st, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[st, 1] = 0;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.01475f;
            labObj.labRongQi.HVStep[st, 1] = 20;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.05693f;
            labObj.labRongQi.HVStep[st, 1] = 100;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[st, 1] = 125;
        }
        else if (mlType == "35336")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            st = 0;
            labObj.labRongQi.HVStep[st, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[st, 1] = 0;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.0216f;
            labObj.labRongQi.HVStep[st, 1] = 50;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.0789f;
            labObj.labRongQi.HVStep[st, 1] = 250;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[st, 1] = 310;
        }
        else if (mlType == "48522")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            st = 0;
            labObj.labRongQi.HVStep[st, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[st, 1] = 0;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.01882f;
            labObj.labRongQi.HVStep[st, 1] = 30;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.06692f;
            labObj.labRongQi.HVStep[st, 1] = 150;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[st, 1] = 185;
        }
        else if (mlType == "48592")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            st = 0;
            labObj.labRongQi.HVStep[st, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[st, 1] = 0;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.01937f;
            labObj.labRongQi.HVStep[st, 1] = 40;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.0724f;
            labObj.labRongQi.HVStep[st, 1] = 200;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[st, 1] = 250;
        }
        else if (mlType == "35882")
        {
            labObj.labRongQi.HVCount = 7;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            st = 0;
            labObj.labRongQi.HVStep[st, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[st, 1] = 0;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.0262f;
            labObj.labRongQi.HVStep[st, 1] = 100;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.04419f;
            labObj.labRongQi.HVStep[st, 1] = 200;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.0622f;
            labObj.labRongQi.HVStep[st, 1] = 300;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.0802f;
            labObj.labRongQi.HVStep[st, 1] = 400;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.0982f;
            labObj.labRongQi.HVStep[st, 1] = 500;
            st++;
            labObj.labRongQi.HVStep[st, 0] = 0.1172f;
            labObj.labRongQi.HVStep[st, 1] = 650;
        }
        else
        {
            // On an unknown mlType, HVStep and HVCount are left as they were, yet the fMaxV line
            // below still reads HVStep.
            Debug.LogError("49322");
        }

        // Eight rows: the angle falls from 90 to 15 and the second column is k * mlType / 500 for
        // k = 0, 20, 100, 250, 350, 400, 500, 650. For "48522", row 1 is 20 * 48522 / 500 =
        // 1940.88; the third column is always 0.
        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        st = 0;
        labObj.labRongQi.QDStep[st, 0] = 90;
        labObj.labRongQi.QDStep[st, 1] = 0;
        labObj.labRongQi.QDStep[st, 2] = 0;
        st++;
        labObj.labRongQi.QDStep[st, 0] = 70;
        labObj.labRongQi.QDStep[st, 1] = 20 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[st, 2] = 0;
        st++;
        labObj.labRongQi.QDStep[st, 0] = 60;
        labObj.labRongQi.QDStep[st, 1] = 100 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[st, 2] = 0;
        st++;
        labObj.labRongQi.QDStep[st, 0] = 50;
        labObj.labRongQi.QDStep[st, 1] = 250 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[st, 2] = 0;
        st++;
        labObj.labRongQi.QDStep[st, 0] = 40;
        labObj.labRongQi.QDStep[st, 1] = 350 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[st, 2] = 0;
        st++;
        labObj.labRongQi.QDStep[st, 0] = 30;
        labObj.labRongQi.QDStep[st, 1] = 400 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[st, 2] = 0;
        st++;
        labObj.labRongQi.QDStep[st, 0] = 20;
        labObj.labRongQi.QDStep[st, 1] = 500 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[st, 2] = 0;
        st++;
        labObj.labRongQi.QDStep[st, 0] = 15;
        labObj.labRongQi.QDStep[st, 1] = 650 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[st, 2] = 0;

        // Taken from the last HVStep row times 0.000001, for example 310 for "35336" gives
        // 0.00031; initGasDX runs only after it is set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // For each of the four particle systems its emission and shape modules are stored in
        // labRongQi, and the system is stopped so nothing plays until the draw calls start it.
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
        // Resetting to identity before Rotate makes the result equal eulerAngles0 instead of
        // adding to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps and links are brought up to date, and Update is then called by hand so the meshes
        // and menu states exist before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }
    /// <summary>
    /// Runs after every Update; it passes each particle system with its child's localPosition and a
    /// mode of 0, 0, 1 or 2 to PSXiuZheng.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        Rigidbody rigidbody;
        int i,j;

        // The second loop runs after the first and overrides it, so the PS children play at 0.02
        // speed only while gmePS is active, isDaoZhi is true and _Stop is false; otherwise playing
        // children are frozen at 0.
        if (gmePS.activeSelf)
        {
            for (i = 0; i < Index; i++)
            {
                if (PaS[i].isPlaying)
                {
                    PaS[i].playbackSpeed = 0.02f;
                }
            }
        }
        if (!labObj.labRongQi.isDaoZhi || _Stop)
        {
            for (j = 0; j < Index; j++)
            {
                if (PaS[j].isPlaying)
                {
                    PaS[j].playbackSpeed = 0;
                }
            }
        }

        // Under menu auto-control, isDaoZhi turns the object 180 degrees about Z, locks the
        // rotation minimum to match, disables menu entry 7 and gravity, and keeps the object at y
        // 0.0724 or higher. Otherwise all of these are restored.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labRongQi.isDaoZhi)
            {
                labObj.labMenu.iMenuState[7] = 0;
                labObj.limitMinEulerAngles = new Vector3(0, 0, 180);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
                labObj.isUseGravity = false;
                if (gmeObjMain.transform.position.y < 0.0724f)
                {
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, 0.0724f, gmeObjMain.transform.position.z);
                }
                // GetYPIndex returns -1 when the entry is absent. If it is present with more than
                // 0.1 in yp_mol, both ChenDian systems are stopped and cleared and ClearYP empties
                // the container.
                if (labObj.chemContainer.GetYPIndex("53214") != -1)
                {
                    if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("53214")] > 0.1f)
                    {
                        gmePSChenDianTypeA.GetComponent<ParticleSystem>().Stop();
                        gmePSChenDianTypeA.GetComponent<ParticleSystem>().Clear();
                        gmePSChenDianTypeB.GetComponent<ParticleSystem>().Stop();
                        gmePSChenDianTypeB.GetComponent<ParticleSystem>().Clear();
                        labObj.chemContainer.ClearYP();
                    }
                }
            }
            else
            {
                labObj.labMenu.iMenuState[7] = LabMenu.MENU_STATE_ENABLE;
                labObj.isUseGravity = true;
                labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
        // Reset every frame before the draw calls, so the steam check after them sees only what
        // was set this frame.
        labObj.chemContainer.isMiFeng = false;

        // Unless hidden, menu entry 1 is enabled each frame and then set back to 0 when neither
        // isDaoZhi nor isTalmeRel holds.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl && labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
        {
            labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
            if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
            {
                labObj.labMenu.iMenuState[1] = 0;
            }
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj,0);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from zero each frame: the Rigidbody mass plus all_zhi_liang * 0.001
        // minus all_fuli. With 0.2, 50 and 0.01 that is 0.24, and then each linked object's mass
        // is added.
        labObj.mass = 0;
        rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObjLinked = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // Linked objects on the Particle layer are left out while the mouse is down.
            if (Lab3D.mouseState == MouseState.MouseDown && labObjLinked.gmeObj.layer == LayerMask.NameToLayer("Particle"))
                continue;
            labObj.mass += labObjLinked.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While this object is dragged on the Particle layer or isTalmeRel holds, physics is
        // paused: gravity off, Rigidbody asleep, velocity zeroed. The label is destroyed unless
        // the Ctrl flag is set.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Particle") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.useGravity = false;
                rigidbody.isKinematic = false;
                rigidbody.Sleep();
                rigidbody.velocity = new Vector3(0, 0, 0);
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
            // Otherwise the Rigidbody gets labObj's flags back and is woken, with only its Y
            // velocity kept.
            rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.useGravity = labObj.isUseGravity;
                rigidbody.isKinematic = labObj.isKinematic;
                rigidbody.WakeUp();
                rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
            }
        }

        // Shadows are on when always-show is set or the object is on the Particle layer, and off
        // in every other case.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("Particle"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Links are updated, the object is moved by its links and then clamped, and the link
        // positions are refreshed again so they match the clamped position.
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
    
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        
    }
    
    /// <summary>
    /// Copies the object's current world position into every LinkToProperty.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty todA in labObj.linkToPropertys)
        {
            todA.position = labObj.gmeObj.transform.position;
        }
    }
    
    /// <summary>
    /// Moves the object to follow what it is linked to. A non-"xyLink" link makes it kinematic and
    /// snaps it to the linked property's position plus relativePosition. An "xyLink" copies only Z
    /// from the linked object, and only when this object is on the Particle layer or has exactly
    /// one link.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        GameObject gmeObj1;
        // Skipped entirely while the object is being dragged, so the drag is not overridden.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Particle") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (var todA in labObj.linkedTos)
        {
            if (todA.linkType != "xyLink")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = todA.linkByProperty.position+ todA.relativePosition;
                continue;
            }
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Particle") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(todA.guid) != null)
            {
                gmeObj1 = Lab3D.FindLabObjectByGuid(todA.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj1.transform.position.z);
            }
        }
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
    

}
