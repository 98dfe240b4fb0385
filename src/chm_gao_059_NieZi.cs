/*
 * Drives a lab tool that grabs one specific object, carries it and sets it down on another object.
 * Awake registers a LabObject carrying the tool's desktop limits with Lab3D. Every frame, Update
 * moves the tool between a free state and a grab-enabled state, casts a ray downward to detect a
 * drop target, and then applies links and position clamping. OnTriggerEnter decides whether a
 * contact picks the object up or puts it down. Each choice starts a DOTween move plus a coroutine,
 * and the coroutine reparents the object once the one-second move has finished. The isMoving,
 * isHaveChild, child and otherParent fields are shared between the trigger handler, the raycast
 * check and the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class chm_gao_059_NieZi : MonoBehaviour
{
    /// <summary>
    /// Record registered with Lab3D; its limits are what Lab3D.FixPosition and FixVelocity enforce
    /// each frame.
    /// </summary>
    private LabObject labObj;
    public GameObject bigNieZi;
    public GameObject smallNieZi;
    public GameObject haiDai;
    [HideInInspector]
    public bool isHaveChild;
    /// <summary>
    /// Becomes true on the first mouse press while the tool is on the TeaCup layer and never resets
    /// here; it allows trigger pickups and lowers the minimum height.
    /// </summary>
    bool canGetChild;
    GameObject child;
    GameObject otherParent;
    /// <summary>
    /// Set when a tween starts and cleared by that tween's OnComplete callback; while set, the tool
    /// is forced onto MovingLayer.
    /// </summary>
    bool isMoving;

    RaycastHit hit;
    Ray ray;

    string hint;

    void Awake()
    {
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.position0 = transform.position;
        // Post-increment gives each instance a unique suffix, which is why the display name below
        // uses ObjNameNO - 1 to reuse the same number.
        gameObject.name = "NieZi" + Lab3D.ObjNameNO++;
        labObj.name = gameObject.name;
        labObj.showName = "坩埚钳" + (Lab3D.ObjNameNO - 1);

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.004f, Lab3D.labScene.desktopMin.z + 0.04f);
        // Adding 2000 to the maximum y leaves height effectively unbounded upward, while x and z
        // are kept 0.08 and 0.04 inside the desktop edges.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000, Lab3D.labScene.desktopMax.z - 0.04f);

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitPXType = labObj.limitPYType = labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVXType = labObj.limitVYType = labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        labObj.limitEXType = labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;

        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;

        labObj.prefabName = "";
        labObj.parentName = "";

        Lab3D.AddTCBoxA(labObj, "");
        labObj.settingDialogName = "";
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start()
    {
        hint = Lab3D.languagesDic["PleaseOperateAftertheBeakerPincerOperationIsCompleted"];
        // Only the direction matters here; Update moves the origin to the tool's current position
        // before each raycast.
        ray = new Ray(gameObject.transform.position, Vector3.down);

        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one frame of logic right away so links and clamping take effect before the first
        // rendered frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            if (gameObject.layer == LayerMask.NameToLayer("TeaCup"))
            {
                if (Lab3D.mouseState == MouseState.MouseDown)
                {
                    labObj.limitEXType = ConstLimit.LIMIT_FIXED;
                    canGetChild = true;
                }
            }
        }

        // Once grabbing is enabled, the minimum height drops to desktop level, letting the tool
        // come 0.0045 lower than before.
        if (canGetChild)
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.0045f, Lab3D.labScene.desktopMin.z + 0.04f);
        }

        if (isMoving)
        {
            if (ShowLine.UseObj == gameObject)
            {
                ShowLine.IsResUse = true;
            }
            gameObject.layer = LayerMask.NameToLayer("MovingLayer");
        }

        ray.origin = gameObject.transform.position;

        // The inverted mask makes the 0.2-unit downward ray hit every layer except TeaCupLayer.
        int layer = 1 << LayerMask.NameToLayer("TeaCupLayer");

        layer = ~layer;

        if (Physics.Raycast(ray, out hit, 0.2f, layer))
        {
            GameObject other = Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject, 1);
            // A drop through the ray happens only after the mouse is released (state None) while
            // the tool carries something over an object whose root name starts with "ResGas:";
            // isHaveChild is cleared at once so later frames do not start the drop again.
            if (child != null && isHaveChild && Lab3D.mouseState == MouseState.None && other.name.StartsWith("ResGas:"))
            {
                isHaveChild = false;
                otherParent = other;
                if (ShowLine.UseObj == gameObject)
                {
                    ShowLine.IsResUse = true;
                }
                // Moves the tool to 0.03 above the target over 1 second, matching PutDownChild's
                // 1-second wait before it reparents.
                transform.DOMove(new Vector3(other.transform.position.x, other.transform.position.y + 0.03f, other.transform.position.z), 1f, false);
                isMoving = true;
                StartCoroutine(PutDownChild());
            }
        }

        // While the tool is being dragged, physics is frozen and its velocity is zeroed; otherwise
        // the registered gravity and kinematic settings come back and only vertical velocity is
        // kept.
        if (gameObject.layer == LayerMask.NameToLayer("TeaCup") && Lab3D.mouseState == MouseState.MouseDown)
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

        // Link properties are refreshed before links are applied, and again after FixPosition, so
        // linked objects read the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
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
        // Each link that follows this object receives its current world position.
        foreach (Lab3D.LinkToProperty l in labObj.linkToPropertys)
        {
            l.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("TeaCup") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        GameObject targetObj = null;
        foreach (Lab3D.LinkedTo lto in labObj.linkedTos)
        {
            // For links of any type other than "TeaCup", the object becomes kinematic and snaps to
            // the linked position plus the stored offset; for a "TeaCup" link, only z is aligned
            // with the target, and only while on the TeaCup layer or when it is the sole link.
            if (lto.linkType != "TeaCup")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lto.linkByProperty.position + lto.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("TeaCup") || labObj.linkedTos.Count == 1)
            {
                targetObj = Lab3D.FindLabObjectByGuid(lto.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y , targetObj.transform.position.z);
            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Direct contact with the grabbable object attaches it at the tool's origin, provided it
        // is unparented or its isRunShi flag is false and nothing is already held; return stops
        // the later checks from running.
        if (other.gameObject == haiDai)
        {
            if (other.transform.parent == null || !other.GetComponent<chm_gao_059_HaiDai>().isRunShi)
            {
                if (!isHaveChild)
                {
                    other.transform.parent = transform;
                    other.transform.localPosition = Vector3.zero;
                    isHaveChild = true;
                    child = other.gameObject;
                    return;
                }
            }
        }

        // Contact with a sibling of the grabbable object, once grabbing is enabled, first snaps
        // the tool to the clip point when one exists and then lowers it 0.0037 above the contact
        // over 1 second before GetChild attaches the object.
        if (other.transform.parent == haiDai.transform.parent && canGetChild && !isHaveChild)
        {
            ShowLine.UseObj = null;
            GameObject clipPoint = Lab3D.GetChildGameObjectByName(other.transform.parent.gameObject, "锐化夹子_未点击");
            if (clipPoint != null)
            {
                transform.position = clipPoint.transform.position;
            }
            transform.DOMove(other.transform.position + new Vector3(0, 0.0037f, 0), 1f, false);
            isMoving = true;
            StartCoroutine(GetChild());
            return;
        }

        // While carrying and not already animating, touching any part of a "Tube:" root puts the
        // object down there through PutDownChildForShaoBei; the clip point lookup here has no null
        // check.
        if (Lab3D.GetRootGameObjectFormChild(other.gameObject, 1).name.StartsWith("Tube:") && !isMoving && isHaveChild)
        {
            ShowLine.UseObj = null;
            otherParent = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
            transform.position = Lab3D.GetChildGameObjectByName(other.transform.parent.gameObject, "锐化夹子_未点击").transform.position;
            transform.DOMove(new Vector3(other.transform.position.x, other.transform.position.y + 0.0037f, other.transform.position.z), 1f, false);
            isMoving = true;
            StartCoroutine(PutDownChildForShaoBei());
            return;
        }

        if (child != null && isHaveChild && other.name.StartsWith("ResGas:"))
        {
            // The object is released onto a "ResGas:" trigger only when its isRunShi flag is set;
            // otherwise the localized hint is shown for 3 seconds and the tool keeps holding it.
            if (child.GetComponent<chm_gao_059_HaiDai>().isRunShi)
            {
                isHaveChild = false;
                otherParent = other.gameObject;
                if (ShowLine.UseObj == gameObject)
                {
                    ShowLine.IsResUse = true;
                }
                transform.DOMove(new Vector3(other.gameObject.transform.position.x, other.gameObject.transform.position.y + 0.03f, other.gameObject.transform.position.z), 1f, false);
                isMoving = true;
                StartCoroutine(PutDownChild());
            }
            else
            {
                WaringMessage._instance.ShowWarningMesssage(hint, 0, 3f);
            }
        }
    }

    IEnumerator GetChild()
    {
        isHaveChild = true;
        // The 1-second wait matches the length of the descent tween, so the object is parented
        // only after the tool arrives, and the tool then rises 0.1.
        yield return new WaitForSeconds(1f);
        child = haiDai;
        child.transform.parent = transform;
        child.transform.localPosition = Vector3.zero;
        if (ShowLine.UseObj == gameObject)
        {
            ShowLine.IsResUse = true;
        }
        transform.DOMove(transform.position + new Vector3(0, 0.1f, 0), 1f, false).OnComplete(() => { isMoving = false; });
    }

    IEnumerator PutDownChild()
    {
        yield return new WaitForSeconds(1);
        child.transform.SetParent(otherParent.transform);
        child.transform.localPosition = new Vector3(0, 0.01f, 0);
        if (ShowLine.UseObj == gameObject)
        {
            ShowLine.IsResUse = true;
        }
        transform.DOMove(transform.position + new Vector3(0, 0.03f, 0), 1f, false).OnComplete(() => { isMoving = false; });
        // The 1.2-second wait outlasts the 1-second lift, so isMoving has already been cleared
        // when the flag is checked; with isRunShi set, the tool is moved to (0, 1000, 0).
        yield return new WaitForSeconds(1.2f);
        if (child.GetComponent<chm_gao_059_HaiDai>().isRunShi)
        {
            gameObject.transform.position = new Vector3(0, 1000, 0);
        }
        else
        {
            WaringMessage._instance.ShowWarningMesssage(hint, 0, 3f);
        }
        isHaveChild = false;
    }

    IEnumerator PutDownChildForShaoBei()
    {
        yield return new WaitForSeconds(1);
        child.transform.SetParent(otherParent.transform);
        // The object rests 0.0037 above the target's origin, the same offset used for the descent,
        // and isHaveChild is cleared only after the 1-second lift, so new pickups stay blocked
        // until then.
        child.transform.localPosition = new Vector3(0, 0.0037f, 0);
        if (ShowLine.UseObj == gameObject)
        {
            ShowLine.IsResUse = true;
        }
        transform.DOMove(transform.position + new Vector3(0, 0.1f, 0), 1f, false).OnComplete(() => { isMoving = false; });
        yield return new WaitForSeconds(1f);
        isHaveChild = false;
    }
}
