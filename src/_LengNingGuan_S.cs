/*
 * Builds a lab-object record for this piece of apparatus, keeps it in sync with the scene every
 * frame, and snaps the piece to whatever it is linked to. Awake renames the GameObject with a
 * running counter, fills a LabObjectChem with its start transform, desktop-bounded limits, two
 * attach points (top and bottom children) and one sliding attach point (a center child), then
 * registers it in Lab3D.labObjs. Start reapplies the stored transform and runs one Update at once.
 * Each Update freezes physics while the object is dragged, otherwise restores it, then refreshes
 * link positions, resolves links and snaps, and clamps.
 */
using UnityEngine;
using static Lab3D;

public class _LengNingGuan_S : MonoBehaviour
{
    GameObject gmeObjMain;
    LabObjectChem labObj;
    GameObject linkToCenter;
    GameObject Top;
    GameObject Bottom;
    private void Awake()
    {
        gmeObjMain = this.gameObject;
        linkToCenter = GetChildGameObjectStartsWith(gmeObjMain, "ChangeCenter_Ty");
        Top = GetChildGameObjectStartsWith(gmeObjMain, "_Mian_T");
        Bottom = GetChildGameObjectStartsWith(gmeObjMain, "_Mian_D");
        gmeObjMain.name = "_LengNingGuan_S" + ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "_LengNingGuan_S";
        labObj.type = "_LengNingGuan_S";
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
        // Position limits are the desktop bounds inset by 0.01 on x and z only; for example,
        // desktopMin.x = -0.5 becomes -0.49, while y keeps the desktop value.
        labObj.limitMinPosition = new Vector3(labScene.desktopMin.x + 0.01f, labScene.desktopMin.y, labScene.desktopMin.z + 0.01f);
        labObj.limitMaxPosition = new Vector3(labScene.desktopMax.x - 0.01f, labScene.desktopMax.y, labScene.desktopMax.z - 0.01f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Link entries are read by index in UpdateLinkByPropertys, so this top entry must stay at
        // index 0 and the bottom one at index 1.
        LinkByProperty linkAdd1 = new LinkByProperty();
        linkAdd1.linkNameSW = "_Mian_T";
        linkAdd1.linkType = "_Tou_T";
        linkAdd1.maxLinkCount = 1;
        // Each attach point accepts one "_Tou_T" link inside a box of ±0.04 on x, ±0.03 on y and
        // ±0.02 on z.
        linkAdd1.rangeMin.y = -0.03f;
        linkAdd1.rangeMax.y = 0.03f;
        linkAdd1.rangeMin.z = -0.02f;
        linkAdd1.rangeMax.z = 0.02f;
        linkAdd1.rangeMin.x = -0.04f;
        linkAdd1.rangeMax.x = 0.04f;
        labObj.linkByPropertys.Add(linkAdd1);

        LinkByProperty linkAdd2 = new LinkByProperty();
        linkAdd2.linkNameSW = "_Mian_D";
        linkAdd2.linkType = "_Tou_T";
        linkAdd2.maxLinkCount = 1;
        linkAdd2.rangeMin.y = -0.03f;
        linkAdd2.rangeMax.y = 0.03f;
        linkAdd2.rangeMin.z = -0.02f;
        linkAdd2.rangeMax.z = 0.02f;
        linkAdd2.rangeMin.x = -0.04f;
        linkAdd2.rangeMax.x = 0.04f;
        labObj.linkByPropertys.Add(linkAdd2);

        // Sliding attach point at the center child, allowed ±0.02 on y; its position is refreshed
        // every frame by UpdateLinkToPropertys.
        LinkToProperty linkToAdd1 = new LinkToProperty();
        linkToAdd1.linkType = "ChangeCenter";
        linkToAdd1.linkNameSW = "ChangeCenter_Ty";
        linkToAdd1.position = linkToCenter.transform.position;
        linkToAdd1.yRevType = Lab3D.RevType.HuaDong;
        linkToAdd1.rangeMin.y = -0.02f;
        linkToAdd1.rangeMax.y = 0.02f;
        linkToAdd1._rangeMin.y = -0.02f;
        linkToAdd1._rangeMax.y = 0.02f;
        linkToAdd1.ryRevType = 1;
        linkToAdd1.ry = 0;
        labObj.linkToPropertys.Add(linkToAdd1);

        AddTCBoxA(labObj, "_LengNingGuan_S");

        labObj.intDates.Add(0); //_isUseButton
        labObj.intDates[0] = 75;

        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotation is reset to identity before applying the stored Euler angles, so any rotation
        // left from the prefab is discarded.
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
        labObj.chemContainer.isMiFeng = false;
        // Calling Update directly runs the full link and clamp pass once, without waiting for the
        // first frame.
        Update();
    }
    void Update()
    {
        // The branch matches the test in UpdateTransFormForLink, so physics is frozen and snapping
        // skipped under the same condition.
        if (gmeObjMain.layer == LayerMask.NameToLayer("LabObject") && mouseState == MouseState.MouseDown)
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
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // Only the vertical velocity is kept; horizontal speed is zeroed each frame.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        // Link positions are refreshed before Lab3D resolves links and again after snapping and
        // clamping, so the stored positions match where the object ends up this frame.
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
        labObj.linkByPropertys[0].position = Top.transform.position;
        labObj.linkByPropertys[1].position = Bottom.transform.position;
    }
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = this.gameObject.transform.position;     
    }

    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("LabObject") && mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (LinkedTo linkTo in labObj.linkedTos)
        {
            if (linkTo.linkType != "_NoGM")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                // Places the object so its center child lands on the partner's anchor plus the
                // link offset; for example, anchor (0,1,0), zero offset and center local (0,0.1,0)
                // with unit scale and no rotation gives (0,0.9,0). TransformVector applies scale,
                // so at scale 2 the offset becomes 0.2.
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition - this.gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
            }
            else
            {
                // For "_NoGM" links, only the z coordinate is copied from the linked object, and
                // only when on the LabObject layer or when this is the sole link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("LabObject") || labObj.linkedTos.Count == 1)
                {
                    GameObject linkedObj = FindLabObjectByGuid(linkTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
                }
            }
        }
    }
}
