/*
 * Registers this GameObject with Lab3D as a free lab object that is confined to the desktop bounds
 * and has a fixed rotation. Each frame it keeps the object attached to whatever it is linked to.
 * Awake fills the LabObjectChem record, and Update calls UpdateTransFormForLink, which reads that
 * record's linkedTos.
 */
using UnityEngine;
using DG.Tweening;
using Valve.VR;
using UnityEngine.UI;
using UnityEngine.Networking;
/// <summary>
/// 铝制
/// </summary>
public class LvZhi_SY : MonoBehaviour
{
    private LabObjectChem labObj = null;
    private void Awake()
    {
        labObj = new LabObjectChem();
        Lab3D.AddTCBoxA(labObj, "铝制酸液");//text+collider+(boxcollider）
        Lab3D.labObjs.Add(labObj);
        labObj.gmeObj = gameObject;
        // Set before labObj.name is assigned, so the record copies this new name.
        gameObject.name = "铝制酸液";
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.name = gameObject.name;
        labObj.showName = "铝制酸液";
        labObj.parentName = "";
        labObj.isFreeObject = true;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The zero offsets leave the full desktop box as the allowed position range.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // Rotation stays fixed at the pose the object starts with.
        labObj.limitMinEulerAngles = transform.localEulerAngles;
    }
    void Start()
    {
    }

    void Update()
    {
        UpdateTransFormForLink();
    }

    //如果当前物体被其他物体连接，采取位置调整
    public void UpdateTransFormForLink()
    {
        // Linking is skipped while the object is on any other layer or while the mouse is held
        // down.
        if (gameObject.layer != LayerMask.NameToLayer("Default")) return;
        if (Lab3D.mouseState == MouseState.MouseDown) return;
        // At most one link is acted on, because both branches end in break. Links whose guid no
        // longer resolves are skipped.
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            var parentLabObj = Lab3D.FindLabObjectByGuid(linkedTo.guid);
            if (parentLabObj == null) continue;
            GameObject linkedGameobj = parentLabObj.gmeObj;
            if (labObj.linkedTos.Count == 1 && linkedGameobj.layer == LayerMask.NameToLayer("Default"))
            {
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, 
                    labObj.gmeObj.transform.position.y, linkedGameobj.transform.position.z);
            }
            else
            {
                // Unless the link type is "Chien单管", the object is made kinematic here and stops
                // without moving.
                if (linkedTo.linkType != "Chien单管" && labObj.gmeObj.layer == LayerMask.NameToLayer("Default"))
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                    break;
                }
            }
            // The position becomes the linked property's position plus the stored offset,
            // replacing the z-only change above.
            labObj.gmeObj.transform.position = labObj.gmeObj.transform.position =
                (linkedTo.linkByProperty.position + linkedTo.relativePosition);
            break;
        }
    }
}
