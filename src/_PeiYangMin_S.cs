/*
 * A Unity component that builds one lab container object and keeps it in step with the Lab3D
 * scene. Awake fills a LabObjectChem record with its name, physics flags, position, angle and
 * velocity limits, one link-by and seven link-to properties and a seven-entry menu, then adds it
 * to Lab3D.labObjs. Start fills the labRongQi shape and volume tables, caches and stops the
 * particle systems, and restores the recorded pose. Each Update redraws the contents, recomputes
 * mass, switches the Rigidbody between held and free, then applies links and clamps. Start reads
 * labObj, so Awake must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class _PeiYangMin_S : MonoBehaviour
{
    /// <summary>
    /// Its world position is copied into linkByPropertys[0] every time UpdateLinkByPropertys runs,
    /// starting at the end of Awake, so it has to be assigned before the object awakes.
    /// </summary>
    public GameObject gmeLinkByCenter;

    /// <summary>
    /// Multiplies every length in Start's tables and the menu offset; at 1 all numbers are used
    /// exactly as written.
    /// </summary>
    private float initMeshScale = 1f;

    GameObject gmeTalmeRelPoint;
    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake and handed by ref to DrawAll together with the liquid, gas and
    /// powder meshes.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Stopped in Start and afterwards passed only to DrawZhengQi, which Update calls only while
    /// the container is not marked sealed.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    /// <summary>
    /// Shared record that every method reads and writes; other scene code reaches it through
    /// Lab3D.labObjs.
    /// </summary>
    LabObjectChem labObj;
    string mlType = "";
    /// <summary>
    /// Inset applied to the desktop bounds on X and Z only, so the object's centre stays halfR
    /// inside the table edges.
    /// </summary>
    float halfR;


    private void Awake()
    {
        // Each child is found by name prefix before the object is renamed below.
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "QiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "QiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "ChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "ChenDianTypeB");

        // Post-increment: with the counter at 4 the name becomes "PeiYangMin_S_4" and the counter
        // 5, so showName's ObjNameNO - 1 gives the same 4.
        gameObject.name = "PeiYangMin_S_" + Lab3D.ObjNameNO++;
        initMeshScale = 1f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "Y5L1PuMo_001");

        // Builds child names "Y5L1KeLi_000" through "Y5L1KeLi_009"; the array length 10 and this
        // bound must match.
        for(int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "Y5L1KeLi_00" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "烧瓶" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so the chemistry container can reach its owning record.
        labObj.chemContainer.labObj = labObj;
        labObj.prefabName = "PeiYangMin_S";
        labObj.type = "细口瓶";
        halfR = 0.05f;
        // Pose snapshot that Start writes back onto the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Physics flags are copied from the Rigidbody if one exists; without one the object is
        // non-physical with a nominal mass of 1.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.isRigidbody = true;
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

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Example: with desktopMin.x = -0.5 the lowest allowed x is -0.45; Y uses the desktop
        // bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // X and Y angles are fixed and Z is free; only a minimum of zero is set here.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // X and Z speeds are fixed while Y uses the interval from -10 to 0.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10f, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        Lab3D.LinkByProperty lbp1;

        // The single link-by entry; UpdateLinkByPropertys writes index 0 directly, so it must stay
        // first in the list.
        lbp1 = new Lab3D.LinkByProperty();
        lbp1.linkNameSW = "深创平台";
        lbp1.maxLinkCount = 10;
        lbp1.linkType = "细口瓶";
        lbp1.rangeMin = new Vector3(-0.04f, -0.03f, -0.04f);
        lbp1.rangeMax = new Vector3(0.04f, 0.03f, 0.04f);
        labObj.linkByPropertys.Add(lbp1);

        Lab3D.LinkToProperty ltp1;
        Lab3D.LinkToProperty ltp2;
        Lab3D.LinkToProperty ltp3;
        Lab3D.LinkToProperty ltp4;
        Lab3D.LinkToProperty ltp5;
        Lab3D.LinkToProperty ltp6;
        Lab3D.LinkToProperty ltp7;

        // All seven link-to entries share linkNameSW and differ in linkType, which axes use
        // DingDian and rangeMin; their position is overwritten with the object position on every
        // refresh.
        ltp1 = new Lab3D.LinkToProperty();
        ltp1.linkType = "细口瓶瓶颈";
        ltp1.linkNameSW = "细口瓶";
        ltp1.position = new Vector3(0, 0, 0);
        ltp1.xRevType = Lab3D.RevType.DingDian;
        ltp1.yRevType = Lab3D.RevType.DingDian;
        ltp1.zRevType = Lab3D.RevType.DingDian;
        ltp1.rangeMin = new Vector3(0, 0, 0);
        labObj.linkToPropertys.Add(ltp1);

        ltp2 = new Lab3D.LinkToProperty();
        ltp2.linkType = "细口瓶两";
        ltp2.linkNameSW = "细口瓶";
        ltp2.position = new Vector3(0, 0, 0);
        ltp2.yRevType = Lab3D.RevType.DingDian;
        // Only this entry sets ryRevType, and its rangeMin.y is positive where entries four to six
        // use -0.0018, -0.004 and -0.006.
        ltp2.ryRevType = 1;
        ltp2.rangeMin.y = 0.002f;
        labObj.linkToPropertys.Add(ltp2);

        ltp3 = new Lab3D.LinkToProperty();
        ltp3.linkType = "细口瓶三";
        ltp3.linkNameSW = "细口瓶";
        ltp3.position = new Vector3(0, 0, 0);
        ltp3.yRevType = Lab3D.RevType.DingDian;
        ltp3.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(ltp3);

        ltp4 = new Lab3D.LinkToProperty();
        ltp4.linkType = "细口瓶四";
        ltp4.linkNameSW = "细口瓶";
        ltp4.position = new Vector3(0, 0, 0);
        ltp4.xRevType = Lab3D.RevType.DingDian;
        ltp4.yRevType = Lab3D.RevType.DingDian;
        ltp4.zRevType = Lab3D.RevType.DingDian;
        ltp4.rangeMin = new Vector3(0, -0.0018f, 0);
        labObj.linkToPropertys.Add(ltp4);

        ltp5 = new Lab3D.LinkToProperty();
        ltp5.linkType = "细口瓶五";
        ltp5.linkNameSW = "细口瓶";
        ltp5.position = new Vector3(0, 0, 0);
        ltp5.xRevType = Lab3D.RevType.DingDian;
        ltp5.yRevType = Lab3D.RevType.DingDian;
        ltp5.zRevType = Lab3D.RevType.DingDian;
        ltp5.rangeMin = new Vector3(0, -0.004f, 0);
        labObj.linkToPropertys.Add(ltp5);

        ltp6 = new Lab3D.LinkToProperty();
        ltp6.linkType = "细口瓶六";
        ltp6.linkNameSW = "细口瓶";
        ltp6.position = new Vector3(0, 0, 0);
        ltp6.xRevType = Lab3D.RevType.DingDian;
        ltp6.yRevType = Lab3D.RevType.DingDian;
        ltp6.zRevType = Lab3D.RevType.DingDian;
        ltp6.rangeMin = new Vector3(0, -0.006f, 0);
        labObj.linkToPropertys.Add(ltp6);

        ltp7 = new Lab3D.LinkToProperty();
        ltp7.linkType = "细口瓶七";
        ltp7.linkNameSW = "细口瓶";
        ltp7.position = new Vector3(0, 0, 0);
        ltp7.yRevType = Lab3D.RevType.DingDian;
        ltp7.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(ltp7);

        Lab3D.AddTCBoxA(labObj, "细口瓶");

        labObj.isMenuEnable = true;
        // iCount and both arrays are 7 and must agree; entries 0 and 1 use MENU_STATE_ENABLE while
        // entries 2 to 6 use state 2.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = "密封";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "加热";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "溶解";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "反应";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "判定";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "烘干";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "萃取";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.settingDialogName = "LabObjectChemCirSettingDialogT1";

        // Registration makes this record visible to lookups such as FindLabObjectByGuid used by
        // Update.
        Lab3D.labObjs.Add(labObj);

        // Link positions are made valid before Start or any other object reads them.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Steam stays off until DrawZhengQi is reached in Update.
        psParticleSteam.Stop();

        // Three rows of two values; the array is sized from HRCount, so count and rows must agree.
        // The first column rises 0.001, 0.005, 0.017 and CreatInitMesh is called only after all
        // rows are filled.
        labObj.labRongQi.HRCount = 3;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.001f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0475f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.005f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.048f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.017f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.048f * initMeshScale;

        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.talmeRelPoint = new Vector3(-0.050341f * initMeshScale, 0.007185f * initMeshScale, 0);

        // Three rows pairing -90, 0 and 90 with 0.04, 0 and -0.04, symmetric about the middle row.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initMeshScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initMeshScale;

        labObj.labRongQi.yBottomQD = 0.00105f * initMeshScale;
        // At scale 1 the ceiling is 0.00105 + 0.05 = 0.05105, so scale affects only the first
        // term.
        labObj.labRongQi.maxHeightQD = 0.00105f * initMeshScale + 0.05f;

        // The axis spans the same 0.001 to 0.017 range as HRStep's first column, and its radius
        // 0.048 matches HRStep rows 1 and 2.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.001f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.017f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.048f * initMeshScale;

        // First column repeats the HRStep heights; the second rises by about 7.85 per 0.001 from
        // the second row on, e.g. 0.01 gives 78.54, reaching 133.52 at 0.017.
        labObj.labRongQi.HVCount = 8;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 15.7f;
        labObj.labRongQi.HVStep[2, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 23.56f;
        labObj.labRongQi.HVStep[3, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 31.41f;
        labObj.labRongQi.HVStep[4, 0] = 0.005f * initMeshScale;
        labObj.labRongQi.HVStep[4, 1] = 39.27f;
        labObj.labRongQi.HVStep[5, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HVStep[5, 1] = 78.54f;
        labObj.labRongQi.HVStep[6, 0] = 0.012f * initMeshScale;
        labObj.labRongQi.HVStep[6, 1] = 94.25f;
        labObj.labRongQi.HVStep[7, 0] = 0.017f * initMeshScale;
        labObj.labRongQi.HVStep[7, 1] = 133.52f;

        // Five rows of three values whose first column falls from 12 to 3 as the second rises from
        // 0 to 15.05; the third column is zero in all rows.
        labObj.labRongQi.QDCount = 5;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 12f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 9f;
        labObj.labRongQi.QDStep[1, 1] = 3f;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 6f;
        labObj.labRongQi.QDStep[2, 1] = 6f;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 4.5f;
        labObj.labRongQi.QDStep[3, 1] = 10f;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 3f;
        labObj.labRongQi.QDStep[4, 1] = 15.05f;
        labObj.labRongQi.QDStep[4, 2] = 0f;

        // fMaxV equals the last HVStep volume 133.52 times 1e-6.
        labObj.chemContainer.fMaxV = 0.0001335200f;
        labObj.chemContainer.fMaxSolidV = 0.0001f;

        // Called after both capacity limits are set on the container.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.004f, 0);

        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.004f, 0);

        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.005f, 0);

        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.005f, 0);

        // Each of the four systems follows the same sequence: fetch the component, cache its shape
        // and emission modules, stop it; the four children come from the prefix lookups in Awake.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.psLiquidQiPao.Stop();

        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.psChenDianTypeA.Stop();

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Rotation is reset to identity before Rotate so the snapshot angles are applied once, not
        // on top of the current rotation.
        gameObject.transform.position = labObj.position0;
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.transform.Rotate(labObj.eulerAngles0);
        gameObject.transform.localScale = labObj.scale0;

        // Reapplies the flags copied in Awake.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the restored pose, refreshes links and runs Update once so the contents are drawn
        // before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    // LateUpdate is called once per frame
    void LateUpdate()
    {
        // Both bubble systems pass 0 as the last argument while sediment types A and B pass 1 and
        // 2; this runs after every Update has moved the object.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody rb = null;
        LabObject labObj_;

        // Cleared each frame, so the steam call below runs unless one of the draw calls between
        // sets it to true this frame.
        labObj.chemContainer.isMiFeng = false;

        labObj.labRongQi.DrawAll(labObj,
            ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        if (labObj.chemContainer.isMiFeng == false) labObj.labRongQi.DrawZhengQi(psParticleSteam);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is the Rigidbody mass (or 0) plus all_zhi_liang * 0.001 minus all_fuli plus every
        // linked-by mass; e.g. 1 + 50 * 0.001 - 0.01 = 1.04 before linked objects are added.
        labObj.mass = 0f;
        rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy homeLinkedBy in labObj.linkedBys)
        {
            labObj_ = Lab3D.FindLabObjectByGuid(homeLinkedBy.linkByGuid);
            // A linked-by object on the UI layer is left out of the sum while the mouse is down.
            if ((Lab3D.mouseState == MouseState.MouseDown) && (labObj_.gmeObj.layer == LayerMask.NameToLayer("UI")))
            {
                continue;
            }
            labObj.mass += labObj_.mass;
        }

        // Held case: this object on the UI layer with the mouse down, or isTalmeRel set; the body
        // is put to sleep with gravity off and velocity zeroed.
        if (((gameObject.layer == LayerMask.NameToLayer("UI")) && (Lab3D.mouseState == MouseState.MouseDown)) ||
            labObj.labRongQi.isTalmeRel)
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

        // Link positions are refreshed, links resolved and applied, the result clamped, then
        // refreshed again so stored link positions match the clamped transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //================================================================
    public void UpdateLinkByPropertys()
    {
        // Only the first link-by entry is moved, to gmeLinkByCenter's world position.
        labObj.linkByPropertys[0].position = gmeLinkByCenter.transform.position;
    }

    //================================================================
    public void UpdateLinkToPropertys()
    {
        // Every link-to entry sits at the object's pivot.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            linkToProperty.position = labObj.gmeObj.transform.position;
    }

    //================================================================
    public void UpdateTransFormForLink()
    {
        GameObject linkByGameObject;

        // While this object is on the UI layer and the mouse is down, links do not move it.
        if (gameObject.layer == LayerMask.NameToLayer("UI"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // A "LinkByPW" link copies only the partner's Z, and only when this object is on the
            // UI layer or has exactly one link.
            if (linkedTo.linkType == "LinkByPW")
            {
                if ((labObj.gmeObj.layer == LayerMask.NameToLayer("UI")) || (labObj.linkedTos.Count == 1))
                {
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                    {
                        linkByGameObject = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(
                        labObj.gmeObj.transform.position.x,
                        labObj.gmeObj.transform.position.y,
                        linkByGameObject.transform.position.z);
                    }
                }
            }
            else
            {
                // Any other link type makes the body kinematic and places it at the partner's
                // link-by position plus relativePosition; with several such links the last in the
                // list decides the position.
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null) labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position +
                    linkedTo.relativePosition;
            }
        }
    }
}
