/*
 * A Unity component that registers its game object as a free lab object and keeps it inside the
 * desktop. Awake builds the shared LabObject record: position is clamped to an inset desktop box,
 * X and Y rotation are fixed, and velocity is fixed. Start reapplies the stored transform and
 * rigidbody flags, clamps, and runs one Update. Each Update freezes the rigidbody while the object
 * is dragged, or restores its flags otherwise. It then refreshes link properties, follows any
 * linked objects, clamps again, and refreshes the properties once more.
 */
using UnityEngine;

public class chm_gao_040_LvZhiPian : MonoBehaviour
{
    LabObject labObj;    //当前LabObject

    private void Awake()
    {
        // The counter is read, then incremented, so showName subtracts one to reuse the same
        // number; with ObjNameNO at 5, both suffixes are 5 and the counter becomes 6.
        gameObject.name = "chm_gao_040_LvZhiPian" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "新指针W" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.isFreeObject = true;
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The allowed box is inset 0.08 from the desktop edges in x and 0.04 in z; y uses the
        // desktop bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f,
                                              Lab3D.labScene.desktopMin.y,
                                              Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f,
                                              Lab3D.labScene.desktopMax.y,
                                              Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        // Only Z rotation is left unlimited.
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 90, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        Lab3D.AddTCBoxA(labObj, "chm_gao_040_LvZhiPian");
        labObj.settingDialogName = "";
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// 仅在物体Set Active（未必是第一次）后执行，在Awake()后，且执行顺序早于Update();
    /// 可在该函数中设置要仅在Set Active后执行的代码
    /// </summary>
    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;    //需要矫正
        // Resetting to identity before Rotate makes the result equal eulerAngles0 rather than
        // adding to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);          //否则，执行Update就会运动
        Lab3D.FixVelocity(labObj);          //否则，执行Update就会运动
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Running Update once here settles position and links before the first frame.
        Update();
    }

    /// <summary>
    /// Update执行时，属性修改已经生效
    /// </summary>
    private void Update()
    {
        // ClipObject layer plus mouse down is treated as the object being dragged, so the
        // rigidbody is stopped and kept from falling.
        if (gameObject.layer == LayerMask.NameToLayer("ClipObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            // Horizontal velocity is cleared and only vertical motion is kept.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity =
                new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Properties are refreshed before UpdateLinkTos so linked objects read the current
        // position. After following links and clamping, they are refreshed again to publish the
        // final position.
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
        // Intentionally a no-op; the calls to it keep the same update sequence.
        return;
    }

    /// <summary>
    /// 用于反映由于本物体的影响所导致的受联动物体的
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (var linkToProperty in labObj.linkToPropertys)
        {
            // Every link-to property gets this object's current world position.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("ClipObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Link following is skipped while dragging so the drag wins.
            return;             //避免操作与联动之间的冲突
        }
        foreach (var linkedTo in labObj.linkedTos)
        {
            // Links other than LineMove make the body kinematic and pin it at the linking object's
            // position plus the stored offset.
            if (linkedTo.linkType != "LineMove")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // A LineMove link is applied only while on the ClipObject layer or when it is the sole
            // link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("ClipObject") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            var linkByLabObject = Lab3D.FindLabObjectByGuid(linkedTo.guid);
            if (linkByLabObject == null)
            {
                continue;
            }

            var linkByGameObject = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            // Only z is taken from the linking object; x and y stay where they are.
            labObj.gmeObj.transform.position =
                new Vector3(labObj.gmeObj.transform.position.x,
                            labObj.gmeObj.transform.position.y,
                            linkByGameObject.transform.position.z);
        }
    }
}
