/*
 * Registers the object as a lab object confined to the desktop, then each frame syncs its
 * rigidbody with mouse dragging and applies link constraints. Trigger callbacks parent it to an
 * object whose name starts with "Dev_Gao_010_GanGuoQian" and set that object's isHaveLvBo flag.
 * Staying inside the collider named by OBJNAME_100117 starts a timed texture-swap animation and
 * sets hasRanShao. After that, touching a "Dev_Gao_010_BuKuai" object snaps it into place. The
 * fields isExit, hasShow, timerInFire, animaTimer and i carry this state across frames and
 * callbacks.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_013_LvBo : MonoBehaviour
{
    LabObject labObj;
    [HideInInspector]
    public bool isCaShi;
    [HideInInspector]
    public bool isMoCaing;
    [HideInInspector]
    public bool hasRanShao;//是否已经燃烧过

    public List<Texture> textures;//燃烧纯变色贴图
    Animator animator;
    bool isExit;//是否已离开
    /// <summary>
    /// Filled from the language dictionary in Start and used as hint and step text in
    /// OnTriggerStay.
    /// </summary>
    string strHint, strStep2, strBuZhou2;
    /// <summary>
    /// Makes the hint show once per stay in the named collider. OnTriggerExit clears it.
    /// </summary>
    bool hasShow;
    int i;//当前显示第几个贴图
    float animaTimer;//播放变色动画计时器

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        gameObject.name = Lab3D.languagesDic["OBJNAME_100113"] + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = Lab3D.languagesDic["OBJNAME_100113"] + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.isFreeObject = true;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.0011f, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        Lab3D.AddTCBoxA(labObj, "Chm_Gao_013_LvBo");
        labObj.settingDialogName = "";
        Lab3D.labObjs.Add(labObj);
    }
    /// <summary>
    /// Restores the stored initial transform, applies the position and velocity limits, and then
    /// runs one Update pass directly so the object is constrained from the first frame.
    /// </summary>
    private void Start()
    {
        strHint = Lab3D.languagesDic["STRING_100417"];
        strBuZhou2 = Lab3D.languagesDic["STRING_102268"];
        strStep2 = Lab3D.languagesDic["STRING_102236"];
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
        Update();
    }
    private void Update()
    {
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            // While rotation about X is unrestricted, grabbing the outlined object with the mouse
            // locks X rotation and raises the floor to 0.05.
            if (gameObject.layer == LayerMask.NameToLayer("Outline") && Lab3D.mouseState == MouseState.MouseDown)
            {
                labObj.limitEXType = ConstLimit.LIMIT_FIXED;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.05f, Lab3D.labScene.desktopMin.z + 0.04f);
            }
        }
        else if (Lab3D.mouseState == MouseState.None && isExit)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.05f, Lab3D.labScene.desktopMin.z + 0.04f);
        }

        // While the object is dragged, its rigidbody stops falling and drifting. Otherwise the
        // flags stored on labObj come back, and only vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("Outline") && Lab3D.mouseState == MouseState.MouseDown)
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

        // Properties are refreshed before the link and limit steps and again after them, so linked
        // objects read the final corrected position.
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
    /// <summary>
    /// Copies the current world position into every link this object offers to others.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkProperty in labObj.linkToPropertys)
        {
            linkProperty.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // While the object is dragged, the links do not move it.
        if (gameObject.layer == LayerMask.NameToLayer("Outline") && Lab3D.mouseState == MouseState.MouseDown) return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link type other than "LinkToLocalPosition" makes the rigidbody kinematic and
            // places the object at the linked position plus the stored offset.
            if (linkedTo.linkType != "LinkToLocalPosition")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Outline") || labObj.linkedTos.Count == 1)
            {
                // "LinkToLocalPosition" changes only z, matching it to the linked object. This
                // applies when the object is outlined or has just one link.
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Checks the name first, then whether rubbing is under way, and then the other object's
        // root layer.
        if (!other.name.StartsWith("Dev_Gao_010_GanGuoQian")) return;
        if (isMoCaing) return;
        if (other.transform.root.gameObject.layer != 8) return;
        // Attaches only when the holder is empty. It tilts the object 30 degrees about Z and
        // parents it, and the local offset is set after parenting so it is measured in the
        // holder's space. isExit is cleared whether or not it attached.
        if (!other.GetComponent<chm_gao_013_GanGuoQian_S>().isHaveLvBo)
        {
            transform.localEulerAngles = new Vector3(0f, 0f, 30f);
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.055f, Lab3D.labScene.desktopMin.z + 0.04f);
            transform.parent = other.transform;
            other.GetComponent<chm_gao_013_GanGuoQian_S>().isHaveLvBo = true;
            transform.localPosition = new Vector3(0.01f, -0.02f, 0);
        }
        isExit = false;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name.StartsWith("Dev_Gao_010_GanGuoQian"))
        {
            // Leaving detaches the object only if it is currently parented, and frees the holder's
            // flag.
            if (transform.parent != null)
            {
                isExit = true;
                transform.parent = null;
                other.GetComponent<chm_gao_013_GanGuoQian_S>().isHaveLvBo = false;
            }
        }
        if (other.name == Lab3D.languagesDic["OBJNAME_100117"])
        {
            // Leaving the named collider pauses the animation and resets the timer and hint flag,
            // so a new entry waits another 2 seconds. The texture index i is not reset, so
            // swapping carries on from where it stopped.
            animator.speed = 0;//动画暂停
            timerInFire = 0;
            hasShow = false;//清除显示
        }
    }
    /// <summary>
    /// Seconds spent continuously inside the collider named by OBJNAME_100117.
    /// </summary>
    float timerInFire;
    private void OnTriggerStay(Collider other)
    {
        if (other.name == Lab3D.languagesDic["OBJNAME_100117"])
        {
            // The hint appears only while the object is not attached to a holder.
            if (transform.parent == null)
            {
                if (!hasShow)
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint, 1, 3);//燃烧提示条
                    hasShow = true;
                }
            }
            timerInFire += Time.deltaTime;
            if (timerInFire > 2f)
            {
                animator.SetFloat("Value", 1);
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                animaTimer += Time.deltaTime;
                hasRanShao = true;
                if (isCaShi)//如果是擦拭阶段
                {
                    animator.speed = 1.5f;
                }
                else
                {
                    animator.speed = 1;
                }
                // Swaps the texture every 0.04 / speed seconds until the list runs out. At speed 1
                // that is every 0.04 s, so 25 textures take about 1 s; at speed 1.5 it is about
                // every 0.027 s.
                if (i < textures.Count && animaTimer >= 0.04f / animator.speed)
                {
                    GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", textures[i++]);//换贴图
                    animaTimer = 0;
                }
            }
        }
        else if (other.name.StartsWith("Dev_Gao_010_GanGuoQian"))
        {
            // While the object is held and not being dragged, it is pinned to the attach offset
            // every frame.
            if (transform.parent == other.transform && gameObject.layer != LayerMask.NameToLayer("Outline"))
            {
                transform.localPosition = new Vector3(0.01f, -0.02f, 0);
            }
        }

        // The remaining steps run only against "Dev_Gao_010_BuKuai" objects, after the object has
        // burned.
        if (!other.name.StartsWith("Dev_Gao_010_BuKuai")) return;
        if (!hasRanShao) return;

        // The limits are relaxed before the guards below, so they stay relaxed even when a guard
        // returns early.
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.0011f, Lab3D.labScene.desktopMin.z + 0.04f);
        if (transform.parent != null)
        {
            // A held object is detached only when its holder is outlined and the mouse is
            // released. The holder's flag is cleared first.
            if (transform.parent.gameObject.layer != LayerMask.NameToLayer("Outline")) return;
            if (Lab3D.mouseState != MouseState.None) return;
            transform.parent.GetComponent<chm_gao_013_GanGuoQian_S>().isHaveLvBo = false;
            transform.SetParent(null);
        }
        else
        {
            if (gameObject.layer != LayerMask.NameToLayer("Outline")) return;
            if (Lab3D.mouseState != MouseState.None) return;
        }

        // Clamps x to within 0.04 of the other object. For example, with other.x = 1.0, an x of
        // 1.1 becomes 1.04. The object is then set 0.015 above the other object, with z = 0.
        float x = transform.position.x;
        if (x > other.transform.position.x + 0.04f)
        {
            x = other.transform.position.x + 0.04f;
        }
        else if (x < other.transform.position.x - 0.04f)
        {
            x = other.transform.position.x - 0.04f;
        }
        transform.position = new Vector3(x, other.transform.position.y + 0.015f, 0);
        transform.eulerAngles = new Vector3(97, 0, 0);
    }
}
