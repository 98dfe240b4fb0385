/*
 * Runs one reagent bottle or test bench object in a 3D chemistry lab. Awake picks a variant from
 * the object's starting name, registers a LabObjectChem model in Lab3D.labObjs, and Start builds
 * that model's vessel profile. Each frame, Update takes in liquid from a container it sits below
 * the surface of. It also turns mouse transitions into timed dispensing while the dropper head is
 * on the TC_MuDaoShui layer, redraws meshes, recomputes mass and re-applies link and position
 * limits. OnDianDi raycasts down from the last selected object and either launches a droplet
 * prefab at the target's liquid surface or shows a timed hint. Dispensing state (_InDianDi,
 * startTime, fDianDiTime) and hint state (time_TiShi, GmeTmpYiqi) are shared between Update, the
 * pointer handlers and OnDianDi.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class _ShiJiPingDiGuan_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject linkToCenter;

    /// <summary>
    /// Renderer of the Mesh_JiaoTou child; Update turns its shadow casting on only while shadows
    /// are forced or the object is on the TC_MuDaoShui layer.
    /// </summary>
    private SkinnedMeshRenderer meshRenderJiaoTou;

    /// <summary>
    /// Set in Awake from the object's name prefix. It chooses the prefab name in Awake and which
    /// HRStep profile Start builds; it stays null for an unknown prefix.
    /// </summary>
    private string mlType;
    private GameObject gmeLiquidMesh;

    /// <summary>
    /// Multiplies every profile dimension in Start and the menu offset in Awake; it is reset to 1
    /// in Awake before any of those uses.
    /// </summary>
    private float initMeshScale = 1f;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake from children named Mesh_KeLi_0 to Mesh_KeLi_9, then passed by
    /// ref to DrawAll each frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    private LabObjectChem labObj;
    /// <summary>
    /// Set when Update moves liquid into this container. The next pass that is not dispensing reads
    /// it to start the dropper clip from its end, then clears it.
    /// </summary>
    public bool isXiQu = false;
    public bool isDianDi = false;
    /// <summary>
    /// Dropper animator; a speed of 0 is treated throughout as idle, and Awake freezes it that way.
    /// </summary>
    private Animator JiaoTouClip;
    /// <summary>
    /// Parent captured in Awake and resolved to labShiJiPing in Start; Update exempts that
    /// container from the sealed and shaking checks.
    /// </summary>
    private GameObject parentGameObject = null;
    private LabObjectChem labShiJiPing;
    float fWater;
    /// <summary>
    /// True from OnPointDown until OnPointUp. Update fires OnDianDi at most once per fDianDiStep
    /// (0.5 s) while it is set, starting 0.5 s after startTime.
    /// </summary>
    bool _InDianDi = false;
    float fDianDiTime;
    float fDianDiStep = 0.5f;
    float startTime;
    /// <summary>
    /// Root object hit by the last OnDianDi raycast; Update clears a visible hint once the dropper
    /// points at a different object.
    /// </summary>
    GameObject GmeTmpYiqi;
    GameObject Tishi;
    GameObject Canvas;
    GameObject jiaoTou;
    /// <summary>
    /// Seconds left on the current hint; set to shiJian (4) whenever a hint is shown and counted
    /// down to 0 in Update. A value above 0 is what the clearing checks test for.
    /// </summary>
    float time_TiShi;
    int shiJian = 4;
    /// <summary>
    /// Previous frame's Lab3D.mouseState, compared against 1 and 0 in Update so the pointer
    /// handlers fire only on a change of state.
    /// </summary>
    int lastMouseState;
    /// <summary>
    /// Hint texts, filled from Lab3D.languagesDic in Start and shown by OnDianDi depending on what
    /// the drop ray hit.
    /// </summary>
    string hint1="";
    string hint2 = "";
    string hint3 = "";
    string hint4 = "";
    string hint5 = "";
    private void Awake()
    {
        gmeObjMain = gameObject;
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinktoCenter");
        jiaoTou = Lab3D.GetChildGameObjectByName(gmeObjMain, "Mesh_ShiTiao_HorLying");
        meshRenderJiaoTou = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Mesh_ShiTiao_HorLying").transform.Find("Mesh_JiaoTou").GetComponent<SkinnedMeshRenderer>();
        JiaoTouClip = GetComponentInChildren<Animator>();
        JiaoTouClip.speed = 0;
        // The name prefix picks the variant. The object is then renamed to a prefix plus the
        // incremented Lab3D.ObjNameNO, so each instance gets a distinct name; this must happen
        // before labObj.name is copied below. Any other prefix only logs an error.
        if (gmeObjMain.name.StartsWith("ShiYanTai"))
        {
            mlType = Chem0MLType.I_ShiYanTai;
            gmeObjMain.name = "ChemObj" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("ChemObj1"))
        {
            mlType = "I_ShiYanTai2";
            gmeObjMain.name = "ChemObj" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("ChemObj2"))
        {
            mlType = Chem0MLType.I_ShiJiPing;
            gmeObjMain.name = "ChemObj" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("ChemObj3"))
        {
            mlType = "I_ShiJiPing2";
            gmeObjMain.name = "ChemObjB" + Lab3D.ObjNameNO++;
        }
        else
        {
            Debug.LogError("试剂瓶物理构造不存在");
        }

        initMeshScale = 1f;
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Mesh_FenMo");
        // Slots whose child is absent hold whatever GetChildGameObjectStartsWith returns for a
        // miss.
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Mesh_KeLi_" + i);
        }

        Lab3D.LinkToProperty linkToCenterProperty;
        // The container keeps a back-reference to its model so chemistry code can reach the lab
        // object.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        if (mlType == Chem0MLType.I_ShiJiPing)
        {
            labObj.prefabName = Prefab0XIDaTJ.P05_ShiJiPing;
        }
        else if (mlType == "I_ShiJiPing2")
        {
            labObj.prefabName = "ShiJiPing2";
        }
        else if (mlType == Chem0MLType.I_ShiYanTai)
        {
            labObj.prefabName = "ShiYanTai";
        }
        else if (mlType == "I_ShiYanTai2")
        {
            labObj.prefabName = "ShiYanTai2";
        }
        else
        {
            Debug.LogError("试剂瓶物理构造不存在");
        }

        // The type is the same for all four variants; only prefabName tells them apart.
        labObj.type = Chem0Prefab.C02_ShiJiPing;
        // Initial pose, reapplied in Start after every Awake has run.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        // isRigidbody is false, so Start skips its Rigidbody block. Update still adjusts a
        // Rigidbody if the object has one.
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0.01f; //kg

        // Position is clamped to the desktop box, inset 0.005 on x and z and not at all on y. For
        // example, a desktopMin.x of -0.5 gives a lower x limit of -0.495.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0, Lab3D.labScene.desktopMax.z - 0.005f);

        // All three rotation axes are fixed, with the minimum set to zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // A strong PosPos link at the local origin that other objects can attach to. The
        // _rangeMin.y/_rangeMax.y window of -0.105 to -0.025 is 0.08 wide and centred on the
        // rangeMin.y of -0.065.
        linkToCenterProperty = new Lab3D.LinkToProperty();
        linkToCenterProperty.linkType = Chem0LinkType.PosPos;
        linkToCenterProperty.linkNameSW = Chem0Prefab.C02_ShiJiPing;
        linkToCenterProperty.isStrong = true;
        linkToCenterProperty.position = new Vector3(0, 0, 0);
        linkToCenterProperty.xRevType = Lab3D.RevType.DingDian;
        linkToCenterProperty.yRevType = Lab3D.RevType.DingDian;
        linkToCenterProperty.zRevType = Lab3D.RevType.DingDian;
        linkToCenterProperty.rangeMin.x = 0f;
        linkToCenterProperty.rangeMin.y = -0.065f;
        linkToCenterProperty._rangeMin.y = -0.105f;
        linkToCenterProperty._rangeMax.y = -0.025f;
        linkToCenterProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToCenterProperty);

        Lab3D.AddTCBoxA(labObj, Chem0Prefab.C02_ShiJiPing);

        //菜单脚本
        labObj.isMenuEnable = true;
        // Three menu entries: LoadLiquid and LoadGas start hidden, and SendReload starts with
        // state 0. The counts, the string array and the state array must stay the same length.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.strMenu[0] = Chem0LabMenu.LoadLiquid;
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = Chem0LabMenu.LoadGas;
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = Chem0LabMenu.SendReload;
        labObj.labMenu.iMenuState[2] = 0;
        //菜单脚本结束

        labObj.settingDialogName = Prefab0UI.UIP03_SetChem;
        // Registration makes this object visible to every instance's LateUpdate scan and to the
        // Lab3D lookups used by Update and OnDianDi.
        Lab3D.labObjs.Add(labObj);
        // Only the parent object is stored here. Its lab model is looked up in Start, when Awake
        // has already run for objects loaded with the scene.
        if (transform.parent != null)
        {
            parentGameObject = transform.parent.gameObject;
        }
    }

    void Start()
    {
        if (parentGameObject != null)
        {
            // The as cast leaves labShiJiPing null when the parent is not a LabObjectChem.
            labShiJiPing = Lab3D.FindLabObjectByGameObject(parentGameObject) as LabObjectChem;
        }

        // An existing Tishi under the canvas is reused; otherwise Update instantiates one on its
        // first pass.
        Canvas = GameObject.Find("Canvas_PanelAll_UI");
        if (Canvas.transform.Find("Tishi") != null)
        {
            Tishi = Canvas.transform.Find("Tishi").gameObject;
        }

        hint1 = Lab3D.languagesDic["k72C2"];
        hint2 = Lab3D.languagesDic["k72C2b"]; ;
        hint3 = Lab3D.languagesDic["k72C2c"]; ;
        hint4 = Lab3D.languagesDic["k72C2d"]; ;
        hint5 = Lab3D.languagesDic["k72C2e"]; ;

        // Both bottle variants get a nine-row HRStep table and the bench variants get a four-row
        // one. The first column rises from 0.00023 to 0.07356 in both.
        if (mlType == Chem0MLType.I_ShiJiPing || mlType == "I_ShiJiPing2")
        {
            labObj.labRongQi.HRCount = 9;
            labObj.labRongQi.degStep = 6;
            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

            labObj.labRongQi.HRStep[0, 0] = 0.00023f * initMeshScale;
            labObj.labRongQi.HRStep[0, 1] = 0.0009f * initMeshScale;

            labObj.labRongQi.HRStep[1, 0] = 0.03453f * initMeshScale;
            labObj.labRongQi.HRStep[1, 1] = 0.0009f * initMeshScale;

            labObj.labRongQi.HRStep[2, 0] = 0.04f * initMeshScale;
            labObj.labRongQi.HRStep[2, 1] = 0.0026f * initMeshScale;

            labObj.labRongQi.HRStep[3, 0] = 0.0439f * initMeshScale;
            labObj.labRongQi.HRStep[3, 1] = 0.0042f * initMeshScale;

            labObj.labRongQi.HRStep[4, 0] = 0.0455f * initMeshScale;
            labObj.labRongQi.HRStep[4, 1] = 0.0051f * initMeshScale;

            labObj.labRongQi.HRStep[5, 0] = 0.0468f * initMeshScale;
            labObj.labRongQi.HRStep[5, 1] = 0.0057f * initMeshScale;

            labObj.labRongQi.HRStep[6, 0] = 0.0679f * initMeshScale;
            labObj.labRongQi.HRStep[6, 1] = 0.0066f * initMeshScale;

            labObj.labRongQi.HRStep[7, 0] = 0.069f * initMeshScale;
            labObj.labRongQi.HRStep[7, 1] = 0.0062f * initMeshScale;

            labObj.labRongQi.HRStep[8, 0] = 0.07356f * initMeshScale;
            labObj.labRongQi.HRStep[8, 1] = 0.0035f * initMeshScale;

            // CreatInitMesh runs after HRStep is filled and before HVStep is built, so the initial
            // mesh uses the HRStep table just set.
            labObj.labRongQi.CreatInitMesh(true, true, true);

            // Four HVStep rows. The second column of the last row (3) becomes the capacity below.
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

            labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0f;

            labObj.labRongQi.HVStep[1, 0] = 0.0351f * initMeshScale;
            labObj.labRongQi.HVStep[1, 1] = 0.3f;

            labObj.labRongQi.HVStep[2, 0] = 0.046f * initMeshScale;
            labObj.labRongQi.HVStep[2, 1] = 1;

            labObj.labRongQi.HVStep[3, 0] = 0.07f * initMeshScale;
            labObj.labRongQi.HVStep[3, 1] = 3;
        }
        else
        {
            labObj.labRongQi.HRCount = 4;
            labObj.labRongQi.degStep = 6;
            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

            labObj.labRongQi.HRStep[0, 0] = 0.00023f * initMeshScale;
            labObj.labRongQi.HRStep[0, 1] = 0.0009f * initMeshScale;

            labObj.labRongQi.HRStep[1, 0] = 0.01f * initMeshScale;
            labObj.labRongQi.HRStep[1, 1] = 0.0009f * initMeshScale;

            labObj.labRongQi.HRStep[2, 0] = 0.02f * initMeshScale;
            labObj.labRongQi.HRStep[2, 1] = 0.0026f * initMeshScale;

            labObj.labRongQi.HRStep[3, 0] = 0.07356f * initMeshScale;
            labObj.labRongQi.HRStep[3, 1] = 0.0026f * initMeshScale;

            labObj.labRongQi.CreatInitMesh(true, true, true);

            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

            labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0f;

            labObj.labRongQi.HVStep[1, 0] = 0.0351f * initMeshScale;
            labObj.labRongQi.HVStep[1, 1] = 0.3f;

            labObj.labRongQi.HVStep[2, 0] = 0.046f * initMeshScale;
            labObj.labRongQi.HVStep[2, 1] = 1;

            labObj.labRongQi.HVStep[3, 0] = 0.07f * initMeshScale;
            labObj.labRongQi.HVStep[3, 1] = 3;
        }

        // Capacity is 3 × 1e-6 = 3e-6 for every variant, since both branches build the same
        // HVStep. Update multiplies it back by 1e6 to compare it with liquidV.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f; ;

        // Rotation is reset to identity before Rotate, so the recorded Euler angles apply
        // absolutely rather than adding to the current rotation.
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

        // Publishes link positions and runs one Update pass immediately, so meshes and constraints
        // are in place before the first regular frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }
    public void UpdateLinkByPropertys()
    {
        
    }
    /// <summary>
    /// Moves every outgoing link property to the object's current world position. Update calls it
    /// again after constraint resolution so linked objects see the final position.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    void LateUpdate()
    {
        // Snapping happens only on layer 8 while the mouse is idle.
        if (gameObject.layer != 8)
        {
            return;
        }
        if (Lab3D.mouseState != MouseState.None)
        {
            return;
        }
        // Candidates are 买DuiXiang objects that are not shaking, D06_ChuanGanQi objects and
        // ShiTiaoPu objects. The first one within 0.015 on x takes this object's x and ends the
        // scan. For example, own x 0.210 and candidate x 0.200 give a difference of 0.010, so x
        // becomes 0.200.
        for (int labObjIDex = 0; labObjIDex < Lab3D.labObjs.Count; labObjIDex++)
        {
            LabObjectChem labObjectChem = Lab3D.labObjs[labObjIDex] as LabObjectChem;
            if (labObjectChem == null)
            {
                continue;
            }
            bool isDuiQi = (labObjectChem.name.StartsWith("买DuiXiang") && labObjectChem.labRongQi.isZhenDang == false)
                || labObjectChem.name.StartsWith(Chem0XIDaTJ.D06_ChuanGanQi)
                || labObjectChem.name.StartsWith("ShiTiaoPu");
            if (!isDuiQi)
            {
                continue;
            }
            if (!(Mathf.Abs(transform.position.x - Lab3D.labObjs[labObjIDex].gmeObj.transform.position.x) < 0.015f))
            {
                continue;
            }
            transform.position =
                new Vector3(Lab3D.labObjs[labObjIDex].gmeObj.transform.position.x, transform.position.y, transform.position.z);
            return;
        }
    }
    void Update()
    {
        // Intake runs while the mouse is idle and the liquid volume is more than 0.05 below
        // capacity (3). The loop index is not used: the same lookup repeats once per entry in
        // linkedTos, so nothing is drawn while there are no links.
        if (labObj.chemContainer.fMaxV * 1e6f - labObj.labRongQi.liquidV > 0.05f && Lab3D.mouseState == MouseState.None)
        {
            for (int i = 0; i < labObj.linkedTos.Count; i++)
            {
                LabObjectChem labObjChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, transform.position, out fWater);
                if (labObjChem == null)
                {
                    continue;
                }
                // The parent container is exempt from the sealed and shaking checks that other
                // sources must pass.
                if (labObjChem != labShiJiPing)
                {
                    if (labObjChem.chemContainer.isMiFeng)
                    {
                        continue;
                    }
                    if (labObjChem.labRongQi.isZhenDang)
                    {
                        continue;
                    }
                }
                // Requested volume is capacity minus a 0.0103 margin minus current liquid, floored
                // at 0. For example, 3 − 0.0103 − 1.0 = 1.9897.
                float dWaterV = labObj.chemContainer.fMaxV * 1e6f - 0.0103f - labObj.chemContainer.all_yeti_tiji;
                if (dWaterV < 0)
                {
                    dWaterV = 0;
                }
                // Liquid moves only while this object's origin is below the source's cut plane in
                // world y. Both containers are then flagged for a full redraw.
                if (labObj.gmeObj.transform.position.y < labObjChem.gmeObj.transform.TransformPoint(labObjChem.labRongQi.cutPlanePosition).y)
                {
                    isXiQu = true;
                    LabRongQi.SendYaoPin("YeTi", labObjChem.chemContainer, labObj.chemContainer, dWaterV);
                    labObj.labRongQi.isReDrawAll = true;
                    labObjChem.labRongQi.isReDrawAll = true;
                }
            }
        }

        // Edge detection: a change to MouseDown starts dispensing, and a change to None stops it.
        // Both checks read lastMouseState before it is overwritten further down.
        if (jiaoTou.layer == LayerMask.NameToLayer("TC_MuDaoShui"))
        {
            if (lastMouseState != 1 && Lab3D.mouseState == MouseState.MouseDown)
            {
                OnPointDown();
            }
            else if (lastMouseState != 0 && Lab3D.mouseState == MouseState.None)
            {
                OnPointUp();
            }
        }

        if (_InDianDi)
        {
            // The first drop waits 0.5 s after the press. fDianDiTime is not reset on press, so
            // that first drop fires as soon as the delay passes if the previous drop was older
            // than 0.5 s; later drops follow at 0.5 s intervals.
            if (Time.time - startTime > 0.5f)
            {
                if (Time.time - fDianDiTime > fDianDiStep)
                {
                    OnDianDi();
                    fDianDiTime = Time.time;
                }
            }
            // The squeeze clip is started only once per press, detected by the idle speed 0. It
            // starts at normalized time 0.02 with Blend 1.
            if (JiaoTouClip.speed == 0)
            {
                JiaoTouClip.speed = 1f;
                JiaoTouClip.Play("Animation_JiaoTou_Hit2", 0, 0.02f);
                JiaoTouClip.SetFloat("Blend", 1f);
            }
        }

        // Counts the hint timer down and clamps it at exactly 0, because other checks test for
        // time_TiShi > 0.
        if (time_TiShi > 0)
        {
            time_TiShi -= Time.deltaTime;
            if (time_TiShi <= 0)
            {
                time_TiShi = 0;
            }
        }

        if (Tishi == null)
        {
            // Creates the hint panel from Resources, parents it to the canvas, zeroes its local z,
            // resets its scale and shows it empty.
            Tishi = Instantiate(Resources.Load("Prefabs/Tishi"), new Vector3(0, 38.9f, 0), Quaternion.identity) as GameObject;
            Tishi.name = "Tishi";
            Tishi.transform.parent = Canvas.transform;
            Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 38.9f, 0);
            Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0);
            Tishi.transform.localScale = new Vector3(1, 1, 1);
            Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
        }
        lastMouseState = Lab3D.mouseState;

        // While the dropper is active, this casts the same downward ray as OnDianDi and clears a
        // visible hint in two cases. The first is when the ray hits a different object than the
        // last drop target. The second is when the dropper sits inside a container that is not the
        // hit object, that container's TC_Dao child is active, and the dropper holds more than
        // 0.01 liquid.
        if (jiaoTou.layer == LayerMask.NameToLayer("TC_MuDaoShui"))
        {
            Vector3 worldPosition = labObj.gmeObj.transform.position;
            Ray ray = new Ray(worldPosition, Vector3.down);
            int layerMask = 1 << LayerMask.NameToLayer("TC_Dao");
            int layerMask2 = 1 << LayerMask.NameToLayer("TC_ShuiHu");
            layerMask |= layerMask2;
            RaycastHit ret;
            if (Physics.Raycast(ray, out ret, 0.5f, layerMask))
            {
                GameObject gmeT = Lab3D.GetRootGameObjectFormChild(ret.transform.gameObject, 1);
                LabObjectChem labObjChem2 = Lab3D.FindLabObjectByGameObject(gmeT) as LabObjectChem;

                if (labObjChem2 != null)
                {
                    float fWaterXiQu = 0;
                    LabObjectChem labObj2XiYinQiDi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, worldPosition, out fWaterXiQu);

                    if (GmeTmpYiqi != null && gmeT != GmeTmpYiqi && Tishi != null && time_TiShi > 0)
                    {
                        Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
                        time_TiShi = 0;
                    }

                    if (labObj2XiYinQiDi != null)
                    {
                        GameObject gmeDao = Lab3D.GetChildGameObjectByName(labObj2XiYinQiDi.gmeObj, "TC_Dao");
                        if (labObj2XiYinQiDi != labObjChem2 && gmeDao.activeSelf
                            && labObj.chemContainer.all_yeti_tiji > 0.01f
                            && Tishi != null && time_TiShi > 0)
                        {
                            Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
                            time_TiShi = 0;
                        }
                    }
                }
            }
        }

        // Outside dispensing, a pending intake starts the clip at its end with Blend -1.
        // JiaoTouClip.Update(0f) applies that pose in this same frame.
        if (!_InDianDi)
        {
            if (isXiQu)
            {
                JiaoTouClip.speed = 1f;
                JiaoTouClip.Play("Animation_JiaoTou_Hit2", 0, 1f);
                JiaoTouClip.Update(0f);
                JiaoTouClip.SetFloat("Blend", -1f);
                isXiQu = false;
            }
            // Once the state's normalized time reaches 0 or less, the clip is parked at its start
            // with Blend 1.5 and frozen at speed 0, which returns it to the idle state.
            AnimatorStateInfo currentState = JiaoTouClip.GetCurrentAnimatorStateInfo(0);
            if (currentState.normalizedTime <= 0f)
            {
                JiaoTouClip.Play("Animation_JiaoTou_Hit2", 0, 0f);
                JiaoTouClip.SetFloat("Blend", 1.5f);
                JiaoTouClip.speed = 0;
            }
        }

        // The sealed flag is reset every frame before drawing and DealYiChu run on this container.
        labObj.chemContainer.isMiFeng = false;
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is a 0.01 kg base, plus all_zhi_liang scaled by 0.001, minus all_fuli, plus the
        // mass of each object linked to this one. For example, all_zhi_liang 5 and all_fuli 0 give
        // 0.015. Linked objects on TC_MuDaoShui are left out while the mouse is down.
        labObj.mass = 0.01f; //kg
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObjLinkBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && labObjLinkBy.gmeObj.layer == LayerMask.NameToLayer("TC_MuDaoShui"))
            {
                continue;
            }
            labObj.mass += labObjLinkBy.mass;
        }

        // While this object is dragged on TC_MuDaoShui, any Rigidbody is put to sleep with zero
        // velocity and no gravity. Otherwise its flags are restored and only vertical velocity is
        // kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("TC_MuDaoShui") && Lab3D.mouseState == MouseState.MouseDown)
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

        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("TC_MuDaoShui"))
        {
            meshRenderJiaoTou.shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            meshRenderJiaoTou.shadowCastingMode = ShadowCastingMode.Off;
        }

        // Order matters here: publish link positions, resolve links, apply linked transforms,
        // clamp position and velocity, then publish again so dependants see the clamped result.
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
    /// Skipped while the object is being dragged on TC_MuDaoShui. A non-ZhiHe link sets position to
    /// the link point plus the stored offset. A ZhiHe link only copies the linked object's z, and
    /// only on TC_MuDaoShui or when it is the sole link. Later entries override earlier ones.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("TC_MuDaoShui") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != Chem0LinkType.ZhiHe)
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("TC_MuDaoShui") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
            {
                continue;
            }
            GameObject gmeLinkBy = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkBy.transform.position.z);
        }
    }

    /// <summary>
    /// Starts timed dispensing; Update handles the delay and the repeat interval from startTime.
    /// </summary>
    public void OnPointDown()
    {
        Lab3D.isMouseCtrlButton = true;
        _InDianDi = true;
        startTime = Time.time;
    }
    /// <summary>
    /// Ends dispensing with one final drop. It also moves the dropper head back to the Default
    /// layer, which turns off both TC_MuDaoShui branches in Update until the layer is set again.
    /// </summary>
    public void OnPointUp()
    {
        _InDianDi = false;

        OnDianDi();

        jiaoTou.layer = LayerMask.NameToLayer("Default");

        if (JiaoTouClip != null)
        {
            // A running clip still in its forward phase (Blend > 0) jumps to its end with Blend
            // -2. A clip at or before normalized time 0.05 is parked at its start and frozen.
            if (JiaoTouClip.speed != 0)
            {
                if (JiaoTouClip.GetFloat("Blend") > 0)
                {
                    JiaoTouClip.Play("Animation_JiaoTou_Hit2", 0, 1f);
                    JiaoTouClip.SetFloat("Blend", -2f);
                }
                AnimatorStateInfo currentState = JiaoTouClip.GetCurrentAnimatorStateInfo(0);
                if (currentState.normalizedTime <= 0.05f)
                {
                    JiaoTouClip.Play("Animation_JiaoTou_Hit2", 0, 0f);
                    JiaoTouClip.SetFloat("Blend", 1f);
                    JiaoTouClip.speed = 0;
                }
            }
        }
    }
    private void OnDianDi()
    {
        // The drop source is whichever object was last selected, found by name, not necessarily
        // this one. Nothing happens while a dialog is open or when that object is not a
        // LabObjectChem.
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        Lab3D.isMouseCtrlButton = true;
        LabObjectChem labObjChem = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        if (labObjChem == null)
        {
            return;
        }

        Vector3 worldPosition = labObjChem.gmeObj.transform.position;
        Ray ray = new Ray(worldPosition, Vector3.down);
        int layerMask = 1 << LayerMask.NameToLayer("TC_Dao");
        int layerMask2 = 1 << LayerMask.NameToLayer("TC_ShuiHu");
        layerMask |= layerMask2;
        RaycastHit ret;
        // The ray runs 0.5 downward from the source and looks only at the TC_Dao and TC_ShuiHu
        // layers. The hit is raised to its root object before the lab model lookup.
        if (!Physics.Raycast(ray, out ret, 0.5f, layerMask))
        {
            return;
        }
        GameObject gmeT = Lab3D.GetRootGameObjectFormChild(ret.transform.gameObject, 1);
        LabObjectChem labObj2XiYinQiDi = Lab3D.FindLabObjectByGameObject(gmeT) as LabObjectChem;
        if (labObj2XiYinQiDi == null)
        {
            return;
        }
        GmeTmpYiqi = gmeT;

        float fWaterDi = 0;
        LabObjectChem labGoal = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObjChem, worldPosition, out fWaterDi);
        GameObject gmeDao = null;
        if (labGoal != null)
        {
            gmeDao = Lab3D.GetChildGameObjectByName(labGoal.gmeObj, "TC_Dao");
        }

        // A drop is allowed when the source is not inside any container, or is inside one other
        // than the hit target whose TC_Dao child is active. Otherwise, outside the ZhenDuan2 scene
        // exception for ChemObj sources, a hint is shown instead.
        bool isDiRu = labGoal == null || (labGoal != labObj2XiYinQiDi && gmeDao.activeSelf);
        if (!isDiRu && !(Lab3D.currentSceneName == Lab3D.labSceneZhenDuan2 && labObjChem.name.StartsWith("ChemObj")))
        {
            // hint1 is shown first, then replaced by any more specific match on the hit
            // transform's own name. The length tests are strict, so a name exactly 14, 12, 9 or 7
            // characters long skips that prefix check.
            time_TiShi = shiJian;
            Tishi.GetComponent<_Message_S>().ShowMessage(hint1, 0);

            string xingMingYiQi = ret.transform.name;

            if (xingMingYiQi.Length > 14)
            {
                string qianZhui14 = xingMingYiQi.Substring(0, 14);
                // Meter-like targets clear the hint. If the source holds more than 0.01 liquid,
                // they still receive a droplet aimed at their cut plane.
                if (qianZhui14 == Chem0LabDialogMeterPrefabName.YiFaDongJiFaSheZhi
                    || qianZhui14 == Chem0XIDaTJ.D95_ShiBiaoA
                    || qianZhui14 == Chem0XIDaTJ.D96_ShuiPingYi
                    || qianZhui14 == Chem0XIDaTJ.D97_PingChi)
                {
                    if (Tishi != null && time_TiShi > 0)
                    {
                        Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
                        time_TiShi = 0;
                    }
                    if (labObjChem.chemContainer.all_yeti_tiji > 0.01f)
                    {
                        GameObject gmeObj2Bullet = Instantiate(Resources.Load(Prefab.BWaterBall1), worldPosition, Quaternion.identity) as GameObject;
                        gmeObj2Bullet.GetComponent<MeshRenderer>().material.color =
                            new Color(labObjChem.labRongQi.liquidColor.r, labObjChem.labRongQi.liquidColor.g, labObjChem.labRongQi.liquidColor.b, 0.5f);
                        _ShuiDi_S shuiDi = gmeObj2Bullet.GetComponent<_ShuiDi_S>();
                        shuiDi.startPosition = worldPosition;
                        shuiDi.endPosition = new Vector3(ret.point.x, labObj2XiYinQiDi.gmeObj.transform.TransformPoint(labObj2XiYinQiDi.labRongQi.cutPlanePosition).y, ret.point.z);
                        shuiDi.from = labObjChem;
                        shuiDi.to = labObj2XiYinQiDi;
                    }
                }
            }
            if (xingMingYiQi.Length > 12)
            {
                if (xingMingYiQi.Substring(0, 12) == Chem0XIDaTJ.D08_KaiGuan2)
                {
                    time_TiShi = shiJian;
                    Tishi.GetComponent<_Message_S>().ShowMessage(hint2, 0);
                }
            }
            if (xingMingYiQi.Length > 9)
            {
                if (xingMingYiQi.Substring(0, 9) == Chem0XIDaTJ.D06_ChuanGanQi)
                {
                    time_TiShi = shiJian;
                    Tishi.GetComponent<_Message_S>().ShowMessage(hint3, 0);
                }
            }
            if (xingMingYiQi.Length > 7)
            {
                string qianZhui7 = xingMingYiQi.Substring(0, 7);
                // A D04_DunDen match returns right away. A 买DuiXiang match shows hint5 and then
                // falls through to the shared return.
                if (qianZhui7 == Chem0XIDaTJ.D04_DunDen)
                {
                    time_TiShi = shiJian;
                    Tishi.GetComponent<_Message_S>().ShowMessage(hint4, 0);
                    return;
                }
                if (qianZhui7 == "买DuiXiang")
                {
                    time_TiShi = shiJian;
                    Tishi.GetComponent<_Message_S>().ShowMessage(hint5, 0);
                }
            }
            return;
        }

        // The remaining gates block the drop when the target is flagged isTalmeRel or isDaoZhi,
        // when it is a 买DuiXiang object with |intDates[0]| > 2, or when the source holds 0.01
        // liquid or less.
        if (labObj2XiYinQiDi.labRongQi.isTalmeRel)
        {
            return;
        }
        if (labObj2XiYinQiDi.labRongQi.isDaoZhi)
        {
            return;
        }
        if (labObj2XiYinQiDi.name.StartsWith("买DuiXiang") && Mathf.Abs(labObj2XiYinQiDi.intDates[0]) > 2f)
        {
            return;
        }
        if (!(labObjChem.chemContainer.all_yeti_tiji > 0.01f))
        {
            return;
        }

        // The droplet takes the source liquid's colour at alpha 0.5. It flies from the source
        // position to the hit point's x and z at the height of the target's cut plane.
        GameObject gmeObjBullet = Instantiate(Resources.Load(Prefab.BWaterBall1), worldPosition, Quaternion.identity) as GameObject;
        gmeObjBullet.GetComponent<MeshRenderer>().material.color =
            new Color(labObjChem.labRongQi.liquidColor.r, labObjChem.labRongQi.liquidColor.g, labObjChem.labRongQi.liquidColor.b, 0.5f);
        _ShuiDi_S lab3DShuiDi = gmeObjBullet.GetComponent<_ShuiDi_S>();
        lab3DShuiDi.startPosition = worldPosition;
        lab3DShuiDi.endPosition = new Vector3(ret.point.x, labObj2XiYinQiDi.gmeObj.transform.TransformPoint(labObj2XiYinQiDi.labRongQi.cutPlanePosition).y, ret.point.z);
        lab3DShuiDi.from = labObjChem;
        lab3DShuiDi.to = labObj2XiYinQiDi;

        // On a D05_ShiYanTai target the landing height rises with horizontal offset beyond a 0.002
        // dead zone: gaoDu = 0.083 + pianYi / 0.0413 × 0.063 in the target's local space. For
        // example, an offset of 0.0433 gives pianYi 0.0413 and gaoDu 0.146.
        if (gmeT.name.StartsWith(Chem0XIDaTJ.D05_ShiYanTai))
        {
            float pianYi = Mathf.Abs(worldPosition.x - gmeT.transform.position.x) - 0.002f;
            if (pianYi > 0)
            {
                float gaoDu = 0.083f + pianYi / 0.0413f * 0.063f;
                lab3DShuiDi.endPosition = new Vector3(ret.point.x,
                    labObj2XiYinQiDi.gmeObj.transform.TransformPoint(new Vector3(labObj2XiYinQiDi.labRongQi.cutPlanePosition.x, gaoDu, labObj2XiYinQiDi.labRongQi.cutPlanePosition.z)).y,
                    ret.point.z);
            }
        }
        else if (gmeT.name.StartsWith(Chem0XIDaTJ.D03_LuYuanShiYanTai_Shebei))
        {
            // In the ZhenDuan1 scene a D03_LuYuanShiYanTai_Shebei target receives the droplet
            // exactly at the ray hit point.
            if (Lab3D.currentSceneName == "ZhenDuan1")
            {
                lab3DShuiDi.endPosition = ret.point;
            }
        }

        // After a drop is launched, any hint still showing is cleared.
        if (Tishi != null && time_TiShi > 0)
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
            time_TiShi = 0;
        }
    }
}
