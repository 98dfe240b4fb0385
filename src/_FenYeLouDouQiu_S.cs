/*
 * Drives one lab container object in a Unity chemistry scene. Awake finds its child objects and
 * registers a drag control and a LabObjectChem record with Lab3D. Start then fills that record's
 * labRongQi shape and volume tables and its particle systems. Each Update opens or hides the
 * gmeFaMen panel from VR ray and mouse input, redraws the contents through labRongQi, turns
 * fSwitch2 into timed LiuShui_T spawns or continuous output, and recomputes mass, rigidbody state
 * and link position. LateUpdate keeps the particles in shape, snaps gmeGaiZi home when it is
 * released nearby, and, when this object sits in another container's liquid, emits psQiPaoTypeC1
 * particles held inside that container's profile.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
public partial class _FenYeLouDouQiu_S : MonoBehaviour {


	#region Variables
	private GameObject gmeObjMain;

	private GameObject gmeBody;
	private GameObject gmeGaiZi;
	/// <summary>
	/// Local position of gmeGaiZi captured in Awake; LateUpdate snaps back to it within 0.03 units,
	/// and Update compares against it within 0.001 units to show or hide gmeTalmeRelButtom.
	/// </summary>
	private Vector3 v3GaiZiInitLocalPosition;
	/// <summary>
	/// Child whose world position becomes the link point in UpdateLinkToPropertys and whose local
	/// position is subtracted in UpdateTransFormForLink.
	/// </summary>
	private GameObject linkToCenter;
    public GameObject gmeInnerMeshGuan;

    public GameObject gmeShapeKaiGuan;
    public ParticleSystem psQiPaoTypeC1;
    /// <summary>
    /// Emission module of psQiPaoTypeC1, cached in Awake; LateUpdate sets its rate to zero so
    /// particles appear only through explicit Emit calls.
    /// </summary>
    ParticleSystem.EmissionModule emQiPaoTypeC1;

    GameObject gmeLiquidMesh;
    /// <summary>
    /// Both scale factors are fixed at 1 in Awake, so every expression they multiply in Start and
    /// Awake keeps its literal value.
    /// </summary>
    float initMeshScale;
    float initOtherScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;
    LabObjectChem labObj;
    

    /// <summary>
    /// Time of the last timed-output attempt; Update waits a delay derived from fSwitch2 before
    /// trying again.
    /// </summary>
    float dropTime;
    GameObject gmeSlider_VR;
    GameObject gmeTalmeRelButtom;
    GameObject gmeFaMen;
    /// <summary>
    /// Only one of these two raycasters is enabled at a time, switched on CameraMain_S.IsChange
    /// each Update.
    /// </summary>
    WorldCanvasRaycast faMenParentW_Z;
    GraphicRaycaster faMenParentG_Z;
    #endregion


    #region Function FenYeLouDouQiu_Start

    void Awake() {
        // The panel's parent raycasters are looked up from the panel, so the child whose name
        // starts with "Canvas" must exist when Awake runs.
        gmeFaMen = Lab3D.GetChildGameObjectStartsWith(gameObject, "Canvas");
        faMenParentW_Z = gmeFaMen.GetComponentInParent<WorldCanvasRaycast>();
        faMenParentG_Z = gmeFaMen.GetComponentInParent<GraphicRaycaster>();

        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "orig_fenyeshaozhong");
        
        gmeGaiZi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "chem_huoweiji");
        v3GaiZiInitLocalPosition = gmeGaiZi.transform.localPosition;
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shui");
        // Post-increment: with the counter at 7 the object is named "7" and the counter becomes 8,
        // which is why showName below uses ObjNameNO - 1 to get the same "7".
        gmeObjMain.name = "" + Lab3D.ObjNameNO++;

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeB");

        gmeSlider_VR = Lab3D.GetChildGameObjectStartsWith(gameObject, "SliderPour_GuanVR");
        // Needs psQiPaoTypeC1 assigned in the inspector before Awake, because the emission module
        // is read here.
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Liquid_");
        
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Gas_");
        initMeshScale = 1f;
        initOtherScale = 1f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Solid_");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Solid_fenmo");
        // Ten slots are filled from children named with prefixes "Solid_keli0" through
        // "Solid_keli9".
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++) {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Solid_keli" + i);
        }

        gmeTalmeRelButtom = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "blockAndUI");

        // Registers gmeGaiZi with Lab3D as a movable part, bounded by min and max and checked
        // against those bounds because isCheckMinMax is set.
        Lab3D.TranslateControl tc = new Lab3D.TranslateControl()
        {
            gameObject = gmeGaiZi,
            type = 1,
            min = new Vector3(-1, 0, 0),
            max = new Vector3(1, 1, 0),
            isCheckMinMax = true,
            rotate = new Vector3(90, 0, 0)
        };
        
        Lab3D.tranCtrls.Add(tc);


        #region LabObjectChem
        labObj = new LabObjectChem();

        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // Same number as the name set above, as a string.
        labObj.showName = "" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        labObj.prefabName = "_FenYeLouDouQiu_T";
        labObj.type = "FenYeLouDouQiu";

        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.mass = 0.06f;

        // Position may move within an interval; the interval is the desktop bounds inset by 0.03
        // on x and z, with y spanning the full desktop height.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x + 0.03f,
            Lab3D.labScene.desktopMin.y,
            Lab3D.labScene.desktopMin.z + 0.03f
            );
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x - 0.03f,
            Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z - 0.03f
            );

        // Euler angles and velocity are marked LIMIT_FIXED with zero minimums.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinVelocity = Vector3.zero;

        // Link point that slides only along y, within -0.08 to 0.08 around its position;
        // UpdateLinkToPropertys moves that position to linkToCenter every frame.
        labObj.linkToPropertys.Add(
            new Lab3D.LinkToProperty()
            {
                linkType = "ToPropertyRange",
                linkNameSW = "shui",
                position = new Vector3(0f, 0f, 0f),
                xRevType = Lab3D.RevType.DingDian,
                yRevType = Lab3D.RevType.HuaDong,
                zRevType = Lab3D.RevType.DingDian,
                rangeMin = new Vector3(0, -0.08f, 0),
                rangeMax = new Vector3(0, 0.08f, 0),
                _rangeMin = new Vector3(0, -0.08f, 0),
                _rangeMax = new Vector3(0, 0.08f, 0)
            }
            );
        Lab3D.AddTCBoxA(labObj, "shui");

        // Slot 0 of vector3Dates holds the gmeGaiZi local position; Start restores it and
        // LateUpdate rewrites it each frame.
        labObj.vector3Dates.Add(gmeGaiZi.transform.localPosition);
        // Slot 0 of floatDates is an accumulator that LateUpdate divides into whole particle
        // bursts and carries the remainder of.
        labObj.floatDates.Add(0f);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // With initMeshScale at 1 this is (30, 30, 0).
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        // Four menu entries, each given state 2.
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = "g";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "w";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "y";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "q";
        labObj.labMenu.iMenuState[3] = 2;

        labObj.settingDialogName = "youjian";

        Lab3D.labObjs.Add(labObj);


        #endregion
    }

    void Start() {
        // HRStep is a profile of 31 rows, each [height, radius]. Heights must rise row by row,
        // because QiPaoXiuZhengDG searches consecutive rows for the interval containing a height.
        labObj.labRongQi.HRCount = 31;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        float r = 0.028f * initMeshScale;
        labObj.labRongQi.HRStep[0, 0] = 0f; labObj.labRongQi.HRStep[0, 1] = 0.0023f;
        labObj.labRongQi.HRStep[1, 0] = 0.004999995f; labObj.labRongQi.HRStep[1, 1] = 0.003f;
        labObj.labRongQi.HRStep[2, 0] = 0.008499995f; labObj.labRongQi.HRStep[2, 1] = 0.0043f;
        float degr = 0.18325958f;
        // Rows 3 to 29 lie on an arc of radius r: height is r - r·cos(angle) plus a fixed offset
        // of 0.1932 - 0.1835 = 0.0097, and radius is r·sin(angle). The angle grows by the same
        // step each row. Row 3 gives a height of about 0.0102, just above row 2's 0.0085, and row
        // 29 gives about 0.0649, below row 30's 0.07535, so the order holds.
        for (int i = 3; i < 30; i++) {
            labObj.labRongQi.HRStep[i, 0] = r - r * Mathf.Cos(degr) + 0.1932f * initMeshScale - 0.1835f;
            labObj.labRongQi.HRStep[i, 1] = r * Mathf.Sin(degr);
            degr += 0.104719765f;
        }
        labObj.labRongQi.HRStep[30, 0] = 0.07535f; labObj.labRongQi.HRStep[30, 1] = 0.00692f;

        // Comes after the HRStep table is complete and before the other tables are filled.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // HVStep pairs a height with a value from 0 to 103; the last value also sets fMaxV below.
        labObj.labRongQi.HVCount = 8;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0f; labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0097f; labObj.labRongQi.HVStep[1, 1] = 1;
        labObj.labRongQi.HVStep[2, 0] = 0.0182f; labObj.labRongQi.HVStep[2, 1] = 10;
        labObj.labRongQi.HVStep[3, 0] = 0.026f; labObj.labRongQi.HVStep[3, 1] = 20;
        labObj.labRongQi.HVStep[4, 0] = 0.0363f; labObj.labRongQi.HVStep[4, 1] = 50;
        labObj.labRongQi.HVStep[5, 0] = 0.0463f; labObj.labRongQi.HVStep[5, 1] = 80;
        labObj.labRongQi.HVStep[6, 0] = 0.065f; labObj.labRongQi.HVStep[6, 1] = 100;
        labObj.labRongQi.HVStep[7, 0] = 0.0739f; labObj.labRongQi.HVStep[7, 1] = 103;

        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 135; labObj.labRongQi.QDStep[0, 1] = 0; labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 30; labObj.labRongQi.QDStep[1, 1] = 103; labObj.labRongQi.QDStep[1, 2] = 0;

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        // Every second-column entry evaluates to 0, since initOtherScale only multiplies 0.
        labObj.labRongQi.QDSolidStep[0, 0] = -90f; labObj.labRongQi.QDSolidStep[0, 1] = 0f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f; labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f; labObj.labRongQi.QDSolidStep[2, 1] = 0f * initOtherScale;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0082f, 0.25761f);
        labObj.labRongQi.speedXiShuQD = 10;
        labObj.labRongQi.isFaMenOpen = true;

        labObj.labRongQi.yBottomQD = 0.1835f;
        labObj.labRongQi.yRongQi = 0.18376f;
        labObj.labRongQi.maxHeightQD = 0.30761f;
        labObj.labRongQi.fRongQi_y = 0.18376f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0, 0);
        labObj.labRongQi.daoGuanAxisR = 0;

        // Last HVStep value scaled by 1e-6: 103 × 0.000001 = 0.000103.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount-1, 1] * 0.000001f;
        // Runs after fMaxV is set, on the same chemContainer.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.050f, 0f);

        // For each of the three particle systems, the emission and shape modules are cached on
        // labRongQi and the system is stopped until labRongQi's drawing code drives it.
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

        dropTime = Time.time;

        // Rebuilds the transform from the values recorded in Awake: identity rotation followed by
        // one Rotate by the stored Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        gmeGaiZi.transform.localPosition = labObj.vector3Dates[0];

        // Skipped for this object, since Awake sets isRigidbody to false.
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Runs the same link and limit steps as the end of Update, then one full Update pass, so
        // the per-frame state is already set when Start finishes.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    public void UpdateLinkByPropertys() {


    }

    public void UpdateLinkToPropertys() {
        // Indexes 0 and 1 both take the world position of linkToCenter.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
    }

    


    /// <summary>
    /// Keeps the particles of ps inside the container described by otherLabobj. Each particle is
    /// moved into that container's local space, pushed outward in x and z away from the particle
    /// system's origin by 0.01 units per second, and then either removed, clamped to the floor or
    /// top, clamped to the wall, or written back as moved. Particle positions are read and written
    /// as world coordinates.
    /// </summary>
    private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj) {
        Vector3 mapOrigin = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];


        int pCount = ps.GetParticles(particles);
        // Margin kept between particles and every surface of the container.
        float a = 0.0025f;
        int lastStep = otherLabobj.labRongQi.HRCount - 1;

        // The two branches differ in which end of the profile is open. With isDaoZhi set,
        // particles below the cut plane height are removed and the top profile row acts as the
        // cap. Otherwise particles above the cut plane tilted by oldTalmeRelDeg are removed and
        // the bottom row acts as the floor.
        if (otherLabobj.labRongQi.isDaoZhi) {
            for (int i = 0; i < pCount; i++) {
                Vector3 oldPosition = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[i].position);
                float x = oldPosition.x;
                float y = oldPosition.y;
                float z = oldPosition.z;

                float offsetX = x - mapOrigin.x;
                float offsetZ = z - mapOrigin.z;
                float offsetRad = Mathf.Sqrt(offsetX * offsetX + offsetZ * offsetZ);
                float offsetDeg = Math3D.XYToRad(offsetX, offsetZ);
                // Radial spread: at 60 frames per second a particle drifts about 0.000167 units
                // away from mapOrigin per frame.
                offsetRad += 0.01f * Time.deltaTime;
                x = mapOrigin.x + offsetRad * Mathf.Cos(offsetDeg);
                z = mapOrigin.z + offsetRad * Mathf.Sin(offsetDeg);

                bool isDone = false;
                if (y - a < otherLabobj.labRongQi.cutPlanePosition.y) {
                    // Sends the particle far out of view and zeroes its lifetime, so the system
                    // drops it.
                    particles[i].position = new Vector3(0f, 1e+30f, 0f);
                    particles[i].remainingLifetime = 0f;
                    isDone = true;
                }
                else if (y + a > otherLabobj.labRongQi.HRStep[lastStep, 0]) {
                    float r = Mathf.Sqrt(x * x + z * z);
                    float degr = Math3D.XYToRad(x, z);
                    // The clamp radius is taken from row 0 of the profile, not the last row, even
                    // though the height comes from the last row.
                    float finalV = otherLabobj.labRongQi.HRStep[0, 1] - a;
                    if (r > finalV) {
                        particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(finalV * Mathf.Cos(degr), otherLabobj.labRongQi.HRStep[lastStep, 0] - a, finalV * Mathf.Sin(degr)));
                    }
                    else {
                        particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, otherLabobj.labRongQi.HRStep[lastStep, 0] - a, z));
                    }
                    // Zeroing only vertical velocity lets the particle keep sliding sideways under
                    // the cap.
                    particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
                    isDone = true;
                }
                else {
                    float r = Mathf.Sqrt(x * x + z * z);
                    float degr = Math3D.XYToRad(x, z);
                    // Finds the row pair whose heights bracket y and interpolates the wall radius
                    // linearly, minus the margin. With rows (0.005, 0.003) and (0.0085, 0.0043)
                    // and y = 0.00675, the fraction is 1 - 0.00175/0.0035 = 0.5, so the radius is
                    // 0.003 + 0.5 × 0.0013 - 0.0025 = 0.00115.
                    for (int iBI = 0; iBI < lastStep; iBI++) {
                        if (y >= otherLabobj.labRongQi.HRStep[iBI, 0] && y < otherLabobj.labRongQi.HRStep[iBI + 1, 0]) {
                            float finalV = otherLabobj.labRongQi.HRStep[iBI, 1] + (1 - (otherLabobj.labRongQi.HRStep[iBI + 1, 0] - y) / (otherLabobj.labRongQi.HRStep[iBI + 1, 0] - otherLabobj.labRongQi.HRStep[iBI, 0])) * (otherLabobj.labRongQi.HRStep[iBI + 1, 1] - otherLabobj.labRongQi.HRStep[iBI, 1]) - a;
                            if (r > finalV) {
                                particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(finalV * Mathf.Cos(degr), y, finalV * Mathf.Sin(degr)));
                                isDone = true;
                            }
                            // Only the first bracketing pair is used. A particle inside that
                            // radius, or at a height no pair brackets, falls through to the
                            // unclamped write-back below.
                            break;
                        }
                    }
                }
                if (!isDone) {
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
                }
            }
        }
        else {
            // Tilt angle of the cut plane in radians; the test below compares each particle's
            // projection on the tilted normal (sin, cos) in the x–y plane against the cut point's
            // projection, less the margin.
            float radDeg = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
            for (int i = 0; i < pCount; i++) {
                Vector3 oldPosition = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[i].position);
                float y = oldPosition.y;
                float x = oldPosition.x;
                float z = oldPosition.z;

                float offsetX = x - mapOrigin.x;
                float offsetZ = z - mapOrigin.z;
                float offsetRad = Mathf.Sqrt(offsetX * offsetX + offsetZ * offsetZ);
                float offsetDeg = Math3D.XYToRad(offsetX, offsetZ);
                offsetRad += 0.01f * Time.deltaTime;
                x = mapOrigin.x + offsetRad * Mathf.Cos(offsetDeg);
                z = mapOrigin.z + offsetRad * Mathf.Sin(offsetDeg);

                bool isDone = false;
                if (x * Mathf.Sin(radDeg) + y * Mathf.Cos(radDeg) > -a + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(radDeg) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(radDeg)) {
                    particles[i].position = new Vector3(0f, 1e+30f, 0f);
                    particles[i].remainingLifetime = 0f;
                    isDone = true;
                }
                else if (y < otherLabobj.labRongQi.HRStep[0, 0] + a) {
                    float r = Mathf.Sqrt(x * x + z * z);
                    float degr = Math3D.XYToRad(x, z);
                    float finalV = otherLabobj.labRongQi.HRStep[0, 1] - a;
                    if (r > finalV) {
                        particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(finalV * Mathf.Cos(degr), otherLabobj.labRongQi.HRStep[0, 0] + a, finalV * Mathf.Sin(degr)));
                    }
                    else {
                        particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, otherLabobj.labRongQi.HRStep[0, 0] + a, z));
                    }
                    particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
                    isDone = true;
                }
                else {
                    float r = Mathf.Sqrt(x * x + z * z);
                    float degr = Math3D.XYToRad(x, z);
                    for (int iBI = 0; iBI < lastStep; iBI++) {
                        if (y >= otherLabobj.labRongQi.HRStep[iBI, 0] && y < otherLabobj.labRongQi.HRStep[iBI + 1, 0]) {
                            float finalV = otherLabobj.labRongQi.HRStep[iBI, 1] + (1 - (otherLabobj.labRongQi.HRStep[iBI + 1, 0] - y) / (otherLabobj.labRongQi.HRStep[iBI + 1, 0] - otherLabobj.labRongQi.HRStep[iBI, 0])) * (otherLabobj.labRongQi.HRStep[iBI + 1, 1] - otherLabobj.labRongQi.HRStep[iBI, 1]) - a;
                            if (r > finalV) {
                                particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(finalV * Mathf.Cos(degr), y, finalV * Mathf.Sin(degr)));
                                isDone = true;
                            }
                            break;
                        }
                    }
                }
                if (!isDone) {
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
                }
            }
        }
        // Only the first pCount entries are written back, matching the count GetParticles
        // returned.
        ps.SetParticles(particles, pCount);
    }



    #endregion


    #region Function FenYeLouDouQiu_Update

    void LateUpdate() {
        // Own particle systems are corrected each frame using their local positions; the last
        // argument is 0 for both QiPao systems and 1 for ChenDianTypeA.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);

        // While the mouse is not held down, a gmeGaiZi released within 0.03 units of its start is
        // snapped exactly onto it, which lets the 0.001 test in Update hide gmeTalmeRelButtom.
        if (Lab3D.mouseState != MouseState.MouseDown) {
            if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.03f) {
                gmeGaiZi.transform.localPosition = v3GaiZiInitLocalPosition;
            }
        }
        labObj.vector3Dates[0] = gmeGaiZi.transform.localPosition;

        // Container, if any, whose liquid contains this object's world position; its state decides
        // whether psQiPaoTypeC1 runs.
        LabObjectChem otherLabObj = LabRongQi.WorldPositionInWitchRongQiInWater(base.transform.position);
        ParticleSystem psQiPao = psQiPaoTypeC1;
        ParticleSystem.EmissionModule emQiPao = emQiPaoTypeC1;

        if (otherLabObj == null) {
            psQiPao.Stop();
            psQiPao.Clear();
            return;
        }
        // Outside edit station 1 the system is paused, not cleared, so existing particles stay
        // frozen in place.
        if (Lab3D.iEditStation != 1) {
            psQiPao.Pause();
            return;
        }

        if (otherLabObj.chemContainer.all_yeti_tiji > 0.1f) {
            float speedV;
            float standardV = 0.06544985f;

            // The accumulator is multiplied by wenduK over Lab3D.standardT and divided by fPa over
            // Lab3D.standardAP, then measured in units of standardV.
            speedV = labObj.floatDates[0] * (otherLabObj.chemContainer.wenduK / Lab3D.standardT) / (otherLabObj.chemContainer.fPa / Lab3D.standardAP);
            float countV = speedV / standardV;
            // Whole units become a burst and the fraction is kept. For example, countV = 2.5 gives
            // a burst of 2, and the accumulator is scaled by 0.5 / 2.5 = 0.2, leaving exactly the
            // half unit. Bursts are capped at 6, and countV of 1 or less emits nothing this frame.
            int iHVStep = (int)countV;
            if (countV > 1f) {
                labObj.floatDates[0] = labObj.floatDates[0] * (countV - iHVStep) / countV;
                if (iHVStep > 6) {
                    iHVStep = 6;
                }
                Math3D.intVar1 += iHVStep;
                psQiPao.Emit(iHVStep);
            }
            // Continuous emission is turned off so only the Emit call above adds particles; Play
            // keeps the existing ones simulating before they are clamped to otherLabObj.
            emQiPao.rate = new ParticleSystem.MinMaxCurve(0f);
            psQiPao.Play();
            QiPaoXiuZhengDG(psQiPao, otherLabObj);
        }
        else {
            psQiPao.Stop();
            psQiPao.Clear();
        }
    }

    void Update() {
        // Handles a VR ray hit on a child of this object whose name contains "VRChemTools_"; the
        // trigger press is marked as not used by the ray.
        if ((bool)ShowLine.ShotObj && ShowLine.ShotObj.transform.root == base.transform && ShowLine.ShotObj.name.Contains("VRChemTools_")) {
            if (ShowLine.TriggerPressedThisFrame) {
                ShowLine.UsedByRay = false;
                if (gmeFaMen != null) {
                    if (!gmeFaMen.activeSelf) {
                        // "VRUIButtonB" also contains "VRUIButton", so the first test excludes it
                        // explicitly and the B button gets its own strType.
                        if (ShowLine.ShotObj.name.Contains("VRUIButton") && !ShowLine.ShotObj.name.Contains("VRUIButtonB")) {
                            gmeFaMen.GetComponent<chm_FaMen>().strType = "chmGuanZhuZi_Guan";
                        }
                        else if (ShowLine.ShotObj.name.Contains("VRUIButtonB")) {
                            gmeFaMen.GetComponent<chm_FaMen>().strType = "chmGuanZhuZi_Kai";
                        }
                        gmeFaMen.SetActive(true);
                    }
                }
                else {
                    Debug.LogError("gmeFaMen is null");
                }
            }
        }
        else if (ShowLine.TriggerPressedThisFrame && !ShowLine.IsVRUI) {
            if (gmeFaMen != null) {
                gmeFaMen.SetActive(false);
            }
        }

        // The mouse path opens the panel with the "chmGuanZhuZi_Kai" type when this object is
        // under the mouse and a HandSelectObj exists.
        if (CameraMain_S.hitObjByMouse != null && CameraMain_S.hitObjByMouse == base.gameObject && (bool)GameObject.Find("HandSelectObj")) {
            if (gmeFaMen != null) {
                if (!gmeFaMen.activeSelf) {
                    gmeFaMen.GetComponent<chm_FaMen>().strType = "chmGuanZhuZi_Kai";
                    gmeFaMen.SetActive(true);
                }
            }
            else {
                Debug.LogError("gmeFaMen is null");
            }
        }
        else if (!CameraMain_S.IsChange && !Lab3D.isMouseCtrlButton) {
            if (gmeFaMen != null) {
                gmeFaMen.SetActive(false);
            }
        }

        faMenParentG_Z.enabled = !CameraMain_S.IsChange;
        faMenParentW_Z.enabled = CameraMain_S.IsChange;
        // Reset to false every frame.
        labObj.chemContainer.isMiFeng = false;

        #region Talmerel
        // gmeTalmeRelButtom is hidden only while gmeGaiZi sits within 0.001 units of its start.
        if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.001f) {
            gmeTalmeRelButtom.SetActive(false);
        }
        else {
            gmeTalmeRelButtom.SetActive(true);
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        // Draws the ChenDian particles through labRongQi.
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

        if (labObj.labRongQi.isTalmeRel) {
            labObj.labRongQi.DealTalmeRel(labObj, 0f);
        }
        labObj.labRongQi.DealYiChu(labObj);
        #endregion

        #region Slider And Gaizi
        gmeShapeKaiGuan.transform.localRotation = Quaternion.identity;
        // Rotation tracks fSwitch2 linearly about x: 0 gives no rotation, 0.5 gives -45 degrees, 1
        // gives -90.
        gmeShapeKaiGuan.transform.Rotate(-90 * labObj.fSwitch2, 0f, 0f);

        // Below 0.5, output is timed. The delay is (0.53 - fSwitch2) × 5 seconds: 1.15 s at 0.3
        // and 0.2 s at 0.49. Nothing is tried at 0.1 or less.
        if (labObj.fSwitch2 < 0.5f) {
            if (labObj.gmeLiuShui != null) {
                if (labObj.gmeLiuShui.activeSelf) {
                    labObj.gmeLiuShui.SetActive(false);
                }
            }

            float distance = (0.53f - labObj.fSwitch2) * 5f;
            if (labObj.fSwitch2 > 0.1f && Time.time - dropTime > distance) {
                // A spawn is considered only when DealLouDouShuChu returns 1. The target is found
                // by a 0.5-unit downward ray from the object's pivot against the "blockAndUI"
                // layer.
                if (labObj.labRongQi.DealLouDouShuChu(labObj, 0f, 0) == 1) {
                    Vector3 spoutPos = labObj.gmeObj.transform.position;
                    int layerMask = 1 << LayerMask.NameToLayer("blockAndUI");
                    RaycastHit hitInfo;
                    if (Physics.Raycast(new Ray(spoutPos, Vector3.down), out hitInfo, 0.5f, layerMask)) {
                        GameObject raycastObj = Lab3D.GetRootGameObjectFormChild(hitInfo.transform.gameObject, 1);
                        LabObjectChem labObjTo = Lab3D.FindLabObjectByGameObject(raycastObj) as LabObjectChem;
                        float target_y_Water = raycastObj.transform.TransformPoint(0f, labObjTo.labRongQi.yBottomQD, 0f).y;

                        // The object must be above the target's cut plane in world y, within the
                        // target's maxHeightQD of the target's bottom, and still hold more than
                        // 0.001 of liquid.
                        if (spoutPos.y > labObjTo.gmeObj.transform.TransformPoint(labObjTo.labRongQi.cutPlanePosition).y) {
                            if (spoutPos.y - target_y_Water < labObjTo.labRongQi.maxHeightQD) {
                                if (labObj.chemContainer.all_yeti_tiji > 0.001f) {
                                    GameObject gmeDrop = Object.Instantiate(Resources.Load("LiuShui_T"), spoutPos, Quaternion.identity) as GameObject;
                                    gmeDrop.GetComponent<MeshRenderer>().material.color = new Color(labObj.labRongQi.liquidColor.r, labObj.labRongQi.liquidColor.g, labObj.labRongQi.liquidColor.b, 0.5f);
                                    _ShuiDi_S shuiDi = gmeDrop.GetComponent<_ShuiDi_S>();
                                    shuiDi.startPosition = spoutPos;
                                    // The spawned object falls to the ray hit's x and z at the
                                    // target's cut-plane height, and carries both source and
                                    // target records.
                                    shuiDi.endPosition = new Vector3(hitInfo.point.x, labObjTo.gmeObj.transform.TransformPoint(labObjTo.labRongQi.cutPlanePosition).y, hitInfo.point.z);
                                    shuiDi.from = labObj;
                                    shuiDi.to = labObjTo;
                                }
                            }
                        }
                    }
                }
                // The timer restarts after every attempt, whether or not anything was spawned.
                dropTime = Time.time;
            }
        }
        else {
            // At 0.5 or above, output is continuous with a speed factor of (0.5 + (fSwitch2 - 0.5)
            // × 9) × 2: 1 at 0.5 and 10 at 1.
            labObj.labRongQi.speedXiShuQD = 0.5f + (labObj.fSwitch2 - 0.5f) * 9f;
            labObj.labRongQi.speedXiShuQD *= 2f;
            labObj.labRongQi.DealLouDouShuChu(labObj, 0.06f, 1);
        }

        // Once the liquid runs out, fSwitch2 is reset to zero. The desktop slider is also reset if
        // this object was last selected, and so is the VR slider if it is showing.
        if (labObj.labRongQi.liquidV <= 0) {
            labObj.fSwitch2 = 0f;
            if (Lab3D.lastSelectedGmeObjName == labObj.name) {
                GameObject handSelectObj = GameObject.Find("HandSelectObj");
                if (handSelectObj != null) {
                    handSelectObj.GetComponentInChildren<Slider>().value = 0f;
                }
            }
            if (gmeSlider_VR.activeSelf) {
                gmeSlider_VR.GetComponentInChildren<Slider>().value = 0f;
            }
        }
        #endregion

        // Mass is rebuilt every frame from a 0.1 base plus all_zhi_liang × 0.001, minus all_fuli.
        // Linked objects' masses are then added, except objects currently dragged, that is, in
        // "Ignore Raycast" while the mouse is down.
        labObj.mass = 0.1f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
            LabObject linkedByObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && linkedByObj.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast")) {
                continue;
            }
            labObj.mass += linkedByObj.mass;
        }

        gmeInnerMeshGuan.SetActive(false);
        // The inner mesh shows only when isTalmeRel is off, fSwitch2 is over 0.3 and more than
        // 0.001 of liquid remains, tinted with the liquid color.
        if (!labObj.labRongQi.isTalmeRel && labObj.fSwitch2 > 0.3f && labObj.labRongQi.liquidV > 0.001f) {
            gmeInnerMeshGuan.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
            gmeInnerMeshGuan.SetActive(true);
        }

        // While this object is dragged (Ignore Raycast layer with the mouse down), gravity is off
        // and velocity is zeroed. Otherwise the stored flags are restored and only vertical
        // velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown) {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Unless shadows are forced on, the body casts a shadow only while it is on the "Ignore
        // Raycast" layer.
        if (Lab3D.isAlwaysShowShadow) {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer != LayerMask.NameToLayer("Ignore Raycast")) {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }
        else {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }

        // Link points are refreshed, links and this transform are updated, position and velocity
        // limits are applied, and the link points are refreshed again so they match the corrected
        // transform.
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
    /// Moves this object to follow the objects it is linked to, unless it is being dragged.
    /// </summary>
    public void UpdateTransFormForLink() {
        if (gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }

        foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos) {
            GameObject gmeKey = null;

            if (linkTo.linkType == "key") {
                // A "key" link copies only the z of the key object, and only while on the "Ignore
                // Raycast" layer or when it is the sole link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast") || labObj.linkedTos.Count == 1) {
                    gmeKey = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeKey.transform.position.z);
                }
                continue;
            }

            // With no rotation and unit scale this places linkToCenter at the link point plus
            // relativePosition. Each non-key link overwrites the position, so the last one in
            // linkedTos wins.
            labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition - linkToCenter.transform.localPosition;
        }
    }

    #endregion

}
