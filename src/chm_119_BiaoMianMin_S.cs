/// <summary>
/// Sets up one chemistry-lab container object and keeps it running in the scene. Awake finds the
/// child meshes and particle emitters, builds a LabObjectChem record with movement limits, link
/// points and a seven-entry menu, and adds it to Lab3D.labObjs. Start fills the container's shape,
/// volume and pouring tables on labObj.labRongQi, wires the four particle systems, reapplies the
/// saved transform and runs one Update. Each frame, Update redraws the contents, works out mass,
/// pauses or restores physics, and realigns link points and position; LateUpdate then corrects
/// where the particles sit.
/// </summary>
public class chm_119_BiaoMianMin_S : UnityEngine.MonoBehaviour {

    /// <summary>
    /// Set in the inspector; its world position is copied into the single LinkByProperty every time
    /// UpdateLinkByPropertys runs, so it must be assigned before Start.
    /// </summary>
    public UnityEngine.GameObject gmeLinkByCenter;

    /// <summary>
    /// Multiplies every length in the Start tables and the menu offset; Awake sets it to 1, so the
    /// tables are used exactly as written, and changing it rescales all of them together.
    /// </summary>
    float initMeshScale;

    UnityEngine.GameObject gmeTalmeRelPoint;
    UnityEngine.GameObject gmeLiquidMesh;
    UnityEngine.GameObject gmeGasMesh;
    UnityEngine.GameObject gmeSolidMesh;
    UnityEngine.GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children, indices 0 to 9, found by a shared prefix plus the index and handed by ref to
    /// DrawAll each frame.
    /// </summary>
    UnityEngine.GameObject[] gmeSolidMeshKeLi;
    UnityEngine.GameObject gmePSQiPaoTypeA;
    UnityEngine.GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Set in the inspector; Start stops it, and Update hands it to DrawZhengQi only in frames
    /// where isMiFeng is still false after drawing.
    /// </summary>
    public UnityEngine.ParticleSystem psParticleSteam;
    UnityEngine.GameObject gmePSChenDianTypeA;
    UnityEngine.GameObject gmePSChenDianTypeB;

    /// <summary>
    /// Shared record that every other method reads; it is created in Awake, which Unity runs before
    /// Start, Update and LateUpdate.
    /// </summary>
    LabObjectChem labObj;
    string mlType;
    /// <summary>
    /// Inset applied to the X and Z desktop bounds when the position limits are built.
    /// </summary>
    float halfR;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] void Awake() {
        UnityEngine.Rigidbody rb;
        Lab3D.LinkByProperty linkByProperty;
        Lab3D.LinkToProperty linkToProperty;

        // Start reads the ParticleSystem on each of these four children and LateUpdate reads their
        // local positions, so each child must exist under this object.
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));

        // The child that iTween turns back to zero rotation in Update.
        gmeRotate = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(135846));

        base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31888) + Lab3D.ObjNameNO++;
        initMeshScale = 1f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));

        // Fixed size of ten; the loop bound and the array length must change together.
        gmeSolidMeshKeLi = new UnityEngine.GameObject[10];
        for (int ii = 0; ii < 10; ii++) {
            gmeSolidMeshKeLi[ii] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + ii);
        }

        labObj = new LabObjectChem();

        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32042) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so the chemical container can reach the record that owns it.
        labObj.chemContainer.labObj = labObj;
        labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32052);
        labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        // Set before the position limits below, which read it.
        halfR = 0.05f;
        // The transform is saved here and reapplied in Start.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // The Rigidbody flags are saved so that Update can restore them after physics has been
        // paused; without a Rigidbody, mass falls back to 1 and every flag is false.
        rb = labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>();
        if (rb != null) {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rb.useGravity;
            labObj.isKinematic = rb.isKinematic;
            labObj.mass = rb.mass;
        }
        else {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        // The allowed box is the desktop shrunk by halfR on X and Z only, while Y uses the raw
        // desktop bounds; for example, a desktop X range of -1 to 1 becomes -0.95 to 0.95.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new UnityEngine.Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new UnityEngine.Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about X and Y is fixed at the minimum Euler angles of zero, and rotation about
        // Z is left free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new UnityEngine.Vector3(0, 0, 0);
        // X and Z velocity are fixed, and Y has the interval -10 to 0, so the limit data allow
        // falling but not rising.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new UnityEngine.Vector3(0, -10f, 0);
        labObj.limitMaxVelocity = new UnityEngine.Vector3(0, 0, 0);

        // The only LinkByProperty, which takes up to ten linked objects within a box of ±0.04 by
        // ±0.03 by ±0.04 around gmeLinkByCenter; UpdateLinkByPropertys depends on it being element
        // 0.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042);
        linkByProperty.maxLinkCount = 10;
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkByProperty.rangeMin = new UnityEngine.Vector3(-0.04f, -0.03f, -0.04f);
        linkByProperty.rangeMax = new UnityEngine.Vector3(0.04f, 0.03f, 0.04f);
        labObj.linkByPropertys.Add(linkByProperty);

        // The first of eight LinkToProperty entries, each describing one way this object can
        // attach to another; every position starts at the origin and is overwritten with the
        // object's position by UpdateLinkToPropertys.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkToProperty.position = new UnityEngine.Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new UnityEngine.Vector3(0f, 0f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkToProperty.position = new UnityEngine.Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        // Only this entry sets ryRevType, and it also uses a vertical rangeMin of 0.002 instead of
        // the zero used by the first entry.
        linkToProperty.ryRevType = 1;
        linkToProperty.rangeMin.y = 0.002f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkToProperty.position = new UnityEngine.Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20812);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkToProperty.position = new UnityEngine.Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        // The vertical rangeMin values step downward across these entries (-0.0018, -0.004,
        // -0.006), and the X and Z values stay zero.
        linkToProperty.rangeMin = new UnityEngine.Vector3(0f, -0.0018f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20844);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkToProperty.position = new UnityEngine.Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new UnityEngine.Vector3(0f, -0.004f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20206);
        // The only entry whose linkNameSW differs from the object's own type string.
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToProperty.position = new UnityEngine.Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new UnityEngine.Vector3(0f, -0.006f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19632);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkToProperty.position = new UnityEngine.Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        // This last entry sets no position, because UpdateLinkToPropertys overwrites it in Start
        // and in every Update anyway.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(87860);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new UnityEngine.Vector3(0f, 0f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);

        // Uses the same type string that was assigned to labObj.type.
        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32130));

        labObj.isMenuEnable = true;
        // strMenu and iMenuState are both sized to iCount, 7, and must stay that length; the first
        // two entries are enabled and the other five are set to state 2.
        labObj.labMenu = new LabMenu();
        // The menu offset of 30 by 30 is scaled by initMeshScale like the other lengths.
        labObj.labMenu.menuPosition = new UnityEngine.Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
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

        // Registration comes last, so the record is fully filled in by the time it becomes visible
        // in Lab3D.labObjs.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Found in Awake and rotated only inside the isFirstClick branch of Update.
    /// </summary>
    UnityEngine.GameObject gmeRotate;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] void Start() {
        // The steam starts stopped; Update decides each frame whether DrawZhengQi gets it.
        psParticleSteam.Stop();

        // The table has 18 rows at a 3-degree step. Column 0 is a height and column 1 a radius.
        // The last row, 0.007185 and 0.050341, matches the talmeRelPoint offset and the upper axis
        // limit below, so these values have to be changed together.
        labObj.labRongQi.HRCount = 18;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.0010500f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.0011600f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.0012150f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.0013110f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.0014900f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.0016760f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0020350f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.0022960f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0026040f * initMeshScale;
        labObj.labRongQi.HRStep[9, 0] = 0.0033300f * initMeshScale;
        labObj.labRongQi.HRStep[10, 0] = 0.0038700f * initMeshScale;
        labObj.labRongQi.HRStep[11, 0] = 0.0043980f * initMeshScale;
        labObj.labRongQi.HRStep[12, 0] = 0.0049510f * initMeshScale;
        labObj.labRongQi.HRStep[13, 0] = 0.0055410f * initMeshScale;
        labObj.labRongQi.HRStep[14, 0] = 0.0059120f * initMeshScale;
        labObj.labRongQi.HRStep[15, 0] = 0.0061970f * initMeshScale;
        labObj.labRongQi.HRStep[16, 0] = 0.0066560f * initMeshScale;
        labObj.labRongQi.HRStep[17, 0] = 0.0071850f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.005440f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.013390f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.015000f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.016779f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.018960f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.020961f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.024363f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.026572f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.029035f * initMeshScale;
        labObj.labRongQi.HRStep[9, 1] = 0.034080f * initMeshScale;
        labObj.labRongQi.HRStep[10, 1] = 0.037130f * initMeshScale;
        labObj.labRongQi.HRStep[11, 1] = 0.039720f * initMeshScale;
        labObj.labRongQi.HRStep[12, 1] = 0.042279f * initMeshScale;
        labObj.labRongQi.HRStep[13, 1] = 0.044853f * initMeshScale;
        labObj.labRongQi.HRStep[14, 1] = 0.046351f * initMeshScale;
        labObj.labRongQi.HRStep[15, 1] = 0.047481f * initMeshScale;
        labObj.labRongQi.HRStep[16, 1] = 0.049048f * initMeshScale;
        labObj.labRongQi.HRStep[17, 1] = 0.050341f * initMeshScale;

        // Runs after the height and radius table is complete and before the remaining tables are
        // set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Rim point placed at minus the last radius on X and the last height on Y, giving
        // (-0.050341, 0.007185, 0) at scale 1.
        labObj.labRongQi.talmeRelPoint = new UnityEngine.Vector3(-0.050341f * initMeshScale, 0.007185f * initMeshScale, 0);

        // Three rows pair an angle of -90, 0 or 90 with an offset of 0.04, 0 or -0.04, so the
        // offset's sign is the opposite of the angle's.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;

        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initMeshScale;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initMeshScale;

        // The bottom equals the first profile height, 0.00105, and the maximum is 0.05 above it,
        // which gives 0.05105 at scale 1.
        labObj.labRongQi.yBottomQD = 0.0010500f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.0010500f * initMeshScale + 0.05f;
        // The axis runs from height 0.002 up to the rim height 0.007185 at radius 0.04.
        labObj.labRongQi.daoGuanAxisMin = new UnityEngine.Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new UnityEngine.Vector3(0, 0.007185f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initMeshScale;

        // Height-to-value pairs with both columns rising; row 6 is the rim height 0.007185 mapped
        // to 15.05, and row 7 reaches past the rim, to 0.05 mapped to 200.
        labObj.labRongQi.HVCount = 8;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.0010500f * initMeshScale;
        labObj.labRongQi.HVStep[1, 0] = 0.0020000f * initMeshScale;
        labObj.labRongQi.HVStep[2, 0] = 0.0030000f * initMeshScale;
        labObj.labRongQi.HVStep[3, 0] = 0.0040000f * initMeshScale;
        labObj.labRongQi.HVStep[4, 0] = 0.0050000f * initMeshScale;
        labObj.labRongQi.HVStep[5, 0] = 0.0060000f * initMeshScale;
        labObj.labRongQi.HVStep[6, 0] = 0.0071850f * initMeshScale;
        labObj.labRongQi.HVStep[7, 0] = 0.0500000f * initMeshScale;

        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 1] = 1f;
        labObj.labRongQi.HVStep[2, 1] = 2f;
        labObj.labRongQi.HVStep[3, 1] = 5f;
        labObj.labRongQi.HVStep[4, 1] = 8f;
        labObj.labRongQi.HVStep[5, 1] = 10f;
        labObj.labRongQi.HVStep[6, 1] = 15.05f;
        labObj.labRongQi.HVStep[7, 1] = 200f;

        // Five rows with three columns: column 0 falls from 12 to 3, column 1 rises from 0 to
        // 15.05 and ends on the same rim value as HVStep, and column 2 is zero in every row.
        labObj.labRongQi.QDCount = 5;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 12f;
        labObj.labRongQi.QDStep[1, 0] = 9f;
        labObj.labRongQi.QDStep[2, 0] = 6f;
        labObj.labRongQi.QDStep[3, 0] = 4.5f;
        labObj.labRongQi.QDStep[4, 0] = 3f;

        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[1, 1] = 3f;
        labObj.labRongQi.QDStep[2, 1] = 6f;
        labObj.labRongQi.QDStep[3, 1] = 10f;
        labObj.labRongQi.QDStep[4, 1] = 15.05f;

        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 2] = 0f;

        // 1.505E-05 is 15.05 × 1E-6, which matches the rim value 15.05 used in HVStep and QDStep,
        // so these values must change together.
        labObj.chemContainer.fMaxV = 1.505E-05f;
        labObj.chemContainer.fMaxSolidV = 1E-04f;

        // Called after fMaxV and fMaxSolidV are set on the container that it receives.
        LabRongQi.initGasDX(labObj.chemContainer);

        // Emitter offsets: 0.004 up for the two bubble systems and 0.005 up for the two sediment
        // systems.
        labObj.labRongQi.psSolidQiPaoPosition = new UnityEngine.Vector3(0, 0.004f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new UnityEngine.Vector3(0, 0.004f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new UnityEngine.Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new UnityEngine.Vector3(0, 0.005f, 0);

        // For each emitter, the system and its emission and shape modules are cached on labRongQi,
        // and the system is then stopped so nothing plays until the Draw calls act on it.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<UnityEngine.ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<UnityEngine.ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<UnityEngine.ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<UnityEngine.ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Rotation is reset to identity before the saved Euler angles are applied, so any rotation
        // left from before Start does not build up.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = UnityEngine.Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Only runs if Awake found a Rigidbody; the saved flags are written back.
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // The position and velocity are clamped first, and the link points are refreshed from the
        // clamped position; the single Update call then draws the contents for the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    /// <summary>
    /// Runs after every Update; the last argument is 0 for both bubble systems, 1 for sediment A
    /// and 2 for sediment B.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] void LateUpdate() {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
    /// <summary>
    /// While true, the first mouse-down with this object on the named layer clears it and turns
    /// gmeRotate back to zero over one second.
    /// </summary>
    bool isFirstClick;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] void Update() {
        UnityEngine.Rigidbody rb;

        if (isFirstClick) {
            if (Lab3D.mouseState == MouseState.MouseDown && base.gameObject.layer == UnityEngine.LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) {
                isFirstClick = false;
                iTween.RotateTo(gmeRotate, new UnityEngine.Vector3(0, 0, 0), 1);
            }
        }

        // Cleared before drawing so that the draw calls can set it; the steam is drawn only if it
        // is still false afterwards.
        labObj.chemContainer.isMiFeng = false;

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (!labObj.chemContainer.isMiFeng) {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        // Sets labRongQi.isTalmeRel, which the physics branch below reads in the same frame.
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);  //溢出判断

        // Mass is rebuilt each frame: the Rigidbody mass (0 when there is none), plus
        // all_zhi_liang × 0.001, minus all_fuli; for example, 0.2 + 50 × 0.001 - 0.01 = 0.24.
        labObj.mass = 0f;
        rb = labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>();
        if (rb != null) {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Adds the mass of each linked object, except that during a mouse-down any object on the
        // named layer is left out.
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
            LabObject lo = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);

            if (Lab3D.mouseState == MouseState.MouseDown) {
                if (lo.gmeObj.layer == UnityEngine.LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) {
                    continue;
                }
            }
            labObj.mass += lo.mass;
        }

        // While this object is on the named layer with the mouse down, or while isTalmeRel is set,
        // the body is made weightless, non-kinematic and asleep with zero velocity.
        if ((base.gameObject.layer == UnityEngine.LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
            if (labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>() != null) {
            //清倒处理结束都还原动力学
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().WakeUp();
            // Only vertical speed is kept, so a velocity of (0.3, -1, 0.2) becomes (0, -1, 0),
            // which matches the fixed X and Z velocity limits.
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(0, labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().velocity.y, 0);
        }

        // The order matters: link points are refreshed, UpdateLinkTos runs, link transforms are
        // applied, the result is clamped, and the points are refreshed again so other objects read
        // this frame's final position.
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
    /// Writes only element 0, the single LinkByProperty created in Awake.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public void UpdateLinkByPropertys() {
        labObj.linkByPropertys[0].position = gmeLinkByCenter.transform.position;
    }
    /// <summary>
    /// Every link-to point shares the object's pivot; the per-entry differences are held in
    /// rangeMin.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public void UpdateLinkToPropertys() {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// Does nothing while this object is on the named layer with the mouse down, so links do not
    /// move it in that state.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public void UpdateTransFormForLink() {
        if (base.gameObject.layer == UnityEngine.LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) {
            if (Lab3D.mouseState == MouseState.MouseDown) {
                return;
            }
        }

        UnityEngine.GameObject to;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
            // For any link type other than the one compared here, the object becomes kinematic and
            // snaps to the parent's link point plus relativePosition; if there are several such
            // links, the last one in the list wins.
            if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)) {
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // For the compared type, Z is copied from the target, and an object that is not on the
            // named layer does this only when it has exactly one link.
            if (labObj.gmeObj.layer != UnityEngine.LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) {
                if (labObj.linkedTos.Count != 1) continue;
            }
            to = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new UnityEngine.Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, to.transform.position.z);
        }
    }
}
