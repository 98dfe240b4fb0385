/*
 * Registers this scene object with the shared Lab3D registry and keeps its physics, position
 * limits and link points in step with mouse dragging. Awake builds a LabObject holding the
 * starting pose, rigidbody settings, movement limits, two link-by points and one link-to point,
 * then adds it to Lab3D.labObjs. Start restores that pose and runs one Update pass directly. Each
 * frame, Update switches physics between a drag mode and a rest mode, refreshes link positions,
 * snaps the object to what it is linked to and applies the limits. LateUpdate then sets the Z
 * limit while dragging, depending on whether a 嵌插 link exists.
 */
using UnityEngine;

public class JinShuChaCao_120_S : MonoBehaviour
{

    /// <summary>
    /// The object this script sits on; Awake renames it, and the LabObject reuses that name.
    /// </summary>
    private GameObject gmeObjMain;
    /// <summary>
    /// Marker objects whose world positions feed the first and second link-by points on every
    /// refresh; both must be assigned, since UpdateLinkByPropertys reads them without checks.
    /// </summary>
    public GameObject gmeLinkByCenter1;
    public GameObject gmeLinkByCenter2;

    private LabObject labObj;



    void Awake()
    {
        gmeObjMain = gameObject;
        // The postfix increment gives each instance a distinct name: with ObjNameNO at 3, this
        // object becomes ObjMain3 and the counter moves to 4.
        gmeObjMain.name = "ObjMain" + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.name = gmeObjMain.name;
        labObj.gmeObj = gmeObjMain;
        labObj.parentName = "";
        labObj.type = "";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        // Captures the rigidbody settings so that Start and the rest branch of Update can restore
        // them after drag mode has overridden gravity and kinematic mode.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.isRigidbody = true;

            labObj.isKinematic = rigidbody.isKinematic;
            labObj.mass = rigidbody.mass;
            labObj.isUseGravity = rigidbody.useGravity;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }


        labObj.isCastShadows = true;

        labObj.limitMinVelocity = new Vector3(0, -10, 0);  //速度最小值
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);    //速度最大值

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);     //欧拉角度最小值
        // Position bounds are the desktop shrunk by 0.05 on X and 0.04 on Z at each side, with Y
        // left at the desktop range; for a desktop X span of 0 to 1, X may range from 0.05 to
        // 0.95.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);

        // Y velocity uses the interval mode with the -10 to 0 bounds above, while X and Z use the
        // fixed mode.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;     //限制模式X：相对速度，如果速度等于0，则X方向速度限制为0
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;     //限制模式Y：重力速度，X Z为0，Y为设置的最小值
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;     //限制模式Z：相对速度，如果速度等于0，则Z方向速度限制为0

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;     //限制模式X：X方向位置限制 不自身移动
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;     //限制模式Y：Y方向位置限制 不自身移动
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;     //限制模式Z：Z方向位置限制 不自身移动

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;     //限制模式X：X方向欧拉角度限制不变 下面同
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;


        Lab3D.LinkByProperty linkProperty = new Lab3D.LinkByProperty();
        linkProperty.linkType = "";
        linkProperty.maxLinkCount = 1;
        linkProperty.linkNameSW = "盖住前半部分";
        linkProperty.rangeMin = new Vector3(-0.02f, -0.1f, -0.01f); //范围最小位置
        linkProperty.rangeMax = new Vector3(0.02f, 0f, 0.01f);     //范围最大位置

        // The two link-by entries are added in this order because UpdateLinkByPropertys addresses
        // them as index 0 and index 1.
        labObj.linkByPropertys.Add(linkProperty);

        linkProperty = new Lab3D.LinkByProperty();
        linkProperty.linkType = "";
        linkProperty.maxLinkCount = 1;
        linkProperty.linkNameSW = "盖住后半部分";
        linkProperty.rangeMin = new Vector3(-0.02f, -0.1f, -0.01f); //范围最小位置
        linkProperty.rangeMax = new Vector3(0.02f, 0f, 0.01f);     //范围最大位置

        labObj.linkByPropertys.Add(linkProperty);

        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "插入";
        linkToProperty.linkNameSW = "";     //联动对方的名字
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0, 0.0724f, 0f); //范围最小位置
        // Only the y components of the underscore-prefixed range are set here, to -0.04 and 0.07;
        // their x and z are not touched.
        linkToProperty._rangeMin.y = -0.04f;
        linkToProperty._rangeMax.y = 0.07f;

        linkToProperty.position = gameObject.transform.position;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "金属叉钗");
        Lab3D.labObjs.Add(labObj);

    }

    // Start is called before the first frame update
    void Start()
    {
        // Resets the transform to the pose captured in Awake; rotation is cleared to identity
        // before the stored Euler angles are applied, so any earlier rotation does not add to
        // them.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity; //0,0,0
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

        // Runs one full Update pass immediately, so the physics mode, link snapping and limits are
        // applied once at startup in addition to the regular per-frame calls.
        Update();
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        //鼠标左键按下
        if (gameObject.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // While dragged, an existing 嵌插 link locks Z: both the minimum Z limit and the current
            // Z are set to the partner object's Z.
            Lab3D.LinkedTo linkedToFirst = Lab3D.FindLinkedToByType(labObj, "嵌插");
            if (linkedToFirst != null)
            {
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;

                // The drag-time X margin is 0.15 rather than the 0.05 from Awake, so after the
                // first drag the minimum X stays 0.15 in from the desktop edge.
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(linkedToFirst.guid).gmeObj.transform.position.z);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(linkedToFirst.guid).gmeObj.transform.position.z);
            }
            else
            {
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

                // Without the link, Z returns to interval mode with the same 0.04 margin Awake
                // used.
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
            }

            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;

                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            // When not dragged, horizontal velocity is zeroed but vertical velocity is kept, so
            // the object can still fall under gravity without drifting sideways.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
    }
    private void Update()
    {
        //鼠标左键按下
        if (gmeObjMain.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Drag mode turns gravity off, makes the body non-kinematic, puts it to sleep and
            // zeroes its velocity.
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
                // Rest mode restores the flags captured in Awake and wakes the body, undoing the
                // Sleep from drag mode.
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();

                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Link positions are refreshed before UpdateLinkTos reads them, and again at the end,
        // because snapping and FixPosition can move the object and the stored positions must match
        // where it ends up.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// Copies the two marker positions into the link-by entries; the indexes rely on the order set
    /// in Awake.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = gmeLinkByCenter1.transform.position;
        labObj.linkByPropertys[1].position = gmeLinkByCenter2.transform.position;
    }
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty p in labObj.linkToPropertys)
        {
            p.position = labObj.gmeObj.transform.position;
        }
    }
    /// <summary>
    /// Does nothing while dragged; otherwise positions the object from each recorded link in list
    /// order.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        //鼠标左键按下
        if (gmeObjMain.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For any link type other than 嵌插, the body becomes kinematic and is placed at the
            // partner's link point plus the stored offset; with several such links, the last one
            // in the list decides the position.
            if (linkedTo.linkType != "嵌插")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("UI") || labObj.linkedTos.Count == 1)
            {
                // A 嵌插 link only aligns Z with the partner, and only when the object is on the UI
                // layer or has exactly this one link; a partner whose guid is not found is
                // skipped.
                LabObject labObjFrom = Lab3D.FindLabObjectByGuid(linkedTo.guid);
                if (labObjFrom != null)
                {
                    GameObject gmeFrom = labObjFrom.gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeFrom.transform.position.z);
                }
            }
        }

    }
}
