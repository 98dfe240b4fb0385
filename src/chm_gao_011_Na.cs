/*
 * Registers this object with the Lab3D scene as a LabObject that is held inside the desktop
 * bounds, and each frame keeps its position, velocity and links within those limits. When an
 * object whose name starts with "chm_115" enters its trigger, the cut can only go ahead if isCaShi
 * is set and the parent's name matches the required prefix. If it does, the cut animation plays,
 * and after cutNa's length isQieGe is set and showQieMian appears. From then on, Update fades the
 * qieMian material toward a tan colour and lowers its metallic and glossiness values, starting
 * after daleyTime.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class chm_gao_011_Na : MonoBehaviour
{

    LabObject labObj;
    public GameObject NaShape;
    public AnimationClip cutNa;
    public float changeColorTime;
    public bool isCaShi,isQieGe;
    public GameObject showQieMian;
    public Material  qieMian;
    /// <summary>
    /// primitiveColor keeps the white that Awake gives qieMian, and it is the starting point of the
    /// fade in Update.
    /// </summary>
    Color primitiveColor,emissionColor;
    float metallic,smoothness;
 
 
    Animation anima;
    /// <summary>
    /// Counts seconds since isQieGe became true; the fade begins only once this passes daleyTime.
    /// </summary>
    float timer = 0.0f;
    public float daleyTime;
    string strHint1, strHint2, strHint3;
    /// <summary>
    /// Seconds spent fading. changeTime / changeColorTime is the Lerp fraction, which Lerp clamps
    /// at 1. For example, with changeColorTime 2 the colour is halfway after 1 second and stays at
    /// the target after 2.
    /// </summary>
    float changeTime;
private void Awake()
{ 
    labObj = new LabObject();
    anima = this.gameObject.GetComponent<Animation>();
    // The lookup by name under "WaitHandlers" replaces any value set in the Inspector.
    showQieMian = Lab3D.GetChildGameObjectByName(GameObject.Find("WaitHandlers"), "七.4 萘_9_Na_CutStep_20");
    // The material is reset to white and high gloss so that each run starts from the uncut look.
    qieMian.color = Color.white;
    qieMian.SetFloat("_Metallic", 0.93f);
    qieMian.SetFloat("_Glossiness", 0.93f);
    primitiveColor = qieMian.color;
    labObj.gmeObj = gameObject;
    // The name takes the counter before the increment, and showName uses ObjNameNO-1, so both
    // carry the same number. For example, a counter of 5 gives "m5" and a suffix of 5, and the
    // counter becomes 6.
    this.gameObject.name = "m" + Lab3D.ObjNameNO++;
    labObj.name = this.gameObject.name;
    labObj.showName = "抪萘球-"+(Lab3D.ObjNameNO-1);
    labObj.parentName = "";
    labObj.prefabName = "";
    labObj.settingDialogName = "";
    labObj.limitEXType = ConstLimit.LIMIT_FIXED;
    labObj.limitVXType = ConstLimit.LIMIT_FIXED;
    labObj.limitEYType = ConstLimit.LIMIT_FIXED;
    labObj.limitVYType = ConstLimit.LIMIT_FIXED;
    labObj.limitVZType = ConstLimit.LIMIT_FIXED;
    labObj.limitMinVelocity = Vector3.zero;
    labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
    labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
    labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
    // Limits are inset 0.08 in x and 0.04 in z from the desktop edges, and the y ceiling is raised
    // by 1000, so in practice y is bounded only from below.
    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
    labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 1000f, Lab3D.labScene.desktopMax.z - 0.04f);
   
    labObj.isRigidbody = false;
    labObj.isKinematic = false;
    labObj.isUseGravity = false;
    labObj.isCastShadows = true;
 
    labObj.limitMinEulerAngles = new Vector3(0, -90, 0);
    labObj.limitEZType = ConstLimit.LIMIT_NONE;
    // The placed transform is captured here and reapplied in Start.
    labObj.position0 = gameObject.transform.position;
    labObj.eulerAngles0 = gameObject.transform.eulerAngles;
    labObj.scale0 = gameObject.transform.localScale;
   
    Lab3D.labObjs.Add(labObj);
}
    void Start()
    {
        strHint1 = Lab3D.languagesDic["xing_ka_03_01"];
        strHint2 = Lab3D.languagesDic["gan_na_026_01"];
        strHint3 = Lab3D.languagesDic["gan_na_027_01"];
        gameObject.transform.position = labObj.position0;
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.transform.Rotate(labObj.eulerAngles0);
        gameObject.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            gameObject.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            gameObject.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update once here applies the limits and links before the first rendered frame.
        Update();
    }
    void Update()
    {
        if (isQieGe)
        {
            timer += Time.deltaTime;
            if (timer > daleyTime)
            {
                changeTime += Time.deltaTime;
                qieMian.color = Color.Lerp(primitiveColor, new Color(210f/255f, 182f/255f, 145f/255f, 1f), changeTime / changeColorTime);
                qieMian.SetFloat("_Metallic", Mathf.Lerp(0.9f, 0, changeTime / changeColorTime));
                qieMian.SetFloat("_Glossiness", Mathf.Lerp(0.9f, 0, changeTime / changeColorTime));
            }
        }
        // Keeps the cut face 0.05 above NaShape while keeping its own z.
        if (showQieMian.activeSelf)
        {
            showQieMian.transform.position = new Vector3(NaShape.transform.position.x, NaShape.transform.position.y + 0.05f, showQieMian.transform.position.z);
        }
        // Once isCaShi is set, the object detaches from a parent whose name starts with
        // "chm_gao_011_Base".
        if (isCaShi && transform.parent != null && transform.parent.name.StartsWith("chm_gao_011_Base"))
        {
            base.transform.parent = null;
        }
        // On a mouse press while on layer LL_BanFoundWhite, the rigidbody is frozen and a warning
        // appears unless the parent's name starts with "chm_9_chenglou". The layer is then set
        // back to Default, so this branch runs once per press.
        if (gameObject.layer == LayerMask.NameToLayer("LL_BanFoundWhite") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            if (base.gameObject.transform.parent == null || !base.gameObject.transform.parent.name.StartsWith("chm_9_chenglou"))
            {
                WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 3f);
            }
            base.gameObject.layer = LayerMask.NameToLayer("Default");
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }
        // Link properties are refreshed both before and after FixPosition, so linked objects see
        // the corrected position.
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
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Copies the current position into each link-to property so that objects linked to
            // this one can follow it.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        if (this.gameObject.layer == LayerMask.NameToLayer("LL_BanFoundWhite") && Lab3D.mouseState == MouseState.MouseDown) return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For links that are not "lab3d", the body becomes kinematic and is placed at the
            // linked property plus its offset.
            if (linkedTo.linkType != "lab3d")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // For "lab3d" links, only z is aligned to the linked object, and only when on that
            // layer or when there is a single link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("LL_BanFoundWhite") || labObj.linkedTos.Count == 1)
            {
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        // The checks run in order: other names are ignored, an already cut object is ignored, a
        // warning shows if isCaShi is not set, and another shows if the parent is wrong.
        if (!other.name.StartsWith("chm_115")) return;
        if (isQieGe) return;
        if (!isCaShi)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint2, 1, 3f);
            return;
        }
        if (transform.parent == null || !base.transform.parent.name.StartsWith("chm_9_chenglou_Gui_BolingShanShang"))
        {
            WaringMessage._instance.ShowWarningMesssage(strHint3, 1, 3f);
            return;
        }
        if (other.gameObject == ShowLine.UseObj)
        {
            ShowLine.IsResUse = true;
        }
        // Moves the cutting object far above the scene.
        other.transform.position = new Vector3(0, 2001, 0);
        anima.Play();
        StartCoroutine(QieGeNa());
    }

    private IEnumerator QieGeNa()
    {
        // Waits for the cut animation to finish before entering the cut state.
        yield return new WaitForSeconds(cutNa.length);
        isQieGe = true;
        showQieMian.SetActive(true);
    }
}
