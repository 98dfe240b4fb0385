/*
 * Builds a LabObject for this strip in Awake, records its starting transform, rigidbody settings
 * and movement limits, and adds it to Lab3D.labObjs. Start puts the object back to those recorded
 * values, clamps it with Lab3D.FixPosition and FixVelocity, and calls Update once directly. Each
 * Update lowers the strip inside a container it is parented to and starts a colour tween when the
 * returned depth is negative in a container holding Chm_lixinshui. It also freezes or restores the
 * rigidbody around a mouse press, sets shadow casting, applies links and clamps again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class ZhiTiao : MonoBehaviour
{
    /// <summary>
    /// Duration handed to iTween.ColorTo each time the colour condition in Update holds.
    /// </summary>
    public float changeColorTime;

    private LabObject labObj;
    private Material material;
    private void Awake()
    {
        material = transform.GetComponent<MeshRenderer>().material;

        // Post-increment gives each strip its own suffix; with ObjNameNO at 5 the name becomes
        // zhitiao5 and the counter moves to 6.
        gameObject.name = "zhitiao" + Lab3D.ObjNameNO++;

        labObj = new LabObject();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;

        labObj.parentName = "";
        labObj.type = "ZhiTiao";

        //位置
        labObj.position0 = transform.position;

        //欧拉角
        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isSeparateXZ = false;

        //在刚刚生成的时候
        //需要看它是否有刚体，如果有，则需要设置isKinematic为FALSE,在实验中恢复为有刚体
        Rigidbody rigBody = labObj.gmeObj.GetComponent<Rigidbody>();

        if (rigBody != null) labObj.isRigidbody = true;
        else
        {
            labObj.isRigidbody = false;
        }

        labObj.isUseGravity = false;
        if (labObj.isRigidbody)
            labObj.isUseGravity = rigBody.useGravity;

        labObj.isKinematic = false;
        if (labObj.isRigidbody)
            labObj.isKinematic = rigBody.isKinematic;

        // Fallback mass used only when there is no rigidbody; otherwise the rigidbody's own mass
        // replaces it.
        labObj.mass = 0.03f;
        if (labObj.isRigidbody)
            labObj.mass = rigBody.mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        //不限制：0，两参考值之间：1，其他属性：2
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        // Y rotation and the X and Z velocity are fixed, while Y velocity may range from -10 to 0,
        // so the strip can only fall straight down.
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        Lab3D.AddTCBoxA(labObj, "ZhiTiao");

        labObj.settingDialogName = "";

        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotating from identity by the stored angles sets the orientation exactly, so a rotation
        // left by the scene does not add to it.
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

        // A direct call applies sinking, rigidbody, shadow and link state once before the first
        // frame is drawn.
        Update();
    }

    private void Update()
    {
        float depth;
        LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, transform.position, out depth);
        if (rongQi != null)
        {
            if (transform.parent == rongQi.gmeObj.transform)
            {
                // Sinks at 0.1 units per second in parent space and then holds at 0.002. From
                // local y 0.012 at a 0.0167 s frame it drops about 0.00167 per frame and reaches
                // the floor in roughly six frames.
                if (transform.localPosition.y > 0.002f)
                    transform.localPosition += Vector3.down * Time.deltaTime * 0.1f;
                else
                    transform.localPosition = new Vector3(transform.localPosition.x, 0.002f, transform.localPosition.z);
            }

            if (depth < 0 && rongQi.chemContainer.GetYPIndex("Chm_lixinshui") != -1)
            {
                // The target colour is (1, 200/255, 160/255), and the tween is started on every
                // frame for which the condition stays true.
                iTween.ColorTo(gameObject, new Color(1, 200 / 255.0f, 160 / 255.0f), changeColorTime);
            }
        }

        // While the strip is on the Default layer and the mouse is down, the body is put to sleep
        // with zero velocity. Otherwise the flags stored in Awake are restored.
        if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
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
                // X and Z velocity are zeroed and only the vertical speed is kept, which matches
                // the fixed X and Z velocity limits.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        if (Lab3D.isAlwaysShowShadow)
        {
            gameObject.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            if (gameObject.layer == LayerMask.NameToLayer("Default"))
                gameObject.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
            else
                gameObject.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        // Links are applied and the transform follows its source before FixPosition and
        // FixVelocity run, so a position taken from a link is still clamped to the desktop bounds.
        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();
    }

    //仅用于描述  如何修改自己属性
    public void UpdateLinkByPropertys()
    {
    }

    //仅用于描述  自己如何去修改别人的属性
    public void UpdateLinkToPropertys()
    {

    }

    /// <summary>
    /// 让当前物体形成的物体，跟随产生者移动
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // Does nothing while the strip is being pressed on the Default layer, so a press is not
        // overridden by a link.
        if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown) return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "PropertyA")
            {
                // A link that is not PropertyA makes the body kinematic and pins the strip at the
                // source position plus the stored offset, so physics cannot pull it away.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // PropertyA links apply only on the Default layer or when this is the single link.
            // Only Z is copied, so a source at z = 0.05 moves the strip to z = 0.05 and keeps its
            // x and y.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;
                else
                {
                    GameObject gmeY = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeY.transform.position.z);
                }
            }
        }
    }
}
