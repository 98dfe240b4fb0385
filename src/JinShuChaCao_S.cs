/*
 * Registers a draggable lab object in the shared Lab3D registry. It gives the object desktop
 * limits on position, rotation and velocity, two link points that dynamic objects can attach to,
 * and one spec for attaching onto a static object. Awake builds the LabObject and adds it to
 * Lab3D.labObjs. Start restores the snapshot transform and rigidbody flags, then runs Update once.
 * Each frame, Update suspends physics while the object is on the DynamicObject layer and the mouse
 * is down, then refreshes link positions around snapping to linked objects and clamping.
 * LateUpdate pins z to a linked static object while dragging.
 */
using UnityEngine;

public class JinShuChaCao_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    /// <summary>
    /// The world positions of these two objects become the first and second link-by entries, in the
    /// order Awake adds them.
    /// </summary>
    public GameObject gmeLinkByCenter1;
    public GameObject gmeLinkByCenter2;

    /// <summary>
    /// This is the single record shared with Lab3D; every method reads and writes limits and link
    /// lists through it.
    /// </summary>
    private LabObject labObj;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        // The name uses the current Lab3D.ObjNameNO, then increments the counter: if it is 7, this
        // object gets jinShuChaCao_S_7 and the next one gets 8.
        gmeObjMain = gameObject;

        //定义名称
        gmeObjMain.name = "jinShuChaCao_S_" + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.type = "动态物体";

        // This snapshot is written back onto the transform in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;

        // With no Rigidbody, the defaults are mass 1 and no gravity, and most later Rigidbody
        // calls are guarded by null checks.
        Rigidbody gmeRigid = labObj.gmeObj.GetComponent<Rigidbody>();
        if (gmeRigid != null)
        {
            labObj.isRigidbody = true;
            labObj.isKinematic = gmeRigid.isKinematic;
            labObj.isUseGravity = gmeRigid.useGravity;
            labObj.mass = gmeRigid.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isKinematic = false;
            labObj.isUseGravity = false;
            labObj.mass = 1;
        }

        //测量移动
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        // Position is boxed inside the desktop, inset 0.05 on x and 0.04 on z at each side; for
        // example, desktopMin.x of 0 gives a minimum x of 0.05.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);
        labObj.limitMaxVelocity = new Vector3(0f, 0f, 0f);
        // Rotation is fixed on x and y and free on z. Velocity is fixed on x and z and limited to
        // -10..0 on y, so the object can only fall.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;


        //定义连接
        Lab3D.LinkByProperty byPropertys = new Lab3D.LinkByProperty();
        // Both link-by points accept one dynamic object within -0.02..0.02 x, -0.1..0 y and
        // -0.01..0.01 z. Their positions are filled in by UpdateLinkByPropertys.
        byPropertys.linkNameSW = "DY_连线_1";
        byPropertys.linkType = "动态物体";
        byPropertys.rangeMin = new Vector3(-0.02f, -0.1f, -0.01f);
        byPropertys.rangeMax = new Vector3(0.02f, 0, 0.01f);
        byPropertys.maxLinkCount = 1;
        labObj.linkByPropertys.Add(byPropertys);

        byPropertys = new Lab3D.LinkByProperty();
        byPropertys.linkNameSW = "DY_连线_2";
        byPropertys.linkType = "动态物体";
        byPropertys.rangeMin = new Vector3(-0.02f, -0.1f, -0.01f);
        byPropertys.rangeMax = new Vector3(0.02f, 0, 0.01f);
        byPropertys.maxLinkCount = 1;
        labObj.linkByPropertys.Add(byPropertys);

        // This spec lets the object attach to a static link end; its position follows this object
        // through UpdateLinkToPropertys.
        Lab3D.LinkToProperty toPropertys = new Lab3D.LinkToProperty();
        toPropertys.linkNameSW = "JS_连线末端";
        toPropertys.linkType = "静态物体";
        toPropertys.position = gameObject.transform.position;
        toPropertys.rangeMin = new Vector3(0f, 0.091f, 0f);
        toPropertys.xRevType = Lab3D.RevType.DingDian;
        toPropertys.yRevType = Lab3D.RevType.DingDian;
        toPropertys.zRevType = Lab3D.RevType.DingDian;
        labObj.linkToPropertys.Add(toPropertys);

        // The object is added to Lab3D.labObjs only after all limits and link specs are set.
        Lab3D.AddTCBoxA(labObj, "MaterialLib/01Shiny_Metal/MetalAlloy-C302");

        //保存实现
        Lab3D.labObjs.Add(labObj);
    }

    // Start is called before the first frame update
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        //定位
        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity before Rotate makes the result equal the stored angles whatever
        // the prefab's rotation was.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamping happens before the first link refresh, so the link points start from a legal
        // position.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // A direct call runs the full physics and link sequence once before the first frame.
        Update();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        if (gameObject.layer == LayerMask.NameToLayer("DynamicObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            //连接移动
            Lab3D.LinkedTo linkedTo = Lab3D.FindLinkedToByType(labObj, "静态物体");
            // When linked to a static object, z is fixed to that object's z and the minimum x
            // inset widens to 0.15.
            if (linkedTo != null)
            {
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.position.z);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.position.z);
            }
            else
            {
                //恢复
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
                // Without a static link, z returns to the 0.04-inset interval, but the minimum x
                // keeps the 0.15 inset, not the 0.05 set in Awake.
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
            }

            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                // Zeroing velocity while dragging stops physics from fighting the drag.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            //特定解锁 Y方向
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                // When not dragging, x and z velocity are cleared and y is kept, so the object can
                // only drop.
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("DynamicObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                // Sleeping the body keeps it still while it is dragged.
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // The order matters: refresh the link points, let Lab3D.UpdateLinkTos use them, snap to
        // linked objects, clamp, then refresh again so other objects see the final positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // This expects exactly the two entries added in Awake, in that order.
        labObj.linkByPropertys[0].position = gmeLinkByCenter1.transform.position;
        labObj.linkByPropertys[1].position = gmeLinkByCenter2.transform.position;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty toPropertys in labObj.linkToPropertys)
        {
            // Every link-to entry tracks the object's current position.
            toPropertys.position = labObj.gmeObj.transform.position;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Snapping to links is skipped while the object is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer("DynamicObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        else
        {
            foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
            {

                if (linkedTo.linkType == "静态物体")
                {
                    // Off the DynamicObject layer, a static link only moves the object when it is
                    // the sole link.
                    if (labObj.gmeObj.layer != LayerMask.NameToLayer("DynamicObject") && labObj.linkedTos.Count != 1)
                    {
                        continue;
                    }
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
                    {
                        continue;
                    }
                    GameObject gmeObjLink = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                    // Only z is copied from the static target; x and y stay free within limits.
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjLink.transform.position.z);
                }
                else
                {
                    // The object is placed at the partner's link point plus the stored offset, and
                    // made kinematic so gravity cannot pull it away.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                }
            }
        }
    }
}
