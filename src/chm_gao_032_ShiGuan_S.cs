/*
 * Sets up a test-tube-shaped chemistry container in the 3D lab and runs it frame by frame. Awake
 * picks a size variant from the object's name prefix and renames the object with a global counter.
 * It then builds a LabObjectChem with movement limits, link sockets and a ten-slot menu, and
 * registers it in Lab3D.labObjs. Start fills the labRongQi shape, volume and pour tables, scaled
 * by the body's scale, sets the container's maximum volume and binds the particle systems. Each
 * Update recomputes sealing, menu states, forced tilt, content loss, drawing, shaking and link
 * enabling, then re-syncs link points and applies the links. Most shared state lives on labObj,
 * notably intDates[0], linkedTos, linkedBys and the labRongQi flags.
 */
using UnityEngine;

public partial class chm_gao_032_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// The body child's scale sets the mesh scale factors in Awake, and Update switches its
    /// renderer's shadow casting each frame.
    /// </summary>
    GameObject gmeBody;
    /// <summary>
    /// Its world position feeds link-to entries 0, 1 and 4, and UpdateTransFormForLink subtracts
    /// its offset for Position and Slide links.
    /// </summary>
    GameObject linkToCenter;//各部件汇合点
    /// <summary>
    /// Its world position feeds both link-by entries and the distance test that marks the container
    /// as sealed in Update.
    /// </summary>
    GameObject linkByCenterShiGuanKou;//导管入口的汇合点
    /// <summary>
    /// This is the child found by the "gmeTarget" prefix; it positions link-to entry 3 and offsets
    /// Follow links so that this point lands on the target.
    /// </summary>
    GameObject hitPoint;
    /// <summary>
    /// This temporary pivot is created from Prefabs/gmeShake when shaking starts and rotated each
    /// frame; it is destroyed when the shake time runs out.
    /// </summary>
    GameObject gmeShake;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// These hold the body's scale as ratios to reference scales and fml as a ratio of 98.125;
    /// Start multiplies every table entry by them.
    /// </summary>
    float initMeshScaleX, initMeshScaleY, initmlScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// These hold up to ten granule meshes, index 0 to 9, which Update hands to DrawAll by
    /// reference together with the liquid, gas and powder meshes.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// This field is public and is never assigned here, so it must be set before Start, which calls
    /// Stop on it.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    /// <summary>
    /// This record is shared with the Lab3D framework: links, limits, menu, chemical contents and
    /// container geometry are all read from and written to it.
    /// </summary>
    LabObjectChem labObj;
    /// <summary>
    /// It stays null if the name matches none of the six prefixes, and the switch in Awake then
    /// logs an error.
    /// </summary>
    string mlType;
    /// <summary>
    /// fml is a per-variant value that drives initmlScale. halfR is how far the allowed area is
    /// pulled in from the desktop edges in X and Z.
    /// </summary>
    float fml, halfR;
    /// <summary>
    /// These store the pose at the start of a shake and are restored when the shake ends.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// This is Time.time at the start of a shake and is compared against labRongQi.lifeTimeZD.
    /// </summary>
    float startTimeZD;
    /// <summary>
    /// This local flag is separate from labRongQi.isZhenDang; it stops a second pivot from being
    /// created while a shake is already running.
    /// </summary>
    bool isShaking;
    /// <summary>
    /// These are localized warning texts loaded in Start and shown by the trigger handlers and by
    /// the shake refusal in Update.
    /// </summary>
    string strHint0, strHint1, strHint2, strHint3, strHint4;


    /// <summary>
    /// Awake must finish before Start, because Start reads labObj, the particle objects and the
    /// scale factors set here.
    /// </summary>
    private void Awake()
    {
        // Children are found by name prefix, so renaming them in the prefab breaks these lookups.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "Body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkByCenterShiGuanKou");
        hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeTarget");

        // Each branch renames the object with the current counter and then increments it. For
        // example, with Lab3D.ObjNameNO at 5, "ShiGuanA..." becomes "ShiGuanA_5" and the counter
        // becomes 6.
        if (gameObject.name.StartsWith("ShiGuanA"))
        {
            mlType = "JiaRe";
            fml = 6.28f;
            gameObject.name = "ShiGuanA_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanB"))
        {
            mlType = "TypeB";
            fml = 10.85f;
            gameObject.name = "ShiGuanB_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanC"))
        {
            mlType = "TypeC";
            fml = 21.2f;
            gameObject.name = "ShiGuanC_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanD"))
        {
            mlType = "TypeD";
            fml = 36.6f;
            gameObject.name = "ShiGuanD_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanE"))
        {
            mlType = "TypeE";
            fml = 50.24f;
            gameObject.name = "ShiGuanE_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanF"))
        {
            mlType = "TypeF";
            fml = 98.125f;
            gameObject.name = "ShiGuanF_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeLiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeGasMesh");
        // With a body localScale.x of 0.048 this gives 2, so every radius entry in Start doubles;
        // a scale of 0.024 leaves them unchanged.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        // TypeF gives exactly 1. JiaRe gives 6.28 / 98.125, about 0.064, which shrinks every
        // volume entry in Start by that factor.
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshFenMo");
        // Ten granule mesh slots are filled by searching prefixes "gmeSolidMeshKeLi0" through
        // "gmeSolidMeshKeLi9".
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshKeLi" + i);
        }

        Lab3D.LinkToProperty linkToProperty;
        Lab3D.LinkByProperty linkByProperty;
        Rigidbody tmpRigidbody = null;

        #region labObj
        this.labObj = new LabObjectChem();
        this.labObj.gmeObj = gameObject;
        this.labObj.name = gameObject.name;
        // The counter was already incremented during renaming, so subtracting 1 gives the same
        // number as the new object name, for example "ShiGuan5" for "ShiGuanA_5".
        this.labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
        this.labObj.parentName = "";
        // This gives the chemical container a back-reference to the record that owns it.
        this.labObj.chemContainer.labObj = this.labObj;

        // Every known variant sets halfR to 0.03. In the default case halfR stays 0, so the
        // position limits fall exactly on the desktop edges.
        switch (mlType)
        {
            case "JiaRe":
                this.labObj.prefabName = "chm_gao_032_ShiGuan_S";
                this.labObj.type = "DaCaiLiao_DongGuiQiGui_ShiGuanKouDaoGuan";
                halfR = 0.03f;
                break;
            case "TypeB":
                this.labObj.prefabName = "ShiGuanPrefabB";
                this.labObj.type = "ShiGuanTypeB";
                halfR = 0.03f;
                break;
            case "TypeC":
                this.labObj.prefabName = "ShiGuanPrefabC";
                this.labObj.type = "ShiGuanTypeC";
                halfR = 0.03f;
                break;
            case "TypeD":
                this.labObj.prefabName = "ShiGuanPrefabD";
                this.labObj.type = "ShiGuanTypeD";
                halfR = 0.03f;
                break;
            case "TypeE":
                this.labObj.prefabName = "ShiGuanPrefabE";
                this.labObj.type = "ShiGuanTypeE";
                halfR = 0.03f;
                break;
            case "TypeF":
                this.labObj.prefabName = "ShiGuanPrefabF";
                this.labObj.type = "ShiGuanTypeF";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("chm_gao_032_ShiGuan_S: unknown mlType");
                break;
        }

        // The scene placement is saved as the initial pose, and Start later rebuilds the transform
        // from these values.
        this.labObj.position0 = transform.position;
        this.labObj.eulerAngles0 = transform.eulerAngles;
        this.labObj.scale0 = transform.localScale;
        this.labObj.isCastShadows = true;
        this.labObj.isRigidbody = true;
        // Update copies these flags onto the Rigidbody every frame, except while the object is
        // being dragged on the RECOVERY layer.
        this.labObj.isUseGravity = false;
        this.labObj.isKinematic = false;

        // If there is no Rigidbody, the mass falls back to 1.
        tmpRigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (tmpRigidbody != null)
            this.labObj.mass = tmpRigidbody.mass;
        else
            this.labObj.mass = 1f;

        // Position is limited to the desktop box, pulled in by halfR in X and Z but not in Y. For
        // example, a desktopMin.x of 0 gives a minimum x of 0.03.
        this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation uses LIMIT_FIXED on X and Y with a zero minimum, while Z uses LIMIT_NONE, which
        // is the axis Update uses for tilting and shaking.
        this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
        this.labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // Linear and angular velocity are limited with zero minimums; Update additionally keeps
        // only the Y component of linear velocity.
        this.labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitMinVelocity = Vector3.zero;
        this.labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitMinAngleVelocity = Vector3.zero;

        // This is link-by entry 0, a socket at the tube mouth that accepts one link inside a box
        // of ±0.02 in X and Z and -0.05 to 0.03 in Y.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "Postion";
        linkByProperty.linkNameSW = "LinkByCenterShiGuanKou";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMax.x = 0.02f; linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.y = 0.03f; linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.z = 0.02f; linkByProperty.rangeMin.z = -0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        // This is link-by entry 1, with the same settings as entry 0; UpdateLinkByPropertys moves
        // both entries to the mouth point.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "Postion";
        linkByProperty.linkNameSW = "LinkByCenterShiGuanKou";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMax.x = 0.02f; linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.y = 0.03f; linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.z = 0.02f; linkByProperty.rangeMin.z = -0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        // This is link-to entry 0, of type "Postion". Its Y range widens with tube size, from
        // ±0.04 for JiaRe to ±0.1 for TypeF. Update disables it whenever intDates[0] is neither 0
        // nor 180.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Postion";
        linkToProperty.linkNameSW = "LinkToCenter";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "JiaRe")
        {
            linkToProperty.rangeMax.y = 0.04f; linkToProperty.rangeMin.y = -0.04f;
            linkToProperty._rangeMax.y = 0.04f; linkToProperty._rangeMin.y = -0.04f;
        }
        else if (mlType == "TypeB")
        {
            linkToProperty.rangeMax.y = 0.048f; linkToProperty.rangeMin.y = -0.048f;
            linkToProperty._rangeMax.y = 0.048f; linkToProperty._rangeMin.y = -0.048f;
        }
        else if (mlType == "TypeC")
        {
            linkToProperty.rangeMax.y = 0.06f; linkToProperty.rangeMin.y = -0.06f;
            linkToProperty._rangeMax.y = 0.06f; linkToProperty._rangeMin.y = -0.06f;
        }
        else if (mlType == "TypeD")
        {
            linkToProperty.rangeMax.y = 0.072f; linkToProperty.rangeMin.y = -0.072f;
            linkToProperty._rangeMax.y = 0.072f; linkToProperty._rangeMin.y = -0.072f;
        }
        else if (mlType == "TypeE")
        {
            linkToProperty.rangeMax.y = 0.08f; linkToProperty.rangeMin.y = -0.08f;
            linkToProperty._rangeMax.y = 0.08f; linkToProperty._rangeMin.y = -0.08f;
        }
        else if (mlType == "TypeF")
        {
            linkToProperty.rangeMax.y = 0.1f; linkToProperty.rangeMin.y = -0.1f;
            linkToProperty._rangeMax.y = 0.1f; linkToProperty._rangeMin.y = -0.1f;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0f;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // This is link-to entry 1, a "Slide" link to LinkToCenter using the same per-variant Y
        // ranges as entry 0.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Slide";
        linkToProperty.linkNameSW = "LinkToCenter";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "JiaRe")
        {
            linkToProperty.rangeMax.y = 0.04f; linkToProperty.rangeMin.y = -0.04f;
            linkToProperty._rangeMax.y = 0.04f; linkToProperty._rangeMin.y = -0.04f;
        }
        else if (mlType == "TypeB")
        {
            linkToProperty.rangeMax.y = 0.048f; linkToProperty.rangeMin.y = -0.048f;
            linkToProperty._rangeMax.y = 0.048f; linkToProperty._rangeMin.y = -0.048f;
        }
        else if (mlType == "TypeC")
        {
            linkToProperty.rangeMax.y = 0.06f; linkToProperty.rangeMin.y = -0.06f;
            linkToProperty._rangeMax.y = 0.06f; linkToProperty._rangeMin.y = -0.06f;
        }
        else if (mlType == "TypeD")
        {
            linkToProperty.rangeMax.y = 0.072f; linkToProperty.rangeMin.y = -0.072f;
            linkToProperty._rangeMax.y = 0.072f; linkToProperty._rangeMin.y = -0.072f;
        }
        else if (mlType == "TypeE")
        {
            linkToProperty.rangeMax.y = 0.08f; linkToProperty.rangeMin.y = -0.08f;
            linkToProperty._rangeMax.y = 0.08f; linkToProperty._rangeMin.y = -0.08f;
        }
        else if (mlType == "TypeF")
        {
            linkToProperty.rangeMax.y = 0.1f; linkToProperty.rangeMin.y = -0.1f;
            linkToProperty._rangeMax.y = 0.1f; linkToProperty._rangeMin.y = -0.1f;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0f;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // This is link-to entry 2, a "Fixed" link to gmeTarget, tracked at the object's own
        // position and not checked by trigger.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Fixed";
        linkToProperty.linkNameSW = "gmeTarget";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);

        // This is link-to entry 3, a "Follow" link to gmeTarget, tracked at hitPoint;
        // UpdateTransFormForLink also copies the target's rotation for it.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Follow";
        linkToProperty.linkNameSW = "gmeTarget";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // UpdateLinkToPropertys writes linkToPropertys[4], so five entries must exist by the first
        // Update, and only four are added directly in this method.
        Lab3D.AddTCBoxA(labObj, "gmeTarget");
        // intDates[0] starts at 0 and Update reads it as the required tilt. 0 or -45 forces that
        // angle, and any value other than 0 or 180 disables link-to entry 0.
        labObj.intDates.Add(0);

        //菜单
        this.labObj.isMenuEnable = true;
        // Slots 0 to 3 start enabled and slots 4 to 9 start hidden. Update re-evaluates only slots
        // that are not hidden, so slots 4 to 9 stay hidden unless changed elsewhere.
        this.labObj.labMenu = new LabMenu();
        // initMeshScaleX is used for both the X and Y offsets, so the menu moves out diagonally as
        // the tube's width grows.
        this.labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
        this.labObj.labMenu.iCount = 10;
        this.labObj.labMenu.strMenu = new string[10];
        this.labObj.labMenu.iMenuState = new int[10];
        this.labObj.labMenu.strMenu[0] = "开 始";
        this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.strMenu[3] = "停";
        this.labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.strMenu[1] = "正 向";
        this.labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.strMenu[2] = "反 向";
        this.labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.strMenu[4] = "重置";
        this.labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        this.labObj.labMenu.strMenu[5] = "整 铛";
        this.labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        this.labObj.labMenu.strMenu[6] = "终 铛";
        this.labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        this.labObj.labMenu.strMenu[7] = "清 倒";
        this.labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        this.labObj.labMenu.strMenu[8] = "一 出";
        this.labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        this.labObj.labMenu.strMenu[9] = "重 做";
        this.labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;

        this.labObj.settingDialogName = "chm_gao_032_SGOD_Setting";
        // Registration comes last, so the framework receives a fully configured record.
        Lab3D.labObjs.Add(labObj);
        #endregion
    }
    /// <summary>
    /// Start loads the hints, builds the container tables, binds the particle systems, restores the
    /// initial pose, and then calls Update once so the first frame is already drawn and linked.
    /// </summary>
    void Start()
    {
        strHint0 = Lab3D.languagesDic["WPXZZCSWZ"];
        strHint1 = Lab3D.languagesDic["GC_SGOD_L"];
        strHint2 = Lab3D.languagesDic["GC_SGOD_S"];
        strHint3 = Lab3D.languagesDic["GC_SGOD_L3"];
        strHint4 = Lab3D.languagesDic["GC_SGOD_S2"];
        psParticleSteam.Stop();

        int i = 0;
        // Each HRStep row is a height and a radius. Over the first nine rows the height rises from
        // 0.002 to 0.01 while the radius grows from 0.0031 to 0.0113. The last row keeps that
        // radius up to 0.1991. Heights are scaled by initMeshScaleY and radii by initMeshScaleX.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[i, 0] = 0.002f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0031f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.003f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0062f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.004f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0075f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.005f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0085f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.006f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.00935f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.007f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.01f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.008f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0106f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.009f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0111f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.01f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0113f * initMeshScaleX;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.1991f * initMeshScaleY; labObj.labRongQi.HRStep[i, 1] = 0.0113f * initMeshScaleX;

        // This call follows the filling of HRStep, which it needs.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Each HVStep row maps a height to a volume. With two rows, volume goes from 0 at height
        // 0.001 to 98 × initmlScale at 0.198; that is 98 for TypeF and about 6.27 for JiaRe.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        i = 0;
        labObj.labRongQi.HVStep[i, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[i, 1] = 0f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[i, 1] = 98f * initmlScale;

        // Each QDStep row is an angle, a volume and a zero. The angle falls as the volume rises:
        // 90 at 0, 85 at 30 and down to 30 at 98, each volume times initmlScale.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        i = 0;
        labObj.labRongQi.QDStep[i, 0] = 90f; labObj.labRongQi.QDStep[i, 1] = 0f; labObj.labRongQi.QDStep[i, 2] = 0f;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 85f; labObj.labRongQi.QDStep[i, 1] = 30f * initmlScale; labObj.labRongQi.QDStep[i, 2] = 0f;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 80f; labObj.labRongQi.QDStep[i, 1] = 60f * initmlScale; labObj.labRongQi.QDStep[i, 2] = 0f;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 75f; labObj.labRongQi.QDStep[i, 1] = 80f * initmlScale; labObj.labRongQi.QDStep[i, 2] = 0f;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 70f; labObj.labRongQi.QDStep[i, 1] = 90f * initmlScale; labObj.labRongQi.QDStep[i, 2] = 0f;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 30f; labObj.labRongQi.QDStep[i, 1] = 98f * initmlScale; labObj.labRongQi.QDStep[i, 2] = 0f;

        // The three QDSolidStep rows are symmetric: -95.1 with +0.0115 × X, 0 with 0, and 95.1
        // with -0.0115 × X.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        i = 0;
        labObj.labRongQi.QDSolidStep[i, 0] = -95.1f; labObj.labRongQi.QDSolidStep[i, 1] = 0.0115f * initMeshScaleX;
        i++;
        labObj.labRongQi.QDSolidStep[i, 0] = 0f; labObj.labRongQi.QDSolidStep[i, 1] = 0f;
        i++;
        labObj.labRongQi.QDSolidStep[i, 0] = 95.1f; labObj.labRongQi.QDSolidStep[i, 1] = -0.0115f * initMeshScaleX;

        // The Y value matches the top height of the last HRStep row, and Update uses half of it as
        // the pivot height for forced tilts and shaking.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        // This axis runs from the bottom height 0.002 to 0.1988 along local Y, with radius 0.009
        // scaled by width.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // The last HVStep volume is scaled by 1e-6; for TypeF, 98 becomes 9.8e-5. OnTriggerEnter
        // multiplies by 1e6 again to get a fill ratio. This is set before initGasDX, which
        // receives the container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);

        // Each particle system's emission and shape modules are cached in labRongQi, and the
        // system is stopped until the drawing code drives it.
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

        // Rotation is reset to identity before Rotate, so the result equals eulerAngles0 and does
        // not build on the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // This block assumes a Rigidbody is present whenever isRigidbody is true, and Awake sets
        // isRigidbody to true.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // The pose is clamped first and the link points are synced afterward, so Update starts
        // from positions that are inside the limits.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }
    /// <summary>
    /// ITEM-layer colliders are recorded for linking. After that, only the inner insertion collider
    /// "LinkBySubInside" matters: fewer than two link-tos shows hint 2, a first link-by "S_GLT_M"
    /// shows hint 1, and otherwise a fill ratio above 2/3 shows hint 3.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("ITEM"))
            labObj.gmeLinkByColliders.Add(other.gameObject);
        if (other.name != "LinkBySubInside") return;
        if (labObj.linkedTos.Count < 2)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint2, 1, 2f);
            return;
        }
        if (labObj.linkedBys.Count > 0 && labObj.linkedBys[0].linkByNameSW == "S_GLT_M")
        {
            WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 2f);
            return;
        }
        // The liquid volume is divided by the capacity in the same units. For TypeF, 70 / 98 ≈
        // 0.71 exceeds 2/3 and triggers the 4-second warning.
        if (labObj.chemContainer.all_yeti_tiji / (labObj.chemContainer.fMaxV * 1e6) > 2f / 3f)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint3, 1, 4f);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // While the insertion collider stays inside, a container holding H2O with no link-bys
        // loses H2O through AddYP at -1 per second of overlap, scaled by deltaTime.
        if (other.name != "LinkBySubInside") return;
        // An index of -1 means there is no H2O entry, so the method returns before using it to
        // index yp_mol.
        if (labObj.chemContainer.GetYPIndex("H2O") == -1) return;
        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2O")] > 0 && labObj.linkedBys.Count < 1)
        {
            labObj.chemContainer.AddYP("H2O", -1 * Time.deltaTime);
            WaringMessage._instance.ShowWarningMesssage(strHint4, 0, 3f);
        }
    }

    /// <summary>
    /// Only the first matching entry is removed, which undoes one Add from OnTriggerEnter.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("ITEM"))
        {
            for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    break;
                }
        }
    }

    /// <summary>
    /// This runs after Update, so the particle corrections use the pose and contents produced this
    /// frame. The last argument is 0 for both bubble systems, 1 for sediment A and 2 for sediment
    /// B.
    /// </summary>
    private void LateUpdate()
    {
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psSolidQiPao, this.labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psLiquidQiPao, this.labObj, gmePSQiPaoTypeB.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeA, this.labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeB, this.labObj, gmePSChenDianTypeB.transform.localPosition, 2);

    }

    void Update()
    {
        // When something is linked by and the tube is inverted (isDaoZhi), the lowest allowed Y is
        // raised by 0.085 above the desktop; otherwise the desktop minimum applies.
        if (labObj.linkedBys.Count > 0 && labObj.labRongQi.isDaoZhi)
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.085f, Lab3D.labScene.desktopMin.z + halfR);
        else
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);

        if (labObj.gmeObj.layer == LayerMask.NameToLayer("RECOVERY"))
            labObj.gmeObj.transform.parent = null;

        // Sealing is recomputed from scratch each frame. The first "LinkByObj" that has its own
        // link-bys seals the tube only if it lies within 0.001 of the mouth, and the loop stops
        // there. Any "S_GLT_M" link-by met before that also seals it.
        labObj.chemContainer.isMiFeng = false;
        for (int a = 0; a < labObj.linkedBys.Count; a++)
        {
            LabObject linkByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[a].linkByGuid);
            if (linkByObj.name.StartsWith("LinkByObj") && linkByObj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkByObj.gmeObj.transform.position) < 0.001f)
                    labObj.chemContainer.isMiFeng = true;
                break;
            }
            if (linkByObj.name.StartsWith("S_GLT_M"))
                labObj.chemContainer.isMiFeng = true;
        }

        // Later loops in this method re-enable all link-tos and then reapply this rule, so entry 0
        // stays off for any tilt other than 0 or 180.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            labObj.linkToPropertys[0].isEnable = false;

        if (labObj.linkedTos.Count > 1)
            labObj.isMenuEnable = false;
        else
            labObj.isMenuEnable = true;

        // The value 0 is used as the disabled state. Each slot starts enabled and is disabled by
        // any one of its conditions; hidden slots are skipped.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Slot 0 is disabled when the tube is sealed, isTalmeRel, inverted, linked by
            // anything, linked to more than one object, or linked to a single non-Stick object.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Stick")
                    labObj.labMenu.iMenuState[0] = 0;
            }

            // Slot 3 is disabled when the tube is inverted or linked to anything other than a
            // single Stick.
            if (labObj.labMenu.iMenuState[3] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isDaoZhi)
                {
                    if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
                        labObj.labMenu.iMenuState[2] = 0;
                    labObj.labMenu.iMenuState[3] = 0;
                }
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[3] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Stick")
                    labObj.labMenu.iMenuState[3] = 0;
            }

            // Slot 1 is enabled only when the tube is inverted or isTalmeRel is set.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }

            // Slot 2 is disabled when the tube is sealed or linked to anything other than a single
            // Stick.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                    labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Stick")
                    labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // The tilt is forced only when not shaking. The pivot is computed in world space before
        // any rotation. The current Z rotation is undone around that pivot, the rotation is reset,
        // and the tube is rotated by the target angle, so it turns about its mid-height.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            if (labObj.labRongQi.isDaoZhi)
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = 180f;
                Vector3 rotateCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f - 0.0006f, 0);
                Vector3 rotatePoint = gameObject.transform.TransformPoint(rotateCenter);
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, labObj.labRongQi.forceDeg);
            }
            else if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0) > 1f)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                Vector3 rotateCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f, 0);
                Vector3 rotatePoint = gameObject.transform.TransformPoint(rotateCenter);
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, (float)labObj.intDates[0]);
            }
        }

        // While inverted, every substance whose wutai starts with "Liquid" is emptied. Substances
        // starting with WuTai1 to WuTai4 are also emptied unless the tube is sealed or
        // isDaoZhiAndInWater. Every per-substance array is zeroed for those indices.
        if (labObj.labRongQi.isDaoZhi)
        {
            for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
            {
                string wutai = labObj.chemContainer.yp[i].wutai;
                bool isLost = wutai.StartsWith("Liquid");
                if (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater
                    && (wutai.StartsWith("WuTai1") || wutai.StartsWith("WuTai2") || wutai.StartsWith("WuTai3") || wutai.StartsWith("WuTai4")))
                    isLost = true;
                if (isLost)
                {
                    labObj.chemContainer.yp_zhiliang[i] = 0;
                    labObj.chemContainer.yp_tiji[i] = 0;
                    labObj.chemContainer.yp_mol[i] = 0;
                    labObj.chemContainer.yp_zhiliang_bl[i] = "";
                    labObj.chemContainer.yp_mol_bl[i] = "";
                    labObj.chemContainer.iType[i] = 0;
                    labObj.chemContainer.chendian_mol[i] = 0;
                    labObj.chemContainer.chendian_mol_add[i] = 0;
                    labObj.chemContainer.chendian_mol_reduce[i] = 0;
                }
            }
            foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
            {
                if (item.linkType != "Stick")
                    item.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
            {
                item.isEnable = true;
            }
        }

        // When forceDeg is exactly -95, isTalmeRel is off and nothing is linked by, the liquid is
        // cleared on every such frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
            labObj.chemContainer.ClearLiquid();

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);

        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // Steam is suppressed while sealed; otherwise DrawZhengQi drives it.
        if (labObj.chemContainer.isMiFeng)
            psParticleSteam.Stop();
        else
            labObj.labRongQi.DrawZhengQi(psParticleSteam);

        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // While the object is dragged on the RECOVERY layer, gravity is off and the body sleeps
        // with zero velocity. Otherwise labObj's flags are applied and only the Y velocity is
        // kept, so the tube cannot drift sideways.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (gameObject.layer == LayerMask.NameToLayer("RECOVERY") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (rigidbody != null)
            {
                rigidbody.useGravity = false;
                rigidbody.isKinematic = false;
                rigidbody.Sleep();
                rigidbody.velocity = new Vector3(0, 0, 0);
            }
        }
        else if (rigidbody != null)
        {
            rigidbody.useGravity = labObj.isUseGravity;
            rigidbody.isKinematic = labObj.isKinematic;
            rigidbody.WakeUp();
            rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
        }

        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("RECOVERY"))
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        else
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        // Shaking starts only when nothing is linked by and the tube is either unlinked or linked
        // to a single Stick. Otherwise the request is cancelled, with hint 0 shown if the first
        // link-by is "S_GLT_M".
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "Stick")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The shake pivot sits at the tube's mid-height, the same point used for tilting.
                Vector3 shakeCenter = gameObject.transform.position + new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                // The tube is parented to a new pivot placed half the tube height above its
                // position, measured in world Y.
                gmeShake = Instantiate(Resources.Load("Prefabs/gmeShake"), shakeCenter, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
                if (labObj.linkedBys.Count > 0 && labObj.linkedBys[0].linkByNameSW == "S_GLT_M")
                    WaringMessage._instance.ShowWarningMesssage(strHint0, 0, 3f);
            }
        }

        //摇匀控制
        if (isShaking)
        {
            // Once lifeTimeZD seconds have passed, the saved pose is restored, the pivot is
            // destroyed and isZhenDang is cleared, which lets the link loops below re-enable
            // links.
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
                // The angle swings back and forth between minRadZD and maxRadZD at speedZD per
                // second, so at speed 100 and deltaTime 0.02 it moves 2 per frame. An angle above
                // 180 is negated first.
                this.gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    if (labObj.labRongQi.currentRadZD > 180f)
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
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
                // The pivot is rotated, the tube's local rotation is zeroed so it matches the
                // pivot, and the tube is then unparented, keeping that world pose until it is
                // reparented next frame.
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }
        //摇匀控制

        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            // During isTalmeRel or shaking, both link-by entries and every non-Stick link-to are
            // disabled. Otherwise link-bys are re-enabled, and link-tos are re-enabled only when
            // the tube is not inverted.
            foreach (Lab3D.LinkByProperty lbt in labObj.linkByPropertys)
            {
                lbt.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
            {
                if (item.linkType != "Stick")
                    item.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty lbt in labObj.linkByPropertys)
            {
                lbt.isEnable = true;
            }
            if (!labObj.labRongQi.isDaoZhi)
            {
                foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
                {
                    item.isEnable = true;
                }
                if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
                    labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Link points are synced before the framework resolves links. Transforms are then applied
        // and clamped, which moves the child points, so they are synced again for the next reader.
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
    /// Both link-by entries track the tube mouth.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;

    }

    /// <summary>
    /// Entries 0, 1 and 4 track LinkToCenter, entry 2 tracks the tube's own position and entry 3
    /// tracks hitPoint; the indices must match the order used in Awake.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = hitPoint.transform.position;
        labObj.linkToPropertys[4].position = linkToCenter.transform.position;
    }

    /// <summary>
    /// Links are skipped while the object is being dragged on the RECOVERY layer. Stick links only
    /// copy the target's Z. Every other link makes the body kinematic and places it so the matching
    /// local point lands on the target.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("RECOVERY") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            if (lt.linkType == "Stick")
            {
                // A Stick is applied only on the RECOVERY layer or when it is the single link-to.
                if (this.labObj.gmeObj.layer != LayerMask.NameToLayer("RECOVERY") && labObj.linkedTos.Count != 1)
                    continue;
                LabObject linkToObj = Lab3D.FindLabObjectByGuid(lt.guid);
                if (linkToObj == null)
                    continue;
                GameObject linkToGme = linkToObj.gmeObj;
                this.labObj.gmeObj.transform.position = new Vector3(
                    this.labObj.gmeObj.transform.position.x,
                    this.labObj.gmeObj.transform.position.y,
                    linkToGme.transform.position.z);
                continue;
            }

            this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
            if (lt.linkType == "Fixed")
            {
                this.labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
            }
            else if (lt.linkType == "Follow")
            {
                // The world offset of hitPoint is subtracted so that hitPoint lands on the target.
                // The target's rotation is copied only when its Z angle differs by more than 1
                // degree.
                this.labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition - gameObject.transform.TransformVector(hitPoint.transform.localPosition);
                Vector3 tempAngles = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj.transform.eulerAngles;
                if (Mathf.Abs(tempAngles.z - this.transform.eulerAngles.z) > 1f)
                {
                    this.labObj.gmeObj.transform.eulerAngles = tempAngles;
                }
            }
            else
            {
                // The LinkToCenter offset is subtracted. For example, with a local offset of (0,
                // 0.1, 0) and no rotation or scale, the tube's origin sits 0.1 below the target
                // point.
                this.labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
            }
        }

    }

}
