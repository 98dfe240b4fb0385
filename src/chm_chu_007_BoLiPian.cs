/*
 * Registers a glass-slide scene object with the shared Lab3D registry and keeps its physics,
 * shadows and position in step each frame. Awake builds a LabObject record from the object's
 * transform and Rigidbody, limits it to the desktop bounds and adds it to Lab3D.labObjs. Start
 * restores that first pose. Update rebuilds mass from linked objects, pauses physics while the
 * object is on the UI layer with the mouse down, follows its links, and then applies Lab3D's
 * position and velocity fixes.
 */
using UnityEngine;
using UnityEngine.UI;

public class chm_chu_007_BoLiPian : MonoBehaviour
{
    GameObject gmeObjMain;

    LabObject labObj;

    void Awake()
    {
        gmeObjMain = gameObject;
        // The name uses the shared counter and then increments it, so showName subtracts one to
        // show the same number; a counter of 5 gives "BoLiPian5", display number 5, and leaves the
        // counter at 6.
        gmeObjMain.name = "BoLiPian" + Lab3D.ObjNameNO++;

        labObj = new LabObject();

        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "玻璃片" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Without a Rigidbody the record stores physics as off, with mass 1.
        Rigidbody rgb = labObj.gmeObj.GetComponent<Rigidbody>();

        if (rgb != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rgb.useGravity;
            labObj.isKinematic = rgb.isKinematic;
            labObj.mass = rgb.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Only the lower Y bound is raised, by 0.003 above the desktop minimum; every other bound
        // matches the desktop box.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.003f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y - 0.000f, Lab3D.labScene.desktopMax.z);

        Lab3D.AddTCBoxA(labObj,"台上");
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Rotation is reset to identity before rotating by the stored Euler angles, so the turn
        // doesn't add onto the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody == true)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    void Update()
    {
        // Mass is rebuilt from a 0.02 base each frame, adding the mass of each linkedBys object
        // except those on the UI layer while the mouse is down; one linked object of 0.05 gives
        // 0.07.
        labObj.mass = 0.02f;

        foreach (Lab3D.LinkedBy link0 in labObj.linkedBys)
        {
            LabObject labObj0 = Lab3D.FindLabObjectByGuid(link0.linkByGuid);

            if (Lab3D.mouseState != MouseState.MouseDown || labObj0.gmeObj.layer != LayerMask.NameToLayer("UI"))
            {
                labObj.mass = labObj.mass + labObj0.mass;
            }
        }

        if (gmeObjMain.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown)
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
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // Horizontal velocity is zeroed each frame and only vertical motion is kept.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Shadows are cast only when they are switched on globally or while the object is on the
        // UI layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("UI"))
        {
            gmeObjMain.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeObjMain.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Links are refreshed before this object follows them, and the fixes run last so the
        // position limits override link placement.
        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    public void UpdateTransFormForLink()
    {
        // While held on the UI layer with the mouse down, links don't move the object.
        if (gmeObjMain.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo link0 in labObj.linkedTos)
        {
            // Any link type other than "释放默认" snaps the position to the linked property plus the
            // stored offset, so with several such links the last one wins. "释放默认" copies only Z,
            // and only on the UI layer or when there is exactly one link.
            if (link0.linkType != "释放默认")
            {
                labObj.gmeObj.transform.position = link0.linkByProperty.position + link0.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("UI") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(link0.guid) != null)
                {
                    GameObject gmeObj0 = Lab3D.FindLabObjectByGuid(link0.guid).gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj0.transform.position.z);
                }
            }
        }
    }
}
