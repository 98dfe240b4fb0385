/*
 * Turns a scene object into a lab item holding one solid substance. Awake builds its LabObjectChem
 * record and registers it with Lab3D, and Start restores the recorded transform and fills the
 * contents. Each frame, Update finds the container the object sits in, scales the object's height
 * by the remaining amount, rebuilds its mass and stops its physics while it is dragged. It then
 * clamps the object and keeps it aligned with linked objects. Start and Update assume Awake has
 * already created labObj.
 */
using UnityEngine;

public class _ZH_MeiTiao_S052 : MonoBehaviour {

    private Mesh mesh;

    public GameObject gmeMeiTiao;
    public GameObject gmeIn;
    /// <summary>
    /// Scaled in step with this object each frame, so the collider matches the shown height.
    /// </summary>
    public GameObject gmeCollider;

    /// <summary>
    /// Record added to Lab3D.labObjs in Awake; Start and Update read and write it from then on.
    /// </summary>
    private LabObjectChem labObj;

    void Awake()
    {
        // The shared counter is read before it is incremented, so the display name below subtracts
        // one to reuse the same number; a counter of 4 gives suffix 4 and leaves 5.
        this.gameObject.name = "MeiTiao" + Lab3D.ObjNameNO++;
        //=================================================================  初值
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        labObj.showName = "麦条" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "ZH_MeiTiao_S052";
        labObj.isFreeObject = true;//自由物体判断

        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0= this.transform.localScale;// 
        labObj.isCastShadows = true;

        // Physics settings are copied from the Rigidbody when one exists, so Start and Update can
        // restore them after dragging; without one, mass defaults to 1.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rb.useGravity;
            labObj.isKinematic = rb.isKinematic;
            labObj.mass = rb.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Position is kept inside the desktop bounds, with the lowest height raised by 0.005 so
        // the object rests slightly above the surface.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+ 0f, Lab3D.labScene.desktopMin.y+0.005f, Lab3D.labScene.desktopMin.z+ 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x- 0f,Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z- 0f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // Rotation is held fixed at the spawn orientation.
        labObj.limitMinEulerAngles = this.transform.localEulerAngles;
        //  ========================================================  可链监测
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Position";//
        linkToProperty.linkNameSW = "麦条";//
        linkToProperty.position = new Vector3(0,0, 0);  
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0.03f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0.0011f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Position";//
        linkToProperty.linkNameSW = "麦条";//
        linkToProperty.position = new Vector3(0,0, 0);  
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0.003f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);
        //  ========================================================  工具载入
        Lab3D.AddTCBoxA(labObj, "麦条");
        //  ========================================================  界面菜单
        labObj.isMenuEnable = false;
        // All three entries start in state 2, and the menu is already switched off through
        // isMenuEnable.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.isShowing = false;
        labObj.labMenu.strMenu[0] = "旋转物体";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "打开实验仪";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "删除麦条";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.settingDialogName = "";
        labObj.chemContainer.isShowWDAndQY = false;
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start() {

        //  ========================================================  属性恢复
        labObj.gmeObj.transform.position  = labObj.position0;
        // Rotation is rebuilt from identity using the stored Euler angles, so any rotation applied
        // between Awake and Start is discarded.
        labObj.gmeObj.transform.rotation =Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;// 
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        //  ========================================================  实验用物属性
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        //  ========================================================  工作属性
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        labObj.chemContainer.AddYP("氯化钠", 0.05f);
        // Type 1 marks the entry as solid, the same value Update sets for every solid entry.
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("氯化钠")] = 1;
    }

    // Update is called once per frame
    void Update () {

        // The previous parent name is kept so a change of carrier can be detected after the
        // lookup.
        string pName0 = labObj.parentName;
        float upDownPosition = 0f;
        // A positive vertical offset marks the object as out of the parent liquid; zero or
        // negative marks it as in it.
        LabObjectChem parentLabObject = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, this.gameObject.transform.position, out upDownPosition);
        if (parentLabObject != null)
        {
            labObj.parentName = parentLabObject.name;
            labObj.chemContainer.parentLabObj = parentLabObject;
            parentLabObject.chemContainer.sonLabObj = labObj;

            if (upDownPosition > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
            }

        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            parentLabObject = null;
        }
        // Any change of container, including leaving one, flags the reaction state for
        // recalculation.
        if (pName0 != labObj.parentName)
        {
            //  载体改变
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        // Height follows the remaining amount: 0.05 gives y scale 1, 0.025 gives 0.5, and zero
        // flattens both the object and its collider.
        float gao =   labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("氯化钠")];
        gameObject.transform.localScale = new Vector3(1f, gao / 0.05f, 1f);
        gmeCollider.transform.localScale = new Vector3(1f, gao / 0.05f, 1f);

        // Mass is rebuilt from scratch each frame: the Rigidbody mass, plus each solid entry's
        // yp_zhiliang times 0.001 (2 becomes 0.002), plus the mass of each object linked to this
        // one.
        labObj.mass = 0;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();//重量同步
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
        {
            if (this.labObj.chemContainer.yp[i].wutai == "固")
            {
                labObj.chemContainer.iType[i] = 1;
                labObj.mass += labObj.chemContainer.yp_zhiliang[i] * 0.001f;
            }
        }

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {//参照链接处理
            LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // Objects on the Console layer are left out of the total while the mouse is down.
            if (Lab3D.mouseState == MouseState.MouseDown &&
                labObject.gmeObj.layer == LayerMask.NameToLayer("Console"))
            {
                continue;
            }
            labObj.mass += labObject.mass;//   
        }

        // While this object is on the Console layer with the mouse down, gravity is off and its
        // motion is stopped. Otherwise the stored physics settings return and horizontal velocity
        // is cleared, keeping only vertical motion.
        if (this.gameObject.layer == LayerMask.NameToLayer("Console") &&
            Lab3D.mouseState == MouseState.MouseDown)
        {//浮空时控制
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
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();//唤醒
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Link points are refreshed both before and after the range and velocity fixes, so linked
        // objects see the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        //  链接目标物偏移    
        Lab3D.UpdateLinkTos(labObj);//位置相同
        //  链条修正
        UpdateTransFormForLink();//位置相同

        Lab3D.FixPosition(labObj);//范围
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        UpdateTransFormForLink();//位置相同
    }

    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Each link point tracks this object's current world position and discards any offset
            // stored in it.
            linkToProperty.position = this.labObj.gmeObj.transform.position;
        }
    }
    /// <summary>
    /// 更新变换用于链接
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // Snapping is skipped while the object is on the Console layer or the mouse is down, so a
        // dragged object is not pulled back to its link.
        if (this.gameObject.layer == LayerMask.NameToLayer("Console"))
        {
            return;
        }
        if (Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Non-Display links make the body kinematic and place it at the linked point plus the
            // stored offset; Position links also force a local orientation of 90, 0, 90.
            if (linkedTo.linkType != "Display")
            {
                this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                if (linkedTo.linkType == "Position")
                {
                    this.labObj.gmeObj.transform.localEulerAngles = new Vector3(90f, 0, 90f);// 
                }
            }
            else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Console") ||
                     labObj.linkedTos.Count == 1)
            {
                GameObject gmeCheck = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeCheck.transform.position.z);
            }
        }
    }

}
