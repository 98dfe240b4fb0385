/*
 * Sets up and drives one lab container object in a Unity scene. Awake finds its mesh and particle
 * children, builds a LabObjectChem record with movement limits, link points, a socket and a
 * seven-entry menu, and adds it to Lab3D.labObjs. Start fills the shape tables in
 * labObj.labRongQi, hands the particle systems to it, restores the stored transform and rigidbody
 * flags, and calls Update once so the contents are drawn before the first frame. Each Update
 * redraws the contents, recomputes carried mass, switches physics by drag state, and reapplies
 * link, position and velocity rules; LateUpdate then adjusts the four particle systems.
 */
using UnityEngine;
using UnityEngine.UI;

public class _BiaoMianMin_S : MonoBehaviour {
    /// <summary>
    /// Assigned in the inspector; its world position is copied into the single link-by property on
    /// every refresh, so it must be set or UpdateLinkByPropertys fails.
    /// </summary>
    public GameObject gmeLinkByCenter; //联结点
    /// <summary>
    /// Every length in Start is multiplied by this; it is reset to 1.0 in Awake, so each product
    /// equals the written constant, e.g. 0.04f * 1.0f = 0.04.
    /// </summary>
    private float initMeshScale = 1.0f;//初始科里盖茨曲线的放大倍率

    //物件
    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh, gmeGasMesh, gmeSolidMesh;     //mesh对象
    private GameObject gmeSolidMeshFenMo;                           //mesh对象
    /// <summary>
    /// Ten slots, matching the loop in Awake that looks up children with suffixes 0 to 9; the array
    /// is passed by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];     //mesh对象
    private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;            //气泡粒子对象
    /// <summary>
    /// Stopped in Start and only handed to DrawZhengQi in Update when isMiFeng is still false.
    /// </summary>
    public ParticleSystem psParticleSteam;                          //蒸汽粒子系统
    private GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;      //沉淀粒子对象

    private LabObjectChem labObj;
    private string mlType;
    /// <summary>
    /// Margin used in Awake to pull the X and Z position limits inward from the desktop bounds.
    /// </summary>
    private float halfR;

    //生命周期
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake() {
        //子物体-------------
        ///气泡相关
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PS_QiPao_TypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PS_QiPao_TypeB");

        ///沉淀相关
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PS_ChenDian_TypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PS_ChenDian_TypeB");

        this.gameObject.name = Lab3D.kObjectName + Lab3D.ObjNameNO++;
        initMeshScale = 1.0f;

        ///mesh相关
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "DM_Mesh_Liquid");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "DM_Mesh_Gas");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "DM_Mesh_Solid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "DM_Mesh_SolidFenMo");

        for (int i = 0; i < 10; ++i) {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "DM_Mesh_SolidKeLi_" + i);
        }

        //labObj--------------

        //创建新库存对象
        labObj = new LabObjectChem();
        //labObj其它属性
        this.labObj.gmeObj = this.gameObject;
        this.labObj.name = this.gameObject.name;
        this.labObj.showName = Lab3D.showName + (Lab3D.ObjNameNO - 1);
        this.labObj.parentName = "";

        //labObj化学反应容器--------
        this.labObj.chemContainer.labObj = labObj;

        this.labObj.prefabName = "_BiaoMianMin_S";
        this.labObj.type = "Moo";
        halfR = 0.05f;

        // Initial transform is saved here and written back onto the object in Start before any
        // fixing is applied.
        this.labObj.position0 = this.transform.position;
        this.labObj.eulerAngles0 = this.transform.eulerAngles;
        this.labObj.scale0 = this.transform.localScale;
        this.labObj.isCastShadows = true;
        this.labObj.isSeparateXZ = true;

        Rigidbody rib;
        // The rigidbody settings are copied into labObj so Start and Update can restore them after
        // dragging or linking has changed the live component.
        if ((rib = this.labObj.gmeObj.GetComponent<Rigidbody>()) != null) {
            this.labObj.isRigidbody = true;
            this.labObj.isUseGravity = rib.useGravity;
            this.labObj.isKinematic = rib.isKinematic;
            this.labObj.mass = rib.mass;
        }
        else {
            this.labObj.isRigidbody = false;
            this.labObj.isUseGravity = false; //表面皿
            this.labObj.isKinematic = false;
            this.labObj.mass = 1.0f;
        }

        //位置限定
        this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The X and Z limits shrink by halfR on each side while Y keeps the desktop bounds; e.g. a
        // desktop X range of -0.5 to 0.5 becomes -0.45 to 0.45.
        this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y,
            Lab3D.labScene.desktopMin.z + halfR);
        this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z - halfR);

        //角度限定
        this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
        this.labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //速度限定
        this.labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitMinVelocity = new Vector3(0, -10, 0);
        this.labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        //labObj联结点-----------------
        Lab3D.LinkByProperty linkByTemp;
        // The only link-by entry, so UpdateLinkByPropertys can address it as index 0; up to 10
        // links are accepted inside a box of ±0.04 in X and Z and ±0.03 in Y around its position.
        linkByTemp = new Lab3D.LinkByProperty();
        linkByTemp.linkNameSW = "linkName19042";
        linkByTemp.maxLinkCount = 10;
        linkByTemp.linkType = "Moo";
        linkByTemp.rangeMin.x = -0.04f;
        linkByTemp.rangeMax.x = 0.04f;
        linkByTemp.rangeMin.y = -0.03f;
        linkByTemp.rangeMax.y = 0.03f;
        linkByTemp.rangeMin.z = -0.04f;
        linkByTemp.rangeMax.z = 0.04f;
        this.labObj.linkByPropertys.Add(linkByTemp);

        //labObj联结体----------------
        Lab3D.LinkToProperty linkToTemp;
        // Seven link-to entries follow; their positions start at zero and are overwritten with the
        // object position by each UpdateLinkToPropertys call, so only the type, name and rotation
        // settings set here persist.
        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = "toLink19648";
        linkToTemp.linkNameSW = "Moo";
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.xRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.x = 0;
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        linkToTemp.zRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.z = 0;
        this.labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        // Unlike the others, this entry sets ryRevType and a positive Y offset of 0.002 instead of
        // zero or a negative one.
        linkToTemp.linkType = "toJuzi";
        linkToTemp.linkNameSW = "Moo";
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.ryRevType = 1;
        linkToTemp.rangeMin.y = 0.002f;
        this.labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = "toLink19610";
        linkToTemp.linkNameSW = "Moo";
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        this.labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = "toLink20812";
        linkToTemp.linkNameSW = "Moo";
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.xRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.x = 0;
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        // The Y offsets of the link-to entries differ per type: 0, 0.002, 0, -0.0018, -0.004,
        // -0.006 and 0, in the order they are added.
        linkToTemp.rangeMin.y = -0.0018f;
        linkToTemp.zRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.z = 0;
        this.labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = "toLink20844";
        linkToTemp.linkNameSW = "Moo";
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.xRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.x = 0;
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = -0.004f;
        linkToTemp.zRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.z = 0;
        this.labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = "toPaoBan";
        linkToTemp.linkNameSW = "linkName31132";
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.xRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.x = 0f;
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = -0.006f;
        linkToTemp.zRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.z = 0;
        this.labObj.linkToPropertys.Add(linkToTemp);

        linkToTemp = new Lab3D.LinkToProperty();
        linkToTemp.linkType = "toLink19632";
        linkToTemp.linkNameSW = "Moo";
        linkToTemp.position = new Vector3(0, 0, 0);
        linkToTemp.yRevType = Lab3D.RevType.DingDian;
        linkToTemp.rangeMin.y = 0;
        this.labObj.linkToPropertys.Add(linkToTemp);

        //labObj插座对象------------------
        Lab3D.AddTCBoxA(this.labObj, "Moo");

        //labObj游戏菜单--------------
        this.labObj.isMenuEnable = true;
        //LabMenu
        this.labObj.labMenu = new LabMenu();
        // initMeshScale is 1 here, so the offset is (30, 30, 0).
        this.labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0);//菜单位置偏移量

        // iCount, both array lengths and the seven labels must stay equal; adding an entry means
        // changing all three.
        this.labObj.labMenu.iCount = 7;

        this.labObj.labMenu.strMenu = new string[7];
        this.labObj.labMenu.iMenuState = new int[7];

        this.labObj.labMenu.strMenu[0] = "性状";
        this.labObj.labMenu.strMenu[1] = "添加";
        this.labObj.labMenu.strMenu[2] = "清空";
        this.labObj.labMenu.strMenu[3] = "编辑";
        this.labObj.labMenu.strMenu[4] = "参数";
        this.labObj.labMenu.strMenu[5] = "移除";
        this.labObj.labMenu.strMenu[6] = "移除及子孙";

        // Only the first two entries use MENU_STATE_ENABLE; entries 2 to 6 are given the raw state
        // value 2.
        this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.iMenuState[2] = 2;
        this.labObj.labMenu.iMenuState[3] = 2;
        this.labObj.labMenu.iMenuState[4] = 2;
        this.labObj.labMenu.iMenuState[5] = 2;
        this.labObj.labMenu.iMenuState[6] = 2;

        this.labObj.settingDialogName = "SheZhiDuiHua_YuanLiao"; //设置对话框名

        // Registration is the last step, so the record is complete before it appears in the shared
        // list.
        Lab3D.labObjs.Add(labObj);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start() {
        // Steam is off until Update decides to draw it.
        psParticleSteam.Stop();

        //labObj.labRongQi
        {
            // HRCount must equal the number of rows written below; both columns rise with the
            // index, ending at 0.007185 and 0.050341 in row 17.
            labObj.labRongQi.HRCount = 18;
            labObj.labRongQi.degStep = 3f;
            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
            labObj.labRongQi.HRStep[0, 0] = 0.00105f * initMeshScale;
            labObj.labRongQi.HRStep[0, 1] = 0.00544f * initMeshScale;
            labObj.labRongQi.HRStep[1, 0] = 0.00116f * initMeshScale;
            labObj.labRongQi.HRStep[1, 1] = 0.01339f * initMeshScale;
            labObj.labRongQi.HRStep[2, 0] = 0.001215f * initMeshScale;
            labObj.labRongQi.HRStep[2, 1] = 0.015f * initMeshScale;
            labObj.labRongQi.HRStep[3, 0] = 0.001311f * initMeshScale;
            labObj.labRongQi.HRStep[3, 1] = 0.016779f * initMeshScale;
            labObj.labRongQi.HRStep[4, 0] = 0.00149f * initMeshScale;
            labObj.labRongQi.HRStep[4, 1] = 0.01896f * initMeshScale;
            labObj.labRongQi.HRStep[5, 0] = 0.001676f * initMeshScale;
            labObj.labRongQi.HRStep[5, 1] = 0.020961f * initMeshScale;
            labObj.labRongQi.HRStep[6, 0] = 0.002035f * initMeshScale;
            labObj.labRongQi.HRStep[6, 1] = 0.024363f * initMeshScale;
            labObj.labRongQi.HRStep[7, 0] = 0.002296f * initMeshScale;
            labObj.labRongQi.HRStep[7, 1] = 0.026572f * initMeshScale;
            labObj.labRongQi.HRStep[8, 0] = 0.002604f * initMeshScale;
            labObj.labRongQi.HRStep[8, 1] = 0.029035f * initMeshScale;
            labObj.labRongQi.HRStep[9, 0] = 0.00333f * initMeshScale;
            labObj.labRongQi.HRStep[9, 1] = 0.03408f * initMeshScale;
            labObj.labRongQi.HRStep[10, 0] = 0.00387f * initMeshScale;
            labObj.labRongQi.HRStep[10, 1] = 0.03713f * initMeshScale;
            labObj.labRongQi.HRStep[11, 0] = 0.004398f * initMeshScale;
            labObj.labRongQi.HRStep[11, 1] = 0.03972f * initMeshScale;
            labObj.labRongQi.HRStep[12, 0] = 0.004951f * initMeshScale;
            labObj.labRongQi.HRStep[12, 1] = 0.042279f * initMeshScale;
            labObj.labRongQi.HRStep[13, 0] = 0.005541f * initMeshScale;
            labObj.labRongQi.HRStep[13, 1] = 0.044853f * initMeshScale;
            labObj.labRongQi.HRStep[14, 0] = 0.005912f * initMeshScale;
            labObj.labRongQi.HRStep[14, 1] = 0.046351f * initMeshScale;
            labObj.labRongQi.HRStep[15, 0] = 0.006197f * initMeshScale;
            labObj.labRongQi.HRStep[15, 1] = 0.047481f * initMeshScale;
            labObj.labRongQi.HRStep[16, 0] = 0.006656f * initMeshScale;
            labObj.labRongQi.HRStep[16, 1] = 0.049048f * initMeshScale;
            labObj.labRongQi.HRStep[17, 0] = 0.007185f * initMeshScale;
            labObj.labRongQi.HRStep[17, 1] = 0.050341f * initMeshScale;

            // Called only after degStep and all HRStep rows are filled.
            labObj.labRongQi.CreatInitMesh(true, true, true);

            // Built from the last HRStep row: X is the negated second column (-0.050341) and Y is
            // the first column (0.007185).
            labObj.labRongQi.talmeRelPoint = new Vector3(-0.050341f * initMeshScale, 0.007185f * initMeshScale, 0);

            // Three rows pairing a first-column value of -90, 0 or 90 with an offset of 0.04, 0 or
            // -0.04; 0.04 matches daoGuanAxisR and the link-by X and Z range.
            labObj.labRongQi.QDSolidCount = 3;
            labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
            labObj.labRongQi.QDSolidStep[0, 0] = -90f;
            labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initMeshScale;
            labObj.labRongQi.QDSolidStep[1, 0] = 0;
            labObj.labRongQi.QDSolidStep[1, 1] = 0;
            labObj.labRongQi.QDSolidStep[2, 0] = 90f;
            labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initMeshScale;

            labObj.labRongQi.yBottomQD = 0.00105f * initMeshScale;
            // Equals 0.00105 + 0.05 = 0.05105, i.e. yBottomQD plus 0.05.
            labObj.labRongQi.maxHeightQD = 0.00105f * initMeshScale + 0.05f;
            labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
            // The upper Y of 0.007185 is the same value as the top HRStep row, the HVStep row 6
            // height and talmeRelPoint.y; changing that height means changing all of them
            // together.
            labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.007185f * initMeshScale, 0);
            labObj.labRongQi.daoGuanAxisR = 0.04f * initMeshScale;

            // Eight rows with both columns ascending; row 6 pairs 0.007185 with 15.05, and the
            // last row extends to 0.05 with 200.
            labObj.labRongQi.HVCount = 8;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.00105f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[1, 1] = 1f;
            labObj.labRongQi.HVStep[2, 0] = 0.003f * initMeshScale;
            labObj.labRongQi.HVStep[2, 1] = 2f;
            labObj.labRongQi.HVStep[3, 0] = 0.004f * initMeshScale;
            labObj.labRongQi.HVStep[3, 1] = 5f;
            labObj.labRongQi.HVStep[4, 0] = 0.005f * initMeshScale;
            labObj.labRongQi.HVStep[4, 1] = 8f;
            labObj.labRongQi.HVStep[5, 0] = 0.006f * initMeshScale;
            labObj.labRongQi.HVStep[5, 1] = 10f;
            labObj.labRongQi.HVStep[6, 0] = 0.007185f * initMeshScale;
            labObj.labRongQi.HVStep[6, 1] = 15.05f;
            labObj.labRongQi.HVStep[7, 0] = 0.05f * initMeshScale;
            labObj.labRongQi.HVStep[7, 1] = 200f;

            labObj.labRongQi.QDCount = 5;
            // Five rows of three values; the first column falls from 12 to 3, the second rises
            // from 0 to 15.05, and the third is always 0.
            labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
            labObj.labRongQi.QDStep[0, 0] = 12f;
            labObj.labRongQi.QDStep[0, 1] = 0;
            labObj.labRongQi.QDStep[0, 2] = 0;
            labObj.labRongQi.QDStep[1, 0] = 9f;
            labObj.labRongQi.QDStep[1, 1] = 3f;
            labObj.labRongQi.QDStep[1, 2] = 0;
            labObj.labRongQi.QDStep[2, 0] = 6f;
            labObj.labRongQi.QDStep[2, 1] = 6f;
            labObj.labRongQi.QDStep[2, 2] = 0;
            labObj.labRongQi.QDStep[3, 0] = 4.5f;
            labObj.labRongQi.QDStep[3, 1] = 10f;
            labObj.labRongQi.QDStep[3, 2] = 0;
            labObj.labRongQi.QDStep[4, 0] = 3f;
            labObj.labRongQi.QDStep[4, 1] = 15.05f;
            labObj.labRongQi.QDStep[4, 2] = 0;
        }

        // 1.505e-05 is 15.05 × 1e-6, the same 15.05 used in HVStep row 6 and QDStep row 4.
        labObj.chemContainer.fMaxV = 1.505e-05f;
        labObj.chemContainer.fMaxSolidV = 0.0001f;
        // Runs after fMaxV and fMaxSolidV are set on the container it receives.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.004f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.004f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.005f, 0);

        //气泡相关
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        //沉淀相关
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();
        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Rotation is reset to identity before Rotate, so the result is the stored Euler angles
        // rather than an addition to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Puts back the gravity and kinematic flags captured in Awake.
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps position and velocity first, then syncs link positions, so links start from the
        // corrected transform.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Direct call so meshes, particles and mass are computed once before the first frame
        // instead of waiting for Unity's first Update.
        Update();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate() {
        // Each particle system is adjusted with its child's local position; the bubble systems
        // pass 0 and the two precipitate systems pass 1 and 2.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update() {
        // Cleared every frame before the draw calls, so the check below sees true only if
        // something between here and there set it this frame.
        labObj.chemContainer.isMiFeng = false;

        // gmeSolidMesh is not passed; only the powder and granule solid meshes go to DrawAll.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        //气泡
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (!labObj.chemContainer.isMiFeng) {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        // Runs before the physics branch below, which reads labRongQi.isTalmeRel.
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        Rigidbody ribTemp;

        //装载质量
        labObj.mass = 0;
        ribTemp = labObj.gmeObj.GetComponent<Rigidbody>();
        if (ribTemp != null) {
            labObj.mass = ribTemp.mass;
        }
        // Example: rigidbody mass 1, all_zhi_liang 50 and all_fuli 0.01 give 1 + 0.05 - 0.01 =
        // 1.04.
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy linker in labObj.linkedBys) {
            var labTemp = Lab3D.FindLabObjectByGuid(linker.linkByGuid);
            // While the mouse is down, linked objects on the table layer are skipped so their mass
            // is not added.
            if (Lab3D.mouseState == MouseState.MouseDown && labTemp.gmeObj.layer == LayerMask.NameToLayer(Lab3D.kTableLayerName)) {
                continue;
            }
            //mass
            labObj.mass += labTemp.mass;
        }

        bool isOnTable = this.gameObject.layer == LayerMask.NameToLayer(Lab3D.kTableLayerName);
        // While this object is on the table layer with the mouse down, or isTalmeRel is set,
        // gravity is turned off, the body sleeps and its velocity is zeroed.
        if ((isOnTable && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
            // Otherwise the stored flags are restored and only the vertical velocity is kept,
            // matching the X and Z velocity limits of zero.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Link positions are refreshed before linking and again after the position and velocity
        // fixes, so the stored positions match the transform left by the last step.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys() {
        // Index 0 is the single entry added in Awake.
        labObj.linkByPropertys[0].position = gmeLinkByCenter.transform.position;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys() {
        foreach (Lab3D.LinkToProperty link in labObj.linkToPropertys) {
            // Every link-to entry shares the object's pivot position; the per-entry offsets are
            // carried by the range values set in Awake.
            link.position = labObj.gmeObj.transform.position;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink() {
        // Matches the drag condition in Update: table layer plus mouse down skips all link
        // positioning.
        if (this.gameObject.layer == LayerMask.NameToLayer(Lab3D.kTableLayerName) && Lab3D.mouseState == MouseState.MouseDown) {
            //拖动时退出
            return;
        }

        // With several non-PosLock links, each one overwrites the position, so the last in
        // linkedTos wins.
        foreach (Lab3D.LinkedTo linker in labObj.linkedTos) {
            if (linker.linkType != "PosLock") {
                // Assumes a Rigidbody is present; the link makes the body kinematic and places it
                // at the linked point plus the stored relative offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linker.linkByProperty.position + linker.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(Lab3D.kTableLayerName) || labObj.linkedTos.Count == 1) {
                GameObject go = Lab3D.FindLabObjectByGuid(linker.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y,
                    go.transform.position.z);
            }
        }
    }
}
