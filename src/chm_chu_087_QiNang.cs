/*
 * Models a gas bag on the lab desk: registers it with Lab3D, keeps it inside the desk bounds and
 * attached to whatever it is linked to, and runs a timed discharge. Awake builds and registers the
 * object's description, and Start applies it and then runs Update once so the first frame already
 * shows the right state. Each frame, a click on the highlighted knob toggles labObj.fSwitch2 and
 * the hint text. While the flag is 1, timeForStart accumulates and drives the child Animator's
 * speed. Link positions are refreshed around the link and position fixes so other objects read the
 * final position.
 */
using UnityEngine;

public class chm_chu_087_QiNang : MonoBehaviour
{
    private LabObjectChem labObj;
    private GameObject gmeBody;
    public GameObject linkByCenter;
    public GameObject Cylinder;
    public GameObject KaiGuan;
    public TextMesh tiShi;

    private Animator ani;

    bool _switchbool = false;

    bool isPlayAni = false;
    float timeForStart = 0.0f;

    void Awake()
    {
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        // The name takes the counter before it is incremented, and showName subtracts one
        // afterwards, so both get the same number: with ObjNameNO at 5, both end in 5 and the
        // counter becomes 6.
        labObj.gmeObj.name = "气囊" + Lab3D.ObjNameNO++;
        labObj.prefabName = "chm_chu_087_QiNang";
        labObj.showName = "气囊" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        labObj.scale0 = transform.localScale;

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.isCastShadows = true;

        labObj.isUseGravity = false;
        labObj.isRigidbody = true;
        labObj.isKinematic = false;

        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // X and Z are inset 0.05 from each desk edge, while Y min and max are the desk's own
        // values.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.05f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.05f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 180f, 0);        

        labObj.floatDates.Add(90f);

        labObj.name = labObj.gmeObj.name;

        //center
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "center";
        linkByProperty.linkNameSW = "LinkByCenter";
        linkByProperty.maxLinkCount = 1;
                
        linkByProperty.rangeMin.x = -0.010f;
        linkByProperty.rangeMin.y = -0.010f;
        linkByProperty.rangeMin.z = -0.0001f;

        linkByProperty.rangeMax.x = 0.010f;
        linkByProperty.rangeMax.y = 0.010f;
        linkByProperty.rangeMax.z = 0.0001f;
                     
        labObj.linkByPropertys.Add(linkByProperty);
        Lab3D.AddTCBoxA(labObj, "LinkByCenter");

        Lab3D.labObjs.Add(labObj);

        // Speed 0 holds the animation on its first frame until the switch is turned on.
        ani = transform.GetChild(0).GetComponent<Animator>();
        ani.speed = 0;        
    }
    
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.eulerAngles = labObj.eulerAngles0;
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

        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.isAutoFanYing = false;
        labObj.chemContainer.fMaxV = 1000;

        // Runs one frame's logic immediately so the knob, renderer and links are set before the
        // first engine Update.
        Update();
    }

    void Update()
    {
        if (timeForStart < 100)
        {
            // For the first 100 seconds of on-time the knob follows the flag: 0 gives 90 degrees
            // and 1 gives 0. After that it follows the hint text instead.
            KaiGuan.transform.localEulerAngles = new Vector3(270, 90 - labObj.fSwitch2 * 90);
        }
        else if (tiShi.text == "请先打气.")
        {
            KaiGuan.transform.localEulerAngles = new Vector3(270, 90);
        }
        else
        {
            KaiGuan.transform.localEulerAngles = new Vector3(270, 0);
        }

        if (KaiGuan.layer == LayerMask.NameToLayer("Highlight"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                // Clearing the mouse state consumes the click, so the drag check below does not
                // also treat it as a drag this frame.
                Lab3D.mouseState = MouseState.None;

                if (labObj.fSwitch2 == 1)
                {
                    tiShi.text = "请先打气.";
                    labObj.fSwitch2 = 0;
                }
                else
                {
                    tiShi.text = "喷气中.";
                    labObj.fSwitch2 = 1;
                }
            }
        }

        if (timeForStart > 180)
        {
            // From here on the flag is cleared every frame, so the animation stays stopped even if
            // the knob is clicked again.
            labObj.fSwitch2 = 0;
        }

        if (labObj.fSwitch2 == 1)
        {
            timeForStart += Time.deltaTime;

            if (timeForStart > 30.0f)
            {
                // Runs slower for the first 30 seconds of accumulated on-time, then about twice as
                // fast.
                ani.speed = 0.015f;
            }
            else
            {
                ani.speed = 0.007f;
            }
        }
        else
        {
            ani.speed = 0;
        }

        // While the body itself is being dragged, physics is held still. Otherwise the saved
        // gravity and kinematic settings return, and horizontal drift is removed while falling
        // speed is kept.
        if (gameObject.layer == LayerMask.NameToLayer("Highlight") && Lab3D.mouseState == MouseState.MouseDown)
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

        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkByCenter") != null)
        {
            // The cylinder is drawn only while another object occupies the center attach point.
            Cylinder.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            Cylinder.GetComponent<Renderer>().enabled = false;
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        //联结法
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
        {
            linkTo.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // A body being dragged is not snapped back to its links.
        if (gameObject.layer == LayerMask.NameToLayer("Highlight"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "left")
            {
                // Any link other than "left" pins the body at the link point plus its stored
                // offset. It is made kinematic so physics does not pull it away.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else
            {
                // A "left" link only aligns z with the linked object, and only while the body is
                // highlighted or this is its sole link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Highlight") || labObj.linkedTos.Count == 1)
                {
                    GameObject linkByObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkByObj.transform.position.z);
                }
            }
        }
    }
}
