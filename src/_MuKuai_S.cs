/*
 * Registers a block with Lab3D as a LabObject and keeps its physics and link data in step each
 * frame. Awake fills in the block's start transform, Rigidbody flags, desktop position limits,
 * fixed rotation, one attach point for other blocks and one rule for attaching onto a "_Plate",
 * then adds it to Lab3D.labObjs. Start applies that record to the transform and Rigidbody. Update
 * switches gravity while the block is dragged, refreshes link positions, follows linked objects
 * and reapplies the Lab3D position and velocity fixes. The fields set in Awake are read by every
 * later method, so Awake must run first.
 */
using UnityEngine;

public class _MuKuai_S : MonoBehaviour
{

    #region 全局变量
    /// <summary>
    /// 主GameObject
    /// </summary>
    GameObject gmeObjMain;
    /// <summary>
    /// 中心连接点，作为此模块连接其它模块的枢纽。
    /// </summary>
    GameObject linkByCenter;
    /// <summary>
    /// 积木对象
    /// </summary>
    LabObject labObj;
    #endregion

    /// <summary>
    /// Naming reads Lab3D.ObjNameNO and then increments it, so with a counter of 3 the block
    /// becomes "_MuKuai_S3" and the next block gets 4.
    /// </summary>
    void Awake()
    {
        #region 控制模块

        gmeObjMain = this.gameObject;

        //给积木一个唯一的名字。
        gmeObjMain.name = "_MuKuai_S" + Lab3D.ObjNameNO++;

        /*******           动态产生连接点          *********/
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_LinkByCenter");

        //将此script放入一个labObj中。
        labObj = new LabObject();

        labObj.gmeObj = gmeObjMain;

        //设置控制模块对象的名字。用于存储。
        labObj.name = gmeObjMain.name;

        // An empty parentName marks the block as having no parent object.
        labObj.parentName = "";

        labObj.prefabName = "_MuKuai_S";

        labObj.type = "_MuKuai_S";

        //初始位置、角度和缩放
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        //设置控制模块自身是否受光影响。
        labObj.isCastShadows = true;

        // Reading mass needs a Rigidbody on this GameObject; without one the mass line throws.
        labObj.isRigidbody = true;

        //如果是刚体，是否使用重量
        labObj.isUseGravity = true;

        //如果是刚体，是否禁用。
        labObj.isKinematic = false;

        //如果是刚体，设置质量值。
        labObj.mass = gmeObjMain.GetComponent<Rigidbody>().mass;

        //限制位置相关
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The allowed box is inset by 0.05 on x and z but not on y. For example, a desktopMin.x of
        // -1 gives -0.95 and a desktopMax.x of 1 gives 0.95.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.05f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.05f);

        //限制角度相关
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // All three angle axes are fixed, and only the minimum is set, at zero rotation.
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //创建连接属性
        Lab3D.LinkByProperty linkByProperty01 = new Lab3D.LinkByProperty();
        linkByProperty01.linkType = "_MuKuai_S";
        linkByProperty01.linkNameSW = "_LinkByCenter";
        // At most one block may attach here, within -0.05 to 0.05 on x and z and -0.02 to 0.03 on
        // y of this point.
        linkByProperty01.maxLinkCount = 1;
        linkByProperty01.rangeMin.x = -0.05f;
        linkByProperty01.rangeMax.x = 0.05f;
        linkByProperty01.rangeMin.y = -0.02f;
        linkByProperty01.rangeMax.y = 0.03f;
        linkByProperty01.rangeMin.z = -0.05f;
        linkByProperty01.rangeMax.z = 0.05f;

        labObj.linkByPropertys.Add(linkByProperty01);

        //创建连接属性
        Lab3D.LinkToProperty linkToProperty01 = new Lab3D.LinkToProperty();
        // Onto a "_Plate" the block may slide on x within ±0.02, while y and z stay at the fixed
        // point 0.
        linkToProperty01.linkType = "_Plate";
        linkToProperty01.linkNameSW = "_MuKuai_S";
        linkToProperty01.position = new Vector3(0, 0, 0);
        linkToProperty01.xRevType = Lab3D.RevType.HuaDong;
        linkToProperty01.rangeMin.x = -0.02f;
        linkToProperty01.rangeMax.x = 0.02f;
        linkToProperty01.yRevType = Lab3D.RevType.DingDian;
        linkToProperty01.rangeMin.y = 0;
        linkToProperty01.zRevType = Lab3D.RevType.DingDian;
        linkToProperty01.rangeMin.z = 0.0f;

        labObj.linkToPropertys.Add(linkToProperty01);

        Lab3D.AddTCBoxA(labObj, "_MuKuai_S");

        #endregion
        // The record is added only after it is fully configured, and link positions are filled at
        // once so other blocks never read empty ones.
        Lab3D.labObjs.Add(labObj);
        //更新所有该积木对象上已创建的连接点的信息。
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // Use this for initialization
    void Start()
    {
        //初始化-位置
        labObj.gmeObj.transform.position = labObj.position0;

        //重置角度
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        //初始化-相对角度
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        //初始化-缩放
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Gravity and kinematic flags are copied only when the record marks a rigidbody.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        //位置重复限制
        Lab3D.FixPosition(labObj);

        //禁用重新计算加速度
        Lab3D.FixVelocity(labObj);

        //更新所有该积木对象上已创建的连接点的信息。
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();
    }

    // Update is called once per frame
    void Update()
    {
        // A drag on the "DongTaiCeShi" layer freezes the body. Otherwise gravity returns and
        // horizontal velocity is cleared, so only falling motion remains.
        if (gmeObjMain.layer == LayerMask.NameToLayer("DongTaiCeShi") && Lab3D.mouseState == MouseState.MouseDown)
        {
            //当积木使用动态测试的Layer并被拖动时，将积木设置成不受重力影响。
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
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        //设置连接中心位置
        linkByCenter.transform.position = gmeObjMain.transform.position + new Vector3(0, 0.08f, 0);

        //更新所有该积木对象上已创建的连接点的信息。
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        //更新链接对象的位置
        Lab3D.UpdateLinkTos(labObj);

        //更新链接对象
        UpdateTransFormForLink();

        //位置重复限制
        Lab3D.FixPosition(labObj);

        //禁用重新计算加速度
        Lab3D.FixVelocity(labObj);

        //更新所有该积木对象上已创建的连接点的信息。
        UpdateLinkByPropertys();
        // FixPosition may have moved the block, so the links are refreshed again to match its
        // final position this frame.
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// The first link-by entry is the center point, which Update places 0.08 above the block, so
    /// attaching blocks use that raised point.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    /// <summary>
    /// Every link-to entry takes the block's own position.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        //更新LinkToPropertys的位置值。
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("DongTaiCeShi") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // While the block is being dragged it does not follow its links.
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For any link other than "_DianJi", the block becomes kinematic and snaps to the
            // linker's point plus the stored offset. With several such links, the last one in the
            // list wins.
            if (linkedTo.linkType != "_DianJi")
            {
                //把此积木标志为非刚体，从而不受物理影响。
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                //更新此积木的位置
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("DongTaiCeShi") || labObj.linkedTos.Count == 1)
            {
                // A "_DianJi" link is followed only on the test layer or when it is the sole link.
                // Only z is copied from it, so the block keeps its own x and y.
                LabObject item = Lab3D.FindLabObjectByGuid(linkedTo.guid);
                // An unknown guid leaves the position unchanged.
                if (item != null)
                {
                    Transform staticTransform = item.gmeObj.transform;

                    //把z的值设置为链接模块z值。
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, staticTransform.position.z);
                }
            }
        }
    }


}
