using System.Runtime.CompilerServices;
using UnityEngine;

public partial class HuangTong_052 : MonoBehaviour
{
    
    private LabObject labObj;
    public Material MatBody;
    public GameObject gmeBodyCube;
    private GameObject gmeNieZi;
    /// <summary>
    /// Child whose world position is measured in the touched object's parent space to size a
    /// scratch.
    /// </summary>
    private GameObject gmeCarvePoint;
    /// <summary>
    /// Scratch instance currently being stretched; cleared on each trigger entry so the next stay
    /// sample starts a new one.
    /// </summary>
    private GameObject tmpScratch;
    /// <summary>
    /// Entry point of the current stroke in the touched object's parent space, with x clamped to
    /// [-0.1, 0.1].
    /// </summary>
    private Vector3 oldPos;
    private Vector3 newPos;
    /// <summary>
    /// Previous stay sample, compared with the new one to tell whether the stroke is still moving
    /// away from its entry point.
    /// </summary>
    private Vector3 lastNewPos;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // The counter is read and then incremented, so showName below uses ObjNameNO - 1 to get
        // the same number: with a counter of 3, name becomes 铜管3, the counter becomes 4, and
        // showName is 铜管(4-1) = 铜管3.
        name = "铜管" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.parentName = "";
        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.isMenuEnable = false;
        labObj.isCastShadows = true;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35f, 0.0f, 0.0f);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "没用";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        // Position limits are the desktop box, with the upper y bound raised by 3.
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x + 0.0f,
            Lab3D.labScene.desktopMin.y + 0.0f,
            Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x - 0.0f,
            Lab3D.labScene.desktopMax.y + 3f,
            Lab3D.labScene.desktopMax.z - 0.0f);
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        // The upper rotation limit equals the tilt applied while the tube is held in Update.
        labObj.limitMaxEulerAngles = new Vector3(45f, 90f, 90f);
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // Awake needs a Rigidbody on this object, otherwise reading its mass throws.
        labObj.mass = gameObject.GetComponent<Rigidbody>().mass;
        labObj.name = gameObject.name;
        labObj.showName = "铜管" + (Lab3D.ObjNameNO - 1);
        Lab3D.AddTCBoxA(labObj, "铜管");
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        // Restores the recorded start pose: rotation is cleared and then eulerAngles0 is applied
        // on top with Rotate.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        labObj.gmeObj.transform.localScale = labObj.scale0;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        gmeNieZi = Lab3D.GetChildGameObjectStartsWith(gameObject, "Tiehuan");
        gmeCarvePoint = Lab3D.GetChildGameObjectByName(gameObject, "CarvePoint");
        // Clamps the restored position and velocity to the limits set in Awake before the link
        // data is first published.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        oldPos = Vector3.zero;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        // While on the Tube layer with the mouse down, the tube is held: it is tilted to a fixed
        // angle, its body becomes a trigger so it passes through colliders, its lowest y is raised
        // by 0.0742, and gravity and velocity are cancelled.
        if (gameObject.layer == LayerMask.NameToLayer("Tube") && Lab3D.mouseState == MouseState.MouseDown)
        {
            labObj.gmeObj.transform.rotation = Quaternion.Euler(45f, 90f, 90f);
            gmeBodyCube.GetComponent<Collider>().isTrigger = true;
            labObj.limitMinPosition = new Vector3(
                Lab3D.labScene.desktopMin.x + 0.0f,
                Lab3D.labScene.desktopMin.y + 0.0742f,
                Lab3D.labScene.desktopMin.z + 0.0f);
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity =
                    new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
        else
        {
            // When not held, it stands upright and solid again, gravity is restored, and
            // horizontal velocity is zeroed so it can only fall straight down.
            labObj.gmeObj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            gmeBodyCube.GetComponent<Collider>().isTrigger = false;
            labObj.limitMinPosition = new Vector3(
                Lab3D.labScene.desktopMin.x + 0.0f,
                Lab3D.labScene.desktopMin.y,
                Lab3D.labScene.desktopMin.z + 0.0f);
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
            }
        }
        // Mass is rebuilt every frame as its own Rigidbody mass plus the mass of each object
        // linked onto it; while held, linked objects on the Tube layer are left out.
        labObj.mass = 0.0f;
        Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
        if (body != null)
            labObj.mass = body.mass;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState != MouseState.MouseDown || labObject.gmeObj.layer != LayerMask.NameToLayer("Tube"))
                labObj.mass += labObject.mass;
        }
        // Order matters: link data is refreshed, Lab3D moves the objects linked to this one, this
        // object applies its own link constraints and limits, and then link data is refreshed
        // again so others read the final position.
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
    private void OnTriggerEnter(Collider other)
    {
        // Only colliders named zhuan_mz4… or zhuan_mz5… are scratchable surfaces.
        if (!other.gameObject.name.StartsWith("zhuan_mz4") &&
            !other.gameObject.name.StartsWith("zhuan_mz5"))
            return;

        // Recording the entry point and clearing tmpScratch makes the first stay sample create a
        // fresh scratch.
        oldPos = other.gameObject.transform.parent.InverseTransformPoint(gmeCarvePoint.transform.position);
        tmpScratch = null;
        if (oldPos.x < -0.1f)
            oldPos.x = -0.1f;
        if (oldPos.x > 0.1f)
            oldPos.x = 0.1f;

        // lastNewPos is reset to the entry point only while held; otherwise it keeps the last
        // sample from the previous stroke.
        if (gameObject.layer == LayerMask.NameToLayer("Tube") &&
            Lab3D.mouseState == MouseState.MouseDown)
            lastNewPos = oldPos;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnTriggerStay(Collider other)
    {
        if (!other.gameObject.name.StartsWith("zhuan_mz4") &&
            !other.gameObject.name.StartsWith("zhuan_mz5"))
            return;

        // The scratch is centred between the entry point and the current point: oldPos.x = -0.05
        // and newPos.x = 0.03 give a centre of -0.01.
        newPos = other.gameObject.transform.parent.InverseTransformPoint(gmeCarvePoint.transform.position);
        float midXScratch = (newPos.x + oldPos.x) / 2f;
        // A stroke with no scratch yet starts one at zero scale; so does a near-zero offset from
        // the entry point (under 0.001) unless an unused one is already waiting on this sample, so
        // each later pass back to the entry point creates another.
        if (tmpScratch == null || (Mathf.Abs(newPos.x - oldPos.x) < 0.001f &&
            (tmpScratch.transform.localScale != Vector3.zero ||
             tmpScratch.transform.parent != other.gameObject.transform.parent)))
        {
            // The scratch prefab comes from the Tong_052 or Lv_052 component on the touched
            // object's parent, matching the collider's name prefix.
            if (other.gameObject.name.StartsWith("zhuan_mz4"))
                tmpScratch = Object.Instantiate(other.transform.parent.GetComponent<Tong_052>()
                    .gmeScratch);
            else if (other.gameObject.name.StartsWith("zhuan_mz5"))
                tmpScratch = Object.Instantiate(other.transform.parent.GetComponent<Lv_052>()
                    .gmeScratch);

            // Parenting it to the touched object keeps it on that surface, and zero scale keeps it
            // invisible until the stroke grows.
            tmpScratch.transform.SetParent(other.gameObject.transform.parent);
            tmpScratch.SetActive(true);
            tmpScratch.transform.localScale = Vector3.zero;
        }

        // The stroke grows only while moving further away from the entry point: if it started
        // rightward, newPos.x must exceed the last sample; otherwise it must be below it. Equal x
        // falls into the leftward case.
        bool isGrowing = newPos.x > oldPos.x ? newPos.x > lastNewPos.x : newPos.x < lastNewPos.x;
        // Growth stops outside ±0.08, which is narrower than the ±0.1 clamp on the entry point.
        if (isGrowing && tmpScratch != null &&
            newPos.x > -0.08f && newPos.x < 0.08f)
        {
            tmpScratch.transform.localPosition = new Vector3(midXScratch, 0.0046f, 0.003f);
            // The length uses the full 3D distance, so y and z drift add to it: with the points
            // above and no drift, it is 0.08.
            float lenScratch = Vector3.Distance(oldPos, newPos);
            tmpScratch.transform.localScale = new Vector3(lenScratch, 0.001f, 0.002f);
        }

        lastNewPos = newPos;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnTriggerExit(Collider other)
    {
        if (!other.gameObject.name.StartsWith("zhuan_mz4") && !other.gameObject.name.StartsWith("zhuan_mz5"))
            return;
        // On leaving, children named scratchParent that were never stretched (zero scale) are
        // removed; Destroy takes effect at the end of the frame, so the loop can safely continue.
        foreach (Transform child in other.gameObject.transform.parent)
        {
            if (child.name == "scratchParent" && child.localScale == Vector3.zero)
                Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Has no body, so the calls from Start and Update do nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Publishes this tube's world position to each link-to property, so objects attached to it
        // can follow.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            linkToProperty.position = labObj.gmeObj.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Skipped while held, so links do not pull the tube away from the drag.
        if (gameObject.layer == LayerMask.NameToLayer("Tube") && Lab3D.mouseState == MouseState.MouseDown)
            return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For links other than frame_part, the tube becomes kinematic and snaps to the linked
            // property's position plus the stored relative offset.
            if (linkedTo.linkType != "frame_part")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                Transform gmeObjTransform = labObj.gmeObj.transform;
                Vector3 linkedPosition = labObj.gmeObj.transform.position =
                    linkedTo.linkByProperty.position + linkedTo.relativePosition;
                gmeObjTransform.position = linkedPosition;
            }
            else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("Tube") || labObj.linkedTos.Count == 1) &&
                     Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
            {
                // A frame_part link only aligns z with the linked object. It applies when the tube
                // is on the Tube layer or has just this one link, and only if the target is still
                // registered.
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position =
                    new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y,
                        linkedObj.transform.position.z);
            }
        }
    }
}
