/*
 * Registers its GameObject as a Lab3D lab object with position limits on the desktop and fixed
 * rotation limits. Start applies the stored transform and then runs one update pass. Each Update
 * publishes this object's position to its link-to entries, lets its links move it, and then clamps
 * its position and velocity.
 */
using UnityEngine;

public class chm_gao_048_ZheZhi : MonoBehaviour
{
    LabObject labObj;

    void Awake()
    {
        // ObjNameNO is post-incremented. A counter of 3 names the object ZheZhi3 and moves the
        // counter to 4, so showName below uses ObjNameNO - 1, which is again 3.
        gameObject.name = "chm_gao_048_ZheZhi" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "ZZ" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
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
        // The bounds are inset by 0.005 on x and z only. A desktopMin.x of -0.5 gives a minimum of
        // -0.495, while y uses the desktop bounds as they are.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005F, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005F);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005F, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005F);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // All three rotation axes use LIMIT_FIXED, and only the minimum, (90, 0, 0), is given.
        labObj.limitMinEulerAngles = new Vector3(90F, 0F, 0F);

        Lab3D.AddTCBoxA(labObj, "chm_gao_048");
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity before Rotate applies the stored angles absolutely instead of
        // adding them to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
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
        // Calling Update directly applies the links and limits once before the first frame's
        // Update.
        Update();
    }

    void LateUpdate()
    {


    }

    void Update()
    {
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        // Position and velocity are clamped after following links, so a linked move still ends
        // inside the limits.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    public void UpdateLinkByPropertys()
    {

    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Writes the current world position into each link-to entry.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // While an object on the zhezhi layer is held with the mouse down, it does not follow its
        // links.
        if (gameObject.layer == LayerMask.NameToLayer("zhezhi") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For any other link type, the object turns kinematic and snaps to the linked position
            // plus the stored offset. For example, (0.1, 0.8, 0) plus (0, 0.02, 0) gives (0.1,
            // 0.82, 0).
            if (linkedTo.linkType != "ZheZhi2ZheZhi1")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("zhezhi") || labObj.linkedTos.Count == 1)
            {
                // For a ZheZhi2ZheZhi1 link, this runs only on the zhezhi layer or with a single
                // link. The object keeps its x and y and takes z from the object found by guid.
                GameObject zzObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, zzObj.transform.position.z);
            }
        }

    }

}
