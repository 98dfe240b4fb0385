/*
 * Registers a draggable lab object with the shared Lab3D scene and keeps its transform, physics
 * and links in step each frame. Awake builds its LabObjectChem record (limits, menu, setting
 * dialog) and adds it to Lab3D.labObjs, and Start applies the stored transform. Each Update moves
 * the record's links, clamps the object to the desktop, then refreshes the link data again. Moving
 * the mouse while the object is grabbed sets isJiaoBan on the container whose liquid holds it, and
 * touching a "Liquid" collider sends substance "14" from this object's container into that
 * liquid's container.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class chm_chu_BoLiBang : MonoBehaviour
{
    LabObjectChem labObj;

    GameObject gmeBody;

    float oldMouseX;
    float oldMouseY;
    void Awake()
    {
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "body1");

        // ObjNameNO is read, then incremented, so the showName below subtracts one to reuse the
        // same number: with ObjNameNO at 3, the name ends in 3, the counter becomes 4, and
        // showName uses 4 - 1 = 3.
        this.gameObject.name = "chm_chu_BoLiBang" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();

        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        labObj.showName = "chm_chu_BoLiBang" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "chm_chu_BoLiBang";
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
        // X and Z are held 0.005 inside the desktop edges, while Y uses the desktop bounds
        // unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        // Only the Y angle is fixed; X and Z rotation are left unlimited.
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //--------------------------------------------------------
        Lab3D.AddTCBoxA(labObj, "chm_chu_BoLiBang");
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = "Setting";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.settingDialogName = "dialog_PositionEuler";
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // The mouse position is seeded here so the first Update does not see a large jump and set
        // the stirring flag.
        oldMouseX = Lab3D.mouseX;
        oldMouseY = Lab3D.mouseY;

        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity before Rotate, so the stored angles are applied from zero
        // instead of added to the prefab's rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this block runs only if the flag is changed before
        // Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one Update at once so links and clamping are applied before the first frame.
        Update();
    }

    void Update()
    {
        if (this.gameObject.layer == LayerMask.NameToLayer("grabbed") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // While dragged, the X angle is forced back to zero.
            if (base.transform.eulerAngles.x != 0)
            {
                base.transform.eulerAngles = new Vector3(0, base.transform.eulerAngles.y, base.transform.eulerAngles.z);
            }

            // Both axes are compared against the previous frame with a 0.1 threshold: old X 5.0
            // and new X 5.15 gives 0.15, which sets the flag.
            if (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f)
            {
                // Returns the container whose liquid holds this position, or null when there is
                // none.
                LabObjectChem holder = LabRongQi.WorldPositionInWitchRongQiInWater(gameObject.transform.position);
                if (holder != null)
                {
                    holder.labRongQi.isJiaoBan = true;
                }
            }
        }

        // The mouse position is stored on every frame, so the comparison above is always frame to
        // frame.
        oldMouseX = Lab3D.mouseX;
        oldMouseY = Lab3D.mouseY;

        // While dragged, physics is switched off and velocity cleared; otherwise the stored flags
        // come back and only vertical velocity is kept.
        if (this.gameObject.layer == LayerMask.NameToLayer("grabbed") && Lab3D.mouseState == MouseState.MouseDown)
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
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Links are updated and applied before clamping, then the properties are refreshed again
        // so dependents see the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Liquid")
        {
            // Nothing is sent unless this object holds more than 0.00001 of liquid volume.
            if (labObj.chemContainer.all_yeti_tiji > 0.00001f)
            {
                // The liquid collider's parent is looked up as the receiving lab object; null when
                // it is not registered or not a LabObjectChem.
                LabObjectChem sender = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;

                if (sender != null)
                {
                    LabRongQi.SendYaoPin("14", labObj.chemContainer, sender.chemContainer, 0.05f);
                    sender.intDates[0] = 1;
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Lifts this object 0.0001 above the other collider's origin whenever it sinks below it.
        if (this.transform.position.y < other.transform.position.y)
        {
            this.transform.position = new Vector3(this.transform.position.x, other.transform.position.y + 0.0001f, this.transform.position.z);
        }
    }

    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// Copies the current position into every link that other objects follow.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty link in labObj.linkToPropertys)
        {
            link.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // Links are applied only when the object is not being dragged with the mouse down.
        if (this.gameObject.layer != LayerMask.NameToLayer("grabbed")
            || Lab3D.mouseState != MouseState.MouseDown)
        {
            foreach (Lab3D.LinkedTo link in labObj.linkedTos)
            {
                if (link.linkType != "Position")
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                    labObj.gmeObj.transform.position = link.linkByProperty.position + link.relativePosition;
                    continue;
                }

                // "Position" links apply only when the object is on the grabbed layer or has
                // exactly one link, and they copy only the Z coordinate.
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("grabbed") && labObj.linkedTos.Count != 1) continue;

                if (Lab3D.FindLabObjectByGuid(link.guid) == null) continue;

                GameObject linkedObj = Lab3D.FindLabObjectByGuid(link.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }
}
