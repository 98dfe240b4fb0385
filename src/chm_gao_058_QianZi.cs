/*
 * Registers this object as a lab item with movement limits and a one-entry menu, then each frame
 * keeps its physics flags, link data and position consistent with Lab3D. When it enters the
 * trigger of gmeGuangKouPing while that object has no linkedBys, it snaps to that object's
 * "Pipeline" child and tweens down. After one second it spawns a MeiTiaoPrefab child and tweens
 * back up. isHaveMT then raises the lower position bound and sets the bone angles, until a
 * half-second poll finds no child whose name starts with "Scale".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_058_QianZi : MonoBehaviour
{

    /// <summary>
    /// Set in the inspector; Start finds its LabObjectChem by matching gmeObj against every entry
    /// in Lab3D.labObjs.
    /// </summary>
    public GameObject gmeGuangKouPing;
    private LabObjectChem labGuangKouPing;
    public GameObject MeiTiaoPrefab;
    /// <summary>
    /// Set by waitForMeiTiao and cleared by the poll in Update; it selects the position bound and
    /// the bone angles each frame.
    /// </summary>
    public bool isHaveMT;
    private GameObject meiTiao;
    private LabObject labObj;
    private GameObject gmeLeft, gmeRight;
    /// <summary>
    /// Seconds since the last child check, counted only while isHaveMT is true.
    /// </summary>
    private float timeForMT = 0;
    private void Awake()
    {
        // The shared counter is read and then incremented, so showName's (ObjNameNO - 1) carries
        // the same number: with ObjNameNO at 5, both the name and showName end in 5, and the
        // counter becomes 6.
        this.gameObject.name = "chm_gao_058_QianZi" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.name = this.gameObject.name;
        labObj.prefabName = "chemistry/chm_gao_058_QianZi";
        labObj.scale0 = this.transform.localScale;
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;
        labObj.isKinematic = false;
        labObj.gmeObj = this.gameObject;
        // Position is held within an interval on every axis, rotation is fixed on X and Y but free
        // on Z, and velocity is fixed on all three axes.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        // The bounds are inset 0.08 on x and 0.04 on z from each desktop edge; y spans the full
        // desktop range until Update raises the minimum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.parentName = "";
        labObj.showName = "chm_gao_058_QianZi:" + (Lab3D.ObjNameNO - 1);
        Lab3D.AddTCBoxA(labObj, "miao:miao");
        labObj.isMenuEnable = true;//允许菜单；
        labObj.labMenu = new LabMenu();

        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = "工作模式切换|显示设置界面";
        labObj.labMenu.iMenuState[0] = 0;
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.settingDialogName = "";
        // Registered in the shared list so that other objects' lookups, like the one in Start, can
        // find it.
        Lab3D.labObjs.Add(labObj);

        gmeLeft = Lab3D.GetChildGameObjectByName(this.gameObject, "Bone01");
        gmeRight = Lab3D.GetChildGameObjectByName(this.gameObject, "Bone02");
    }
    private void Start()
    {
        // If more than one entry matches, the last one wins; labGuangKouPing stays null if none
        // matches or if the match is not a LabObjectChem.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = obj as LabObjectChem;
            }
        }
        // Restores the transform captured in Awake, applying rotation from identity with the
        // stored Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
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
        // Runs one full frame pass so that links and limits are settled before the first rendered
        // frame.
        Update();
    }
    private void Update()
    {
        // While an iTween component is attached, the linked object is moved onto the
        // GuangKouPingLayer layer.
        if (this.GetComponent<iTween>() != null)
        {
            labGuangKouPing.gmeObj.layer = LayerMask.NameToLayer("GuangKouPingLayer");
        }
        if (isHaveMT)
        {
            timeForMT += Time.deltaTime;
            // The child lookup runs at most about twice a second, for example after frames
            // totalling 0.51 s, and then the counter restarts from zero.
            if (timeForMT > 0.5f)
            {
                timeForMT = 0;
                if (Lab3D.GetChildGameObjectStartsWith(gameObject, "Scale") == null)
                {
                    isHaveMT = false;
                }
            }
        }
        if (isHaveMT)
        {
            // While isHaveMT holds, the minimum y is 0.07 above the desktop, the same offset below
            // this object at which the child is spawned.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.07f, Lab3D.labScene.desktopMin.z + 0.04f);
            // The two bones are tilted +2.5 and -2.5 degrees on x; the else branch sets both back
            // to 0.
            gmeLeft.transform.localEulerAngles = new Vector3(2.5f, 0, -90);
            gmeRight.transform.localEulerAngles = new Vector3(-2.5f, 0, -90);
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
            gmeLeft.transform.localEulerAngles = new Vector3(0, 0, -90);
            gmeRight.transform.localEulerAngles = new Vector3(0, 0, -90);
        }
        // While this object is dragged with the mouse held down, physics is frozen; otherwise the
        // flags from labObj are restored and only the vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("GrabbedObj") && Lab3D.mouseState == MouseState.MouseDown)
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
        // Link data is refreshed and applied, this object follows its links, and then it is
        // clamped. The link data is refreshed again so that it reflects the clamped position.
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
    //无论本物体是什么键值属性，统一将linkedTos中的connectonByProperty用gmeObj更新。
    public void UpdateLinkToPropertys()
    {
        // Every linkToProperty gets this object's current world position, regardless of its key.
        foreach (Lab3D.LinkToProperty obj in labObj.linkToPropertys)
        {
            obj.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // Link-following is skipped during a mouse drag so that the drag controls the position.
        if (gameObject.layer == LayerMask.NameToLayer("GrabbedObj") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo obj in labObj.linkedTos)
        {
            GameObject gmeRight = null;
            if (obj.linkType != "face")
            {
                // For a non-face link, the tongs ride rigidly at a fixed offset from the linked
                // object. Any Rigidbody present is made kinematic.
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null) labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = obj.linkByProperty.position + obj.relativePosition;
                continue;
            }
            // When the object is not grabbed, a face link is applied only if it is the sole entry
            // in linkedTos.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("GrabbedObj"))
            {
                if (labObj.linkedTos.Count != 1) continue;
            }
            // For a face link, only z is taken from the linked object; x and y stay unchanged.
            gmeRight = Lab3D.FindLabObjectByGuid(obj.guid).gmeObj;
            if (isHaveMT)
            {
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeRight.transform.position.z);
                continue;
            }
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeRight.transform.position.z);

        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == gmeGuangKouPing)
        {
            if (labGuangKouPing.linkedBys.Count == 0)
            {
                // Ignored while holding a child, so a second entry does not start another pickup.
                if (isHaveMT) return;
                this.transform.position = Lab3D.GetChildGameObjectByName(gmeGuangKouPing, "Pipeline").transform.position;
                // The tween lasts 1 s, matching the coroutine's wait, so the spawn happens once
                // the downward 0.06 move has ended.
                iTween.MoveTo(this.gameObject, this.transform.position - new Vector3(0, 0.06f, 0), 1.0f);
                StartCoroutine(waitForMeiTiao());
            }
        }
    }
    IEnumerator waitForMeiTiao()
    {
        yield return new WaitForSeconds(1.0f);
        isHaveMT = true;
        // The child is placed 0.07 below and parented to this object, so it moves with the
        // following upward tween. That tween ends 0.09 above the Pipeline position.
        meiTiao = Instantiate(MeiTiaoPrefab, this.transform.position + new Vector3(0, -0.07f, 0), Quaternion.identity);
        meiTiao.transform.SetParent(this.transform);
        Lab3D.UpdatePlayerAndPlayerControl();
        iTween.MoveTo(this.gameObject, this.transform.position + new Vector3(0, 0.15f, 0), 1.0f);
    }
}
