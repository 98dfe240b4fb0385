/*
 * Registers the attached GameObject as a lab scene object and keeps its physics, position limits
 * and link data in step with the shared Lab3D state every frame. Awake builds a LabObject from the
 * starting transform and the desktop bounds and adds it to Lab3D.labObjs. Start applies those
 * saved values and caches the "_fire_vfx_dark" child, so Awake must run first. Update switches the
 * Rigidbody between held and released behaviour, syncs links, clamps position and velocity, and
 * replaces the "_Yan" child when it has lost its parent.
 */
using UnityEngine;

public class _HuoChaiHe_S : MonoBehaviour
{
    GameObject gmeObjMain;
    LabObject labObj;

    GameObject GmeHuoChai;
    GameObject Dot;


    private void Awake()
    {
        gmeObjMain = this.gameObject;
        // The counter is post-incremented, so each instance gets a distinct numeric suffix: with
        // the counter at 5 the name ends in "5" and the counter becomes 6.
        gmeObjMain.name = _Default_Definition_Obj_Name.sceneType + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";

        labObj.type = _Default_Definition_Obj_Name.sceneType;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;

        labObj.isSeparateXZ = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0f;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // X and y span the desktop exactly, while z is widened by 0.025 on each side; for example,
        // a desktopMin.z of -0.5 gives -0.525.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z - 0.025f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z + 0.025f);

        Lab3D.AddTCBoxA(labObj, _Default_Definition_Obj_Name.sceneType);
        Lab3D.labObjs.Add(labObj);

        // Update dereferences GmeHuoChai every frame, so a child whose name starts with "_Yan"
        // must exist.
        GmeHuoChai = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_Yan");
    }



    // Use this for initialization
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity before Rotate makes the final orientation equal the saved Euler
        // angles, whatever rotation the object had before.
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
        // Dot supplies the spawn point for the replacement child in Update.
        Dot = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_fire_vfx_dark");
        // Running Update once here makes the first sync happen before the first frame.
        Update();
    }

    void Update()
    {
        // While the object is held with the mouse down, the body stops falling, sleeps and has no
        // velocity, so dragging alone moves it.
        if (gmeObjMain.layer == LayerMask.NameToLayer("HoldingObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else 
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // When released, only vertical motion is kept: a velocity of (0.3, -1.2, 0.4)
                // becomes (0, -1.2, 0).
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // Syncing again after FixPosition lets linked properties see the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        if (GmeHuoChai.transform.parent == null)
        {
            // The detached object itself is cloned at Dot's position and parented back, so a
            // "_Yan" child is restored while the detached one stays in the scene.
            GmeHuoChai = Instantiate(GmeHuoChai, Dot.transform.position, Quaternion.identity);
            GmeHuoChai.transform.parent = this.transform;
            GmeHuoChai.transform.name = "_Yan";
            GmeHuoChai.layer = LayerMask.NameToLayer("Ignore Raycast");
            Lab3D.UpdatePlayerAndPlayerControl();
        }
    }

    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // No link positioning happens while the object is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer("HoldingObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType == "VS")
            {
                // An alignment link moves only z to match the linked object, and only when the
                // object is held or has a single link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("HoldingObject") || labObj.linkedTos.Count == 1)
                {
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                    {
                        GameObject attachedGameObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, attachedGameObj.transform.position.z);
                    }
                }
            }
            else
            {
                // Each entry overwrites the whole position, so with several links the last entry
                // in linkedTos decides where the object ends up.
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
        }
    }
}
