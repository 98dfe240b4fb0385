/*
 * Simulates a thermometer whose reading runs up to 200 degrees in the lab scene. Awake registers a
 * LabObject in the shared Lab3D list with rigidbody settings, a one-button menu, a sliding link
 * point and position limits. Start restores the recorded transform and runs one Update. Each
 * frame, Update eases fWenDu toward the temperature of the container the object is in, or toward
 * ambient when it is in none. It then scales the column, moves the hologram camera to the column
 * top, and handles dragging physics, link following and clamping.
 */
using UnityEngine;

// 温度计200脚本。
public class _WenDuJi200_S : MonoBehaviour
{
    public GameObject gmeLinkToCenter; // 仪器中心位置
    public GameObject gmeKeDu; // 立体刻度部分


    public GameObject gmeCamera; // 摄像头
    /// <summary>
    /// Child named WenDuView; Awake hides it, Update shows it while inside a container whose
    /// isMiFeng is false, and hides it again outside every container.
    /// </summary>
    GameObject gmeShow; // 全息显示。

    #region Refence Address 引用其他物体实现
    /// <summary>
    /// Per-instance copy of the camera's target texture, so each thermometer renders into its own
    /// texture instead of the one assigned to the camera.
    /// </summary>
    RenderTexture renderTexture;
    #endregion

    GameObject gmeTextNoraml = null;
    GameObject gmePointText; // 文字提示的位置。
    private LabObject labObj;

    /// <summary>
    /// Half of 0.15, i.e. 0.075; Awake shrinks the desktop's X and Z bounds by this amount.
    /// </summary>
    private float halfR; // 半径。

    [HideInInspector]
    public float fWenDu = 0f; // 温度值。

    // 该函数用于获取全息显示，材质渲染，UI设置等。
    private void Awake()
    {
        labObj = new LabObject();
        labObj.gmeObj = gameObject;

        labObj.type = "JiXieWuTi"; // 机械物体类型。
        labObj.isMenuEnable = true; // 是否允许菜单修改和设置。
        labObj.isCastShadows = true; // 投射阴影

        labObj.labMenu = new LabMenu();
        labObj.labMenu.iCount = 1; // 菜单按钮数量为1.
        labObj.labMenu.iMenuState = new int[1]; // 菜单状态。
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.strMenu[0] = "设置";// 按钮一的名称。
        labObj.labMenu.iMenuState[0] = 2; // 菜单状态，启用说明框修改。
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);

        // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++

        gmeTextNoraml = null;

        gmeLinkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToCenter");//

        // Uses the counter before incrementing it, so with ObjNameNO at 5 the name becomes
        // GongJuShiXian5, showName uses ObjNameNO - 1 (also 5), and the counter is left at 6.
        gameObject.name = "GongJuShiXian" + Lab3D.ObjNameNO++;  // 物体名称。
        labObj.name = gameObject.name; //在设置窗口中，显示的名称。
        labObj.showName = "温度参数" + (Lab3D.ObjNameNO - 1); // 在设置窗口中，显示的名称。
        labObj.parentName = ""; // 父节点的名称。
        labObj.prefabName = "PreJHTiWenJi200_S";//预制件名称。
        labObj.settingDialogName = "";

        Lab3D.labObjs.Add(labObj);

        // Velocity limits below allow only downward Y speed, from -10 to 0.
        var rigid = labObj.gmeObj.GetComponent<Rigidbody>();
        labObj.limitMaxVelocity = new Vector3(0, 0f, 0f);
        labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);

        // These recorded flags are what Start and the non-drag branch of Update reapply; without a
        // rigidbody the defaults are stored and mass 0.03 is only recorded.
        if (rigid != null)
        {
            labObj.isRigidbody = true;
            labObj.isKinematic = rigid.isKinematic;
            labObj.isUseGravity = rigid.useGravity;
            labObj.mass = rigid.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 0.03f;
        }

        labObj.isSeparateXZ = false; // XYZ三轴关联。

        // Initial transform that Start writes back before the first frame.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale; // 规模。

        #region Refence Address 引用其他物体实现
        gmeShow = Lab3D.GetChildGameObjectStartsWith(gameObject, "WenDuView");
        if (gmeShow != null)
        {
            gmeShow.SetActive(false);

            if (gmeCamera != null)
            {
                renderTexture = GameObject.Instantiate(gmeCamera.GetComponent<Camera>().targetTexture);
                // WenDuView must contain a child whose name starts with RawImage and that has a
                // RawImage component; it shows the camera's output.
                Lab3D.GetChildGameObjectStartsWith(gmeShow, "RawImage").GetComponent<UnityEngine.UI.RawImage>().texture = renderTexture;

                gmeCamera.GetComponent<Camera>().targetTexture = renderTexture;
            }
        }

        
        // 放联结点。
        Lab3D.LinkToProperty linkToPro = new Lab3D.LinkToProperty();
        // gmeLinkToCenter must have been found above; its world position becomes the link point,
        // which UpdateLinkToPropertys keeps in sync.
        linkToPro.position = gmeLinkToCenter.transform.position;
        linkToPro.linkNameSW = "温度显示控制";
        linkToPro.linkType = "inner"; // 内部链接。
        linkToPro.rangeMin.z = 0f;
        // The link point slides along Y within ±0.13 (HuaDong) and is fixed in X and Z (DingDian).
        linkToPro._rangeMin.y = -0.13f;
        linkToPro._rangeMax.y = 0.13f;
        linkToPro.rangeMax.y = 0.13f;
        linkToPro.rangeMin.y = -0.13f;
        linkToPro.rangeMin.x = 0f;
        linkToPro.xRevType = Lab3D.RevType.DingDian;
        linkToPro.yRevType = Lab3D.RevType.HuaDong;
        linkToPro.zRevType = Lab3D.RevType.DingDian;
        labObj.linkToPropertys.Add(linkToPro);

        Lab3D.AddTCBoxA(labObj, "温度显示控制");

        // 确定控件范围。
        labObj.limitVXType = ConstLimit.LIMIT_FIXED; // X
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED; // Z

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_NONE; // 没有旋转角度改变
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        labObj.limitVelocityType = 1;

        // Example: a desktop spanning X from -1 to 1 gives an allowed X range of -0.925 to 0.925;
        // Y bounds are not shrunk.
        halfR = 0.15f / 2f;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        #endregion
    }

#region Refence Address 引用其他物体实现

    /// <summary>
    /// 更新持有设备关联。
    /// Update linkage to equipment held to connect me.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// 更新我有持有设备关联。
    /// Update linkage to equipment I held to connect others.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Keeps entry 0 of linkToPropertys at the world position of LinkToCenter; Update calls it
        // after every move so linked objects see the current point.
        labObj.linkToPropertys[0].position = gmeLinkToCenter.transform.position;
    }
#endregion

    // Start is called before the first frame update
    void Start()
    {
        // Rotation is reset to identity and then rotated by the recorded Euler angles, rebuilding
        // the recorded orientation instead of adding to the current one.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;// 设定重力作用
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps position and velocity to the limits set in Awake before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Calling Update directly also applies one temperature step using this frame's
        // Time.deltaTime.
        Update();// 用来完成在物体未被选中之前的开始位置设定。
    }

    // ++++++++++++++++++++++++++++++                 +++++++++++++++++++++++++++++++
    #region Refence Address 引用其他物体实现
    // Update is called once per frame
    void Update()
    {
        // The first frame in the Default layer fixes X rotation and zeroes the local rotation;
        // since the type is then no longer LIMIT_NONE, this runs only once.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer("Default"))
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            base.gameObject.transform.localEulerAngles = new Vector3(0, 0f, 0);
        }

        float fOrin = 0f; // 高度差。
        // fOrin receives a height difference relative to the container found at the object's
        // position; null means the object is outside every container.
        LabObjectChem utils = LabRongQi.WorldPositionInWitchRongQi(base.gameObject.transform.position, out fOrin);

        if (utils != null)
        {
            #region Refence Address 引用其他物体实现
            float vY1;
            // Below -0.005, the reading closes half the gap per second, and positive rates under 3
            // are raised to 3. For example, liquid at 50 and a reading of 46 gives 2, raised to 3
            // per second. Negative (cooling) rates are not raised.
            if (fOrin < -0.005f)
            {
                vY1 = (utils.chemContainer.wendu - fWenDu) / 2f;//  速度，每秒钟的温度变化
                if (vY1 < 3f && vY1 > 0f)
                {
                    vY1 = 3f;
                }
                fWenDu += vY1 * Time.deltaTime;
            }
            else if (utils.chemContainer.isMiFeng)
            {
                float height0 = utils.labRongQi.HVStep[utils.labRongQi.HVCount - 1, 0] * 1.2f; // 容器中的高度。

                // 新的目标温度值。
                float ntw = utils.chemContainer.wendu - (fOrin + 0.005f) / (height0 - utils.labRongQi.cutPlanePosition.y) * 10f;

                // ntw lowers wendu by 10 times the fraction (fOrin + 0.005) / (height0 -
                // cutPlanePosition.y); e.g. wendu 80, offset 0.05 and span 0.1 give 75. At 20 or
                // below the rate stays 0, so the reading holds.
                vY1 = 0f;
                if (ntw > 20f)
                {
                    vY1 = (ntw - fWenDu) / 3f;//  速度，每秒钟的温度变化
                }
                if (vY1 < 2f && vY1 > 0f)
                {
                    vY1 = 2f;
                }
                fWenDu += vY1 * Time.deltaTime;
            }
            else
            {
                float height0 = utils.labRongQi.HVStep[utils.labRongQi.HVCount - 1, 0] * 1.2f; // 容器中的高度。

                // The target is interpolated from the container temperature toward ambient in
                // Celsius (environmentT - 273.15) by the same height fraction, and is approached
                // at a fifth of the gap per second. For example, wendu 80, ambient 20 and fraction
                // 0.5 give a target of 50.
                vY1 = (utils.chemContainer.wendu - (fOrin + 0.005f) / (height0 - utils.labRongQi.cutPlanePosition.y) * (utils.chemContainer.wendu - (Lab3D.environmentT - 273.15f)) - fWenDu) / 5f;//  速度，每秒钟的温度变化
                if (vY1 < 2f && vY1 > 0f)
                {
                    vY1 = 2f;
                }
                fWenDu += vY1 * Time.deltaTime;
            }

            // The display is not hidden here when isMiFeng turns true, only after leaving all
            // containers.
            if (gmeShow.activeSelf == false && !utils.chemContainer.isMiFeng)
            {
                gmeShow.SetActive(true);
            }
            #endregion
        }
        else
        {
            #region Refence Address 引用其他物体实现
            // 回到环境温度。
            fWenDu += (Lab3D.environmentT - Lab3D.standardT - fWenDu) / 7f * UnityEngine.Time.deltaTime;

            // Outside containers, the step above closes a seventh of the gap to environmentT -
            // standardT per second.
            if (gmeShow.activeSelf)
            {
                gmeShow.SetActive(false);
            }
            #endregion
        }

        #region CopyReferenceAdd5 引用其他物体实现
        // 刻度显示。
        // 刻度区域的刻度为9.8cm 到 15.80cm,全段32度。刻度直径160.8
        if (fWenDu <= 200f)
        {
            // The column's Y scale runs linearly from 4.25 at 0 degrees to 10.208 at 200; e.g. 100
            // degrees gives 4.25 + 2.979 = 7.229. Readings below 0 shrink it under 4.25.
            gmeKeDu.transform.localScale = new Vector3(1, 4.25f + fWenDu * 5.958f / 200f, 1);
        }
        else
        {
            // Above 200 the scale is held at a fixed maximum.
            gmeKeDu.transform.localScale = new Vector3(1, 10.2028f, 1);
        }
        #endregion

        #region Refence Address 引用其他物体实现
        // 二值显示。
        gmeCamera.transform.localPosition = new Vector3(0f, 0.01116f + 0.20416f * (gmeKeDu.transform.lossyScale.y / 10.208f), -0.0247f);

        // The camera placement above uses lossyScale, so parent scaling counts; at a world Y scale
        // of 10.208 the camera sits at local Y 0.21532. The hologram then takes the camera's world
        // height and the object's Z, keeping its own X.
        if (gmeShow != null)
        {
            gmeShow.transform.position = new Vector3(
                gmeShow.transform.position.x,
                gmeCamera.transform.position.y,
                base.gameObject.transform.position.z);
        }

        if (gmeTextNoraml != null)
        {
            // Projects gmePointText into screen pixels for the label.
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }
        #endregion

        // A mouse-down while in the Default layer is treated as dragging: gravity is switched off,
        // the body is put to sleep and its velocity is zeroed.
        if (base.gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }

            // The label is destroyed unless the control button is held.
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                GameObject.Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // When not dragged, the recorded gravity and kinematic flags return and horizontal
            // velocity is cleared, leaving only the vertical part.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;// 设定重力作用
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // The link point is refreshed again after FixPosition, because clamping can move the
        // object and the point must follow it.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    #endregion

    /// <summary>
    /// 更新联结的内容。
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // Returns early while dragging, so the mouse rather than the links places the object.
        if (base.gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        // Each non-FollowY link overwrites the whole position, so with several links the last one
        // in the list wins.
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "FollowY")
            {
                if (linkedTo.linkToProperty.linkType == "rotate")
                {
                    // For rotate links, the LinkToCenter local offset is subtracted so that,
                    // without rotation or scale, LinkToCenter rather than the origin lands at the
                    // target.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gmeLinkToCenter.transform.localPosition;
                }
                else
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || labObj.linkedTos.Count == 1)
            {
                // FollowY links apply only in the Default layer or when this is the only link.
                // They copy just the Z of the object found by guid and keep X and Y.
                GameObject otherObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, otherObj.transform.position.z);
            }
        }
    }
}
