/*
 * Registers this GameObject as a lab object in the shared Lab3D lists. It gets fixed rotation, a
 * fixed height and X/Z travel clamped inside the desktop bounds, plus three link-by points fed
 * from the three anchor objects and one saved local position for the gmeDiGuanJia child. Awake
 * builds all of these settings, and Start restores the child's position and runs one Update pass.
 * Each frame, Update refreshes the link points, resolves links, snaps to linked objects and clamps
 * through Lab3D. LateUpdate then locks Z to a linked "物体支架" object, damps rigidbody motion, moves
 * the child along and writes its local position back to vector3Dates[0].
 */
using UnityEngine;

public class _DiDingGuanZhiJia_S : MonoBehaviour
{
    public GameObject gmeLinkByCenterLeft;
    public GameObject gmeLinkByCenterRight;
    public GameObject gmeLinkByCenterMain;

    public GameObject gmeDiGuanJia;

    /// <summary>
    /// Created in Awake and added to Lab3D.labObjs; every other method reads and writes through it,
    /// so none of them may run before Awake.
    /// </summary>
    LabObject labObj;

    private void Awake()
    {
        labObj = new LabObject();
        Lab3D.labObjs.Add(labObj);

        labObj.gmeObj = this.gameObject;
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.isCastShadows = true;

        labObj.name = this.gameObject.name;
        // The scene name is copied into labObj.name before the GameObject is renamed with the
        // shared counter, which is post-incremented so the next object gets the following number.
        this.gameObject.name = "物体" + Lab3D.ObjNameNO++;
        labObj.type = "车辆";
        labObj.prefabName = "";

        labObj.settingDialogName = "";

        labObj.parentName = "";

        labObj.labMenu = new LabMenu();
        labObj.labMenu.iCount = 1;
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[0] = "地棺架";
        labObj.labMenu.menuPosition = new Vector3(0, 0, 0);

        labObj.isMenuEnable = true;

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // X is inset 0.15 from each desktop edge and Z by 0.055, while min and max Y are both
        // desktopMin.y, so the height never changes; a desktop spanning X from -1 to 1 allows X
        // from -0.85 to 0.85.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMax.z - 0.055f);

        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_FIXED;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        //Lab3D.TranslateControl
        Lab3D.TranslateControl tranC = new Lab3D.TranslateControl();
        tranC.gameObject = this.gameObject;
        tranC.type = 1;
        tranC.position = Vector3.zero;
        tranC.rotate = new Vector3(0, 0, 0);
        tranC.isCheckMinMax = false;
        Lab3D.tranCtrls.Add(tranC);

        //Lab3D.LinkByProperty
        Lab3D.LinkByProperty linkByProperty;
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "车辆链接物体";
        linkByProperty.linkNameSW = "车辆链接物体中心左方";
        // The left point accepts up to five links within ±0.15 in X, -0.02 to 0.03 in Y and ±0.05
        // in Z, while the other two take one link each within a ±0.03 square with no Y tolerance.
        linkByProperty.maxLinkCount = 5;
        linkByProperty.rangeMin.x = -0.15f;
        linkByProperty.rangeMin.y = -0.02f;
        linkByProperty.rangeMin.z = -0.05f;
        linkByProperty.rangeMax.x = 0.15f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMax.z = 0.05f;
        labObj.linkByPropertys.Add(linkByProperty);

        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "车辆链接物体";
        linkByProperty.linkNameSW = "车辆链接物体中心右方";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMin.y = 0f;
        linkByProperty.rangeMin.z = -0.03f;
        linkByProperty.rangeMax.x = 0.03f;
        linkByProperty.rangeMax.y = 0f;
        linkByProperty.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(linkByProperty);

        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "车辆链接物体";
        linkByProperty.linkNameSW = "车辆链接物体中心";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMin.y = 0f;
        linkByProperty.rangeMin.z = -0.03f;
        linkByProperty.rangeMax.x = 0.03f;
        linkByProperty.rangeMax.y = 0f;
        linkByProperty.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(linkByProperty);

        Lab3D.AddTCBoxA(labObj, "车辆");

        // Captures the child's local position at index 0 before anything moves it; Start writes it
        // back and LateUpdate overwrites it every frame.
        labObj.vector3Dates.Add(gmeDiGuanJia.transform.localPosition);//vector3Dates[0]

        labObj.intDates.Add(1);
        labObj.intDates.Add(0);
        labObj.intDates.Add(1);
    }

    private void Start()
    {
        gmeDiGuanJia.transform.localPosition = labObj.vector3Dates[0];
        // Calling Update here places the link points and applies links and clamps before the first
        // rendered frame instead of waiting for the engine's first Update.
        Update();
    }

    private void LateUpdate()
    {
        Lab3D.LinkedTo linkFrom;
        // With a "物体支架" link, Z becomes fixed, the minimum Z is taken from the partner, and the
        // object is moved onto the partner's Z; without one, Z reverts to an interval and the
        // desktop inset is restored.
        linkFrom = Lab3D.FindLinkedToByType(labObj, "物体支架");
        if (linkFrom != null)
        {
            labObj.limitPZType = ConstLimit.LIMIT_FIXED;

            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(linkFrom.guid).gmeObj.transform.position.z);

            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(linkFrom.guid).gmeObj.transform.position.z);
        }
        else
        {
            labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
        }

        // While grabbed with the mouse held, gravity is off and velocity is zeroed so the held
        // object does not drift; otherwise gravity follows labObj.isUseGravity and only vertical
        // velocity survives.
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            if (this.gameObject.layer == LayerMask.NameToLayer("GrabbingObj") && Lab3D.mouseState == MouseState.MouseDown)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // The child tracks the parent's X and Z, offset 0.0326807 in Z, but keeps its own world Y;
        // a parent at z 0.2 puts the child at z 0.2326807.
        gmeDiGuanJia.transform.position = new Vector3(this.gameObject.transform.position.x, gmeDiGuanJia.transform.position.y, this.gameObject.transform.position.z + 0.0326807f);

        // Keeps vector3Dates[0] equal to the child's position as of this frame.
        labObj.vector3Dates[0] = gmeDiGuanJia.transform.localPosition;//vector3Dates[0]
    }

    void Update()
    {
        // Points are refreshed before Lab3D.UpdateLinkTos so link matching sees current positions,
        // and again after FixPosition so they reflect the snapped and clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //更新节点（LinkByProperty）属性
    public void UpdateLinkByPropertys()
    {
        // The list was filled in the order center-left, center-right, center in Awake, so index 0
        // is the left point with range ±0.15 and up to 5 links, and each index is fed from the
        // matching anchor.
        labObj.linkByPropertys[2].position = gmeLinkByCenterMain.transform.position;

        labObj.linkByPropertys[0].position = gmeLinkByCenterLeft.transform.position;

        labObj.linkByPropertys[1].position = gmeLinkByCenterRight.transform.position;
    }

    //更新连接点（LinkToProperty）属性
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Each link-to point sits at the object's own pivot.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // While the grabbed object is held down, no snapping happens, so the drag is not
        // overridden.
        if (this.gameObject.layer == LayerMask.NameToLayer("GrabbingObj"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link not of type "物体支架" makes the body kinematic and places it at the partner's
            // link point plus the stored offset; with several such links, the last one in the list
            // wins.
            if (linkedTo.linkType != "物体支架")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            //单一连接物体
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("GrabbingObj") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            GameObject linkToObj;
            linkToObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkToObj.transform.position.z);
        }
    }
}
