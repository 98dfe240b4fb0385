/*
 * Drives a hand-held lab tool that takes 5 g of a solid reagent from one container and tips it
 * into another. Awake names the object, finds its child meshes, and registers a LabObjectChem with
 * placement limits and a four-entry menu in Lab3D.labObjs. Start builds the container shape tables
 * and restores the saved transform. Each Update, while the object is dragged, a raycast snaps it
 * to a listed target and arms a take flag (tool empty, target 010_daban) or a pour flag (tool
 * holds a solid). On release those flags start GetYP, DelYP or DelYPToShaoBei, and while the
 * particle system plays, reagent mass moves between the two containers frame by frame. Update then
 * redraws contents, recomputes mass with linked objects, and reapplies links and position limits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class chm_chu_059_YaoShao : MonoBehaviour {

    GameObject gmeObjMain;
    LabObjectChem labObj;
    GameObject gmeBody;
    /// <summary>
    /// Particle stream shown while pouring; Update transfers reagent only while it plays, and Awake
    /// stops it so no transfer happens before a pour coroutine starts it.
    /// </summary>
    public ParticleSystem PS;

    /// <summary>
    /// Symbol of the solid found by GetYP; the pour coroutines and the per-frame transfer look the
    /// reagent up in both containers by this name.
    /// </summary>
    string YPname;
    /// <summary>
    /// Tool's mass of the reagent, sampled on the first pouring frame while it is 0 and reset to 0
    /// after each pour, so the drain rate stays fixed for the whole pour.
    /// </summary>
    float YPZhiLiangInYC;
    /// <summary>
    /// Take and pour flags are set while dragging over a target and consumed once when the mouse
    /// state becomes None; leaving a target clears both.
    /// </summary>
    bool isAddYP;
    bool isDelYP;
    /// <summary>
    /// Target currently snapped to, or null when none.
    /// </summary>
    GameObject gmeRongQi;

    /// <summary>
    /// Pour target's lab record, which receives the grams during transfer; only the pour branches
    /// set it.
    /// </summary>
    LabObjectChem labAddYPByYC;

    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;
    /// <summary>
    /// True once the tool has snapped to a target; the next ray miss uses it to unsnap exactly
    /// once, and pouring clears it so a miss during a pour does not unsnap.
    /// </summary>
    bool isFirstChangePosition;
    /// <summary>
    /// Name prefixes of targets the tool may snap to; only a prefix match is tested, so entry order
    /// does not matter.
    /// </summary>
    string[] CanAddYPByYC = new string[7];
    GameObject gmeChild;
    GameObject Controller_right;
    GameObject Controller_left;

    /// <summary>
    /// Grams already poured into a 049 or 044 target, used to cap that pour at 5 g.
    /// </summary>
    float fAdded;

    void Awake()
    {
        gmeObjMain = gameObject;
        // The counter suffix gives every spoon a unique name.
        gmeObjMain.name = "YaoShao" + Lab3D.ObjNameNO++;

        CanAddYPByYC[0] = "049_jingzhengmianchi";
        CanAddYPByYC[1] = "063_chimingongdaiwan";
        CanAddYPByYC[2] = "021_lujing";
        CanAddYPByYC[3] = "035_chimingongdaiwan";
        CanAddYPByYC[4] = "000_rongqi";
        CanAddYPByYC[5] = "010_daban";
        CanAddYPByYC[6] = "044_fentongkezhangdao";

        // Children are found by name prefix; gmeBody is used only to switch shadows in Update.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "052_");
        PS.Stop();
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "022_pmhuntimian");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "016_");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "015_");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "017_");
        // Ten particle meshes, looked up as 018_0 through 018_9.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "018_" + i);
        }


        // Record describing this tool; position0, eulerAngles0 and scale0 are saved so Start can
        // restore the transform.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "化学/059_药勺";
        labObj.type = "container";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0.00f;

        // Interval limits on every axis, spanning the desktop bounds with the lower y raised by
        // 0.006.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        Lab3D.AddTCBoxA(labObj, "container");

        labObj.isMenuEnable = true;

        // Four menu entries, each with state 2.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = "删除";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "属性";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "复位";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "拆解";
        labObj.labMenu.iMenuState[3] = 2;

        // Added last, after every field above is set.
        Lab3D.labObjs.Add(labObj);

    }


    // Use this for initialization
    void Start()
    {
        // Child that Update rotates while pouring into containers other than 049/044, and that
        // DelYP tweens back to zero.
        gmeChild = Lab3D.GetChildGameObjectStartsWith(gameObject, "019_pmtiaozhifu");

        // Five rows whose two columns both increase; HRStep[0, 0] also serves in
        // FenMoXiuZhengInRongQi as the lowest local height of a container. The table is filled
        // before CreatInitMesh is called.
        labObj.labRongQi.HRCount = 5;
        labObj.labRongQi.degStep = 6.0f;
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

        labObj.labRongQi.HVCount = 5;//由于溶质添加体积发生的变化
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

        int i = 0;
        labObj.labRongQi.HVStep[i, 0] = 0.002f;
        labObj.labRongQi.HVStep[i, 1] = 0.6f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.003f;
        labObj.labRongQi.HVStep[i, 1] = 1.5f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0035f;
        labObj.labRongQi.HVStep[i, 1] = 2.7f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0042f;
        labObj.labRongQi.HVStep[i, 1] = 4.2f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0045f;
        labObj.labRongQi.HVStep[i, 1] = 6.5f;
        i++;

        // Taken from the last HVStep row: 6.5 * 0.000001 gives 6.5e-6.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        // Rotation is reset to identity before Rotate, so eulerAngles0 is applied from zero rather
        // than added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is false from Awake, so this block is skipped and GetComponent is not called
        // on a missing Rigidbody.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        // Running Update once here draws the contents and computes mass before the first regular
        // frame.
        Update();

    }
    void LateUpdate()
    {
        bool isYPGuang = PS.isPlaying;
    }

    // Update is called once per frame
    void Update()
    {
        // While a tween component is attached, the layer is set to 0 so the drag branch, which
        // needs PhyBeginSimulate, does not run during the tween.
        if (transform.GetComponent<iTween>() != null)
        {
            gmeObjMain.layer = 0;
        }

        if (gmeObjMain.layer == LayerMask.NameToLayer("PhyBeginSimulate") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Mouse ray by default; in VR, when this object is the one ShowLine uses and no mouse
            // click occurred, the controller's ray is used instead.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (CameraMain_S.IsVR && !Input.GetMouseButtonDown(0) && ShowLine.UseObj == gameObject)
            {
                ray = new Ray(ShowLine.VRcontroller_obj.transform.position, ShowLine.VRcontroller_dir);
            }

            RaycastHit hit;
            LayerMask lm;
            // Mask holding only the PhyCanHit layer bit.
            lm = 1 << LayerMask.NameToLayer("PhyCanHit");
            LabObjectChem labObjTemp = null;

            if (Physics.Raycast(ray, out hit, 100, lm))
            {
                // Players are scanned only to confirm the hit object is one of them; every path
                // through a matching entry ends in break, so at most one is processed.
                foreach (GameObject gmeRongQiTemp in Lab3D.Players)
                {
                    if (hit.transform != gmeRongQiTemp.transform)
                    {
                        continue;
                    }

                    bool isFind = false;
                    int i;
                    for (i = 0; i < CanAddYPByYC.Length; i++)
                    {
                        if (hit.transform.gameObject.name.StartsWith(CanAddYPByYC[i]))
                        {
                            labObjTemp = Lab3D.FindLabObjectByGameObject(hit.transform.gameObject) as LabObjectChem;
                            isFind = true;
                            break;
                        }
                    }

                    // An unlisted target, or one whose container has isMiFeng set, cancels any
                    // armed action and forgets the target, though isFirstChangePosition stays set.
                    if (!isFind || labObjTemp.chemContainer.isMiFeng)
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
                        break;
                    }

                    // With a solid in the tool every listed target can be poured into; with an
                    // empty tool only 010_daban acts, and other targets do nothing.
                    if (isHaveSolid())
                    {
                        if (hit.transform.gameObject.name.StartsWith("049_jingzhengmianchi") || hit.transform.gameObject.name.StartsWith("044_fentongkezhangdao"))
                        {
                            // Only an upright target, local z rotation within 0.01 of zero, is
                            // accepted.
                            if (Math.Abs(hit.transform.localEulerAngles.z - 0) <= 0.01f)
                            {
                                Vector3 pos = Vector3.zero;
                                float h;
                                if (hit.transform.gameObject.name.StartsWith("049_jingzhengmianchi"))
                                {
                                    // Height scales with the child's x scale: at 0.513, h = 1 and
                                    // the tool sits 0.12 + 0.025 = 0.145 above the target's
                                    // origin; z is forced to 0.
                                    h = hit.transform.Find("049_jingzhengmianchi").localScale.x / 0.513f;
                                    pos = new Vector3(hit.transform.position.x + 0.06f, h * 0.12f + 0.025f + hit.transform.position.y, 0);
                                }
                                else
                                {
                                    pos = new Vector3(hit.transform.position.x + 0.06f, hit.transform.position.y + 0.05f, 0);
                                }
                                gmeObjMain.transform.position = pos;
                                gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 15);
                                isDelYP = true;
                                isFirstChangePosition = true;
                                Lab3D.isMouseCtrlButton = true;
                                gmeRongQi = hit.transform.gameObject;
                                labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                            }
                        }
                        else
                        {
                            // Setting None here makes the release block below run in this same
                            // frame, so DelYP starts without waiting for the mouse to be released.
                            Lab3D.mouseState = MouseState.None;
                            // Snaps to the target's anchor child 1000_yaoshao_1000.
                            gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(hit.transform.gameObject, "1000_yaoshao_1000").transform.position;
                            gmeRongQi = hit.transform.gameObject;
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                            isFirstChangePosition = true;
                            // Mirrored pose for targets with isTalmeRel or a 063 target tilted at
                            // most 90. For a 30 degree tilt this gives z = 60 with y = 180,
                            // against z = 120 in the other branch.
                            if (labObjTemp.labRongQi.isTalmeRel || (labObjTemp.gmeObj.name.StartsWith("063_chimingongdaiwan") && labObjTemp.gmeObj.transform.localEulerAngles.z <= 90))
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
                    else if (hit.transform.gameObject.name.StartsWith("010_daban"))
                    {
                        // Take setup: snap to the anchor, stand the tool at 90 degrees and arm
                        // isAddYP.
                        gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(hit.transform.gameObject, "1000_yaoshao_1000").transform.position;
                        gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 90);
                        isAddYP = true;
                        isFirstChangePosition = true;
                        Lab3D.isMouseCtrlButton = true;
                        gmeRongQi = hit.transform.gameObject;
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
                Lab3D.isMouseCtrlButton = false;
                Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z));
                gmeObjMain.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        // Each armed flag is cleared right after its coroutine starts, so each action starts once
        // per arming.
        if (Lab3D.mouseState == MouseState.None)
        {
            if (isAddYP)
            {
                Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                // Stops 0.08 short of the target centre along the line joining them; the 1 s tween
                // matches GetYP's first wait.
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * 0.08f, 1f);
                StartCoroutine("GetYP");
                isAddYP = false;
            }

            if (isDelYP)
            {
                if (gmeRongQi.name.StartsWith("049_jingzhengmianchi") || gmeRongQi.name.StartsWith("044_fentongkezhangdao"))
                {
                    // 049/044 targets: tilt in place over 1 s while DelYPToShaoBei starts the
                    // particles at once.
                    iTween.RotateTo(gmeObjMain, new Vector3(-40, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1f);
                    StartCoroutine("DelYPToShaoBei");
                }
                else
                {
                    Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                    // The approach distance scales with the tool's x scale.
                    iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * 0.085f * gmeObjMain.transform.localScale.x, 1f);
                    StartCoroutine("DelYP");
                }
                isDelYP = false;
            }
        }

        if (PS.isPlaying)
        {
            // Cleared so that a ray miss during the pour does not unsnap the tool.
            isFirstChangePosition = false;
            if (YPZhiLiangInYC == 0)
            {
                YPZhiLiangInYC = labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(YPname)];
            }
            if (labObj.chemContainer.GetYPIndex(YPname) != -1)
            {
                // Own content falls by deltaTime * 0.01 * mass / midu mol per frame; with dt 0.02,
                // 5 g and midu 2.5, that is 0.0004.
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(YPname)] -= Time.deltaTime * 0.01f * YPZhiLiangInYC / labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)].midu;
                LabRongQi.UpdateChemContainer(labObj.chemContainer, 0);
            }

            // Fixed 5 g per second, trimmed on the last frame: with fAdded 4.95 and fAdd 0.1, fAdd
            // becomes 0.05, so this pour totals 5 g, and the particles stop.
            if (gmeRongQi.name.StartsWith("049_jingzhengmianchi") || gmeRongQi.name.StartsWith("044_fentongkezhangdao"))
            {
                float fAdd = 5f * Time.deltaTime;
                if (fAdded + fAdd >= 5f)
                {
                    fAdd = 5f - fAdded;
                    fAdded = 0;
                    PS.Stop();
                    PS.Clear();
                }
                fAdded += 5f * Time.deltaTime;
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, fAdd);
            }
            else
            {
                // Twice the sampled mass per second with no cap; DelYP stops the particles after
                // 0.5 s, so 5 g in the tool gives about 5 * 2 * 0.5 = 5 g.
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime * 2.0f);
                // The child spins forward or back depending on whether the target's world z
                // rotation is below 90.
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

        // Shadows are cast when always enabled or while the tool is being dragged.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("PhyBeginSimulate"))
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is the Rigidbody mass (0 without one) plus all_zhi_liang * 0.001 minus all_fuli,
        // plus each linked object's mass unless that object is being dragged.
        labObj.mass = 0;
        Rigidbody rigidbody;
        rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy obj_linkedBy in labObj.linkedBys)
        {
            LabObject obj_linkBy = Lab3D.FindLabObjectByGuid(obj_linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && obj_linkBy.gmeObj.layer == LayerMask.NameToLayer("PhyBeginSimulate"))
            {
                continue;
            }

            labObj.mass += obj_linkBy.mass;
        }
        // Link properties are refreshed before and after FixPosition so they carry the final,
        // clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }




    IEnumerator GetYP()
    {
        bool isGetYP;

        // Waits for the 1 s approach tween started in Update.
        yield return new WaitForSeconds(1f);

        // Lifts to the anchor height plus 0.07, keeping x and forcing z to 0.
        iTween.MoveTo(gmeObjMain, new Vector3(transform.position.x, gmeRongQi.transform.Find("1000_yaoshao_1000").position.y + 0.07f, 0), 1f);

        LabObjectChem labObjChem = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;
        isGetYP = false;

        int i;
        // Only the first solid (YP.GouTi) entry is used; YPname is set even when that entry holds
        // less than 1 g and nothing is taken.
        for (i = 0; i < labObjChem.chemContainer.yp.Count; i++)
        {
            if (labObjChem.chemContainer.yp[i].wutai == YP.GouTi)
            {
                YPname = labObjChem.chemContainer.yp[i].symbol;
                if (labObjChem.chemContainer.yp_zhiliang[i] >= 1f)
                {
                    isGetYP = true;
                    labObj.chemContainer.AddYP_By_g(YPname, 5f);
                    // 5 g is removed as 5 / fenziliang mol from the source.
                    labObjChem.chemContainer.yp_mol[i] -= 5f / labObjChem.chemContainer.yp[i].fenziliang;
                    LabRongQi.UpdateChemContainer(labObjChem.chemContainer, 0);
                }
                break;
            }
        }

        yield return new WaitForSeconds(0.5f);

        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 13), 0.5f);

        yield return new WaitForSeconds(0.5f);

        // ClearYP followed by a re-add leaves exactly 5 g of this one reagent in the tool.
        if (isGetYP)
        {
            labObj.chemContainer.ClearYP();
            labObj.chemContainer.AddYP_By_g(YPname, 5f);
        }
    }

    IEnumerator DelYP()
    {
        // Waits for the 1 s approach tween, then starts the particles, which drive the transfer in
        // Update for 0.5 s.
        yield return new WaitForSeconds(1f);

        PS.Play();
        ChemYP yp = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
        PS.startColor = new Color(yp.color_R, yp.color_G, yp.color_B, yp.color_A);
        PS.startSize = 0.0001f;

        yield return new WaitForSeconds(0.5f);

        // ClearYP discards whatever the per-frame drain left, and the resets prepare the next
        // pour.
        PS.Stop();
        PS.Clear();
        fAdded = 0;
        labObj.chemContainer.ClearYP();
        YPZhiLiangInYC = 0;

        // Backs off toward the target's anchor, then after 0.8 s levels the tool and its child.
        Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "1000_yaoshao_1000").transform.position - dir.normalized * 0.08f * gmeObjMain.transform.localScale.x, 1f);

        yield return new WaitForSeconds(0.8f);

        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 0), 0.5f);
        iTween.RotateTo(gmeChild, Vector3.zero, 0.5f);
    }

    IEnumerator DelYPToShaoBei()
    {
        // Starts flowing at once, matching the tilt started in Update; the 5 g cap in Update also
        // stops the particles at about 1 s.
        PS.Play();
        ChemYP yp = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
        PS.startColor = new Color(yp.color_R, yp.color_G, yp.color_B, yp.color_A);

        yield return new WaitForSeconds(1f);

        PS.Stop();
        PS.Clear();
        fAdded = 0;
        YPZhiLiangInYC = 0;
        iTween.RotateTo(gmeObjMain, Vector3.zero, 1f);
        labObj.chemContainer.ClearYP();
    }


    public void UpdateLinkByPropertys()
    {
    }
    public void UpdateLinkToPropertys()
    {
        // Copies the current position into every link-to property.
        foreach (Lab3D.LinkToProperty obj_linkToProperty in labObj.linkToPropertys)
        {
            obj_linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // Skipped while this tool is being dragged, so links do not override the drag.
        if (gmeObjMain.layer == LayerMask.NameToLayer("PhyBeginSimulate") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo obj_linkedTo in labObj.linkedTos)
        {
            // Non-EDTOle links place the tool at the linked property's position plus the stored
            // offset.
            if (obj_linkedTo.linkType != LabLinkType.EDTOle)
            {
                labObj.gmeObj.transform.position = obj_linkedTo.linkByProperty.position + obj_linkedTo.relativePosition;
                continue;
            }

            // EDTOle links only align z with the linked object, and only while dragging or when it
            // is the sole link; a link whose guid no longer resolves is skipped.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("PhyBeginSimulate") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(obj_linkedTo.guid) == null)
            {
                continue;
            }
            GameObject gmeXuanZhuan = Lab3D.FindLabObjectByGuid(obj_linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeXuanZhuan.transform.position.z);
        }
    }

    private bool isHaveSolid()
    {
        // True when any entry is a solid (YP.GouTi); an empty list gives false.
        bool isHaveSolid = false;
        int i;
        for (i = 0; i < labObj.chemContainer.yp.Count; i++)
        {


            if (labObj.chemContainer.yp[i].wutai == YP.GouTi)
            {
                isHaveSolid = true;
                break;
            }

        }
        return isHaveSolid;
    }



    /// <summary>
    /// For each live particle: in an isTalmeRel target, it is flagged when
    /// WorldPositionInWitchRongQi finds no container for it; otherwise it is flagged when its local
    /// height is below the target's HRStep[0, 0]. Flagged particles are moved far away and given
    /// zero lifetime.
    /// </summary>
    private void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {
        LabObjectChem labObjVGrowY = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;
        ParticleSystem.Particle[] pars;
        int i = 0, iNum;


        pars = new ParticleSystem.Particle[ps.particleCount];

        iNum = ps.GetParticles(pars);
        for (i = 0; i < iNum; i++)
        {
            Vector3 local_position = labObjVGrowY.gmeObj.transform.InverseTransformPoint(pars[i].position);

            if (labObjVGrowY.labRongQi.isTalmeRel)
            {
                float value;
                if ((LabRongQi.WorldPositionInWitchRongQi(pars[i].position, out value)) == null)
                {
                    pars[i].position = new Vector3(0, 0, 10000);
                    pars[i].remainingLifetime = 0;
                }
                continue;
            }
            if (local_position.y < labObjVGrowY.labRongQi.HRStep[0, 0])
            {
                pars[i].position = new Vector3(0, 0, 1000);
                pars[i].remainingLifetime = 0;
            }
        }

    }
}
