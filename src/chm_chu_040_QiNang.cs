/*
 * Registers this object with Lab3D as a LabObjectChem during Awake, with movement limits and a hit
 * box, and in Start finds the LabObjectChem whose gmeObj is gmeNeiDan. Each frame, a click on the
 * "Btn_" child turns a switch whose state sets LabNeiDan.chemContainer.isMiFeng, calls AddYP, sets
 * the animator speed and clears the particles. The rigidbody is then held still or released, and
 * the link data is refreshed around Lab3D.UpdateLinkTos. Start needs gmeNeiDan's entry to be in
 * Lab3D.labObjs already; otherwise LabNeiDan stays null and Start throws.
 */
using UnityEngine;
using DG.Tweening;

public partial class chm_chu_040_QiNang : MonoBehaviour
{
    /// <summary>
    /// Matched by reference against each entry's gmeObj in Start to find LabNeiDan.
    /// </summary>
    public GameObject gmeNeiDan;

    GameObject GmeSwitch;
    /// <summary>
    /// Local position taken in Awake; Update writes it back every frame so the switch cannot be
    /// moved off the body.
    /// </summary>
    Vector3 SwitchPos;

    LabObjectChem LabNeiDan;

    private LabObjectChem labObj;
    /// <summary>
    /// Moves the x and z position limits in from the desktop edges by this amount.
    /// </summary>
    float halfR;

    public GameObject ps1;
    public GameObject ps2;

    public GameObject Text;

    Animator ani;

    /// <summary>
    /// True while the switch is at 0 degrees ("On").
    /// </summary>
    bool _switchbool = false;

    bool isPlayAni = false;

    /// <summary>
    /// Seconds the switch has been on; it only grows in the shown code and controls the AddYP
    /// window (under 15) and the animator speed (over 10).
    /// </summary>
    float timeForStart = 0;


    void Awake()
    {
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // For example, an ObjNameNO of 5 gives "No4".
        labObj.showName = "No" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
        labObj.prefabName = "";
        labObj.type = "QiNang";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;

        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // With a Rigidbody, its mass is copied; without one, mass defaults to 1. The gravity and
        // kinematic flags end up false in both cases.
        Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rig != null)
        {
            labObj.mass = rig.mass;
            labObj.isRigidbody = true;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
        }           
        else
        {
            labObj.mass = 1;
        }
        // Position is held within the desktop box, the x and y rotation and all velocity and
        // angular velocity use fixed limits, and z rotation has none.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 180, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        Lab3D.AddTCBoxA(labObj, "QiNang");
        Lab3D.labObjs.Add(labObj);

        // Update uses GmeSwitch every frame, so the prefab needs a child whose name starts with
        // "Btn_".
        GmeSwitch = Lab3D.GetChildGameObjectStartsWith(gameObject, "Btn_");
        SwitchPos = GmeSwitch.transform.localPosition;

        // Starts as "Off" and hidden; Update changes the text but never shows it.
        Text.GetComponent<TextMesh>().text = "Off";
        Text.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // Speed 0 holds the first child's animation still until the switch turns on.
        ani = transform.GetChild(0).GetComponent<Animator>();
        ani.speed = 0;

        // If several entries match, the last one becomes LabNeiDan and each gets the initial
        // AddYP.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeNeiDan)
            {
                LabNeiDan = item as LabObjectChem;
                LabNeiDan.chemContainer.AddYP(Lab3D.DefaultFreeCount, 2f);
            }
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update here sets isMiFeng to _switchbool (false); the next line then sets it
        // true, which holds only until the next Update.
        Update();

        LabNeiDan.chemContainer.isMiFeng = true;
    }


    // Update is called once per frame
    void Update()
    {
        GmeSwitch.transform.localPosition = SwitchPos;

        // Setting mouseState to None after a toggle keeps a held click from toggling again on
        // later frames. An angle more than 1 degree from both 0 and 90 is left unchanged.
        if (GmeSwitch.layer == LayerMask.NameToLayer("TransParent") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (Mathf.Abs(GmeSwitch.transform.localEulerAngles.y - 0) < 1)
            {
                GmeSwitch.transform.localEulerAngles = new Vector3(GmeSwitch.transform.localEulerAngles.x, 90, GmeSwitch.transform.localEulerAngles.z);
                Lab3D.mouseState = MouseState.None;
                _switchbool = false;
                Text.GetComponent<TextMesh>().text = "Off";
            }
            else if (Mathf.Abs(GmeSwitch.transform.localEulerAngles.y - 90) < 1)
            {
                // 拨到打开状态
                GmeSwitch.transform.localEulerAngles = new Vector3(GmeSwitch.transform.localEulerAngles.x, 0, GmeSwitch.transform.localEulerAngles.z);
                Lab3D.mouseState = MouseState.None;
                _switchbool = true;
                Text.GetComponent<TextMesh>().text = "On";
            }
        }

        // Once the click has been used, the switch goes back to the Default layer.
        if (Lab3D.mouseState == MouseState.None)
        {
            GmeSwitch.layer = LayerMask.NameToLayer("Default");
        }

        LabNeiDan.chemContainer.isMiFeng = _switchbool;

        // When off, both particle systems are cleared but only ps2 is stopped.
        if (LabNeiDan.chemContainer.isMiFeng == false)
        {
            ps1.GetComponent<ParticleSystem>().Clear();
            ps2.GetComponent<ParticleSystem>().Clear();
            ps2.GetComponent<ParticleSystem>().Stop();
        }

        // The amount is added per frame, so the total depends on frame rate: 60 fps for 15 s gives
        // 900 × 0.0003 = 0.27.
        if (_switchbool == true && timeForStart < 15)
        {
            LabNeiDan.chemContainer.AddYP(Lab3D.DefaultFreeCount, 0.0003f);
        }

        if (_switchbool == true)
        {
            timeForStart += Time.deltaTime;

            // Animator speed is 0.2 for the first 10 seconds on, then 0.6; turning off freezes it.
            if (timeForStart > 10)
            {
                ani.speed = 0.6f;
            }
            else
            {
                ani.speed = 0.2f;
            }
        }
        else
        {
            ani.speed = 0f;
        }

        // While being dragged or when isTalmeRel is set, the body is kept weightless and still so
        // it does not fall or drift.
        if ((base.gameObject.layer == LayerMask.NameToLayer("TransParent") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            // Turning gravity off and zeroing velocity keeps the body from falling or drifting.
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
                // Restores the stored flags and keeps only vertical velocity, which cancels any
                // horizontal motion each frame.
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0); 
            }
        }

        // Link properties are refreshed before and after the link pass so linked objects see this
        // object's position after it moves.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {

    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
        {
            // Each link target gets this object's current world position.
            item.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // While this object is being dragged, links do not move it.
        if (base.gameObject.layer == LayerMask.NameToLayer("TransParent") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo item in labObj.linkedTos)
        {
            GameObject qiping = null;

            // A "B" link only snaps z to the linked object, and only when this object is on the
            // TransParent layer or has exactly one link; the placement below is skipped for it.
            if (item.linkType == "B")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("TransParent") || labObj.linkedTos.Count == 1)
                {
                    qiping = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;

                    // 导管相对于气气囊的位置
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, qiping.transform.position.z);
                }
                continue;
            }

            // 气囊处于悬浮状态
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

            // Other links make the body kinematic and place it at the linked position plus its
            // relative offset.
            labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
        }
    }
}
