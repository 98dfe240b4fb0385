/*
 * Lets a held tool object scoop a solid out of one allowed container and pour it into another.
 * Awake registers a LabObjectChem with position limits and a menu. Start sizes the tool's own
 * small container and resolves the two LvZhi lab objects. While the tool is held over
 * CollideByYaoChi with the mouse down, each Update places a preview pose on the detached
 * YaoChiInChild marker. On release it commits, through isAddYP or isDelYP, to an iTween move plus
 * the GetYP, DelYP or DelYPToShaoBei coroutine, and while PS plays Update moves the solid frame by
 * frame into labAddYPByYC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_058_YaoChi : MonoBehaviour
{
    /// <summary>
    /// Public fields; Start pairs each with its registered lab object, and the pour step can
    /// redirect a pour from one of them to the other.
    /// </summary>
    public GameObject LvZhi_1, LvZhi_2;
    LabObjectChem labLvZhi_1, labLvZhi_2;

    GameObject gmeObjMain;//物体
    LabObjectChem labObj;//物体脚本
    GameObject gmeBody;

    public ParticleSystem PS;
    string YPname;//药品名称
    /// <summary>
    /// Amount of the scooped substance, captured when pouring starts; it serves as the per-second
    /// transfer rate and as the cap, and it is reset to 0 after each pour so the next pour captures
    /// it again.
    /// </summary>
    float YPZhiLiangInYC;//药匙装入质量
    /// <summary>
    /// Both flags are set while the mouse is down and are acted on, then cleared, on the first
    /// frame with MouseState.None.
    /// </summary>
    bool isAddYP;//是否需要添加药剂
    bool isDelYP;//是否需要删除药剂

    /// <summary>
    /// Container targeted by the pending or running scoop or pour; null when nothing is targeted.
    /// </summary>
    GameObject gmeRongQi;
    /// <summary>
    /// Lab object that receives the solid during a pour; it can be an inner child of gmeRongQi
    /// rather than gmeRongQi itself.
    /// </summary>
    LabObjectChem labAddYPByYC;

    GameObject gmeLiquidMesh, gmeGasMesh, gmeSolidMesh, gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    /// <summary>
    /// Marks that a preview pose has been placed, so the state can be reset once nothing is
    /// touched; it is cleared as soon as particles play.
    /// </summary>
    bool isFirstChangePosition;
    /// <summary>
    /// Name prefixes of containers the tool may interact with; index 5 is the only source it scoops
    /// from, indexes 0 and 6 are poured into by tilting, and index 1 gets its own pour angle.
    /// </summary>
    string[] CanAddYPByYC = new string[7];

    GameObject gmeChild;//药匙子课体
    GameObject YaoChiInChild;//药匙粉末

    /// <summary>
    /// Object the tool currently touches; null means no contact, which cancels a pending preview.
    /// </summary>
    public GameObject CollideByYaoChi;
    /// <summary>
    /// Lets a scoop from the index-5 container go ahead even when it is not lastGet; GetYP clears
    /// it after a successful scoop.
    /// </summary>
    public bool isQingLi;//是否是清理药匙
    GameObject lastGet;//记住上一次碰撞到的容器
    /// <summary>
    /// Running total poured into an index-6 container, used to stop the transfer at YPZhiLiangInYC.
    /// </summary>
    float zhiLiang;//加药质量
    string strHint;

    void Awake()
    {
        // Renames the object uniquely so later instances do not collide.
        gmeObjMain = gameObject;
        gmeObjMain.name = "chm_gao_058_YaoChi" + Lab3D.ObjNameNO++;
        CanAddYPByYC[0] = "chm_gao_032_LvZhi_1";
        CanAddYPByYC[1] = "chm_gao_032_LvZhi_2";
        CanAddYPByYC[2] = "chm_gao_036_SiYiHuaLai";
        CanAddYPByYC[3] = "chm_gao_066_BOBiKGaMi";
        CanAddYPByYC[4] = "YaoChiRongQi_4";
        CanAddYPByYC[5] = "yao_ping_12_SheShi";
        CanAddYPByYC[6] = "YaoChiRongQi_6";
        // Body mesh whose shadow casting Update switches on and off.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "chm_gao_033");
        // Particles stay off until a pour coroutine starts them.
        PS.Stop();
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "chm_gao_033_YaoChiJi_02");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "RZi_" + i);
        }
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "chm_gao_058_YaoChi";
        labObj.type = "Chem";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;//0不移动,1限制范围,2不限制,3特殊类型
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Only the lower y bound differs from the desktop box, raised 0.006 above it; x and z use
        // the desktop bounds as they are.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        //添加菜单内容
        Lab3D.AddTCBoxA(labObj, "Chem");
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // Four entries, but only entry 0 starts enabled; the others have state 0.
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = "拿起";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE; //拿起和放开0隐藏，1显示
        labObj.labMenu.strMenu[1] = "开始";
        labObj.labMenu.iMenuState[1] = 0;
        labObj.labMenu.strMenu[2] = "疏通";
        labObj.labMenu.iMenuState[2] = 0;
        labObj.labMenu.strMenu[3] = "";
        labObj.labMenu.iMenuState[3] = 0;

        // Registering in Awake lets other objects find this one in their Start, the same way this
        // Start finds the LvZhi objects.
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        strHint = Lab3D.languagesDic["StrYaoChiOperatorTips"];
        gmeChild = Lab3D.GetChildGameObjectStartsWith(gameObject, "YaoChiChild");

        YaoChiInChild = Lab3D.GetChildGameObjectByName(gameObject, "ChildChildLi");
        YaoChiInChild.SetActive(false);
        // Detached so its world pose can be set freely; on release the tool copies this pose
        // before animating.
        YaoChiInChild.transform.SetParent(null);

        // Matches by GameObject reference; a field stays null if its object never registered in
        // Lab3D.labObjs.
        foreach (LabObject la in Lab3D.labObjs)
        {
            if (la.gmeObj == LvZhi_1)
            {
                labLvZhi_1 = la as LabObjectChem;//设置那个绿纸指定lab
            }
            else if (la.gmeObj == LvZhi_2)
            {
                labLvZhi_2 = la as LabObjectChem;//设置那个绿纸指定lab
            }
        }

        labObj.labRongQi.HRCount = 5;
        labObj.labRongQi.degStep = 6;
        // Five rows, each holding a pair of values.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];//设置圆的半径档数，使用[,]二维数组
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

        labObj.labRongQi.HVCount = 5;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];//设置最大容纳级数，直径varv[i,0]尺寸，varv[i,1]高度
        labObj.labRongQi.HVStep[0, 0] = 0.002f;
        labObj.labRongQi.HVStep[0, 1] = 0.6f;
        labObj.labRongQi.HVStep[1, 0] = 0.003f;
        labObj.labRongQi.HVStep[1, 1] = 1.5f;
        labObj.labRongQi.HVStep[2, 0] = 0.0035f;
        labObj.labRongQi.HVStep[2, 1] = 2.7f;
        labObj.labRongQi.HVStep[3, 0] = 0.0042f;
        labObj.labRongQi.HVStep[3, 1] = 4.2f;
        labObj.labRongQi.HVStep[4, 0] = 0.0045f;
        labObj.labRongQi.HVStep[4, 1] = 7.5f;
        // Uses the height of the last level, for example 7.5 * 0.000001 = 0.0000075.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        // Restores the pose captured in Awake, applying the Euler angles from an identity
        // rotation.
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
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one Update pass right away, so contents, mass and link positions are set before
        // Unity's regular Update calls begin.
        Update();
    }

    void Update()
    {
        // While a tween component exists, forcing layer 0 takes the tool and its target out of
        // "Inhand", so the preview branch below does not run during the animation.
        if (GetComponent<iTween>() != null)
        {
            gmeObjMain.layer = 0;
            if (ShowLine.UseObj == gameObject)
            {
                ShowLine.IsResUse = true;
            }
            if (gmeRongQi != null)
            {
                gmeRongQi.layer = 0;
                if (ShowLine.UseObj == gmeRongQi)
                {
                    ShowLine.IsResUse = true;
                }
            }
        }

        // Preview logic runs only while the tool is held and the mouse is down.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Inhand") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // A y angle within 0.1 of 90 is reset to zero rotation.
            if (Mathf.Abs(transform.eulerAngles.y - 90) < 0.1f)
            {
                transform.localEulerAngles = Vector3.zero;
            }
            if (CollideByYaoChi != null)
            {
                // The loop only confirms that CollideByYaoChi is one of Lab3D.Players; each path
                // through the body ends in break, so it runs at most once and serves as a block
                // that can be left early.
                foreach (var item in Lab3D.Players)
                {
                    if (CollideByYaoChi.transform != item.transform)
                    {
                        continue;
                    }
                    bool isFind = false;
                    LabObjectChem lab = null;
                    for (int i = 0; i < CanAddYPByYC.Length; i++)
                    {
                        if (CollideByYaoChi.name.StartsWith(CanAddYPByYC[i]))
                        {
                            lab = Lab3D.FindLabObjectByGameObject(CollideByYaoChi) as LabObjectChem;
                            isFind = true;
                            break;
                        }
                    }
                    // Touching an unlisted object cancels any pending action.
                    if (!isFind)
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
                        break;
                    }
                    // A sealed container is ignored, and the flags keep their values.
                    if (lab.chemContainer.isMiFeng)
                    {
                        break;
                    }
                    // With solid already held, the tool prepares a pour; otherwise it can only
                    // scoop.
                    if (isHaveSolid())
                    {
                        if (CollideByYaoChi.name.StartsWith(CanAddYPByYC[0]) || CollideByYaoChi.name.StartsWith(CanAddYPByYC[6]))
                        {
                            // Pours into these containers only when their local z angle is within
                            // 0.01 of zero.
                            if (Mathf.Abs(CollideByYaoChi.transform.localEulerAngles.z - 0) <= 0.01f)
                            {
                                Vector3 pos = Vector3.zero;
                                if (CollideByYaoChi.name.StartsWith(CanAddYPByYC[0]))
                                {
                                    // Height scales with the child's x scale; for example, a scale
                                    // of 0.513 gives a = 1 and a marker 0.12 above the container,
                                    // while 1.026 gives 0.24.
                                    float a = CollideByYaoChi.transform.Find(CanAddYPByYC[0]).localScale.x / 0.513f;
                                    // World z is set to 0, not taken from the container.
                                    pos = new Vector3(CollideByYaoChi.transform.position.x - 0.013f,
                                                    a * 0.12f + CollideByYaoChi.transform.position.y, 0);
                                }
                                else if (CollideByYaoChi.name.StartsWith("YaoChiRongQi_6_A"))
                                {
                                    pos = new Vector3(CollideByYaoChi.transform.position.x - 0.013f,
                                                    CollideByYaoChi.transform.position.y + 0.02f, 0);
                                }
                                else
                                {
                                    pos = new Vector3(CollideByYaoChi.transform.position.x - 0.013f,
                                                    CollideByYaoChi.transform.position.y + 0.05f, 0);
                                }
                                YaoChiInChild.transform.position = pos;
                                YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, 15);
                                YaoChiInChild.SetActive(true);
                                isDelYP = true;
                                isFirstChangePosition = true;
                                gmeRongQi = CollideByYaoChi;
                            }
                            break;
                        }
                        // Other containers place the marker 0.02 below their "--SiYiHuaLai--"
                        // child.
                        YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "--SiYiHuaLai--").transform.position - new Vector3(0, 0.02f, 0);
                        gmeRongQi = CollideByYaoChi;
                        isFirstChangePosition = true;
                        // The tilt follows the container's z angle; for example, z = 30 gives
                        // (0,180,60) on this branch and (0,0,120) on the other.
                        if (lab.labRongQi.isTalmeRel || (lab.gmeObj.name.StartsWith(CanAddYPByYC[1]) && lab.gmeObj.transform.localEulerAngles.z <= 90))
                        {
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0, 180, 90 - gmeRongQi.transform.localEulerAngles.z);
                        }
                        else
                        {
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, gmeRongQi.transform.localEulerAngles.z + 90);
                        }
                        isDelYP = true;
                        YaoChiInChild.SetActive(true);
                        break;
                    }
                    // With nothing held, only the index-5 container can be scooped from.
                    if (!CollideByYaoChi.name.StartsWith(CanAddYPByYC[5]))
                    {
                        break;
                    }
                    // The scoop proceeds only when isQingLi is set or this is the same container
                    // as the last scoop; otherwise a hint is shown.
                    if (isQingLi || lastGet == CollideByYaoChi)
                    {
                        YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "--SiYiHuaLai--").transform.position;
                        YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, 70);
                        YaoChiInChild.SetActive(true);
                        isAddYP = true;
                        isFirstChangePosition = true;
                        gmeRongQi = CollideByYaoChi;
                        break;
                    }
                    // Avoids showing the hint again while the warning panel is still visible.
                    if (WaringMessage._instance.waringPanel.activeSelf)
                    {
                        break;
                    }
                    WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3f);
                    break;
                }
            }
            else if (isFirstChangePosition)
            {
                // Contact has ended after a preview was placed, so the pending action is cancelled
                // and the marker is hidden.
                isAddYP = false;
                isDelYP = false;
                gmeRongQi = null;
                isFirstChangePosition = false;
                Lab3D.isMouseCtrlButton = false;
                YaoChiInChild.SetActive(false);
            }
        }
        else
        {
            // Only the marker is hidden here; any pending flag stays set for the release step
            // below.
            YaoChiInChild.SetActive(false);
        }

        // Runs once the mouse is released, turning the pending flag into an animation.
        if (Lab3D.mouseState == MouseState.None)
        {
            if (isAddYP)
            {
                // The tool jumps to the previewed pose before moving.
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;
                // The source container is nudged and tilted and made kinematic for the scoop;
                // GetYP restores it later.
                gmeRongQi.transform.position += new Vector3(-0.01f, 0.02f, 0);
                gmeRongQi.transform.eulerAngles = new Vector3(0, 0, -20);
                (Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem).isKinematic = true;
                lastGet = gmeRongQi;
                Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                // Stops 0.008 short of the container's position along the line from the tool.
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * 0.008f, 1);
                // GetYP first waits 1 second, which matches this 1-second move.
                StartCoroutine("GetYP");
                isAddYP = false;
            }
            if (isDelYP)
            {
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;
                // The pour can switch between the two LvZhi objects, depending on whether LvZhi_2
                // has linked objects and on LvZhi_1's isCaiJian flag.
                if (gmeRongQi == LvZhi_1 && labLvZhi_2.linkedBys.Count > 0 && LvZhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                {
                    gmeRongQi = LvZhi_2;
                }
                else if (gmeRongQi == LvZhi_2 && labLvZhi_2.linkedBys.Count > 0 && !LvZhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                {
                    gmeRongQi = LvZhi_1;
                }

                if (gmeRongQi.name.StartsWith("RongQiSolid") && YPname == "yang_pin_14_BaLiu")
                {
                    // Half the solid volume is used; for example, solidV 10 gives 5, so the inner
                    // container is refilled with 5 * 0.52 = 2.6 ml.
                    float solidV = (Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem).labRongQi.solidV / 2;
                    if (solidV > 0)
                    {
                        labAddYPByYC = Lab3D.FindLabObjectByGameObject(Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "RongQiInner")) as LabObjectChem;
                        labAddYPByYC.chemContainer.ClearYP();
                        labAddYPByYC.chemContainer.AddYP_By_ml(YPname, solidV * 0.52f);
                    }
                    else
                    {
                        // An empty solid container falls back to receiving the pour itself.
                        labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                    }
                }
                else
                {
                    labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                }

                // Containers at indexes 0 and 6 are poured into by tilting in place; all others by
                // moving the tool onto them.
                if (gmeRongQi.name.StartsWith(CanAddYPByYC[0]) || gmeRongQi.name.StartsWith(CanAddYPByYC[6]))
                {
                    iTween.RotateTo(gmeObjMain, new Vector3(-40, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1);
                    StartCoroutine("DelYPToShaoBei");
                }
                else
                {
                    iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position, 1);
                    StartCoroutine("DelYP");
                }
                isDelYP = false;
            }
        }

        // PS plays only inside the pour coroutines, so this block does the actual transfer during
        // those windows.
        if (PS.isPlaying)
        {
            isFirstChangePosition = false;
            // Captured once per pour, because the coroutines reset the value to 0 afterwards.
            if (YPZhiLiangInYC == 0 && labObj.chemContainer.GetYPIndex(YPname) != -1)
            {
                YPZhiLiangInYC = labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(YPname)];
            }
            // Drains the tool's own container at 1.5 per second, scaled by frame time.
            LabRongQi.SendYaoPin("yao_ping_14_BaLiu", labObj.chemContainer, null, 1.5f * Time.deltaTime);
            if (gmeRongQi.name.StartsWith(CanAddYPByYC[0]))
            {
                // Adds at YPZhiLiangInYC per second; over the roughly 1-second DelYPToShaoBei
                // window, this adds about the captured amount.
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime);
            }
            else if (gmeRongQi.name.StartsWith(CanAddYPByYC[6]))
            {
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime);
                LabRongQi.UpdateChemContainer(labAddYPByYC.chemContainer, 0);//设置放置容器无物体
                // Overshoot is taken back; for example, with a cap of 4 and a running total of
                // 4.06, 0.06 is removed and the total is set to 4.
                zhiLiang += YPZhiLiangInYC * Time.deltaTime;
                if (zhiLiang > YPZhiLiangInYC)
                {
                    labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC - zhiLiang);
                    zhiLiang = YPZhiLiangInYC;
                }
            }
            else
            {
                // Adds at double rate to suit DelYP's 0.5-second window, and rocks the tool 70
                // degrees per second away from the container's tilt.
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime * 2);
                if (gmeRongQi.transform.eulerAngles.z < 90)
                {
                    gmeObjMain.transform.Rotate(new Vector3(-70, 0, 0) * Time.deltaTime);
                }
                else
                {
                    gmeObjMain.transform.Rotate(new Vector3(70, 0, 0) * Time.deltaTime);
                }
            }
        }

        // Shadows are on while the tool is held or when always-show is enabled.
        if (Lab3D.isAlwaysShowShadow == true || gmeObjMain.layer == LayerMask.NameToLayer("Inhand"))
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt every frame, so nothing accumulates; for example, an all_zhi_liang of 4
        // adds 0.004 before all_fuli is subtracted.
        labObj.mass = 0;
        Rigidbody rigid = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigid != null)
        {
            labObj.mass = rigid.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labLinkBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked object being dragged does not count towards this object's mass.
            if (Lab3D.mouseState == MouseState.MouseDown && labLinkBy.gmeObj.layer == LayerMask.NameToLayer("Inhand"))
            {
                continue;
            }
            labObj.mass += labLinkBy.mass;
        }
        // Properties are published before and after the link transforms are applied, so linked
        // objects read both the old and the final position.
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
    /// Finishes a scoop that Update started: it moves into the source, takes a fixed amount of its
    /// first solid, then restores the source and tilts the tool.
    /// </summary>
    IEnumerator GetYP()
    {
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gmeObjMain, gmeRongQi.transform.Find("--SiYiHuaLai--").position, 1);
        LabObjectChem labLvZhi = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;

        // Only the first solid entry is examined; the break below ends the loop whether or not
        // anything was taken.
        for (int i = 0; i < labLvZhi.chemContainer.yp.Count; i++)
        {
            if (labLvZhi.chemContainer.yp[i].wutai != "solid")
            {
                continue;
            }
            YPname = labLvZhi.chemContainer.yp[i].symbol;//赋值名字
            // Nothing is taken when less than 1 remains.
            if (labLvZhi.chemContainer.yp_zhiliang[i] >= 1)
            {
                if (YPname == "yang_pin_14_BaLiu")
                {
                    labObj.chemContainer.AddYP_By_g("yang_pin_14_BaLiu", 4);
                }
                else if (YPname == "yan_hua_bao_01_S")
                {
                    labObj.chemContainer.AddYP_By_g("yan_hua_bao_01_S", 4);
                }
                else if (YPname == "yn_hgmkoiplian_01_KMnO4")
                {
                    labObj.chemContainer.AddYP_By_g("yn_hgmkoiplian_01_KMnO4", 5);
                }
                else
                {
                    labObj.chemContainer.AddYP_By_g(YPname, 3);
                }
                // The source loses a fixed number of moles; for example, midu 2 and fenziliang 100
                // remove 0.04 mol.
                labLvZhi.chemContainer.yp_mol[i] -= 2 * labLvZhi.chemContainer.yp[i].midu / labLvZhi.chemContainer.yp[i].fenziliang;
                LabRongQi.UpdateChemContainer(labLvZhi.chemContainer, 0);//设置放置容器无物体
                isQingLi = false;
            }
            break;
        }
        yield return new WaitForSeconds(0.5f);

        // Shifts the source back on x, levels its rotation and clears its kinematic flag.
        gmeRongQi.transform.position += new Vector3(0.01f, 0, 0);
        gmeRongQi.transform.eulerAngles = Vector3.zero;
        labLvZhi.isKinematic = false;
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 13), 0.5f);
    }

    /// <summary>
    /// Pours by particles for 0.5 seconds, while Update transfers the solid, then empties the tool
    /// and backs it away.
    /// </summary>
    IEnumerator DelYP()
    {
        // Waits for the 1-second move started in Update.
        yield return new WaitForSeconds(1f);
        zhiLiang = 0;
        PS.Play();
        if (labObj.chemContainer.GetYPIndex(YPname) != -1)
        {
            ChemYP chemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
            // The particles take the colour of the held substance when it is found.
            PS.startColor = new Color(chemYP.color_R, chemYP.color_G, chemYP.color_B, chemYP.color_A);
        }
        PS.startSize = 0.0001f;
        yield return new WaitForSeconds(0.5f);

        PS.Stop();
        PS.Clear();
        // Clears the tool's contents and the captured amount, so the next pour starts fresh.
        labObj.chemContainer.ClearYP();
        YPZhiLiangInYC = 0;
        Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
        // The backing-off distance scales with the tool's x scale: 0.04 at scale 1.
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "--SiYiHuaLai--").transform.position - dir.normalized * 0.04f * gmeObjMain.transform.localScale.x, 1);
        yield return new WaitForSeconds(0.8f);

        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 70), 0.5f);
    }

    /// <summary>
    /// Tilt-and-pour used for containers at indexes 0 and 6: a 0.1-second delay, a 1-second
    /// particle pour, then reset.
    /// </summary>
    IEnumerator DelYPToShaoBei()
    {
        zhiLiang = 0;
        yield return new WaitForSeconds(0.1f);

        PS.Play();
        if (labObj.chemContainer.GetYPIndex(YPname) != -1)
        {
            ChemYP chemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
            PS.startColor = new Color(chemYP.color_R, chemYP.color_G, chemYP.color_B, chemYP.color_A);
        }
        if (gmeRongQi.name.StartsWith(CanAddYPByYC[6]))
        {
            // Shorter particle lifetime for index-6 containers.
            PS.startLifetime = 0.1f;
        }
        yield return new WaitForSeconds(1f);

        PS.Stop();
        PS.Clear();
        YPZhiLiangInYC = 0;
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 70), 1);
        labObj.chemContainer.ClearYP();
    }

    //判断容器是否有固体
    bool isHaveSolid()
    {
        // Returns true as soon as any entry is solid; an empty container gives false.
        bool isHaveSolid = false;
        for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
        {
            if (labObj.chemContainer.yp[i].wutai == "solid")
            {
                isHaveSolid = true;
                break;
            }
        }
        return isHaveSolid;
    }

    void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {
        LabObjectChem labObj1 = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;
        ParticleSystem.Particle[] ParticlesA;
        ParticlesA = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(ParticlesA);
        for (int i = 0; i < count; i++)
        {
            float y = labObj1.gmeObj.transform.InverseTransformPoint(ParticlesA[i].position).y;
            if (labObj1.labRongQi.isTalmeRel)
            {
                float depth;
                if (LabRongQi.WorldPositionInWitchRongQi(ParticlesA[i].position, out depth) == null)
                {
                    ParticlesA[i].position = new Vector3(0, 0, 10000f);
                    ParticlesA[i].remainingLifetime = 0;
                }
            }
            else if (y < labObj1.labRongQi.HRStep[0, 0])
            {
                ParticlesA[i].position = new Vector3(0, 0, 1000f);
                ParticlesA[i].remainingLifetime = 0;
            }
        }
        ps.SetParticles(ParticlesA, count);
    }

    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        // Publishes this object's current position to every property that other objects link to.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Links are ignored while the tool is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Inhand") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "LinkZ")
            {
                // For links that are not "LinkZ", the position follows the linked property plus
                // the offset, and with several such links the last one wins.
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // "LinkZ" only aligns the z coordinate, and only when the tool is held or has a single
            // link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("Inhand") || labObj.linkedTos.Count == 1)
            {
                GameObject linkObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkObj.transform.position.z);
            }
        }
    }
}
