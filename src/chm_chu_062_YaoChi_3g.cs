/*
 * Lets the tool pick up a solid from one container and tip it into another, tracking what it holds
 * in its own small chemical container. Awake names the object, builds and registers its
 * LabObjectChem record with desk-bounded limits and a four-entry menu, and Start fills in that
 * record's container step tables. During a mouse press on a particular layer, Update raycasts for
 * a target, snaps the tool beside it and stages isAddYP or isDelYP. When the mouse state becomes
 * None, those flags start a tween and a coroutine by name. While the particle system plays, Update
 * moves mass between containers, then redraws, recomputes mass and syncs link positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_chu_062_YaoChi_3g : MonoBehaviour
{
    private UnityEngine.GameObject gmeObjMain;
    private LabObjectChem labObj;
    private UnityEngine.GameObject gmeBody;
    public UnityEngine.ParticleSystem PS;
    /// <summary>
    /// Symbol of the solid found by GetYP. Later frames use it to index this object's container and
    /// to add the same substance to the target.
    /// </summary>
    private string YPname;
    /// <summary>
    /// Mass cached on the first frame the particle system plays. DelYP and DelYPToShaoBei set it
    /// back to 0, so the next pour reads it again.
    /// </summary>
    private float YPZhiLiangInYC;
    /// <summary>
    /// Set by the raycast branch of Update and reset there once the MouseState.None block has acted
    /// on it.
    /// </summary>
    private bool isAddYP;
    private bool isDelYP;
    private UnityEngine.GameObject gmeRongQi;
    /// <summary>
    /// Record of the container hit by the raycast. It receives the mass transferred while particles
    /// play.
    /// </summary>
    private LabObjectChem labAddYPByYC;
    private UnityEngine.GameObject gmeLiquidMesh;
    private UnityEngine.GameObject gmeGasMesh;
    private UnityEngine.GameObject gmeSolidMesh;
    private UnityEngine.GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children found by a fixed prefix plus the index 0 to 9. DrawAll receives them by ref.
    /// </summary>
    private UnityEngine.GameObject[] gmeSolidMeshKeLi = new UnityEngine.GameObject[10];
    /// <summary>
    /// Set when the tool snaps to a container. A later press that hits nothing uses it to undo the
    /// snap once. It is cleared when particles start playing.
    /// </summary>
    private bool isFirstChangePosition;
    /// <summary>
    /// Seven name prefixes; a raycast hit is accepted only if its name starts with one of them.
    /// </summary>
    private string[] CanAddYPByYC = new string[7];
    /// <summary>
    /// Child turned at 70 degrees per second during one kind of pour, then tweened back to zero in
    /// DelYP.
    /// </summary>
    private UnityEngine.GameObject gmeChild;
    private UnityEngine.GameObject Controller_right;
    private UnityEngine.GameObject Controller_left;
    /// <summary>
    /// Grams delivered so far in the 3 g capped pour path of Update. It is reset once the cap is
    /// reached and at the end of each pour coroutine.
    /// </summary>
    private float fAdded;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = gameObject;
        // The shared counter is post-incremented, so each instance gets a different numeric suffix
        // on the same prefix.
        gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56574) + Lab3D.ObjNameNO++;
        CanAddYPByYC[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        CanAddYPByYC[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866);
        CanAddYPByYC[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(43580);
        CanAddYPByYC[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592);
        CanAddYPByYC[4] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31082);
        CanAddYPByYC[5] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604);
        CanAddYPByYC[6] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42094);
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33102));
        PS.Stop();
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
        for (int i = 0; i < 10; i++)
        {
            // The prefix and the loop index are concatenated, giving children matched by prefix0
            // through prefix9.
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
        }
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56624);
        labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56662);
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The lower bound sits 0.006 above the desktop minimum in y. The upper bound is the
        // desktop maximum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56662));
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22386);
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
        labObj.labMenu.iMenuState[3] = 2;
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        gmeChild = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56678));
        labObj.labRongQi.HRCount = 5;
        labObj.labRongQi.degStep = 6;
        // Five rows of two values each. Column 0 rises by 0.001 per row, from 0.001 to 0.005.
        // CreatInitMesh is called only after all rows are filled.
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
        // Capacity comes from the last HVStep volume entry scaled by 0.000001. For example, 6.5 ×
        // 0.000001 = 0.0000065.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity first, so that Rotate applies eulerAngles0 as an absolute
        // orientation rather than on top of the current one.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // With the values set in Awake this block is skipped.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Running Update once here performs the first draw, mass calculation and link sync during
        // Start.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        bool isActiveAndEnabled = PS.isPlaying;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // While an iTween is attached, the layer is forced to 0. The layer test below then fails,
        // so presses are ignored during an animation.
        if (transform.GetComponent<iTween>() != null)
        {
            gmeObjMain.layer = 0;
        }
        if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // In VR, when this tool is the one in use and there is no left-click this frame, the
            // ray comes from the controller instead of the mouse.
            if (CameraMain_S.IsVR && !Input.GetMouseButtonDown(0) && ShowLine.UseObj == gameObject)
            {
                ray = new Ray(ShowLine.VRcontroller_obj.transform.position, ShowLine.VRcontroller_dir);
            }
            LayerMask layerMask = 0;
            // Only objects on one named layer are tested, out to a distance of 100.
            layerMask = 1 << LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2870));
            LabObjectChem oo = null;
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                // A hit counts only if its transform is one of Lab3D.Players. Every path through
                // the body ends in break, so at most one match is processed.
                foreach (GameObject q in Lab3D.Players)
                {
                    if (hit.transform != q.transform) { continue; }
                    GameObject hitObj = hit.transform.gameObject;
                    bool isF = false;
                    for (int j = 0; j < CanAddYPByYC.Length; j++)
                    {
                        if (hitObj.name.StartsWith(CanAddYPByYC[j]))
                        {
                            oo = Lab3D.FindLabObjectByGameObject(hitObj) as LabObjectChem;
                            isF = true;
                            break;
                        }
                    }
                    // When no prefix matched, oo is still null, but the || short-circuits before
                    // isMiFeng is read. Either case clears all staged state.
                    if (!isF || oo.chemContainer.isMiFeng)
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
                        break;
                    }
                    // With a solid already held, the hit is treated as a pour target. Otherwise
                    // only objects matching the sixth prefix can be scooped from.
                    if (isHaveSolid())
                    {
                        if (hitObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)) || hitObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42094)))
                        {
                            // The target must stand upright, with local z within 0.01 of 0. A
                            // value such as 359.995 fails the test, and nothing is staged.
                            if (!(Math.Abs(hit.transform.localEulerAngles.z - 0) <= 0.01f)) { break; }
                            Vector3 targetPosition = Vector3.zero;
                            if (hitObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)))
                            {
                                // Fill is the child's x scale relative to 0.513. For example, a
                                // scale of 0.2565 gives 0.5, placing the tool 0.5 × 0.12 + 0.025 =
                                // 0.085 above the target and 0.06 to its right.
                                float fill = hit.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)).localScale.x / 0.513f;
                                targetPosition = new Vector3(hit.transform.position.x + 0.06f, fill * 0.12f + 0.025f + hit.transform.position.y, 0);
                            }
                            else
                            {
                                targetPosition = new Vector3(hit.transform.position.x + 0.06f, hit.transform.position.y + 0.05f, 0);
                            }
                            gmeObjMain.transform.position = targetPosition;
                            gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 15);
                            isDelYP = true;
                            isFirstChangePosition = true;
                            Lab3D.isMouseCtrlButton = true;
                            gmeRongQi = hitObj;
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                            break;
                        }
                        // Setting None here lets the MouseState.None block below start the
                        // approach tween in this same frame. The upright path above does not set
                        // it.
                        Lab3D.mouseState = MouseState.None;
                        gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(hitObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042)).transform.position;
                        gmeRongQi = hitObj;
                        labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                        isFirstChangePosition = true;
                        // Containers that are tipped (isTalmeRel), or this container type when
                        // tilted at 90 degrees or less, are approached mirrored through y=180, so
                        // the spoon points into the mouth on the correct side.
                        if (oo.labRongQi.isTalmeRel || (oo.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866)) && oo.gmeObj.transform.localEulerAngles.z <= 90))
                        {
                            // Example: a target at z = 30 gives (0, 180, 60). The other branch
                            // gives (0, 0, 120).
                            gmeObjMain.transform.localEulerAngles = new Vector3(0, 180, 90 - gmeRongQi.transform.localEulerAngles.z);
                        }
                        else
                        {
                            gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, gmeRongQi.transform.localEulerAngles.z + 90);
                        }
                        isDelYP = true;
                        Lab3D.isMouseCtrlButton = true;
                        break;
                    }
                    else
                    {
                        if (!hitObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604))) { break; }
                        gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(hitObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042)).transform.position;
                        gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 90);
                        isAddYP = true;
                        isFirstChangePosition = true;
                        Lab3D.isMouseCtrlButton = true;
                        gmeRongQi = hitObj;
                        break;
                    }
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

        if (Lab3D.mouseState == MouseState.None)
        {
            if (isAddYP)
            {
                Vector3 direction = gmeRongQi.transform.position - gmeObjMain.transform.position;
                // Destination is 0.08 short of the target's centre along the approach line,
                // reached over 1 second.
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - direction.normalized * 0.08f, 1f);
                StartCoroutine(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56688));
                isAddYP = false;
            }
            if (isDelYP)
            {
                if (gmeRongQi.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)) || gmeRongQi.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42094)))
                {
                    // Only x is rotated to -40; the current y and z are kept.
                    iTween.RotateTo(gmeObjMain, new Vector3(-40f, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1f);
                    StartCoroutine(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56702));
                }
                else
                {
                    Vector3 direction = gmeRongQi.transform.position - gmeObjMain.transform.position;
                    // The stand-off scales with the tool's size: 0.085 at scale 1, 0.17 at scale
                    // 2.
                    iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - direction.normalized * 0.085f * gmeObjMain.transform.localScale.x, 1f);
                    StartCoroutine(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56734));
                }
                isDelYP = false;
            }
        }

        // A playing particle system marks a pour in progress. Mass moves every frame until the
        // system stops.
        if (PS.isPlaying)
        {
            isFirstChangePosition = false;
            if (YPZhiLiangInYC == 0)
            {
                YPZhiLiangInYC = labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(YPname)];
            }
            if (labObj.chemContainer.GetYPIndex(YPname) != -1)
            {
                // Each frame removes deltaTime × 0.01 × mass ÷ midu mol. For example, 3 g with
                // midu 2 at deltaTime 0.0167 removes about 0.00025 mol.
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(YPname)] -= Time.deltaTime * 0.01f * YPZhiLiangInYC / labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)].midu;
                LabRongQi.UpdateChemContainer(labObj.chemContainer, 0);
            }
            if (gmeRongQi.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)) || gmeRongQi.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42094)))
            {
                // Capped at 3 g per second and 3 g per pour. For example, with fAdded at 2.95 and
                // a 0.1 s frame, 3.25 exceeds 3, so only 0.05 g is added and the particles stop.
                float addAmount = 3f * Time.deltaTime;
                if (fAdded + addAmount >= 3f)
                {
                    addAmount = 3f - fAdded;
                    fAdded = 0;
                    PS.Stop();
                    PS.Clear();
                }
                fAdded += 3 * Time.deltaTime;
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, addAmount);
            }
            else
            {
                // The target gains twice the cached mass per second. The child turns one way or
                // the other depending on whether the target's world z is below 90.
                labAddYPByYC.chemContainer.AddYP_By_g(YPname, YPZhiLiangInYC * Time.deltaTime * 2.0f);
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

        // Shadows are cast when shadows are forced globally or while the object is on the named
        // layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        labObj.labRongQi.DrawAll(labObj,
                                 ref gmeLiquidMesh,
                                 ref gmeGasMesh,
                                 ref gmeSolidMeshFenMo,
                                 ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is the rigidbody's mass (0 without one), plus all_zhi_liang × 0.001, minus
        // all_fuli. For example, 3 g of contents and no rigidbody give 0.003. Linked objects being
        // dragged are not counted.
        labObj.mass = 0;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (var q in labObj.linkedBys)
        {
            LabObject linkedObj = Lab3D.FindLabObjectByGuid(q.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && linkedObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
            {
                continue;
            }
            labObj.mass += linkedObj.mass;
        }
        // Link properties are refreshed before and after the position fix, so objects linked to
        // this one read its final position for the frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator GetYP()
    {
        // The 1 second wait matches the 1 second approach tween started in Update.
        yield return new WaitForSeconds(1.0f);
        // Lifts the tool to 0.07 above the target's matched child, keeping x and setting z to 0.
        iTween.MoveTo(gmeObjMain, new Vector3(transform.position.x, gmeRongQi.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042)).position.y + 0.07f, 0f), 1f);
        LabObjectChem oo = Lab3D.FindLabObjectByGameObject(gmeRongQi.gameObject) as LabObjectChem;
        bool isGot = false;
        float fGot = 3f;
        int j = 0;
        while (j < oo.chemContainer.yp.Count)
        {
            if (oo.chemContainer.yp[j].wutai == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(26180))
            {
                YPname = oo.chemContainer.yp[j].symbol;
                // Only the first solid found is considered, and it must weigh at least 1 g; the
                // spoon takes up to 3 g (no more than the bottle holds), and the bottle loses
                // that mass ÷ fenziliang mol.
                if (oo.chemContainer.yp_zhiliang[j] >= 1)
                {
                    isGot = true;
                    fGot = Mathf.Min(3f, oo.chemContainer.yp_zhiliang[j]);
                    labObj.chemContainer.AddYP_By_g(YPname, fGot);
                    // Moles come from grams ÷ fenziliang. For example, 3 g with fenziliang 100
                    // removes 0.03 mol.
                    oo.chemContainer.yp_mol[j] -= fGot / oo.chemContainer.yp[j].fenziliang;
                    LabRongQi.UpdateChemContainer(oo.chemContainer, 0);
                }
                break;
            }
            j++;
        }
        yield return new WaitForSeconds(0.5f);
        // After half a second the tool tilts to 13 degrees about z.
        iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 13f), 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The spoon is cleared and given the scooped amount again, so it never holds more than a
        // single scoop of a single solid.
        if (isGot)
        {
            labObj.chemContainer.ClearYP();
            labObj.chemContainer.AddYP_By_g(YPname, fGot);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator DelYP()
    {
        // Waits out the 1 second rotation started in Update before particles appear.
        yield return new WaitForSeconds(1.0f);
        PS.Play();
        var intrinsicChemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
        // Particles take the RGBA colour of the held solid.
        PS.startColor = new Color(intrinsicChemYP.color_R, intrinsicChemYP.color_G, intrinsicChemYP.color_B, intrinsicChemYP.color_A);
        PS.startSize = 0.0001f;
        // The pour lasts 0.5 seconds, during which Update moves mass into the target each frame.
        yield return new WaitForSeconds(0.5f);
        PS.Stop();
        PS.Clear();
        fAdded = 0;
        // Empties the tool and clears the cached mass, so the next pour starts from fresh values.
        labObj.chemContainer.ClearYP();
        YPZhiLiangInYC = 0;
        var direction = gmeRongQi.transform.position - gmeObjMain.transform.position;
        // Backs away by 0.08 × scale from the target's matched child. After 0.8 seconds the tool
        // and its child rotate back to zero.
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042)).transform.position - direction.normalized * 0.08f * gmeObjMain.transform.localScale.x, 1f);
        yield return new WaitForSeconds(0.8f);
        iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 0f), 0.5f);
        iTween.RotateTo(gmeChild, Vector3.zero, 0.5f);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator DelYPToShaoBei()
    {
        // Unlike DelYP there is no initial wait; particles run for 1 second and then the tool
        // rotates upright over 1 second.
        PS.Play();
        var intrinsicChemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
        PS.startColor = new Color(intrinsicChemYP.color_R, intrinsicChemYP.color_G, intrinsicChemYP.color_B, intrinsicChemYP.color_A);
        yield return new WaitForSeconds(1.0f);
        PS.Stop();
        PS.Clear();
        fAdded = 0;
        YPZhiLiangInYC = 0;
        iTween.RotateTo(gmeObjMain, new Vector3(0f, 0f, 0f), 1f);
        labObj.chemContainer.ClearYP();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool isHaveSolid()
    {
        // Returns true at the first entry whose wutai equals a fixed value, the same value GetYP
        // looks for. An empty list gives false.
        bool isH = false;
        for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
        {
            if (labObj.chemContainer.yp[i].wutai == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(26180))
            {
                isH = true;
                break;
            }
        }
        return isH;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {
        // Removes particles that fall outside the container given as otherGmeObj.
        LabObjectChem rongQiObj = (Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem);
        rongQiObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        int numParticlesAlive;
        ParticleSystem.Particle[] particles;
        // The buffer is sized to the current particle count. Only the alive count is written back.
        particles = new ParticleSystem.Particle[ps.particleCount];

        numParticlesAlive = ps.GetParticles(particles);
        for (int i = 0; i < numParticlesAlive; i++)
        {
            Vector3 localPosition = rongQiObj.gmeObj.transform.InverseTransformPoint(particles[i].position);
            // For a container with isTalmeRel set, a particle is removed if
            // WorldPositionInWitchRongQi finds no container at its position. Otherwise it is
            // removed if it lies below that container's first HRStep height. Removal moves the
            // particle far away and sets its lifetime to zero.
            if (rongQiObj.labRongQi.isTalmeRel)
            {
                if (LabRongQi.WorldPositionInWitchRongQi(particles[i].position, out float _) == null)
                {
                    particles[i].position = new Vector3(0, 0, 10000);
                    particles[i].remainingLifetime = 0.0f;
                }
            }
            else
            {
                if (localPosition.y < rongQiObj.labRongQi.HRStep[0, 0])
                {
                    particles[i].position = new Vector3(0, 0, 1000);
                    particles[i].remainingLifetime = 0.0f;
                }
            }
        }
        ps.SetParticles(particles, numParticlesAlive);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Copies the current position into each outgoing link property, so objects linked to this
        // one can follow it.
        foreach (var q in labObj.linkToPropertys)
        {
            q.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Skipped while the object is being dragged on the named layer.
        if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) { return; }
        foreach (var q in labObj.linkedTos)
        {
            // For links of any type other than the named one, the position is set to the linked
            // property's position plus an offset. When there are several such links, the last one
            // wins.
            if (q.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.transform.position = q.linkByProperty.position + q.relativePosition;
                continue;
            }
            // For the named link type, only z is copied from the linked object. This happens only
            // when on the named layer or when there is exactly one link, and not when the guid
            // lookup returns null.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1) { continue; }
            if (Lab3D.FindLabObjectByGuid(q.guid) == null) { continue; }
            GameObject linkedGmeObj = Lab3D.FindLabObjectByGuid(q.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                                                           labObj.gmeObj.transform.position.y,
                                                           linkedGmeObj.transform.position.z);
        }
    }
}
