/*
 * Registers its GameObject as a lab object with Lab3D during Awake. It records a numbered name,
 * the starting transform and Rigidbody settings, position limits inset from the desktop bounds,
 * rotation and velocity limits, and a one-entry menu, then adds the object to Lab3D.labObjs. Each
 * frame, Update suspends physics while the object is on a particular layer and the mouse is down,
 * and otherwise restores the recorded Rigidbody flags. It then runs the link steps: it publishes
 * its position, lets Lab3D update links, snaps to linked objects, clamps position and velocity,
 * and publishes again.
 */
using UnityEngine;
using DG.Tweening;
using System.Runtime.CompilerServices;


public class ShuiCao_023_S : MonoBehaviour
{
    LabObject labObj;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gameObject.name = "ShuiCao" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(54376) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(54384);
        labObj.type = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // These Rigidbody settings are snapshotted so that Update can restore them once the
        // mouse-down condition ends.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigidbody.useGravity;
            labObj.isKinematic = rigidbody.isKinematic;
            labObj.mass = rigidbody.mass;
        }
        else
        {
            // Without a Rigidbody these defaults are stored, and the physics branches in Update do
            // nothing.
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The position range is the desktop box shrunk by 0.1 on x and 0.08 on z at each side,
        // with the y bounds kept equal to the desktop's.
        labObj.limitMinPosition = new UnityEngine.Vector3(Lab3D.labScene.desktopMin.x + 0.1f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.08f);
        labObj.limitMaxPosition = new UnityEngine.Vector3(Lab3D.labScene.desktopMax.x - 0.1f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.08f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        // Only y has an interval, from -10 to 0, so upward y velocity falls outside the range
        // while x and z are marked fixed at 0.
        labObj.limitMinVelocity = new UnityEngine.Vector3(0f, -10f, 0f);
        labObj.limitMaxVelocity = new UnityEngine.Vector3(0f, 0f, 0f);

        Lab3D.AddTCBoxA(labObj, "ShuiCao");
        // A menu is still built below even though this flag is set to false.
        labObj.isMenuEnable = false;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new UnityEngine.Vector3(30, 30, 0);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
        labObj.labMenu.iMenuState[0] = 2;

        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // While this condition holds, gravity is turned off, the body is put to sleep and its
        // velocity is zeroed, so it carries no momentum while held.
        if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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
            // Otherwise the recorded gravity and kinematic flags are restored, and only the y
            // velocity is kept, so horizontal motion is cancelled every frame.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // The link properties are refreshed both before and after the link and clamp steps, so the
        // final values reflect the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Every entry receives the current world position; an empty list leaves nothing to update.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    //连接：更新与连接关系对应相关联的物体的position
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // This uses the same held condition as Update, so linked snapping is skipped while it
        // holds.
        if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                // For this link type the object turns kinematic and is placed at the linked
                // property's position plus the stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // The z alignment below runs only when the object is on the layer or has exactly one
            // link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
            {
                GameObject linkedGameObject = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                // Only z is copied from the linked object; x and y stay where they are.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedGameObject.transform.position.z);
            }
        }
    }

}
