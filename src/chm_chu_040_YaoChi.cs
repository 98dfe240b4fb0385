/*
 * Drives a scene object that holds a small chemical container and moves solid reagent between
 * containers. While it is held (layer CupOut, mouse down), a raycast picks a target container
 * whose name starts with a listed prefix, and the object snaps into a pose beside it. On mouse-up,
 * a coroutine either takes 0.5 ml of the first solid from a source container (GetYP) or pours the
 * held contents out (DelYP, DelYPToShaoBei). The flags isAddYP, isDelYP and isFirstChangePosition
 * and the target gmeRongQi carry state from the mouse-down branch to the mouse-up branch, and the
 * coroutines. While the particle system plays, Update adds mass into labAddYPByYC each frame.
 * Awake must run before Start, because Start fills the labRongQi tables of the record that Awake
 * creates and registers; each frame then redraws meshes, recomputes mass and syncs links.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class chm_chu_040_YaoChi : MonoBehaviour
{
    private GameObject gmeObjMain; //主体
    /// <summary>
    /// Record registered in Lab3D.labObjs; its chemContainer holds what this object carries, and
    /// labRongQi draws that content each frame.
    /// </summary>
    private LabObjectChem labObj; //容器
    private GameObject gmeBody;

    public ParticleSystem PS;


    /// <summary>
    /// Symbol of the solid chosen in GetYP; the pour code looks it up in this object's own
    /// container with GetYPIndex.
    /// </summary>
    private string YPname;
    /// <summary>
    /// Grams of YPname held when a pour starts, read on the first playing frame; 0 means not read
    /// yet, and both pour coroutines reset it to 0.
    /// </summary>
    private float YPZhiLiangInYC = 0;
    /// <summary>
    /// isAddYP marks a pending take and isDelYP a pending pour; the mouse-up block in Update starts
    /// the matching coroutine and clears the flag.
    /// </summary>
    private bool isAddYP;
    private bool isDelYP;
    /// <summary>
    /// Target container picked by the raycast; the coroutines and the pour loop in Update read it,
    /// so it must stay set until they finish.
    /// </summary>
    private GameObject gmeRongQi;
    /// <summary>
    /// Record of the container that receives a pour; only the pour branches set it, and the
    /// per-frame add in Update writes into it.
    /// </summary>
    private LabObjectChem labAddYPByYC;
    /// <summary>
    /// 液体Mesh
    /// </summary>
    private GameObject gmeLiquidMesh;

    /// <summary>
    /// 气体Mesh
    /// </summary>
    private GameObject gmeGasMesh;

    /// <summary>
    /// 固体Mesh
    /// </summary>
    private GameObject gmeSolidMesh;

    /// <summary>
    /// 粉末Mesh
    /// </summary>
    private GameObject gmeSolidMeshFenMo;

    /// <summary>
    /// 颗粒结晶Mesh
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    /// <summary>
    /// True after snapping to a target; if the ray later misses, Update uses it to undo the snap
    /// once and return the object to the cursor.
    /// </summary>
    private bool isFirstChangePosition;

    /// <summary>
    /// 可以取药品的试剂容器的名字
    /// </summary>
    private string[] CanAddYPByYC = new string[8];
    /// <summary>
    /// Child whose name starts with "ShaoBei"; it is spun while pouring into a container outside
    /// the upright group, and DelYP rotates it back to zero.
    /// </summary>
    private GameObject gmeChild;
    private GameObject Controller_right;
    private GameObject Controller_left;

    /// <summary>
    /// 初始化
    /// 1、设置可取药品的容器
    /// 2、查找模型
    /// 3、创建对象并设置物体的特征
    /// 4、创建界面菜单
    /// </summary>
    void Awake()
    {
        // The counter suffix gives each spoon a unique name.
        gmeObjMain = gameObject;
        gmeObjMain.name = "YaoChi_" + Lab3D.ObjNameNO++;

        // Update matches these entries with StartsWith, so any hit whose name begins with one of
        // them is a target. Entries 0, 6 and 7 form the group that is poured into from above;
        // entry 5 is the only one that can be taken from.
        CanAddYPByYC[0] = GChem3D.YINGDANGYAOPIN03_02;
        CanAddYPByYC[1] = GChem3D.YINGDANGYAOPIN03_04;
        CanAddYPByYC[2] = GChem3D.YINGDANGYAOPIN01_04;
        CanAddYPByYC[3] = GChem3D.YINGDANGYAOPIN16_13;
        CanAddYPByYC[4] = GChem3D.YINGDANGYAOPIN04_09;
        CanAddYPByYC[5] = GChem3D.YINGDANGYAOPIN02_11;
        CanAddYPByYC[6] = GChem3D.YINGDANGYAOPIN03_14;
        CanAddYPByYC[7] = "beaker_03_01";

        // Children are found by name prefix; Update switches shadow casting on gmeBody's
        // MeshRenderer.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, GChem3D.meshBody); 
        // Stopping the particles keeps PS.isPlaying false, so the per-frame add in Update stays
        // idle until a pour coroutine calls Play.
        PS.Stop();
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, GChem3D.mesh_LIQUID);
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, GChem3D.mesh_GAS); 
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, GChem3D.mesh_SOLID);
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, GChem3D.mesh_FENMO); 
        // The crystal meshes are the prefix with suffixes 0 to 9; the loop bound and the array
        // length of 10 must match.
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, GChem3D.mesh_KELIJIEJIE + i);
        }

        // 添加对象
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name; 
        labObj.parentName = "";
        labObj.prefabName = "chm_chu_040_YaoChi";
        labObj.type = Lab3D.LabObjectType.StaticObject;

        // The spawn transform is saved here and written back in Start after the meshes are built.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0;

        // 限制运动
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Only the minimum Y differs from the desktop bounds, raised by 0.006; X, Z and the
        // maximum Y equal desktopMin and desktopMax.
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x,
            Lab3D.labScene.desktopMin.y + 0.006f,
            Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x,
            Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z);

        Lab3D.AddTCBoxA(labObj, Lab3D.LabObjectType.StaticObject);

        // 界面菜单
        labObj.isMenuEnable = true; //设置可手持
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // iCount and the lengths of strMenu and iMenuState are all 4 and must stay in step when
        // items are added.
        labObj.labMenu.iCount = 4; //手持变量菜单数量
        labObj.labMenu.strMenu = new string[4]; //设置手持菜单
        labObj.labMenu.iMenuState = new int[4]; //设置手持菜单状态
        labObj.labMenu.strMenu[0] = "PourInCup";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "PourOutOfCup"; //设置手持菜单文字
        labObj.labMenu.iMenuState[1] = 2; //设置手持菜单状态
        labObj.labMenu.strMenu[2] = "PourInReagnetContainer";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "PourOutOfReagentContainer"; //设置手持菜单文字
        labObj.labMenu.iMenuState[3] = 2; //设置手持菜单状态

        // The record is added to the global list only after every field above is set.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// 初始化ChemContainer
    /// </summary>
    void Start()
    {
        PS.Stop();
        // The child is looked up here rather than in Awake; DelYP and the pour loop in Update use
        // it.
        gmeChild = Lab3D.GetChildGameObjectStartsWith(gameObject, "ShaoBei");
        {
            // Five pairs of values with both columns increasing; CreatInitMesh runs after the
            // table is complete, so its rows must be filled first.
            labObj.labRongQi.HRCount = 5;
            labObj.labRongQi.degStep = 6;
            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
            labObj.labRongQi.HRStep[0, 0] = 0.001f;
            labObj.labRongQi.HRStep[0, 1] = 0.0041f;
            labObj.labRongQi.HRStep[1, 0] = 0.002f;
            labObj.labRongQi.HRStep[1, 1] = 0.006f;
            labObj.labRongQi.HRStep[2, 0] = 0.003f;
            labObj.labRongQi.HRStep[2, 1] = 0.0081f;
            labObj.labRongQi.HRStep[3, 0] = 0.004f;
            labObj.labRongQi.HRStep[3, 1] = 0.0112f;
            labObj.labRongQi.HRStep[4, 0] = 0.005f;
            labObj.labRongQi.HRStep[4, 1] = 0.0135f;
            labObj.labRongQi.CreatInitMesh(true, true, true);

            // The last HVStep row also sets the capacity below, so changing it changes fMaxV.
            labObj.labRongQi.HVCount = 5;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f;
            labObj.labRongQi.HVStep[0, 1] = 0.6f;
            labObj.labRongQi.HVStep[1, 0] = 0.003f;
            labObj.labRongQi.HVStep[1, 1] = 1.5f;
            labObj.labRongQi.HVStep[2, 0] = 0.0035f;
            labObj.labRongQi.HVStep[2, 1] = 2.7f;
            labObj.labRongQi.HVStep[3, 0] = 0.0042f;
            labObj.labRongQi.HVStep[3, 1] = 4.2f;
            labObj.labRongQi.HVStep[4, 0] = 0.0045f;
            labObj.labRongQi.HVStep[4, 1] = 6.5f;
        }
        // With the last value 6.5, fMaxV = 6.5 × 1e-6 = 0.0000065.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f; //容器能容纳的体积，单位切换成升
        LabRongQi.initGasDX(labObj.chemContainer);

        //一切更新好以后
        gmeObjMain.transform.position = labObj.position0;
        gmeObjMain.transform.rotation = Quaternion.identity;
        gmeObjMain.transform.Rotate(labObj.eulerAngles0);
        gmeObjMain.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this block is skipped unless that changes.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly draws the meshes and syncs links before the first real frame.
        Update();
    }

    /// <summary>
    /// Scans every entry and returns true if any has wutai "固态"; an empty container gives false.
    /// Update uses it to choose between pouring and taking.
    /// </summary>
    bool isHaveSolid()
    {
        bool haveSolid = false;
        for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
        {
            if (labObj.chemContainer.yp[i].wutai == "固态")
            {
                haveSolid = true;
            }
        }
        return haveSolid;
    }

    void LateUpdate()
    {
        if (PS.isPlaying)
        {
        }
    }

    /// <summary>
    /// 每帧执行动作
    /// </summary>
    void Update()
    {
        // The controllers are looked up only while both are still null.
        if (CameraMain_S.IsVR && Controller_right == null && Controller_left == null)
        {
            Controller_left = GameObject.Find("LeftHand");
            Controller_right = GameObject.Find("RightHand");
        }

        // While an iTween component is present, the layer is forced to 0, so the held-object block
        // below (which needs CupOut) is skipped during tweens.
        if (transform.GetComponent<iTween>() != null)
        {
            gmeObjMain.layer = 0;
        }

        // 手持药匙时检测指向的容器
        if (gmeObjMain.layer == LayerMask.NameToLayer("CupOut") &&
            Lab3D.mouseState == (int)Lab3D.MouseState.MouseDown)
        {
            // The mouse ray is the default; in VR, when there is no left click and ShowLine.UseObj
            // is this object, the controller's ray is used instead.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (CameraMain_S.IsVR && !Input.GetMouseButtonDown(0) && ShowLine.UseObj == gameObject)
            {
                ray = new Ray(ShowLine.VRcontroller_obj.transform.position, ShowLine.VRcontroller_dir);
            }
            // Only the Default layer is hit, so the held object on CupOut cannot block its own
            // ray.
            int layerMask = 1 << LayerMask.NameToLayer("Default");

            if (Physics.Raycast(ray, out RaycastHit hitInfo, 100f, layerMask))
            {
                // A hit counts only if its transform is one of Lab3D.Players; the loop breaks
                // after the first match, whichever branch ran.
                List<GameObject> players = Lab3D.Players;
                foreach (GameObject player in players)
                {
                    if (hitInfo.transform != player.transform) continue;

                    GameObject gmeHit = hitInfo.transform.gameObject;
                    LabObjectChem labObjOther = null;
                    bool isCanAddYP = false;
                    // The first prefix that matches sets labObjOther and stops the scan.
                    for (int j = 0; j < CanAddYPByYC.Length; j++)
                    {
                        if (gmeHit.name.StartsWith(CanAddYPByYC[j]))
                        {
                            labObjOther = Lab3D.FindLabObjectByGameObject(gmeHit) as LabObjectChem;
                            isCanAddYP = true;
                            break;
                        }
                    }

                    // Short-circuiting keeps labObjOther from being read when there was no match;
                    // no target or a sealed container (isMiFeng) clears the pending actions.
                    if (!isCanAddYP || labObjOther.chemContainer.isMiFeng)
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
                    }
                    else if (isHaveSolid())
                    {
                        //药匙中有药品，倒入容器
                        if (gmeHit.name.StartsWith(GChem3D.YINGDANGYAOPIN03_02) ||
                            gmeHit.name.StartsWith(GChem3D.YINGDANGYAOPIN03_14) ||
                            gmeHit.name.StartsWith("beaker_03_01"))
                        {
                            // localEulerAngles are in 0 to 360, so only a z within 0.01 above 0
                            // passes; 359.995 fails.
                            if (Mathf.Abs(hitInfo.transform.localEulerAngles.z - 0) <= 0.01f)
                            {
                                Vector3 position = Vector3.zero;
                                if (gmeHit.name.StartsWith(GChem3D.YINGDANGYAOPIN03_02))
                                {
                                    // Height scales with the child's x scale relative to 0.513;
                                    // for example, a scale of 1.026 gives 2, so Y = hit y + 2 ×
                                    // 0.12 + 0.015 = hit y + 0.255.
                                    float scale = hitInfo.transform.Find(GChem3D.YINGDANGYAOPIN03_02).localScale.x / 0.513f;
                                    position = new Vector3(
                                        hitInfo.transform.position.x + 0.08f,
                                        scale * 0.12f + 0.015f + hitInfo.transform.position.y,
                                        0);
                                }
                                else
                                {
                                    position = new Vector3(
                                        hitInfo.transform.position.x + 0.08f,
                                        hitInfo.transform.position.y + 0.05f,
                                        0);
                                }
                                // Z is forced to 0 and the tilt is 15 degrees; isDelYP then waits
                                // for a real mouse-up.
                                gmeObjMain.transform.position = position;
                                gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 15);
                                isDelYP = true;
                                isFirstChangePosition = true;
                                Lab3D.isMouseCtrlButton = true;
                                gmeRongQi = gmeHit;
                                labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                            }
                        }
                        else
                        {
                            // Forcing MouseUp makes the mouse-up block later in this same Update
                            // run at once, so DelYPToShaoBei starts on this frame.
                            Lab3D.mouseState = (int)Lab3D.MouseState.MouseUp;
                            gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(gmeHit, "挂点").transform.position;
                            gmeRongQi = gmeHit;
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                            isFirstChangePosition = true;
                            // Mirrored pose when isTalmeRel is set or a 03_04 container is tilted
                            // 90 or less: a container z of 30 gives z 60; otherwise a z of 30
                            // gives 120.
                            if (labObjOther.labRongQi.isTalmeRel ||
                                (labObjOther.gmeObj.name.StartsWith(GChem3D.YINGDANGYAOPIN03_04) &&
                                 labObjOther.gmeObj.transform.localEulerAngles.z <= 90))
                            {
                                gmeObjMain.transform.localEulerAngles = new Vector3(0, 180, 90 - gmeRongQi.transform.localEulerAngles.z);
                            }
                            else
                            {
                                gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, gmeRongQi.transform.localEulerAngles.z + 90);
                            }
                            isDelYP = true;
                            Lab3D.isMouseCtrlButton = true;
                        }
                    }
                    else if (gmeHit.name.StartsWith(GChem3D.YINGDANGYAOPIN02_11))
                    {
                        //药匙中没有药品，从试剂容器取药
                        gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(gmeHit, "挂点").transform.position;
                        // Taking only happens from the 02_11 prefix while the object holds no
                        // solid; other targets in that state leave every flag unchanged.
                        gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 90);
                        isAddYP = true;
                        isFirstChangePosition = true;
                        Lab3D.isMouseCtrlButton = true;
                        gmeRongQi = gmeHit;
                    }
                    break;
                }
            }
            else if (isFirstChangePosition)
            {
                // Runs when the ray misses after a snap: it clears the pending actions once, puts
                // the object back under the cursor at its current screen depth with z flattened to
                // 0, and resets its rotation.
                isAddYP = false;
                isDelYP = false;
                gmeRongQi = null;
                isFirstChangePosition = false;
                Lab3D.isMouseCtrlButton = false;
                Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
                transform.position = Camera.main.ScreenToWorldPoint(
                    new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z));
                gmeObjMain.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        // 松开鼠标时取药或倒药
        if (Lab3D.mouseState == (int)Lab3D.MouseState.MouseUp)
        {
            // Moves to 0.08 short of the target's position along the line between them; GetYP
            // waits out this 1 s move.
            if (isAddYP)
            {
                Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * 0.08f, 1f);
                StartCoroutine(nameof(GetYP));
                isAddYP = false;
            }

            // The upright group is tilted to -40 on x before DelYP; other targets are approached
            // to 0.085 × scale.x short, which is 0.17 at scale 2.
            if (isDelYP)
            {
                if (gmeRongQi.name.StartsWith(GChem3D.YINGDANGYAOPIN03_02) ||
                    gmeRongQi.name.StartsWith(GChem3D.YINGDANGYAOPIN03_14) ||
                    gmeRongQi.name.StartsWith("beaker_03_01"))
                {
                    iTween.RotateTo(gmeObjMain, new Vector3(-40, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1f);
                    StartCoroutine(nameof(DelYP));
                }
                else
                {
                    Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                    iTween.MoveTo(gmeObjMain,
                        gmeRongQi.transform.position - dir.normalized * 0.085f * gmeObjMain.transform.localScale.x, 1f);
                    StartCoroutine(nameof(DelYPToShaoBei));
                }
                isDelYP = false;
            }
        }

        // 倒药时向容器添加药品
        if (PS.isPlaying)
        {
            // While particles play, each frame adds YPZhiLiangInYC × deltaTime grams, doubled
            // outside the upright group. For example, 2 g during DelYP's 0.5 s adds about 1 g.
            // Clearing isFirstChangePosition keeps a ray miss from undoing the pose mid-pour.
            isFirstChangePosition = false;
            if (YPZhiLiangInYC == 0)
            {
                // Read once from this object's own container; it stays fixed until a coroutine
                // resets it to 0.
                YPZhiLiangInYC = labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(YPname)];
            }
            if (gmeRongQi.name.StartsWith(GChem3D.YINGDANGYAOPIN03_02) ||
                gmeRongQi.name.StartsWith(GChem3D.YINGDANGYAOPIN03_14) ||
                gmeRongQi.name.StartsWith("beaker_03_01"))
            {
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime);
            }
            else
            {
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime * 2f);
                // gmeChild turns at 70 degrees per second about x, in the direction set by whether
                // the target's world z is below 90.
                if (gmeRongQi.transform.eulerAngles.z < 90)
                {
                    gmeChild.transform.Rotate(new Vector3(70, 0, 0) * Time.deltaTime);
                }
                else
                {
                    gmeChild.transform.Rotate(new Vector3(-70, 0, 0) * Time.deltaTime);
                }
            }
        }

        // 阴影
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("CupOut"))
        {
            // Shadows are on while the object is held or when Lab3D.isAlwaysShowShadow is set.
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        // The meshes are passed by ref so DrawAll can update them; DealYiChu runs after the draw.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // 质量
        labObj.mass = 0;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject otherLabObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == (int)Lab3D.MouseState.MouseDown &&
                otherLabObj.gmeObj.layer == LayerMask.NameToLayer("CupOut"))
            {
                continue;
            }

            labObj.mass += otherLabObj.mass;
        }

        // Link properties are pushed, links applied and the position clamped, then the properties
        // are pushed again so linked objects read the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //协程：从试剂容器取药
    IEnumerator GetYP()
    {
        // Waits out the 1 s approach, then rises to 0.07 above the "挂点" child, keeping the current
        // x and setting z to 0.
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gmeObjMain, new Vector3(
            transform.position.x,
            gmeRongQi.transform.Find("挂点").position.y + 0.07f,
            0), 1f);

        LabObjectChem labObjOther = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;
        bool isGetYP = false;
        // Only the first solid is considered, because the loop breaks there whether or not
        // anything was taken.
        for (int i = 0; i < labObjOther.chemContainer.yp.Count; i++)
        {
            if (labObjOther.chemContainer.yp[i].wutai == "固态")
            {
                YPname = labObjOther.chemContainer.yp[i].symbol;
                // Below 1 g in the source, or less than the spoon's 0.5 ml of it, nothing is taken,
                // but YPname is still set to the first solid found.
                if (labObjOther.chemContainer.yp_zhiliang[i] >= 1f && labObjOther.chemContainer.yp_zhiliang[i] >= 0.5f * labObjOther.chemContainer.yp[i].midu)
                {
                    isGetYP = true;
                    labObj.chemContainer.AddYP_By_ml(YPname, 0.5f);
                    // 0.5 × density / molar mass converts 0.5 ml of the solid into moles; that
                    // amount is removed from the source while 0.5 ml is added to the spoon.
                    labObjOther.chemContainer.yp_mol[i] -=
                        0.5f * labObjOther.chemContainer.yp[i].midu / labObjOther.chemContainer.yp[i].fenziliang;
                    LabRongQi.UpdateChemContainer(labObjOther.chemContainer, 0.0f);
                }
                break;
            }
        }

        // After the rise and a 0.5 s turn to z 13, the container is cleared and refilled, so it
        // ends holding just 0.5 ml of YPname.
        yield return new WaitForSeconds(0.5f);
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 13), 0.5f);
        yield return new WaitForSeconds(0.5f);

        if (isGetYP)
        {
            labObj.chemContainer.ClearYP();
            labObj.chemContainer.AddYP_By_ml(YPname, 0.5f);
        }
    }

    //协程：把药品倒入试剂容器
    IEnumerator DelYP()
    {
        // The 1 s wait matches the -40 degree RotateTo started in Update; the particles then play
        // for 0.5 s while Update transfers mass.
        yield return new WaitForSeconds(1);

        PS.Play();
        // The particle colour comes from the RGBA of the YPname entry, and the tiny start size
        // suits a fine powder stream.
        ChemYP yp = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
        PS.startColor = new Color(yp.color_R, yp.color_G, yp.color_B, yp.color_A);
        PS.startSize = 0.0001f;
        yield return new WaitForSeconds(.5f);

        PS.Stop();
        PS.Clear();
        // The contents are cleared and the cache reset, so the next pour reads the amount again.
        labObj.chemContainer.ClearYP();
        YPZhiLiangInYC = 0;

        // Backs off to 0.08 × scale.x short of the "挂点" child, then both the object and gmeChild
        // rotate back to zero.
        Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
        iTween.MoveTo(gmeObjMain,
            Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "挂点").transform.position -
            dir.normalized * 0.08f * gmeObjMain.transform.localScale.x, 1f);
        yield return new WaitForSeconds(0.8f);

        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 0), .5f);
        iTween.RotateTo(gmeChild, Vector3.zero, .5f);
    }

    //协程：把药品倒入烧杯
    IEnumerator DelYPToShaoBei()
    {
        // Unlike DelYP there is no initial wait: the particles play for 1 s while the approach
        // move from Update is still running.
        PS.Play();
        ChemYP yp = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
        PS.startColor = new Color(yp.color_R, yp.color_G, yp.color_B, yp.color_A);
        yield return new WaitForSeconds(1);

        PS.Stop();
        PS.Clear();
        YPZhiLiangInYC = 0;
        iTween.RotateTo(gmeObjMain, Vector3.zero, 1f);
        labObj.chemContainer.ClearYP();
    }

    /// <summary>
    /// Works on a copied particle array. When the target has isTalmeRel, particles inside any
    /// container are kept; otherwise particles below HRStep[0,0] in the target's local Y are
    /// picked. Picked particles are moved far away and their lifetime set to 0.
    /// </summary>
    void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {
        LabObjectChem labObjOther = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;
        ParticleSystem.Particle[] ps_particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(ps_particles);
        for (int i = 0; i < count; i++)
        {
            Vector3 localPosition = labObjOther.gmeObj.transform.InverseTransformPoint(ps_particles[i].position);
            if (labObjOther.labRongQi.isTalmeRel)
            {
                if (LabRongQi.WorldPositionInWitchRongQi(ps_particles[i].position, out float shenDu) != null)
                    continue;
                ps_particles[i].position = new Vector3(0, 0, 10000);
            }
            else
            {
                if (!(localPosition.y < labObjOther.labRongQi.HRStep[0, 0])) continue;
                ps_particles[i].position = new Vector3(0, 0, 1000);
            }
            ps_particles[i].remainingLifetime = 0;
        }

        labObjOther.gmeObj.transform.InverseTransformPoint(ps.transform.position);
    }

    /// <summary>
    /// 到 LabObject的linkByProperty 的链接，从 LabObject.linkByPropertys 中更新
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// LabObject 到 linkToProperty 的链接，从 LabObject 中更新
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Each outgoing link property takes this object's current world position.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 更新LinkedTo
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // While the object is held, links do not move it.
        if (gmeObjMain.layer == LayerMask.NameToLayer("CupOut") &&
            Lab3D.mouseState == (int)Lab3D.MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // MouseDown links only copy the other object's z, and only while held or when this is
            // the only link; other links set the position to linkByProperty.position +
            // relativePosition, with later links overriding earlier ones.
            if (linkedTo.linkType == Lab3D.LinkToType.MouseDown)
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("CupOut") || labObj.linkedTos.Count == 1)
                {
                    GameObject gmeObjOther = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(
                        labObj.gmeObj.transform.position.x,
                        labObj.gmeObj.transform.position.y,
                        gmeObjOther.transform.position.z);
                }
                continue;
            }

            labObj.gmeObj.transform.position = labObj.gmeObj.transform.position =
                linkedTo.linkByProperty.position + linkedTo.relativePosition;
        }
    }
}
