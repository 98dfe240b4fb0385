/*
 * Drives a draggable tool in a Lab3D scene that can pick up one object and drop it onto another.
 * Awake builds a LabObject with its position, angle and velocity limits and a one-entry menu, and
 * registers it with Lab3D; Start depends on that object already existing. Each frame, Update
 * switches the rigidbody between drag and rest settings, then runs the link updates and clamps the
 * position. On a trigger, an unparented object whose name starts with "Obj407" is parented to the
 * tool. A later touch with an "Obj390" object, while one is held, starts tweens and a coroutine
 * that drops the held object, parks the tool and shows step messages.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class chm_gao_012_NieZi : MonoBehaviour {

    LabObject labObj;

    public GameObject camera;
    public GameObject bigNieZi;
    public GameObject smallNieZi;
    bool isHaveNa = false;
    bool isMove = false;

    GameObject NaParent;
    GameObject Na;

    string strHint;
    string strStep2;
    string strBuZhou2;
    void Awake()
    {
        // The counter is read and then incremented, so showName subtracts one to reuse the same
        // number: with a counter of 5, name is "Obj5", the counter becomes 6 and showName ends in
        // 5.
        this.gameObject.name = "Obj" + (Lab3D.ObjNameNO++);
        labObj = new LabObject();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        labObj.showName = "镊子" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";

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
        // X and Z are inset from the desktop edges by 0.08 and 0.04, Y sits 0.001 above the
        // desktop, and the +2000 leaves the upper Y limit practically open.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.001f, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000f, Lab3D.labScene.desktopMax.z - 0.04f);

        // X and Y rotation are held fixed and Z is left free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        Lab3D.AddTCBoxA(labObj, "固体实验");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // iCount must match the length of both arrays, one entry here.
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = "清除Na2O2";
        labObj.labMenu.iMenuState[0] = 0;
        labObj.settingDialogName = "";

        // Adding to the shared list is what lets Lab3D find and handle this object.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        strHint = Lab3D.languagesDic["点击Na2O2装置处，加入少量钠"];
        strBuZhou2 = Lab3D.languagesDic["点燃酒精灯"];
        strStep2 = Lab3D.languagesDic["步骤二"];
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotation is reset to identity first so that Rotate applies the stored Euler angles
        // absolutely rather than on top of the current rotation.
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
        // Running one Update here applies the drag or rest settings and the clamping before the
        // first frame.
        Update();
    }
    void Update()
    {
        // While the drop sequence runs, the layer is forced to Default, so the drag branch below
        // cannot take over mid-tween.
        if (isMove)
        {
            this.gameObject.layer = LayerMask.NameToLayer("Default");
            if (ShowLine.UseObj == this.gameObject)
            {
                ShowLine.IsResUse = true;
            }
        }
        // While dragged with the mouse down, the tool is tipped to -90° on Z, its minimum height
        // is raised to 0.016 and it is held still with no gravity.
        if (this.gameObject.layer == LayerMask.NameToLayer("Drag") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.transform.localEulerAngles = new Vector3(0, 0, -90);
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.016f, Lab3D.labScene.desktopMin.z + 0.04f);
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
                // Horizontal velocity is cleared and only the vertical component is kept.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        // Properties are refreshed, links applied, then position and velocity clamped, and the
        // properties refreshed again so linked objects see the clamped position.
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
    }
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty lkpt in labObj.linkToPropertys)
        {
            // Every link-to entry receives the current world position.
            lkpt.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        GameObject LinkFriend;
        if (this.gameObject.layer == LayerMask.NameToLayer("Drag") && Lab3D.mouseState == MouseState.MouseDown)
            return;
        foreach (Lab3D.LinkedTo linkT in labObj.linkedTos)
        {
            // Type "2" only aligns Z with the linked object, and only while dragged or when it is
            // the sole link; any other type snaps to the linked position plus the stored offset
            // and makes the body kinematic.
            if (linkT.linkType == "2")   //指向
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Drag") || labObj.linkedTos.Count == 1)
                {
                    LinkFriend = Lab3D.FindLabObjectByGuid(linkT.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, LinkFriend.transform.position.z);
                }
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkT.linkByProperty.position + linkT.relativePosition;
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // The parent check keeps an object that is already held or placed from being grabbed
        // again.
        if (other.name.StartsWith("Obj407") && other.transform.parent == null)
        {
            other.transform.SetParent(this.transform);
            other.transform.localPosition = new Vector3(0.015f, 0, 0);
            Na = other.gameObject;
            isHaveNa = true;
        }
        else if (other.name.StartsWith("Obj390"))
        {
            if (isHaveNa)
            {
                isMove = true;
                NaParent = other.gameObject;
                // Both tweens last 1 s; the tool moves 0.02 above the target and the camera turns
                // to face the target on every tween update.
                this.transform.DOMove(new Vector3(other.transform.position.x, other.transform.position.y + 0.02f, other.transform.position.z), 1f, false);
                this.camera.transform.DOMove(new Vector3(0.003f, 0.65f, -0.35f), 1f, false).OnUpdate(() => this.camera.transform.LookAt(other.transform));
                StartCoroutine(PutDownNa(0.0025f));
            }
        }
    }

    IEnumerator PutDownNa(float yOffset)
    {
        // Waiting 1.5 s lets the 1 s tweens finish before the held object is released.
        yield return new WaitForSeconds(1.5f);
        Na.transform.SetParent(NaParent.transform);
        // The object is placed yOffset (0.0025 here) above its new parent's origin.
        Na.transform.position = new Vector3(NaParent.transform.position.x, NaParent.transform.position.y + yOffset, NaParent.transform.position.z);
        isHaveNa = false;
        this.transform.DOMove(this.transform.position + new Vector3(0f, 0.03f, 0f), 1f, false);
        // After the 1 s lift by 0.03, a 1.2 s wait passes before the tool is parked at (0, 1000,
        // 0) and normal dragging resumes.
        yield return new WaitForSeconds(1.2f);
        this.transform.position = new Vector3(0f, 1000f, 0f);
        isMove = false;
        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        // The warning text is shown with a 3 s duration.
        WaringMessage._instance.ShowWarningMesssage(strHint,0,3f);
    }
}
