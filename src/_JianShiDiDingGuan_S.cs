/*
 * Sets up one lab container as a chemistry-capable object and runs it every frame. Awake builds a
 * LabObjectChem record (name, start transform, movement limits, one sliding link point and a
 * four-entry menu) and registers it in Lab3D.labObjs. Start fills labRongQi with its shape, volume
 * and tilt tables, binds four particle systems, and calls Update once so everything is drawn
 * before the first frame. Each Update redraws contents and particles, turns fSwitch2 into either
 * timed drops onto a container below or continuous output, rebuilds mass, sets the Rigidbody state
 * and follows links. LateUpdate then corrects the particle systems and re-applies the position and
 * velocity limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class _JianShiDiDingGuan_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    /// <summary>
    /// Scaled every frame from fSwitch2, from 0.0065 at 0 to 0.008 at 1; must be assigned in the
    /// Inspector.
    /// </summary>
    public GameObject gmeShapeKaiGuan;
    /// <summary>
    /// Its world position becomes the single link point; Awake reads it, so it must be assigned
    /// before Awake runs.
    /// </summary>
    public GameObject gmeLinkToCenter;

    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled from children found with the prefixes "SolidMesh_0" through "SolidMesh_9",
    /// and passed to DrawAll by reference.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;

    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    LabObjectChem labObj;
    /// <summary>
    /// Time.time of the last drip check; a new check runs only after the interval derived from
    /// fSwitch2 has passed.
    /// </summary>
    float dropTime;

    /// <summary>
    /// Zeroed together with the scene slider when the liquid runs out.
    /// </summary>
    GameObject gmeSlider_VR;


    void Awake()
    {
        gmeObjMain = gameObject;

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_QiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_QiPaoTypeB");

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDianTypeB");

        gmeSlider_VR = Lab3D.GetChildGameObjectStartsWith(gameObject, "Slider_VR");

        // Post-increment: with ObjNameNO at 3 the name becomes "JianShiDiDingGuan3" and the
        // counter becomes 4, so showName below subtracts one to reuse the 3.
        gmeObjMain.name = "JianShiDiDingGuan" + Lab3D.ObjNameNO++;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh_FenMo");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh_"+i);
        }

        // Ties this GameObject to its container state; chemContainer.labObj points back at the
        // record so the container can reach its owner.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "检视底定管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
        labObj.prefabName = "PREFAB_JIANSHIDIDINGGUAN";   //Éè±¸ÔÚ¸¸¼¶prefabÖÐÃû
        labObj.type = "CHEM";

        // Start writes these stored values back to the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        // Physics flags are copied from a Rigidbody when there is one; without one the flags stay
        // false and mass defaults to 1.
        Rigidbody rigid = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigid != null)
        {
            labObj.isRigidbody = true;
            labObj.isKinematic = rigid.isKinematic;
            labObj.isUseGravity = rigid.useGravity;
            labObj.mass = rigid.mass;
        }
        else
        {
            labObj.mass = 1;
        }

        // Position is kept within the labScene desktop box; velocity X and Z use LIMIT_FIXED while
        // Y gets the interval -10 to 0.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        // One CHEM link point that slides along y (HuaDong) within -0.2 to 0.2; rangeMin/rangeMax
        // and their underscored copies get the same values.
        Lab3D.LinkToProperty linkToProperty;
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "CHEM";
        linkToProperty.linkNameSW = "LinkNameSW";
        linkToProperty.position = gmeLinkToCenter.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        linkToProperty.rangeMin.y = -0.2f;
        linkToProperty.rangeMax.y = 0.2f;
        linkToProperty._rangeMin.y = -0.2f;
        linkToProperty._rangeMax.y = 0.2f;
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "CHEM");

        // Four entries, each with state 2; iCount and both array lengths must stay equal.
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = "È¡Ïà";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "ÖØÖÃ";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "É¾³ý";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "ÉèÖÃ" ;
        labObj.labMenu.iMenuState[3] = 2;

        labObj.settingDialogName = "CHEM";
        // Registering makes the object findable by Lab3D lookups such as
        // FindLabObjectByGameObject, which the drip code uses on other containers.
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        // Height and radius profile: 12 rows, each value scaled by 0.001, so the top row is height
        // 0.56518 with radius 0.00591. HRCount must equal the array lengths or the loop indexes
        // past them.
        labObj.labRongQi.HRCount = 12;
        labObj.labRongQi.degStep = 3;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        float[] hrHeights = { 0.3f, 54.6f, 69.28f, 76.35f, 81.14f, 85.93f, 90f, 94.26f, 97.54f, 100.65f, 109.96f, 565.18f };
        float[] hrRadii = { 0.95f, 1.33f, 1.69f, 2.37f, 3.08f, 4.1f, 4.88f, 5.42f, 5.67f, 5.88f, 5.91f, 5.91f };
        for (int i = 0; i < labObj.labRongQi.HRCount; i++)
        {
            labObj.labRongQi.HRStep[i, 0] = hrHeights[i] * 0.001f;
            labObj.labRongQi.HRStep[i, 1] = hrRadii[i] * 0.001f;
        }

        // Runs only after HRStep has been filled on the same labRongQi.
        labObj.labRongQi.CreatInitMesh(true,true,true);

        // Lies at the negative-x edge of the top profile row (radius 5.91, height 565.18, both
        // scaled by 0.001).
        labObj.labRongQi.talmeRelPoint = new Vector3(-5.91f, 565.18f, 0) * 0.001f;
        // This is only the starting value; once fSwitch2 reaches 0.5, Update overwrites it every
        // frame.
        labObj.labRongQi.speedXiShuQD = 10;
        labObj.labRongQi.isFaMenOpen = true;

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        float[] qdSolidAngles = { -90, 0, 90 };
        float[] qdSolidOffsets = { 0.005f, 0, -0.005f };
        for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++)
        {
            labObj.labRongQi.QDSolidStep[i, 0] = qdSolidAngles[i];
            labObj.labRongQi.QDSolidStep[i, 1] = qdSolidOffsets[i];
        }

        labObj.labRongQi.yBottomQD = 0.002f;
        labObj.labRongQi.maxHeightQD = 615.18f * 0.001f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 2 * 0.001f, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 565.18f * 0.001f, 0);
        labObj.labRongQi.daoGuanAxisR = 1 * 0.001f;

        // Height-to-volume table; its last volume, 116, sets fMaxV below as 116 × 0.000001 =
        // 0.000116, so the top row must hold the full volume.
        labObj.labRongQi.HVCount = 5;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        float[] hvHeights = { 0.3f, 80f, 112.73f, 485.7f, 565.15f };
        float[] hvVolumes = { 0, 1, 6, 106, 116 };
        for (int i = 0; i < labObj.labRongQi.HVCount; i++)
        {
            labObj.labRongQi.HVStep[i, 0] = hvHeights[i] * 0.001f;
            labObj.labRongQi.HVStep[i, 1] = hvVolumes[i];
        }

        // Eight rows mapping an angle to a volume: angles fall from 90 to 15 while volume rises
        // from 0 to 115. The third column is always 0.
        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        float[] qdAngles = { 90, 70, 60, 50, 40, 30, 20, 15 };
        float[] qdVolumes = { 0, 4, 20, 50, 70, 80, 100, 115 };
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            labObj.labRongQi.QDStep[i, 0] = qdAngles[i];
            labObj.labRongQi.QDStep[i, 1] = qdVolumes[i];
            labObj.labRongQi.QDStep[i, 2] = 0;
        }

        // fMaxV must be set before initGasDX receives the container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 2 * 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 2 * 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 2 * 0.001f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 2 * 0.001f, 0);

        // Each emitter's emission and shape modules are cached on labRongQi and the system is
        // stopped until the Draw methods use it.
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

        // Starting the clock here makes the first drop wait a full interval.
        dropTime = Time.time;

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

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly draws the contents and applies link movement before the first
        // rendered frame.
        Update();
    }

    private void LateUpdate()
    {
        // The last argument is 0 for both bubble systems, and 1 and 2 for the two precipitate
        // systems. LateUpdate follows every Update, so the limits re-applied here also cover moves
        // made by UpdateTransFormForLink.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    void Update()
    {
        // Reset to false every frame before drawing.
        labObj.chemContainer.isMiFeng = false;

        labObj.labRongQi.DrawAll(labObj,ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj,ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj,ref gmePSChenDianTypeA,ref gmePSChenDianTypeB);

        // DealTalmeRel runs only while isTalmeRel is set; DealYiChu runs every frame.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.DealTalmeRel(labObj, 0);
        }
        labObj.labRongQi.DealYiChu(labObj);

        // For example, fSwitch2 0.5 gives 0.0065 + 0.00075 = 0.00725.
        float kaiGuanScale = 0.0065f + 0.0015f * labObj.fSwitch2;
        gmeShapeKaiGuan.transform.localScale = new Vector3(kaiGuanScale, kaiGuanScale, kaiGuanScale);

        // Below 0.5 the switch meters single drops, and at 0.5 or above it drives
        // DealLouDouShuChu. Up to 0.1 nothing drips.
        if (labObj.fSwitch2 < 0.5f)
        {
            if (labObj.gmeLiuShui != null && labObj.gmeLiuShui.activeSelf)
            {
                labObj.gmeLiuShui.SetActive(false);
            }

            // The interval in seconds shrinks as the switch opens: 0.2 gives (0.53 - 0.2) × 5 =
            // 1.65 s, and 0.45 gives 0.4 s.
            float degree = (0.53f - labObj.fSwitch2) * 5f;
            if (labObj.fSwitch2 > 0.1f && Time.time - dropTime > degree)
            {
                Vector3 pos = labObj.gmeObj.transform.position;
                // Casts 0.5 downward from this object's pivot, hitting only the "RongQi" layer.
                Ray ray = new Ray(pos, Vector3.down);
                int layerMask = 1 << LayerMask.NameToLayer("RongQi");
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
                {
                    // The hit collider may belong to a child, so the code climbs to the root and
                    // looks up its record; the as-cast yields null if that record is not a
                    // LabObjectChem.
                    GameObject targetGme = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
                    LabObjectChem targetObj = Lab3D.FindLabObjectByGameObject(targetGme) as LabObjectChem;
                    float bottomY = targetGme.transform.TransformPoint(0, targetObj.labRongQi.yBottomQD, 0).y;
                    float cutPlaneY = targetObj.gmeObj.transform.TransformPoint(targetObj.labRongQi.cutPlanePosition).y;
                    // A drop is spawned only when this pivot is above the target's cut plane, lies
                    // within the target's maxHeightQD of its bottom, and liquid volume exceeds
                    // 0.001.
                    if (pos.y > cutPlaneY && pos.y - bottomY < targetObj.labRongQi.maxHeightQD && labObj.chemContainer.all_yeti_tiji > 0.001f)
                    {
                        // The drop takes the liquid colour at half alpha and runs from this pivot
                        // to the hit's x/z at cut-plane height; from and to record the source and
                        // the target.
                        GameObject gmeDrop = Instantiate(Resources.Load("ShuiDi"), pos, Quaternion.identity) as GameObject;
                        gmeDrop.GetComponent<MeshRenderer>().material.color = new Color(labObj.labRongQi.liquidColor.r, labObj.labRongQi.liquidColor.g, labObj.labRongQi.liquidColor.b, 0.5f);
                        _ShuiDi_S shuiDi = gmeDrop.GetComponent<_ShuiDi_S>();
                        shuiDi.startPosition = pos;
                        shuiDi.endPosition = new Vector3(hit.point.x, cutPlaneY, hit.point.z);
                        shuiDi.from = labObj;
                        shuiDi.to = targetObj;
                    }
                }
                // The timer resets even when the ray misses, so a miss still waits a full
                // interval.
                dropTime = Time.time;
            }
        }
        else
        {
            // Maps 0.5–1 to 0.5–5: for example, 0.8 gives 0.5 + 0.3 × 9 = 3.2.
            labObj.labRongQi.speedXiShuQD = 0.5f + (labObj.fSwitch2 - 0.5f) * 9.0f;
            labObj.labRongQi.DealLouDouShuChu(labObj,0,1);
        }

        // An empty container closes the switch. The scene "UC_Slider" is zeroed only while this
        // object is the last one selected; the VR slider is zeroed whenever it is active.
        if (labObj.labRongQi.liquidV <= 0)
        {
            labObj.fSwitch2 = 0;
            if (Lab3D.lastSelectedGmeObjName == labObj.name)
            {
                GameObject g_s_Slider = GameObject.Find("UC_Slider");
                if (g_s_Slider != null)
                    g_s_Slider.GetComponentInChildren<Slider>().value = 0;
            }
            if (gmeSlider_VR.activeSelf)
            {
                gmeSlider_VR.GetComponentInChildren<Slider>().value = 0;
            }
        }

        // Mass is rebuilt every frame: body mass, plus all_zhi_liang × 0.001, minus all_fuli. For
        // example, a body of 1 with 40 and 0.01 gives 1.03.
        labObj.mass = 0;
        Rigidbody rigid = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigid != null)
        {
            labObj.mass = rigid.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Linked-by objects add their mass, except one being dragged on the Collision3D layer.
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject linkedObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && linkedObj.gmeObj.layer == LayerMask.NameToLayer("Collision3D"))
                continue;
            labObj.mass += linkedObj.mass;
        }

        // While dragged or while isTalmeRel is set, the body is stopped with gravity off.
        // Otherwise the Awake flags are restored and only the vertical velocity is kept.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Collision3D") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Link points are refreshed before UpdateLinkTos reads them and again after
        // UpdateTransFormForLink moves the object, because gmeLinkToCenter moves with it.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    /// <summary>
    /// Has no body, so calls to it do nothing.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        // Only index 0 exists, added in Awake.
        labObj.linkToPropertys[0].position = gmeLinkToCenter.transform.position;
    }

    public void UpdateTransFormForLink()
    {
        // While the mouse is down on this object on the Collision3D layer, no link moves it.
        if (Lab3D.mouseState == MouseState.MouseDown)
        {
            if (gmeObjMain.layer == LayerMask.NameToLayer("Collision3D"))
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "XA_LINK")
            {
                // Places the object at the target point plus the stored offset, minus the center's
                // local offset: a link y of 0.8, offset 0 and center local y 0.1 give 0.7.
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gmeLinkToCenter.transform.localPosition;
                continue;
            }

            // An XA_LINK copies only the linked object's z; with several links this happens only
            // while on the Collision3D layer.
            if (labObj.linkedTos.Count == 1)
            {
                GameObject fromGme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, fromGme.transform.position.z);
            }
            else
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Collision3D"))
                {
                    GameObject fromGme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, fromGme.transform.position.z);
                }
                else
                    continue;

            }
        }
    }
}
