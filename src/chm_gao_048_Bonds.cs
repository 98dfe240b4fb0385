/*
 * Registers its object as a Lab3D lab object and, each frame, keeps it following its links and
 * inside its position limits. Awake fills the shared record and adds it to Lab3D.labObjs. Start
 * restores the stored transform and runs Update once right away. Update pushes its position to
 * linked properties, refreshes links, follows them, then applies the position and velocity fixes
 * last.
 */
using DG.Tweening;
using UnityEngine;
using Valve.VR;

public class chm_gao_048_Bonds : MonoBehaviour
{
    private LabObject labObj;

    private void Awake()
    {
        // ObjNameNO is post-incremented, so the name uses the current counter and showName
        // subtracts one to get the same number: with the counter at 5 the name is Bonds5, the
        // counter becomes 6 and the suffix is 6 - 1 = 5.
        gameObject.name = "Bonds" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "单键" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // Snapshot of the transform placed in the scene; Start writes these values back, so a
        // change made between Awake and Start does not last.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f,
                                              Lab3D.labScene.desktopMin.y,
                                              Lab3D.labScene.desktopMin.z + 0.005f);
        // The extra 1000 on x and y keeps positions far past the desktop on those axes inside the
        // allowed interval, while z keeps the desktop bound.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f + 1000f,
                                                    Lab3D.labScene.desktopMax.y + 1000f,
                                                    Lab3D.labScene.desktopMax.z - 0.005f);

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        Lab3D.AddTCBoxA(labObj, "Bonds");

        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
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

        // Calling Update here applies link following and the position fixes before the first
        // frame, instead of a frame later.
        Update();
    }

    private void Update()
    {
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    //通过属性更新
    public void UpdateLinkByPropertys()
    {

    }
    //通过属性更新其他
    public void UpdateLinkToPropertys()
    {
        foreach (var p in labObj.linkToPropertys)
        {
            p.position = labObj.gmeObj.transform.position;
        }
    }
    //通过更新其他
    public void UpdateTransFormForLink()
    {
        // While the object is on the Prohibition layer and the mouse is down, link following is
        // skipped for the whole frame.
        if (gameObject.layer == LayerMask.NameToLayer("Prohibition"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (var p in labObj.linkedTos)
        {
            // A link that is not chm_Data snaps the whole position to the linked property plus its
            // offset; with several such links, the last one in the list wins.
            if (p.linkType != "chm_Data")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = p.linkByProperty.position + p.relativePosition;
                continue;
            }
            // A chm_Data link only acts when the object is on the Prohibition layer or has exactly
            // one link, and it copies just the linked object's z, keeping x and y.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Prohibition") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            GameObject linkGme = Lab3D.FindLabObjectByGuid(p.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
            labObj.gmeObj.transform.position.y,
            linkGme.transform.position.z);
        }
    }
}
