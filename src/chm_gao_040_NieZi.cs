/*
 * Drives a tweezers lab object through a chain of timed pick-up and put-down steps. Awake
 * registers the object in Lab3D.labObjs with desktop position limits and a one-entry menu. Each
 * frame, Update casts a short ray downward. When the object has been released over a target whose
 * root name starts with one of three table prefixes, it tweens onto that target and starts a
 * coroutine. Trigger contact with gmeGuangKouPing starts the coroutine that creates or returns Na.
 * Shared flags decide which of these steps is allowed next: isHaveNa, putback and the isCaShi and
 * isQieGe flags on Na. Each coroutine tweens with DOTween, swaps the active tweezers model and
 * ends by showing a step message.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 实验-通用-夹子-40
public class chm_gao_040_NieZi : MonoBehaviour
{
    public GameObject gmeGuangKouPing;
    LabObjectChem labGuangKouPing;
    public GameObject smallNieZi;
    public GameObject bigNieZi;
    public GameObject littleNieZi;
    public GameObject NaPrefab;
    /// <summary>
    /// Set while something is held. It gates every pick-up and put-down branch, and the put-down
    /// coroutines clear it.
    /// </summary>
    public bool isHaveNa;
    public GameObject NaShape;
    public GameObject NaShape2;

    GameObject cubeNa;
    GameObject shapeNa;

    /// <summary>
    /// Becomes true only on a MouseDown frame while the Rigidbody exists. The first pick-up in
    /// OnTriggerEnter requires it, so the object must have been dragged at least once.
    /// </summary>
    bool canGetNa;
    GameObject Na;
    /// <summary>
    /// The target the tweezers were released over. CaShiNa and PutDownNaForShiMianTalretec parent
    /// objects under it.
    /// </summary>
    GameObject NaParent;

    /// <summary>
    /// Set for the length of each tweened sequence. While set, Update overwrites the layer every
    /// frame.
    /// </summary>
    bool isMove;
    bool changeColor;
    /// <summary>
    /// Set only at the end of PutDownNaForGuangKouPing. It unlocks the Update branch for targets
    /// with the chinese[25577] prefix.
    /// </summary>
    public bool putback;
    float timer;
    Ray ray;
    RaycastHit hit;

    //培养皿
    public GameObject gmeKnife;
    public GameObject gmePeiYangMin;
    GameObject gmeNaAnima;
    /// <summary>
    /// Four child transforms of gmePeiYangMin. They are shown after the cutting animation and are
    /// later carried by otherNieZi.
    /// </summary>
    Transform[] path;

    public GameObject otherNieZi;

    LabObject labObj;
    string step2;
    string content2;
    string step3;
    string content3;
    string step4;
    string content4;
    string step5;
    string content5;
    string step6;
    string content6;
    string hint1;
    string hint2;

    GameObject cube;
    /// <summary>
    /// The target's Animator, material and chinese[30406] child, all cached by the Update branch
    /// that starts CaShiNa.
    /// </summary>
    Animator animator;
    Material material;

    void Awake()
    {
        //培养皿
        path = new Transform[4];
        gmeNaAnima = Lab3D.GetChildGameObjectByName(gmePeiYangMin, Lab3D.consChinese_s._instance.chinese[30549]);
        path[0] = Lab3D.GetChildGameObjectByName(gmePeiYangMin, Lab3D.consChinese_s._instance.chinese[30643]).transform;
        path[1] = Lab3D.GetChildGameObjectByName(gmePeiYangMin, Lab3D.consChinese_s._instance.chinese[30619]).transform;
        path[2] = Lab3D.GetChildGameObjectByName(gmePeiYangMin, Lab3D.consChinese_s._instance.chinese[30667]).transform;
        path[3] = Lab3D.GetChildGameObjectByName(gmePeiYangMin, Lab3D.consChinese_s._instance.chinese[30691]).transform;

        // Post-increment keeps name and showName on the same number. For example, if ObjNameNO is
        // 7, the name ends in 7, the counter becomes 8, and showName uses 8 - 1 = 7.
        name = Lab3D.consChinese_s._instance.chinese[95774] + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = Lab3D.consChinese_s._instance.chinese[107743] + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The minimum sits 0.08, 0.005 and 0.04 inside the desktop's lower corner. The maximum y
        // is 2000 above the desktop, so upward movement is practically unbounded.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000f, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        // The menu has a single entry (iCount 1) with state 0.
        Lab3D.AddTCBoxA(labObj, Lab3D.consChinese_s._instance.chinese[107719]);
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = Lab3D.consChinese_s._instance.chinese[34719];
        labObj.labMenu.iMenuState[0] = 0;
        labObj.settingDialogName = "";
        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        step2 = Lab3D.languagesDic["58899"];
        content2 = Lab3D.languagesDic["107466"];

        step3 = Lab3D.languagesDic["58931"];
        content3 = Lab3D.languagesDic["107494"];

        step4 = Lab3D.languagesDic["58963"];
        content4 = Lab3D.languagesDic["107522"];

        step5 = Lab3D.languagesDic["58995"];
        content5 = Lab3D.languagesDic["107550"];

        step6 = Lab3D.languagesDic["59027"];
        content6 = Lab3D.languagesDic["107578"];

        hint1 = Lab3D.languagesDic["59059"];
        hint2 = Lab3D.languagesDic["59091"];

        // If several entries share gmeGuangKouPing, the last one wins. The `as` cast yields null
        // for an entry that is not a LabObjectChem.
        foreach (LabObject a in Lab3D.labObjs)
        {
            if (a.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = a as LabObjectChem;
            }
        }

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();

        // Only the direction matters here. Update moves the origin to the current position before
        // every cast.
        ray = new Ray(transform.position, Vector3.down);
    }
    void Update()
    {
        if (isMove)
        {
            if (ShowLine.UseObj == gameObject)
            {
                ShowLine.IsResUse = true;
            }
            // While a sequence runs, the layer is forced each frame to the one named at
            // chinese[17316].
            gameObject.layer = LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[17316]);
        }
        if (material && changeColor)
        {
            timer += Time.deltaTime;
            // The colour fades over 5 seconds, and Lerp clamps after that. At timer 2.5, t = 0.5,
            // so each channel sits halfway between white and (0.749, 0.749, 0.718).
            material.color = Color.Lerp(Color.white, new Color(191 / 255f, 191 / 255f, 183 / 255f), timer / 5f);
        }

        // Inverting the single-layer bit makes the cast hit every layer except the one named at
        // chinese[30406].
        int layerMask = 1 << LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[30406]);
        layerMask = ~layerMask;
        ray.origin = transform.position;
        // Probe at most 0.1 below the tweezers. A hit only matters while the object is on the
        // chinese[17809] layer and no mouse button is held.
        if (Physics.Raycast(ray, out hit, 0.1f, layerMask))
        {
            GameObject obj = Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject, 1);
            if (gameObject.layer == LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[17809]) && Lab3D.mouseState == MouseState.None)
            {
                if (obj.name.StartsWith(Lab3D.consChinese_s._instance.chinese[30470]))
                {
                    // Only reachable after CaShiNa has set isCaShi and before the cutting step has
                    // set isQieGe. Otherwise hint1 is shown.
                    if (Na != null && isHaveNa && !Na.GetComponent<chm_gao_040_Na>().isQieGe)
                    {
                        if (Na.GetComponent<chm_gao_040_Na>().isCaShi)
                        {
                            isMove = true;
                            NaParent = obj;
                            // The tween takes 1 second, matching the 1-second wait at the start of
                            // the started coroutine.
                            DG.Tweening.ShortcutExtensions.DOMove(transform, new Vector3(obj.transform.position.x, obj.transform.position.y + 0.02f, obj.transform.position.z), 1);
                            StartCoroutine(PutDownNaForPeiYangMin(0.006f));
                        }
                        else
                        {
                            WaringMessage._instance.ShowWarningMesssage(hint1, 0, 3f);
                        }
                    }
                }
                else if (obj.name.StartsWith(Lab3D.consChinese_s._instance.chinese[30385]))
                {
                    // Runs before isCaShi is set. The target's chinese[30406] child, Animator and
                    // skinned material are cached for CaShiNa and for the colour fade in Update.
                    if (Na != null && isHaveNa && !Na.GetComponent<chm_gao_040_Na>().isCaShi)
                    {
                        isMove = true;
                        NaParent = obj;
                        DG.Tweening.ShortcutExtensions.DOMove(transform, new Vector3(obj.transform.position.x, obj.transform.position.y + 0.02f, obj.transform.position.z), 1);
                        cube = obj.transform.Find(Lab3D.consChinese_s._instance.chinese[30406]).gameObject;
                        animator = obj.GetComponent<Animator>();
                        material = obj.GetComponentInChildren<SkinnedMeshRenderer>().material;
                        StartCoroutine(CaShiNa());
                    }
                }
                else if (obj.name.StartsWith(Lab3D.consChinese_s._instance.chinese[25577]))
                {
                    // Requires putback from PutDownNaForGuangKouPing. Without isQieGe, hint2 is
                    // shown instead.
                    if (Na != null && isHaveNa && putback)
                    {
                        if (Na.GetComponent<chm_gao_040_Na>().isQieGe)
                        {
                            isMove = true;
                            NaParent = obj;
                            DG.Tweening.ShortcutExtensions.DOMove(transform, new Vector3(obj.transform.position.x, obj.transform.position.y + 0.015f, obj.transform.position.z), 1);
                            StartCoroutine(PutDownNaForShiMianTalretec(0.005f));
                        }
                        else
                        {
                            WaringMessage._instance.ShowWarningMesssage(hint2, 0, 3f);
                        }
                    }
                }
            }
        }

        // While dragged, the object is held at a z rotation of -90 with zero velocity. The minimum
        // y margin also rises from 0.005 to 0.016.
        if (gameObject.layer == LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[17809]) && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.transform.localEulerAngles = new Vector3(0, 0, -90);
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.016f, Lab3D.labScene.desktopMin.z + 0.04f);
                canGetNa = true;
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // When not dragged, gravity and kinematic settings come back from labObj, and only
            // vertical velocity is kept. For example, (0.3, -1, 0.2) becomes (0, -1, 0).
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Link properties are refreshed before and after clamping, so linked objects see the final
        // clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        //添加删除连接对象
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
    }
    public void UpdateLinkToPropertys()
    {
        // Publishes this object's current position to every link that reads from it.
        foreach (Lab3D.LinkToProperty a in labObj.linkToPropertys)
        {
            a.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // Skipped while dragged, so a link never pulls the object out of the user's hand.
        if (gameObject.layer == LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[17809]) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo a in labObj.linkedTos)
        {
            // Links of any other type make the body kinematic and place it at the linked position
            // plus the stored offset.
            if (a.linkType != Lab3D.consChinese_s._instance.chinese[28123])
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = a.linkByProperty.position + a.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[17809]) || labObj.linkedTos.Count == 1)
            {
                // For the chinese[28123] link type, only z is aligned to the linked object, and x
                // and y stay where they are. This happens only while on the chinese[17809] layer
                // or when this is the sole link.
                GameObject obj2 = Lab3D.FindLabObjectByGuid(a.guid).gmeObj;
                if (isHaveNa)
                {
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, obj2.transform.position.z);
                }
                else
                {
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, obj2.transform.position.z);
                }
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Contact with gmeGuangKouPing counts only while nothing is linked onto it.
        if (other.gameObject == gmeGuangKouPing && labGuangKouPing.linkedBys.Count == 0)
        {
            // First pick-up: nothing is held, no Na exists yet, and the object has been dragged
            // before.
            if (other.gameObject.layer != LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[17809]) && !isHaveNa && Na == null && canGetNa)
            {
                isHaveNa = true;
                isMove = true;
                ShowLine.UseObj = null;
                // Snap to gmeGuangKouPing's chinese[30337] child, then sink 0.03 over 1 second
                // before waitForNa continues.
                transform.position = Lab3D.GetChildGameObjectByName(gmeGuangKouPing, Lab3D.consChinese_s._instance.chinese[30337]).transform.position;
                DG.Tweening.ShortcutExtensions.DOMove(transform, transform.position - new Vector3(0, 0.03f, 0), 1);
                base.StartCoroutine(waitForNa());
                return;
            }

            if (other.gameObject.layer == LayerMask.NameToLayer(Lab3D.consChinese_s._instance.chinese[17809]))
                return;

            // Return path: the held Na must be cut (isQieGe) and still parented to these tweezers.
            if (!isHaveNa)
                return;

            if (Na == null)
                return;

            if (!Na.GetComponent<chm_gao_040_Na>().isQieGe)
                return;

            if (Na.transform.parent != transform)
                return;

            isMove = true;
            ShowLine.UseObj = null;
            transform.position = Lab3D.GetChildGameObjectByName(gmeGuangKouPing, Lab3D.consChinese_s._instance.chinese[30337]).transform.position;
            DG.Tweening.ShortcutExtensions.DOMove(transform, transform.position - new Vector3(0, 0.03f, 0), 1);
            base.StartCoroutine(PutDownNaForGuangKouPing());
            return;
        }

        // A loose object whose name has the chinese[30406] prefix is grabbed, held 0.01 below the
        // tip, and the small model is shown.
        if (other.name.StartsWith(Lab3D.consChinese_s._instance.chinese[30406]) && other.transform.parent == null)
        {
            other.transform.SetParent(transform);
            isHaveNa = true;
            smallNieZi.SetActive(true);
            bigNieZi.SetActive(false);
            other.transform.position = transform.position + new Vector3(0, -0.01f, 0);
            return;
        }

        // A loose object with the chinese[30403] prefix is grabbed only when nothing is held, and
        // the little model is shown.
        if (other.name.StartsWith(Lab3D.consChinese_s._instance.chinese[30403]))
        {
            if (other.transform.parent != null)
                return;

            if (isHaveNa)
                return;

            other.transform.SetParent(transform);
            isHaveNa = true;
            littleNieZi.SetActive(true);
            bigNieZi.SetActive(false);
            other.transform.position = transform.position + new Vector3(0, -0.01f, 0);
        }
    }
    /// <summary>
    /// DOMove completion callback in PutDownNaForGuangKouPing. It puts otherNieZi where this object
    /// ended its rise.
    /// </summary>
    void passbucket()
    {
        otherNieZi.transform.position = transform.position;
    }

    IEnumerator waitForNa()
    {
        // Waits out the 1-second descent started in OnTriggerEnter.
        yield return new WaitForSeconds(1f);
        Na = Instantiate(NaPrefab, transform.position + new Vector3(0, -0.01f, 0), Quaternion.identity);
        NaShape.SetActive(false);
        // cubeNa and shapeNa are cached here. PutDownNaForShiMianTalretec uses shapeNa, so this
        // coroutine must have run first.
        cubeNa = Lab3D.GetChildGameObjectByName(Na, Lab3D.consChinese_s._instance.chinese[30664]);
        shapeNa = Lab3D.GetChildGameObjectByName(Na, Lab3D.consChinese_s._instance.chinese[30403]);
        Na.transform.SetParent(transform);
        smallNieZi.SetActive(true);
        bigNieZi.SetActive(false);
        Na.GetComponent<chm_gao_040_Na>().NieZi = gameObject;

        DG.Tweening.ShortcutExtensions.DOMove(transform, transform.position + new Vector3(0, 0.07f, 0), 1);
        // Takes 2 from gmeGuangKouPing's container. PutDownNaForGuangKouPing adds the same 2 back.
        labGuangKouPing.chemContainer.AddYP_By_ml(Lab3D.consChinese_s._instance.chinese[30271], -2);
        // The 1.2-second wait outlasts the 1-second rise, so isMove is cleared only after the
        // tween ends.
        yield return new WaitForSeconds(1.2f);
        isMove = false;
        _MessageTiShi_S._instance.ShowMessage(step2, content2);
    }
    IEnumerator PutDownNaForGuangKouPing()
    {
        yield return new WaitForSeconds(1f);
        // Na is detached and parked at y = 1000 rather than destroyed, so later steps can still
        // reach it through the Na field.
        Na.transform.position = new Vector3(0, 1000, 0);
        Na.transform.parent = null;
        NaShape2.SetActive(true);
        DG.Tweening.ShortcutExtensions.DOMove(transform, transform.position + new Vector3(0, 0.07f, 0), 1).OnComplete(passbucket);
        labGuangKouPing.chemContainer.AddYP_By_ml(Lab3D.consChinese_s._instance.chinese[30271], 2);
        isHaveNa = false;
        smallNieZi.SetActive(false);
        bigNieZi.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        otherNieZi.SetActive(true);
        // Parks this object out of view while otherNieZi runs the route. Each wait below matches
        // the tween duration it follows.
        transform.position = new Vector3(0, 200, 0);
        DG.Tweening.ShortcutExtensions.DOMove(otherNieZi.transform, path[0].position, 1.5f);
        yield return new WaitForSeconds(1.5f);

        // path[0] and path[3] ride along as children from here. path[1] and path[2] are collected
        // at their own stops.
        path[0].SetParent(otherNieZi.transform);
        path[0].localPosition = new Vector3(0, 0, 0);
        path[3].SetParent(otherNieZi.transform);
        path[3].localPosition = new Vector3(0, 0, 0);
        DG.Tweening.ShortcutExtensions.DOMove(otherNieZi.transform, path[1].position, .5f);
        yield return new WaitForSeconds(.5f);

        path[1].SetParent(otherNieZi.transform);
        path[1].localPosition = new Vector3(0, 0, 0);
        DG.Tweening.ShortcutExtensions.DOMove(otherNieZi.transform, path[2].position, .5f);
        yield return new WaitForSeconds(.5f);

        path[2].SetParent(otherNieZi.transform);
        path[2].localPosition = new Vector3(0, 0, 0);
        // Net height: +0.1, then -0.065, then +0.09 leaves otherNieZi 0.125 above
        // gmeGuangKouPing's position.
        DG.Tweening.ShortcutExtensions.DOMove(otherNieZi.transform, new Vector3(gmeGuangKouPing.transform.position.x, gmeGuangKouPing.transform.position.y + 0.1f, gmeGuangKouPing.transform.position.z), 1);
        yield return new WaitForSeconds(1f);

        DG.Tweening.ShortcutExtensions.DOMove(otherNieZi.transform, otherNieZi.transform.position - new Vector3(0, 0.065f, 0), 1);
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < path.Length; i++)
        {
            // All four path transforms are left under gmeGuangKouPing, which keeps their world
            // positions at the drop point.
            path[i].SetParent(gmeGuangKouPing.transform);
        }
        DG.Tweening.ShortcutExtensions.DOMove(otherNieZi.transform, otherNieZi.transform.position + new Vector3(0, 0.09f, 0), 1);
        yield return new WaitForSeconds(1f);

        // This object takes over otherNieZi's final position, and otherNieZi is hidden again.
        transform.position = otherNieZi.transform.position;
        otherNieZi.SetActive(false);
        isMove = false;
        putback = true;
        _MessageTiShi_S._instance.ShowMessage(step5, content5);
    }
    IEnumerator PutDownNaForPeiYangMin(float yOffset)
    {
        yield return new WaitForSeconds(1f);
        isMove = false;
        // The tweezers and knife are parked at y = 1000 while gmeNaAnima plays in their place.
        transform.position = new Vector3(0, 1000, 0);
        gmeKnife.transform.position = new Vector3(0, 1000, 0);
        gmeNaAnima.SetActive(true);
        // Animator.Update(0f) evaluates the just-activated animator so that clip info is available
        // for the wait length.
        gmeNaAnima.GetComponent<Animator>().Update(0f);
        yield return new WaitForSeconds(gmeNaAnima.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);

        // isQieGe is what later allows the return to gmeGuangKouPing and the final placement.
        Na.GetComponent<chm_gao_040_Na>().isQieGe = true;
        gmeNaAnima.SetActive(false);
        for (int i = 0; i < path.Length; i++)
        {
            path[i].gameObject.SetActive(true);
        }

        // The chinese[30403] child is detached and set beside the dish. The chinese[30664] child
        // is hidden, and the tweezers return 0.016 above the dish.
        GameObject obj = Lab3D.GetChildGameObjectByName(Na, Lab3D.consChinese_s._instance.chinese[30403]);
        obj.transform.parent = null;
        Lab3D.GetChildGameObjectByName(Na, Lab3D.consChinese_s._instance.chinese[30664]).SetActive(false);
        transform.position = gmePeiYangMin.transform.position + new Vector3(0, 0.016f, 0);
        obj.transform.position = gmePeiYangMin.transform.position + new Vector3(0.0105f, 0.004899999f, 0);
        _MessageTiShi_S._instance.ShowMessage(step4, content4);
    }
    /// <summary>
    /// yOffset is 0.005 from the caller. The held shape is placed that far above NaParent.
    /// </summary>
    IEnumerator PutDownNaForShiMianTalretec(float yOffset)
    {
        yield return new WaitForSeconds(1f);
        shapeNa.transform.SetParent(NaParent.transform);
        shapeNa.transform.position = new Vector3(NaParent.transform.position.x, NaParent.transform.position.y + yOffset, NaParent.transform.position.z);
        // Doubles each box dimension, for example 0.01 becomes 0.02 on every axis.
        shapeNa.GetComponent<BoxCollider>().size *= 2;

        isHaveNa = false;
        littleNieZi.SetActive(false);
        bigNieZi.SetActive(true);
        DG.Tweening.ShortcutExtensions.DOMove(transform, transform.position + new Vector3(0, 0.03f, 0), 1);
        yield return new WaitForSeconds(1.2f);
        isMove = false;
        _MessageTiShi_S._instance.ShowMessage(step6, content6);
    }
    IEnumerator CaShiNa()
    {
        yield return new WaitForSeconds(1f);
        // Na goes under the target and is parked at y = 1000, while the target's cached
        // chinese[30406] child is shown in its place.
        Na.transform.SetParent(NaParent.transform);
        Na.transform.position = new Vector3(0, 1000, 0);
        if (cube != null)
        {
            cube.SetActive(true);
        }
        isHaveNa = false;
        smallNieZi.SetActive(false);
        bigNieZi.SetActive(true);

        DG.Tweening.ShortcutExtensions.DOMove(transform, transform.position + new Vector3(0, 0.05f, 0), 1);
        yield return new WaitForSeconds(1.2f);
        isMove = false;

        // Only with an Animator does this start the walk parameter and the colour fade in Update.
        // After 2.2 seconds it marks isCaShi and moves Na to the cached child's position. Without
        // an Animator, isCaShi is not set here.
        if (animator != null)
        {
            animator.SetFloat("Walk_Speed", 1);
            changeColor = true;
            yield return new WaitForSeconds(2.2f);
            Na.GetComponent<chm_gao_040_Na>().isCaShi = true;
            Na.transform.position = cube.transform.position;
            cube.SetActive(false);
        }

        // This step message is shown whether or not the animator branch ran.
        _MessageTiShi_S._instance.ShowMessage(step3, content3);
    }

}
