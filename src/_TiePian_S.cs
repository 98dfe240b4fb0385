/*
 * Sets up and drives one container object in a 3D chemistry lab scene. Awake builds a
 * LabObjectChem with its name, menu, movement limits, physics flags and link points, and registers
 * it with the shared Lab3D list; Start fills the labRongQi shape, volume and tilt tables and hands
 * it the bubble and sediment particle systems. Each frame, Update redraws the contents, recomputes
 * mass including objects linked onto it, switches the Rigidbody between held and free, and runs
 * the link and position-correction steps in a fixed order. LateUpdate then passes each particle
 * system to LabRongQi.PSXiuZheng. labObj is the state every method shares, so Awake has to run
 * before the other members.
 */
using DG.Tweening;
using static Lab3D;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class _TiePian_S : MonoBehaviour
{
    private GameObject gmeObjMain;

    private GameObject gmeBody;

    private GameObject gmeJiaChi;

    /// <summary>
    /// Set to 0.8 in Awake. Every length in the Start tables and the menu offset is multiplied by
    /// it, so 0.0355 becomes 0.0284.
    /// </summary>
    private float initMeshScale;

    private GameObject gmeTalmeRelPoint;

    private GameObject gmeLiquidMesh;

    private GameObject gmeGasMesh;

    private GameObject gmeSolidMesh;

    private GameObject gmeSolidMeshFenMo;

    private GameObject[] gmeSolidMeshKeLi;

    private GameObject gmePSQiPaoTypeA;

    private GameObject gmePSQiPaoTypeB;

    /// <summary>
    /// Public, so it can be assigned on the component in the editor. Update passes it to
    /// DrawZhengQi on frames where chemContainer.isMiFeng is false.
    /// </summary>
    public ParticleSystem psParticleSteam;

    private GameObject gmePSChenDianTypeA;

    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;

    /// <summary>
    /// Holds a number as text. Start parses it and scales every volume entry by mlType/75, so the
    /// value "75" set in Awake gives a factor of exactly 1.
    /// </summary>
    private string mlType;

    private float halfR;

    private void Awake()
    {
        gmeObjMain = base.gameObject;
        // The counter is read and then incremented, so showName below uses ObjNameNO - 1 to get
        // the same number. If ObjNameNO is 5, the object becomes "ChemObj.5", the counter moves to
        // 6 and the display suffix is 5.
        gmeObjMain.name = "ChemObj." + Lab3D.ObjNameNO++;
        mlType = "75";
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");
        initMeshScale = 0.8f;
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");
        gmeSolidMeshKeLi = new GameObject[20];
        // Looks up indices 0 to 9 from children named SolidMeshKeLi_0 to SolidMeshKeLi_9. The
        // array is passed by ref to DrawAll every frame.
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi_" + i);
        }
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeB");
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.prefabName = "TiePian_S";
        labObj.showName = "铁撇子(20mm)" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.settingDialogName = "SettingDialogTiePian_S";
        // Gives the container a back-reference to the lab object that owns it.
        labObj.chemContainer.labObj = labObj;
        // Captures the transform as placed in the scene. Start writes these values back onto the
        // transform before physics starts.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isMenuEnable = false;
        labObj.labMenu = new LabMenu();
        // With initMeshScale at 0.8, the menu sits at (24, 24, 0).
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
        labObj.labMenu.strMenu = new string[6]
        {
            "防护罩",
            "解剖化学反应",
            "上移一格",
            "下移一格",
            "左移一格",
            "右移一格"
        };
        labObj.labMenu.iCount = 6;
        // Entries 0 and 1 start at 0 and entries 2 to 5 at 2. When the menu is enabled and
        // auto-controlled, Update forces entries 0 and 1 back to 0 each frame unless they are
        // Hide.
        labObj.labMenu.iMenuState = new int[6];
        labObj.labMenu.iMenuState[0] = 0;
        labObj.labMenu.iMenuState[1] = 0;
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.iMenuState[5] = 2;
        // X and Y rotation are LIMIT_FIXED and Z rotation is LIMIT_NONE. All three position axes
        // are LIMIT_INTERVAL, bounded by the two vectors below.
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        // The interval is the desktop box shrunk by 0.04 on X and Z. Y runs from the desktop
        // minimum up to 3 above the desktop maximum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.isKinematic = false;
        labObj.isUseGravity = true;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isSeparateXZ = true;
        // The starting mass comes from the Rigidbody. Update rebuilds it every frame.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        // Defines where other objects may attach to this one: a box 1 wide in X and Z and 0.01
        // high, accepting up to 30 links of type "Body".
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "Body";
        linkByProperty.linkNameSW = "Body";
        linkByProperty.rangeMin = new Vector3(-0.5f, 0f, -0.5f);
        linkByProperty.rangeMax = new Vector3(0.5f, 0.01f, 0.5f);
        linkByProperty.maxLinkCount = 30;
        labObj.linkByPropertys.Add(linkByProperty);
        // Four LinkToProperty entries follow, and UpdateLinkToPropertys overwrites all their
        // positions with this object's world position. The first sets only yRevType and
        // rangeMin.y. The other three set all axes to DingDian and differ only in rangeMin.x:
        // -0.001, -0.001, then 0.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Body";
        linkToProperty.linkNameSW = "Body";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Body";
        linkToProperty.linkNameSW = "Body";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(-0.001f, 0.0001f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Body";
        linkToProperty.linkNameSW = "Body";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(-0.001f, 0.0001f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Body";
        linkToProperty.linkNameSW = "Body";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0f, 0.0001f, 0f);
        labObj.linkToPropertys.Add(linkToProperty);
        Lab3D.AddTCBoxA(labObj, "Body");
        // Registration comes last, after the description is complete.
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        // HRStep has HRCount rows of two columns. Column 0 grows from 0.00332 to 0.0355 before
        // scaling, and column 1 is 0.05 in every row, which is 0.04 after the 0.8 scale.
        labObj.labRongQi.HRCount = 8;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.00332f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.00575f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.01205f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.01579f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.02325f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.02839f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0332f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.0355f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.05f * initMeshScale;
        // Called once all eight HRStep rows are filled, and before the volume and tilt tables are
        // built.
        labObj.labRongQi.CreatInitMesh(true, true, true);
        // HVStep pairs a scaled length in column 0 with column 1 values of 0, 4, 25, 50 and 75
        // times mlType/75. With mlType "75", the last row pairs 0.02832 with 75.
        labObj.labRongQi.HVCount = 5;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.005f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 4f * float.Parse(mlType) / 75f;
        labObj.labRongQi.HVStep[2, 0] = 0.0118f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 25f * float.Parse(mlType) / 75f;
        labObj.labRongQi.HVStep[3, 0] = 0.0235f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 50f * float.Parse(mlType) / 75f;
        labObj.labRongQi.HVStep[4, 0] = 0.0354f * initMeshScale;
        labObj.labRongQi.HVStep[4, 1] = 75f * float.Parse(mlType) / 75f;
        // In QDStep, column 0 runs from 33 down to 5 while column 1 rises through 0, 5, 30, 80,
        // 150 and 250 (times mlType/75). The loop below sets column 2 to zero.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 33f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 25f;
        labObj.labRongQi.QDStep[1, 1] = 5f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[2, 0] = 20f;
        labObj.labRongQi.QDStep[2, 1] = 30f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[3, 0] = 15f;
        labObj.labRongQi.QDStep[3, 1] = 80f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[4, 0] = 10f;
        labObj.labRongQi.QDStep[4, 1] = 150f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[5, 0] = 5f;
        labObj.labRongQi.QDStep[5, 1] = 250f * float.Parse(mlType) / 75f;
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            labObj.labRongQi.QDStep[i, 2] = 0f;
        }
        // Symmetric around 0: after scaling, -33 maps to 0.024, 0 maps to 0 and 33 maps to -0.024.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -33f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.03f * initMeshScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 33f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.03f * initMeshScale;
        // fMaxV is the last HVStep column-1 entry times 1E-06, which is 75 × 1E-06 = 7.5E-05 with
        // mlType "75". It is set before the container is given to initGasDX.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
        LabRongQi.initGasDX(labObj.chemContainer);
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
        // Unity's emission and shape modules are structs that refer back to their particle system,
        // so storing them lets labRongQi adjust emission and shape later. Each system is stopped
        // so no particles are emitted at startup.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.psLiquidQiPao.Stop();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.psChenDianTypeA.Stop();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        // Rotation is reset to identity before Rotate(eulerAngles0), so the result equals the
        // captured angles instead of adding to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // These flags are applied only when isRigidbody is set, which Awake makes true.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps position and velocity to the limits and refreshes the link points before the
        // first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly draws the contents and settles the physics state during Start,
        // before the engine's first Update.
        Update();
    }

    private void Update()
    {
        // isMiFeng is cleared at the top of every frame. The steam check below skips DrawZhengQi
        // only if one of the draw or deal calls in between sets it again.
        labObj.chemContainer.isMiFeng = false;
        labObj.chemContainer.isDissolving = true;
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = 0;
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = 0;
            }
        }
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);
        // Mass is rebuilt each frame: the Rigidbody mass (0 if there is none), plus all_zhi_liang
        // × 0.001, minus all_fuli, plus linked objects. For example, a 0.05 body with
        // all_zhi_liang 20 and all_fuli 0 gives 0.07 before linked objects are added.
        labObj.mass = 0f;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        // Adds the mass of each object linked onto this one. An object on the Default layer while
        // the mouse is down is skipped, so an object being dragged does not count.
        using (List<Lab3D.LinkedBy>.Enumerator linkedByEnumerator = labObj.linkedBys.GetEnumerator())
        {
            while (linkedByEnumerator.MoveNext())
            {
                LabObject linkedByObj = Lab3D.FindLabObjectByGuid(linkedByEnumerator.Current.linkByGuid);
                if (Lab3D.mouseState != MouseState.MouseDown || linkedByObj.gmeObj.layer != LayerMask.NameToLayer("Default"))
                {
                    labObj.mass += linkedByObj.mass;
                }
            }
        }
        // While this object is on the Default layer with the mouse down, or labRongQi.isTalmeRel
        // is set, the Rigidbody is held still: gravity off, put to sleep and velocity zeroed.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // Otherwise the configured flags return and only vertical velocity is kept, so (0.3,
            // -1, 0.2) becomes (0, -1, 0).
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }
        // Shadows are on when isAlwaysShowShadow is set or the object is on the Default layer, and
        // off otherwise.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("Default"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }
        // Link points are refreshed, links are resolved, this transform follows its links, and
        // then position and velocity are clamped. The link points are refreshed a second time so
        // they match the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    private void LateUpdate()
    {
        // Each child's localPosition is passed in. The last argument is 0 for both bubble systems
        // and 1 and 2 for the two sediment systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    /// <summary>
    /// Has no body, so the link box set in Awake never changes, even though this is called around
    /// each link step.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        // Gives every LinkToProperty the object's current world position, replacing the zero
        // vectors set in Awake.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Skipped entirely while this object is on the Default layer with the mouse down, which
        // leaves a dragged object free of its links.
        if (gmeObjMain.layer != LayerMask.NameToLayer("Default") || Lab3D.mouseState != MouseState.MouseDown)
        {
            foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
            {
                // For a link type other than "Body", the Rigidbody becomes kinematic and the
                // object is placed at the link point plus the stored relative offset.
                if (linkedTo.linkType != "Body")
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    // For a "Body" link, only Z is copied from the target, so X and Y stay under
                    // this object's own physics. This happens only when the object is on the
                    // Default layer or has exactly one link, and the target is found.
                    GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
                }
            }
        }
    }
}
