/*
 * Lets the user drag this object onto a container to scoop solid out of it and then tip that solid
 * into another container. The collision block in Update only runs while the object is dragged. It
 * records the target in gmeRongQi and raises isAddYP or isDelYP, and it shows a posed copy,
 * YaoChiInChild, at the spot where the action will happen. When the mouse is released, the
 * add/delete block starts the GetYP, DelYP or DelYPToShaoBei coroutine. While the particle system
 * plays, Update moves the stored amounts from this container to the target each frame, and
 * LateUpdate culls particles that leave the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 药匙
/// </summary>
public class chm_gao_YaoChi_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private LabObjectChem labObj;
    private GameObject gmeBody;
    private GameObject gmeChild;
    /// <summary>
    /// Particle stream shown while emptying. Its isPlaying state also gates the per-frame transfer
    /// in Update and the particle culling in LateUpdate.
    /// </summary>
    public ParticleSystem PS;
    /// <summary>
    /// Symbol of the last solid entry taken in GetYP. DelYPToShaoBei looks it up to colour the
    /// particles.
    /// </summary>
    private string YPname;
    private float YPZhiLiangInYC;
    private bool isAddYP;
    private bool isDelYP;
    /// <summary>
    /// Container chosen by the last collision check. It is cleared to null whenever the check
    /// rejects the collided object or the collision ends.
    /// </summary>
    private GameObject gmeRongQi;
    /// <summary>
    /// Lab object that receives the solid during pouring. Update's transfer loop adds to its
    /// chemContainer what it removes from this object's own container.
    /// </summary>
    private LabObjectChem labAddYPByYC;


    private GameObject gmeLiquidMesh;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten particle meshes, filled in Awake by name suffix 0 to 9 and passed by reference to
    /// DrawAll each frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;
    /// <summary>
    /// Set when a collision places the preview. It lets the collision-lost branch reset the state
    /// just once, and pouring clears it.
    /// </summary>
    private bool isFirstChangePosition;
    /// <summary>
    /// Name prefixes of objects this one may interact with. A collided object must start with one
    /// of them and must not start with "NoAddYP_".
    /// </summary>
    private string[] CanAddYPByYC;
    private GameObject Controller_right;
    private GameObject Controller_left;

    /// <summary>
    /// Preview copy, detached from this object in Awake so it can sit at the target independently.
    /// On release, its pose is copied onto the real object.
    /// </summary>
    private GameObject YaoChiInChild;

    /// <summary>
    /// Object this one is currently touching. It is public and is only read here, never assigned in
    /// this class.
    /// </summary>
    public GameObject CollideByYaoChi;
    private bool isFirstChose;

    /// <summary>
    /// When true, an upright Hint_DanWan target only gets the hint1 message instead of an action.
    /// </summary>
    public bool isNeedQingXie = false;
    /// <summary>
    /// Next key for ypInYC. It is reset to 0 together with ypInYC.Clear, so the keys stay
    /// 0..Count-1, which the index loop in Update relies on.
    /// </summary>
    int dicKey = 0;
    /// <summary>
    /// Amounts taken per substance, keyed by dicKey. During pouring, each Value is moved per
    /// second, scaled by Time.deltaTime.
    /// </summary>
    private Dictionary<int, KeyValuePair<String, float>> ypInYC;
    /// <summary>
    /// Total amount taken per scoop. GetYP splits it across the source's matching solid entries by
    /// their share of all_guti_tiji.
    /// </summary>
    public float GetYPZhiLiang = 0f;
    private string hint1;
    private string hint2;

    private void Awake()
    {
        ypInYC = new Dictionary<int, KeyValuePair<string, float>>();

        // The counter in the rename below gives every spatula a unique name.
        gmeObjMain = this.gameObject;
        // The post-increment makes the shared counter advance on every Awake, so the next instance
        // gets the next number.
        gmeObjMain.name = "YaoChi" + Lab3D.ObjNameNO++;

        CanAddYPByYC = new string[9];
        CanAddYPByYC[0] = "zsMLIS_Chm_Powder";
        CanAddYPByYC[1] = "Hint_DanWan";
        CanAddYPByYC[2] = "chm_gao_bai_YaoChi_YaoSe_S";
        CanAddYPByYC[3] = "chm_gao_zong_ShiYing_ShuiPing";
        CanAddYPByYC[4] = "chm_gao_zong_ShiYing_KeDuJinTou";
        CanAddYPByYC[5] = "chm_gao_zong_ShiYing_Taocao";
        CanAddYPByYC[6] = "chm_yuJinTou";
        CanAddYPByYC[7] = "chm_shi_HanYouChan_HeDingGe_change_gao";
        CanAddYPByYC[8] = "chm_gao_zong_ShiYing_Pipet";

        // gmeBody's MeshRenderer is switched between casting and not casting shadows at the end of
        // every Update.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "body");

        gmeChild = gmeObjMain.transform.GetChild(0).gameObject;

        // The child is looked up while still parented. It is then hidden and unparented, so its
        // later moves do not drag this object along.
        YaoChiInChild = Lab3D.GetChildGameObjectByName(this.gameObject, "chm_gao_bai_YaoChi_YaoSe_S");
        YaoChiInChild.SetActive(false);
        YaoChiInChild.transform.SetParent(null);
        // The particle system is stopped at creation and again in Start, so no stream shows before
        // a pour begins.
        PS.Stop();

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Liquid_mesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gas_mesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solid_mesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solid_mesh_fenmo");
        gmeSolidMeshKeLi = new GameObject[10];

        // Each index i looks for a child whose name starts with the fixed prefix followed by i,
        // for example "...TaSanTuDuiYao3" when i is 3.
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solid_mesh_keli_TaSanTuDuiYao" + i);
        }

        // Describes this object to the shared Lab3D registry, including its start pose, physics
        // flags, position limits, link and menu. It is appended to Lab3D.labObjs at the end of
        // Awake.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.type = "hasId";
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Clamps X, Y and Z between the desktop bounds, with the lower Y raised by 0.003 above
        // desktopMin.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.003f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        // Offers a "TransForm" link named "Hint_DanWan". UpdateLinkToPropertys keeps its position
        // equal to this object's position.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "TransForm";
        linkToProperty.linkNameSW = "Hint_DanWan";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0f, 0f, 0f);
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "hasId");
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0f);
        // Two menu slots are allocated, but only slot 0 is given a label and a state here.
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.strMenu[0] = "priId";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        // Loads two localized strings by key. Only hint1 is shown by this class, in the tilt-first
        // message.
        hint1 = Lab3D.languagesDic["am2S752PwUWAcv6_XQ"];
        hint2 = Lab3D.languagesDic["alqS752Pc0WAfBJXqw"];

        // Five rows, each holding two values, are passed to labRongQi. CreatInitMesh is called
        // right after, once all the rows are filled.
        labObj.labRongQi.HRCount = 5;
        labObj.labRongQi.degStep = 6;//将角度细分的次数 y
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.0012f;
        labObj.labRongQi.HRStep[0, 1] = 0.0035f;
        labObj.labRongQi.HRStep[1, 0] = 0.002f;
        labObj.labRongQi.HRStep[1, 1] = 0.006f;
        labObj.labRongQi.HRStep[2, 0] = 0.003f;
        labObj.labRongQi.HRStep[2, 1] = 0.0081f;
        labObj.labRongQi.HRStep[3, 0] = 0.004f;
        labObj.labRongQi.HRStep[3, 1] = 0.0112f;
        labObj.labRongQi.HRStep[4, 0] = 0.005f;
        labObj.labRongQi.HRStep[4, 1] = 0.0135f;
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Six rows, each holding two values. The second value of the last row sets the capacity:
        // 6.5 times 1e-06 gives fMaxV = 6.5e-06.
        labObj.labRongQi.HVCount = 6;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        int i22 = 0;
        labObj.labRongQi.HVStep[i22, 0] = 0.0013f;
        labObj.labRongQi.HVStep[i22, 1] = 0.3f;
        i22 = i22 + 1;
        labObj.labRongQi.HVStep[i22, 0] = 0.002f;
        labObj.labRongQi.HVStep[i22, 1] = 0.6f;
        i22 = i22 + 1;
        labObj.labRongQi.HVStep[i22, 0] = 0.003f;
        labObj.labRongQi.HVStep[i22, 1] = 1.5f;
        i22 = i22 + 1;
        labObj.labRongQi.HVStep[i22, 0] = 0.0035f;
        labObj.labRongQi.HVStep[i22, 1] = 2.7f;
        i22 = i22 + 1;
        labObj.labRongQi.HVStep[i22, 0] = 0.0042f;
        labObj.labRongQi.HVStep[i22, 1] = 4.2f;
        i22 = i22 + 1;
        labObj.labRongQi.HVStep[i22, 0] = 0.0045f;
        labObj.labRongQi.HVStep[i22, 1] = 6.5f;
        i22 = i22 + 1;
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

        LabRongQi.initGasDX(labObj.chemContainer);
        PS.Stop();
        PS.Clear();

        // Restores the stored start pose. Rotation is reset to identity before Rotate, so
        // eulerAngles0 is applied from a clean orientation.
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
        // Runs one full Update pass right away, so linking, drawing and position fixing take
        // effect before the first frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    private void LateUpdate()
    {
        // Runs after Update has moved the object, so culling sees this frame's positions.
        // gmeRongQi is the pour target here.
        if (PS.isPlaying)
        {
            FenMoXiuZhengInRongQi(PS, gmeRongQi);
        }
    }

    private void Update()
    {
        // During an iTween animation the layer is forced to 0. This makes the drag condition below
        // false, so collisions are ignored while the object is animating.
        if (transform.GetComponent<iTween>() != null)
        {
            gmeObjMain.layer = 0;
        }
        if (CameraMain_S.IsVR)
        {
            // Both controllers are searched for only while both references are still null.
            if (Controller_right == null && Controller_left == null)
            {
                Controller_left = GameObject.Find("Controller (left)");
                Controller_right = GameObject.Find("Controller (right)");
            }
        }

        #region 判断碰撞的容器
        // Only a dragged object, on the IgnoreRaycast layer with the mouse held down, can pick a
        // target. Otherwise the else branch hides the preview every frame.
        if (gmeObjMain.layer == LayerMask.NameToLayer("IgnoreRaycast") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (isFirstChose)
            {
                gmeObjMain.transform.eulerAngles = new Vector3(0f, 0f, 80f);
                isFirstChose = false;
            }
            LabObjectChem labObjCollide = null;
            if (CollideByYaoChi != null)
            {
                // Only the player entry equal to CollideByYaoChi is handled. The break at the end
                // of the body stops after it, so at most one target is chosen per frame.
                foreach (GameObject gmePlayer in Lab3D.Players)
                {
                    if (CollideByYaoChi != gmePlayer)
                    {
                        continue;
                    }
                    bool isCanAdd = false;
                    for (int i = 0; i < CanAddYPByYC.Length; i++)
                    {
                        if (CollideByYaoChi.name.StartsWith(CanAddYPByYC[i]) && !CollideByYaoChi.name.StartsWith("NoAddYP_"))
                        {
                            labObjCollide = Lab3D.FindLabObjectByGameObject(CollideByYaoChi) as LabObjectChem;
                            isCanAdd = true;
                            break;
                        }
                    }

                    // The || short-circuits, so labObjCollide is read only when a prefix matched
                    // and it has been assigned. A sealed (isMiFeng) target cancels every pending
                    // action.
                    if (!isCanAdd || labObjCollide.chemContainer.isMiFeng)
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
                    }
                    else if (!isHaveSolid())
                    {
                        #region 从药品容器中取药
                        if (CollideByYaoChi.name.StartsWith("chm_gao_zong_ShiYing_Taocao"))
                        {
                            // The preview is placed at the target's HeXin child and tilted 70°
                            // about Z. isAddYP then makes the release start GetYP.
                            YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "HeXin").transform.position;
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0f, 0f, 70f);
                            YaoChiInChild.SetActive(true);
                            isAddYP = true;
                            isFirstChangePosition = true;
                            gmeRongQi = CollideByYaoChi;
                        }
                        #endregion
                    }
                    else if (CollideByYaoChi.name.StartsWith("zsMLIS_Chm_Powder")
                        || CollideByYaoChi.name.StartsWith("chm_yuJinTou")
                        || CollideByYaoChi.transform.gameObject.name.StartsWith("chm_shi_HanYouChan_HeDingGe_change_gao")
                        || CollideByYaoChi.name.StartsWith("chm_gao_zong_ShiYing_Pipet"))
                    {
                        // The target must be upright, with local Z within 0.01° of 0. The preview
                        // is posed 0.013 left of the target and at a height that depends on the
                        // target's prefix.
                        if (Math.Abs(CollideByYaoChi.transform.localEulerAngles.z - 0f) <= 0.01f)
                        {
                            Vector3 yaoChiPosition;
                            if (CollideByYaoChi.name.StartsWith("zsMLIS_Chm_Powder"))
                            {
                                // The height follows the child's X scale. A localScale.x of 0.513
                                // gives scale 1 and an offset of 0.12, and 1.026 gives 0.24.
                                float scale = CollideByYaoChi.transform.Find("zsMLIS_Chm_Powder").localScale.x / 0.513f;
                                yaoChiPosition = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, scale * 0.12f + CollideByYaoChi.transform.position.y, 0f);
                            }
                            else if (CollideByYaoChi.name.StartsWith("chm_yuJinTou"))
                            {
                                yaoChiPosition = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, CollideByYaoChi.transform.position.y + 0.02f, 0f);
                            }
                            else if (CollideByYaoChi.name.StartsWith("chm_gao_zong_ShiYing_Pipet"))
                            {
                                yaoChiPosition = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, CollideByYaoChi.transform.position.y + 0.04f, 0f);
                            }
                            else
                            {
                                yaoChiPosition = new Vector3(CollideByYaoChi.transform.position.x - 0.013f, CollideByYaoChi.transform.position.y + 0.02f, 0f);
                            }
                            // Sets the receiver for pouring. The release then starts
                            // DelYPToShaoBei for these four prefixes.
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(CollideByYaoChi) as LabObjectChem;
                            YaoChiInChild.transform.position = yaoChiPosition;
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0f, 0f, 15f);
                            YaoChiInChild.SetActive(true);
                            isDelYP = true;
                            isFirstChangePosition = true;
                            gmeRongQi = CollideByYaoChi;
                        }
                    }
                    else if (CollideByYaoChi.name.StartsWith("Hint_DanWan") && Mathf.Abs(CollideByYaoChi.transform.rotation.z) < 0.01f && isNeedQingXie)
                    {
                        #region 提示先倾斜容器
                        // Reuses the Canvas's existing Message child if there is one. Otherwise it
                        // loads the Message prefab from Resources and parents it under Canvas.
                        GameObject gmeMessage = Lab3D.GetChildGameObjectByName(GameObject.Find("Canvas"), "Message");
                        if (gmeMessage == null)
                        {
                            gmeMessage = UnityEngine.Object.Instantiate(Resources.Load("Message")) as GameObject;
                            gmeMessage.transform.SetParent(GameObject.Find("Canvas").transform);
                        }
                        gmeMessage.GetComponent<_Message_S>().ShowMessage(hint1, 0);
                        #endregion
                    }
                    else
                    {
                        // Fallback for any other allowed target. The preview sits at HeXin, and
                        // the release starts DelYP, which moves the object toward the target
                        // first.
                        YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "HeXin").transform.position;
                        gmeRongQi = CollideByYaoChi;
                        labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                        isFirstChangePosition = true;
                        // Mirrored pose: a target at Z = 30 gives a preview of (0, 180, 60). The
                        // other branch gives (0, 0, 120).
                        if (labObjCollide.labRongQi.isTalmeRel || (labObjCollide.gmeObj.name.StartsWith("Hint_DanWan") && labObjCollide.gmeObj.transform.localEulerAngles.z <= 90f))
                        {
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0f, 180f, 90f - gmeRongQi.transform.localEulerAngles.z);
                        }
                        else
                        {
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0f, 0f, gmeRongQi.transform.localEulerAngles.z + 90f);
                        }
                        isDelYP = true;
                        YaoChiInChild.SetActive(true);
                    }
                    break;
                }
            }
            else if (isFirstChangePosition)
            {
                isAddYP = false;
                isDelYP = false;
                gmeRongQi = null;
                isFirstChangePosition = false;
                YaoChiInChild.SetActive(false);
            }
        }
        else
        {
            // Hiding does not change the preview's transform. The release block below still copies
            // its last pose.
            YaoChiInChild.SetActive(false);
        }
        #endregion

        #region 添加药品
        // Runs on the frame the mouse is released. Each flag is cleared after its coroutine
        // starts, so each action fires only once.
        if (Lab3D.mouseState == MouseState.None)
        {
            if (isAddYP)
            {
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;
                // Raises the source by 0.02, shifts it 0.01 left, tilts it to -20° and marks it
                // kinematic. GetYP later moves it back by 0.01 on X, sets it upright and makes it
                // non-kinematic again.
                gmeRongQi.transform.position = gmeRongQi.transform.position + new Vector3(-0.01f, 0.02f, 0f);
                gmeRongQi.transform.eulerAngles = new Vector3(0f, 0f, -20f);
                (Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem).isKinematic = true;
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position, 1f);
                StartCoroutine("GetYP");
                isAddYP = false;
            }
            if (isDelYP)
            {
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;
                if (gmeRongQi.name.StartsWith("zsMLIS_Chm_Powder")
                    || gmeRongQi.name.StartsWith("chm_yuJinTou")
                    || gmeRongQi.name.StartsWith("chm_shi_HanYouChan_HeDingGe_change_gao")
                    || gmeRongQi.name.StartsWith("chm_gao_zong_ShiYing_Pipet"))
                {
                    // Tilts to -40° on X over one second while DelYPToShaoBei plays the particles
                    // without waiting.
                    iTween.RotateTo(gmeObjMain, new Vector3(-40, this.gmeObjMain.transform.localEulerAngles.y, this.gmeObjMain.transform.localEulerAngles.z), 1f);
                    StartCoroutine("DelYPToShaoBei");
                    isDelYP = false;
                }
                else
                {
                    #region 获得物体容器位置差
                    Vector3 relativePos = gmeRongQi.transform.position - gmeObjMain.transform.position;
                    #endregion
                    LabObjectChem labObjRongQi = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                    // Stops short of the target along the line toward it. For a cutPlanePosition.y
                    // of 0.02, the move ends 0.025 before the target's position.
                    iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - relativePos.normalized * (0.005f + labObjRongQi.labRongQi.cutPlanePosition.y), 1f);
                    StartCoroutine("DelYP");
                    isDelYP = false;
                }
            }
        }
        #endregion

        #region 倒出药品
        if (PS.isPlaying)
        {
            // Clearing this flag means a lost collision during pouring no longer resets the
            // target.
            isFirstChangePosition = false;
            // Each entry moves Value times deltaTime per frame, so over a one-second play roughly
            // the whole Value moves. DelYP plays for only 0.5 s, and ClearYP afterwards removes
            // the rest from this container.
            for (int n = 0; n < ypInYC.Count; n++)
            {
                if (gmeRongQi.name.StartsWith("zsMLIS_Chm_Powder")
                    || gmeRongQi.name.StartsWith("chm_yuJinTou")
                    || gmeRongQi.name.StartsWith("chm_shi_HanYouChan_HeDingGe_change_gao")
                    || gmeRongQi.name.StartsWith("chm_gao_zong_ShiYing_Pipet"))
                {
                    // These four targets receive only the mass transfer. The continue skips the
                    // tilting done below for other containers.
                    labAddYPByYC.chemContainer.AddYP_By_g(ypInYC[n].Key, ypInYC[n].Value * Time.deltaTime);
                    labObj.chemContainer.AddYP_By_g(ypInYC[n].Key, -Time.deltaTime * ypInYC[n].Value);
                    continue;
                }

                labAddYPByYC.chemContainer.AddYP_By_g(ypInYC[n].Key, ypInYC[n].Value * Time.deltaTime);
                labObj.chemContainer.AddYP_By_g(ypInYC[n].Key, -Time.deltaTime * ypInYC[n].Value);
                // The rotation steps run once per stored entry, so with two entries the object
                // turns twice as fast.
                if (gmeRongQi.transform.eulerAngles.z < 90f)
                {
                    this.gmeObjMain.transform.Rotate(new Vector3(70, 0, 0) * Time.deltaTime);
                }
                else
                {
                    this.gmeObjMain.transform.Rotate(new Vector3(-70, 0, 0) * Time.deltaTime);
                }

                if (gmeRongQi.name.StartsWith("Hint_DanWan"))
                {
                    if (gmeRongQi.transform.eulerAngles.z < 90f)
                    {
                        // Turns the Hint_DanWan target back toward 0 at 95° per second, from
                        // whichever side it is tilted.
                        gmeRongQi.transform.Rotate(new Vector3(0f, 0f, -95f) * Time.deltaTime);
                    }
                    else if (gmeRongQi.transform.eulerAngles.z > 90f)
                    {
                        gmeRongQi.transform.Rotate(new Vector3(0f, 0f, 95f) * Time.deltaTime);
                    }
                    // A quaternion Z below 0.03 corresponds to about 3.4° for a Z-only rotation.
                    // The target is then snapped to exactly zero.
                    if (Mathf.Abs(gmeRongQi.transform.rotation.z - 0f) < 0.03f)
                    {
                        gmeRongQi.transform.eulerAngles = Vector3.zero;
                    }
                    // Stores the target's tilt as a signed whole number. A Z of 40 gives 40, and a
                    // Z of 350 gives 350 − 360 = −10.
                    if (gmeRongQi.transform.eulerAngles.z >= 0 && gmeRongQi.transform.eulerAngles.z <= 95)
                    {
                        labAddYPByYC.intDates[0] = (int)Mathf.Round(gmeRongQi.transform.eulerAngles.z);
                    }
                    if (gmeRongQi.transform.eulerAngles.z > 95 && gmeRongQi.transform.eulerAngles.z <= 360)
                    {
                        labAddYPByYC.intDates[0] = (int)Mathf.Round(gmeRongQi.transform.eulerAngles.z - 360f);
                    }
                    // Overrides the X rotation just applied. The object follows the target's angle
                    // plus 90° on Z.
                    this.gmeObjMain.transform.eulerAngles = gmeRongQi.transform.eulerAngles + new Vector3(0, 0, 90);
                }
                else if (gmeRongQi.transform.eulerAngles.z < 90f)
                {
                    this.gmeObjMain.transform.Rotate(new Vector3(40, 0, 0) * Time.deltaTime);
                }
                else
                {
                    this.gmeObjMain.transform.Rotate(new Vector3(-40, 0, 0) * Time.deltaTime);
                }
            }
        }
        #endregion

        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("IgnoreRaycast"))
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Redraws the liquid, gas and solid meshes from the current container contents, then
        // DealYiChu acts on this object.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        #region 更新质量
        // Mass is rebuilt every frame. It starts from the Rigidbody mass, if there is one, then
        // adds all_zhi_liang × 0.001 and subtracts all_fuli. For example, 5 adds 0.005.
        labObj.mass = 0f;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObjLinkBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // Linked objects that are being dragged are left out of the total while the mouse is
            // down.
            if (Lab3D.mouseState == MouseState.MouseDown && labObjLinkBy.gmeObj.layer == LayerMask.NameToLayer("IgnoreRaycast"))
            {
                continue;
            }
            labObj.mass += labObjLinkBy.mass;
        }
        #endregion

        // The link properties are refreshed both before and after the position fix, so linked
        // objects read this object's final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        #region 修复位置
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        #endregion

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// 取药品
    /// </summary>
    /// <returns></returns>
    IEnumerator GetYP()
    {
        // Waits for the one-second MoveTo started by Update, then moves into the source's HeXin
        // child.
        yield return new WaitForSeconds(1f);

        iTween.MoveTo(gmeObjMain, gmeRongQi.transform.Find("HeXin").position, 1f);
        LabObjectChem labObjRongQi = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;

        #region 药匙获得药品
        for (int num_panduanyaopinzhiliang = 0; num_panduanyaopinzhiliang < labObjRongQi.chemContainer.yp.Count; num_panduanyaopinzhiliang++)
        {
            // Takes only the entries whose wutai equals the same literal that isHaveSolid checks.
            // Each gets a share in proportion to its volume.
            if (labObjRongQi.chemContainer.yp[num_panduanyaopinzhiliang].wutai == "amsS752Pc0WAfBJXqw")
            {
                YPname = labObjRongQi.chemContainer.yp[num_panduanyaopinzhiliang].symbol;

                //向容器中存对应的键值对
                ypInYC.Add(dicKey++, new KeyValuePair<string, float>(YPname, GetYPZhiLiang * (labObjRongQi.chemContainer.yp_tiji[num_panduanyaopinzhiliang] / labObjRongQi.chemContainer.all_guti_tiji)));

                labObj.chemContainer.AddYP_By_g(YPname, GetYPZhiLiang * (labObjRongQi.chemContainer.yp_tiji[num_panduanyaopinzhiliang] / labObjRongQi.chemContainer.all_guti_tiji));
                labObjRongQi.chemContainer.yp_zhiliang[num_panduanyaopinzhiliang] = labObjRongQi.chemContainer.yp_zhiliang[num_panduanyaopinzhiliang] - GetYPZhiLiang * (labObjRongQi.chemContainer.yp_tiji[num_panduanyaopinzhiliang] / labObjRongQi.chemContainer.all_guti_tiji);

                // Recomputes the source container after each subtraction, so all_guti_tiji may
                // change before the next entry's share is worked out.
                LabRongQi.UpdateChemContainer(labObjRongQi.chemContainer, 0);
            }
        }
        #endregion

        yield return new WaitForSeconds(0.5f);

        gmeRongQi.transform.position = gmeRongQi.transform.position + new Vector3(0.01f, 0, 0);
        gmeRongQi.transform.eulerAngles = Vector3.zero;
        labObjRongQi.isKinematic = false;
        // Settles the object at 13° on Z once the source has been released from its kinematic
        // hold.
        iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 13), .5f);
    }

    /// <summary>
    /// 删除已取出的药品
    /// </summary>
    /// <returns></returns>
    IEnumerator DelYP()
    {
        // Waits for the one-second approach MoveTo from Update before starting the particles.
        yield return new WaitForSeconds(1f);
        PS.Play();
        // Very small particles. The stream plays for half a second, and during that time Update
        // moves about half of each stored amount.
        PS.startSize = 0.0001f;
        yield return new WaitForSeconds(0.5f);
        PS.Stop();
        PS.Clear();

        // Empties this container and the ypInYC record together, so later transfers start from an
        // empty dictionary.
        this.labObj.chemContainer.ClearYP();

        dicKey = 0;
        ypInYC.Clear();
        YPZhiLiangInYC = 0f;

        // Moves to the target's HeXin child and then turns to 70° on Z, with the rotation starting
        // 0.8 s into the one-second move.
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "HeXin").transform.position, 1f);
        yield return new WaitForSeconds(0.8f);
        iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 70), .5f);
    }


    /// <summary>
    /// 将药匙中的药品倒入容器
    /// </summary>
    /// <returns></returns>
    IEnumerator DelYPToShaoBei()
    {
        // Starts right away on release. Particle colour comes from YPname's entry, if this
        // container still holds it.
        PS.Play();
        if (labObj.chemContainer.GetYPIndex(YPname) != -1)
        {
            ChemYP chemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
            PS.startColor = new Color(chemYP.color_R, chemYP.color_G, chemYP.color_B, chemYP.color_A);
        }
        if (gmeRongQi.name.StartsWith("chm_yuJinTou")
            || gmeRongQi.name.StartsWith("chm_shi_HanYouChan_HeDingGe_change_gao")
            || gmeRongQi.name.StartsWith("chm_gao_zong_ShiYing_Pipet"))
        {
            // Shorter particle life for these three targets and 0.2 s for powder targets. This
            // limits how far the stream falls.
            PS.startLifetime = 0.1f;
        }
        else
        {
            PS.startLifetime = 0.2f;
        }
        // Pours for one second, which drives the per-frame transfer in Update, then clears the
        // record and this container.
        yield return new WaitForSeconds(1);
        PS.Stop();
        PS.Clear();

        #region 销毁容器中的药品
        dicKey = 0;
        ypInYC.Clear();
        YPZhiLiangInYC = 0f;
        #endregion

        #region 动画
        iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 70), 1f);
        #endregion

        this.labObj.chemContainer.ClearYP();
    }

    /// <summary>
    /// 修正粉末粒子的位置
    /// </summary>
    /// <param name="ps"></param>
    /// <param name="otherGmeObj"></param>
    void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {

        LabObjectChem labObj_Powder;

        // Works in the target's local space, where Y measures height within the container.
        labObj_Powder = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;
        Vector3 psLocalPosition = labObj_Powder.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        // The array is sized to the current count. GetParticles returns how many were actually
        // copied, and only that many are processed and written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];


        int particleCount = ps.GetParticles(particles);

        for (var i = 0; i < particleCount; i++)
        {
            Vector3 pLocalPosition = labObj_Powder.gmeObj.transform.InverseTransformPoint(particles[i].position);

            float zHeight = pLocalPosition.y;

            // For containers that are not isTalmeRel, any particle below the emitter's local
            // height is sent far away with zero lifetime so it disappears.
            if (!labObj_Powder.labRongQi.isTalmeRel)
            {
                if (zHeight < psLocalPosition.y)
                {
                    particles[i].position = new Vector3(0, 0, 1000);
                    particles[i].remainingLifetime = 0;
                }
                continue;
            }

            // For isTalmeRel containers, particles that WorldPositionInWitchRongQi places in no
            // container are removed the same way.
            if (LabRongQi.WorldPositionInWitchRongQi(particles[i].position, out float dis) == null)
            {
                particles[i].position = new Vector3(0, 0, 10000);
                particles[i].remainingLifetime = 0;
                continue;
            }


        }
        ps.SetParticles(particles, particleCount);

    }

    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// 更新被联系属性
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Keeps every offered link anchored at this object's current world position.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 根据联系更新位置
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // Links are not applied while the object is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer("IgnoreRaycast") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // The first link whose type is not "eee" decides the result. If this object holds
            // solid volume, the method returns at once. Otherwise it snaps to the linked position
            // plus the offset and tilts 80° on Z.
            if (linkedTo.linkType != "eee")
            {
                if (labObj.chemContainer.all_guti_tiji > 0)
                {
                    return;
                }
                Transform t = labObj.gmeObj.transform;
                Vector3 v;
                labObj.gmeObj.transform.position = v = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                t.position = v;
                labObj.gmeObj.transform.eulerAngles = new Vector3(0f, 0f, 80f);
                continue;
            }
            // For "eee" links, only the Z position is matched to the linked object. This happens
            // while dragging or when this is the only link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("IgnoreRaycast") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeObj_s = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj_s.transform.position.z);
            }
        }
    }

    /// <summary>
    /// True as soon as one entry's wutai equals the literal. An empty yp list gives false.
    /// </summary>
    private bool isHaveSolid()
    {
        bool isHaveSolid = false;
        for (int i = 0; i < (labObj.chemContainer.yp.Count); i++)
        {
            if (labObj.chemContainer.yp[i].wutai == "amsS752Pc0WAfBJXqw")
            {
                isHaveSolid = true;
                break;
            }
        }
        return isHaveSolid;
    }
}
