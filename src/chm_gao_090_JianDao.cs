/*
 * Registers the GameObject as a chemistry lab object with a generated name, desktop position
 * limits and a box from AddTCBoxA. It keeps its position and links in step every frame. When it
 * touches a parented object whose name starts with the given prefix, it plays that object's
 * animation and moves itself far out of view. Awake builds and registers the LabObject, Start
 * applies the stored transform, and Update runs the link and position passes in a fixed order.
 */
using UnityEngine;

public class chm_gao_090_JianDao : MonoBehaviour
{
    private LabObject labObj;

    private Animation anima;

    private BoxCollider box;

    private void Awake()
    {
        // ObjNameNO is post-incremented, so with a counter of 7 the object becomes LabObj7 and the
        // counter becomes 8. That is why showName below uses ObjNameNO - 1 to reuse 7.
        base.gameObject.name = "LabObj" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.showName = "实验室对象" + (Lab3D.ObjNameNO - 1);
        labObj.prefabName = "chm_gao_090_JianDao";
        labObj.position0 = base.transform.position;
        labObj.scale0 = base.transform.localScale;
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;
        // X and Z are kept 0.005 inside the desktop edges, while Y uses the desktop bounds
        // unchanged; the interval position limits set below apply these bounds.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(70f, 90f, 0f);
        labObj.parentName = "";
        Lab3D.AddTCBoxA(labObj, "TC_FixEXBox");
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        // Rotation is reset to identity before Rotate, so the stored Euler angles are applied from
        // zero rather than on top of the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.localScale = labObj.scale0;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Update is called directly so the links and position fixes are already applied before the
        // first frame.
        Update();
    }

    private void Update()
    {
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Properties are refreshed before UpdateLinkTos and again after the position fixes, so
        // linked objects read this frame's final position.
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
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Publishes this object's current world position to every property that links to it.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Link following is skipped while the object is on the desk layer and the mouse is down,
        // so the links do not override a drag.
        if (base.gameObject.layer != LayerMask.NameToLayer("desk") || Lab3D.mouseState != MouseState.MouseDown)
        {
            foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
            {
                if (linkedTo.linkType != "fix")
                {
                    // A non-fix link snaps the object to the linking property's position plus the
                    // stored offset, and it needs a Rigidbody on the object.
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if (labObj.gmeObj.layer == LayerMask.NameToLayer("desk") || labObj.linkedTos.Count == 1)
                {
                    // A fix link copies only the linked object's Z and leaves X and Y as they are.
                    GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Reacts only to objects with this name prefix that also have a parent.
        if (!other.name.StartsWith("jd_zy_101_HongJiu2") || other.transform.parent == null)
        {
            return;
        }
        anima = other.GetComponent<Animation>();
        box = other.GetComponent<BoxCollider>();
        box.isTrigger = true;
        if (ShowLine.UseObj == base.gameObject)
        {
            ShowLine.IsResUse = true;
        }
        base.gameObject.layer = LayerMask.NameToLayer("Default");
        // The object is moved to (1000, 1000, 0) and taken off the desk layer instead of being
        // destroyed.
        base.gameObject.transform.position = new Vector3(1000f, 1000f, 0f);
        anima.Play("shuijingping_Take 001");
    }
}
