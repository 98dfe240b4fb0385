/*
 * Sets up and drives one test tube in the lab scene. Awake picks a capacity variant from the
 * GameObject's name prefix, renames the object, builds a LabObjectChem with movement limits and a
 * ten-entry menu, and adds it to Lab3D.labObjs. Start relies on Awake's scale factors and labObj
 * to fill labObj.labRongQi with the tube's profile, volume and pouring tables, wire its particle
 * systems and restore the recorded pose. Each Update derives seal state, menu states, the forced
 * tilt angle, rigidbody behaviour, a timed shake and link enabling, then hands drawing to
 * labRongQi. LateUpdate corrects particle positions, and the public link methods keep link points
 * and the linked position in step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class chm_gao_051_ShiGuanFenCeng_S : MonoBehaviour
{
    /// <summary>
    /// Visible body mesh; its local scale gives the mesh scale factors, and Update switches its
    /// renderer's shadow casting.
    /// </summary>
    private GameObject gmeBody;

    /// <summary>
    /// Child whose position serves as most linkTo points and whose local offset is subtracted when
    /// snapping to non-box links.
    /// </summary>
    private GameObject linkToCenter;
    /// <summary>
    /// Tube-mouth anchor, used for both linkBy points and for the stopper distance test that sets
    /// isMiFeng.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;

    /// <summary>
    /// Temporary parent created from the GME-Shake resource while a shake runs, destroyed when it
    /// ends.
    /// </summary>
    private GameObject gmeShake;

    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratio of the body's local x scale to the reference 0.024; for example, a body x scale of
    /// 0.048 gives 2, doubling every horizontal table value in Start.
    /// </summary>
    private float initMeshScaleX;
    /// <summary>
    /// Ratio of the body's local y scale to the reference 0.02146, applied to every vertical table
    /// value.
    /// </summary>
    private float initMeshScaleY;
    /// <summary>
    /// Volume ratio fml / 98.125, so the LiuChu variant gets 1 and the DaGai variant gets 6.28 /
    /// 98.125 ≈ 0.064.
    /// </summary>
    private float initmlScale;

    private GameObject gmeGasMesh;

    private GameObject gmeSolidMesh;

    private GameObject gmeSolidMeshFenMo;

    /// <summary>
    /// Ten granule meshes, filled by name suffix 0 to 9 in Awake and passed by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;

    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;

    /// <summary>
    /// Variant key chosen from the name prefix; the switch in Awake maps it to a prefab name.
    /// </summary>
    private string mlType;
    /// <summary>
    /// Nominal volume of the variant, only used to derive initmlScale.
    /// </summary>
    private float fml;
    /// <summary>
    /// Inset applied to the desktop x and z bounds so the tube stays inside them; every variant
    /// sets 0.03.
    /// </summary>
    private float halfR;
    /// <summary>
    /// Time.time when the current shake began, compared against lifeTimeZD in Update.
    /// </summary>
    private float startTimeZD;
    /// <summary>
    /// True while a shake is running and gmeShake exists.
    /// </summary>
    private bool isShaking;
    /// <summary>
    /// World pose saved when a shake starts and restored when it ends.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;
    void Awake()
    {
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "GME-Body");

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS-ShiGuanFenCeng_S_QiPaoA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS-ShiGuanFenCeng_S_QiPaoB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS-ShiGuanFenCeng_S_ChenDianA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS-ShiGuanFenCeng_S_ChenDianB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "GME-LinkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "GME-LinkByCenter-ShiGuanKou");

        // If no prefix matches, mlType stays null, fml stays 0 and the name is kept, so the switch
        // below logs an error, halfR stays 0 and initmlScale becomes 0.
        if (gameObject.name.StartsWith("GME-SGDG-"))
        {
            mlType = "DataDaGai0ML";
            fml = 6.28f;
            // The name uses the counter's current value, then the counter advances by one.
            gameObject.name = "SG-DaGai-" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("GME-SGSB-"))
        {
            mlType = "ShuiLiuChu1ML";
            fml = 10.85f;
            gameObject.name = "SG-ShuiLiuChu-" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("GME-SGFC-"))
        {
            mlType = "DataFenCeng1ML";
            fml = 21.2f;
            gameObject.name = "SG-FenCeng-" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("GME-SGKL-"))
        {
            mlType = "KeLiSuan1ML";
            fml = 36.6f;
            gameObject.name = "SG-KeLiSuan-" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("GME-SG-"))
        {
            mlType = "DataShiYang0ML";
            fml = 50.24f;
            gameObject.name = "SG-ShiYang-" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("GME-SGLC-"))
        {
            mlType = "DataLiuChu1ML";
            fml = 98.125f;
            gameObject.name = "SG-LiuChu-" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "liquid");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "GME-ShiGuanFenCeng_S_Gas");

        // Example: body scale (0.024, 0.02146) gives initMeshScaleX = 1 and initMeshScaleY = 1, so
        // the tables in Start keep their literal values.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "GME-ShiGuanFenCeng_S_RongJi_keli_all");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "GME-ShiGuanFenCeng_S_RongJi_fenmo");
        // The array is only allocated when null; the loop then looks up all ten entries.
        if (gmeSolidMeshKeLi == null)
        {
            gmeSolidMeshKeLi = new GameObject[10];
        }
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "GME-ShiGuanFenCeng_S_RongJi_keli_" + i);
        }

        #region 准备labObj
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // Subtracts 1 because the rename above has already advanced ObjNameNO, so the shown number
        // matches the one in the new name.
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
        // Every case sets the same type and halfR; only prefabName differs per variant.
        switch (mlType)
        {
            case "DataDaGai0ML":
                labObj.prefabName = "chm_gao_051_ShiGuanFenCeng_S_DaGai";
                labObj.type = "盛装器具";
                halfR = 0.03f;
                break;
            case "ShuiLiuChu1ML":
                labObj.prefabName = "chm_gao_051_ShiGuanFenCeng_S_ShuiLiuChu";
                labObj.type = "盛装器具";
                halfR = 0.03f;
                break;
            case "DataFenCeng1ML":
                labObj.prefabName = "chm_gao_051_ShiGuanFenCeng_S";
                labObj.type = "盛装器具";
                halfR = 0.03f;
                break;
            case "KeLiSuan1ML":
                labObj.prefabName = "chm_gao_051_ShiGuanFenCeng_S_KeLiSuan";
                labObj.type = "盛装器具";
                halfR = 0.03f;
                break;
            case "DataShiYang0ML":
                labObj.prefabName = "chm_gao_051_ShiGuanFenCeng_S_ShiYang";
                labObj.type = "盛装器具";
                halfR = 0.03f;
                break;
            case "DataLiuChu1ML":
                labObj.prefabName = "chm_gao_051_ShiGuanFenCeng_S_LiuChu";
                labObj.type = "盛装器具";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("[chm_gao_051_ShiGuanFenCeng_S:首次Awake]labObj.prefabName赋值出错");
                break;
        }
        // Initial pose recorded here and reapplied in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;//盛装器具也是遮光效果
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Mass comes from the Rigidbody when one exists, else defaults to 1.
        Rigidbody rigidbodyObj = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbodyObj != null)
        {
            labObj.mass = rigidbodyObj.mass;
        }
        else
        {
            labObj.mass = 1f;
        }

        // Position is limited to an interval, linear and angular velocity are fixed, and Euler x
        // and y are fixed while z is left free, so the tube can only tilt about z.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        // With halfR 0.03, the allowed x and z range shrinks by 0.03 on each side of the desktop;
        // y uses the desktop bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitMinAngleVelocity = Vector3.zero;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        Lab3D.AddTCBoxA(labObj, "GME-LinkToCenter");
        // intDates[0] holds the requested tilt in degrees, starting at 0; Update acts on 0, -45,
        // -95 and 180.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // Menu offset grows with the tube's horizontal scale.
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.strMenu[0] = Lab3D.strType;
        labObj.labMenu.strMenu[1] = Lab3D.strMo;
        labObj.labMenu.strMenu[2] = Lab3D.strChongXiang;
        labObj.labMenu.strMenu[3] = Lab3D.strDaoZhi;
        labObj.labMenu.strMenu[4] = Lab3D.strRongLiangKeDu;
        labObj.labMenu.strMenu[5] = Lab3D.strYiChu;
        labObj.labMenu.strMenu[6] = Lab3D.strTalmeRel;
        labObj.labMenu.strMenu[7] = Lab3D.strFeiQing;
        labObj.labMenu.strMenu[8] = Lab3D.strYiLiao;
        labObj.labMenu.strMenu[9] = Lab3D.strFanZhuan;
        // Entries 0 to 2 start as Hide and the rest as -2; Update only rewrites entries 0, 1, 2, 5
        // and 6, and leaves any entry that is Hide as it is.
        labObj.labMenu.iMenuState = new int[10];
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[3] = -2;
        labObj.labMenu.iMenuState[4] = -2;
        labObj.labMenu.iMenuState[5] = -2;
        labObj.labMenu.iMenuState[6] = -2;
        labObj.labMenu.iMenuState[7] = -2;
        labObj.labMenu.iMenuState[8] = -2;
        labObj.labMenu.iMenuState[9] = -2;
        labObj.settingDialogName = "Dialog-ShiGuanSetting";
        #endregion

        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Steam starts off; Update then stops it or hands it to DrawZhengQi each frame.
        psParticleSteam.Stop();

        #region 准备labObj
        // Each HRStep row pairs a vertical value (scaled by Y) with a horizontal one (scaled by
        // X), rising from 0.002 to 0.1991; rows 8 and 9 share 0.0113, so the upper part is
        // straight.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3f;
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
        // Called once the ten-row profile above is complete.
        labObj.labRongQi.CreatInitMesh(true, true, true);
        // Two-point height/volume table: empty at 0.001 and 98 * initmlScale at 0.198, e.g. 98 *
        // 21.2 / 98.125 ≈ 21.17 for the FenCeng variant.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;
        // Rows pair an angle, falling from 90 to 30, with a volume rising from 0 to 98, both
        // scaled by initmlScale; the third column is 0 in every row.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 85f;
        labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 80f;
        labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 75f;
        labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 70f;
        labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0f;
        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0f;
        // Symmetric three-row table: ±95.1 with ∓0.0115 * initMeshScaleX, and 0/0 in the middle
        // row.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Its y matches the top profile height 0.1991; half of that y is the pivot height Update
        // uses for tilting and shaking.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX,0.1991f * initMeshScaleY);
        // Same bottom height as the first HRStep row.
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;

        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        // Axis from just above the bottom to just below the 0.1991 top, with a radius under the
        // 0.0113 profile radius.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Takes the last HVStep volume times 1e-6; for the LiuChu variant that is 98 * 1 * 1e-6 =
        // 9.8e-5.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

        // Both sediment systems are stopped at start, and their emission and shape modules are
        // cached in labRongQi.
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.psChenDianTypeA.Stop();
        labObj.labRongQi.psChenDianTypeB.Stop();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;

        // The B system becomes the liquid bubbles and the A system the solid bubbles; LateUpdate
        // keeps the same pairing.
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.psLiquidQiPao.Stop();
        labObj.labRongQi.psSolidQiPao.Stop();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        #endregion

        LabRongQi.initGasDX(labObj.chemContainer);

        // Rotation is reset to identity before Rotate so the result equals the recorded Euler
        // angles whatever the current rotation is.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake, so this branch runs and applies gravity off and
        // non-kinematic.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the restored pose and velocity to the limits set in Awake.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Runs one Update immediately so seal state, tilt and meshes are computed before the first
        // frame.
        Update();
    }

    #region 关联类
    /// <summary>
    /// Only colliders on the labObj layer are tracked; each entry adds one list item, so entering
    /// twice gives two items.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("labObj"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("labObj"))
        {
            return;
        }
        // Removes only the first matching entry, balancing one OnTriggerEnter.
        for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
        {
            if (labObj.gmeLinkByColliders[i] == other.gameObject)
            {
                labObj.gmeLinkByColliders.RemoveAt(i);
                return;
            }
        }
    }
    #endregion


    private void LateUpdate()
    {
        #region 实验仪器的特效位置修正
        // Each pass pairs one particle system with its child's local position; the solid and
        // liquid bubbles pass 0, the sediment systems pass 1 and 2.
        for (int i = 0; i < 4; i++)
        {
            switch (i)
            {
                case 0:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
                    break;
                case 1:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
                    break;
                case 2:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
                    break;
                case 3:
                    LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
                    break;
            }
        }
        #endregion
    }
    void Update()
    {
        #region 将状态翻译成能定量描述的变量
        // Reset every frame, then set only when a GME-SaiZi object linked to this tube, itself
        // having linked-bys, sits within 0.001 of the mouth.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject linkedByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (linkedByObj.name.StartsWith("GME-SaiZi") && linkedByObj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkedByObj.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                // The loop stops at the first GME-SaiZi object, whether or not it was close
                // enough.
                break;
            }
        }

        // Any tilt other than 0 or 180 disables the first linkTo point.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Menu states are only recomputed when both the menu and its automatic control are
        // enabled.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                // Becomes 0 when sealed, released, inverted, linked by anything, or linked to
                // anything other than a single KeLiSuan1 target; otherwise 1.
                labObj.labMenu.iMenuState[0] = (labObj.chemContainer.isMiFeng || labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi
                    || labObj.linkedBys.Count > 0 || labObj.linkedTos.Count > 1
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "KeLiSuan1")) ? 0 : 1;
            }
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                // 0 when upright or linked to more than one target, else 2.
                labObj.labMenu.iMenuState[5] = (labObj.intDates[0] == 0 || labObj.linkedTos.Count > 1) ? 0 : 2;
            }
            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
            {
                // 0 when tilted to -45 or linked to more than one target, else 2.
                labObj.labMenu.iMenuState[6] = (labObj.intDates[0] == -45 || labObj.linkedTos.Count > 1) ? 0 : 2;
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = (labObj.labRongQi.isDaoZhi || labObj.labRongQi.isTalmeRel) ? 1 : 0;
            }
            // Entry 2 follows the linkTo part of entry 0's rule: 0 for several links or a single
            // non-KeLiSuan1 link, else 1.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = (labObj.linkedTos.Count > 1
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "KeLiSuan1")) ? 0 : 1;
            }
        }
        #endregion

        #region 按演性质分类绘制
        // While released, forced tilting is off and forceDeg is parked at 180; otherwise a snap is
        // only considered when no shake is running.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // Example: intDates[0] = -45 and forceDeg 0 gives |0 + 45| = 45 > 1, so the tube
            // snaps; any angle outside the four listed never triggers a snap.
            int deg = labObj.intDates[0];
            if ((deg == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
                || (deg == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
                || (deg == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f)
                || (deg == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // Pivot at half the mouth height above the local origin, converted to world space.
                Vector3 localCenter = new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
                Vector3 rotateCenter = gameObject.transform.TransformPoint(localCenter);
                // First undoes the current z tilt about the pivot so the position returns to
                // upright, then clears any rotation and tilts about world z by the requested
                // angle.
                labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, (float)labObj.intDates[0]);
            }
        }

        // At -95 with nothing linked by, the liquid is cleared on every frame the condition holds.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // Drawing runs every frame after the tilt is settled, with the mesh and particle objects
        // passed by ref.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // A sealed tube shows no steam.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // While the tube is held with the mouse button down, the body sleeps with zero velocity
        // and no gravity.
        if (gameObject.layer == LayerMask.NameToLayer("labObj") && Lab3D.mouseState == MouseState.MouseDown)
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
            // Otherwise the Awake settings come back, and x and z velocity are zeroed while y is
            // kept.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are on if forced globally or while the object is on the labObj layer.
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("labObj"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // A shake only starts when nothing is linked by and there is either no linkTo or a single
        // KeLiSuan1 link; otherwise the request is cancelled.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "KeLiSuan1")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The shake pivot sits at the tube's mid-height, the same point used for tilting.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2, 0f);
                // Spawns the shake parent at the pivot and parents the tube to it.
                gmeShake = Instantiate(Resources.Load("GME-Shake"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }

        if (isShaking)
        {
            // After lifeTimeZD seconds the saved pose is restored, the parent destroyed and the
            // shake flag cleared.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                // Reparents each frame, then ping-pongs currentRadZD between minRadZD and maxRadZD
                // at speedZD per second; e.g. speedZD 90 at a 0.02 s frame moves it 1.8.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    if (labObj.labRongQi.currentRadZD > 180f)
                    {
                        // Angles above 180 are negated before stepping.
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
                // With the parent rotated and the child's local rotation zeroed, the tube takes
                // the parent's tilt; unparenting then keeps that world pose.
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                gameObject.transform.parent = null;
            }
        }

        // Released, shaking or at -45, all linkBy points and every non-KeLiSuan1 linkTo point are
        // disabled.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates[0] == -45)
        {
            foreach (Lab3D.LinkByProperty i in labObj.linkByPropertys)
            {
                i.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty i in labObj.linkToPropertys)
            {
                if (i.linkType != "KeLiSuan1")
                {
                    i.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty i in labObj.linkByPropertys)
            {
                i.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty i in labObj.linkToPropertys)
            {
                i.isEnable = true;
            }
            // After re-enabling everything, the first linkTo point is disabled again unless the
            // tilt is 0 or 180.
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Links are updated before clamping, so the clamp applies to the linked position.
        Lab3D.UpdateLinkTos(labObj);
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        #endregion
    }

    #region 左右方向的链接
    /// <summary>
    /// Both linkBy points sit at the tube mouth.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
    }

    /// <summary>
    /// Entries 0, 1 and 3 use the link centre; entry 2 uses the object's own origin.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }


    /// <summary>
    /// Does nothing while the tube is being dragged.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("labObj") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo i in labObj.linkedTos)
        {
            // For non-KeLiSuan1 links the body becomes kinematic and is placed at the linked point
            // plus the stored offset.
            if (i.linkType != "KeLiSuan1")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (i.linkType == "TC-BoxA")
                {
                    labObj.gmeObj.transform.position = i.linkByProperty.position + i.relativePosition;
                }
                else
                {
                    // Subtracts the world-space offset of linkToCenter so that child, not the
                    // origin, lands on the target.
                    labObj.gmeObj.transform.position = i.linkByProperty.position + i.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("labObj") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(i.guid) != null)
                {
                    GameObject mubiaoSGKC = Lab3D.FindLabObjectByGuid(i.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, mubiaoSGKC.transform.position.z);
                }
            }
        }
    }
    #endregion
}
