/*
 * Registers a lab object for this component and keeps its pose, position limits, menu state and
 * links up to date every frame. Awake builds the LabObject, gives it desktop position limits and a
 * two-slot menu, and adds it to Lab3D.labObjs. Start caches three child objects, sets isSongKaiIng
 * to true and runs Update once. Update sets the z-rotation from a downward raycast, poses the two
 * arm children from isSongKaiIng, and syncs link positions before and after clamping.
 * OnTriggerStay reparents a matching collider under this object and clears isSongKaiIng, which
 * switches Update to its other branch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class chm_chu_038_NieZi : MonoBehaviour
{
    private GameObject gmeObjMain;
    private LabObject labObj;
    private GameObject gmeBody;
    private GameObject gmeYPKL;
    private GameObject gmeNZyp;
    /// <summary>
    /// Holds the world position of the attached child while isSongKaiIng is false; Update then
    /// destroys a child once gmeNZyp moves more than 0.04 from it.
    /// </summary>
    private Vector3 lastObjPos;
    /// <summary>
    /// gmeLeft and gmeRight are zeroed while isSongKaiIng is true and turned by +1.5 and -1.5
    /// degrees about z while it is false.
    /// </summary>
    private GameObject gmeLeft;
    private GameObject gmeRight;

    private bool NieZiHaveSolid;
    private bool isJiaQu;

    private void Awake()
    {
        this.gmeObjMain = this.gameObject;
        // The post-increment gives each instance a distinct numeric suffix from the shared
        // Lab3D.ObjNameNO counter.
        this.gmeObjMain.name = (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97810) + Lab3D.ObjNameNO++);
        this.labObj = new LabObject();
        this.labObj.gmeObj = this.gmeObjMain;
        this.labObj.name = this.gmeObjMain.name;
        this.labObj.parentName = "";
        this.labObj.prefabName = "";
        this.labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618);
        this.labObj.position0 = base.transform.position;
        this.labObj.eulerAngles0 = base.transform.eulerAngles;
        this.labObj.scale0 = base.transform.localScale;
        this.labObj.isCastShadows = true;
        this.labObj.isRigidbody = false;
        this.labObj.isUseGravity = false;
        this.labObj.isKinematic = false;
        this.labObj.mass = 0f;
        this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The minimum y sits 0.006 above the desktop; Update raises it to 0.056 in one tilted case
        // and restores 0.006 when the object is not tilted.
        this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
        this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
        Lab3D.AddTCBoxA(this.labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618));
        this.labObj.isMenuEnable = true;
        this.labObj.labMenu = new LabMenu();
        this.labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f);
        // Two menu slots are allocated, but only slot 0 gets text and a state here.
        this.labObj.labMenu.iCount = 2;
        this.labObj.labMenu.strMenu = new string[this.labObj.labMenu.iCount];
        this.labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(102746);
        this.labObj.labMenu.iMenuState = new int[this.labObj.labMenu.iCount];
        this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        // Lab3D.labObjs is where Lab3D.FindLabObjectByGameObject and FindLabObjectByGuid can find
        // this object.
        Lab3D.labObjs.Add(this.labObj);
    }


    private void Start()
    {
        this.gmeNZyp = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82996));
        this.gmeLeft = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97826));
        this.gmeRight = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97844));
        // Starting in this state makes Update zero both arms and lets OnTriggerStay attach a
        // child.
        this.labObj.isSongKaiIng = true;
        if (this.labObj.isRigidbody)
        {
            this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
            this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
        }
        Lab3D.FixPosition(this.labObj);
        Lab3D.FixVelocity(this.labObj);
        this.UpdateLinkByPropertys();
        this.UpdateLinkToPropertys();
        // Calling Update here sets the rotation, arms and links before Unity's first frame Update.
        this.Update();
    }


    private void Update()
    {
        // Counts as tilted when local z is within 1 degree of 270; for example, 269.5 passes and
        // 268 does not.
        if (Mathf.Abs(base.transform.localEulerAngles.z - 270f) < 1f)
        {
            if (base.transform.position.y < 0.056f && Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30522)) != null)
            {
                // If the condition fails while tilted, the previous limit stays as it was.
                this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.056f, Lab3D.labScene.desktopMin.z);
            }
        }
        else
        {
            this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
        }

        // The ray is cast from gmeNZyp, reaches 0.19 straight down, and tests only one named
        // layer.
        Ray AngleRay = new Ray(this.gmeNZyp.transform.position, Vector3.down);
        RaycastHit hit = default(RaycastHit);
        int layerMask = 1 << LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
        if (Physics.Raycast(AngleRay, out hit, 0.19f, layerMask))
        {
            LabObjectChem lbhit = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject, 1)) as LabObjectChem;
            if (lbhit.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63920)) && !lbhit.chemContainer.isMiFeng)
            {
                // A hit whose lab object fails the name or isMiFeng test leaves the rotation
                // unchanged; only a miss resets z to 0.
                base.transform.localEulerAngles = new Vector3(base.transform.localEulerAngles.x, base.transform.localEulerAngles.y, 270f);
            }
        }
        else
        {
            base.transform.localEulerAngles = new Vector3(base.transform.localEulerAngles.x, base.transform.localEulerAngles.y, 0f);
        }

        if (this.labObj.isSongKaiIng)
        {
            this.gmeLeft.transform.localEulerAngles = Vector3.zero;
            this.gmeRight.transform.localEulerAngles = Vector3.zero;
            // lastObjPos is refreshed only in the other branch, so this compares against the last
            // position recorded before isSongKaiIng turned true.
            if (Vector3.Distance(this.gmeNZyp.transform.position, this.lastObjPos) > 0.04f)
            {
                UnityEngine.Object.Destroy(Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30538)));
            }
        }
        else
        {
            this.gmeLeft.transform.localEulerAngles = new Vector3(0f, 0f, 1.5f);
            this.gmeRight.transform.localEulerAngles = new Vector3(0f, 0f, -1.5f);
            GameObject gmeYxp = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30522));
            if (gmeYxp != null)
            {
                this.lastObjPos = gmeYxp.transform.position;
            }
        }

        // Entry 0 is set to 2, or to 0 while isSongKaiIng is true; an entry in the Hide state is
        // left alone.
        if (this.labObj.isMenuEnable && this.labObj.isMenuAutoControl && this.labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
        {
            this.labObj.labMenu.iMenuState[0] = 2;
            if (this.labObj.isSongKaiIng)
            {
                this.labObj.labMenu.iMenuState[0] = 0;
            }
        }

        // Properties are refreshed before the links move the object. They are refreshed again
        // after FixPosition, so they end at the clamped position.
        this.UpdateLinkByPropertys();
        this.UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(this.labObj);
        this.UpdateTransFormForLink();
        Lab3D.FixPosition(this.labObj);
        Lab3D.FixVelocity(this.labObj);
        this.UpdateLinkByPropertys();
        this.UpdateLinkToPropertys();
    }


    public void UpdateLinkByPropertys()
    {
    }


    /// <summary>
    /// Copies the object's current world position into every link-to property; an empty list does
    /// nothing.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        using (List<Lab3D.LinkToProperty>.Enumerator linkToPropertyEnumerator = this.labObj.linkToPropertys.GetEnumerator())
        {
            while (linkToPropertyEnumerator.MoveNext())
            {
                linkToPropertyEnumerator.Current.position = this.labObj.gmeObj.transform.position;
            }
        }
    }


    public void UpdateTransFormForLink()
    {
        // On this layer, links are not applied while the mouse state is MouseDown.
        if (this.gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }
        using (List<Lab3D.LinkedTo>.Enumerator linkedToEnumerator = this.labObj.linkedTos.GetEnumerator())
        {
            while (linkedToEnumerator.MoveNext())
            {
                Lab3D.LinkedTo linkedTo = linkedToEnumerator.Current;
                // For every other link type, the position becomes the linked property's position
                // plus the stored offset, so a later link in the list overrides an earlier one.
                if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
                {
                    this.labObj.gmeObj.transform.position = (this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition);
                    continue;
                }
                // Off the named layer, the matching link type only acts when it is the sole link.
                if (this.labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
                {
                    if (this.labObj.linkedTos.Count != 1)
                    {
                        continue;
                    }
                }
                // Only z is taken from the linked object; x and y keep their current values.
                GameObject gmeObject = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeObject.transform.position.z);
            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
    }


    /// <summary>
    /// A collider with the matching name prefix is attached only while isSongKaiIng is true and no
    /// child with the other prefix exists.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30522)))
        {
            if (this.labObj.isSongKaiIng == true)
            {
                if (!this.HaveTiDai(this.labObj))
                {
                    other.gameObject.transform.SetParent(this.transform);
                    // A fixed local offset and rotation place the attached object at the same pose
                    // relative to this object each time.
                    other.gameObject.transform.localPosition = new Vector3(0.0036f, -0.00185f, 0.0000f);
                    other.gameObject.transform.localEulerAngles = new Vector3(2.2206f, 12.7419f, 16.3111f);
                    // Clearing the flag stops further attaching and makes Update record lastObjPos
                    // and turn the arms.
                    this.labObj.isSongKaiIng = false;
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
    }


    /// <summary>
    /// Returns true when a child whose name starts with the given prefix exists; the labobj
    /// argument is not read.
    /// </summary>
    private bool HaveTiDai(LabObject labobj)
    {
        bool result;
        if (Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30538)) != null)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

}
