/*
 * Registers this object with Lab3D as a LabObject at Awake, recording its start transform, physics
 * flags and position, rotation and velocity limits. Start applies that record to the object. Each
 * Update switches the rigidbody between a grabbed state and the recorded state, syncs link
 * positions, follows linked objects and reapplies Lab3D's position and velocity fixes. Awake must
 * run before Start, because Start reads labObj.
 */
using UnityEngine;

public class chm_gao_YanQiao : MonoBehaviour
{
    private LabObject labObj;

    private void Awake()
    {
        // The counter is post-incremented, so with a counter of 5 the name ends in 5, the counter
        // becomes 5 + 1 = 6, and showName uses 6 - 1 = 5 to match.
        gameObject.name = "chm_gao_092_S" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "chm_gao_092_S" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        this.labObj.isKinematic = true;
        // Needs a Rigidbody on this object, or this line throws.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Shrinks the desktop box by 0.08 on x, 0.04 on z and 0.005 at the bottom; for example, x
        // from -1 to 1 becomes -0.92 to 0.92.
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x + 0.08f,
            Lab3D.labScene.desktopMin.y + 0.005f,
            Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x - 0.08f,
            Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z - 0.04f);
        // Only X rotation starts free; Y and Z rotation are fixed, and velocity is fixed at zero.
        this.labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        Lab3D.AddTCBoxA(labObj, "8");
        labObj.settingDialogName = "";
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Starting from identity before Rotate makes the final rotation equal the stored angles.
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
        // Running Update once here applies the per-frame state before the first frame.
        Update();
    }

    private void Update()
    {
        // The first grab locks X rotation, and nothing in this class unlocks it.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE && gameObject.layer == LayerMask.NameToLayer("GrabObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        }
        // While grabbed, the body is laid at z -90 and kept non-kinematic without gravity, asleep
        // and still. Otherwise it gets back its recorded flags and keeps only vertical speed.
        if (gameObject.layer == LayerMask.NameToLayer("GrabObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.transform.localEulerAngles = new Vector3(0, 0, -90);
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
        // The order is: publish position, update links, follow links, clamp, then publish again so
        // the records hold the clamped position.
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
        // Copies the current world position into every outgoing link record.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Skipped while grabbed, so link following does not override the drag.
        if (gameObject.layer == LayerMask.NameToLayer("GrabObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Non-XYZ links make the body kinematic and snap it to the source plus an offset, e.g.
            // (1,0,0) + (0,0.1,0) = (1,0.1,0). XYZ links only copy the linked object's z, and only
            // for the grab layer or when this is the single link.
            if (linkedTo.linkType != "XYZ")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("GrabObject") || labObj.linkedTos.Count == 1)
            {
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }
}
