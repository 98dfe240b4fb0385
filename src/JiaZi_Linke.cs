/*
 * Registers this object with Lab3D as a lab object with position, velocity and rotation limits and
 * one link point that others can attach to. Awake must run first, because Start and Update use the
 * labObj it builds. Each frame, Update refreshes the link positions, lets Lab3D update the links,
 * moves the object to follow what it is linked to, clamps it, and then refreshes the link
 * positions again.
 */
using UnityEngine;
using System;

public class JiaZi_Linke : MonoBehaviour
{
    GameObject _Left;
    GameObject _Right;
    GameObject _hit;
    GameObject gmeObjMain;
    LabObjectChem labObj;
    void Awake()
    {
        gmeObjMain = this.gameObject;
        labObj = new LabObjectChem();
        labObj.parentName = "";
        labObj.name = gmeObjMain.name;
        labObj.type = "JiaZi_Linke";
        // The lower y bound sits 0.0037 above the desktop minimum, so clamping keeps the object
        // slightly above the desk surface.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.0037f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
        // Velocity y may range from -10 to 0, so the object can fall but not rise. Velocity x and
        // z are marked fixed below.
        labObj.limitMinVelocity = new Vector3(0, -10f, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0f, 0);
        labObj.limitMinEulerAngles = new Vector3(0, 0f, 0);
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.gmeObj = gmeObjMain;
        // The number is ObjNameNO minus one, so with ObjNameNO at 5 the shown name ends in 4.
        labObj.showName = "JiaZi_Linke" + (Lab3D.ObjNameNO - 1);
        labObj.chemContainer.labObj = labObj;
        Lab3D.labObjs.Add(labObj);

        Lab3D.AddTCBoxA(labObj, "JiaZi_Linke");


        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "JiaZi_Linke";
        linkByProperty.linkNameSW = "JiaZi_Linke_Linke_SW";
        // Only one link is allowed on this point. Its range spans -0.03 to 0.03 in x and z and is
        // zero in y.
        linkByProperty.maxLinkCount = 1;

        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMin.y = 0f;
        linkByProperty.rangeMin.z = -0.03f;
        linkByProperty.rangeMax.x = 0.03f;
        linkByProperty.rangeMax.y = 0f;
        linkByProperty.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(linkByProperty);


    }

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            if (labObj.linkedBys[i].linkType == "JiaZi_Linke_Linke")
            {
                if (Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid) != null)
                {
                    string LinkedName = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid).name;
                    if (LinkedName.StartsWith("5A50A"))
                    {
                        continue;
                    }
                    if (LinkedName.StartsWith("ZhenKongBengJar_5A/ZhenKongBengJar250ml_5301"))
                    {
                        continue;
                    }
                    if (LinkedName.StartsWith("ZhenKongPengJar_5A/ZhenKongPengJar250ml_5001"))
                    {
                        continue;
                    }
                }

            }
        }
        // Link positions are refreshed before Lab3D.UpdateLinkTos reads them. They are refreshed
        // again at the end, after following and clamping may have moved the object.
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
        foreach (Lab3D.LinkByProperty i in labObj.linkByPropertys)
        {
            // Each link point takes the current world position directly, with no offset of its
            // own.
            i.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty i in labObj.linkToPropertys)
        {
            i.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // No following happens while the mouse is held or while the object is on the drag layer,
        // so a drag in progress is not overridden.
        if (Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        if (gmeObjMain.layer == LayerMask.NameToLayer("3DLabEquipP_Drag"))
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
                return;
            // With exactly one link, only z is taken from the linked object. For example, an
            // object at (0.1, 0.2, 0.3) linked to one at z 0.5 moves to (0.1, 0.2, 0.5).
            if (labObj.linkedTos.Count == 1)
            {
                // Skipped if the guid no longer finds an object.
                var linkedObj = Lab3D.FindLabObjectByGuid(linkTo.guid);
                if (linkedObj == null)
                    continue;
                GameObject g = linkedObj.gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, g.transform.position.z);
            }
            else
            {
                if (linkTo.linkType == "JiaZi_Linke_ZhiTongRongQi")
                {
                    // With several links, a link of this type places the object at the link
                    // point's position plus the stored offset.
                    labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
                }
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("3DLabEquipP_Drag"))
                {
                    continue;
                }
                if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
                {
                    continue;
                }
                // This is reached only when the object is not on the drag layer and the guid finds
                // no object. The rigidbody then stops responding to physics.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }
}
