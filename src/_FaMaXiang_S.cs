/*
 * Registers its GameObject with the shared Lab3D scene as a physics lab object that can be moved
 * on the desktop and has seven named anchor points other objects can link to. Awake builds a
 * clamped translate control and a LabObject with limits, links and a one-entry menu, and adds both
 * to Lab3D lists. Start restores the stored transform and clamps it. Each frame, Update switches
 * the rigidbody between frozen while dragged and falling otherwise. LateUpdate locks z to any
 * "jointCO" partner, applies link placement, clamps, and keeps the anchor positions in labObj
 * current for other objects to read.
 */
using UnityEngine;

public class _FaMaXiang_S : MonoBehaviour
{
    /// <summary>
    /// Set to this component's own gameObject in Awake; the two names refer to the same object.
    /// </summary>
    private GameObject gmeObjMain;
    private GameObject linkByCenter;
    /// <summary>
    /// Child anchors found by name prefix in Awake; every LateUpdate copies each one's world
    /// position into its matching linkByPropertys entry.
    /// </summary>
    private GameObject linkByCenter100;
    private GameObject linkByCenter50;
    private GameObject linkByCenter20;
    private GameObject linkByCenter10_1;
    private GameObject linkByCenter10_2;
    private GameObject linkByCenter5_1;
    private GameObject linkByCenter5_2;
    /// <summary>
    /// Descriptor added to Lab3D.labObjs, so scene-wide code reads its limits, link lists and menu
    /// from here.
    /// </summary>
    private LabObject labObj;
    // ~
    void Awake()
    {
        // Renames itself with a running counter, so each box gets a unique name for the lab object
        // list.
        gmeObjMain = gameObject;
        gmeObjMain.name = "_FaMaXiang_S" + Lab3D.ObjNameNO++;

        // The drag area is inset from the desktop bounds by 0.05 on x and 0.04 on z, with y using
        // the full range; a desktop spanning x -0.5..0.5 gives a drag range of -0.45..0.45.
        Lab3D.TranslateControl tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = gameObject;
        tranCtrl.type = 1;
        tranCtrl.isCheckMinMax = true;
        tranCtrl.min = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        tranCtrl.max = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        tranCtrl.position = Vector3.zero;
        tranCtrl.rotate = new Vector3(0, 0, 0);
        Lab3D.tranCtrls.Add(tranCtrl);

        labObj = new LabObject();
        labObj.name = gmeObjMain.name;

        labObj.type = "_FaMaXiang_S";
        labObj.prefabName = "_FaMaXiang_S";
        labObj.gmeObj = gmeObjMain;
        labObj.parentName = "";
        // Initial pose captured here; Start writes these values back onto the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isUseGravity = true;
        labObj.isCastShadows = true;
        labObj.isKinematic = false;
        labObj.isRigidbody = true;
        labObj.isSeparateXZ = true;
        // Awake needs a Rigidbody on this object; without one GetComponent returns null and
        // reading mass throws.
        labObj.mass = gmeObjMain.GetComponent<Rigidbody>().mass;

        // Position is limited to intervals on all three axes, rotation is fixed, and velocity is
        // fixed on x and z, with only vertical velocity allowed in an interval.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        // The position box is inset 0.05 on x and z; LateUpdate later replaces limitMinPosition
        // with an x inset of 0.058 and its own z value.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.05f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.05f);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);
        // With the maximum at 0, the vertical velocity interval is -10 to 0, which allows downward
        // motion only.
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // Seven entries are appended in the fixed order 100, 50, 20, 10_1, 10_2, 5_1, 5_2.
        // UpdateLinkByPropertys indexes 0 to 6 in this order, so any reordering or insertion must
        // be matched there.
        Lab3D.LinkByProperty linkByProperty;
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter");
        linkByCenter100 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter100_");
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter100_";
        linkByProperty.linkType = "jointCO";
        // Each anchor accepts at most one link. The range is an asymmetric box per axis: here x
        // runs from -0.025 to 0.075, a width of 0.1.
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.025f;
        linkByProperty.rangeMax.x = 0.075f;
        linkByProperty.rangeMin.y = -0.015f;
        // The upper y bound shrinks down the list: 0.077, 0.06915, 0.0632, 0.05832, 0.05508,
        // 0.05508.
        linkByProperty.rangeMax.y = 0.07700001f;
        linkByProperty.rangeMin.z = -0.05f;
        linkByProperty.rangeMax.z = 0.025f;
        labObj.linkByPropertys.Add(linkByProperty);
        linkByCenter50 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter50_");
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter50_";
        linkByProperty.linkType = "jointCO";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.06f;
        linkByProperty.rangeMax.x = 0.045f;
        linkByProperty.rangeMin.y = -0.015f;
        linkByProperty.rangeMax.y = 0.06915f;
        linkByProperty.rangeMin.z = -0.05f;
        linkByProperty.rangeMax.z = 0.025f;
        labObj.linkByPropertys.Add(linkByProperty);
        linkByCenter20 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter20_");
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter20_";
        linkByProperty.linkType = "jointCO";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.085f;
        linkByProperty.rangeMax.x = 0.015f;
        linkByProperty.rangeMin.y = -0.015f;
        linkByProperty.rangeMax.y = 0.063200004f;
        linkByProperty.rangeMin.z = -0.05f;
        linkByProperty.rangeMax.z = 0.025f;
        labObj.linkByPropertys.Add(linkByProperty);
        linkByCenter10_1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter10_1_");
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter10_1_";
        linkByProperty.linkType = "jointCO";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.065f;
        linkByProperty.rangeMax.x = 0.04f;
        linkByProperty.rangeMin.y = -0.015f;
        linkByProperty.rangeMax.y = 0.058320004f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.055f;
        labObj.linkByPropertys.Add(linkByProperty);
        linkByCenter10_2 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter10_2_");
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter10_2_";
        linkByProperty.linkType = "jointCO";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.06f;
        linkByProperty.rangeMax.x = 0.04f;
        linkByProperty.rangeMin.y = -0.015f;
        linkByProperty.rangeMax.y = 0.058320004f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.055f;
        labObj.linkByPropertys.Add(linkByProperty);
        linkByCenter5_1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter5_1_");
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter5_1_";
        linkByProperty.linkType = "jointCO";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.025f;
        linkByProperty.rangeMax.x = 0.075f;
        linkByProperty.rangeMin.y = -0.015f;
        linkByProperty.rangeMax.y = 0.055080004f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.055f;
        labObj.linkByPropertys.Add(linkByProperty);
        linkByCenter5_2 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenter5_2_");
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter5_2_";
        linkByProperty.linkType = "jointCO";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.043f;
        linkByProperty.rangeMax.x = 0.06f;
        linkByProperty.rangeMin.y = -0.015f;
        linkByProperty.rangeMax.y = 0.055080004f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.055f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Called once all seven link-by entries are registered, so AddTCBoxA receives the full
        // link list.
        Lab3D.AddTCBoxA(labObj, "_FaMaXiang_S");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(0, 0, 0);
        // iCount must agree with the length of both arrays, which is 1 here; the single entry
        // starts in state 2.
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.strMenu[0] = "重建";
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.iMenuState[0] = 2;
        labObj.settingDialogName = "";

        // Added last, after every field is filled in, so the shared list never holds a half-built
        // descriptor.
        Lab3D.labObjs.Add(labObj);
    }
    // ~
    void Start()
    {
        // Rotation is reset to identity before Rotate, so the stored Euler angles give an absolute
        // orientation instead of adding to the current one.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamp first, then refresh the anchor and link-to positions, so the first frame starts
        // from the clamped pose.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    // ~
    void LateUpdate()
    {

        Lab3D.LinkedTo link0, link1;
        GameObject obj1;

        // This is the drag state: Default layer with the mouse held down. Both branches handle a
        // "jointCO" link the same way and differ only in their rigidbody handling.
        if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // With a "jointCO" partner, z is locked: the limit becomes fixed at the partner's z
            // and the object snaps to it. A partner at z=0.3 moves this object to z=0.3 and leaves
            // x and y unchanged.
            link0 = Lab3D.FindLinkedToByType(labObj, "jointCO");
            if (link0 != null)
            {
                // The guid lookup is dereferenced directly, so a link whose guid finds no lab
                // object throws here.
                obj1 = Lab3D.FindLabObjectByGuid(link0.guid).gmeObj;
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, obj1.transform.position.z);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(link0.guid).gmeObj.transform.position.z);
            }
            else
            {
                // With no partner, z goes back to an interval whose minimum sits 0.055 inside the
                // desktop edge.
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
            }
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                // While dragging, gravity is off and all velocity is cleared, so the object
                // follows the pointer without drifting.
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            link1 = Lab3D.FindLinkedToByType(labObj, "jointCO");
            if (link1 != null)
            {
                obj1 = Lab3D.FindLabObjectByGuid(link1.guid).gmeObj;
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, obj1.transform.position.z);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(link1.guid).gmeObj.transform.position.z);
            }
            else
            {
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
            }
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                // On release, gravity returns from isUseGravity and horizontal velocity is
                // cleared, so only the vertical fall remains.
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        // Order matters: refresh anchors, update links, apply link placement, clamp, then refresh
        // again so other objects read the final clamped positions this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    // ~
    private void Update()
    {
        // This repeats the drag check. While dragging it also puts the body to sleep and forces it
        // non-kinematic; otherwise it wakes the body.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
    }
    // ~
    public void UpdateLinkByPropertys()
    {
        // Each index must match the order set up in Awake; a missing anchor child leaves its field
        // null and throws here.
        labObj.linkByPropertys[0].position = linkByCenter100.transform.position;
        labObj.linkByPropertys[1].position = linkByCenter50.transform.position;
        labObj.linkByPropertys[2].position = linkByCenter20.transform.position;
        labObj.linkByPropertys[3].position = linkByCenter10_1.transform.position;
        labObj.linkByPropertys[4].position = linkByCenter10_2.transform.position;
        labObj.linkByPropertys[5].position = linkByCenter5_1.transform.position;
        labObj.linkByPropertys[6].position = linkByCenter5_2.transform.position;
    }
    // ~
    public void UpdateLinkToPropertys()
    {
        foreach(Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
        {
            // Every link-to entry gets this object's own position, not an anchor offset.
            linkToProperty.position = this.labObj.gmeObj.transform.position;
        }
    }
    // ~
    public void UpdateTransFormForLink()
    {
        // While dragging, link placement is skipped, so the pointer and not the links sets the
        // position.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
        {
            // A link other than "jointCO" makes the body kinematic and places it at the partner
            // anchor plus the stored offset: anchor (1, 0.5, 0) with offset (0, 0.02, 0) gives (1,
            // 0.52, 0). When there are several such links, the last one in the list wins.
            if (linkedTo.linkType != "jointCO")
            {
                this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // A "jointCO" link copies only the partner's z, and only when this object is on the
            // Default layer or has exactly one link.
            if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || this.labObj.linkedTos.Count == 1)
            {
                GameObject obj1 = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, obj1.transform.position.z);
            }
        }
    }
}
