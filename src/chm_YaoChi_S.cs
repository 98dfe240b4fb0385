/*
 * A draggable lab tool that registers itself with Lab3D, takes a solid from one container and
 * pours it into another. While it is dragged on the TriggerByAutoLink layer, Update checks
 * CollideByYaoChi and places the detached YaoChiInChild preview at the pose the tool will take. On
 * mouse release, the isAddYP or isDelYP flag starts the GetYP, DelYP or DelYPToShaoBei coroutine.
 * While PS plays, Update moves mass each frame from this object's chemContainer into labAddYPByYC,
 * and LateUpdate culls particles against the target's geometry. gmeRongQi, YPname, YPZhiLiangInYC
 * and zhiLiang are shared between Update and the coroutines, so a pour must finish before the next
 * one starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Awake builds and registers the LabObjectChem record. Start fills its container tables and calls
/// Update once. Update runs the drag, release, pour, mass and link logic each frame, and LateUpdate
/// trims particles during a pour.
/// </summary>
public class chm_YaoChi_S : MonoBehaviour
{

    /// <summary>
    /// The same object as gameObject, kept in a field because it is renamed in Awake and moved by
    /// iTween in the coroutines.
    /// </summary>
    private GameObject gmeObjMain;
    private LabObjectChem labObj;
    /// <summary>
    /// Child whose name starts with "Panel"; Update switches its MeshRenderer shadow casting on or
    /// off every frame.
    /// </summary>
    private GameObject gmeBody;
    private GameObject gmeChild;

    /// <summary>
    /// Stopped in Awake and Start. Only the dump coroutines play it, and its playing state is what
    /// turns on the per-frame transfer in Update and the particle culling in LateUpdate.
    /// </summary>
    public ParticleSystem PS;

    private string YPname;//加药品名称
    /// <summary>
    /// A value of 0 means not yet sampled. Update reads it from chemContainer.yp_zhiliang on the
    /// first playing frame, and both dump coroutines set it back to 0 when they finish.
    /// </summary>
    private float YPZhiLiangInYC = 0;//药池中药品质量
    /// <summary>
    /// Set while hovering a Yao_YeHuaXiDai source and consumed once on mouse release to start
    /// GetYP; isDelYP does the same for the dump coroutines.
    /// </summary>
    private bool isAddYP = false;
    private bool isDelYP = false;

    /// <summary>
    /// Current target or source object. Update sets it to null when the touched object is not
    /// allowed, and the coroutines read it after their waits.
    /// </summary>
    private GameObject gmeRongQi;//加药品的容器
    /// <summary>
    /// Lab object that receives the poured mass each frame while PS plays.
    /// </summary>
    private LabObjectChem labAddYPByYC;//加药品容器
    /// <summary>
    /// Passed by ref to labRongQi.DrawAll every frame together with the granule array.
    /// </summary>
    private GameObject gmeLiquidMesh, gmeGasMesh, gmeSolidMesh, gmeSolidMeshFenMo;
    private GameObject[] gmeSolidMeshKeLi;
    /// <summary>
    /// Marks that a preview pose was set, so the reset branch in Update runs once when
    /// CollideByYaoChi becomes null. It is also cleared while pouring, so losing the contact
    /// mid-pour does not drop gmeRongQi.
    /// </summary>
    private bool isFirstChangePosition;//是否第一次改变位置

    //能添加的药品
    private string[] CanAddYPByYC;
    //用到的Controller
    private GameObject Controller_right, Controller_left;

    /// <summary>
    /// Detached from the hierarchy in Awake so it can be posed on its own as a preview. On release
    /// its position and rotation are copied onto the main object.
    /// </summary>
    private GameObject YaoChiInChild;//子物体药池总集
    /// <summary>
    /// Not assigned in this class. Update only acts on it while it is also one of Lab3D.Players.
    /// </summary>
    public GameObject CollideByYaoChi;
    private bool isFirstChose = false;

    /// <summary>
    /// When true, an upright Yao_AoXiDai target shows hint1 instead of a preview, and pouring into
    /// a Yao_AoXiDai rotates that container back to zero.
    /// </summary>
    public bool isNeedQingXie;
    /// <summary>
    /// Lets the tool take from a Yao_YeHuaXiDai other than lastGet; GetYP clears it after a take
    /// that moves material.
    /// </summary>
    public bool isQingLi = false;

    /// <summary>
    /// Set on each release that starts GetYP, so the same source can be entered again without
    /// isQingLi.
    /// </summary>
    GameObject lastGet;//最后获取的物品
    /// <summary>
    /// Running total of grams added to granule-type targets, capped at YPZhiLiangInYC; each dump
    /// coroutine resets it to 0 when it starts.
    /// </summary>
    float zhiLiang = 0;//加药品到器皿中的质量，进度

    private string hint1;
    private string hint2;

    /// <summary>
    /// //////////////////初始化/////////////////////
    /// </summary>
    private void Awake()
    {
        // After renaming it gets a unique numbered name that other lab code finds it by.
        gmeObjMain = gameObject;
        gmeObjMain.name = Lab3D.names.objName + Lab3D.ObjNameNO++;//重命名物体

        //可以添加的药品
        CanAddYPByYC = new string[9];
        // Update matches these entries as name prefixes with StartsWith, so numbered instance
        // names such as "Yao_Zha3" still match.
        CanAddYPByYC[0] = "Yao_SiXiDai";
        CanAddYPByYC[1] = "Yao_AoXiDai";
        CanAddYPByYC[2] = "Yao_XieHuaXivDai";
        CanAddYPByYC[3] = "Solid_Er";
        CanAddYPByYC[4] = "Yao_YuanZiFengDai";
        CanAddYPByYC[5] = "Yao_YeHuaXiDai";
        CanAddYPByYC[6] = "Yao_Jiang";
        CanAddYPByYC[7] = "Yao_Zha";
        CanAddYPByYC[8] = "Yao_XiaoSu";

        #region 组织父子物体
        // Body mesh used only for the shadow toggle at the end of Update.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Panel");
        gmeChild = gmeObjMain.transform.GetChild(0).gameObject;//找出第一个子物体
        YaoChiInChild = Lab3D.GetChildGameObjectByName(base.gameObject, "YaoChiInChild");//获取子物体中的药池整体
        // It is deactivated first and then unparented. Because SetParent(null) keeps the world
        // pose, the preview starts where it was and no longer follows this object.
        YaoChiInChild.SetActive(false);
        YaoChiInChild.transform.SetParent(null);
        // No pour may run before a coroutine plays the system.
        PS.Stop();
        #endregion

        #region 特有属性
        //分墨对象
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Liquid");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Gas");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Solid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidFenMo");
        // Ten slots, looked up as SolidKeLi_0 through SolidKeLi_9, filled by prefix match.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidKeLi_" + i);
        #endregion

        #region LabObject
        {
            // Describes this object to the Lab3D framework; it becomes findable through Lab3D
            // lookups once it is added at the end of this block.
            labObj = new LabObjectChem();

            labObj.gmeObj = gmeObjMain;
            labObj.name = gmeObjMain.name;
            labObj.parentName = "";
            labObj.prefabName = "Prefabs/Chem/YaoChi_S";
            labObj.type = Lab3D.staticPNames.chm_YaoChi_S;
            // Captures the scene pose so that Start can reapply it.
            labObj.position0 = base.transform.position;
            labObj.eulerAngles0 = base.transform.eulerAngles;
            labObj.scale0 = base.transform.localScale;
            labObj.isCastShadows = true;

            // There is no rigidbody, so the gravity and kinematic flags are not applied in Start.
            // The mass starts at 0 and is rebuilt every Update.
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;

            labObj.mass = 0;

            labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
            // Position is clamped to the desktop box by FixPosition, with the minimum height
            // raised by 0.003 above desktopMin.y.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.003f, Lab3D.labScene.desktopMin.z);
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

            // A single link-to point. Its position is overwritten with the object's position on
            // every UpdateLinkToPropertys call.
            Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty();
            linkTo.linkType = Lab3D.staticPNames.MenuTriggerDown;
            linkTo.linkNameSW = "Yao_AoXiDai";
            linkTo.position = base.gameObject.transform.position;
            linkTo.xRevType = Lab3D.RevType.DingDian;
            linkTo.yRevType = Lab3D.RevType.DingDian;
            linkTo.zRevType = Lab3D.RevType.DingDian;
            linkTo.rangeMin = new Vector3(0, 0, 0);
            linkTo.isCheckByColliderTrigger = false;
            labObj.linkToPropertys.Add(linkTo);

            Lab3D.AddTCBoxA(labObj, Lab3D.staticPNames.chm_YaoChi_S);

            labObj.isMenuEnable = true;
            labObj.labMenu = new LabMenu();
            labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
            // Two menu slots are allocated and only the first is filled here.
            labObj.labMenu.iCount = 2;
            labObj.labMenu.strMenu = new string[2];
            labObj.labMenu.iMenuState = new int[2];
            labObj.labMenu.strMenu[0] = "Menu";
            labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

            // After this line, FindLabObjectByGameObject and the mass loops of other objects can
            // see this record.
            Lab3D.labObjs.Add(labObj);
        }
        #endregion
    }


    /// <summary>
    /// ////////////////初始化/////////////////////-----end
    /// </summary>
    private void Start()
    {
        // Read once. hint1 is shown for an upright Yao_AoXiDai target and hint2 when a
        // Yao_YeHuaXiDai source is refused.
        hint1 = Lab3D.languagesDic[LanguageHint.right_key];
        hint2 = Lab3D.languagesDic[LanguageHint.right_key_2];

        #region LabRongQi
        // Both step tables are filled in Start, and the first one is filled before CreatInitMesh
        // is called.
        labObj.labRongQi.HRCount = 5;
        labObj.labRongQi.degStep = 6;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.0012f;
        labObj.labRongQi.HRStep[0, 1] = 0.0035f;
        labObj.labRongQi.HRStep[1, 0] = 0.0020f;
        labObj.labRongQi.HRStep[1, 1] = 0.0060f;
        labObj.labRongQi.HRStep[2, 0] = 0.0030f;
        labObj.labRongQi.HRStep[2, 1] = 0.0081f;
        labObj.labRongQi.HRStep[3, 0] = 0.0040f;
        labObj.labRongQi.HRStep[3, 1] = 0.0112f;
        labObj.labRongQi.HRStep[4, 0] = 0.0050f;
        labObj.labRongQi.HRStep[4, 1] = 0.0135f;
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 6;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.0013f;
        labObj.labRongQi.HVStep[0, 1] = 0.1f;
        labObj.labRongQi.HVStep[1, 0] = 0.0020f;
        labObj.labRongQi.HVStep[1, 1] = 0.3f;
        labObj.labRongQi.HVStep[2, 0] = 0.0030f;
        labObj.labRongQi.HVStep[2, 1] = 1.5f;
        labObj.labRongQi.HVStep[3, 0] = 0.0035f;
        labObj.labRongQi.HVStep[3, 1] = 2.7f;
        labObj.labRongQi.HVStep[4, 0] = 0.0042f;
        labObj.labRongQi.HVStep[4, 1] = 4.2f;
        labObj.labRongQi.HVStep[5, 0] = 0.0045f;
        labObj.labRongQi.HVStep[5, 1] = 7.5f;
        // The maximum volume is the last HVStep value scaled by 1e-6; with 7.5 that gives 7.5e-6.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        #endregion

        LabRongQi.initGasDX(labObj.chemContainer);//初始化气体对象
        PS.Stop();
        PS.Clear();

        // Resets to the pose captured in Awake. Starting from identity, Rotate by eulerAngles0
        // gives the same result as assigning those Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the reset pose to the desktop limits before the first Update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Running Update directly lets meshes, mass and links be computed before the first regular
        // frame.
        Update();
    }


    private void LateUpdate()
    {
        #region 燃烧
        // LateUpdate runs after all Update calls, so particles are checked against the container's
        // pose for this frame.
        if (PS.isPlaying)
        {
            FenMoXiuZhengInRongQi(PS, gmeRongQi);
        }
        #endregion
    }


    /// <summary>
    /// UnityUpdata
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Update()
    {
        #region 动画进行中
        // While an iTween animation is attached, moving the object to layer 0 takes it off the
        // TriggerByAutoLink layer, so the drag branch below is skipped until the animation ends.
        if (GetComponent<iTween>() != null)
        {
            gmeObjMain.layer = 0;
            if (ShowLine.UseObj == base.gameObject)
                ShowLine.IsResUse = true;
            if (gmeRongQi != null)
            {
                gmeRongQi.layer = 0;
                if (ShowLine.UseObj == gmeRongQi)
                    ShowLine.IsResUse = true;
            }
        }
        #endregion

        // Controllers are looked up by name only while both references are null.
        if (CameraMain_S.IsVR)
        {
            if (Controller_right == null)
            {
                if (Controller_left == null)
                {
                    Controller_left = GameObject.Find("Controller_L");
                    Controller_right = GameObject.Find("Controller_right");
                }
            }
        }

        //当是鼠标左键拖拽物体时，让药池自适应添加关联物体
        if (gmeObjMain.layer == LayerMask.NameToLayer("TriggerByAutoLink") && Lab3D.mouseState == MouseState.Dragging)
        {
            // Applies a fixed 80 degree tilt once when isFirstChose is true.
            if (isFirstChose)
            {
                gmeObjMain.transform.eulerAngles = new Vector3(0, 0, 80);
                isFirstChose = false;
            }

            if (CollideByYaoChi != null)
            {
                // The loop only confirms that CollideByYaoChi is in Lab3D.Players; the break at
                // the end handles the first match only.
                foreach (GameObject iPlayer in Lab3D.Players)
                {
                    if (CollideByYaoChi != iPlayer)
                        continue;

                    #region 判断能否添加药品
                    // Any object whose name starts with "GeZiChi" is rejected even when it matches
                    // a prefix.
                    bool isCanAddYP = false;
                    LabObjectChem labMy = null;
                    foreach (string iName in CanAddYPByYC)
                    {
                        if (CollideByYaoChi.name.StartsWith(iName) && !CollideByYaoChi.name.StartsWith("GeZiChi"))
                        {
                            labMy = Lab3D.FindLabObjectByGameObject(CollideByYaoChi) as LabObjectChem;
                            isCanAddYP = true;
                            break;
                        }
                    }
                    #endregion

                    // labMy is only read when isCanAddYP is true, thanks to short-circuit
                    // evaluation. A sealed (isMiFeng) or unlisted object clears every pending
                    // action.
                    if (!isCanAddYP || labMy.chemContainer.isMiFeng)
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
                    }
                    else if (isHaveSolid())
                    {
                        #region 向容器添加药品
                        // Reached when this object holds any substance with wutai "g", so the
                        // touched object is treated as a target to pour into.
                        if (CollideByYaoChi.name.StartsWith("Yao_SiXiDai") || CollideByYaoChi.name.StartsWith("Yao_Jiang")
                            || CollideByYaoChi.name.StartsWith("Yao_Zha") || CollideByYaoChi.name.StartsWith("Yao_XiaoSu"))
                        {
                            // Only a target whose local z angle reads within 0.01 degrees of 0
                            // gets a preview.
                            if (Mathf.Abs(CollideByYaoChi.transform.localEulerAngles.z - 0f) <= 0.01f)
                            {
                                Vector3 posYaoChi = Vector3.zero;
                                if (CollideByYaoChi.name.StartsWith("Yao_SiXiDai"))
                                {
                                    // Preview height scales with the child's x scale relative to
                                    // 0.513. For example, a localScale.x of 1.026 gives scale 2
                                    // and a height offset of 0.24.
                                    float scale = CollideByYaoChi.transform.Find("Yao_SiXiDai").localScale.x / 0.513f;
                                    posYaoChi = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, scale * 0.12f + CollideByYaoChi.transform.position.y, 0);
                                }
                                else if (CollideByYaoChi.name.StartsWith("Yao_Jiang"))
                                {
                                    posYaoChi = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, CollideByYaoChi.transform.position.y + 0.02f, 0);
                                }
                                else if (CollideByYaoChi.name.StartsWith("Yao_XiaoSu"))
                                {
                                    posYaoChi = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, CollideByYaoChi.transform.position.y + 0.04f, 0);
                                }
                                else
                                {
                                    posYaoChi = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, CollideByYaoChi.transform.position.y + 0.02f, 0);
                                }

                                labAddYPByYC = Lab3D.FindLabObjectByGameObject(CollideByYaoChi) as LabObjectChem;
                                // All four granule cases place the preview 0.013 to the left with
                                // z set to 0, tilted 15 degrees.
                                YaoChiInChild.transform.position = posYaoChi;
                                YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, 15);
                                YaoChiInChild.SetActive(true);
                                isDelYP = true;
                                isFirstChangePosition = true;
                                gmeRongQi = CollideByYaoChi;
                            }
                        }
                        else if (CollideByYaoChi.name.StartsWith("Yao_AoXiDai") && Mathf.Abs(CollideByYaoChi.transform.rotation.z) < 0.01f && isNeedQingXie)
                        {
                            // Reuses a Message child under Canvas if one exists, otherwise
                            // instantiates the prefab from Resources and parents it to Canvas.
                            GameObject message = Lab3D.GetChildGameObjectByName(GameObject.Find("Canvas"), "Message");
                            if (message == null)
                            {
                                message = Instantiate(Resources.Load("Prefabs/Message")) as GameObject;
                                message.transform.SetParent(GameObject.Find("Canvas").transform);
                            }
                            // Here rotation.z is the quaternion component, not degrees, so the
                            // test above means the target is nearly unrotated about z.
                            message.GetComponent<_Message_S>().ShowMessage(hint1, 0);
                        }
                        else
                        {
                            // For other targets, the preview sits at the target's FuBing_SangShi
                            // child.
                            YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "FuBing_SangShi").transform.position;
                            gmeRongQi = CollideByYaoChi;
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                            isFirstChangePosition = true;
                            // The preview mirrors the target's tilt. For example, a z of 30 on an
                            // isTalmeRel target gives (0, 180, 60), while a z of 120 on a plain
                            // target gives (0, 0, 210).
                            if (labMy.labRongQi.isTalmeRel || (labMy.gmeObj.name.StartsWith("Yao_AoXiDai") && labMy.gmeObj.transform.localEulerAngles.z <= 90))
                                YaoChiInChild.transform.localEulerAngles = new Vector3(0, 180, 90 - gmeRongQi.transform.localEulerAngles.z);
                            else
                                YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, gmeRongQi.transform.localEulerAngles.z + 90);
                            isDelYP = true;
                            YaoChiInChild.SetActive(true);
                        }
                        #endregion
                    }
                    else if (CollideByYaoChi.name.StartsWith("Yao_YeHuaXiDai"))
                    {
                        #region 从试剂瓶获取药品
                        // A source is accepted when isQingLi is set or when it is the one last
                        // taken from.
                        if (isQingLi || lastGet == CollideByYaoChi)
                        {
                            YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "FuBing_SangShi").transform.position;
                            // The take preview is tilted 70 degrees at the source's FuBing_SangShi
                            // child.
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, 70);
                            YaoChiInChild.SetActive(true);
                            isAddYP = true;
                            isFirstChangePosition = true;
                            gmeRongQi = CollideByYaoChi;
                        }
                        else
                        {
                            GameObject message = Lab3D.GetChildGameObjectByName(GameObject.Find("Canvas"), "Message");
                            if (message == null)
                            {
                                message = Instantiate(Resources.Load("Prefabs/Message")) as GameObject;
                                message.transform.SetParent(GameObject.Find("Canvas").transform);
                            }
                            message.GetComponent<_Message_S>().ShowMessage(hint2, 0);
                        }
                        #endregion
                    }
                    // Stops after the first matching player.
                    break;
                }
            }
            else if (isFirstChangePosition)
            {
                #region 设置节点的初始位置和状态
                // Runs once after contact ends, because isFirstChangePosition is cleared here.
                isAddYP = false;
                isDelYP = false;
                gmeRongQi = null;
                isFirstChangePosition = false;
                YaoChiInChild.SetActive(false);
                #endregion
            }
        }
        else
        {
            // The preview stays hidden whenever the object is not being dragged on the auto-link
            // layer.
            YaoChiInChild.SetActive(false);
        }

        #region 松开鼠标后加药或取药
        // Release handling runs only on frames where no mouse action is in progress, and each flag
        // is cleared once it has started its coroutine.
        if (Lab3D.mouseState == MouseState.None)
        {
            if (isAddYP)
            {
                // Snaps to the preview pose. The source is then lifted 0.01 left and 0.02 up,
                // tilted to -20 and made kinematic so it holds still while GetYP runs.
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;
                gmeRongQi.transform.position += new Vector3(-0.01f, 0.02f, 0);
                gmeRongQi.transform.eulerAngles = new Vector3(0, 0, -20);
                (Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem).isKinematic = true;
                lastGet = gmeRongQi;
                Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                // Moves toward the source and stops 0.008 short along the line between them; GetYP
                // waits 1 second, the same as this move.
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * 0.008f, 1f);
                StartCoroutine("GetYP");
                isAddYP = false;
            }
            if (isDelYP)
            {
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;
                // Granule targets get a -40 degree x tilt and the one-second DelYPToShaoBei. Other
                // targets are approached to 0.005 plus cutPlanePosition.y short of their centre,
                // and then DelYP runs.
                if (gmeRongQi.name.StartsWith("Yao_SiXiDai") || gmeRongQi.name.StartsWith("Yao_Jiang")
                    || gmeRongQi.name.StartsWith("Yao_Zha") || gmeRongQi.name.StartsWith("Yao_XiaoSu"))
                {
                    iTween.RotateTo(gmeObjMain, new Vector3(-40, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1f);
                    StartCoroutine("DelYPToShaoBei");
                }
                else
                {
                    Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                    LabObjectChem labRongQiTemp = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                    iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * (0.005f + labRongQiTemp.labRongQi.cutPlanePosition.y), 1f);
                    StartCoroutine("DelYP");
                }
                isDelYP = false;
            }
        }
        #endregion

        #region 加药进度
        if (PS.isPlaying)
        {
            // Keeps the reset branch in the drag logic from clearing gmeRongQi while the pour is
            // running.
            isFirstChangePosition = false;
            if (YPZhiLiangInYC == 0)
                YPZhiLiangInYC = labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(YPname)];

            LabRongQi.SendYaoPin("Og_0", labObj.chemContainer, null, 1.5f * Time.deltaTime);
            if (labObj.chemContainer.GetYPIndex(YPname) != -1)
            {
                // Removes dt * 0.01 * YPZhiLiangInYC / midu mol each frame. For example, with dt
                // 0.02, a mass of 2 and midu 1, that is 0.0004 per frame.
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(YPname)] -= Time.deltaTime * 0.01f * YPZhiLiangInYC / labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)].midu;
                LabRongQi.UpdateChemContainer(labObj.chemContainer, 0);
            }

            // For granule targets, mass * dt is added per frame and totalled in zhiLiang. An
            // overshoot is taken back, so with a mass of 2, a total of 2.03 adds -0.03 and holds
            // exactly 2.
            if (gmeRongQi.name.StartsWith("Yao_SiXiDai") || gmeRongQi.name.StartsWith("Yao_Jiang")
                || gmeRongQi.name.StartsWith("Yao_Zha") || gmeRongQi.name.StartsWith("Yao_XiaoSu"))
            {
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime);
                LabRongQi.UpdateChemContainer(labAddYPByYC.chemContainer, 0);
                zhiLiang += YPZhiLiangInYC * Time.deltaTime;
                if (zhiLiang > YPZhiLiangInYC)
                {
                    labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC - zhiLiang);
                    zhiLiang = YPZhiLiangInYC;
                }
            }
            else
            {
                // Other targets receive twice the rate; in the NongSuan and YeHuaXi scenes a small
                // amount of NaOH is also added per frame.
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime * 2f);
                if (Lab3D.currentSceneName == "NongSuan")
                    labAddYPByYC.chemContainer.AddYP("NaOH_NONE", 0.0001f * Time.deltaTime);
                else if (Lab3D.currentSceneName == "YeHuaXi")
                    labAddYPByYC.chemContainer.AddYP("NaOH_SOLID", 0.0006f * Time.deltaTime);

                #region 调整加药方向
                // Turns 70 degrees per second about x, with the direction chosen by which side of
                // 90 the container's z angle is on.
                if (gmeRongQi.transform.eulerAngles.z < 90)
                    gmeObjMain.transform.Rotate(new Vector3(70, 0, 0) * Time.deltaTime);
                else
                    gmeObjMain.transform.Rotate(new Vector3(-70, 0, 0) * Time.deltaTime);

                // While the container rotates back to zero over 0.5 s, this object is parented to
                // it so they turn together, and it is unparented once the rotation completes or
                // when the container is already level.
                if (gmeRongQi.name.StartsWith("Yao_AoXiDai") && isNeedQingXie)
                {
                    if (Mathf.Abs(gmeRongQi.transform.rotation.z - 0f) < 0.001f)
                    {
                        gmeRongQi.transform.eulerAngles = Vector3.zero;
                        base.transform.SetParent(null);
                    }
                    else
                    {
                        base.transform.SetParent(gmeRongQi.transform);
                        gmeRongQi.transform.DORotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(() =>
                        {
                            if (base.transform.parent != null)
                                base.transform.SetParent(null);
                        });
                    }

                    // Maps the angle into -265 to 95: 30 stays 30 and 350 becomes -10. The
                    // container record uses this value as its forced drawing angle.
                    if (gmeRongQi.transform.eulerAngles.z >= 0 && gmeRongQi.transform.eulerAngles.z <= 95)
                        labAddYPByYC.intDates[0] = (int)Mathf.Round(gmeRongQi.transform.eulerAngles.z);
                    if (gmeRongQi.transform.eulerAngles.z > 95 && gmeRongQi.transform.eulerAngles.z <= 360)
                        labAddYPByYC.intDates[0] = (int)Mathf.Round(gmeRongQi.transform.eulerAngles.z - 360);

                    LabObjectChem labRongQiTemp = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                    if (labRongQiTemp == null)
                    {
                        Debug.Log("  error!");
                    }
                    else
                    {
                        labRongQiTemp.intDates[0] = labAddYPByYC.intDates[0];
                        labRongQiTemp.labRongQi.forceDeg = labAddYPByYC.intDates[0];
                        labRongQiTemp.labRongQi.isForceDeg = true;
                        labRongQiTemp.labRongQi.isReDrawAll = true;
                    }
                    // Assigning eulerAngles outright replaces the x rotation applied above, so
                    // this object stays at the container's angle plus 90 on z.
                    gmeObjMain.transform.eulerAngles = gmeRongQi.transform.eulerAngles + new Vector3(0, 0, 90);
                }
                else
                {
                    // Non-Yao_AoXiDai targets add 40 degrees per second on top of the earlier 70,
                    // giving 110 in total.
                    if (gmeRongQi.transform.eulerAngles.z < 90)
                        gmeObjMain.transform.Rotate(new Vector3(40, 0, 0) * Time.deltaTime);
                    else
                        gmeObjMain.transform.Rotate(new Vector3(-40, 0, 0) * Time.deltaTime);
                }
                #endregion
            }
        }
        #endregion

        // Shadows are cast while being dragged or whenever Lab3D asks for shadows to always show.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("TriggerByAutoLink"))
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        else
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        #region 每次都重算质量
        // Mass is rebuilt from zero every frame: rigidbody mass plus all_zhi_liang * 0.001 (5
        // gives 0.005), minus all_fuli, plus linked objects. Linked objects being dragged on the
        // auto-link layer are skipped.
        labObj.mass = 0;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy iLB in labObj.linkedBys)
        {
            LabObject iLO = Lab3D.FindLabObjectByGuid(iLB.linkByGuid);
            if (Lab3D.mouseState == MouseState.Dragging && iLO.gmeObj.layer == LayerMask.NameToLayer("TriggerByAutoLink"))
                continue;//拖拽中的对象不计入
            labObj.mass += iLO.mass;
        }
        #endregion

        // Link data is refreshed, link targets are applied and the position is clamped. The
        // refresh is then repeated so link points match the clamped pose.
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
    /// 加药品
    /// </summary>
    /// <returns>GetYP</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator GetYP()
    {
        // Waits for the approach move started in Update to finish.
        yield return new WaitForSeconds(1f);

        iTween.MoveTo(gmeObjMain, gmeRongQi.transform.Find("FuBing_SangShi").position, 1f);
        LabObjectChem labMain = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;

        // Only the first substance with wutai "g" is considered; the loop ends there whether or
        // not anything is taken.
        for (int i = 0; i < labMain.chemContainer.yp.Count; i++)
        {
            if (labMain.chemContainer.yp[i].wutai == "g")
            {
                YPname = labMain.chemContainer.yp[i].symbol;
                // Nothing is taken when the source holds less than 1 in yp_zhiliang.
                if (labMain.chemContainer.yp_zhiliang[i] >= 1)
                {
                    // The amount taken depends on the scene, and some scenes measure in ml while
                    // others measure in g. Scenes not listed take 5 ml.
                    switch (Lab3D.currentSceneName)
                    {
                        case "NongSuan":
                            labObj.chemContainer.AddYP_By_ml(YPname, 0.5f);
                            break;
                        case "WenResultA_2":
                            labObj.chemContainer.AddYP_By_ml(YPname, 1f);
                            break;
                        case "YeHuaXi":
                            labObj.chemContainer.AddYP_By_g(YPname, 0.5f);
                            break;
                        case "ZiQi":
                            labObj.chemContainer.AddYP_By_g(YPname, 2.95f);
                            break;
                        case "WenResultBMNO_2":
                            labObj.chemContainer.AddYP_By_ml(YPname, 0.5f);
                            break;
                        case "LianBai":
                            labObj.chemContainer.AddYP_By_g(YPname, 0.5f);
                            break;
                        case "KeBai":
                            labObj.chemContainer.AddYP_By_g(YPname, 5f);
                            break;
                        case "WenMnOh_3":
                            labObj.chemContainer.AddYP_By_g(YPname, 3f);
                            break;
                        case "Ship":
                            labObj.chemContainer.AddYP_By_g(YPname, 2f);
                            break;
                        case "WenMnOh_2":
                            labObj.chemContainer.AddYP_By_g(YPname, 2f);
                            break;
                        case "CaoXiD":
                            labObj.chemContainer.AddYP_By_g(YPname, 0.5f);
                            break;
                        case "WenMnOh_1":
                            labObj.chemContainer.AddYP_By_g(YPname, 0.5f);
                            break;
                        case "LvHuaXiJun":
                            labObj.chemContainer.AddYP_By_g(YPname, 2f);
                            break;
                        case "XiJun":
                            labObj.chemContainer.AddYP_By_g(YPname, 2f);
                            break;
                        case "LiQuanZhong":
                            labObj.chemContainer.AddYP_By_g(YPname, 1.5f);
                            break;
                        case "YangXiQi":
                            // In YangXiQi only these two names add anything. H2SO4_NONE takes half
                            // of molFeSO4 when that is positive and 5 ml otherwise.
                            if (YPname == "Yue_SuanSuan")
                            {
                                labObj.chemContainer.AddYP_By_g(YPname, 3f);
                            }
                            else if (YPname == "H2SO4_NONE")
                            {
                                if (chm_gao_129_S._instance.molFeSO4 > 0)
                                    labObj.chemContainer.AddYP(YPname, chm_gao_129_S._instance.molFeSO4 / 2);
                                else
                                    labObj.chemContainer.AddYP_By_ml(YPname, 5);
                            }
                            break;
                        case "Zha_De2O":
                            labObj.chemContainer.AddYP_By_ml(YPname, 0.2f);
                            break;
                        default:
                            labObj.chemContainer.AddYP_By_ml(YPname, 5f);
                            break;
                    }

                    // The source always loses 2 * midu / fenziliang mol, whatever amount was
                    // added. For example, midu 1.84 and fenziliang 98 give about 0.0375.
                    labMain.chemContainer.yp_mol[i] -= ((2f * labMain.chemContainer.yp[i].midu) / labMain.chemContainer.yp[i].fenziliang);
                    LabRongQi.UpdateChemContainer(labMain.chemContainer, 0);
                    isQingLi = false;
                }
                break;
            }
        }

        // After 0.5 s the source is moved 0.01 right, levelled and made non-kinematic again, and
        // the tool is turned to 13 degrees.
        yield return new WaitForSeconds(0.5f);

        gmeRongQi.transform.position += new Vector3(0.01f, 0, 0);
        gmeRongQi.transform.eulerAngles = Vector3.zero;
        labMain.isKinematic = false;
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 13), 0.5f);
    }

    /// <returns>DelYP</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator DelYP()
    {
        // Waits for the one-second approach move.
        yield return new WaitForSeconds(1);

        zhiLiang = 0;
        // Plays the system with tiny particles for 0.5 s. The actual transfer happens in Update
        // while PS is playing.
        PS.Play();
        PS.startSize = 0.0001f;
        yield return new WaitForSeconds(0.5f);

        PS.Stop();
        PS.Clear();
        // The tool is emptied and YPZhiLiangInYC is reset, so the next pour samples a fresh mass.
        labObj.chemContainer.ClearYP();
        YPZhiLiangInYC = 0;
        // Moves back to the target's FuBing_SangShi child, and after 0.8 s turns to the same 70
        // degrees used by the take preview.
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "FuBing_SangShi").transform.position, 1f);
        yield return new WaitForSeconds(0.8f);

        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 70), 0.5f);
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator DelYPToShaoBei()
    {
        // Starts at once, because the release code already turned the tool in Update. Particle
        // colour comes from the poured substance when it is found.
        zhiLiang = 0;
        PS.Play();

        if (labObj.chemContainer.GetYPIndex(YPname) != -1)
        {
            ChemYP temp_YP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
            PS.startColor = new Color(temp_YP.color_R, temp_YP.color_G, temp_YP.color_B, temp_YP.color_A);
        }

        if (gmeRongQi.name.StartsWith("Yao_Jiang") || gmeRongQi.name.StartsWith("Yao_Zha") || gmeRongQi.name.StartsWith("Yao_XiaoSu"))
            PS.startLifetime = 0.1f;
        else
            PS.startLifetime = 0.2f;

        // The pour lasts one second, which matches the per-frame rate of YPZhiLiangInYC * dt used
        // for granule targets.
        yield return new WaitForSeconds(1);

        PS.Stop();
        PS.Clear();
        YPZhiLiangInYC = 0;
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 70), 1f);
        labObj.chemContainer.ClearYP();
    }

    /// <summary>
    /// 加药品的时候判断是否含有固体
    /// </summary>
    /// <returns>bool</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    bool isHaveSolid()
    {
        // Returns true when any entry has wutai "g", and false for an empty list.
        bool temp = false;

        foreach (ChemYP i in labObj.chemContainer.yp)
        {
            if (i.wutai == "g")
            {
                temp = true; break;
            }
        }
        return temp;
    }

    /// <summary>
    /// 用来判断是否有粉末粒子到容器中
    /// </summary>
    /// <param name="ps">
    /// 传进来是什么粒子系统
    /// </param>
    /// <param name="otherGmeObj">
    /// 传进来另一个游戏物体
    /// </param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {
        LabObjectChem labObjTemp = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;
        // pos is the emitter position in the container's local space and serves as the cut height
        // for plain containers.
        Vector3 pos = labObjTemp.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        // The buffer is sized to the current particle count, and only the psCount returned by
        // GetParticles is written back.
        ParticleSystem.Particle[] temp = new ParticleSystem.Particle[ps.particleCount];
        int psCount = ps.GetParticles(temp);//这里是从粒子系统中拿到的总个数
        for (int j = 0; j < psCount; j++)
        {
            Vector3 yaoPos = labObjTemp.gmeObj.transform.InverseTransformPoint(temp[j].position);//粒子与容器的相对坐标
            // An isTalmeRel container removes particles that are outside every container according
            // to WorldPositionInWitchRongQi. Other containers remove particles below the emitter's
            // local y.
            if (labObjTemp.labRongQi.isTalmeRel)
            {
                float _temp;
                if (LabRongQi.WorldPositionInWitchRongQi(temp[j].position, out _temp) == null)
                {
                    // A particle is removed by moving it far away and setting its remaining
                    // lifetime to 0.
                    temp[j].position = new Vector3(0, 0, 10000);
                    temp[j].remainingLifetime = 0;
                }
            }
            else if (yaoPos.y < pos.y)
            {
                temp[j].position = new Vector3(0, 0, 1000);
                temp[j].remainingLifetime = 0;
            }
        }
        ps.SetParticles(temp, psCount);
    }

    /// <summary>
    ///更新物体属性到节点（物->节点）
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }
    /// <summary>
    ///更新节点属性到物体（物<-节点）
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Keeps each link-to point at the object's current world position.
        foreach (var iLT in labObj.linkToPropertys)
        {
            iLT.position = labObj.gmeObj.transform.position;

        }
    }


    /// <summary>
    /// 更新绑定对象的transform
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While dragging, the drag preview controls the pose, so link constraints are not applied.
        if (gmeObjMain.layer == LayerMask.NameToLayer("TriggerByAutoLink") && Lab3D.mouseState == MouseState.Dragging)
            return;//拖拽时不更新

        foreach (Lab3D.LinkedTo i in labObj.linkedTos)
        {
            if (i.linkType != Lab3D.staticPNames.objLinkPoint)
            {
                // When any solid volume is present, the whole method returns at the first link
                // that is not objLinkPoint, so later links are skipped.
                if (labObj.chemContainer.all_guti_tiji > 0)
                    return;

                Transform tran = labObj.gmeObj.transform;
                // Moves to the linked point plus the stored offset and fixes the tilt at 80
                // degrees on z.
                tran.position = i.linkByProperty.position + i.relativePosition;
                labObj.gmeObj.transform.eulerAngles = new Vector3(0, 0, 80);
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("TriggerByAutoLink") || labObj.linkedTos.Count == 1)
            {
                // For objLinkPoint links, only z is copied from the linked object, and only while
                // on the auto-link layer or when this is the only link.
                GameObject linkLab = Lab3D.FindLabObjectByGuid(i.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkLab.transform.position.z);
            }
        }
    }
}
