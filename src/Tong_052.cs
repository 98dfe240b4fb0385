/*
 * Registers its GameObject as a lab object with position and rotation limits and a menu, then
 * switches each frame between a tilted drag state and an upright state, and draws scratches on
 * touched surfaces. Awake builds the shared labObj record, and Start and Update depend on it.
 * While the object is on the named layer and the mouse is down, Update tilts the body and turns
 * its collider into a trigger. The trigger handlers then track a carve point and stretch a thin
 * scratch object between the entry x and the current x. After the state switch, Update recomputes
 * mass from linked objects, updates link data and applies position and velocity fixes.
 */
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public partial class Tong_052: MonoBehaviour
{
    /// <summary>
    /// Created in Awake and added to Lab3D.labObjs. Every other method reads or writes it.
    /// </summary>
    private LabObject labObj;

    public Material MatBody;

    public GameObject gmeBodyCube;

    GameObject gmeNieZi;
    public GameObject gmeScratch;

    GameObject gmeCarvePoint;

    /// <summary>
    /// Scratch being stretched in the current stroke. OnTriggerEnter sets it to null, so the next
    /// stay frame creates a new one.
    /// </summary>
    GameObject tmpScratch;
    /// <summary>
    /// Carve point at trigger entry, in the local space of the other collider's parent, with x
    /// clamped to ±0.1. newPos holds the current frame's point and lastNewPos the previous frame's.
    /// </summary>
    Vector3 oldPos;
    Vector3 newPos;
    Vector3 lastNewPos;

    GameObject gmeBody;

    void Awake()
    {
        gmeBody = Lab3D.GetChildGameObjectByName(gameObject, D.d(22171, 104938));

        name = D.d(22171, 104858) + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = D.d(22171, 104858) + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        labObj.mass = gameObject.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL; labObj.limitPYType = ConstLimit.LIMIT_INTERVAL; labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        // The maximum y is 3 above the desktop, so the object may be lifted. The ±0 offsets change
        // nothing.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y + 3, Lab3D.labScene.desktopMax.z - 0);

        labObj.limitEXType = ConstLimit.LIMIT_INTERVAL; labObj.limitEYType = ConstLimit.LIMIT_INTERVAL; labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // The upper bounds equal the tilt that Update applies while dragging.
        labObj.limitMaxEulerAngles = new Vector3(45, 90, 90);

        Lab3D.AddTCBoxA(labObj, D.d(22171, 104858));

        labObj.isMenuEnable = false;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = D.d(22171, 82396);
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // The rotation is reset to identity before Rotate, so eulerAngles0 is applied absolutely
        // instead of being added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity; //初始不倾斜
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

        gmeNieZi = Lab3D.GetChildGameObjectStartsWith(gameObject, D.d(22171, 82736));

        // Must be found, because both trigger handlers read its position.
        gmeCarvePoint = Lab3D.GetChildGameObjectByName(gameObject, D.d(22171, 104834));

        oldPos = Vector3.zero;
    }

    void Update()
    {
        Rigidbody gr;

        if (gameObject.layer == LayerMask.NameToLayer(D.d(9981, 2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Same layer-and-mouse-down test as in OnTriggerEnter and UpdateTransFormForLink. A
            // trigger collider makes contacts raise trigger callbacks instead of physical
            // collisions, and the lower y limit rises by 0.0742 while tilted.
            labObj.gmeObj.transform.rotation = Quaternion.Euler(45, 90, 90); //启动瞬间倾斜

            gmeBody.GetComponent<Collider>().isTrigger = true;

            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.0742f, Lab3D.labScene.desktopMin.z + 0);

            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;

                // Gravity is off, the body sleeps and its velocity is zeroed, so it does not drift
                // while held.
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();

                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            labObj.gmeObj.transform.rotation = Quaternion.Euler(0, 0, 0);

            gmeBody.GetComponent<Collider>().isTrigger = false;

            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);

            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();

                // Horizontal velocity is cleared, but vertical velocity is kept so the object can
                // still fall.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Mass is the rigidbody's own mass plus each linked-by object's mass, skipping linked
        // objects being dragged. For example, 0.05 plus 0.1 and a dragged 0.2 gives 0.15.
        labObj.mass = 0;

        gr = labObj.gmeObj.GetComponent<Rigidbody>();
        if (gr != null) labObj.mass = gr.mass;

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObjLinkedBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && labObjLinkedBy.gmeObj.layer == LayerMask.NameToLayer(D.d(9981, 2812))) continue;
            labObj.mass += labObjLinkedBy.mass;
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Repeated after FixPosition, so the published link positions match the corrected position
        // for this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders with this name prefix count. The point is measured in their parent's
        // space, so such colliders need a parent.
        if (other.gameObject.name.StartsWith(D.d(22171, 104874)))
        {
            oldPos = other.gameObject.transform.parent.InverseTransformPoint(gmeCarvePoint.transform.position);

            tmpScratch = null;

            if(oldPos.x > 0.1f)
            {
                oldPos.x = 0.1f;
            }
            else if(oldPos.x < -0.1f)
            {
                oldPos.x = -0.1f;
            }

            if (gameObject.layer == LayerMask.NameToLayer(D.d(9981, 2812)) && Lab3D.mouseState == MouseState.MouseDown)
            {
                // Seeds the previous point with the entry point, so the first stay frame measures
                // movement from there.
                lastNewPos = oldPos;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        float px;
        float sx;

        if (other.gameObject.name.StartsWith(D.d(22171, 104874)))
        {
            newPos = other.gameObject.transform.parent.InverseTransformPoint(gmeCarvePoint.transform.position);

            // Midpoint of the entry x and the current x, where the scratch is centred. For
            // example, -0.05 and 0.03 give -0.01.
            px = (newPos.x + oldPos.x) / 2;

            // A new scratch starts when this stroke has none yet, or when the carve point is
            // still at its entry x, within 0.001, but has changed since last frame. Any earlier
            // scratch object stays on the plate as a finished mark.
            if (tmpScratch == null || (Mathf.Abs(newPos.x - oldPos.x) < 0.001f && lastNewPos != newPos))
            {
                // The prefab comes from the Lv_052 component on the touched collider's parent. A
                // zero scale hides the copy until it first grows.
                tmpScratch = (GameObject)Instantiate(other.transform.parent.GetComponent<Lv_052>().gmeScratch);
                tmpScratch.transform.SetParent(other.gameObject.transform.parent);
                tmpScratch.SetActive(true);
                tmpScratch.transform.localScale = Vector3.zero;
            }

            // To the right of entry, the scratch grows only if the point moved further right since
            // the last frame. Otherwise it grows only if the point moved further left, so moving
            // back never shrinks it.
            if (newPos.x > oldPos.x ? newPos.x > lastNewPos.x : newPos.x < lastNewPos.x)
            {
                // Beyond ±0.08 the scratch keeps its last size and position.
                if (tmpScratch != null && newPos.x > -0.08f && newPos.x < 0.08f)
                {
                    tmpScratch.transform.localPosition = new Vector3(px, 0.0046f, 0);

                    // Length is the full 3D distance from the entry point, not only the x
                    // difference.
                    sx = Vector3.Distance(oldPos, newPos);
                    tmpScratch.transform.localScale = new Vector3(sx, 0.001f, 0.002f);
                }
            }

            // Updated on every stay frame, including frames where the scratch did not grow.
            lastNewPos = newPos;
        }
    }

    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Publishes the world position in the same field that UpdateTransFormForLink reads as
            // linkByProperty.position.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Links are ignored while the object itself is being dragged.
        if (gameObject.layer == LayerMask.NameToLayer(D.d(9981, 2812)) && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For other link types, the body becomes kinematic and snaps to the linked property's
            // position plus the stored offset.
            if (linkedTo.linkType != D.d(9981, 2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // This link type applies only when the object is on the named layer or has exactly one
            // link. In that case only z is aligned to the linked object, and x and y are kept.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(D.d(9981, 2812)) && labObj.linkedTos.Count != 1) continue;

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

            GameObject gmeLinkedTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkedTo.transform.position.z);
        }
    }
}
