/*
 * Registers the attached object as a scene item that slides only along Z between the desktop's Z
 * bounds, with X, Y and rotation held fixed, and keeps its link record's position in step with the
 * transform. Awake builds a movement control and a LabObject and adds both to Lab3D's static
 * lists. Start resets the transform from the recorded initial values. Update switches rigidbody
 * behaviour by layer and mouse state, then refreshes link data around Lab3D's position and
 * velocity fix-ups. Start and Update both dereference labObj, so Awake must create it first.
 */
using UnityEngine;
using System.Xml.Serialization;

using DG.Tweening;

public class _TCBoxA_S : MonoBehaviour
{
    GameObject gmeObjMain;
    LabObject labObj;

    void Awake()
    {
        // The loop body runs once, since it ends with break.
        while (true)
        {

            gmeObjMain = this.gameObject;
            // The shared counter is read and then incremented, so each instance gets a distinct
            // suffix; a counter of 4 names this object with 4 and leaves 5 for the next one.
            gmeObjMain.name = "全站仪标杆" + Lab3D.ObjNameNO++;

            Lab3D.TranslateControl tranCtrl = new Lab3D.TranslateControl();

            tranCtrl.gameObject = this.gameObject;
            tranCtrl.type = 3;
            tranCtrl.isCheckMinMax = false;
            tranCtrl.position = new Vector3(0, -0.0004f, 0);
            tranCtrl.rotate = new Vector3(0, 0, 0);
            // Both track endpoints are inset 0.075 from the desktop's Z edges; for desktop Z from
            // -1 to 1 the track runs from -0.925 to 0.925.
            tranCtrl.lineBegin = new Vector3(0, -0.0004f, Lab3D.labScene.desktopMin.z + 0.075f);
            tranCtrl.lineEnd = new Vector3(0, -0.0004f, Lab3D.labScene.desktopMax.z - 0.075f);
            Lab3D.tranCtrls.Add(tranCtrl);

            labObj = new LabObject();

            labObj.gmeObj = gmeObjMain;
            labObj.name = gmeObjMain.name;

            labObj.parentName = "";
            labObj.prefabName = "全站仪标杆";
            labObj.type = "_TCBoxA_S";

            labObj.position0 = transform.position;
            labObj.eulerAngles0 = transform.eulerAngles;
            labObj.scale0 = transform.localScale;

            labObj.isCastShadows = false;
            labObj.isSeparateXZ = false;
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;

            // X and Y are fixed, and Z may vary only within the interval set below, which matches
            // the control's line endpoints.
            labObj.limitPXType = ConstLimit.LIMIT_FIXED;
            labObj.limitPYType = ConstLimit.LIMIT_FIXED;
            labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

            labObj.limitMinPosition = new Vector3(0, -0.0004f, Lab3D.labScene.desktopMin.z + 0.075f);
            labObj.limitMaxPosition = new Vector3(0, -0.0004f, Lab3D.labScene.desktopMax.z - 0.075f);

            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitEYType = ConstLimit.LIMIT_FIXED;
            labObj.limitEZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

            Lab3D.LinkByProperty link = new Lab3D.LinkByProperty();

            link.linkType = "XZ";
            link.linkNameSW = "XZ";
            link.maxLinkCount = 10000;
            // The link range covers the full desktop width in X, ±3 in Y and ±0.075 in Z.
            link.rangeMin = new Vector3(Lab3D.labScene.desktopMin.x, -3.0f, -0.075f);
            link.rangeMax = new Vector3(Lab3D.labScene.desktopMax.x, 3.0f, 0.075f);

            labObj.linkByPropertys.Add(link);

            Lab3D.labObjs.Add(labObj);
            break;

        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void Start()
    {
        for (; ; )
        {
            // Rotation is reset to identity before Rotate so that the stored Euler angles are
            // applied once, not added to any existing rotation.
            labObj.gmeObj.transform.position = labObj.position0;
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
            labObj.gmeObj.transform.localScale = labObj.scale0;

            // With isRigidbody set false in Awake, this branch is skipped.
            if (labObj.isRigidbody)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            }

            Lab3D.FixPosition(labObj);
            Lab3D.FixVelocity(labObj);

            UpdateLinkByPropertys();

            UpdateLinkToPropertys();

            break;
        }

    }

    void Update()
    {

        // On the BaseModel layer while the mouse is down, any rigidbody is stopped and put to
        // sleep. Otherwise it is woken with horizontal velocity cleared and vertical velocity
        // kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("BaseModel") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = (new Vector3(0.0f, 0.0f, 0.0f));
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
            }
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // The link position is read again after the fix-ups so it matches the corrected transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

    }

    public void UpdateLinkByPropertys()
    {
        // Index 0 is the single link added in Awake. Calling this before that link exists would
        // throw.
        labObj.linkByPropertys[0].position = gmeObjMain.transform.position;
    }
    public void UpdateLinkToPropertys()
    {
    }
    public void UpdateTransFormForLink()
    {
    }
}
