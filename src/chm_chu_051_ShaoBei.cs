/*
 * Builds a LabObjectChem record for a container object, registers it with Lab3D, and then drives
 * its contents, mass, physics and link-following every frame. Awake finds child objects by name
 * prefix and picks one of five size variants from the object's name. It then fills in position,
 * rotation and velocity limits, six link points and a seven-entry menu before adding the record to
 * Lab3D.labObjs. Start, which Unity runs after Awake, fills the labRongQi height, volume and tilt
 * tables from the variant and the body's scale, and hands the particle systems to labRongQi.
 * Update redraws the liquid, gas, solid, bubble, sediment and steam visuals, rebuilds the mass,
 * switches the rigidbody between paused and free physics, and follows links before reapplying
 * Lab3D's limits; LateUpdate then adjusts the four particle systems.
 */
using UnityEngine;

public class chm_chu_051_ShaoBei : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject gmeBody;
    private GameObject gmeScreen2DCenter;
    private GameObject gmeTextNoraml;
    private GameObject gmePointText;
    /// <summary>
    /// The body's X scale relative to 0.3; it multiplies the HRStep table, the bottom heights and
    /// the menu offset.
    /// </summary>
    private float initMeshScale;
    /// <summary>
    /// The body's X scale relative to 0.513; it multiplies talmeRelPoint, QDSolidStep, maxHeightQD
    /// and the daoGuan axis values.
    /// </summary>
    private float initOtherScale;
    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten particle meshes, filled in Awake from children whose names are a shared prefix plus the
    /// digits 0 to 9, and passed by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned from the Inspector rather than looked up in Awake; Start stops it, and Update hands
    /// it to DrawZhengQi only when chemContainer.isMiFeng is false.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;

    /// <summary>
    /// Variant key copied from a looked-up string in Awake and compared against the same strings
    /// later; Start also reads it with float.Parse, so it must hold a number.
    /// </summary>
    string mlType;
    /// <summary>
    /// Inset taken off the desktop X and Z bounds; it is set per variant to a value from 0.025 to
    /// 0.0425 and stays 0 when no variant matches.
    /// </summary>
    float halfR;

    /// <summary>
    /// Runs before Start and depends only on the prefab's children, its name and its current
    /// transform; it ends by registering labObj, so every field read by other lab code must be set
    /// before that last line.
    /// </summary>
    private void Awake() {
        gmeObjMain = this.gameObject;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(
            gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)); //反应容器或其他带有透明层的模型

        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(
            gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48400)); //产生2d菜单的位置

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(
            this.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716)); //气泡预制体的位置
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(
            this.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756)); //气泡预制体的位置

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject,
            vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796)); //沉淀预制体的位置
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject,
            vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842)); //沉淀预制体的位置

        // Anchor whose world position Update projects to screen space for the gmeTextNoraml label.
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,
            vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35554));

        // Only the first matching name prefix applies; its branch sets mlType and renames the
        // object to a new prefix plus the running counter. ObjNameNO++ is a post-increment, so
        // with the counter at 5 the name ends in 5 and the counter becomes 6. If no prefix
        // matches, mlType stays null and the name is unchanged.
        if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48432)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48462) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48492)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48522);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48532) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48562)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48592);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48602) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48632)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48662) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48692)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48722) + Lab3D.ObjNameNO++;
        }

        // Both scales come from the body's X scale alone: a body scale of 0.3 gives initMeshScale
        // 1 and initOtherScale about 0.585, while 0.513 gives about 1.71 and exactly 1. They are
        // set here because the menu offset below and all of Start read them.
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(
            gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)); //液体的mesh的位置
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(
            gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940)); //气体的mesh的位置
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(
            gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958)); //固体的mesh的位置
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(
            gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980)); //固体粉末的mesh的位置
        // The array has a fixed length of ten, with one lookup per index, appending the index
        // digit to the shared prefix.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(
                gmeObjMain,
                vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i); //固体颗粒的mesh的位置
        }

        // The record links both ways: labObj points at this GameObject, and its chemContainer
        // points back at labObj.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // ObjNameNO - 1 recovers the number just used in the rename, so name and showName end with
        // the same counter value; when no prefix matched, the counter was not advanced and this
        // gives the previous value.
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48752) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // The branch is chosen by the same variant strings as the rename; it sets the prefab name,
        // the type and the halfR inset used by the position limits below.
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48760);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48840);
            halfR = 0.025f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48522))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48868);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48948);
            halfR = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48592))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48976);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49056);
            halfR = 0.0325f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49084);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49164);
            halfR = 0.035f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49192);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49272);
            halfR = 0.0425f;
        }
        else
        {
            // Reached when the name matched none of the five prefixes; Awake carries on with halfR
            // 0 and with no prefab name or type set.
            UnityEngine.Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49300));
        }

        // Snapshot of the placed transform; Start writes these values back onto the object before
        // the first frame.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Copies the rigidbody's physics settings so Update can restore them after pausing
        // physics; without a rigidbody, the record falls back to no gravity, non-kinematic and a
        // mass of 1.
        Rigidbody rigidbody1 = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody1 != null) {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigidbody1.useGravity;
            labObj.isKinematic = rigidbody1.isKinematic;
            labObj.mass = rigidbody1.mass;
        } else {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        // All three position axes use interval limits, bounded by the box built next.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The allowed area is the desktop box shrunk by halfR on X and Z only; for example,
        // desktopMin.x of -0.5 with halfR 0.03 gives -0.47, while Y keeps the desktop bounds.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y,
            Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR,
            Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // Rotation is held on X and Y and left free on Z, with the minimum angles at zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // X and Z velocity use the fixed limit, and Y is confined between -10 and 0, so the
        // limited vertical speed can only be downward or zero.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10f, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        //链接
        Lab3D.LinkToProperty linkToTemp;

        // Six link points are added, each attached to the child found with the same prefix as
        // gmeBody; UpdateLinkToPropertys overwrites their zero positions with the object's world
        // position on every call.
        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648);
        linkToTemp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.xRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.x = 0;
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        linkToTemp.zRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToTemp);

        // This link pins only Y; it also sets ryRevType to 1 and an ry that is 0.02 for the first
        // variant and 0.01 for the other four.
        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
        linkToTemp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.ryRevType = 1;
        linkToTemp.rangeMin.y = 0;
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562)) {
            linkToTemp.ry = 0.02f;
        } else {
            linkToTemp.ry = 0.01f;
        }
        labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610);
        linkToTemp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20812);
        linkToTemp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.xRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.x = 0;
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        linkToTemp.zRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20844);
        linkToTemp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToTemp.position = new Vector3(0f, 0f, 0);
        linkToTemp.xRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.x = 0;
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        linkToTemp.zRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19632);
        linkToTemp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToTemp);

        // The collider is built on the same body child that the link points use.
        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)); //BoxCollider组件

        labObj.isMenuEnable = true;

        // The menu offset scales with initMeshScale, so a body scale of 0.3 puts it at (30, 30,
        // 0).
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        // iCount and both arrays must agree at seven. Entries 0 and 1 start enabled, the other
        // five start in state 2, and Update only ever rewrites entries 0 and 1.
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264);
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32584);
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
        labObj.labMenu.iMenuState[6] = 2;

        labObj.settingDialogName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);

        // Registration comes last, so the record is complete here except for labRongQi, which
        // Start fills.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Fills the labRongQi tables that depend on initMeshScale, initOtherScale and mlType from
    /// Awake, and wires the particle systems. It then restores the saved transform and runs the
    /// per-frame steps once, so the first rendered frame is already consistent.
    /// </summary>
    void Start() {
        psParticleSteam.Stop();

        // Nine rows of two values, both scaled by initMeshScale: the first column rises from 0.002
        // to 0.0688 and the second from 0.0159 to 0.0267. The table is filled before
        // CreatInitMeshShaoBei is called with the same scale.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3;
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

        // With initOtherScale 1 this point is (-0.06, 0.11752, 0), and it grows or shrinks with
        // the body.
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);

        // Three rows of angle and offset: -90 degrees pairs with +0.04, 0 with 0, and 90 with
        // -0.04, each offset multiplied by initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        // The 0.05 is added after scaling, so it does not change with the body; with
        // initOtherScale 1 the result is 0.1672.
        labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;

        // The axis runs from the same scaled bottom height as yBottomQD up to 0.123 times
        // initOtherScale, with a radius of 0.04 times initOtherScale.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        // Each variant gets its own table of rising first-column heights and rising second-column
        // values, starting at the scaled bottom height with 0. The largest has seven rows ending
        // at 650; the other four have four rows ending at 310, 250, 185 and 125. Only the first
        // row, and the last height of the four-row tables, scale with the body; the middle heights
        // are fixed numbers.
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882))
        {
            labObj.labRongQi.HVCount = 7;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0f;
            labObj.labRongQi.HVStep[1, 0] = 0.0262f;
            labObj.labRongQi.HVStep[1, 1] = 100;
            labObj.labRongQi.HVStep[2, 0] = 0.04419f;
            labObj.labRongQi.HVStep[2, 1] = 200;
            labObj.labRongQi.HVStep[3, 0] = 0.0622f;
            labObj.labRongQi.HVStep[3, 1] = 300;
            labObj.labRongQi.HVStep[4, 0] = 0.0802f;
            labObj.labRongQi.HVStep[4, 1] = 400;
            labObj.labRongQi.HVStep[5, 0] = 0.0982f;
            labObj.labRongQi.HVStep[5, 1] = 500;
            labObj.labRongQi.HVStep[6, 0] = 0.1172f;
            labObj.labRongQi.HVStep[6, 1] = 650;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.0216f;
            labObj.labRongQi.HVStep[1, 1] = 50;
            labObj.labRongQi.HVStep[2, 0] = 0.0789f;
            labObj.labRongQi.HVStep[2, 1] = 250;
            // Equals 0.1172 times initOtherScale, the same height that maxHeightQD is built from.
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 310;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48592))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01937f;
            labObj.labRongQi.HVStep[1, 1] = 40;
            labObj.labRongQi.HVStep[2, 0] = 0.0724f;
            labObj.labRongQi.HVStep[2, 1] = 200;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 250;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48522))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01882f;
            labObj.labRongQi.HVStep[1, 1] = 30;
            labObj.labRongQi.HVStep[2, 0] = 0.06692f;
            labObj.labRongQi.HVStep[2, 1] = 150;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 185;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01475f;
            labObj.labRongQi.HVStep[1, 1] = 20;
            labObj.labRongQi.HVStep[2, 0] = 0.05693f;
            labObj.labRongQi.HVStep[2, 1] = 100;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 125;
        }
        else
        {
            // Reached only when mlType matched no variant; no HVStep table is built on this path.
            UnityEngine.Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49322));
        }

        // Eight rows of angle and value with a zero third column. The angles fall from 90 to 15,
        // and each value is its base times mlType read as a number, over 500. A parsed 500 leaves
        // the bases 0, 20, 100, 250, 350, 400, 500 and 650 unchanged, and a parsed 250 halves
        // them. This needs mlType to have been set by one of the Awake branches.
        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 70;
        labObj.labRongQi.QDStep[1, 1] = 20f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 60;
        labObj.labRongQi.QDStep[2, 1] = 100f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 50;
        labObj.labRongQi.QDStep[3, 1] = 250f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 40;
        labObj.labRongQi.QDStep[4, 1] = 350f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 30;
        labObj.labRongQi.QDStep[5, 1] = 400f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[5, 2] = 0;
        labObj.labRongQi.QDStep[6, 0] = 20;
        labObj.labRongQi.QDStep[6, 1] = 500f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[6, 2] = 0;
        labObj.labRongQi.QDStep[7, 0] = 15;
        labObj.labRongQi.QDStep[7, 1] = 650f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[7, 2] = 0;

        // Reads the second column of HVStep's last row, so 650 in the seven-row table becomes
        // 0.00065 after dividing by 1,000,000; this has to run after the variant table above is
        // built.
        labObj.chemContainer.fMaxV =
            (labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] / 1000000f); // 手动流出时最多具有的体积，以播放粒子

        LabRongQi.initGasDX(labObj.chemContainer);

        // Offsets handed to labRongQi: both bubble systems sit 0.005 up and both sediment systems
        // 0.05 up.
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // For each of the four systems, the emission and shape modules are cached in labRongQi and
        // the system is stopped, so all of them start out idle.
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

        // Restores the transform saved in Awake. Rotation is reset to identity before Rotate, so
        // the saved Euler angles are applied once rather than added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Reapplies the gravity and kinematic flags copied in Awake; this is skipped when the
        // object had no rigidbody then.
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps to the limits from Awake and refreshes the link points, then calls Update
        // directly so meshes, mass and menu states are set before the first rendered frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Each loop simply calls PSXiuZheng twice in order. The two bubble systems pass mode 0,
    /// sediment A passes 1 and sediment B passes 2, each with the local position of the child that
    /// holds the system. Running in LateUpdate places these calls after every Update of the frame.
    /// </summary>
    private void LateUpdate() {
        for (int i = 0; i <= 1; i++) {
            switch (i) {
                case 0:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition,
                        0);
                    break;
                case 1:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition,
                        0);
                    break;
            }
        }

        for (int i = 0; i <= 1; i++) {
            switch (i) {
                case 0:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj,
                        gmePSChenDianTypeA.transform.localPosition, 1);
                    break;
                case 1:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj,
                        gmePSChenDianTypeB.transform.localPosition, 2);
                    break;
            }
        }
    }

    /// <summary>
    /// isMiFeng is cleared first, so it can only be true at the DrawZhengQi check if something
    /// called in between sets it again this frame.
    /// </summary>
    void Update() {
        labObj.chemContainer.isMiFeng = false;

        // Automatic menu control leaves hidden entries alone. Entry 0 is re-enabled each frame,
        // then set to 0 if the container is sealed, in the isTalmeRel or isDaoZhi state, or has
        // any object linked onto it.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) {
                    labObj.labMenu.iMenuState[0] = 0;
                }

                if (labObj.labRongQi.isTalmeRel) {
                    labObj.labMenu.iMenuState[0] = 0;
                }

                if (labObj.labRongQi.isDaoZhi) {
                    labObj.labMenu.iMenuState[0] = 0;
                }

                if (labObj.linkedBys.Count > 0) {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            // Entry 1 is the reverse case: it stays enabled only while isDaoZhi or isTalmeRel
            // holds, and is set to 0 otherwise.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        // Drawing uses the meshes and particle objects found in Awake, passed by ref so labRongQi
        // can replace the references held here.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (!labObj.chemContainer.isMiFeng) {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from scratch each frame: the rigidbody mass (or 0), plus all_zhi_liang
        // times 0.001, minus all_fuli, plus each linked object's mass. For example, a rigidbody
        // mass of 0.2 with all_zhi_liang 150 and all_fuli 0.01 gives 0.2 + 0.15 - 0.01 = 0.34
        // before linked objects.
        labObj.mass = 0f;
        Rigidbody rigidbodyOBJ = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbodyOBJ != null) {
            labObj.mass = rigidbodyOBJ.mass;
        }

        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Objects linked onto this one add their mass, except an object on the layer named by the
        // key-2812 lookup while the mouse is down, which is skipped.
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
            LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown &&
                labObject.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) {
                continue;
            }

            labObj.mass += labObject.mass;
        }

        // Keeps the on-screen label over gmePointText by converting that anchor's world position
        // to screen coordinates.
        if (gmeTextNoraml != null) {
            gmeTextNoraml.transform.position =
                Camera.main.WorldToScreenPoint(this.gmePointText.transform.position); //用v3传值没任何问题
        }

        // While this object is on the key-2812 layer with the mouse down, or in the isTalmeRel
        // state, physics is paused: gravity off, non-kinematic, asleep and zero velocity. In that
        // state the label is destroyed unless Lab3D.isMouseCtrlButton is set.
        if ((gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) &&
             Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }

            if (!Lab3D.isMouseCtrlButton) {
                if (gmeTextNoraml != null) {
                    Destroy(gmeTextNoraml);
                }
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
            // Otherwise the saved gravity and kinematic flags come back and the body wakes.
            // Horizontal velocity is cleared so only vertical motion remains, in line with the
            // velocity limits set in Awake.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity =
                new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Shadows are cast when the global always-show flag is set or while the object is on the
        // key-2812 layer; otherwise they are off.
        if (Lab3D.isAlwaysShowShadow) {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // The order matters: link points are refreshed, Lab3D updates the links, this object
        // follows what it is linked to, and Lab3D clamps position and velocity. The link points
        // are then refreshed again so other objects read the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // The menu anchor is read last, so it reflects this frame's final position.
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }

    //刷新连接的物体
    public void UpdateLinkByPropertys() {
    }

    /// <summary>
    /// Every link point tracks the object's current world position, so the zero positions set in
    /// Awake are replaced on the first call.
    /// </summary>
    public void UpdateLinkToPropertys() {
        foreach (Lab3D.LinkToProperty linkToTemp in this.labObj.linkToPropertys) {
            linkToTemp.position = this.labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// Moves this object to follow the objects it is linked to, except while it is on the key-2812
    /// layer with the mouse held down.
    /// </summary>
    public void UpdateTransFormForLink() {
        if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) &&
            Lab3D.mouseState == MouseState.MouseDown) //判断是否被长按鼠标的情况
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos) {
            // A link of any type other than the key-2940 lookup makes the rigidbody kinematic and
            // snaps the object to the linker's position plus the stored offset. With several such
            // links, the last one in the list sets the final position.
            if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)) {
                this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position +
                                                        linkedTo.relativePosition;
                continue;
            }

            // For the key-2940 link type, the object takes only the linked object's Z and keeps
            // its own X and Y. This applies only when the object is on the key-2812 layer or has
            // exactly one link; a guid that no longer resolves is skipped.
            if (this.labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) &&
                this.labObj.linkedTos.Count != 1) {
                continue;
            }

            LabObject labObject = Lab3D.FindLabObjectByGuid(linkedTo.guid);
            if (labObject == null) {
                continue;
            }

            GameObject gmeObjTemp = labObject.gmeObj;
            this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x,
                this.labObj.gmeObj.transform.position.y, gmeObjTemp.transform.position.z);
        }

        this.labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
}
