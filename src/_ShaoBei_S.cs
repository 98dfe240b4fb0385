/*
 * Sets up and drives one container object in a Unity lab scene. Awake works out the size variant
 * from the GameObject's name prefix and renames the object. It then builds a LabObjectChem with
 * physics flags, movement limits, link anchors and a seven-entry menu, and registers it in
 * Lab3D.labObjs. Start fills the labRongQi lookup tables scaled to the body's size, caches the
 * four child particle systems and restores the recorded transform. Each Update recomputes menu
 * states, redraws contents through labRongQi, sums mass, switches rigidbody and shadow settings
 * and resolves links, and LateUpdate then corrects the particle systems.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component for the root of a prefab whose name starts with one of the MineLab_ShaoBei_ prefixes
/// and which has the Body, Screen2DCenter, PointText, mesh and particle-system children that Awake
/// looks up.
/// </summary>
public class _ShaoBei_S : MonoBehaviour
{
    //main+body
    GameObject gmeObjMain;
    /// <summary>
    /// The Body child: its local X scale is the size reference for both scale factors, and Update
    /// switches its Renderer's shadow mode every frame.
    /// </summary>
    GameObject gmeBody;

    /// <summary>
    /// Child whose world position is copied into labObj.labMenu.screen2DCenterPosition each frame.
    /// </summary>
    GameObject gmeScreen2DCenter;

    GameObject gmeTextNoraml;          //text
    GameObject gmePointText;

    /// <summary>
    /// Body X scale divided by 0.3, set once in Awake; it multiplies the HRStep table, the bottom
    /// heights and the menu offset. A body scale of 0.6 gives 2.
    /// </summary>
    float initMeshScale;
    /// <summary>
    /// Body X scale divided by 0.513, set once in Awake; it multiplies the top heights and the
    /// solid offsets. A body scale of 0.513 gives 1.
    /// </summary>
    float initOtherScale;

    GameObject gmeTalmeRelPoint;

    #region 各种 mesh
    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children found in Awake as SolidMeshKeLi0 to SolidMeshKeLi9 and passed by ref to DrawAll
    /// every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;
    #endregion

    #region 气泡 粒子系统
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned outside this script; Start calls Stop on it at once, so it must be set before Start
    /// runs. Update passes it to DrawZhengQi only while isMiFeng is false.
    /// </summary>
    public ParticleSystem psParticleSteam;
    #endregion

    #region 沉淀 粒子系统
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;
    #endregion

    /// <summary>
    /// Per-instance record shared with Lab3D: built in Awake, added to Lab3D.labObjs, and read or
    /// written by every other method here.
    /// </summary>
    LabObjectChem labObj;
    /// <summary>
    /// One of the Const.ml_ values picked from the name prefix in Awake, or null when no prefix
    /// matched. It is kept because Awake overwrites the name that decided it.
    /// </summary>
    string mlType;

    /// <summary>
    /// Horizontal margin set per size in Awake, used to pull the X and Z position limits in from
    /// the desktop edges; it stays 0 when no size matched.
    /// </summary>
    float halfR;

    /// <summary>
    /// Last object named Const.gmeObjectName_boLiBangYL found near talmeRelPoint. It is kept across
    /// frames and cleared only when the talmeRel conditions in Update stop holding.
    /// </summary>
    GameObject boLiBangYL;

    /// <summary>
    /// True until the first follow move after the talmeRel conditions start to hold: that move is
    /// tweened and later ones snap. It is set back to true whenever the conditions fail.
    /// </summary>
    bool needMove;
    void Awake()
    {
        #region child
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");

        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Screen2DCenter");

        #region 气泡 粒子系统
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeB");
        #endregion
        #region 沉淀 粒子系统
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeB");

        #endregion

        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PointText");
        #endregion

        #region 一般参数设置
        // The prefix tests read the name before it is replaced below; because StartsWith is used,
        // a suffix such as the "(Clone)" that Instantiate appends still matches.
        if (gmeObjMain.name.StartsWith("MineLab_ShaoBei_100"))       //仪器
        {
            mlType = Const.ml_100;
            // ObjNameNO++ is a post-increment: with the counter at 5 the name ends in 5 and the
            // counter becomes 6, which is why showName below uses ObjNameNO - 1.
            gmeObjMain.name = Const.labObjectName_shaoBei100 + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("MineLab_ShaoBei_150"))       //仪器
        {
            mlType = Const.ml_150;
            gmeObjMain.name = Const.labObjectName_shaoBei150 + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("MineLab_ShaoBei_200"))       //仪器
        {
            mlType = Const.ml_200;
            gmeObjMain.name = Const.labObjectName_shaoBei200 + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("MineLab_ShaoBei_250"))       //仪器
        {
            mlType = Const.ml_250;
            gmeObjMain.name = Const.labObjectName_shaoBei250 + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("MineLab_ShaoBei_500"))       //仪器
        {
            mlType = Const.ml_500;
            gmeObjMain.name = Const.labObjectName_shaoBei500 + Lab3D.ObjNameNO++;
        }
        #endregion

        #region mesh
        // Both factors are taken once from the body's scale at Awake and never reassigned, so
        // later rescaling of the body does not change them.
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi" + i);
        }
        #endregion

        labObj = new LabObjectChem();

        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = Const.labObjectShowName_shaoBei + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Links the chemContainer back to the labObj that owns it.
        labObj.chemContainer.labObj = labObj;

        #region 物体
        // Dispatch is on mlType rather than on the name, because the name was replaced above.
        // halfR grows with size, from 0.025 for ml_100 to 0.0425 for ml_500.
        if (mlType == Const.ml_100)
        {
            labObj.prefabName = Const.labObject_shaoBei100;
            labObj.type = Const.labObjectType_shaoBei100;
            halfR = 0.025f;
        }
        else if (mlType == Const.ml_150)
        {
            labObj.prefabName = Const.labObject_shaoBei150;
            labObj.type = Const.labObjectType_shaoBei150;
            halfR = 0.03f;
        }
        else if (mlType == Const.ml_200)
        {
            labObj.prefabName = Const.labObject_shaoBei200;
            labObj.type = Const.labObjectType_shaoBei200;
            halfR = 0.0325f;
        }
        else if (mlType == Const.ml_250)
        {
            labObj.prefabName = Const.labObject_shaoBei250;
            labObj.type = Const.labObjectType_shaoBei250;
            halfR = 0.035f;
        }
        else if (mlType == Const.ml_500)
        {
            labObj.prefabName = Const.labObject_shaoBei500;
            labObj.type = Const.labObjectType_shaoBei500;
            halfR = 0.0425f;
        }
        else
        {
            // No size matched: prefabName and type stay unset and halfR stays 0.
            Debug.LogError("LabObject name error!");
        }

        // The transform recorded here is reapplied in Start, so any change made to it between
        // Awake and Start is undone.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;
        #endregion

        #region 物理设置
        // Captures the prefab's rigidbody settings so that Update can restore them after a grasp.
        // Without a Rigidbody the object is flagged non-physical with a mass of 1.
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
            labObj.mass = 1f;
        }
        #endregion

        #region 限制
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position stays inside the desktop box, with X and Z shrunk by halfR on each side. For
        // desktopMin.x of -0.5 and halfR 0.025 the minimum X is -0.475; Y uses the desktop bounds
        // unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // Rotation: X and Y are fixed and Z has no limit; only the minimum angles are given, as
        // zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Velocity: X and Z are fixed and Y is limited to -10 to 0, so no upward Y speed is within
        // range. Update also zeroes X and Z velocity itself.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10f, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);
        #endregion

        #region linkBy
        // Only the ml_100 and ml_200 variants accept links from other objects, and each adds
        // exactly one entry, which UpdateLinkByPropertys reads as entry 0. ml_100 allows two
        // linkers with a Y range of 0 to 0.03; ml_200 allows one with 0 to 0.15. Both use ±0.04 in
        // X and Z.
        if (mlType == Const.ml_100)
        {
            Lab3D.LinkByProperty e = new Lab3D.LinkByProperty();
            e.linkNameSW = Const.linkName_shaoBei;
            e.maxLinkCount = 2;
            e.linkType = "Body";
            e.rangeMin.x = -0.04f;
            e.rangeMax.x = 0.04f;
            e.rangeMin.y = 0f;
            e.rangeMax.y = 0.03f;
            e.rangeMin.z = -0.04f;
            e.rangeMax.z = 0.04f;
            labObj.linkByPropertys.Add(e);
        }
        if (mlType == Const.ml_200)
        {
            Lab3D.LinkByProperty e = new Lab3D.LinkByProperty();
            e.linkNameSW = Const.linkName_shaoBei;
            e.maxLinkCount = 1;
            e.linkType = "Body";
            e.rangeMin.x = -0.04f;
            e.rangeMax.x = 0.04f;
            e.rangeMin.y = 0f;
            e.rangeMax.y = 0.15f;
            e.rangeMin.z = -0.04f;
            e.rangeMax.z = 0.04f;
            labObj.linkByPropertys.Add(e);
        }
        #endregion

        #region linkTo
        {
            // Six link-to entries, one per Const link type, all attached through Body. Their zero
            // position is only a starting value, because UpdateLinkToPropertys overwrites it with
            // the object's world position.
            Lab3D.LinkToProperty e = new Lab3D.LinkToProperty();
            e.linkType = Const.linkType_position;
            e.linkNameSW = "Body";
            e.position = new Vector3(0, 0, 0);
            e.xRevType = Lab3D.RevType.DingDian;
            e.rangeMin.x = 0f;
            e.yRevType = Lab3D.RevType.DingDian;
            e.rangeMin.y = 0f;
            e.zRevType = Lab3D.RevType.DingDian;
            e.rangeMin.z = 0f;
            labObj.linkToPropertys.Add(e);

            e = new Lab3D.LinkToProperty();
            e.linkType = Const.linkType_position_rotateY;
            e.linkNameSW = "Body";
            e.position = new Vector3(0, 0, 0);
            e.yRevType = Lab3D.RevType.DingDian;
            e.ryRevType = 1;
            e.rangeMin.y = 0f;
            // Only the rotateY entry depends on size: ry is 0.02 for ml_100 and 0.01 for every
            // other mlType.
            if (mlType == Const.ml_100)
            {
                e.ry = 0.02f;
            }
            else
            {
                e.ry = 0.01f;
            }
            labObj.linkToPropertys.Add(e);

            e = new Lab3D.LinkToProperty();
            e.linkType = Const.linkType_position_onlyY;
            e.linkNameSW = "Body";
            e.position = new Vector3(0, 0, 0);
            e.yRevType = Lab3D.RevType.DingDian;
            e.rangeMin.y = 0f;
            labObj.linkToPropertys.Add(e);

            e = new Lab3D.LinkToProperty();
            e.linkType = Const.linkType_position_xyz;
            e.linkNameSW = "Body";
            e.position = new Vector3(0, 0, 0);
            e.xRevType = Lab3D.RevType.DingDian;
            e.rangeMin.x = 0f;
            e.yRevType = Lab3D.RevType.DingDian;
            e.rangeMin.y = 0f;
            e.zRevType = Lab3D.RevType.DingDian;
            e.rangeMin.z = 0f;
            labObj.linkToPropertys.Add(e);

            e = new Lab3D.LinkToProperty();
            e.linkType = Const.linkType_position_xyz2;
            e.linkNameSW = "Body";
            e.position = new Vector3(0, 0, 0);
            e.xRevType = Lab3D.RevType.DingDian;
            e.rangeMin.x = 0f;
            e.yRevType = Lab3D.RevType.DingDian;
            e.rangeMin.y = 0f;
            e.zRevType = Lab3D.RevType.DingDian;
            e.rangeMin.z = 0f;
            labObj.linkToPropertys.Add(e);

            e = new Lab3D.LinkToProperty();
            e.linkType = Const.linkType_position_onlyY2;
            e.linkNameSW = "Body";
            e.position = new Vector3(0, 0, 0);
            e.yRevType = Lab3D.RevType.DingDian;
            e.rangeMin.y = 0f;
            labObj.linkToPropertys.Add(e);
        }
        #endregion

        Lab3D.AddTCBoxA(labObj, "Body");

        labObj.isMenuEnable = true;

        #region 菜单设置
        labObj.labMenu = new LabMenu();

        // The menu offset scales with initMeshScale: a body scale of 0.3 gives (30, 30, 0) and 0.6
        // gives (60, 60, 0).
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        // iCount has to match the lengths of strMenu and iMenuState below, both 7.
        labObj.labMenu.iCount = 7;

        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = "info";        //信息
        // Entries 0 and 1 start enabled and are recomputed every frame in Update while menu auto
        // control is on. Entries 2 to 6 start at state 2 and are not changed anywhere in this
        // script.
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "eat";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "stir";       //搅拌
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "heat";       //加热
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "wake";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "cool";        //冷却
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "delete";        //删除
        labObj.labMenu.iMenuState[6] = 2;

        labObj.settingDialogName = Const.dialogName_labShaoBeiA;
        #endregion

        // Anchors are synced to the current transform before registration, so the entries hold
        // real positions from the start.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Registering in Awake puts the object in Lab3D.labObjs before Start runs on any object
        // loaded with it.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Stopped so that steam starts idle; the field must already be assigned at this point.
        psParticleSteam.Stop();

        #region labRongQi
        #region  HR
        // Nine rows of two values, both scaled by initMeshScale. At scale 1, column 0 rises from
        // 0.002 to 0.0688 and column 1 from 0.0159 to 0.0267. The table is filled before
        // CreatInitMeshShaoBei is called below.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        {
            int i = 0;
            labObj.labRongQi.HRStep[i, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0159f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.003f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0195f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.004f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0213f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.006f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0229f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.008f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0236f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.01f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.024f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.056f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0249f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.064f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.026f * initMeshScale;
            i++;
            labObj.labRongQi.HRStep[i, 0] = 0.0688f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0267f * initMeshScale;
        }
        #endregion

        #region mesh
        labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);

        // talmeRelPoint is in the object's local space; Update turns it into world space with
        // TransformPoint for its search. At initOtherScale 1 it sits at -0.06 on X and 0.11752 on
        // Y from the pivot.
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);
        #endregion

        #region 固体 QD
        // Three symmetric rows: -90 pairs with +0.04, 0 with 0, and 90 with -0.04, with the
        // offsets scaled by initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        {
            int i = 0;
            labObj.labRongQi.QDSolidStep[i, 0] = -90f;
            labObj.labRongQi.QDSolidStep[i, 1] = 0.04f * initOtherScale;
            i++;
            labObj.labRongQi.QDSolidStep[i, 0] = 0f;
            labObj.labRongQi.QDSolidStep[i, 1] = 0f;
            i++;
            labObj.labRongQi.QDSolidStep[i, 0] = 90f;
            labObj.labRongQi.QDSolidStep[i, 1] = -0.04f * initOtherScale;
        }
        #endregion

        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        // An unscaled 0.05 is added on top of the scaled 0.1172, so at initOtherScale 1 this is
        // 0.1672.
        labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;
        // The daoGuan axis runs along local Y, from the scaled bottom height up to 0.123 times
        // initOtherScale, with a radius of 0.04 times initOtherScale.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        #region  HV
        // Each size gets its own table, with column 1 rising from 0; its last row sets the
        // capacity read below. Only the first row, and for every size except ml_500 the last row,
        // are scaled; the middle rows are absolute. An unmatched mlType logs an error and leaves
        // HVCount and HVStep unset.
        switch (mlType)
        {
            case Const.ml_500:
                labObj.labRongQi.HVCount = 7;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                {
                    int i = 0;
                    labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 0f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.0262f;
                    labObj.labRongQi.HVStep[i, 1] = 100f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.04419f;
                    labObj.labRongQi.HVStep[i, 1] = 200f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.0622f;
                    labObj.labRongQi.HVStep[i, 1] = 300f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.0802f;
                    labObj.labRongQi.HVStep[i, 1] = 400f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.0982f;
                    labObj.labRongQi.HVStep[i, 1] = 500f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.1172f;
                    labObj.labRongQi.HVStep[i, 1] = 650f;
                }
                break;
            case Const.ml_250:
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                {
                    int i = 0;
                    labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 0f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.0216f;
                    labObj.labRongQi.HVStep[i, 1] = 50f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.0789f;
                    labObj.labRongQi.HVStep[i, 1] = 250f;
                    i++;
                    // Equal to 0.1172 * initOtherScale as long as the body scale has not changed
                    // since Awake; the ml_500 table uses an unscaled 0.1172 in this row instead.
                    labObj.labRongQi.HVStep[i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                    labObj.labRongQi.HVStep[i, 1] = 310f;
                }
                break;
            case Const.ml_200:
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                {
                    int i = 0;
                    labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 0f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.01937f;
                    labObj.labRongQi.HVStep[i, 1] = 40f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.0724f;
                    labObj.labRongQi.HVStep[i, 1] = 200f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                    labObj.labRongQi.HVStep[i, 1] = 250f;
                }
                break;
            case Const.ml_150:
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                {
                    int i = 0;
                    labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 0f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.01882f;
                    labObj.labRongQi.HVStep[i, 1] = 30f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.06692f;
                    labObj.labRongQi.HVStep[i, 1] = 150f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                    labObj.labRongQi.HVStep[i, 1] = 185f;
                }
                break;
            case Const.ml_100:
                labObj.labRongQi.HVCount = 4;
                labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
                {
                    int i = 0;
                    labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 0f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.01475f;
                    labObj.labRongQi.HVStep[i, 1] = 20f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.05693f;
                    labObj.labRongQi.HVStep[i, 1] = 100f;
                    i++;
                    labObj.labRongQi.HVStep[i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
                    labObj.labRongQi.HVStep[i, 1] = 125f;
                }
                break;
            default:
                Debug.LogError("LabObject mlType error!");
                break;
        }
        #endregion

        #region 气泡 QD
        // Eight rows. Column 0 falls from 90 to 15, column 1 is a base value times the parsed
        // mlType divided by 500, and column 2 is 0. mlType must parse as a float here, since
        // float.Parse throws otherwise. For a parsed value of 250, the bases 20 and 650 become 10
        // and 325.
        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        {
            int i = 0;
            labObj.labRongQi.QDStep[i, 0] = 90f;
            labObj.labRongQi.QDStep[i, 1] = 0f;
            labObj.labRongQi.QDStep[i, 2] = 0;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 70f;
            labObj.labRongQi.QDStep[i, 1] = 20f * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 60f;
            labObj.labRongQi.QDStep[i, 1] = 100f * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 50f;
            labObj.labRongQi.QDStep[i, 1] = 250f * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 40f;
            labObj.labRongQi.QDStep[i, 1] = 350f * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 30f;
            labObj.labRongQi.QDStep[i, 1] = 400f * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 20f;
            labObj.labRongQi.QDStep[i, 1] = 500f * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 15f;
            labObj.labRongQi.QDStep[i, 1] = 650f * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
        }
        #endregion

        // Capacity is the last HVStep column-1 value times 1e-6: a last entry of 650 gives 0.00065
        // and 125 gives 0.000125. The switch above must already have filled HVStep.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // Each child particle system is cached in labRongQi together with its emission and shape
        // modules, and then stopped so that all four start idle. Unity's module structs stay bound
        // to the live system, so caching them once is enough.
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
        #endregion

        // Restores the transform captured in Awake. Rotation is reset to identity and then rotated
        // by the stored Euler angles to reproduce the recorded orientation, and the scale returns
        // to scale0.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Reapplies the captured gravity and kinematic flags before the first clamp.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps to the limits set in Awake, then refreshes the anchors so they carry the clamped
        // position.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs the per-frame logic once right away, in addition to the normal Update call Unity
        // makes, so that meshes, mass and links are computed on the first frame.
        Update();
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update of the frame, so these corrections see the position
        // and links that Update has already resolved. The last argument is 0 for both PSQiPao
        // systems and 1 or 2 for the PSChenDian systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    private void Update()
    {
        #region  清道
        // Only in the MainBench2 scene. While a DOTween tween is animating this transform, the
        // object is put on the dontTouch layer, and ShowLine.IsResUse is set when this object is
        // ShowLine.UseObj.
        if (Lab3D.currentSceneName == "MainBench2")
        {
            if (DG.Tweening.DOTween.IsTweening(transform))
            {
                gameObject.layer = LayerMask.NameToLayer(Const.layerName_dontTouch);
                if (ShowLine.UseObj == gameObject)
                {
                    ShowLine.IsResUse = true;
                }
            }

            // The follow logic needs isTalmeRel, a positive all_yeti_tiji and no active mouse
            // state. When any of these fails, the else branch drops boLiBangYL and sets needMove
            // back to true.
            if (labObj.labRongQi.isTalmeRel && labObj.chemContainer.all_yeti_tiji > 0 && Lab3D.mouseState == MouseState.None)
            {
                Vector3 posCenterSun = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
                // Searches a radius of 0.01 around the world-space talmeRelPoint. If several
                // colliders carry the name, the last one in the array wins; if none is found, the
                // object from an earlier frame is kept.
                Collider[] colliders = Physics.OverlapSphere(posCenterSun, 0.01f);
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].gameObject.name == Const.gmeObjectName_boLiBangYL)
                    {
                        boLiBangYL = colliders[i].gameObject;
                    }
                }

                // localEulerAngles are reported from 0 to 360, so a value above 270 means the
                // found object is tilted between -90 and 0 degrees about its local X axis.
                if (boLiBangYL != null && boLiBangYL.transform.localEulerAngles.x > 270)
                {
                    if (!DG.Tweening.DOTween.IsTweening(transform))
                    {
                        if (needMove)
                        {
                            // The target shifts the whole object by (goal - posCenterSun), where
                            // goal is the found object's position plus (-0.0025, 0.1, 0), so
                            // talmeRelPoint lands on the goal. If posCenterSun is 0.06 to the -X
                            // side of the pivot, the pivot ends 0.06 to the +X side of the goal.
                            // The first move is a 0.5 second tween, and while it runs the
                            // IsTweening check skips both branches.
                            DG.Tweening.ShortcutExtensions.DOMove(transform, boLiBangYL.transform.position + new Vector3(-0.0025f, 0.1f, 0) - posCenterSun + transform.position, 0.5f);
                            needMove = false;
                        }
                        else
                        {
                            // Later frames snap straight to the same target, keeping the point on
                            // the goal as the found object moves.
                            gameObject.transform.position = boLiBangYL.transform.position + new Vector3(-0.0025f, 0.1f, 0) - posCenterSun + transform.position;
                        }
                    }
                }
            }
            else
            {
                boLiBangYL = null;
                needMove = true;
            }
        }
        #endregion

        #region  菜单
        // Recomputed from state every frame; an entry already in the Hide state is left alone, so
        // hidden entries stay hidden.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                // Entry 0 is reset to enabled and then set to 0 if any of four things holds:
                // isMiFeng, isTalmeRel, isDaoZhi, or at least one object linked to this one.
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
                // Entry 1 is the opposite case: it stays enabled only while isDaoZhi or isTalmeRel
                // is set.
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }
        #endregion

        #region mesh
        // Drawing order is content meshes first, then the two PSQiPao systems, then the two
        // PSChenDian systems, then steam when isMiFeng is false, then DealTalmeRel and DealYiChu.
        // The child references are passed by ref, so these calls may replace them.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);
        #endregion

        #region setSelfMass
        // Mass is rebuilt from scratch each frame: the rigidbody's own mass (0 without one), plus
        // all_zhi_liang times 0.001, minus all_fuli, plus the mass of each linked-by object. A
        // rigidbody mass of 0.2 with all_zhi_liang 50 and all_fuli 0.01 gives 0.24 before linked
        // objects are added.
        labObj.mass = 0f;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy e in labObj.linkedBys)
        {
            LabObject f = Lab3D.FindLabObjectByGuid(e.linkByGuid);
            // Linked objects missing from the lookup, or grasped while the mouse is down, add
            // nothing, so lifting a linked object removes its mass at once.
            if (f == null)
                continue;
            if (Lab3D.mouseState == MouseState.MouseDown && f.gmeObj.layer == LayerMask.NameToLayer(Const.layerName_grasp))
                continue;
            labObj.mass += f.mass;
        }
        #endregion

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While grasped with the mouse down, or while isTalmeRel is set, physics is paused:
        // gravity off, non-kinematic, put to sleep and velocity zeroed.
        if ((gmeObjMain.layer == LayerMask.NameToLayer(Const.layerName_grasp) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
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
        else
        {
            // Otherwise the flags captured in Awake come back and the body is woken. X and Z
            // velocity are zeroed each frame and only Y is kept, in line with the velocity limits.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // The body casts shadows only while the global always-show flag is on or the object is on
        // the grasp layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(Const.layerName_grasp))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        #region LinkByPropertys
        // While isTalmeRel or isZhenDang holds, every link-by entry and every link-to entry whose
        // type is not linkType_none is disabled. Otherwise all entries in both lists are
        // re-enabled, including none-type ones.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty e in labObj.linkByPropertys)
            {
                e.isEnable = false;
            }

            foreach (Lab3D.LinkToProperty e in labObj.linkToPropertys)
            {
                if (e.linkType == Const.linkType_none)
                    continue;
                e.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty e in labObj.linkByPropertys)
            {
                e.isEnable = true;
            }

            foreach (Lab3D.LinkToProperty e in labObj.linkToPropertys)
            {
                e.isEnable = true;
            }
        }
        #endregion

        // The order matters: anchors are synced to the current position, Lab3D resolves link-tos,
        // the transform snaps to its links and is then clamped, and the anchors are synced again
        // so others read the final clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Also set at the end of UpdateTransFormForLink, but that method returns early while the
        // object is grasped, so this line still covers that case.
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;

        // isMiFeng is cleared at the end of every Update, so the checks earlier in the next Update
        // see it as true only if other code sets it again in between.
        labObj.chemContainer.isMiFeng = false;
    }
    #region mylink
    /// <summary>
    /// Moves link-by anchor 0 to the object's position for the two sizes that created one in Awake;
    /// for other sizes nothing is done.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        switch (mlType)
        {
            case Const.ml_100:
                labObj.linkByPropertys[0].position = transform.position;
                break;
            case Const.ml_200:
                labObj.linkByPropertys[0].position = transform.position;
                break;
            default:
                break;
        }
    }
    #endregion
    public void UpdateLinkToPropertys()
    {
        // Every link-to entry is anchored at the object's world position, whatever its type.
        foreach (Lab3D.LinkToProperty e in labObj.linkToPropertys)
        {
            e.position = labObj.gmeObj.transform.position;
        }
    }
    #region TransFormForLink
    /// <summary>
    /// Snaps the object to whatever it is linked to; the whole pass is skipped while the object is
    /// grasped with the mouse down.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer(Const.layerName_grasp) && Lab3D.mouseState == MouseState.MouseDown)          //被抓起来的时候解除连接
        {
            return;
        }
        foreach (Lab3D.LinkedTo e in labObj.linkedTos)
        {
            // A typed link makes the body kinematic and places it at the partner's anchor plus the
            // stored offset. With several typed links, the last one processed wins.
            if (e.linkType != Const.linkType_none)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = e.linkByProperty.position + e.relativePosition;
                continue;
            }
            // For none-type links: on the grasp layer (with the mouse not down, since that case
            // returned above) each one is applied; off that layer, one is applied only when it is
            // the sole link-to.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(Const.layerName_grasp))
            {
                if (labObj.linkedTos.Count != 1)
                    continue;
            }
            if (Lab3D.FindLabObjectByGuid(e.guid) == null)
                continue;
            GameObject g = Lab3D.FindLabObjectByGuid(e.guid).gmeObj;
            // Only Z is taken from the partner; X and Y keep their current values.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, g.transform.position.z);
        }
        // Keeps the menu centre in step with any move made above.
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
    #endregion
}
