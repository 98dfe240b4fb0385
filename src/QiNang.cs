/*
 * Drives a QiNang lab object in Unity. Awake registers a LabObject with Lab3D that holds its
 * placement limits, physics flags and one center-point link slot. Start applies those settings and
 * then runs Update once. Each frame, Update handles clicks on KaiGuan, which toggle
 * labObj.fSwitch2 and the tiShi text, and looks up a LabObjectChem through
 * ChemCommon.logicDaoGuans for whatever is linked to this object. It plays the child animation
 * backward only while the switch is 1 and that container's fPa is above 101350, then updates drag
 * physics, Cylinder visibility and the link positions in a fixed order.
 */
using System;
using UnityEngine;


public class QiNang : MonoBehaviour
{
    private LabObject labObj;

    private GameObject gmeBody;
    public GameObject linkByCenter, Cylinder, KaiGuan;
    public TextMesh tiShi;

    private Animator ani;
    private bool _switchbool = false;
    private bool isPlayAni = false;

    private float timeForStart = 0;

    private LabObjectChem tempLabShiGuan = null;

    // Use this for initialization
    void Awake()
    {
        // The animator is started at the end of "move" (normalized time 1) and frozen with speed
        // 0, so it can only run backward from there once Update sets a negative speed.
        ani = transform.GetChild(0).GetComponent<Animator>();
        ani.speed = 1;
        ani.Play("move", 0, 1f);
        ani.SetFloat("speed", 0);

        // The counter is read and then incremented, so showName below uses the same number: with
        // ObjNameNO at 5, name becomes "habit5", showName "QiNang5" and the counter 6.
        gameObject.name = "habit" + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.gmeObj = this.gameObject;

        labObj.name = this.gameObject.name;
        labObj.showName = "QiNang" + (Lab3D.ObjNameNO - 1);
        labObj.prefabName = "";
        labObj.parentName = "";

        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        labObj.isCastShadows = true;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The allowed area is the desktop shrunk by 0.05 on x and z, while y keeps the desktop
        // bounds.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.05f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.05f);

        labObj.limitMinEulerAngles = new Vector3(0, 180, 0);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        // This is the only link-by slot, so UpdateLinkByPropertys can always index [0]; the z
        // range of ±0.0001 is far tighter than the ±0.01 on x and y.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMax.z = 0.0001f;
        linkByProperty.linkType = "4";//1为方向连接,2为平面,3为面法线方向,4为中心点
        linkByProperty.maxLinkCount = 1;
        linkByProperty.linkNameSW = "(Clone)";
        labObj.linkByPropertys.Add(linkByProperty);

        Lab3D.AddTCBoxA(labObj, "TCBoxA13-01");

        Lab3D.labObjs.Add(labObj);
    }


    void Start()
    {
        // fSwitch2 starts at 1, which Update treats as the switch being closed: KaiGuan sits at 0
        // degrees and the animation is allowed to run.
        labObj.fSwitch2 = 1;

        if (labObj.isRigidbody == true)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Calling Update here sets the switch angle, physics and link positions before the first
        // frame is drawn.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Until 100 seconds of playback have built up, the angle follows the switch: fSwitch2 1
        // gives y 0 and fSwitch2 0 gives y 90. After that, only the tiShi text decides the angle.
        if (timeForStart < 100f)
        {
            KaiGuan.transform.localEulerAngles = new Vector3(270, 90 - labObj.fSwitch2 * 90);
        }
        else if (tiShi.text == "泄露")
        {
            KaiGuan.transform.localEulerAngles = new Vector3(270, 90);
        }
        else
        {
            KaiGuan.transform.localEulerAngles = new Vector3(270, 0);
        }

        if (KaiGuan.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Resetting mouseState consumes the click, so one mouse-down toggles the switch once
            // rather than on every frame.
            Lab3D.mouseState = MouseState.None;
            if (labObj.fSwitch2 == 1f)
            {
                tiShi.text = "泄露";
                labObj.fSwitch2 = 0;
            }
            else
            {
                tiShi.text = "";
                labObj.fSwitch2 = 1;
            }
        }

        // With no incoming link the container is cleared, which stops the animation in the check
        // below.
        if (labObj.linkedBys.Count > 0)
        {
            LabObject linkedByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid);
            for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
            {
                if ((ChemCommon.logicDaoGuans[i].daoGuan1 == linkedByObj) || (ChemCommon.logicDaoGuans[i].daoGuan2 == linkedByObj))
                {
                    if (ChemCommon.logicDaoGuans[i].labObj2 != null && ChemCommon.logicDaoGuans[i].labObj2.name.StartsWith("QiNang") == true)
                    {
                        tempLabShiGuan = ChemCommon.logicDaoGuans[i].labObj2 as LabObjectChem;
                    }
                    if (ChemCommon.logicDaoGuans[i].labObj1 != null && ChemCommon.logicDaoGuans[i].labObj1.name.StartsWith("QiNang") == true)
                    {
                        tempLabShiGuan = ChemCommon.logicDaoGuans[i].labObj2 as LabObjectChem;
                    }
                }
            }
        }
        else
        {
            tempLabShiGuan = null;
        }

        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
        // The animation only advances while fSwitch2 is 1 and the linked container's fPa is above
        // 101350. Any other case, or a normalized time outside 0 to 1, freezes it with speed 0.
        if (info.normalizedTime >= 0f && info.normalizedTime <= 1f)
        {
            if (labObj.fSwitch2 != 1f)
            {
                ani.SetFloat("speed", 0);
            }
            else if (tempLabShiGuan != null && tempLabShiGuan.chemContainer.fPa > 101350)
            {
                // timeForStart only grows while the animation is actually running, which is what
                // moves the KaiGuan logic above out of its first phase.
                timeForStart += Time.deltaTime;
                ani.SetFloat("speed", -0.001f);
            }
            else
            {
                ani.SetFloat("speed", 0);
            }
        }
        else
        {
            ani.SetFloat("speed", 0);
        }

        // While the object is held (Ignore Raycast layer plus mouse down) it is put to sleep with
        // zero velocity. Otherwise its stored flags are restored and only the vertical velocity is
        // kept.
        if (this.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Cylinder is shown only while some object with "(Clone)" in its link name is linked to
        // this one.
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "(Clone)") == null)
        {
            Cylinder.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            Cylinder.GetComponent<Renderer>().enabled = true;
        }

        // Link points are refreshed, partners are updated, this object snaps to its links, and
        // then position and velocity are clamped. The second refresh makes the stored link points
        // match the clamped position for this frame.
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
    {//此函数用于连接方式为4的linkByObj,linkToObj跟随linkByObj移动;连接方式为1，2，3不适用
        // Link-type-4 partners follow linkByCenter, so this point is the world position of that
        // child rather than the object's origin.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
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
        // While the object is being dragged it is not pulled back to its links.
        if (this.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (var linkTo in labObj.linkedTos)
        {
            if (linkTo.linkType != "1")//1为方向连接,2为平面,3为面法线方向,4为中心点
            {
                // Any link type other than "1" makes the body kinematic and places it at the
                // partner's link point plus the stored relative offset. Update turns isKinematic
                // back to labObj.isKinematic on the next frame before this runs again.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
                continue;
            }

            // A type "1" link only copies the source's z, keeping x and y, and only when the
            // object is on Ignore Raycast or has exactly one link-to.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeSource = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeSource.transform.position.z);
            }
        }
    }

}
