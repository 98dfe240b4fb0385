/*
 * Sets up a lab-scene object that moves contents between itself and other containers, and drives
 * it each frame. Awake builds and registers its LabObjectChem record with desktop position limits,
 * one link property and a two-entry menu. Start fills its height and volume tables and resets its
 * transform. While the object is dragged (layer "UnInterActive", mouse down) over a player whose
 * name starts with a CanAddYPByYC prefix, Update places the detached YaoChiInChild marker and sets
 * isAddYP or isDelYP. On release, those flags snap the object to the marker and start GetYP, DelYP
 * or DelYPToShaoBei. Every frame ends by redrawing contents, recomputing mass and refreshing
 * links.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// PS must be assigned in the inspector, because Awake calls PS.Stop() before anything else touches
/// it.
/// </summary>
public class chm_YaoChi_S_082 : MonoBehaviour
{
    GameObject gmeObjMain;
    LabObjectChem labObj;
    GameObject gmeBody, gmeChild;
    public ParticleSystem PS;
    string YPname;
    List<float> YPZhiLiangInYCs = new List<float>();
    /// <summary>
    /// Accumulates the mass of solid entries only inside the stop branch of Update, and is reset to
    /// 0 right after each check.
    /// </summary>
    float fRemainInYC;
    /// <summary>
    /// One-frame request set while dragging and consumed on the first frame whose mouseState is
    /// None, which starts GetYP.
    /// </summary>
    bool isAddYP;
    /// <summary>
    /// Same as isAddYP, but it starts DelYP or DelYPToShaoBei; it is set only when this object
    /// holds a solid.
    /// </summary>
    bool isDelYP;
    /// <summary>
    /// Target chosen during the drag; the coroutines and the per-frame send step read it after
    /// release.
    /// </summary>
    GameObject gmeRongQi;
    /// <summary>
    /// Destination record for the per-frame send; it is assigned only on the paths that also set
    /// isDelYP.
    /// </summary>
    LabObjectChem labAddYPByYC;
    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten meshes looked up in Awake by the names "YYKeLi0" through "YYKeLi9" and passed to DrawAll
    /// by reference.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    /// <summary>
    /// Records that a target was accepted, so that losing contact clears the flags and hides the
    /// marker exactly once.
    /// </summary>
    bool isFirstChangePosition;
    /// <summary>
    /// Name prefixes tested with StartsWith in array order; the first match decides.
    /// </summary>
    string[] CanAddYPByYC = new string[9];
    GameObject Controller_right;
    GameObject Controller_left;
    GameObject YaoChiInChild;
    /// <summary>
    /// Public and assigned outside this class; Update acts on it only when it is also one of
    /// Lab3D.Players.
    /// </summary>
    public GameObject CollideByYaoChi;
    bool isFirstChose;
    float fAddAllYPMol;
    bool bIsFirstPlay;
    /// <summary>
    /// Public; while it is false, playing particles keep sending contents each frame, and once it
    /// is true the next frame stops PS and the coroutines.
    /// </summary>
    public bool bIsStopSend;

    void Awake()
    {
        // The counter makes every renamed spoon unique.
        gmeObjMain = gameObject;
        gmeObjMain.name = "YaoChi_" + Lab3D.ObjNameNO++;

        CanAddYPByYC[0] = "YJ_59SG4";
        CanAddYPByYC[1] = "YJ_59NH4";
        CanAddYPByYC[2] = "YJ_58NH3";
        CanAddYPByYC[3] = "YJ_36cu";
        CanAddYPByYC[4] = "YJ_1hcl";
        CanAddYPByYC[5] = "YJ_56Fe";
        CanAddYPByYC[6] = "OtherRongQi_082";
        CanAddYPByYC[7] = "YJ_17agno3";
        CanAddYPByYC[8] = "YJ_59AL4";

        // gmeBody is used only to switch its MeshRenderer shadow mode at the end of Update.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "YY4");
        gmeChild = gmeObjMain.transform.GetChild(0).gameObject;
        YaoChiInChild = Lab3D.GetChildGameObjectByName(gameObject, "YaoChiInChild");
        YaoChiInChild.SetActive(false);
        // Detached from this object so it keeps its world pose while this object moves; on release
        // this object is moved onto it.
        YaoChiInChild.transform.SetParent(null);
        PS.Stop();

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "YYLiquid");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "YYGas");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "YYSolid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "YYFenMo");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "YYKeLi" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "chm_TC_Rect_S_082";
        labObj.type = "chm_TC_Rect_S_082";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0.01f;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Lower y limit is 0.006 above the desktop minimum, while x, z and the maximum follow the
        // desktop bounds directly.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        // Single link property of type "chm_YaoChi_S_082"; UpdateLinkToPropertys keeps its
        // position equal to this object's position.
        Lab3D.LinkToProperty ltp;
        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "chm_YaoChi_S_082";
        ltp.linkNameSW = "YJ_59NH4";
        ltp.position = gameObject.transform.position;
        ltp.xRevType = Lab3D.RevType.DingDian;
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.zRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin = new Vector3(0, 0, 0);
        ltp.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(ltp);

        Lab3D.AddTCBoxA(labObj, "chm_TC_Rect_S_082");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // Two menu entries; the second, "删除", starts hidden.
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.strMenu[0] = "取样器";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "删除";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;

        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        // Five HRStep rows are filled before CreatInitMesh, which reads labRongQi; HVStep is built
        // afterwards.
        labObj.labRongQi.HRCount = 5;
        labObj.labRongQi.degStep = 6;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.0012f; labObj.labRongQi.HRStep[0, 1] = 0.0035f;
        labObj.labRongQi.HRStep[1, 0] = 0.002f; labObj.labRongQi.HRStep[1, 1] = 0.006f;
        labObj.labRongQi.HRStep[2, 0] = 0.003f; labObj.labRongQi.HRStep[2, 1] = 0.0081f;
        labObj.labRongQi.HRStep[3, 0] = 0.004f; labObj.labRongQi.HRStep[3, 1] = 0.0112f;
        labObj.labRongQi.HRStep[4, 0] = 0.005f; labObj.labRongQi.HRStep[4, 1] = 0.0135f;
        labObj.labRongQi.CreatInitMesh(true, true, true);
        labObj.labRongQi.HVCount = 5;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f; labObj.labRongQi.HVStep[0, 1] = 0.6f;
        labObj.labRongQi.HVStep[1, 0] = 0.003f; labObj.labRongQi.HVStep[1, 1] = 1.5f;
        labObj.labRongQi.HVStep[2, 0] = 0.0035f; labObj.labRongQi.HVStep[2, 1] = 2.7f;
        labObj.labRongQi.HVStep[3, 0] = 0.0042f; labObj.labRongQi.HVStep[3, 1] = 4.2f;
        labObj.labRongQi.HVStep[4, 0] = 0.0045f; labObj.labRongQi.HVStep[4, 1] = 6.5f;
        // The largest HVStep value times 1e-6 gives the capacity, e.g. 6.5 × 0.000001 = 0.0000065.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        PS.Stop();
        PS.Clear();

        // Restores the pose captured in Awake: identity rotation first, so Rotate(eulerAngles0)
        // yields exactly those angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Skipped with the Awake settings, since isRigidbody is false.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj); Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // One direct Update call draws the contents and computes mass before the first rendered
        // frame.
        Update();

        bIsFirstPlay = true;
    }
    void LateUpdate()
    {
    }
    void Update()
    {
        // While an iTween is animating this object, its layer is forced to 0, so the drag branch
        // (which needs "UnInterActive") cannot run mid-tween.
        if (transform.GetComponent<iTween>() != null)
        {
            gmeObjMain.layer = 0;
        }
        // Looks the VR controllers up by name only while both references are still null.
        if (CameraMain_S.IsVR && Controller_right == null && Controller_left == null)
        {
            Controller_left = GameObject.Find("Controller_left");
            Controller_right = GameObject.Find("Controller_right");
        }

        if (gmeObjMain.layer == LayerMask.NameToLayer("UnInterActive") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (isFirstChose)
            {
                gmeObjMain.transform.eulerAngles = new Vector3(0, 0, 80);
                isFirstChose = false;
            }
            LabObjectChem loc = null;
            if (CollideByYaoChi != null)
            {
                // The loop only checks that CollideByYaoChi is in Players; the break at the end
                // means only that one entry is processed.
                foreach (GameObject gmePlayer in Lab3D.Players)
                {
                    if (CollideByYaoChi != gmePlayer)
                    {
                        continue;
                    }

                    bool isFind = false;
                    // Finds the target's record on the first matching prefix; a "YJ_59AL4" target
                    // whose isTalmeRel is set is then rejected.
                    for (int i = 0; i < CanAddYPByYC.Length; i++)
                    {
                        if (CollideByYaoChi.transform.name.StartsWith(CanAddYPByYC[i]))
                        {
                            loc = Lab3D.FindLabObjectByGameObject(CollideByYaoChi) as LabObjectChem;
                            isFind = true;
                            if (CollideByYaoChi.name.StartsWith("YJ_59AL4") && loc.labRongQi.isTalmeRel)
                            {
                                isFind = false;
                            }
                            break;
                        }
                    }

                    // A non-match, or a target whose chemContainer.isMiFeng is true, falls to the
                    // else branch and clears any pending request.
                    if (isFind && !loc.chemContainer.isMiFeng)
                    {
                        // Holding any solid means a transfer out (isDelYP); with no solid, only a
                        // "YJ_56Fe" target sets isAddYP to take contents.
                        if (isHaveSolid())
                        {
                            if (CollideByYaoChi.transform.name.StartsWith("YJ_59SG4"))
                            {
                                // A "YJ_59SG4" target is accepted only when its local z angle is
                                // within 0.01 of zero; otherwise nothing changes this frame.
                                if (Mathf.Abs(CollideByYaoChi.transform.localEulerAngles.z - 0f) <= 0.01f)
                                {
                                    //样品半径随试管半径大小而变化
                                    float hSample = CollideByYaoChi.transform.Find("YJ_59SG4").localScale.x / 0.513f;
                                    // Example: a localScale.x of 0.513 gives hSample 1, so the
                                    // marker sits 0.135 above the target and 0.005 to its left,
                                    // with z = 0.
                                    YaoChiInChild.transform.position = new Vector3(CollideByYaoChi.transform.position.x - 0.005f, hSample * 0.12f + 0.015f + CollideByYaoChi.transform.position.y, 0);
                                    YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, 15);
                                    YaoChiInChild.SetActive(true);
                                    isDelYP = true;
                                    isFirstChangePosition = true;
                                    gmeRongQi = CollideByYaoChi;
                                    labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                                }
                            }
                            else
                            {
                                // For other prefixes, the marker sits at the target's "hzV" child.
                                YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "hzV").transform.position;
                                gmeRongQi = CollideByYaoChi;
                                labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                                isFirstChangePosition = true;

                                // Examples with the target at z = 30°: isTalmeRel, or "YJ_59NH4"
                                // at up to 90°, gives a y = 180 pose with z = 60. "YJ_59AL4" gives
                                // a fixed 15. Any other target gives 120.
                                if (loc.labRongQi.isTalmeRel
                                    || (loc.gmeObj.name.StartsWith("YJ_59NH4") && loc.gmeObj.transform.localEulerAngles.z <= 90f))
                                {
                                    YaoChiInChild.transform.localEulerAngles = new Vector3(0, 180, 90 - gmeRongQi.transform.localEulerAngles.z);
                                }
                                else if (loc.gmeObj.name.StartsWith("YJ_59AL4"))
                                {
                                    YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, 15);
                                }
                                else
                                {
                                    YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, gmeRongQi.transform.localEulerAngles.z + 90);
                                }
                                isDelYP = true;
                                YaoChiInChild.SetActive(true);
                            }
                        }
                        else if (CollideByYaoChi.name.StartsWith("YJ_56Fe"))
                        {
                            YaoChiInChild.transform.position = Lab3D.GetChildGameObjectStartsWith(CollideByYaoChi, "hzV").transform.position;
                            YaoChiInChild.transform.localEulerAngles = new Vector3(0, 0, 70);
                            YaoChiInChild.SetActive(true);
                            isAddYP = true;
                            isFirstChangePosition = true;
                            gmeRongQi = CollideByYaoChi;
                        }
                    }
                    else
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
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
            // Outside a drag the marker is hidden each frame, but the flags stay set for the
            // release check below.
            YaoChiInChild.SetActive(false);
        }

        if (Lab3D.mouseState == MouseState.None)
        {
            if (isAddYP)
            {
                // Snaps to the marker, then tilts the target to −20° and makes it kinematic for
                // the pickup. GetYP later moves it back 0.01 in x, zeroes its rotation and clears
                // isKinematic.
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;
                gmeRongQi.transform.position += new Vector3(-0.01f, 0.02f, 0);
                gmeRongQi.transform.eulerAngles = new Vector3(0, 0, -20);
                (Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem).isKinematic = true;
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position, 1);
                StartCoroutine("GetYP");
                isAddYP = false;
            }
            if (isDelYP)
            {
                gmeObjMain.transform.position = YaoChiInChild.transform.position;
                gmeObjMain.transform.eulerAngles = YaoChiInChild.transform.eulerAngles;

                // These three prefixes pour by tilting to −40° and use DelYPToShaoBei. Particle
                // gravity is 0.02 for "YJ_59AL4" and "OtherRongQi_082", and 0.5 for "YJ_59SG4".
                if (gmeRongQi.name.StartsWith("YJ_59SG4") || gmeRongQi.name.StartsWith("YJ_59AL4") || gmeRongQi.name.StartsWith("OtherRongQi_082"))
                {
                    iTween.RotateTo(gmeObjMain, new Vector3(-40f, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1);
                    if (gmeRongQi.name.StartsWith("YJ_59AL4") || gmeRongQi.name.StartsWith("OtherRongQi_082"))
                    {
                        PS.gravityModifier = 0.02f;
                    }
                    else
                    {
                        PS.gravityModifier = 0.5f;
                    }
                    StartCoroutine("DelYPToShaoBei");
                }
                else
                {
                    // Other targets are approached along the line toward them, stopping 0.005
                    // short of their position.
                    Vector3 v3 = gmeRongQi.transform.position - gmeObjMain.transform.position;
                    iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - v3.normalized * 0.005f, 1);
                    StartCoroutine("DelYP");
                }
                isDelYP = false;
            }
        }

        // In this class PS is played only by DelYP and DelYPToShaoBei, both reached through
        // isDelYP, so gmeRongQi and labAddYPByYC are set here.
        if (PS.isPlaying)
        {
            gameObject.layer = LayerMask.NameToLayer("InterActive");
            if (bIsStopSend)
            {
                PS.Stop();
                PS.Clear();
                StopAllCoroutines();
                iTween.RotateTo(gameObject, new Vector3(0, 0, 13), 1);
                iTween.MoveTo(gameObject, gameObject.transform.position + new Vector3(0.05f, 0, 0), 1);
                // Example: 0.015 of solid left is below 0.02, so all contents are cleared; 0.03
                // would be kept.
                for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
                {
                    if (labObj.chemContainer.yp[i].wutai == "固体")
                    {
                        fRemainInYC += labObj.chemContainer.yp_zhiliang[i];
                    }
                }
                if (fRemainInYC < 0.02f)
                {
                    labObj.chemContainer.ClearYP();
                }
                fRemainInYC = 0;
            }
            else
            {
                isFirstChangePosition = false;
                // The send rate is 3 × deltaTime for these prefixes and double that otherwise; at
                // deltaTime 0.0167 this is about 0.05 or 0.1 per frame.
                if (gmeRongQi.name.StartsWith("YJ_59SG4") || gmeRongQi.name.StartsWith("YJ_59AL4") || gmeRongQi.name.StartsWith("OtherRongQi_082"))
                {
                    LabRongQi.SendYaoPin("一氧化氮", labObj.chemContainer, labAddYPByYC.chemContainer, 3f * Time.deltaTime);
                }
                else
                {
                    LabRongQi.SendYaoPin("一氧化氮", labObj.chemContainer, labAddYPByYC.chemContainer, 3f * Time.deltaTime * 2);
                }

                // Rotates about x at 70 degrees per second, with the direction picked by whether
                // the target's z angle is below 90.
                if (gmeRongQi.transform.eulerAngles.z < 90f)
                {
                    gmeObjMain.transform.Rotate(new Vector3(70, 0, 0) * Time.deltaTime);
                }
                else
                {
                    gmeObjMain.transform.Rotate(new Vector3(-70, 0, 0) * Time.deltaTime);
                }
            }
        }

        // Shadows are on while dragged or when the global flag is set, and off otherwise.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("UnInterActive"))
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Redraws the liquid, gas and solid meshes from the container each frame, then calls
        // DealYiChu.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt every frame, which overrides the 0.01 set in Awake. Example: with no
        // Rigidbody, all_zhi_liang 2 and all_fuli 0, it becomes 0.002, plus the mass of each
        // linked object.
        labObj.mass = 0;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy lb in labObj.linkedBys)
        {
            LabObject lo = Lab3D.FindLabObjectByGuid(lb.linkByGuid);
            // Linked objects that are being dragged are left out of the sum.
            if (Lab3D.mouseState == MouseState.MouseDown && lo.gmeObj.layer == LayerMask.NameToLayer("UnInterActive"))
            {
                continue;
            }
            labObj.mass += lo.mass;
        }

        // Link properties are refreshed before Lab3D.UpdateLinkTos and this object's own link
        // placement, then again after FixPosition, so they match the final pose.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj); Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    public void UpdateLinkByPropertys()
    {
    }
    /// <summary>
    /// Copies the current world position into every link property this object offers.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // Link placement is skipped while this object itself is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer("UnInterActive") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            if (lt.linkType == "chm_YaoChi_S")
            {
                // For "chm_YaoChi_S" links, only the z coordinate is aligned to the linked object,
                // and only while dragged or when this is the sole link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("UnInterActive") || labObj.linkedTos.Count == 1)
                {
                    GameObject gmeTemp = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTemp.transform.position.z);
                }
                continue;
            }

            // Any solid volume ends processing of all remaining links for this frame.
            if (labObj.chemContainer.all_guti_tiji > 0)
            {
                return;
            }

            // Without solid, the object snaps to the linked property's position plus the stored
            // offset, shifted 0.01 left, at a fixed 80° z angle.
            labObj.gmeObj.transform.position
                =
                lt.linkByProperty.position + lt.relativePosition + new Vector3(-0.01f, 0, 0);
            labObj.gmeObj.transform.eulerAngles = new Vector3(0, 0, 80);
        }
    }

    void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {
        LabObjectChem loc = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;

        ParticleSystem.Particle[] ps1 = new ParticleSystem.Particle[ps.particleCount];
        int aliveCount = ps.GetParticles(ps1);
        loc.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        for (int i = 0; i < aliveCount; i++)
        {
            // Each alive particle's height is taken in the other object's local space and compared
            // with the first HRStep height; for isTalmeRel containers, a world-space container
            // lookup is used instead.
            Vector3 vTemp = loc.gmeObj.transform.InverseTransformPoint(ps1[i].position);
            float height = vTemp.y;

            if (loc.labRongQi.isTalmeRel)
            {
                float ping;
                if (LabRongQi.WorldPositionInWitchRongQi(ps1[i].position, out ping) == null)
                {
                    ps1[i].position = new Vector3(0, 0, 10000);
                    ps1[i].remainingLifetime = 0;
                }
            }
            else
            {
                if (height < loc.labRongQi.HRStep[0, 0])
                {
                    ps1[i].position = new Vector3(0, 0, 1000);
                    ps1[i].remainingLifetime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Timeline: 1 s wait, a tween to "hzV" with a transfer of 3 into this container, 0.5 s, a turn
    /// to 13°, and another 0.5 s. For "YJ_59AL4" there is an extra 0.5 s move, then the target is
    /// restored.
    /// </summary>
    IEnumerator GetYP()
    {
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gmeObjMain, gmeRongQi.transform.Find("hzV").position, 1);
        LabObjectChem locRongQi = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;
        // The source is the target's container and the destination is this object's, the reverse
        // of the send in Update.
        LabRongQi.SendYaoPin("一氧化氮", locRongQi.chemContainer, labObj.chemContainer, 3f);
        if (gmeRongQi.gameObject.name.StartsWith("YJ_59AL4"))
        {
            gmeObjMain.transform.position = new Vector3(transform.position.x, gmeRongQi.transform.Find("hzV").position.y, 0);
        }
        yield return new WaitForSeconds(0.5f);
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 13), 0.5f);
        yield return new WaitForSeconds(0.5f);
        if (gmeRongQi.gameObject.name.StartsWith("YJ_59AL4"))
        {
            iTween.MoveTo(gmeObjMain, new Vector3(transform.position.x, gmeRongQi.transform.Find("hzV").position.y, 0), 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
        gmeRongQi.transform.position += new Vector3(0.01f, 0, 0);
        gmeRongQi.transform.eulerAngles = Vector3.zero;
        locRongQi.isKinematic = false;
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 13), 0.5f);
    }
    /// <summary>
    /// Particles play for 0.5 s while Update sends 6 × deltaTime per frame into labAddYPByYC;
    /// whatever remains is then cleared outright.
    /// </summary>
    IEnumerator DelYP()
    {
        yield return new WaitForSeconds(1f);
        PS.Play();
        bIsStopSend = false;
        PS.startSize = 0.0001f;
        yield return new WaitForSeconds(0.5f);
        PS.Stop();
        PS.Clear();
        labObj.chemContainer.ClearYP();
        YPZhiLiangInYCs.Clear();
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "hzV").transform.position, 1);
        yield return new WaitForSeconds(0.8f);
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 70), 0.5f);
    }
    /// <summary>
    /// Starts immediately, so Update sends at 3 × deltaTime for 1 s before the rest is cleared.
    /// </summary>
    IEnumerator DelYPToShaoBei()
    {
        PS.Play();
        bIsStopSend = false;

        // yp[0] exists here because isDelYP is set only when isHaveSolid found at least one entry.
        ChemYP chemypYao = labObj.chemContainer.yp[0];
        PS.startColor = new Color(chemypYao.color_R, chemypYao.color_G, chemypYao.color_B, chemypYao.color_A);

        yield return new WaitForSeconds(1);

        PS.Stop();
        PS.Clear();
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 70), 1f);
        labObj.chemContainer.ClearYP();
    }
    /// <summary>
    /// Returns true at the first entry whose wutai is "固体"; an empty list gives false.
    /// </summary>
    bool isHaveSolid()
    {
        bool isHaveSolid2 = false;
        for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
        {
            if (labObj.chemContainer.yp[i].wutai == "固体")
            {
                return true;
            }
        }
        return isHaveSolid2;
    }
}
