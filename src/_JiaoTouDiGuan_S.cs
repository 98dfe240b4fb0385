/*
 * Models a dropper-style tool that draws liquid out of the container it stands in and, while held
 * down, releases drops from the last selected object into the container below. Awake builds and
 * registers a LabObjectChem with its limits, three link properties and a menu, and Start fills its
 * shape and volume tables, which is why Awake must run first. Each Update draws liquid when there
 * is room, turns mouse-button edges into OnPointDown and OnPointUp, spawns a drop every 0.5 s
 * through OnDianDi, counts down the hint timer, drives the Animator, redraws the contents and runs
 * the link and clamp steps in a fixed order. LateUpdate snaps the x position onto a nearby
 * balance, hammer or water-tank object after release. The fields _InDianDi, startTime,
 * fDianDiTime, time_TiShi, isXiQu and lastMouseState carry state between these calls.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Runtime.CompilerServices;
using DG.Tweening;
using Random = UnityEngine.Random;

public class _JiaoTouDiGuan_S : MonoBehaviour
{
    private GameObject gmeObjMain;  // 物体的根。其他object都是其子object 
    private MeshRenderer meshRenderJiaoTou;

    /// <summary>
    /// Passed by ref to DrawAll every frame, together with the solid meshes, so DrawAll can replace
    /// the reference.
    /// </summary>
    private GameObject gmeLiquidMesh;

    /// <summary>
    /// Awake sets this to 1, so every HRStep and HVStep entry and the menu position keep the values
    /// written in the code.
    /// </summary>
    private float initMeshScale; // 初始化获取的容器的Mesh的scale

    private GameObject gmeGasMesh, gmeSolidMesh,
                    gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, indices 0 to 9, each filled in Awake by a name-prefix lookup of
    /// "Model_M_ML_Fuping" followed by the index.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    /// <summary>
    /// Created in Awake and added to Lab3D.labObjs; every other method reads and writes the
    /// object's state through it.
    /// </summary>
    private LabObjectChem labObj; // 对应的实验object
    /// <summary>
    /// The clip "JiaoTouDiGuan" is steered by Animator.speed (0 freezes it) and by the "speedClip"
    /// float, whose sign this script flips to play the clip forward or backward.
    /// </summary>
    private Animator JiaoTouClip;//动画组件

    /// <summary>
    /// Update sets this when it draws liquid, and the next frame that is not dripping uses it to
    /// start the reverse playback, then clears it.
    /// </summary>
    public bool isXiQu;//是否被吸取


    private LabObjectChem parentLab; // 当前HR数据的父容器LabObject
    /// <summary>
    /// Only a negative value lets Update draw liquid from parentLab.
    /// </summary>
    private float fWater;  // 当前HR数据的父容器水高
    


    /// <summary>
    /// Set by OnPointDown and cleared by OnPointUp; while it is true, Update spawns drops and keeps
    /// the clip playing.
    /// </summary>
    private bool _InDianDi;//是否在点滴
    /// <summary>
    /// fDianDiTime starts at 0 and holds the time of the latest timed drop, so drops are spaced at
    /// least fDianDiStep apart.
    /// </summary>
    private float fDianDiTime, // 点滴开始时间
        fDianDiStep = 0.5f;    // 点滴时间间隔



    /// <summary>
    /// Set on press, so the first timed drop cannot come sooner than 0.5 s after it.
    /// </summary>
    private float startTime;

    /// <summary>
    /// Root of the container hit by the last OnDianDi call that found one; Update clears the hint
    /// once the downward ray hits a different root.
    /// </summary>
    private GameObject GmeTmpYiqi;

    /// <summary>
    /// Found under the Canvas in Start, or created from "MessagePrefab" by Update while it is null.
    /// </summary>
    private GameObject Tishi;
    private GameObject Canvas;
    private GameObject jiaoTou;
    /// <summary>
    /// Seconds the current hint still counts as shown. Update counts it down to 0, and the clearing
    /// code only acts while it is above 0.
    /// </summary>
    private float time_TiShi;  // 提示时线
    /// <summary>
    /// shiJian is the hint duration in seconds. lastMouseState keeps the previous frame's
    /// Lab3D.mouseState so Update can detect press and release edges.
    /// </summary>
    private int shiJian = 4, lastMouseState;
    private string hint1, hint2, hint3, hint4, hint5;
    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Renames the root with a running counter so later lookups by the name stay unique.
        gmeObjMain = base.gameObject;
        gmeObjMain.name = "DiGuan" + Lab3D.ObjNameNO++;
        // While this child is on the "Dismantle" layer, Update turns mouse edges into press and
        // release calls; OnPointUp moves it off that layer.
        jiaoTou = Lab3D.GetChildGameObjectByName(gmeObjMain, "JiaoTouBody");
        JiaoTouClip = this.GetComponentInChildren<Animator>();
        initMeshScale = 1;
        // Content meshes are found by name prefix. The liquid, gas, powder and KeLi meshes are
        // later handed to DrawAll.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, /*液体*/ "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, /*气体*/ "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, /*固体*/ "Powder1");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, /*粉末*/"Powder0");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, /*固体可裂块*/"Model_M_ML_Fuping" + i);
        }


        // Describes the object to the shared lab system: initial transform, physics flags, limits,
        // links and menu.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = /*窗体文件名*/"Model_M_HC_YaoChi1_Prefab";
        labObj.type = "Tou";
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Position is kept inside the desktop box, inset 0.005 on each x and z side and not inset
        // on y; with desktopMin.x = 0 the lowest allowed x is 0.005.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0f, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
        // Rotation is fixed about x and y and may range 0 to 360 about z. Velocity is fixed on all
        // three axes.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitMaxEulerAngles = new Vector3(0, 0, 360);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // First of three link properties, all named "swLink1". This one is fixed on x and z and
        // slides on y over -0.12 to 0.
        Lab3D.LinkToProperty link = new Lab3D.LinkToProperty();
        link.linkType = "LinkTypeA";
        link.linkNameSW = "swLink1";
        link.isStrong = true;
        link.position = new Vector3(0, 0, 0);
        link.xRevType = Lab3D.RevType.DingDian;
        link.yRevType = Lab3D.RevType.HuaDong;
        link.zRevType = Lab3D.RevType.DingDian;
        link.rangeMin.x = 0;
        link.rangeMin.y = -0.12f;
        link.rangeMax.y = 0;
        link._rangeMin.y = -0.12f;
        link._rangeMax.y = 0;
        link.rangeMin.z = 0;
        labObj.linkToPropertys.Add(link);

        // Second link property, of type "Position". As with the other two, UpdateLinkToPropertys
        // overwrites its position with the object's world position.
        link = new Lab3D.LinkToProperty();
        link.linkType = /*位置*/"Position";
        link.linkNameSW = "swLink1";
        link.isStrong = true;
        link.position = new Vector3(0, 0, 0);
        link.xRevType = Lab3D.RevType.DingDian;
        link.yRevType = Lab3D.RevType.HuaDong;
        link.zRevType = Lab3D.RevType.DingDian;
        link.rangeMin.x = 0;
        link.rangeMin.y = 0.0024f;
        link.rangeMax.y = 0;
        link._rangeMin.y = -0.12f;
        link._rangeMax.y = 0;
        link.rangeMin.z = 0;
        labObj.linkToPropertys.Add(link);

        // Third link property, fixed on all three axes and not checked by collider trigger.
        link = new Lab3D.LinkToProperty();
        link.linkType = "LinkTypeB";
        link.linkNameSW = "swLink1";
        link.position = base.gameObject.transform.position;
        link.xRevType = Lab3D.RevType.DingDian;
        link.yRevType = Lab3D.RevType.DingDian;
        link.zRevType = Lab3D.RevType.DingDian;
        link.rangeMin = new Vector3(0, 0, 0);
        link.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(link);

        Lab3D.AddTCBoxA(labObj, "Tou");
        labObj.isMenuEnable = true;
        // The menu has four slots; entries 0 and 1 get text here and are both set to Hide.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = /*设置*/"设置";
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = /*动力学*/"动力学";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.settingDialogName = /*设置对话框名*/"dialogYaoChi_S";
        // Once registered, the object can be found by name and GameObject lookups, and by the
        // LateUpdate scans of other objects.
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // If the canvas already has a "Message" child, it is reused; otherwise Update creates one
        // on its first run.
        Canvas = GameObject.Find("Canvas");
        if (Canvas.transform.Find("Message") != null)
        {
            Tishi = Canvas.transform.Find("Message").gameObject;
        }


        // 初始化状态栏语言
        hint1 = Lab3D.languagesDic["YaoChiTip1"];
        hint2 = Lab3D.languagesDic["YaoChiTip2"];
        hint3 = Lab3D.languagesDic["YaoChiTip3"];
        hint4 = Lab3D.languagesDic["YaoChiTip4"];
        hint5 = Lab3D.languagesDic["YaoChiTip5"];

        // Six shape rows. Column 0 rises from 0 to 0.12185; column 1 holds the value that goes
        // with each height. WorldPositionInWitchRongQiByHRStep uses this table to decide whether a
        // point lies inside a container.
        labObj.labRongQi.HRCount = 6;
        labObj.labRongQi.degStep = 6;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0 * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0007f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.0234f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0007f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.02662f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.00116f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.03004f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.00195f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.03475f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.00258f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.12185f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.0026f * initMeshScale;
        // Runs after the HR table is filled and before the HV table is set.
        labObj.labRongQi.CreatInitMesh(true, true, true);
        // Four rows mapping height to volume in mL: 0→0, 0.03→0.1, 0.0553→1, 0.11→3.
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0 * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.03f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 0.1f;
        labObj.labRongQi.HVStep[2, 0] = 0.0553f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 1;
        labObj.labRongQi.HVStep[3, 0] = 0.11f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 3;
        // With the last row's 3 mL, fMaxV becomes 3e-6. Update multiplies it by 1e6 to get back to
        // 3 before comparing it with mL values.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;   // 最大体积，单位是 L 。当前的单位是mL，要*1e-3m。总的要*1e-6L。cubeMeter

        // Reapplies the stored transform: rotation is reset to identity, then rotated by
        // eulerAngles0.
        gmeObjMain.transform.localScale = labObj.scale0;
        gmeObjMain.transform.position = labObj.position0;
        gmeObjMain.transform.rotation = Quaternion.identity;
        gmeObjMain.transform.Rotate(labObj.eulerAngles0);

        // Awake sets isRigidbody to false, so this block runs only if the flag is true by now.
        if (labObj.isRigidbody)
        {
            gmeObjMain.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            gmeObjMain.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps, refreshes the links and then calls Update directly, so contents and position are
        // set up before the first frame. Unity still calls Update again that frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Snapping happens only for layer 8 and only while the mouse is up.
        if (base.gameObject.layer != 8)
        {
            return;
        }
        if (Lab3D.mouseState != (int)Lab3D.RONGQI_STATE.MOUSE_UP)
        {
            return;
        }
        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {
            LabObjectChem labX = Lab3D.labObjs[i] as LabObjectChem;
            if (labX == null)
            {
                continue;
            }
            // Targets are objects whose names start with Balance (only when not isZhenDang),
            // Hammer or ShuiChi. Any entry that is not a LabObjectChem is skipped.
            bool isTarget = (labX.name.StartsWith("Balance") && !labX.labRongQi.isZhenDang)
                || labX.name.StartsWith("Hammer")
                || labX.name.StartsWith("ShuiChi");
            if (!isTarget)
            {
                continue;
            }
            // The first target in list order within 0.015 on x wins. For example, x = 0.512 near a
            // target at 0.500 gives a difference of 0.012, so x becomes 0.500 and y and z stay the
            // same.
            if (Mathf.Abs(base.gameObject.transform.position.x - Lab3D.labObjs[i].gmeObj.transform.position.x) < 0.015f)
            {
                base.gameObject.transform.position = new Vector3(Lab3D.labObjs[i].gmeObj.transform.position.x, base.gameObject.transform.position.y, base.gameObject.transform.position.z);
                return;
            }
        }
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        RaycastHit hit;

        // 未满且松开鼠标时，从所在容器吸取液体
        if (labObj.chemContainer.fMaxV * 1e6f - labObj.labRongQi.liquidV > 0.05f && Lab3D.mouseState == (int)Lab3D.RONGQI_STATE.MOUSE_UP)
        {
            // Finds the container whose HR shape holds this object's position, and outputs the
            // water value for that spot in fWater.
            parentLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.transform.position, out fWater);
            // Drawing is skipped for a sealed or isZhenDang container, and in scene "SceneCaoZuo"
            // for a Balance container that holds "HuoHongYP".
            if (parentLab != null && !parentLab.chemContainer.isMiFeng && !parentLab.labRongQi.isZhenDang
                && !(Lab3D.currentSceneName == /*操作区*/"SceneCaoZuo" && parentLab.name.StartsWith("Balance") && parentLab.chemContainer.GetYPIndex(/*火红*/"HuoHongYP") != -1))
            {
                // Free room in mL less 0.0103. With capacity 3 and 1.0 already held, this gives
                // 1.9897; a negative result is clamped to 0.
                float volume = labObj.chemContainer.fMaxV * 1e6f - 0.0103f - labObj.chemContainer.all_yeti_tiji;
                if (volume < 0)
                {
                    volume = 0;
                }
                // This runs every frame while the conditions hold, and both containers are marked
                // for a full redraw after each transfer.
                if (fWater < 0)
                {
                    isXiQu = true;
                    LabRongQi.SendYaoPin(YanWuManage.inst.YP_CHEMICAL, parentLab.chemContainer, labObj.chemContainer, volume);
                    labObj.labRongQi.isReDrawAll = true;
                    parentLab.labRongQi.isReDrawAll = true;
                }
            }
        }

        // Edge detection: a press fires only when last frame was not MOUSE_DOWN, and a release
        // only when last frame was not MOUSE_UP.
        if (jiaoTou.layer == LayerMask.NameToLayer("Dismantle"))
        {
            if (lastMouseState != (int)Lab3D.RONGQI_STATE.MOUSE_DOWN && Lab3D.mouseState == (int)Lab3D.RONGQI_STATE.MOUSE_DOWN)
            {
                OnPointDown();
            }
            else if (lastMouseState != (int)Lab3D.RONGQI_STATE.MOUSE_UP && Lab3D.mouseState == (int)Lab3D.RONGQI_STATE.MOUSE_UP)
            {
                OnPointUp();
            }
        }

        if (_InDianDi)  // 如果在点滴
        {
            // The first drop waits 0.5 s after the press. After that, drops follow every
            // fDianDiStep (0.5 s).
            if (Time.time - startTime > 0.5f && Time.time - fDianDiTime > fDianDiStep)
            {
                OnDianDi();
                fDianDiTime = Time.time;
            }
            // If the clip is frozen, it starts playing forward from normalized time 0.02.
            if (JiaoTouClip.speed == 0)
            {
                JiaoTouClip.speed = 1;
                JiaoTouClip.Play("JiaoTouDiGuan", 0, 0.02f);
                JiaoTouClip.SetFloat("speedClip", 1);
            }
        }

        // Counts the hint time down by the frame time and stops at 0.
        if (time_TiShi > 0)
        {
            time_TiShi -= Time.deltaTime;
            if (time_TiShi <= 0)
            {
                time_TiShi = 0;
            }
        }

        // Creates the message object on the canvas at anchored (0, 38.9) with local z 0 and scale
        // 1, and starts it with no message.
        if (Tishi == null)
        {
            Tishi = Instantiate(Resources.Load("MessagePrefab"), new Vector3(0, 38.9f, 0), Quaternion.identity) as GameObject;
            Tishi.name = "Message";
            Tishi.transform.parent = Canvas.transform;
            Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 38.9f, 0);
            Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0);
            Tishi.transform.localScale = new Vector3(1, 1, 1);
            Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
        }

        // Stored after the edge checks, so the next frame compares against this frame's state.
        lastMouseState = Lab3D.mouseState;

        //碰撞检测
        if (jiaoTou.layer == LayerMask.NameToLayer("Dismantle"))
        {
            // Casts 0.5 down from this object against the "JiaoTou" and "chem_barrier" layers to
            // decide whether a shown hint should be cleared.
            Vector3 v = labObj.gmeObj.transform.position;
            int layerMask = 1 << LayerMask.NameToLayer("JiaoTou");
            int layerJiaoBan = 1 << LayerMask.NameToLayer("chem_barrier");
            layerMask |= layerJiaoBan;
            if (Physics.Raycast(new Ray(v, Vector3.down), out hit, 0.5f, layerMask))
            {
                GameObject gme = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
                LabObjectChem lab = Lab3D.FindLabObjectByGameObject(gme) as LabObjectChem;
                if (lab != null)
                {
                    float water = 0;
                    LabObjectChem waterLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, v, out water);

                    // 移到其他容器上时关闭提示
                    if (GmeTmpYiqi != null && gme != GmeTmpYiqi && Tishi != null && time_TiShi > 0)
                    {
                        Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
                        time_TiShi = 0;
                    }

                    // The hint is also cleared when this object sits inside a different container
                    // whose "JiaoTou" child is active and it holds more than 0.01 of liquid.
                    if (waterLab != null)
                    {
                        GameObject waterJiaoTou = Lab3D.GetChildGameObjectByName(waterLab.gmeObj, "JiaoTou");
                        if ((object)waterLab != (object)lab && waterJiaoTou.activeSelf
                            && labObj.chemContainer.all_yeti_tiji > 0.01f && Tishi != null && time_TiShi > 0)
                        {
                            Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
                            time_TiShi = 0;
                        }
                    }
                }
            }
        }

        if (!_InDianDi)
        {
            if (isXiQu)
            {
                //吸取后动画反向播放
                JiaoTouClip.speed = 1;
                // Jumps to the end of the clip, applies that pose at once with Update(0), then
                // plays it backward at speedClip -1.
                JiaoTouClip.Play("JiaoTouDiGuan", 0, 1);
                JiaoTouClip.Update(0);
                JiaoTouClip.SetFloat("speedClip", -1);
                isXiQu = false;
            }

            // Once playback reaches normalized time 0 or below, the clip is parked at its start,
            // frozen, with speedClip 1.5 ready for the next forward play.
            AnimatorStateInfo stateInfo = JiaoTouClip.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.normalizedTime <= 0)
            {
                JiaoTouClip.Play("JiaoTouDiGuan", 0, 0);
                JiaoTouClip.SetFloat("speedClip", 1.5f);
                JiaoTouClip.speed = 0;
            }
        }

        // With exactly one link, any rotation is reset to zero.
        if (labObj.linkedTos.Count == 1 && base.transform.eulerAngles != Vector3.zero)
        {
            base.transform.eulerAngles = Vector3.zero;
        }

        // Cleared every frame, so this container is not treated as sealed by the later checks.
        labObj.chemContainer.isMiFeng = false;
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // While the object is on the "Dismantle" layer and the mouse is down, any rigidbody is
        // stopped and put to sleep. Otherwise its gravity and kinematic flags are restored and
        // only vertical velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Dismantle") && Lab3D.mouseState == (int)Lab3D.RONGQI_STATE.MOUSE_DOWN)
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

        // Order matters here: link positions are refreshed, links are resolved, the transform
        // follows them, it is clamped, and the link positions are refreshed again so they match
        // the clamped pose.
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);    // 这里是用于更新位置等，依赖于Update顺序

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnPointDown()
    {
        // No drop is spawned here. Update spawns the first timed drop once 0.5 s have passed since
        // this time and since the last drop, for example a press at t = 10 gives a drop just after
        // t = 10.5.
        startTime = Time.time;

        _InDianDi = true;

        Lab3D.isMouseCtrlButton = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnPointUp()
    {
        _InDianDi = false;
        // The release always tries one more drop, so a click shorter than 0.5 s still gives a
        // single drop when OnDianDi finds a target.
        OnDianDi();

        // Moving the child off "Dismantle" stops Update's edge tracking; it goes to "Chem" instead
        // when ShowLine.lastUseObj is this child.
        jiaoTou.layer = LayerMask.NameToLayer("Default");

        if (JiaoTouClip != null && JiaoTouClip.speed != 0)
        {
            // A forward-playing clip jumps to its end and runs back at double speed. One that is
            // at or below 0.05 is parked frozen at its start.
            if (JiaoTouClip.GetFloat("speedClip") > 0)//让动画播完再播回去
            {
                JiaoTouClip.Play("JiaoTouDiGuan", 0, 1);
                //动画方向反转
                JiaoTouClip.SetFloat("speedClip", -2);
            }

            AnimatorStateInfo stateInfo = JiaoTouClip.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.normalizedTime <= 0.05f)
            {
                JiaoTouClip.Play("JiaoTouDiGuan", 0, 0);
                JiaoTouClip.SetFloat("speedClip", 1);
                JiaoTouClip.speed = 0;
            }
        }

        if (ShowLine.lastUseObj == jiaoTou)
        {
            jiaoTou.layer = LayerMask.NameToLayer("Chem");
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDianDi()//点滴
    {
        // Nothing drips while a dialog is open.
        if (Lab3D.isShowingDialog)
        {
            return;
        }

        Lab3D.isMouseCtrlButton = true;

        // The drop source is the last selected object, not necessarily this one. The ray is cast
        // 0.5 straight down from its position.
        LabObjectChem fromLab = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;      // 需要倒的瓶子
        if (fromLab == null)
        {
            return;
        }

        Vector3 v = fromLab.gmeObj.transform.position;
        RaycastHit hit;
        int layerMask = 1 << LayerMask.NameToLayer("JiaoTou");

        int layerJiaoBan = 1 << LayerMask.NameToLayer("chem_barrier");
        layerMask |= layerJiaoBan;
        if (!Physics.Raycast(new Ray(v, Vector3.down), out hit, 0.5f, layerMask))
        {
            return;
        }

        GameObject gme = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
        LabObjectChem toLab = Lab3D.FindLabObjectByGameObject(gme) as LabObjectChem;      // 倒进去的瓶子
        float water;

        if (toLab == null)
        {
            return;
        }

        // Remembered so Update can clear the hint once the object moves over another container.
        GmeTmpYiqi = gme;
        water = 0;
        LabObjectChem waterLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(fromLab, v, out water);
        GameObject waterJiaoTou = null;
        if (waterLab != null)
        {
            waterJiaoTou = Lab3D.GetChildGameObjectByName(waterLab.gmeObj, "JiaoTou");
        }

        // When the source point lies inside the hit container itself, or inside one whose
        // "JiaoTou" child is inactive, hints are shown instead of the normal drop, unless the
        // scene is "SceneCaoZuo" and the source name starts with "Tou". This branch always
        // returns.
        if (waterLab != null && ((object)waterLab == (object)toLab || !waterJiaoTou.activeSelf)
            && !(Lab3D.currentSceneName == /*操作区*/"SceneCaoZuo" && fromLab.name.StartsWith("Tou")))
        {
            String str1;

            // The hint counts as showing for shiJian (4 s).
            time_TiShi = shiJian;
            Tishi.GetComponent<_Message_S>().ShowMessage(hint1, 0);

            string hitName = hit.transform.name;
            // For example, a hit named "ZhuiXingPing_1_05" has 14 leading characters equal to
            // "ZhuiXingPing_1": the hint is cleared, a drop is spawned if the source holds more
            // than 0.01, and then the check below shows hint2.
            if (hitName.Length > 14)
            {
                string name = hitName.Substring(0, 14);
                if (name == "ZhuiXingPing_1" || name == "PingB" || name == "PingC" || name == "PingD")
                {
                    if (Tishi != null && time_TiShi > 0)
                    {
                        Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
                        time_TiShi = 0;
                    }

                    if (fromLab.chemContainer.all_yeti_tiji > 0.01f)
                    {
                        //创建水滴
                        GameObject run = Instantiate(Resources.Load("ShuiZhu"), v, Quaternion.identity) as GameObject;
                        run.GetComponent<MeshRenderer>().material.color = new Color(fromLab.labRongQi.liquidColor.r, fromLab.labRongQi.liquidColor.g, fromLab.labRongQi.liquidColor.b, 0.5f);
                        _ShuiDi_S js = run.GetComponent<_ShuiDi_S>();
                        js.startPosition = v;
                        js.endPosition = new Vector3(hit.point.x, toLab.gmeObj.transform.TransformPoint(toLab.labRongQi.cutPlanePosition).y, hit.point.z);
                        js.from = fromLab;
                        js.to = toLab;
                    }
                }
            }

            if (hitName.Length > 12 && hitName.Substring(0, 12) == /*锥形瓶*/"ZhuiXingPing")
            {
                time_TiShi = shiJian;
                Tishi.GetComponent<_Message_S>().ShowMessage(hint2, 0);
            }

            if (hitName.Length > 9 && hitName.Substring(0, 9) == "Hammer")
            {
                time_TiShi = shiJian;
                Tishi.GetComponent<_Message_S>().ShowMessage(hint3, 0);
            }

            if (hitName.Length > 7)
            {
                str1 = hitName.Substring(0, 7);
                if (str1 == /*位置*/"Position")
                {
                    time_TiShi = shiJian;
                    Tishi.GetComponent<_Message_S>().ShowMessage(hint4, 0);
                }
                else if (str1 == "Balance")
                {
                    time_TiShi = shiJian;
                    Tishi.GetComponent<_Message_S>().ShowMessage(hint5, 0);
                }
            }
            return;
        }

        // No drop is spawned into a container flagged isTalmeRel or isDaoZhi, or into a Balance
        // whose first intDates value exceeds 2 in magnitude.
        if (toLab.labRongQi.isTalmeRel)  // 如果是清倒的东西
        {
            return;
        }

        if (toLab.labRongQi.isDaoZhi)
        {
            return;
        }

        if (toLab.name.StartsWith("Balance") && Mathf.Abs(toLab.intDates[0]) > 2f)
        {
            return;
        }

        // The source needs more than 0.01 of liquid.
        if (!(fromLab.chemContainer.all_yeti_tiji > 0.01f))
        {
            return;
        }

        //创建水滴
        GameObject drop = Instantiate(Resources.Load("ShuiZhu"), v, Quaternion.identity) as GameObject;
        drop.GetComponent<MeshRenderer>().material.color = new Color(fromLab.labRongQi.liquidColor.r, fromLab.labRongQi.liquidColor.g, fromLab.labRongQi.liquidColor.b, 0.5f);
        _ShuiDi_S shuiDi = drop.GetComponent<_ShuiDi_S>();
        shuiDi.startPosition = v;
        // The drop aims at the target's cut plane height in world space, at the hit's x and z.
        shuiDi.endPosition = new Vector3(hit.point.x, toLab.gmeObj.transform.TransformPoint(toLab.labRongQi.cutPlanePosition).y, hit.point.z);
        shuiDi.from = fromLab;
        shuiDi.to = toLab;

        // For this target the end height depends on the horizontal offset. An offset of 0.0233
        // gives a = 0.0213, so the local height is 0.083 + 0.0213 / 0.0413 × 0.063 ≈ 0.1155. An
        // offset of 0.002 or less uses the cut plane height.
        if (gme.name.StartsWith("YanPing_1L11L"))
        {
            float a = Mathf.Abs(v.x - gme.transform.position.x) - 0.002f;
            if (a > 0)
            {
                float height = 0.083f + a / 0.0413f * 0.063f;
                shuiDi.endPosition = new Vector3(hit.point.x, toLab.gmeObj.transform.TransformPoint(new Vector3(toLab.labRongQi.cutPlanePosition.x, height, toLab.labRongQi.cutPlanePosition.z)).y, hit.point.z);
            }
            else
            {
                shuiDi.endPosition = new Vector3(hit.point.x, toLab.gmeObj.transform.TransformPoint(toLab.labRongQi.cutPlanePosition).y, hit.point.z);
            }
        }
        else if (gme.name.StartsWith("PingE") && Lab3D.currentSceneName == "SceneB")
        {
            shuiDi.endPosition = hit.point;
        }

        // A spawned drop also clears any hint still showing.
        if (Tishi != null && time_TiShi > 0)
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
            time_TiShi = 0;
        }
    }




    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Copies the current world position into every link property, so objects linked to this
        // one read its latest position. It runs several times per frame, around each step that
        // moves the object.
        foreach (var a in labObj.linkToPropertys)
        {
            a.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Skipped while the object is being dragged, so the link does not pull it back.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Dismantle") && Lab3D.mouseState == (int)Lab3D.RONGQI_STATE.MOUSE_DOWN)
        {
            return;
        }

        foreach (var link in labObj.linkedTos)
        {
            if (link.linkType != /*锁住*/"Lock")
            {
                // Follows the linked property's position plus the stored offset, raised by 0.0033.
                labObj.gmeObj.transform.position = link.linkByProperty.position + link.relativePosition+new Vector3(0,0.0033f,0);

                if (link.linkType == /*位置*/"Position" && base.transform.eulerAngles == Vector3.zero)
                {
              
                    // An unrotated object on a "Position" link copies the negated Euler angles of
                    // another Players object whose name starts with "Tou" and that lies within
                    // 0.01. If none is found, it tilts 20 degrees about z.
                    int touSearchResult=1;
                    foreach (GameObject player in Lab3D.Players)
                    {
                        if (player == labObj.gmeObj)
                        {
                            continue;
                        }
                        float dis = Mathf.Abs(Vector3.Distance(player.transform.position, base.transform.position));
                        if (dis < 0.01f && player.name.StartsWith("Tou"))
                        {
                            labObj.gmeObj.transform.eulerAngles = player.transform.eulerAngles * (-1);
                            touSearchResult=2;
                            break;
                        }
                    }
                    if (touSearchResult == 1)
                    {
                        labObj.gmeObj.transform.eulerAngles = new Vector3(0, 0, 20);
                    }
                         
                }


            }
            else
            {
                // On a "Lock" link, z is aligned with the locked object, found by guid, while on
                // the "Dismantle" layer or with only one link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Dismantle") || labObj.linkedTos.Count == 1)
                {
                    GameObject gmeTank = Lab3D.FindLabObjectByGuid(link.guid).gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTank.transform.position.z);
                }
            }
        }

    }


}
