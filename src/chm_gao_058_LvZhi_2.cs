/*
 * Registers this object with Lab3D as a chemistry container, then runs a timed burn effect from
 * the container's state each frame. Awake builds the LabObjectChem, with position limits, links
 * and a menu, and adds it to Lab3D.labObjs. Start finds the companion objects' lab entries, fills
 * the labRongQi geometry tables and calls Update once. Each Update handles sealing through the
 * lv_h4 animation and moves or discards solid depending on the chm_gao_058_isCJ flags. Once the
 * container is hot at 800 or more with LvGaoZhi and DanMu present, it runs effects timed from
 * PsTime and deletes the object after 11 seconds.
 */
using UnityEngine;
using System;

using System.Runtime.CompilerServices;

public class chm_gao_058_LvZhi_2 : MonoBehaviour
{
    /// <summary>
    /// Meshes swapped between this object's and LvZhi_1's "LvZhiMesh" children when the isCaiJian
    /// flag moves from this object to LvZhi_1 while they are linked.
    /// </summary>
    public Mesh oldlvzhiRender, newlvzhiRender;
    /// <summary>
    /// Companion whose lab entry labLvZhi_1 is found in Start by matching gmeObj in Lab3D.labObjs;
    /// it receives this container's solid when linked.
    /// </summary>
    public GameObject LvZhi_1;
    LabObjectChem labLvZhi_1;
    /// <summary>
    /// Second companion; its entry labLvZhi_1_s receives labFenCeng's solid alongside the main
    /// transfer.
    /// </summary>
    public GameObject gmeLZ_1_s;
    LabObjectChem labLvZhi_1_s;

    /// <summary>
    /// Child "lv_h4" whose Animator is frozen in Awake. While it is active the container is marked
    /// isMiFeng, and when its animation ends it is hidden and gmeBody is shown.
    /// </summary>
    GameObject zheShaZhi;
    /// <summary>
    /// Unparented in Start and moved to this object's position every frame; OnDestroy destroys it.
    /// </summary>
    public GameObject gmePS;
    public GameObject gmeFlare;
    public GameObject gmeSparks;
    public GameObject gmePointLight;
    public ParticleSystem psSmoke_Smoke;
    /// <summary>
    /// Taken from gmeFlare in Start. While it plays, Update holds the container hot and keeps the
    /// burn branch running.
    /// </summary>
    ParticleSystem psFlare;
    ParticleSystem psSparks;
    public ParticleSystem psFlare_2;
    public GameObject RS_WUTI;
    GameObject MeiTiao;
    GameObject gmeObjMain;

    public GameObject gmeBody;//发光体
    GameObject linkToCenter;

    GameObject gmeLiquidMesh;
    /// <summary>
    /// Scales the HVStep heights and the daoGuan axis values in Start; it is 1 here, so those
    /// values apply as written.
    /// </summary>
    float initMeshScale = 1;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;


    LabObjectChem labObj;

    public GameObject gmeFenCeng;
    /// <summary>
    /// Found in Start from gmeFenCeng. Its solid moves together with this container's, and it is
    /// deleted when the burn clears solids and in OnDestroy.
    /// </summary>
    LabObjectChem labFenCeng;//分解反应生成物
    bool isCaiJian = false;
    bool isStartDiJia = false;
    bool isFirstDiJia = false;
    float old_H2OMass, new_H2OMass;


    Material objMainMat;
    AudioSource rs_yinran;
    /// <summary>
    /// Set on frames with no links and cleared after the first linked frame with the mouse idle, so
    /// the mesh swap and first solid transfer happen once per link.
    /// </summary>
    bool isFirstLinkBy = false;
    /// <summary>
    /// Time.time when the burn began; 0 means not started. Every timed stage measures from it, and
    /// it is reset to 0 just before the object deletes itself.
    /// </summary>
    float PsTime;
    /// <summary>
    /// Looks up children by name prefix and freezes the lv_h4 animation. It gives the object a
    /// unique name, then builds and registers labObj, so the entry exists before Start runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        rs_yinran = this.GetComponent<AudioSource>();
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "My");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LvZhi-2");
        // Reading .material gives this renderer its own material instance, so the color change in
        // Update affects only this object.
        objMainMat = gmeBody.GetComponent<MeshRenderer>().material;
        isCaiJian = gameObject.GetComponent<chm_gao_058_isCJ>().isCaiJian;
        // Requires a direct child named lv_h4; Find returns null otherwise and reading gameObject
        // would throw.
        zheShaZhi = transform.Find("lv_h4").gameObject;
        zheShaZhi.GetComponent<Animator>().speed = 0;
        //气体
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        initMeshScale = 1;
        //固-粉末
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "FenMoMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "FMesh");
        // Ten slots filled by the prefixes "KeLi0" through "KeLi9" and passed by ref to DrawAll
        // each frame.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "KeLi" + i);
        }
        // Post-increment gives each instance its own name; with the counter at 3 the name is
        // "LvZhi_2_3" and the counter becomes 4. DeleteLabObject later finds the entry by this
        // name.
        gameObject.name = "LvZhi_2_" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        {
            labObj.type = "SySD";
            labObj.prefabName = "Prefabs/SySD";
            labObj.settingDialogName = "CgSD";

            labObj.isMenuEnable = false;
            labObj.isCastShadows = true;
            labObj.isUseGravity = false;
            labObj.isRigidbody = false;
            labObj.isKinematic = false;

            // Keeps the object 0.03 inside the desktop edges on x and z, while y spans the full
            // desktop range.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
            labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

            // Only z rotation is free and velocity is fixed on every axis; FixPosition and
            // FixVelocity enforce these limits.
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitEYType = ConstLimit.LIMIT_FIXED;
            labObj.limitEZType = ConstLimit.LIMIT_NONE;
            labObj.limitVXType = ConstLimit.LIMIT_FIXED;
            labObj.limitVYType = ConstLimit.LIMIT_FIXED;
            labObj.limitVZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinVelocity = new Vector3(0, 0, 0);
            labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

            {
                // Accepts one SySD object within ±0.05 on x and y and ±0.0375 on z.
                // UpdateLinkByPropertys moves this point to linkToCenter each frame.
                var link = new Lab3D.LinkByProperty();
                {

                    link.linkType = "SySD";
                    link.rangeMin.x = -0.05f;
                    link.rangeMin.y = -0.05f;
                    link.rangeMin.z = -0.0375f;
                    link.rangeMax.x = 0.05f;
                    link.rangeMax.y = 0.05f;
                    link.rangeMax.z = 0.0375f;
                    link.maxLinkCount = 1;
                    link.linkNameSW = "";
                }
                labObj.linkByPropertys.Add(link);
            }

            {
                // Starts disabled; Update enables it once the lv_h4 animation has played through.
                var link = new Lab3D.LinkToProperty();
                {
                    link.linkType = "CgSD";
                    link.rangeMin.x = 0;
                    link.rangeMin.y = 0;
                    link.rangeMin.z = 0;
                    link.xRevType = Lab3D.RevType.DingDian;
                    link.yRevType = Lab3D.RevType.DingDian;
                    link.zRevType = Lab3D.RevType.DingDian;
                    link.isEnable = false;
                    link.position = new Vector3(0, 0, 0);
                    link.linkNameSW = "MeterContainerReadingLink";
                }
                labObj.linkToPropertys.Add(link);
            }
            {
                // y uses HuaDong while x and z use DingDian; during the burn, Update lowers
                // rangeMin.y from 0 to -0.05 on linkToPropertys[2].
                var link = new Lab3D.LinkToProperty();
                {
                    link.linkType = "CgSD";
                    link.rangeMin.x = 0;
                    link.rangeMin.y = 0;
                    link.rangeMax.y = 0;
                    link.rangeMin.z = 0;
                    link.xRevType = Lab3D.RevType.DingDian;
                    link.yRevType = Lab3D.RevType.HuaDong;
                    link.zRevType = Lab3D.RevType.DingDian;
                    link.position = linkToCenter.transform.position;
                    link.linkNameSW = "";
                }
                labObj.linkToPropertys.Add(link);
            }
            Lab3D.AddTCBoxA(labObj, "SySD");

            // Five entries: 0, 2 and 3 are hidden, and 1 and 4 use the raw value 2 rather than an
            // EnumMenuState name.
            labObj.labMenu = new LabMenu();
            labObj.labMenu.strMenu = new string[5];
            labObj.labMenu.strMenu[0] = "SySD";
            labObj.labMenu.strMenu[1] = "wd_fsq";
            labObj.labMenu.strMenu[2] = "HYNP";
            labObj.labMenu.strMenu[3] = "XiSG";
            labObj.labMenu.strMenu[4] = "InSY";
            labObj.labMenu.iMenuState = new int[5];
            labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
            labObj.labMenu.iMenuState[1] = 2;
            labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
            labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
            labObj.labMenu.iMenuState[4] = 2;
            labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
            labObj.labMenu.iCount = 5;
            labObj.name = gameObject.name;
            labObj.gmeObj = gameObject;
            labObj.parentName = "";
            // Captured start transform; Start writes it back before the first FixPosition.
            labObj.position0 = transform.position;
            labObj.eulerAngles0 = transform.eulerAngles;
            labObj.scale0 = transform.localScale;

            Lab3D.labObjs.Add(labObj);
        }
    }
    /// <summary>
    /// Resolves the companion entries, switches the effects off and fills the labRongQi tables. It
    /// restores the captured transform and runs one Update so the container is drawn before the
    /// first frame.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Matches by GameObject reference; if a companion is not registered, its field stays null.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == LvZhi_1)
            {
                labLvZhi_1 = obj as LabObjectChem;
            }
            else if (obj.gmeObj == gmeLZ_1_s)
            {
                labLvZhi_1_s = obj as LabObjectChem;
            }
        }
        //分层
        labFenCeng = Lab3D.FindLabObjectByGameObject(gmeFenCeng) as LabObjectChem;
        // Unparented so the effect is not moved or destroyed with this transform.
        gmePS.transform.SetParent(null);

        psFlare = gmeFlare.GetComponent<ParticleSystem>();
        psSparks = gmeSparks.GetComponent<ParticleSystem>();
        // Effects and the light start off; only the burn branch in Update turns them on.
        psFlare.Stop();
        psSparks.Stop();
        psFlare_2.Stop();
        gmePointLight.GetComponent<Light>().enabled = false;

        //===
        labObj.labRongQi.HRCount = 2;
        labObj.labRongQi.degStep = 6;
        // Two-column table sized by HRCount. CreatInitMesh reads it before the HV, QD and solid
        // tables below are filled.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.012f;
        labObj.labRongQi.HRStep[0, 1] = 0.008f;
        labObj.labRongQi.HRStep[1, 0] = 0.057f;
        labObj.labRongQi.HRStep[1, 1] = 0.0365f;
        labObj.labRongQi.CreatInitMesh(true, true, true);
        //===
        labObj.labRongQi.HVCount = 4;
        // Each row pairs a height with a value rising 0, 1, 5, 20. The last value, 20, sets fMaxV
        // below to 20 × 1e-06 = 2e-05.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.012f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0169f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 1;
        labObj.labRongQi.HVStep[2, 0] = 0.0442f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 5;
        labObj.labRongQi.HVStep[3, 0] = 0.057f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 20;
        //======================
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 60;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 15;
        labObj.labRongQi.QDStep[1, 1] = 100;
        labObj.labRongQi.QDStep[1, 2] = 0;
        //===
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90;
        labObj.labRongQi.QDSolidStep[0, 1] = 0;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 90;
        labObj.labRongQi.QDSolidStep[2, 1] = 0;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0434f, 0.1458f);
        labObj.labRongQi.speedXiShuQD = 20;
        labObj.labRongQi.isFaMenOpen = true;
        labObj.labRongQi.yBottomQD = 0.083f;
        labObj.labRongQi.yRongQi = 0;
        labObj.labRongQi.maxHeightQD = 0.01f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.00672f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.0355f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.03f * initMeshScale;
        // Taken from the last HVStep row, so adding or changing rows changes the capacity.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity first, so eulerAngles0 is applied once rather than added
        // to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is false from Awake, so this block does not run as configured.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        //---
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Link points are set after the transform is restored, so they start at the restored
        // place.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        //===
        Update();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
    }
    /// <summary>
    /// Per frame, in order: sealing and animation, solid discard or transfer, the PsTime-driven
    /// burn stages, then drawing and link upkeep. On the frame the object deletes itself it returns
    /// before drawing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Greys the body whenever any liquid volume is present; the color is reassigned every
        // frame.
        if (labObj.chemContainer.all_yeti_tiji > 0 && gmeBody.activeSelf)
        {
            gmeBody.GetComponent<MeshRenderer>().material.color = new Color(200 / 255f, 200 / 255f, 200 / 255f);
        }

        if (zheShaZhi.activeSelf)
        {
            // The animation advances only on layer model1; on other layers its speed stays 0.
            if (base.gameObject.layer == LayerMask.NameToLayer("model1"))
            {
                zheShaZhi.GetComponent<Animator>().speed = 2;
            }
            AnimatorStateInfo state = zheShaZhi.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            // normalizedTime of 1 or more means one full play. The animation is stopped and
            // hidden, the body shown, and the first link-to property enabled.
            if (state.normalizedTime >= 1)
            {
                zheShaZhi.GetComponent<Animator>().speed = 0;
                zheShaZhi.SetActive(false);
                gmeBody.SetActive(true);
                labObj.linkToPropertys[0].isEnable = true;
            }
            labObj.chemContainer.isMiFeng = true;
        }
        else
        {
            labObj.chemContainer.isMiFeng = false;
        }
        // gmePS has no parent since Start, so it is moved here each frame.
        gmePS.transform.position = base.transform.position;

        // While this object's isCaiJian flag is set, solid is sent away with no target container,
        // at most 0.1 per frame. For example, 0.8 loses 0.1 per frame until it is 0.5 or less,
        // then the rest goes at once.
        if (base.GetComponent<chm_gao_058_isCJ>().isCaiJian && labObj.labRongQi.solidV > 0)
        {
            if (labObj.labRongQi.solidV > 0.5f)
            {
                LabRongQi.SendYaoPin("SendYaoPin", labObj.chemContainer, null, 0.1f);
                LabRongQi.SendYaoPin("SendYaoPin", labFenCeng.chemContainer, null, 0.1f);
            }
            else
            {
                LabRongQi.SendYaoPin("SendYaoPin", labObj.chemContainer, null, labObj.labRongQi.solidV);
                // In this branch labFenCeng sends its own full solidV, not this container's
                // amount.
                LabRongQi.SendYaoPin("SendYaoPin", labFenCeng.chemContainer, null, labFenCeng.labRongQi.solidV);
            }
        }

        // Runs once per link: isFirstLinkBy is true only after a frame with no links, and the
        // mouse must be released.
        if (labObj.linkedBys.Count != 0 && isFirstLinkBy && Lab3D.mouseState == MouseState.None)
        {
            // Moves the isCaiJian flag and the matching meshes to LvZhi_1 when only this object
            // has the flag.
            if (LvZhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian == false && base.GetComponent<chm_gao_058_isCJ>().isCaiJian)
            {
                base.transform.Find("LvZhiMesh").GetComponent<MeshFilter>().mesh = oldlvzhiRender;
                LvZhi_1.transform.Find("LvZhiMesh").GetComponent<MeshFilter>().mesh = newlvzhiRender;
                LvZhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian = true;
                base.GetComponent<chm_gao_058_isCJ>().isCaiJian = false;
            }
            // One-time transfer, only when LvZhi_1 holds no solid and is not flagged; both
            // containers send all their solid.
            if (labObj.labRongQi.solidV > 0 && labLvZhi_1.labRongQi.solidV == 0 && LvZhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian == false)
            {
                LabRongQi.SendYaoPin("SendYaoPin", labObj.chemContainer, labLvZhi_1.chemContainer, labObj.labRongQi.solidV);
                LabRongQi.SendYaoPin("SendYaoPin", labFenCeng.chemContainer, labLvZhi_1_s.chemContainer, labFenCeng.labRongQi.solidV);
            }
            isFirstLinkBy = false;
        }
        else if (labObj.linkedBys.Count == 0)
        {
            isFirstLinkBy = true;
        }

        // Repeats every frame while linked, as long as LvZhi_1 exists and is not flagged;
        // LvZhi_1's solid does not need to be zero.
        if (labObj.linkedBys.Count != 0 && labObj.labRongQi.solidV > 0 && LvZhi_1 != null && LvZhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian == false)
        {
            LabRongQi.SendYaoPin("SendYaoPin", labObj.chemContainer, labLvZhi_1.chemContainer, labObj.labRongQi.solidV);
            LabRongQi.SendYaoPin("SendYaoPin", labFenCeng.chemContainer, labLvZhi_1_s.chemContainer, labFenCeng.labRongQi.solidV);
        }

        // While the flare plays, the container is held hot at 1000 and the object moves to layer
        // modelun. That turns off the checks for layer model1 here and in UpdateTransFormForLink.
        if (psFlare.isPlaying)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            labObj.chemContainer.wendu = 1000;
            base.gameObject.layer = LayerMask.NameToLayer("modelun");
        }

        // Burn trigger: HEATING_TYPE_HOT at 800 or more with LvGaoZhi and DanMu both above zero
        // moles. Once the flare plays, it keeps wendu at 1000, so the condition keeps holding.
        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && labObj.chemContainer.wendu >= 800)
        {
            float val_lvgaozhi = 0;
            float val_danmu = 0;
            // GetYPIndex returns -1 for an absent substance; its amount then stays 0 and the
            // trigger fails.
            int y4_ind = labObj.chemContainer.GetYPIndex("LvGaoZhi");
            if (y4_ind != -1)
            {
                val_lvgaozhi = labObj.chemContainer.yp_mol[y4_ind];
            }
            y4_ind = labObj.chemContainer.GetYPIndex("DanMu");
            if (y4_ind != -1)
            {
                val_danmu = labObj.chemContainer.yp_mol[y4_ind];
            }

            if ((val_lvgaozhi > 0 && val_danmu > 0) || psFlare.isPlaying)
            {
                // These module structs write straight through to the particle systems, so setting
                // their properties changes the effects.
                ParticleSystem.EmissionModule em = psFlare.emission;
                ParticleSystem.ShapeModule es = psFlare.shape;
                ParticleSystem.EmissionModule emSparks = psSparks.emission;
                ParticleSystem.EmissionModule em2 = psFlare_2.emission;
                // First burn frame stamps PsTime. More than 1 solid in labFenCeng gives flare
                // lifetime 0.1 and spark rate 500; otherwise 0.07 and 400.
                if (PsTime == 0)
                {
                    PsTime = Time.time;
                    if (labFenCeng.labRongQi.solidV > 1)
                    {
                        psFlare.startLifetime = 0.1f;
                        es.radius = 0.4f;
                        emSparks.rate = new ParticleSystem.MinMaxCurve(500);
                        psFlare.startSize = 0.1f;
                    }
                    else
                    {
                        psFlare.startLifetime = 0.07f;
                        es.radius = 0.4f;
                        emSparks.rate = new ParticleSystem.MinMaxCurve(400);
                    }
                }
                // rs_yinran plays during the first 2 s. After 2 s, while it still plays, the
                // linkToCenter source starts at pitch 0.2.
                if (!rs_yinran.isPlaying && (Time.time - PsTime) < 2f)
                {
                    rs_yinran.Play();
                }
                if (rs_yinran.isPlaying && (Time.time - PsTime) > 2f && !linkToCenter.GetComponent<AudioSource>().isPlaying)
                {
                    linkToCenter.GetComponent<AudioSource>().Play();
                    linkToCenter.GetComponent<AudioSource>().pitch = 0.2f;
                }
                psFlare.Play();
                // From 0.2 to 0.7 s the light is on and dims by 2 per second; at other times it is
                // reset to intensity 3 in white. For example, at 0.5 s it is about 3 − 0.3×2 =
                // 2.4.
                if ((Time.time - PsTime) < 0.7f && (Time.time - PsTime) > 0.2f)
                {
                    gmePointLight.GetComponent<Light>().enabled = true;
                    gmePointLight.GetComponent<Light>().intensity -= Time.deltaTime * 2;
                }
                else
                {
                    gmePointLight.GetComponent<Light>().intensity = 3;
                    gmePointLight.GetComponent<Light>().color = new Color(1, 1, 1);
                }
                // During the first 2 s the flare grows, with t as seconds since PsTime. With
                // labFenCeng solid the rate is 500 + 250·t, reaching 1000 at t = 2; without it,
                // 200 + 150·t, reaching 500.
                if ((Time.time - PsTime) < 2f)
                {
                    psFlare.startLifetime += Time.deltaTime / 20;
                    if (labFenCeng.labRongQi.solidV > 0)
                    {
                        em.rate = new ParticleSystem.MinMaxCurve(500 + (Time.time - PsTime) * 250);
                    }
                    else
                    {
                        em.rate = new ParticleSystem.MinMaxCurve(200 + (Time.time - PsTime) * 150);
                    }
                    es.radius += Time.deltaTime / 20;
                }
                else if (labFenCeng.labRongQi.solidV > 0)
                {
                    psFlare.startLifetime = 0.2f;
                    em.rate = new ParticleSystem.MinMaxCurve(1000);
                    em2.rate = new ParticleSystem.MinMaxCurve(1000);
                    es.radius = 0.5f;
                }
                else
                {
                    psFlare.startLifetime = 0.16f;
                    em.rate = new ParticleSystem.MinMaxCurve(700);
                    em2.rate = new ParticleSystem.MinMaxCurve(700);
                    es.radius = 0.5f;
                }
                // Sparks run only after the first second; before that Stop is called each frame.
                if ((Time.time - PsTime) > 1f)
                {
                    psSparks.Play();
                }
                else
                {
                    psSparks.Stop();
                }
                // After 2 s the second flare starts and the body is hidden far away. With more
                // than 1 solid, both solids are cleared, labFenCeng is deleted, and LvZhi_1 is
                // deleted if it lies within 0.05.
                if ((Time.time - PsTime) > 2f)
                {
                    psFlare_2.Play();
                    gmeBody.SetActive(false);
                    gmeBody.transform.position = new Vector3(1000, 1000, 0);
                    if (labObj.labRongQi.solidV > 1)
                    {
                        labObj.chemContainer.ClearSolid();
                        labFenCeng.chemContainer.ClearSolid();
                        Lab3D.DeleteLabObject(labFenCeng.name);
                        if (LvZhi_1 != null && Vector3.Distance(LvZhi_1.transform.position, base.transform.position) < 0.05f)
                        {
                            Lab3D.DeleteLabObject(labLvZhi_1.name);
                        }
                    }
                }
                psSmoke_Smoke.Play();
            }
        }

        // Wind-down stages measured from PsTime: sound fades after 4 s, effects shrink after 5 s,
        // smoke stops after 8 s, and the object is removed after 11 s.
        if (PsTime != 0)
        {
            // Between 4 and 7 s, links are removed and each frame adds 1 unit/s of downward
            // velocity. This needs a Rigidbody on this object.
            if ((Time.time - PsTime) > 4f)
            {
                rs_yinran.Stop();
                linkToCenter.GetComponent<AudioSource>().volume -= Time.deltaTime;
                if ((Time.time - PsTime) < 7f)
                {
                    Lab3D.RemoveLinkTos(labObj, true);
                    labObj.linkToPropertys[1].isEnable = false;
                    labObj.linkToPropertys[2].rangeMin.y = -0.05f;
                    base.transform.GetComponent<Rigidbody>().AddForce(Vector3.down, ForceMode.VelocityChange);
                }
            }
            // After 5 s the flare size falls by 0.1 per second; from 0.1 it drops below 0.01 in
            // about 0.9 s. That stops the effects and resets the container to HEATING_TYPE_NO at
            // 200, ending the trigger.
            if ((Time.time - PsTime) > 5f && psFlare.isPlaying)
            {
                if (RS_WUTI != null)
                {
                    RS_WUTI.transform.SetParent(null);
                    RS_WUTI.SetActive(true);
                }
                psFlare.startSize -= 0.1f * Time.deltaTime;
                psFlare.gravityModifier += 0.7f * Time.deltaTime;
                psSparks.startSpeed -= 0.5f * Time.deltaTime;
                psFlare_2.startLifetime -= 0.1f * Time.deltaTime;
                psFlare_2.gravityModifier -= 0.7f * Time.deltaTime;
                if (psFlare.startSize < 0.01f)
                {
                    psFlare.Stop();
                    psSparks.Stop();
                    psFlare_2.Stop();
                    gmePointLight.GetComponent<Light>().enabled = false;
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    labObj.chemContainer.wendu = 200;
                }
            }
            if ((Time.time - PsTime) > 8f)
            {
                psSmoke_Smoke.Stop();
            }
            // At 11 s the object is unlinked and moved away, the body shown, PsTime cleared and
            // the lab entry deleted. Returning skips drawing on that frame.
            if ((Time.time - PsTime) > 11f)
            {
                Lab3D.RemoveLinkTos(labObj, true);
                labObj.gmeObj.transform.position = new Vector3(100, 100, 89);
                gmeBody.SetActive(true);
                PsTime = 0;
                Lab3D.DeleteLabObject(labObj.name);
                return;
            }
        }

        // Links are refreshed before UpdateLinkTos moves and clamps the object, and again
        // afterwards so stored link points match its final position.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);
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
    /// Puts the single link-by point at linkToCenter's world position.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkToCenter.transform.position;
    }

    /// <summary>
    /// Slot 1 follows linkToCenter and slots 0 and 2 follow the object's origin; at least three
    /// link-to properties must exist.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = base.gameObject.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = base.gameObject.transform.position;
    }
    /// <summary>
    /// Moves this object to where its links place it. It skips this while the mouse is down on
    /// layer model1, so a drag is not overridden.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        if (base.gameObject.layer == LayerMask.NameToLayer("model1"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // This link type only copies the other object's z, and only on model1 or when it is
            // the sole link.
            if (linkedTo.linkType == "wenzi_jing1Y_2changjing2Y")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("model1") || labObj.linkedTos.Count == 1)
                {
                    GameObject other = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, other.transform.position.z);
                }
                continue;
            }
            // CgSD links put the origin at the offset; other types subtract linkToCenter's local
            // offset so that child lands on the point. When several links apply, the last one in
            // the list wins.
            if (linkedTo.linkType == "CgSD")
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - linkToCenter.transform.localPosition;
            }
        }
    }
    /// <summary>
    /// Keeps a touching collider whose name starts with meiTiao, but only while solidV exceeds 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.name.StartsWith("meiTiao"))
        {
            if (labObj.labRongQi.solidV > 3)
            {
                MeiTiao = other.gameObject;

            }
        }
    }
    /// <summary>
    /// Clears on leaving any meiTiao-prefixed collider, not just the one stored.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerExit(Collider other)
    {
        if (other.transform.name.StartsWith("meiTiao"))
        {
            MeiTiao = null;
        }
    }
    /// <summary>
    /// Destroys the unparented effect root and deletes the labFenCeng entry if its GameObject is
    /// still alive. Unity's == treats destroyed objects as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDestroy()
    {
        if (gmePS != null)
        {
            DestroyImmediate(gmePS);
        }
        if (labFenCeng.gmeObj != null)
        {
            Lab3D.DeleteLabObject(labFenCeng.name);
        }

    }
}
