/*
 * Sets up and drives one lab container object, using the file's Lab3D, LabObjectChem and labRongQi
 * helpers. Awake picks a capacity from the object's name prefix, renames the object with the
 * shared Lab3D.ObjNameNO counter, and registers a LabObjectChem in Lab3D.labObjs with movement
 * limits, link points and an 11-item menu. Start fills the labRongQi shape, volume and tilt tables
 * scaled by the body size and capacity, caches and stops the particle systems, and runs one Update
 * pass. Each Update recomputes the sealed state, handles the inverted and shaking states, gates
 * the link points, hands drawing to labRongQi, and ends by resolving links and clamping position
 * and velocity. LateUpdate then passes each particle system to LabRongQi.PSXiuZheng, and the
 * trigger callbacks keep labObj.gmeLinkByColliders in step with overlapping LabObject-layer
 * colliders.
 */
using DG.Tweening;// 这行代码将告诉编辑器使用我们的命名空间，来访问所有的DoTween的方法和变量

using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public partial class chm_gao_052_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Renderer whose shadow mode Update switches each frame; its local scale also sets
    /// initMeshScaleX and initMeshScaleY in Awake.
    /// </summary>
    private GameObject gmeBody;
    private GameObject linkToCenter;
    /// <summary>
    /// Anchor at the container mouth: both linkBy entries and the SealPlug distance test in Update
    /// read its world position.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;
    private GameObject hitPoint;
    /// <summary>
    /// Instance of the Resources "Shake" prefab, alive only while isShaking is true; destroyed when
    /// the shake time runs out.
    /// </summary>
    private GameObject gmeShake;
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Body scale divided by the reference scales 0.024 (X) and 0.02146 (Y); every radius- and
    /// height-like value in Start is multiplied by these.
    /// </summary>
    private float initMeshScaleX;
    private float initMeshScaleY;
    /// <summary>
    /// Capacity relative to the 50 size, fml / 98.125; scales the volume and tilt tables so smaller
    /// sizes reach proportionally smaller amounts.
    /// </summary>
    private float initmlScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots filled in Awake from children named with prefixes "gmeSolidMeshKeLi0" to
    /// "gmeSolidMeshKeLi9", then passed by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;
    private LabObjectChem labObj;
    /// <summary>
    /// Defaults match the "ShiGuan_50" branch, so an object whose name matches no prefix keeps
    /// these values.
    /// </summary>
    string mlType = "50毫升";
    float fml = 98.125f;

    /// <summary>
    /// Inset from each desktop edge in X and Z used for the position limits; every size branch in
    /// Awake sets it to 0.03.
    /// </summary>
    float halfR = 0.03f;   // 瓶子半径


    /// <summary>
    /// Time.time when the current shake began; compared with labRongQi.lifeTimeZD to end it.
    /// </summary>
    float startTimeZD = 0.0f;// 震荡开始时间
    bool isShaking = false;
    /// <summary>
    /// World pose saved at the start of a shake and restored exactly when it ends.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;



    // 计算警告信息
    private string strHint = "critical";

    // numbers
    private int number = 0;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // Lookups match by name prefix among children, so each child must keep the prefix used
        // here.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeBody");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSChenDianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenterShiGuanKou");
        hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, "HitPoint");

        // Each branch sets the size label, capacity and a new unique name; the label later picks
        // prefab, type and slide range in the switch. The post-increment means the counter used in
        // the name is ObjNameNO - 1 afterwards.
        if (gameObject.name.StartsWith("ShiGuan_A"))
        {
            mlType = "01毫升";
            fml = 6.28f;
            // With ObjNameNO at 7 the object becomes "ShiGuan_A_7" and the counter moves to 8, so
            // number below is 7.
            gameObject.name = "ShiGuan_A_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuan_B"))
        {
            mlType = "02毫升";
            fml = 10.85f;
            gameObject.name = "ShiGuan_B_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuan_C"))
        {
            mlType = "03毫升";
            fml = 21.2f;
            gameObject.name = "ShiGuan_C_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuan_D"))
        {
            mlType = "04毫升";
            fml = 36.6f;
            gameObject.name = "ShiGuan_D_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuan_E"))
        {
            mlType = "05毫升";
            fml = 50.24f;
            gameObject.name = "ShiGuan_E_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuan_50"))
        {
            mlType = "50毫升";
            fml = 98.125f;
            gameObject.name = "ShiGuan_50_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeLiquidMesh");//液体
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeGasMesh");//气体
        // With a body X scale of 0.048 this gives 2, doubling every X-scaled radius in Start and
        // the menu offset.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        // For the A size, 6.28 / 98.125 ≈ 0.064, so the top volume row 98 * 0.064 ≈ 6.27.
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshFenMo");
        // The ten granule meshes are found one by one by index suffix; a missing child leaves its
        // slot as whatever the lookup returns.
        for (int solidCount = 0; solidCount < 10; solidCount++)
        {
            gmeSolidMeshKeLi[solidCount] = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshKeLi" + solidCount);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // Placeholder name using the counter value given to this object; Start replaces it with
        // the language-table prefix plus number.
        labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
        // If the name matched no prefix, the counter was not advanced here, so this takes the
        // value left by the last object that advanced it.
        number = Lab3D.ObjNameNO - 1;
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // Stays 0 only on the default branch, which leaves the slide ranges of the first two
        // linkTo entries unset.
        float linkRange = 0f;
        // Keyed on the label set above, so the label strings here must match those in the name
        // branches exactly.
        switch (mlType)
        {
            case "01毫升":
                labObj.prefabName = "chm_gao_052_ShiGuan_A";
                labObj.type = "瓶A";
                halfR = 0.03f;
                linkRange = 0.04f;
                break;
            case "02毫升":
                labObj.prefabName = "chm_gao_052_ShiGuan_B";
                labObj.type = "瓶B";
                halfR = 0.03f;
                linkRange = 0.048f;
                break;
            case "03毫升":
                labObj.prefabName = "chm_gao_052_ShiGuan_C";
                labObj.type = "瓶C";
                halfR = 0.03f;
                linkRange = 0.06f;
                break;
            case "04毫升":
                labObj.prefabName = "chm_gao_052_ShiGuan_D";
                labObj.type = "瓶D";
                halfR = 0.03f;
                linkRange = 0.072f;
                break;
            case "05毫升":
                labObj.prefabName = "chm_gao_052_ShiGuan_E";
                labObj.type = "瓶E";
                halfR = 0.03f;
                linkRange = 0.08f;
                break;
            case "50毫升":
                labObj.prefabName = "chm_gao_052_ShiGuan_S";
                labObj.type = "瓶";
                halfR = 0.03f;
                linkRange = 0.1f;
                break;
            default:
                Debug.LogError("mlType error");
                break;
        }

        // Spawn pose and scale kept on labObj; Start writes them back onto the transform before
        // physics flags are applied.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // Mass comes from an attached Rigidbody when one exists, else defaults to 1.
        Rigidbody rigi = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigi != null)
        {
            labObj.mass = rigi.mass;
        }
        else
        {
            labObj.mass = 1f;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position limits keep the container centre at least halfR inside the desktop in X and Z;
        // Y starts at the desktop minimum and Update raises it when inverted. With desktopMin.x =
        // 0 the lowest allowed x is 0.03.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // X and Y rotation use the fixed limit type with a zero minimum while Z is unlimited, so
        // the container can only tilt about Z; every velocity and angular velocity axis is fixed
        // with a zero minimum.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        Lab3D.LinkByProperty linkBy;
        Lab3D.LinkToProperty linkTo;

        // linkBy entry 0: other objects attach at the mouth within a box of ±0.02 in X and Z and
        // -0.05 to 0.03 in Y, one at a time.
        linkBy = new Lab3D.LinkByProperty();
        linkBy.linkType = "瓶口";
        linkBy.linkNameSW = "linkByCenterShiGuanKou";
        linkBy.maxLinkCount = 1;
        linkBy.rangeMin.x = -0.02f;
        linkBy.rangeMax.x = 0.02f;
        linkBy.rangeMin.y = -0.05f;
        linkBy.rangeMax.y = 0.03f;
        linkBy.rangeMin.z = -0.02f;
        linkBy.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkBy);

        // linkBy entry 1 uses the same anchor and box as entry 0 with a different link type;
        // UpdateLinkByPropertys refreshes both positions by index.
        linkBy = new Lab3D.LinkByProperty();
        linkBy.linkType = "直角半圆柱型插槽";
        linkBy.linkNameSW = "linkByCenterShiGuanKou";
        linkBy.maxLinkCount = 1;
        linkBy.rangeMin.x = -0.02f;
        linkBy.rangeMax.x = 0.02f;
        linkBy.rangeMin.y = -0.05f;
        linkBy.rangeMax.y = 0.03f;
        linkBy.rangeMin.z = -0.02f;
        linkBy.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkBy);

        // linkTo entry 0: slides along Y by ±linkRange (0.04 for A up to 0.1 for the 50 size),
        // with both range pairs set alike, and is detected through trigger colliders.
        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = "插瓶器23";
        linkTo.linkNameSW = "linkToCenter";
        linkTo.position = gameObject.transform.position;
        linkTo.yRevType = Lab3D.RevType.HuaDong;
        if (linkRange > 0f)
        {
            linkTo.rangeMin.y = -linkRange;
            linkTo.rangeMax.y = linkRange;
            linkTo._rangeMin.y = -linkRange;
            linkTo._rangeMax.y = linkRange;
        }
        linkTo.ryRevType = 1;
        linkTo.ry = 0f;
        linkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkTo);

        // linkTo entry 1: same anchor, slide range and trigger detection as entry 0 for a second
        // holder type.
        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = "插瓶器26";
        linkTo.linkNameSW = "linkToCenter";
        linkTo.position = gameObject.transform.position;
        linkTo.yRevType = Lab3D.RevType.HuaDong;
        if (linkRange > 0f)
        {
            linkTo.rangeMin.y = -linkRange;
            linkTo.rangeMax.y = linkRange;
            linkTo._rangeMin.y = -linkRange;
            linkTo._rangeMax.y = linkRange;
        }
        linkTo.ryRevType = 1;
        linkTo.ry = 0f;
        linkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkTo);

        // linkTo entry 2: pinned on all three axes with zero range; UpdateLinkToPropertys moves it
        // to the object's own position and UpdateTransFormForLink handles this type specially.
        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = "插杆";
        linkTo.linkNameSW = "tiaoJi0Name";
        linkTo.position = gameObject.transform.position;
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.yRevType = Lab3D.RevType.DingDian;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin = new Vector3(0, 0, 0);
        linkTo.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkTo);

        // linkTo entry 3: pinned on all axes with a Y offset of -0.02; UpdateLinkToPropertys
        // places it at hitPoint.
        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = "插瓶器11";
        linkTo.linkNameSW = "tiaoJi0Name";
        linkTo.position = gameObject.transform.position;
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.yRevType = Lab3D.RevType.DingDian;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin = new Vector3(0, -0.02f, 0);
        linkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkTo);

        // UpdateLinkToPropertys writes index 4 of linkToPropertys, so it relies on an entry beyond
        // the four added above. The intDates entry added next is the one Update reads and resets
        // as intDates[0].
        Lab3D.AddTCBoxA(labObj, "tiaoJi0Name");
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // Both menu arrays are sized to the 11 entries filled below and iCount must match; items 0
        // to 2 start enabled and 3 to 10 start hidden.
        labObj.labMenu.strMenu = new string[11];
        labObj.labMenu.iMenuState = new int[11];

        labObj.labMenu.strMenu[0] = "传送";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        labObj.labMenu.strMenu[1] = "体积";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

        labObj.labMenu.strMenu[2] = "震荡";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;

        labObj.labMenu.strMenu[3] = "禁用换色";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[4] = "禁用气泡";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[5] = "禁用震动";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[6] = "禁用放电";
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[7] = "禁用燃烧";
        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[8] = "禁用沉淀";
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[9] = "禁用冒烟";
        labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[10] = "禁用密封";
        labObj.labMenu.iMenuState[10] = (int)EnumMenuState.Hide;


        labObj.labMenu.iCount = 11;
        // Scales with the body's X scale, so a body twice the reference width puts the menu at 60
        // by 60.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);// 单位：cm, 

        labObj.settingDialogName = "DlgSettingChemCom";
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// 开始
    /// </summary>
    void Start()
    {
        // Start runs after every Awake, so the localized name and warning text are read here
        // rather than in Awake.
        labObj.showName = Lab3D.languagesDic["ShiGuan"] + number;
        strHint = Lab3D.languagesDic["14"];
        psParticleSteam.Stop();

        // Ten-row table: the first column rises (0.002 to 0.01 in steps of 0.001, then 0.1991) and
        // is scaled by Y, the second grows from 0.0031 to 0.0113 and is scaled by X, then stays at
        // 0.0113 for the last row.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScaleY;
        labObj.labRongQi.HRStep[0, 1] = 0.0031f * initMeshScaleX;

        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScaleY;
        labObj.labRongQi.HRStep[1, 1] = 0.0062f * initMeshScaleX;

        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScaleY;
        labObj.labRongQi.HRStep[2, 1] = 0.0075f * initMeshScaleX;

        labObj.labRongQi.HRStep[3, 0] = 0.005f * initMeshScaleY;
        labObj.labRongQi.HRStep[3, 1] = 0.0085f * initMeshScaleX;

        labObj.labRongQi.HRStep[4, 0] = 0.006f * initMeshScaleY;
        labObj.labRongQi.HRStep[4, 1] = 0.00935f * initMeshScaleX;

        labObj.labRongQi.HRStep[5, 0] = 0.007f * initMeshScaleY;
        labObj.labRongQi.HRStep[5, 1] = 0.01f * initMeshScaleX;

        labObj.labRongQi.HRStep[6, 0] = 0.008f * initMeshScaleY;
        labObj.labRongQi.HRStep[6, 1] = 0.0106f * initMeshScaleX;

        labObj.labRongQi.HRStep[7, 0] = 0.009f * initMeshScaleY;
        labObj.labRongQi.HRStep[7, 1] = 0.0111f * initMeshScaleX;

        labObj.labRongQi.HRStep[8, 0] = 0.01f * initMeshScaleY;
        labObj.labRongQi.HRStep[8, 1] = 0.0113f * initMeshScaleX;

        labObj.labRongQi.HRStep[9, 0] = 0.1991f * initMeshScaleY;
        labObj.labRongQi.HRStep[9, 1] = 0.0113f * initMeshScaleX;

        // Called only after the whole HR table above is filled.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two-row table from first column 0.001 with amount 0 to 0.198 with 98 * initmlScale; the
        // last row's second column becomes the capacity below.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0f;

        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;

        // Six rows: the first column falls from 90 to 30 while the second rises from 0 to 98 *
        // initmlScale; the third column is 0 in every row.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;

        labObj.labRongQi.QDStep[1, 0] = 85f;
        labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0;

        labObj.labRongQi.QDStep[2, 0] = 80;
        labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0;

        labObj.labRongQi.QDStep[3, 0] = 75f;
        labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0;

        labObj.labRongQi.QDStep[4, 0] = 70;
        labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0;

        labObj.labRongQi.QDStep[5, 0] = 30;
        labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0;

        // Three rows symmetric about zero: -95.1 with +0.0115 X-scaled, 0 with 0, and 95.1 with
        // -0.0115 X-scaled.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;

        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;

        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Its Y of 0.1991 matches the top row of the HR table; Update uses half of it as the pivot
        // height when inverting.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Top volume row times 1e-6; for the 50 size, 98 * 1 gives 9.8e-5, and for the A size
        // about 6.27e-6.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        // Runs after fMaxV is set.
        LabRongQi.initGasDX(labObj.chemContainer);//初始化气体的单元格

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // Each particle system's emission and shape modules are cached on labRongQi and the system
        // is stopped, so nothing plays until the draw calls start it.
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

        // Rotation is reset to identity and then rotated by the stored Euler angles, restoring the
        // Awake pose.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake, so this reads the Rigidbody directly and expects one
        // to exist.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the restored pose and velocity to the limits, places the link points, then runs
        // one full Update pass, so on the first frame Update runs twice.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Records every overlapping collider on the LabObject layer; entering twice adds the object
    /// twice.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("LabObject"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }
    /// <summary>
    /// Removes only the first matching entry, then stops.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("LabObject"))
        {
            for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
            {
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 修正粒子系统的方向
    /// </summary>
    void LateUpdate()
    {
        // The last argument is 0 for both bubble systems and 1 or 2 for the two precipitate
        // systems; each call also gets the system's local position.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    /// <summary>
    /// 更新枢纽等关系
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        // linkBy indices 0 and 1 both follow the mouth anchor, set in Awake in that order.
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;

    }

    /// <summary>
    /// 更新枢纽等关系
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Index mapping: 0 and 1 follow the centre anchor, 2 follows the object's own position, 3
        // follows hitPoint, and 4 follows the centre anchor.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;

        labObj.linkToPropertys[2].position = gameObject.transform.position;

        labObj.linkToPropertys[3].position = hitPoint.transform.position;
        labObj.linkToPropertys[4].position = linkToCenter.transform.position;

    }

    /// <summary>
    /// 更新枢纽物体的位置等退让方法
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // While the user drags the object (LabMove layer with the mouse down), links do not move
        // it.
        if (gameObject.layer == LayerMask.NameToLayer("LabMove") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        // Each existing link moves the container to its partner; later links in the list overwrite
        // earlier ones.
        foreach (Lab3D.LinkedTo linked in labObj.linkedTos)
        {
            if (linked.linkType == "枢纽0")
            {
                // For this link type only Z is copied from the partner, and only while dragged or
                // when it is the only link.
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("LabMove") && labObj.linkedTos.Count != 1)
                {
                    continue;
                }
                if (Lab3D.FindLabObjectByGuid(linked.guid) == null)
                {
                    continue;
                }
                GameObject gmeShuNiu = Lab3D.FindLabObjectByGuid(linked.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeShuNiu.transform.position.z);
                continue;
            }

            // Any other link makes the body kinematic; Update restores isKinematic from labObj
            // each frame before this runs, so the setting holds only while a link stays.
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
            if (linked.linkType == "插杆")//固定不动
            {
                labObj.gmeObj.transform.position = linked.linkByProperty.position + linked.relativePosition;
                continue;
            }

            // Exact zero Euler angles mean upright: the relative offset is applied minus the world
            // offset of the centre anchor. Any tilt instead places hitPoint on the partner's link
            // point.
            if (labObj.gmeObj.transform.eulerAngles == Vector3.zero)
            {
                labObj.gmeObj.transform.position = linked.linkByProperty.position + linked.relativePosition - this.gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
            }
            else
            {
                labObj.gmeObj.transform.position = linked.linkByProperty.position - this.gameObject.transform.TransformVector(hitPoint.transform.localPosition);
            }

            // Copies the partner's full rotation only when the Z angles differ by more than 1
            // degree, so small drift does not reset it each frame.
            Vector3 rotation = Lab3D.FindLabObjectByGuid(linked.guid).gmeObj.transform.eulerAngles;
            if (Mathf.Abs(rotation.z - this.transform.eulerAngles.z) > 1)
            {
                labObj.gmeObj.transform.eulerAngles = rotation;
            }
        }
    }



    /// <summary>
    /// 周期性调用
    /// </summary>
    void Update()
    {
        // 密封时不能被装载
        if (labObj.chemContainer.isMiFeng)
        {
            // isMiFeng is recomputed further down, so this reads the value from the previous pass.
            labObj.chemContainer.isCanBeSendYaoPin = false;
        }
        else
        {
            labObj.chemContainer.isCanBeSendYaoPin = true;
        }

        // When inverted the lowest allowed Y rises by 0.168 if something is linked to it, else by
        // 0.145; upright it returns to the desktop minimum.
        if (labObj.labRongQi.isDaoZhi)
        {
            if (labObj.linkedBys.Count > 0)
            {
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.168f, Lab3D.labScene.desktopMin.z + halfR);
            }
            else
            {
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.145f, Lab3D.labScene.desktopMin.z + halfR);
            }
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        }

        // 密封
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject lbobj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            // A SealPlug seals only if it has objects linked to it and sits within 0.001 of the
            // mouth anchor; the loop stops at the first SealPlug either way. Any SealCap found
            // seals unconditionally.
            if (lbobj.name.StartsWith("SealPlug") && lbobj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, lbobj.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            if (lbobj.name.StartsWith("SealCap"))
            {
                labObj.chemContainer.isMiFeng = true;
            }
        }

        // Once intDates[0] holds anything other than 0 or 180, the first rack link is disabled.
        // The later loops keep it off while tilted.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // 互动菜单
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Menu item 1 is hidden with more than one link, set to state 0 when inverted, and
            // enabled otherwise.
            if (labObj.linkedTos.Count > 1)
            {
                labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
            }
            else if (labObj.labRongQi.isDaoZhi)
            {
                labObj.labMenu.iMenuState[1] = 0;
            }
            else
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
            }

            // Item 2 stays hidden if already hidden; otherwise it is enabled only while inverted
            // or in the isTalmeRel state.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                if (labObj.labRongQi.isDaoZhi || labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                }
                else
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
        }

        // 放下时候的状态
        if (!labObj.labRongQi.isDaoZhi)
        {
            // Upright containers always have intDates[0] reset to 0, so the disabling checks only
            // act while inverted.
            labObj.intDates[0] = 0;
        }

        if (labObj.labRongQi.isTalmeRel)
        {
            // In the isTalmeRel state forceDeg is still 180 but forcing is off, so nothing is
            // rotated here.
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang && labObj.labRongQi.isDaoZhi)
        {
            // 处理倒置
            labObj.labRongQi.isForceDeg = true;
            labObj.labRongQi.forceDeg = 180f;
            // Pivot on the container axis at half the talmeRelPoint height less 0.0006; with
            // initMeshScaleY = 1 that is 0.09895 locally. It is converted to world space before
            // rotating, so the first turn undoes the current Z tilt about it, rotation is reset,
            // and the second turn flips 180 degrees about world Z.
            Vector3 childPosition = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2 - 0.0006f, 0);
            Vector3 parentPosiotion = gameObject.transform.TransformPoint(childPosition);
            labObj.gmeObj.transform.RotateAround(parentPosiotion, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.RotateAround(parentPosiotion, Vector3.forward, labObj.labRongQi.forceDeg);
        }

        if (labObj.labRongQi.isDaoZhi)
        {
            // Entries are zeroed in every parallel array at index f but stay in yp. Those starting
            // "AgCl" are always zeroed; the other listed prefixes only when unsealed and
            // isDaoZhiAndInWater is false.
            for (int f = 0; f < labObj.chemContainer.yp.Count; f++)
            {
                string wutai = labObj.chemContainer.yp[f].wutai;
                if (wutai.StartsWith("AgCl")
                    || (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater
                        && (wutai.StartsWith("Na+") || wutai.StartsWith("Cl-") || wutai.StartsWith("*-") || wutai.StartsWith("ao*"))))
                {
                    labObj.chemContainer.yp_zhiliang[f] = 0;
                    labObj.chemContainer.yp_tiji[f] = 0;
                    labObj.chemContainer.yp_mol[f] = 0;
                    labObj.chemContainer.yp_zhiliang_bl[f] = "";
                    labObj.chemContainer.yp_mol_bl[f] = "";
                    labObj.chemContainer.iType[f] = 0;
                    labObj.chemContainer.chendian_mol[f] = 0;
                    labObj.chemContainer.chendian_mol_add[f] = 0;
                    labObj.chemContainer.chendian_mol_reduce[f] = 0;
                }
            }

            // While inverted every linkTo except the "枢纽0" type is disabled; upright all are
            // re-enabled, and the gating block below may change this again.
            foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
            {
                if (linkTo.linkType != "枢纽0")
                {
                    linkTo.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
            {
                linkTo.isEnable = true;
            }
        }

        // Liquid is dropped only when not in the isTalmeRel state, forceDeg is exactly -95 and
        // nothing is linked to the container.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // Meshes and particle objects are passed by ref so the drawing code can replace them.
        labObj.labRongQi.DrawAll(labObj,
            ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        // 气泡产生
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);

        // 沉淀
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // Steam is stopped while sealed; otherwise DrawZhengQi decides what it emits.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        // 水运动
        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        // While dragged the body is held still with gravity off and velocity zeroed. Otherwise
        // flags come back from labObj and only vertical velocity is kept, so sideways drift is
        // removed each frame.
        if (gameObject.layer == LayerMask.NameToLayer("LabMove") && Lab3D.mouseState == MouseState.MouseDown)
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

        // Shadows are on when the global flag is set or while dragged, and off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("LabMove"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        //开始震动
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            // A shake starts only with nothing linked to the container and either no links or one
            // "枢纽0" link; otherwise the request is cancelled.
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "枢纽0")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // Shake pivot height is the first two characters of the size label times 0.0075:
                // 50 gives 0.375 above the object, "01" gives 0.0075.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("Shake"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;//挂到震动
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
                // The warning shows strHint for 3 seconds, and only when the first linked object's
                // name is "SealCap".
                if (labObj.linkedBys.Count > 0 && labObj.linkedBys[0].linkByNameSW == "SealCap")
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3.0f);
                }
            }
        }

        if (isShaking)
        {
            // After lifeTimeZD seconds the saved pose is restored, the shake object destroyed and
            // the request cleared.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                UnityEngine.Object.Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                // The container is re-parented to the shake object each pass, so turning it
                // carries the container along the arc.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // Angles above 180 wrap to negative. boolZD picks the direction, flipping at
                    // maxRadZD and minRadZD, and each frame moves by speedZD * deltaTime, e.g. 2
                    // degrees with speedZD 100 and a 0.02 s frame.
                    if (labObj.labRongQi.currentRadZD > 180)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
                    {
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = false;
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                else
                {
                    if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
                    {
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = true;
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                // After turning the shake object, local rotation is zeroed and the container is
                // detached, keeping its world position on the arc while staying upright.
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        // 枢纽判定
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            // During isTalmeRel or a shake every linkBy entry and every linkTo except the "枢纽0"
            // type is disabled, so nothing can attach mid-motion.
            foreach (Lab3D.LinkByProperty lbcp in labObj.linkByPropertys)
            {
                lbcp.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
            {
                if (linkTo.linkType != "枢纽0")
                {
                    linkTo.isEnable = false;
                }
            }
        }
        else
        {
            // Otherwise linkBy entries are re-enabled, and linkTo entries only while upright.
            foreach (Lab3D.LinkByProperty lbcp in labObj.linkByPropertys)
            {
                lbcp.isEnable = true;
            }
            if (!labObj.labRongQi.isDaoZhi)
            {
                foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
                {
                    linkTo.isEnable = true;
                }
                if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
                {
                    labObj.linkToPropertys[0].isEnable = false;
                }
            }
        }

        // Link points are placed, Lab3D resolves links, the container snaps to them, then position
        // and velocity are clamped; the link points are refreshed again because those steps may
        // have moved the object.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
}
