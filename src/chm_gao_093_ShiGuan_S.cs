/*
 * Sets up and runs one container object in a Unity lab scene. Awake picks its capacity from the
 * GameObject's name prefix and registers a LabObjectChem with movement limits, link slots and a
 * ten-entry menu. Start fills that object's labRongQi tables (profile, volume, pour and solid
 * steps), scaled from the body's size. Each frame Update forwards the FenCengYP volume to the
 * object in gmeFenCengShape, decides sealing, sets menu states, forces the angle stored in
 * intDates[0], redraws contents and particles, runs a timed shake, and re-syncs link slot
 * positions around Lab3D's link and clamp calls. The trigger callbacks keep the list of nearby
 * "obj"-layer colliders, and LateUpdate corrects the four particle systems.
 */
using System;
using UnityEngine;

public partial class chm_gao_093_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Child objects found by name prefix in Awake; gmeShake exists only while a shake is running
    /// and is destroyed when it ends.
    /// </summary>
    GameObject gmeBody, linkToCenter, linkByCenterShiGuanKou, gmeShake, gmeLiquidMesh;

    //LabObject物体的初始比例
    float initMeshScaleX;
    /// <summary>
    /// Divided by 0.02146 in Awake; scales every vertical value in the Start tables.
    /// </summary>
    float initMeshScaleY;
    /// <summary>
    /// Capacity ratio fml / 98.125, so the largest type gives 1 and the "50" type gives 50.24 /
    /// 98.125 ≈ 0.512; it scales the ml columns of the volume and pour tables.
    /// </summary>
    float initmlScale;

    /// <summary>
    /// Passed by ref to DrawAll each frame together with the solid meshes below.
    /// </summary>
    GameObject gmeGasMesh;
    //0318 固体
    GameObject gmeSolidMesh;
    /// <summary>
    /// Powder mesh and ten granule meshes (children "Fen_R0" to "Fen_R9"), passed to DrawAll every
    /// frame.
    /// </summary>
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;
    /// <summary>
    /// Particle objects whose ParticleSystem components Start hands to labRongQi; LateUpdate reads
    /// their local positions.
    /// </summary>
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned in the inspector; Start stops it, and Update either stops it (sealed) or lets
    /// DrawZhengQi drive it.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    LabObjectChem labObj;
    /// <summary>
    /// One of the six strings set in Awake; "50" is the only one made only of digits, which matters
    /// for the shake lift; null if no name prefix matched.
    /// </summary>
    string mlType;
    /// <summary>
    /// Transform saved when a shake begins and written back when it ends.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Capacity chosen by the name prefix; it feeds initmlScale and is the fallback shake lift.
    /// </summary>
    float fml;
    /// <summary>
    /// Inset applied to the x and z desktop limits so the object stays that far inside the desk
    /// edges.
    /// </summary>
    float halfR;
    /// <summary>
    /// Time.time when the current shake began, compared against lifeTimeZD.
    /// </summary>
    float startTimeZD;
    bool isShaking;

    /// <summary>
    /// Assigned in the inspector; Start finds the registered LabObjectChem that owns this
    /// GameObject.
    /// </summary>
    public GameObject gmeFenCengShape;
    LabObjectChem labFenCengShape;
    /// <summary>
    /// Last FenCengYP volume already forwarded to labFenCengShape, so only the change is added each
    /// time.
    /// </summary>
    float vFenCeng;

    /// <summary>
    /// Filter on the original liquid mesh; its mesh is the source for the cut copy.
    /// </summary>
    MeshFilter mesh;
    Material liquidMaterial;
    Material fenCengMaterial;
    bool isShaked;
    /// <summary>
    /// Copy of the liquid mesh made in Awake; mesh_Copy is its own mesh instance and receives the
    /// cut result.
    /// </summary>
    GameObject gameCopy;
    Mesh mesh_Copy;

    //===========unity==================
    void Awake()
    {
        // Every child lookup matches by name prefix, so renaming children in the prefab breaks
        // these references.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "gao_093_ShiGuan_Body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psSolidQiPao");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psLiquidQiPao");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psParticleSolid");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psParticleLower");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter试管口");

        //limit
        if (gameObject.name.StartsWith("NamePrefix_1"))
        {
            // Each prefix fixes mlType and capacity fml, then renames the object to ObjName_n plus
            // Lab3D.ObjNameNO and increments the counter, so the next object gets the next number.
            mlType = "MlType_1";
            fml = 6.28f;
            gameObject.name = "ObjName_1" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("NamePrefix_2"))
        {
            mlType = "MlType_2";
            fml = 10.85f;
            gameObject.name = "ObjName_2" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("NamePrefix_3"))
        {
            mlType = "MlType_3";
            fml = 21.2f;
            gameObject.name = "ObjName_3" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("NamePrefix_4"))
        {
            mlType = "MlType_4";
            fml = 36.6f;
            gameObject.name = "ObjName_4" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("NamePrefix_5"))
        {
            mlType = "50";
            fml = 50.24f;
            gameObject.name = "ObjName_5" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("NamePrefix_6"))
        {
            mlType = "MlType_6";
            fml = 98.125f;
            gameObject.name = "ObjName_6" + Lab3D.ObjNameNO++;
        }

        // The liquid child "ZuoBiao"; its MeshFilter and material are cached before it is copied
        // and moved.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "ZuoBiao");
        mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
        liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SteamMesh");
        // The copy is made before the original is moved, so it sits at the object's own position
        // as a child.
        gameCopy = Instantiate(gmeLiquidMesh, transform.position, Quaternion.identity, transform);
        mesh_Copy = gameCopy.GetComponent<MeshFilter>().mesh;
        // Moves the original 100 units along world x, leaving the copy as the mesh seen at the
        // container.
        gmeLiquidMesh.transform.position += new Vector3(100, 0, 0);

        //initMlScale
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        // initMeshScaleX above and this factor compare the body's scale with 0.024 and 0.02146; a
        // body at exactly those scales gives 1, and one 0.048 wide gives X = 2, doubling every
        // radius in the Start tables.
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "Fen_Mo");
        // Always ten slots; a missing "Fen_R" child is left as whatever the lookup returns.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "Fen_R" + i);
        }

        //labObj
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        // ObjNameNO was already incremented, so subtracting 1 gives the same number appended to
        // the name.
        labObj.showName = "烧杯①" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
        // All six known types use the same halfR of 0.03; an unknown type only logs an error,
        // leaving prefabName and type unset and halfR at 0.
        switch (mlType)
        {
            case "MlType_1":
                labObj.prefabName = "PrefabName_1";
                labObj.type = "TypeName_1";
                halfR = 0.03f;
                break;
            case "MlType_2":
                labObj.prefabName = "PrefabName_2";
                labObj.type = "TypeName_2";
                halfR = 0.03f;
                break;
            case "MlType_3":
                labObj.prefabName = "PrefabName_3";
                labObj.type = "TypeName_3";
                halfR = 0.03f;
                break;
            case "MlType_4":
                labObj.prefabName = "PrefabName_4";
                labObj.type = "TypeName_4";
                halfR = 0.03f;
                break;
            case "50":
                labObj.prefabName = "chm_gao_093_ShiGuan_S";
                labObj.type = "烧杯";
                halfR = 0.03f;
                break;
            case "MlType_6":
                labObj.prefabName = "PrefabName_6";
                labObj.type = "TypeName_6";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("Unknown mlType");
                break;
        }
        // Snapshot of the spawn transform, written back onto the object in Start.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Mass is copied from the Rigidbody if there is one, otherwise 1.
        Rigidbody rigidBody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidBody != null)
            labObj.mass = rigidBody.mass;
        else
            labObj.mass = 1f;
        // Position is kept inside the desktop box; x and z are narrowed by halfR on each side,
        // e.g. desktopMin.x = -0.5 becomes -0.47, while y uses the full desktop span.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // X and Y rotation are fixed with a zero minimum and Z is free, matching the tilts Update
        // applies about Vector3.forward.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // Linear and angular velocity use the fixed limit type with zero minimums.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        //linkBy
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        // First link-by slot, with no linkType set, at the mouth point; the box spans ±0.02 in x
        // and z and -0.05 to 0.03 in y around it.
        linkByProperty.linkNameSW = "linkByCenter试管口";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Second link-by slot, identical to the first except for its linkType;
        // UpdateLinkByPropertys keeps both at the mouth position.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "LinkByType_2";
        linkByProperty.linkNameSW = "linkByCenter试管口";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        //linkTo
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        // First link-to slot, at linkToCenter, slides in y (HuaDong) over a range set by the
        // capacity type.
        linkToProperty.linkType = "LinkToType_1";
        linkToProperty.linkNameSW = "linkToCenter";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        // The y half-range grows with capacity, from ±0.04 for MlType_1 to ±0.1 for MlType_6; both
        // rangeMin/Max and _rangeMin/_rangeMax get the same values, and an unmatched mlType leaves
        // them at defaults.
        if (mlType == "MlType_1")
        {
            linkToProperty.rangeMin.y = -0.04f;
            linkToProperty.rangeMax.y = 0.04f;
            linkToProperty._rangeMin.y = -0.04f;
            linkToProperty._rangeMax.y = 0.04f;
        }
        else if (mlType == "MlType_2")
        {
            linkToProperty.rangeMin.y = -0.048f;
            linkToProperty.rangeMax.y = 0.048f;
            linkToProperty._rangeMin.y = -0.048f;
            linkToProperty._rangeMax.y = 0.048f;
        }
        else if (mlType == "MlType_3")
        {
            linkToProperty.rangeMin.y = -0.06f;
            linkToProperty.rangeMax.y = 0.06f;
            linkToProperty._rangeMin.y = -0.06f;
            linkToProperty._rangeMax.y = 0.06f;
        }
        else if (mlType == "MlType_4")
        {
            linkToProperty.rangeMin.y = -0.072f;
            linkToProperty.rangeMax.y = 0.072f;
            linkToProperty._rangeMin.y = -0.072f;
            linkToProperty._rangeMax.y = 0.072f;
        }
        else if (mlType == "50")
        {
            linkToProperty.rangeMin.y = -0.08f;
            linkToProperty.rangeMax.y = 0.08f;
            linkToProperty._rangeMin.y = -0.08f;
            linkToProperty._rangeMax.y = 0.08f;
        }
        else if (mlType == "MlType_6")
        {
            linkToProperty.rangeMin.y = -0.1f;
            linkToProperty.rangeMax.y = 0.1f;
            linkToProperty._rangeMin.y = -0.1f;
            linkToProperty._rangeMax.y = 0.1f;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // Second link-to slot, a copy of the first with LinkToType_2.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LinkToType_2";
        linkToProperty.linkNameSW = "linkToCenter";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "MlType_1")
        {
            linkToProperty.rangeMin.y = -0.04f;
            linkToProperty.rangeMax.y = 0.04f;
            linkToProperty._rangeMin.y = -0.04f;
            linkToProperty._rangeMax.y = 0.04f;
        }
        else if (mlType == "MlType_2")
        {
            linkToProperty.rangeMin.y = -0.048f;
            linkToProperty.rangeMax.y = 0.048f;
            linkToProperty._rangeMin.y = -0.048f;
            linkToProperty._rangeMax.y = 0.048f;
        }
        else if (mlType == "MlType_3")
        {
            linkToProperty.rangeMin.y = -0.06f;
            linkToProperty.rangeMax.y = 0.06f;
            linkToProperty._rangeMin.y = -0.06f;
            linkToProperty._rangeMax.y = 0.06f;
        }
        else if (mlType == "MlType_4")
        {
            linkToProperty.rangeMin.y = -0.072f;
            linkToProperty.rangeMax.y = 0.072f;
            linkToProperty._rangeMin.y = -0.072f;
            linkToProperty._rangeMax.y = 0.072f;
        }
        else if (mlType == "50")
        {
            linkToProperty.rangeMin.y = -0.08f;
            linkToProperty.rangeMax.y = 0.08f;
            linkToProperty._rangeMin.y = -0.08f;
            linkToProperty._rangeMax.y = 0.08f;
        }
        else if (mlType == "MlType_6")
        {
            linkToProperty.rangeMin.y = -0.1f;
            linkToProperty.rangeMax.y = 0.1f;
            linkToProperty._rangeMin.y = -0.1f;
            linkToProperty._rangeMax.y = 0.1f;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        // Third slot, "试管口挂钩", sits at the object's own origin, is DingDian on all axes with a
        // zero range, and is not checked by collider trigger; UpdateTransFormForLink snaps to it
        // without subtracting the linkToCenter offset.
        linkToProperty.linkType = "试管口挂钩";
        linkToProperty.linkNameSW = "LinkToName_3";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "linkToCenter");
        // intDates[0] holds the target z angle in degrees; Update reacts to 0, -45, -95 and 180,
        // and 0 here starts the object upright.
        labObj.intDates.Add(0);

        //menu
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // Menu offset grows with the body width: 30 * initMeshScaleX on both x and y.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        // Ten entries; only index 2 (搅拌) starts enabled, all others start Hide, and Update never
        // un-hides an entry.
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];
        labObj.labMenu.strMenu[0] = "调整试管松紧";
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = "拖动玻璃棒";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = "搅拌";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "加热";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "冰冻";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[5] = "清洗";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[6] = "过滤";
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[7] = "测量";
        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[8] = "删除物体";
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[9] = "信息";
        labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;
        labObj.settingDialogName = "SettingDialog_cylindricalBeaker";

        // Registering here lets other objects' Start methods find this one when they scan
        // Lab3D.labObjs.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Reaction speed starts at 0; in this class only Update raises it to 1, and nothing here
        // lowers it again.
        labObj.chemContainer.fanYingSpeed = 0;
        // Precondition: the object in gmeFenCengShape must already be registered, otherwise
        // labFenCengShape stays null and Update fails when it uses it.
        foreach (LabObject t in Lab3D.labObjs)
        {
            if (t.gmeObj == gmeFenCengShape)
            {
                labFenCengShape = t as LabObjectChem;
                fenCengMaterial = Lab3D.GetChildGameObjectStartsWith(gmeFenCengShape, "ZuoBiao").GetComponent<MeshRenderer>().material;
            }
        }
        psParticleSteam.Stop();

        // Ten profile rows; column 0 is scaled by initMeshScaleY and column 1 by initMeshScaleX.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3; //精度
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

        // Column 0 rises from 0.002 to 0.1991 and column 1 widens from 0.0031 to 0.0113, holding
        // 0.0113 for the last two rows; at scale 1 the top row is (0.1991, 0.0113).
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

        // Called only after all ten HRStep rows are filled, since it receives the finished table.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two rows linking height to volume: 0.001 * Y gives 0 ml and 0.198 * Y gives 98 *
        // initmlScale ml, about 50.2 for the "50" type.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];//y, ml,psSpeed
        // Angles fall from 90 to 30 while the ml column rises from 0 to 98 * initmlScale; the
        // third column is 0 in every row.
        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 85;
        labObj.labRongQi.QDStep[1, 1] = 30 * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 80;
        labObj.labRongQi.QDStep[2, 1] = 60 * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 75;
        labObj.labRongQi.QDStep[3, 1] = 80 * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 70;
        labObj.labRongQi.QDStep[4, 1] = 90 * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 30;
        labObj.labRongQi.QDStep[5, 1] = 98 * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0;

        // Three rows at -95.1, 0 and 95.1 degrees with x offsets +0.0115 * X, 0 and -0.0115 * X.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY); //倾倒点坐标
        // Bottom level and maximum height used by the pour code, both scaled by the body height.
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);//左下角
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);//右上角
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
        // Capacity comes from the last HVStep row times 0.000001; for the "50" type, 98 * 0.512 ≈
        // 50.2 gives about 5.02e-5.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        // Receives the container after fMaxV has been set.
        LabRongQi.initGasDX(labObj.chemContainer);

        // Local start positions of the bubble and precipitate particles, just above the bottom.
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        //psSolidQiPao
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        // Each of the four systems has its emission and shape modules cached on labRongQi and is
        // then stopped, so nothing emits when the object loads.
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        //psLiquidQiPao
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        //chenDianL
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();

        //chenDianR
        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Reapplies the transform snapshot from Awake: rotation is reset to identity and then
        // rotated by the saved Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // With the Awake values this turns gravity off and leaves the body non-kinematic.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps to the Awake limits, places the link slots and runs one Update so the object is
        // drawn correctly before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Only colliders on layer "obj" are tracked as link-by candidates; the same object entering
    /// twice is added twice.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("obj"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }
    /// <summary>
    /// Removes only the first matching entry, so each exit undoes one earlier enter.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("obj"))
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

    void LateUpdate()
    {
        // Runs after Update so the corrections apply to particle systems already positioned by
        // DrawQiPao and DrawChenDian this frame; the last argument is 0, 0, 1 and 2 for the four
        // systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    void Update()
    {
        // Shaking or a container temperature above 35 raises the reaction speed to 1.
        if (labObj.labRongQi.isZhenDang || labObj.chemContainer.wendu > 35)
        {
            labObj.chemContainer.fanYingSpeed = 1;
        }

        #region 分层
        // While active, the FenCeng object is pinned to the local origin with no local rotation
        // every frame.
        if (gmeFenCengShape.activeSelf)
        {
            gmeFenCengShape.transform.localPosition = Vector3.zero;
            gmeFenCengShape.transform.localEulerAngles = Vector3.zero;
        }
        // Forwards only the change, e.g. vFenCeng 0 and volume 5 adds 5 ml; if it then drops to 3,
        // -2 is added and vFenCeng becomes 3. GetYPIndex returns -1 when the substance is absent.
        if (labObj.chemContainer.GetYPIndex("FenCengYP") != -1
            && vFenCeng != labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("FenCengYP")])
        {
            labFenCengShape.chemContainer.AddYP_By_ml("FenCengYP", labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("FenCengYP")] - vFenCeng);
            vFenCeng = labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("FenCengYP")];
        }
        #endregion

        #region 密封
        // Sealing is recomputed from scratch every frame.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject linkByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            // Only the first linked-by object whose name starts with "LinkByObjPrefix" and that
            // has links of its own is checked; it seals the container only if it is within 0.001
            // of the mouth point, and the loop stops there either way.
            if (linkByObj.name.StartsWith("LinkByObjPrefix") && linkByObj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkByObj.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
        }
        #endregion

        // Any stored tilt other than 0 or 180 disables the first link-to slot; the later pass
        // over all link-to properties keeps it off while tilted.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        #region 菜单
        // Runs only with automatic menu control; hidden entries stay hidden and the others are
        // recomputed each frame.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                // Entry 0 is enabled unless sealed, TalmeRel or DaoZhi is set, anything is linked
                // by, more than one link-to exists, or the single link-to is not "有孔物体".
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[0] = 0;
                if ((labObj.linkedTos.Count == 1) && (labObj.linkedTos[0].linkType != "有孔物体")) labObj.labMenu.iMenuState[0] = 0;
            }
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                // Entries 5 and 6 use state 2 unless intDates[0] is 0 (entry 5) or -45 (entry 6),
                // or more than one link-to exists.
                labObj.labMenu.iMenuState[5] = 2;
                if (labObj.intDates[0] == 0) labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[5] = 0;
                if ((labObj.linkedTos.Count == 2) && (labObj.linkedTos[0].linkType != "有孔物体")) labObj.labMenu.iMenuState[5] = 0;
            }
            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[6] = 2;
                if (labObj.intDates[0] == -45) labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[6] = 0;
                if ((labObj.linkedTos.Count == 2) && (labObj.linkedTos[0].linkType != "有孔物体")) labObj.labMenu.iMenuState[6] = 0;
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                // Entry 1 stays enabled only while DaoZhi or TalmeRel is set.
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
            }
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                // Entry 2 follows the same link-to rule as entry 0: no link-to, or one "有孔物体"
                // link.
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[2] = 0;
                if ((labObj.linkedTos.Count == 1) && (labObj.linkedTos[0].linkType != "有孔物体")) labObj.labMenu.iMenuState[2] = 0;
            }
        }
        #endregion

        #region 倾斜角度
        // TalmeRel overrides the stored angle: forceDeg is set to 180 with isForceDeg off; no
        // angle is forced while shaking.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // Only the four angles 0, -45, -95 and 180 are applied, each when forceDeg is more
            // than 1 degree away; e.g. intDates[0] = -45 with forceDeg 0 gives |0 - (-45)| = 45 >
            // 1 and triggers a turn.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - (-45f)) > 1f)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - (-95f)) > 1f)
                || (labObj.intDates[0] == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // Pivot on the local axis at half the pour point's height, about 0.0996 at scale
                // 1, turned into world space before any rotation.
                Vector3 rotateCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                Vector3 rotatePoint = this.gameObject.transform.TransformPoint(rotateCenter);
                // Undoes the current z turn about the pivot, which moves the position so the pivot
                // stays put; eulerAngles.z of 315 (a -45 tilt) is undone by rotating -315. The
                // rotation is then reset to identity and the target angle is applied about the
                // same pivot.
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, labObj.intDates[0]);
            }
        }
        #endregion

        #region 绘制液体
        // At the forced -95 angle, with no TalmeRel and nothing linked by, the liquid is cleared
        // every frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        // The cut copy is rebuilt from the drawn liquid mesh and the FenCeng object's cut plane
        // whenever vFenCeng differs from the total liquid volume.
        if (vFenCeng != labObj.chemContainer.all_yeti_tiji)
        {
            LabMesh.CreatCutMesh(-1, 0f, labFenCengShape.labRongQi.cutPlanePosition, mesh.mesh, mesh_Copy);
        }
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // A sealed container shows no steam; otherwise DrawZhengQi controls the steam system.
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
        #endregion

        Rigidbody rigidBody = labObj.gmeObj.GetComponent<Rigidbody>();
        // While being dragged (layer "joint" with the mouse down) the body is held still: gravity
        // off, asleep, velocity zero.
        if ((gameObject.layer == LayerMask.NameToLayer("joint")) && (Lab3D.mouseState == MouseState.MouseDown))
        {
            if (rigidBody != null)
            {
                rigidBody.useGravity = false;
                rigidBody.isKinematic = false;
                rigidBody.Sleep();
                rigidBody.velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (rigidBody != null)
            {
                // Otherwise the labObj physics flags are restored each frame and only vertical
                // velocity is kept, so the object cannot drift sideways.
                rigidBody.useGravity = labObj.isUseGravity;
                rigidBody.isKinematic = labObj.isKinematic;
                rigidBody.WakeUp();
                rigidBody.velocity = new Vector3(0, rigidBody.velocity.y, 0);
            }
        }

        // The body casts shadows only when shadows are forced on globally or while it is being
        // dragged.
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("joint"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        #region 轻摇
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            // A shake can start only when nothing is linked by and there is either no link-to or a
            // single "有孔物体" link; otherwise the request is dropped by clearing isZhenDang.
            if ((labObj.linkedBys.Count == 0)
                && ((labObj.linkedTos.Count == 0) || ((labObj.linkedTos.Count == 1) && (labObj.linkedTos[0].linkType == "有孔物体"))))
            {
                backupPosition = this.gameObject.transform.position;
                backupeulerAngles = this.gameObject.transform.eulerAngles;
                // The lift above the current position is read from the first two characters of
                // mlType, parsed as a number; this only parses for the "50" type (giving 50 *
                // 0.0075 = 0.375), and any mlType whose first two characters are not digits
                // uses its capacity fml instead.
                float liftMl;
                if (!float.TryParse(mlType.Substring(0, 2), out liftMl)) liftMl = fml;
                Vector3 shakePosition = this.gameObject.transform.position + new Vector3(0, liftMl * 0.0075f, 0);
                // The temporary "ShakeParent" is created above the object and used as the pivot of
                // the swing.
                gmeShake = Instantiate(Resources.Load("ShakeParent"), shakePosition, Quaternion.identity) as GameObject;
                this.gameObject.transform.parent = gmeShake.transform;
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
            // After lifeTimeZD seconds the saved transform is restored, the parent destroyed and
            // the flag cleared.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                this.gameObject.transform.position = backupPosition;
                this.gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                // Each frame the object is reparented, the parent's z angle is set, the child's
                // local angles are zeroed so it takes the parent's tilt, and it is detached again,
                // which keeps the swung world pose without staying parented.
                this.gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // The angle moves at speedZD per second between minRadZD and maxRadZD, with
                    // boolZD giving the direction; e.g. speedZD 60 at 0.02 s per frame moves 1.2
                    // degrees, and values past 180 are negated.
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
                this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                this.gameObject.transform.parent = null;
            }
        }
        #endregion

        // TalmeRel, shaking or a -45 tilt disables every link-by slot and every link-to slot
        // except "有孔物体" ones.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates[0] == -45)
        {
            foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
                linkBy.isEnable = false;
            foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
            {
                if (linkTo.linkType != "有孔物体")
                    linkTo.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
                linkBy.isEnable = true;
            foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
                linkTo.isEnable = true;
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
                labObj.linkToPropertys[0].isEnable = false;
        }
        // Slots are positioned before Lab3D.UpdateLinkTos, the object follows its links and is
        // clamped, and then the slots are positioned again so they match the final transform.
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
    /// 更新 LinkByProperty 参数：与合体部件连接的 跳转键位 键位坐标更新
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }
        // Both link-by slots track the world position of the mouth point.
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        // Slots 0, 1 and 3 follow linkToCenter; slot 2, "试管口挂钩", follows the object's origin, as
        // it was placed in Awake.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = this.gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }

    public void UpdateTransFormForLink()
    {
        // A dragged object is not snapped to its links.
        if ((gameObject.layer == LayerMask.NameToLayer("joint")) && (Lab3D.mouseState == MouseState.MouseDown)) return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "有孔物体")
            {
                // Following a non-"有孔物体" link makes the body kinematic; this overrides the flag
                // restored earlier in the same Update, until the next frame restores it again.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (linkedTo.linkType == "试管口挂钩")
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else
                {
                    // Subtracts linkToCenter's local offset in world terms so that linkToCenter
                    // lands on the target; e.g. an offset of (0, -0.1, 0) with no rotation and
                    // scale 1 places the origin 0.1 above it.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition -
                        this.gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
                continue;
            }

            // A "有孔物体" link is followed only while dragged or when it is the only link-to, and it
            // is skipped if its guid no longer resolves.
            if ((labObj.gmeObj.layer != LayerMask.NameToLayer("joint")) && (labObj.linkedTos.Count != 1)) continue;
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

            GameObject gmeLink = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            // Only z is copied from the linked object; x and y stay as they are.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLink.transform.position.z);
        }
    }
}
