/*
 * Sets up and runs a crucible-type lab container. Awake finds the child meshes and particle
 * systems, renames the root with a running counter and registers a LabObjectChem that holds
 * physics flags, position limits, a link to a heater and a six-entry menu. Start fills the
 * container profile tables in labObj.labRongQi, builds the meshes and restores the stored
 * transform. Each frame Update refreshes menu states, redraws contents, bubbles, precipitate and
 * steam, toggles a seal object and recomputes total mass. It then switches rigidbody behaviour for
 * dragging or pouring and reapplies links and position limits, and LateUpdate corrects particle
 * positions afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;


/// <summary>
/// Awake reads Rigidbody.mass from this same object, so the component needs a Rigidbody beside it;
/// Start and every frame depend on the labObj that Awake builds.
/// </summary>
public class _GanGuo_S : MonoBehaviour
{


    private GameObject gmeObjMain;
    private GameObject gmeBody;
    private GameObject gmeJiaChi;
    /// <summary>
    /// Factor applied to every length in the profile tables and to the menu position; it is set in
    /// Awake, before Start reads it.
    /// </summary>
    private float initMeshScale;

    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh;//液态mesh
    private GameObject gmeGasMesh;//气态mesh
    private GameObject gmeSolidMesh;//固态mesh
    private GameObject gmeSolidMeshFenMo;//固体粉末
    /// <summary>
    /// Ten slots, filled from the children _zhuangTaiQ0 through _zhuangTaiQ9 and passed by ref to
    /// DrawAll each frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;//固体颗粒

    //液面气泡 比如加热腾起的蒸汽
    private GameObject gmePSQiPaoTypeA;
    //内部气泡 比如冒出的小气泡
    private GameObject gmePSQiPaoTypeB;
    //加热腾起的蒸汽    
    public ParticleSystem psParticleSteam;

    //液面沉淀
    private GameObject gmePSChenDianTypeA;
    //溶液和表面形成的沉淀
    private GameObject gmePSChenDianTypeB;

    /// <summary>
    /// Shared record for this container; the global Lab3D helpers and every method here read and
    /// write it.
    /// </summary>
    private LabObjectChem labObj;
    /// <summary>
    /// Kept as text and parsed with float.Parse in Start to scale the volume column; "1" gives a
    /// factor of 1.
    /// </summary>
    private string mlType;
    private float halfR;
    
    private GameObject gmeRongQi;

    private float all_Mass;   // 容器中物体的总质量
    private float Height;     // 容器底部到物体水平表面的最短距离
    /// <summary>
    /// Cubes created by ShowRongZhi; its count checks use the list size to cap how many are added.
    /// </summary>
    private List<GameObject> cubeList;

    private void Awake()
    {
        // The script sits on the crucible's root, which line 69 renames; the root is taken
        // directly, since a lookup by name can return another object of the same name.
        gmeObjMain = gameObject;

        #region ==设置 Lgc3d cs==

        // This renderer's shadow mode is switched every frame in Update.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_glass");        

        // Exact-name lookup, unlike the prefix lookups around it.
        gmeRongQi = Lab3D.GetChildGameObjectByName(gmeObjMain, "烧杯-玻切1");

        // Clamp visual; Update shows it only while this object is held with the mouse.
        gmeJiaChi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_jiaChi2");

        // this.gameObject is the same root as gmeObjMain, so these prefix lookups search the same
        // hierarchy.
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeA1");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeB1");

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeA1");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeB1");

        mlType = "1";

        // Post-increment gives each container its own name: with the counter at 3, the name
        // becomes "GanGuo3" and the counter 4, which is why showName below subtracts 1 to show 3
        // again.
        gmeObjMain.name = "GanGuo" + Lab3D.ObjNameNO++;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_rongYeS1");

        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_rongQiS1");

        //容器常量设置
        initMeshScale = 5.2f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_zhuangTaiS1");

        //设置固态为粉末 或者 颗粒
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_FenMo1");

        gmeSolidMeshKeLi = new GameObject[10];


        // Fixed count of ten granule children; a missing child leaves whatever the lookup returns
        // in that slot.
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_zhuangTaiQ" + i);
        }

        labObj = new LabObjectChem();

        #endregion

        labObj.gmeObj = gmeObjMain;

        labObj.name = gmeObjMain.name;

        labObj.showName = "实验容器" + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";
        labObj.prefabName = "";

        // Back-reference so the chemistry container can reach its owning lab object.
        labObj.chemContainer.labObj = labObj;

        // The initial transform is recorded here and written back onto the object in Start.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;        
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        // Starting value only; Update recomputes mass every frame from the rigidbody, contents and
        // linked objects.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Movement is kept inside the desktop, inset 0.04 on x and z; for example, desktopMin.x =
        // -1 gives a lower x limit of -0.96.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);

        // The upper y limit is 3.0 above the desktop top, so the container can be lifted well
        // clear of it.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y + 3.0f, Lab3D.labScene.desktopMax.z - 0.04f);

        // X and Y rotations are marked fixed at limitMinEulerAngles (zero), and Z is left
        // unlimited, so tilting happens only about Z.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Link description toward "隔水加热器5" with a zero offset; all three axes use DingDian with
        // range minimum 0.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "位置过滤";
        linkToProperty.linkNameSW = "隔水加热器5";

        linkToProperty.position = new Vector3(0, 0, 0);

        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;

        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;

        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;

        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "隔水加热器5");

        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();

        #region ==labObj.labMenu 设置==

        // 30 × 5.2 gives 156 on x and y.
        labObj.labMenu.menuPosition = new Vector3(30.0f * initMeshScale, 30.0f * initMeshScale, 0);
        // iCount and both arrays must agree on six entries, because the menu code indexes them
        // together.
        labObj.labMenu.iCount = 6;
        labObj.labMenu.strMenu = new string[6];
        labObj.labMenu.iMenuState = new int[6];

        labObj.labMenu.strMenu[0] = "自动控制";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        labObj.labMenu.strMenu[1] = "倒置倾倒";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

        labObj.labMenu.strMenu[2] = "加热容器";
        // Entries 2 to 5 start hidden; Update recomputes only entries 0 and 1, and only while they
        // are not hidden.
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[3] = "使用滴管";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[4] = "摇动容器";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[5] = "使用胶头滴管";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        #endregion

        labObj.settingDialogName = "ReagentP_DialogSetting";

        // Registering in the global list is what lets FindLabObjectByGameObject and
        // FindLabObjectByGuid return this object.
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        #region ==设置原子反应器==

        // HRCount must match the first dimension of HRStep, which is allocated from it below.
        labObj.labRongQi.HRCount = 8;

        labObj.labRongQi.degStep = 3.0f;

        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

        // Eight rows of two scaled values; column 0 rises from 0 to 0.0065 × 5.2 = 0.0338.
        labObj.labRongQi.HRStep[0, 0] = 0f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0018f * initMeshScale;

        labObj.labRongQi.HRStep[1, 0] = 0.00029f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.002f * initMeshScale;

        labObj.labRongQi.HRStep[2, 0] = 0.00107f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0025f * initMeshScale;

        labObj.labRongQi.HRStep[3, 0] = 0.00244f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0035f * initMeshScale;

        labObj.labRongQi.HRStep[4, 0] = 0.00405f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.004f * initMeshScale;

        labObj.labRongQi.HRStep[5, 0] = 0.00456f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.004f * initMeshScale;

        labObj.labRongQi.HRStep[6, 0] = 0.00571f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0042f * initMeshScale;

        labObj.labRongQi.HRStep[7, 0] = 0.0065f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.0043f * initMeshScale;

        // Called once HRStep is completely filled and before the HV and pour tables are set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

        // Column 0 is a scaled height and column 1 is k × mlType / 75; with mlType "1" the rows
        // give 0, 0.24, about 0.467 and about 0.533.
        labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale;//液体最低的地方
        labObj.labRongQi.HVStep[0, 1] = 0;

        labObj.labRongQi.HVStep[1, 0] = 0.00344f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 18 * float.Parse(mlType) / 75.0f;

        labObj.labRongQi.HVStep[2, 0] = 0.00571f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 35 * float.Parse(mlType) / 75.0f;

        labObj.labRongQi.HVStep[3, 0] = 0.00665f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 40 * float.Parse(mlType) / 75.0f;//对应最大刻度的百分比

        labObj.labRongQi.QDCount = 6;
        // Six rows of three values: column 0 falls from 85 to 5, column 1 rises from 0 to 40, and
        // column 2 stays 0.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

        labObj.labRongQi.QDStep[0, 0] = 85.0f;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;

        labObj.labRongQi.QDStep[1, 0] = 75.0f;
        labObj.labRongQi.QDStep[1, 1] = 10;
        labObj.labRongQi.QDStep[1, 2] = 0;

        labObj.labRongQi.QDStep[2, 0] = 60.0f;
        labObj.labRongQi.QDStep[2, 1] = 20;
        labObj.labRongQi.QDStep[2, 2] = 0;

        labObj.labRongQi.QDStep[3, 0] = 45.0f;
        labObj.labRongQi.QDStep[3, 1] = 30;
        labObj.labRongQi.QDStep[3, 2] = 0;

        labObj.labRongQi.QDStep[4, 0] = 30.0f;
        labObj.labRongQi.QDStep[4, 1] = 35;
        labObj.labRongQi.QDStep[4, 2] = 0;

        labObj.labRongQi.QDStep[5, 0] = 5.0f;
        labObj.labRongQi.QDStep[5, 1] = 40;
        labObj.labRongQi.QDStep[5, 2] = 0;

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];//分三段，因为有正向和反向，都是相对于水平线而言

        // Symmetric about zero: -70 pairs with 0.01 × 5.2 = 0.052, 0 with 0, and 70 with -0.052.
        labObj.labRongQi.QDSolidStep[0, 0] = -70.0f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.01f * initMeshScale;

        labObj.labRongQi.QDSolidStep[1, 0] = 0.0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;

        labObj.labRongQi.QDSolidStep[2, 0] = 70.0f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.01f * initMeshScale;

        // Local point that Update converts to world space as the origin of its downward raycast
        // while pouring.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.023f, 0.035f);

        // 0.00672 × 5.2 = 0.034944.
        labObj.labRongQi.yBottomQD = 0.00672f * initMeshScale;

        labObj.labRongQi.maxHeightQD = 0.0855f;   // 容器倒置,倾倒后容器中点的竖直坐标

        labObj.labRongQi.speedXiShuQD = 5.0f;

        labObj.labRongQi.SQXb2 = 4.0f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(-0.0111f, 0, -0.0105f);
        // Only the y extent and the radius are scaled by initMeshScale; the x and z extents are
        // used as written.
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0.01188f, 0.00714f * initMeshScale, 0.0105f);
        labObj.labRongQi.daoGuanAxisR = 0.003f * initMeshScale;

        // Maximum volume comes from the last HV row times 1e-6; with mlType "1" that is about
        // 0.533 × 1e-6 ≈ 5.33e-7.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.0004f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.0004f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // Each system's emission and shape modules are cached and the system is stopped, so
        // nothing plays until the Draw methods start it.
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

        #endregion

        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity before Rotate, so the stored Euler angles are applied from
        // zero and not added to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamp position and velocity to the limits set in Awake before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // One manual Update pass draws the contents and sets physics state before the first
        // rendered frame.
        Update();
    }

    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so particle positions are corrected against this
        // frame's final container movement; each call gets the emitter's local position and an
        // integer mode.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    void Update()
    {
        // Both chemistry flags are reset at the start of every frame.
        labObj.chemContainer.isMiFeng = false;
        labObj.chemContainer.isDissolving = true;

        //**state
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entry 0 is enabled, then set to 0 if the container is sealed, pouring, inverted or
            // has any object linked onto it.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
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

            // Entry 1 stays enabled only while the container is inverted or pouring; otherwise it
            // is set to 0.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        //倾倒时 只保留容器定位的联动
        if (labObj.labRongQi.isTalmeRel && labObj.linkedTos.Count >= 2)
        {
            // While pouring with at least two links, every link whose type is not "容器定位" is
            // removed.
            for (int i = 0; i < labObj.linkedTos.Count; i++)
            {
                if (labObj.linkedTos[i].linkType != "容器定位")
                {
                    Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkedTos[i].linkToProperty);
                }
            }
        }

        // Contents, then bubbles, then precipitate are redrawn from the current chemistry state
        // each frame.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);            
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        //水平方向上 根据倾斜角度来 修正位置
        if (labObj.labRongQi.isTalmeRel && labObj.chemContainer.all_guti_tiji > 0)
        {
            Scene scene = SceneManager.GetActiveScene();

            if (scene.name == "SceneMain")
            {
                Vector3 qdPoint = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
                Ray rayTest = new Ray(qdPoint, Vector3.down);
                // Layer mask with only the HObjectWaiBao bit set, so the ray ignores every other
                // layer.
                int hitMask = 1 << LayerMask.NameToLayer("HObjectWaiBao");            
                RaycastHit hit;
                if (Physics.Raycast(rayTest, out hit, 0.5f, hitMask))
                {
                    GameObject goSelected = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);

                    if (goSelected.name != labObj.name)
                    {
                        LabObjectChem labObjChem = Lab3D.FindLabObjectByGameObject(goSelected) as LabObjectChem;

                        if (labObjChem == null)
                        {
                            // Leaves Update entirely, so mass, physics, shadow and link handling
                            // are skipped for this frame.
                            return;
                        }

                        if (labObjChem.name.StartsWith("仪器_玻璃漏斗7"))
                        {
                            Lab3D.GetChildGameObjectByName(labObj.gmeObj, "MiFeng1").SetActive(true);
                        }
                        else
                        {
                            Lab3D.GetChildGameObjectByName(labObj.gmeObj, "MiFeng1").SetActive(false);
                        }
                    }
                }
                else
                {
                    Lab3D.GetChildGameObjectByName(labObj.gmeObj, "MiFeng1").SetActive(false);
                }
            }
            else
            {
                Lab3D.GetChildGameObjectByName(labObj.gmeObj, "MiFeng1").SetActive(true);
            }
        }
        else
        {
            Lab3D.GetChildGameObjectByName(labObj.gmeObj, "MiFeng1").SetActive(false);
        }

        // Pouring and overflow handling run after the seal decision and before mass is recomputed.
        labObj.labRongQi.DealTalmeRel(labObj, 0f);

        labObj.labRongQi.DealYiChu(labObj);

        //质量 容器 + 物质 + 联动物体
        labObj.mass = 0;

        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }

        // Contents mass is scaled by 0.001 and all_fuli subtracted; for example, rigidbody mass
        // 0.1, all_zhi_liang 50 and all_fuli 0 give 0.15.
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Mass of every object linked onto this one is added, except an object currently held with
        // the mouse on layer clickRObject.
        foreach (Lab3D.LinkedBy v in labObj.linkedBys)
        {
            LabObject v0 = Lab3D.FindLabObjectByGuid(v.linkByGuid);

            if (Lab3D.mouseState == MouseState.MouseDown && v0.gmeObj.layer == LayerMask.NameToLayer("clickRObject"))
            {
                continue;
            }

            labObj.mass += v0.mass;
        }

        // Clamp visual follows the same held-with-mouse test used for the physics switch below.
        if (gmeObjMain.layer == LayerMask.NameToLayer("clickRObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            gmeJiaChi.SetActive(true);
        }
        else
        {
            gmeJiaChi.SetActive(false);
        }

        // While held or pouring, gravity is off, the body sleeps and velocity is zeroed, so
        // scripted positioning is not fought by physics.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("clickRObject") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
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

            //竖直方向上 保留速度
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are cast only when forced globally or when this object is on the clickRObject
        // layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("clickRObject"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        // While pouring or shaking, every link-by property and every link-to property except
        // "容器定位" is disabled; all are enabled again otherwise.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty v in labObj.linkByPropertys)
            {
                v.isEnable = false;
            }

            foreach (Lab3D.LinkToProperty v in labObj.linkToPropertys)
            {
                if (v.linkType != "容器定位")
                {
                    v.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty v in labObj.linkByPropertys)
            {
                v.isEnable = true;
            }

            foreach (Lab3D.LinkToProperty v in labObj.linkToPropertys)
            {
                v.isEnable = true;
            }
        }

        // Link property positions are refreshed before applying links and clamping, then again
        // after, so they end the frame holding the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();// 联动对象

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {

    }
    public void UpdateLinkToPropertys()
    {
        // Every link-to property gets the current world position, so objects linked to this
        // container read where it is now.
        foreach (Lab3D.LinkToProperty v in labObj.linkToPropertys)
        {
            v.position = labObj.gmeObj.transform.position;
        }
    }

    //容器运动 跟随联动对象 刷新变换
    public void UpdateTransFormForLink()    
    {
        // Skipped while the container is held with the mouse, so links do not override dragging.
        if (gmeObjMain.layer == LayerMask.NameToLayer("clickRObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo v in labObj.linkedTos)
        {
            // Any link other than "容器定位" makes the body kinematic and snaps it to the linked
            // property position plus the stored offset.
            if (v.linkType != "容器定位")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position = v.linkByProperty.position + v.relativePosition;

                continue;
            }

            // "容器定位" links apply only while the object is on clickRObject or when it is the sole
            // link, and then copy only the linked object's z coordinate.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("clickRObject") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            var v0 = Lab3D.FindLabObjectByGuid(v.guid);
            if (v0 == null)
            {
                continue;
            }

            GameObject gmeForLink0 = v0.gmeObj;

            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeForLink0.transform.position.z);
        }
    }


    /// <summary>
    /// Sums yp masses by state: "液" into gasvalue and "固" into solution. Height is 0.0015 times the
    /// "液" share; for example, 3 and 1 give all_Mass 4, Height 0.001125 and radius sqrt(0.001875 /
    /// 54) ≈ 0.00589. The loop then runs while n &lt; 10 × 0.75 = 7.5, which is eight passes.
    /// </summary>
    private void ShowRongZhi()
    {
        //液体部分
        float gasvalue = 0f;
        //固体部分
        float solution = 0f;

        for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
        {
            if (labObj.chemContainer.yp[i].wutai == "液")
            {
                gasvalue += labObj.chemContainer.yp_zhiliang[i];
            }
            else if (labObj.chemContainer.yp[i].wutai == "固")
            {
                solution += labObj.chemContainer.yp_zhiliang[i];
            }
        }

        all_Mass = gasvalue + solution;
        Height = 0.0015f * gasvalue / all_Mass;

        Vector3 center = new Vector3(0.0006f, -0.0016f - Height, 0f);       
        float radius = Mathf.Sqrt((0.003f - Height) / 54);
        GameObject cube;

        for (int n = 0; n < 10f * gasvalue / all_Mass; n++)
        {
            // First branch is limited to a list size of 50 and the second to 100, so the list size
            // bounds how many cubes each call can add.
            if (-0.0016f - Height > 0 && cubeList.Count <= 50)
            {
                cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                //添加到列表
                cubeList.Add(cube);
                // Integer overload of Random.Range, so the angle is a whole degree from 0 to 359.
                float angle = Random.Range(0, 360);
                cube.transform.parent = labObj.gmeObj.transform;
                cube.transform.localPosition = RoundPos(center, radius, angle);
                cube.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            }
            else if (cubeList.Count <= 100)
            {
                center.y = 0.0009f;
                // Float overload: each cube in this branch gets a radius between 0 and 0.006,
                // spread around a fixed height of 0.0009.
                radius = Random.Range(0.0f, 0.006f);
                float angle1 = Random.Range(0, 360);

                //创建浮固
                cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cubeList.Add(cube);
                cube.transform.parent = labObj.gmeObj.transform;
                cube.transform.localPosition = RoundPos(center, radius, angle1);
                cube.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            }
        }

        //密封时 移除颗粒
        if (base.gameObject.transform.Find("MiFeng1").gameObject.activeInHierarchy)
        {
            for (int cubeNum = 0; cubeNum < cubeList.Count; cubeNum++)
            {
                Destroy(cubeList[cubeNum]);
            }
        }
    }


    /// <summary>  
    /// 求任意点圆周转个角度后的坐标值  
    /// </summary>  
    /// <param name="center">圆的中心（圆心）</param>  
    /// <param name="radius">圆的半径（固体小颗粒在烧杯中的区域宽度）</param>  
    /// <param name="angle">起始角度（角度制）（随机浮动）</param>  
    /// <returns>随机出的角度后小颗粒的位置</returns>  
    private Vector3 RoundPos(Vector3 center, float radius, float angle)
    {
        // Point on a horizontal circle in the xz plane with y kept; center (0, 0.0009, 0), radius
        // 0.006 and angle 90 give about (0, 0.0009, 0.006).
        float x = center.x + radius * Mathf.Cos(angle * Mathf.PI / 180F);
        float y = center.y;
        float z = center.z + radius * Mathf.Sin(angle * Mathf.PI / 180F);

        return new Vector3(x, y, z);
    }
}
