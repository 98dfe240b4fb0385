/*
 * Runs one test tube in a 3D chemistry lab scene. Awake reads the tube size from the GameObject
 * name and registers a LabObjectChem with movement limits, link points and a ten-entry menu. Start
 * fills the container's shape, volume and QD tables and binds four particle systems. Each frame,
 * Update copies substance "31" into the gmeFenCengShape object, works out sealing from a linked
 * stopper, sets menu states and snaps the tube to its chosen angle. It then redraws the contents,
 * runs the shake animation and moves the tube to follow its links. labObj is state shared with
 * Lab3D and LabRongQi, and the index order of its link lists set up in Awake is relied on by
 * UpdateLinkByPropertys and UpdateLinkToPropertys.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public partial class chm_gao_092_ShiGuan_S : MonoBehaviour
{

    /// <summary>
    /// The "sg_s_body_liquid" child. Its local scale sets the two mesh scale factors, and Update
    /// switches its renderer's shadow mode.
    /// </summary>
    GameObject gmeBody;
    GameObject linkToCenter;
    GameObject linkByCenterShiGuanKou;
    GameObject gmeShake;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratios of gmeBody's local scale to 0.024 (x) and 0.02146 (y). Every length in the Start
    /// tables is multiplied by one of them, so a body at that reference scale gives factors of 1.
    /// </summary>
    float initMeshScaleX;
    float initMeshScaleY;
    /// <summary>
    /// Capacity relative to the largest size, fml / 98.125. For the 21 size this is 21.2 / 98.125 ≈
    /// 0.216, which scales the volume columns of the Start tables.
    /// </summary>
    float initmlScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake from children named "mesh_solid_keli_0" to "mesh_solid_keli_9"
    /// and passed by ref to DrawAll.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;

    /// <summary>
    /// Two-digit size code taken from the name prefix in Awake. It picks the prefab and type, the
    /// link range, and the shake pivot height. It stays null if the name matches no prefix.
    /// </summary>
    string mlType;
    /// <summary>
    /// Pose saved when a shake starts and written back when it ends.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;

    /// <summary>
    /// Capacity in ml for the tube size. The initializer matches the 21 size and is kept when the
    /// name matches no prefix.
    /// </summary>
    float fml = 21.2f;

    /// <summary>
    /// Inset from the desktop edges on x and z. Every size sets it to 0.03.
    /// </summary>
    float halfR = 0.03f;

    /// <summary>
    /// Time.time at the start of a shake, compared against lifeTimeZD.
    /// </summary>
    float startTimeZD;

    /// <summary>
    /// True from the start of a shake until lifeTimeZD has passed. While it is true, the tube is
    /// parented to gmeShake for part of each frame.
    /// </summary>
    bool isShaking;

    /// <summary>
    /// Start finds this object's LabObjectChem and liquid material. Update holds it at its local
    /// origin and passes substance "31" to it.
    /// </summary>
    public GameObject gmeFenCengShape;
    LabObjectChem labFenCengShape;
    /// <summary>
    /// Volume of "31" last passed to labFenCengShape. It starts at 0, so the first sync sends the
    /// whole volume.
    /// </summary>
    float vFenCeng;
    /// <summary>
    /// MeshFilter of the liquid child; Update re-cuts its mesh.
    /// </summary>
    MeshFilter mesh;

    Material liquidMaterial;
    Material fenCengMaterial;

    bool isShaked;

    private void Awake()
    {
        // Children are found by name prefix, so the prefab's child names must start with these
        // strings.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "sg_s_body_liquid");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "sg_s_body_solid_qipao");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "sg_s_body_liquid_qipao");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "chendian_solid");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "chendian_liquid");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "tc_box_a");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "tc_shiguankou");

        // The name prefix picks the capacity and the GameObject is given a unique name. With
        // ObjNameNO at 7 the name becomes "sg_s_ml21_7" and the counter moves to 8, which is why
        // showName below uses ObjNameNO - 1.
        if (gameObject.name.StartsWith("sg_s_ml06"))
        {
            mlType = "06";
            fml = 6.28f;
            gameObject.name = "sg_s_ml06_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("sg_s_ml10"))
        {
            mlType = "10";
            fml = 10.85f;
            gameObject.name = "sg_s_ml10_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("sg_s_ml21"))
        {
            mlType = "21";
            fml = 21.2f;
            gameObject.name = "sg_s_ml21_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("sg_s_ml36"))
        {
            mlType = "36";
            fml = 36.6f;
            gameObject.name = "sg_s_ml36_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("sg_s_ml50"))
        {
            mlType = "50";
            fml = 50.24f;
            gameObject.name = "sg_s_ml50_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("sg_s_ml98"))
        {
            mlType = "98";
            fml = 98.125f;
            gameObject.name = "sg_s_ml98_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "mesh_liquid");
        mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
        liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "mesh_gas");
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "mesh_solid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "mesh_solid_fenmo");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "mesh_solid_keli_" + i);
        }

        // labObj is the record Lab3D keeps for this tube. It is added to Lab3D.labObjs only at the
        // end of Awake, after it is fully set up.
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        labObj.chemContainer.labObj = labObj;

        // The default branch is taken only when the name matched no size prefix. prefabName and
        // type are then left unset and an error is logged.
        switch (mlType)
        {
            case "06":
                labObj.prefabName = "prefabs/chm_gao_092_ShiGuan_S_06.prefab";
                labObj.type = "ShiGuan06";
                halfR = 0.03f;
                break;
            case "10":
                labObj.prefabName = "prefabs/chm_gao_092_ShiGuan_S_10.prefab";
                labObj.type = "ShiGuan10";
                halfR = 0.03f;
                break;
            case "21":
                labObj.prefabName = "prefabs/chm_gao_092_ShiGuan_S_21.prefab";
                labObj.type = "ShiGuan21";
                halfR = 0.03f;
                break;
            case "36":
                labObj.prefabName = "prefabs/chm_gao_092_ShiGuan_S_36.prefab";
                labObj.type = "ShiGuan36";
                halfR = 0.03f;
                break;
            case "50":
                labObj.prefabName = "prefabs/chm_gao_092_ShiGuan_S_50.prefab";
                labObj.type = "ShiGuan50";
                halfR = 0.03f;
                break;
            case "98":
                labObj.prefabName = "prefabs/chm_gao_092_ShiGuan_S_98.prefab";
                labObj.type = "ShiGuan98";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("break");
                break;
        }

        // Initial pose recorded here is applied again in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // Mass is copied from the Rigidbody when one exists; otherwise it is 1.
        Rigidbody gmeRigid = labObj.gmeObj.GetComponent<Rigidbody>();
        if (gmeRigid != null)
        {
            labObj.mass = gmeRigid.mass;
        }
        else
        {
            labObj.mass = 1;
        }

        // The position range is the desktop box shrunk by halfR on x and z; y uses the desktop
        // range unchanged. For example, a desktopMin.x of -0.5 gives a limit of -0.47.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // x and y rotation are marked fixed with a minimum of 0 and z is left unlimited, which
        // matches Update turning the tube only about z. Linear and angular velocity are also
        // marked fixed at zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        //----------link By
        Lab3D.LinkByProperty linkByProperty;

        // Two link-by entries, "qd" and "hr", at the mouth point "tc_shiguankou". Each accepts one
        // link, within x ±0.02, y -0.05 to 0.03 and z ±0.02. They become indexes 0 and 1, which
        // UpdateLinkByPropertys moves.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "qd";
        linkByProperty.linkNameSW = "tc_shiguankou";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "hr";
        linkByProperty.linkNameSW = "tc_shiguankou";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        //----------link from
        Lab3D.LinkToProperty linkToProperty;

        // Slide range grows with size, from 0.04 for "06" to 0.1 for "98". The value -1 marks an
        // unknown size, and the y ranges are then left as constructed.
        float linkRangeY = -1f;
        if (mlType == "06")
        {
            linkRangeY = 0.04f;
        }
        else if (mlType == "10")
        {
            linkRangeY = 0.048f;
        }
        else if (mlType == "21")
        {
            linkRangeY = 0.06f;
        }
        else if (mlType == "36")
        {
            linkRangeY = 0.072f;
        }
        else if (mlType == "50")
        {
            linkRangeY = 0.08f;
        }
        else if (mlType == "98")
        {
            linkRangeY = 0.1f;
        }

        // Entry 0, "default", slides along y on "tc_box_a". Update disables it whenever
        // intDates[0] is not 0 or 180.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "default";
        linkToProperty.linkNameSW = "tc_box_a";
        linkToProperty.position = gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (linkRangeY > 0f)
        {
            linkToProperty.rangeMin.y = -linkRangeY;
            linkToProperty.rangeMax.y = linkRangeY;
            linkToProperty._rangeMin.y = -linkRangeY;
            linkToProperty._rangeMax.y = linkRangeY;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entry 1 uses the same box and range with type "shiguankou".
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "shiguankou";
        linkToProperty.linkNameSW = "tc_box_a";
        linkToProperty.position = gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (linkRangeY > 0f)
        {
            linkToProperty.rangeMin.y = -linkRangeY;
            linkToProperty.rangeMax.y = linkRangeY;
            linkToProperty._rangeMin.y = -linkRangeY;
            linkToProperty._rangeMax.y = linkRangeY;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entry 2, "body", attaches to "maokou" with DingDian on all axes and no trigger check.
        // UpdateLinkToPropertys keeps it at the tube origin, not at "tc_box_a".
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "body";
        linkToProperty.linkNameSW = "maokou";
        linkToProperty.position = gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0f, 0f, 0f);
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);

        // 移入
        Lab3D.AddTCBoxA(labObj, "tc_box_a");

        // intDates[0] holds the target tilt in degrees. Update acts on 0, -45, -95 and 180, and
        // the tube starts at 0.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;

        // Ten menu entries; only entry 2 starts enabled. When auto control is on, Update
        // recomputes every entry that is not hidden.
        labObj.labMenu = new LabMenu();

        // Menu offset scales with the body width.
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0);

        labObj.labMenu.iCount = 10;

        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];

        labObj.labMenu.strMenu[0] = "倾倒";
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = "直放";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = "正挡";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "移入";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "移出";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[5] = "蒸馏";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[6] = "蒸发";
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[7] = "密封";
        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[8] = "解除密封";
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[9] = "删除";
        labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;

        labObj.settingDialogName = "ShiGuan";

        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Start runs after the scene's Awake calls, so labObjs already holds the gmeFenCengShape
        // record. If none matches, labFenCengShape and fenCengMaterial stay null.
        foreach (LabObject bObj in Lab3D.labObjs)
        {
            if (bObj.gmeObj == gmeFenCengShape)
            {
                labFenCengShape = bObj as LabObjectChem;
                fenCengMaterial = Lab3D.GetChildGameObjectStartsWith(gmeFenCengShape, "mesh_liquid").GetComponent<MeshRenderer>().material;
            }
        }
        psParticleSteam.Stop();

        // Ten rows of pairs. The first column, scaled by initMeshScaleY, climbs from 0.002 to 0.01
        // and then jumps to 0.1991. The second, scaled by initMeshScaleX, rises to 0.0113 and
        // holds. The table is complete before CreatInitMesh runs.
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

        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Maps a height to a volume in ml: 0.001·Y gives 0 and 0.198·Y gives 98·initmlScale. For
        // the 21 size the top value is about 21.17 ml.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

        // Six rows of angle, scaled volume and 0. As the angle falls from 90 to 30, the volume
        // rises from 0 to 98·initmlScale.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 85f;
        labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 80f;
        labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 75f;
        labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 70f;
        labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0;

        // Three rows symmetric about 0: -95.1 with +0.0115·X, 0 with 0, and 95.1 with -0.0115·X.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Its y equals the last HRStep height. Half of that y is the pivot height Update uses when
        // it snaps the tilt angle.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
        // The top HVStep volume times 1e-6 turns ml into cubic metres, for example 21.17 ml
        // becomes 2.117e-5. It is set before LabRongQi.initGasDX is called on the container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // For each of the four particle systems, the emission and shape modules are cached and the
        // system is stopped here.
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

        // Initial pose is restored: rotation is cleared and then turned by eulerAngles0.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake and the result of GetComponent is used directly, so the
        // tube needs a Rigidbody.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Position and velocity are clamped, link points are refreshed and Update runs once, so
        // links and meshes are current before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Colliders on layer "Collider_1_max" are added each time they enter, so one collider can
    /// appear in the list more than once.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Collider_1_max"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    /// <summary>
    /// Only the first matching entry is removed, so a collider added twice needs two exits to leave
    /// the list.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Collider_1_max"))
        {
            for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
            {
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// When "47" is present with an amount above 0, both materials get fixed RGBA colours. When it
    /// is present at 0, the layer copies the liquid's current colour. When it is absent, neither
    /// colour is touched.
    /// </summary>
    void LateUpdate()
    {
        if (labObj.chemContainer.GetYPIndex("47") != -1)
        {
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("47")] > 0)
            {
                liquidMaterial.color = new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f);
                fenCengMaterial.color = new Color(0.6392157f, 0.1254902f, 0.6392157f, 0.49411765f);
            }
            else
            {
                fenCengMaterial.color = liquidMaterial.color;
            }
        }

        // Each particle system is passed with its child's local position. The last argument is 0
        // for both QiPao systems and 1 and 2 for ChenDian A and B.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    void Update()
    {
        // While active, the layer object is held at its local origin with no local rotation every
        // frame.
        if (gmeFenCengShape.activeSelf)
        {
            gmeFenCengShape.transform.localPosition = Vector3.zero;
            gmeFenCengShape.transform.localEulerAngles = Vector3.zero;
        }

        // The tube's "31" volume is passed on as a difference. If vFenCeng is 0 and the tube holds
        // 5, then 5 is added; if the tube later holds 7, then 2 more is added.
        if (labObj.chemContainer.GetYPIndex("31") != -1 && vFenCeng != labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("31")])
        {
            labFenCengShape.chemContainer.AddYP_By_ml("31", labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("31")] - vFenCeng);
            if (labObj.chemContainer.GetYPIndex("47") != -1)
            {
                // This adds the tube's full mol amount of "47", not a difference, each time the
                // sync runs.
                labFenCengShape.chemContainer.AddYP("47", labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("47")]);
            }
            vFenCeng = labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("31")];
        }

        // Sealing is recomputed each frame. Non-stoppers and stoppers with no links of their own
        // are skipped. The first remaining stopper decides: the tube is sealed when that stopper
        // is within 0.001 of the mouth point. The loop stops there either way.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject bObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (!bObj.name.StartsWith("stopper")) continue;
            if (bObj.linkedBys.Count <= 0) continue;
            if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, bObj.gmeObj.transform.position) < 0.001f)
            {
                labObj.chemContainer.isMiFeng = true;
            }
            break;
        }

        // Entry 0 ("default") is turned off for any tilt other than 0 or 180.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Hidden entries stay hidden. Entry 0 is enabled only when the tube is not sealed,
        // isTalmeRel and isDaoZhi are false, nothing links to the tube, and it has at most one
        // link-to, which must be of type "LD".
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "LD") labObj.labMenu.iMenuState[0] = 0;
            }

            // Entries 5 and 6 get state 2 unless the tube has more than one link-to. Entry 5 is
            // also set to 0 at tilt 0, and entry 6 at tilt -45.
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[5] = 2;
                if (labObj.intDates[0] == 0) labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "LD") labObj.labMenu.iMenuState[5] = 0;
            }

            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[6] = 2;
                if (labObj.intDates[0] == -45) labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "LD") labObj.labMenu.iMenuState[6] = 0;
            }

            // Entry 1 is enabled only while isDaoZhi or isTalmeRel is true.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
            }

            // Entry 2 is set to 0 by any link-to other than a single "LD".
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "LD") labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // While isTalmeRel is true, forceDeg is set to 180 and no snapping happens. While
        // isZhenDang is true, snapping is also skipped.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            int deg = labObj.intDates[0];
            // Snapping happens only for the four listed angles, and only when forceDeg is more
            // than 1 degree off. forceDeg is then set to the target, so the snap does not repeat.
            // For example, if intDates[0] changes from 0 to -45 while forceDeg is 0, the
            // difference of 45 triggers one rotation.
            if ((deg == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1)
                || (deg == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1)
                || (deg == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1)
                || (deg == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180f) > 1))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot is half-way up to talmeRelPoint.y on the tube axis, taken in world
                // space before any rotation so all three steps share it. The current z angle is
                // undone, the rest is cleared, and the tube is turned to the target about world z.
                Vector3 rotateCenter = gameObject.transform.TransformPoint(new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f, 0));
                labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, labObj.intDates[0]);
            }
        }

        // At -95, with nothing linked and isTalmeRel false, the liquid is cleared on every frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        // The liquid mesh is re-cut only when the total liquid volume differs from vFenCeng. It is
        // cut from initMesh at this tube's cutPlanePosition with 1, then again at
        // labFenCengShape's cutPlanePosition with -1. When the volumes are equal, the mesh left by
        // DrawAll is not re-cut.
        if (vFenCeng != labObj.chemContainer.all_yeti_tiji)
        {
            mesh.mesh = LabMesh.CreatCutMesh(1, 0, labObj.labRongQi.cutPlanePosition, labObj.labRongQi.initMesh, mesh.mesh);
            mesh.mesh = LabMesh.CreatCutMesh(-1, 0, labFenCengShape.labRongQi.cutPlanePosition, mesh.mesh, mesh.mesh);
        }
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // A sealed tube shows no steam; otherwise DrawZhengQi drives it.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        Rigidbody gmeRigid = labObj.gmeObj.GetComponent<Rigidbody>();
        // While the tube is dragged (layer "CanPickup" with the mouse down), gravity is off, the
        // body is not kinematic and it is put to sleep with zero velocity. Otherwise the flags
        // come back from labObj and only vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("CanPickup") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (gmeRigid != null)
            {
                gmeRigid.useGravity = false;
                gmeRigid.isKinematic = false;
                gmeRigid.Sleep();
                gmeRigid.velocity = new Vector3(0, 0, 0);
            }
        }
        else if (gmeRigid != null)
        {
            gmeRigid.useGravity = labObj.isUseGravity;
            gmeRigid.isKinematic = labObj.isKinematic;
            gmeRigid.WakeUp();
            gmeRigid.velocity = new Vector3(0, gmeRigid.velocity.y, 0);
        }

        // The body casts shadows when Lab3D.isAlwaysShowShadow is set or the tube is on the
        // "CanPickup" layer.
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("CanPickup"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // A shake starts only when nothing links to the tube and it has no link-to, or only one
        // "LD". Otherwise the isZhenDang request is dropped.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "LD")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The pivot sits above the tube by the size number times 0.0075: "21" gives 0.1575
                // and "98" gives 0.735.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = GameObject.Instantiate(Resources.Load("Shake"), shakePosition, Quaternion.identity) as GameObject;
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
            // After lifeTimeZD seconds the saved pose is restored, the pivot is destroyed and
            // isZhenDang is cleared.
            if ((Time.time - startTimeZD) > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                // Each frame the tube is parented to the pivot, the pivot is turned, and the tube
                // is detached again. Detaching keeps the world pose, so the tube stays where the
                // swing put it.
                gameObject.transform.parent = gmeShake.transform;
                // Back-and-forth swing: while boolZD is true the angle rises at speedZD per second
                // until maxRadZD, then falls until minRadZD. An angle above 180 is negated first.
                if (labObj.labRongQi.boolZD)
                {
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
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        // Pouring, shaking or a -45 degree tilt turns off every link-by entry and every link-to
        // entry except "LD". Otherwise all of them are turned back on, except the "default" box
        // link while the tube is tilted.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates[0] == -45)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "LD")
                {
                    linkToProperty.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                linkToProperty.isEnable = true;
            }
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Link points are refreshed so Lab3D.UpdateLinkTos sees this frame's positions.
        // UpdateTransFormForLink then moves the tube and the clamps run. The points are refreshed
        // again because the tube may have moved.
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
    /// Both link-by entries (0 and 1) follow the mouth point "tc_shiguankou".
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
    /// Entry 2 ("body") follows the tube origin, while entries 0, 1 and 3 follow "tc_box_a". The
    /// list needs four entries by the time this runs.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;

    }

    /// <summary>
    /// While the tube is being dragged its links do not move it.
    /// </summary>
    public void UpdateTransFormForLink()
    {

        if (Lab3D.mouseState == MouseState.MouseDown && gameObject.layer == LayerMask.NameToLayer("CanPickup"))
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link other than "LD" makes the body kinematic. A "body" link places the tube
            // origin at the partner's point plus relativePosition.
            if (linkedTo.linkType != "LD")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (linkedTo.linkType == "body")
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else
                {
                    // For other types, the world offset of "tc_box_a" is subtracted so that child,
                    // not the origin, lands on the link point.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
                continue;
            }

            // An "LD" link only copies the partner's z. It applies when the tube is on the
            // "CanPickup" layer or this is its only link-to.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("CanPickup") && labObj.linkedTos.Count != 1) continue;
            LabObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid);
            if (linkedObj != null)
            {
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.gmeObj.transform.position.z);
            }
        }
    }

}
