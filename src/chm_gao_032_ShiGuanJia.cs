/*
 * Registers this object with the lab scene as a LabObject that can take one linked item near its
 * LinkByCenter child, then keeps its pose, limits and link data in step each frame. Awake builds
 * the record and adds it to Lab3D.labObjs. Start restores the recorded pose and runs Update once
 * by hand. While something is linked, Update lifts the minimum height to the linked object's
 * Bottom child and tilts this object when a collider named chm_gao_032_h is close by. Trigger
 * callbacks turn JiaZiLeft and JiaZiRight while gmeShiGuan overlaps and reset them on exit.
 */
using UnityEngine;
public class chm_gao_032_ShiGuanJia : MonoBehaviour
{
   

    /// <summary>
    /// 表面附着的石灌
    /// </summary>
    public GameObject gmeShiGuan;
    /// <summary>
    /// 酒精灯
    /// </summary>
    public GameObject gmeJiuJingDeng;
    /// <summary>
    /// 火焰
    /// </summary>
    public GameObject gmeHuoYan;
    /// <summary>
    /// 自身
    /// </summary>
    GameObject gmeObjMain;
    /// <summary>
    /// 物体数据
    /// </summary>
    LabObject labObj;


    
    /// <summary>
    /// 物体连接点
    /// </summary>
    GameObject LinkByCenter;
   //形状
    GameObject Shape;
   
    GameObject JiaZiRight;   
    GameObject JiaZiLeft;

    RaycastHit Rayhit;


    bool canRotate;
    #region 固定函数

    /// <summary>
    /// 每个场景中的物体数据需要添加一次
    /// </summary>
    void Awake()
    {

        gmeObjMain = this.gameObject;
  
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "chm_gao_032_ShiGuanJia";
        // The object type and the link type below use the same string, so this object is matched
        // with items under that one name.
        labObj.type = "Lab3D.LinkByAreaPlaceItemCount";
        //菜单设置
        labObj.labMenu = new LabMenu();
        // The menu arrays are sized to match iCount, which is one entry.
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.isMenuEnable = true;
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0);

        Shape = Lab3D.GetChildGameObjectByName(this.gameObject, "Shape");

        JiaZiLeft= Lab3D.GetChildGameObjectByName(this.gameObject, "JiaZiLeft");
        JiaZiRight = Lab3D.GetChildGameObjectByName(this.gameObject, "JiaZiRight");
  
        // The child is found by name prefix, and UpdateLinkByPropertys reads its position every
        // frame, so it must exist.
        LinkByCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkByCenter");

        //位置记录
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        //被链接
        Lab3D.LinkByProperty linkByPorpertyRobotAreaPlane = new Lab3D.LinkByProperty();
        //连接项1，被放置面范围约束计算
        linkByPorpertyRobotAreaPlane.linkType = "Lab3D.LinkByAreaPlaceItemCount";
        linkByPorpertyRobotAreaPlane.linkNameSW = "LinkByCenter";
        // Accepted offsets span ±0.03 in x and z and zero in y, so only a flat square around the
        // centre counts.
        linkByPorpertyRobotAreaPlane.rangeMin = new Vector3(-0.03f, 0.00f, -0.03f);
        linkByPorpertyRobotAreaPlane.rangeMax = new Vector3(0.03f, 0.00f, 0.03f);
        // A single link is allowed, which matches Update reading only linkedBys[0].
        linkByPorpertyRobotAreaPlane.maxLinkCount = 1;


        // This is index 0, the entry UpdateLinkByPropertys overwrites.
        labObj.linkByPropertys.Add(linkByPorpertyRobotAreaPlane);

        //连接
        Lab3D.AddTCBoxA(labObj, "Lab3D.LinkByAreaPlaceItemCount");

        // The limit box is inset 0.01 from the desktop edges in x and z and raised 0.008 at the
        // bottom; with desktopMin.y at 0.8, the lowest y is 0.808.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.01f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.01f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.01f);
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // With no rigidbody, the Rigidbody branch in Start is skipped.
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;


        // Once added, the object can be found by FindLabObjectByGuid and by the ray test in
        // Update.
        Lab3D.labObjs.Add(labObj);
    }
    /// <summary>
    /// 载入后设置
    /// </summary>
    void Start()
    {

        // Rotation is reset to identity first, so Rotate applies eulerAngles0 as an absolute pose
        // instead of adding to the current one.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        //位置错误处理
        labObj.gmeObj.transform.position = labObj.position0;
        Lab3D.FixPosition(labObj);
        if (labObj.isRigidbody == true)
        {
            //物体物理及影子设置
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        }
        Lab3D.FixVelocity(labObj);

        //连接设置
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update here applies link positions and limits before the first rendered frame.
        Update();
    }
    /// <summary>
    /// 循环执行
    /// </summary>
    void Update()
    {
        if (labObj.linkedBys.Count > 0)
        {
           GameObject gmeBLinkByS = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid).gmeObj;

            GameObject gmeBottom = Lab3D.GetChildGameObjectByName(gmeBLinkByS, "Bottom");

            // The minimum height uses the local y of the linked object's Bottom child in place of
            // the fixed 0.008.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + gmeBottom.transform.localPosition.y, Lab3D.labScene.desktopMin.z + 0.01f);

            // The ray starts at the linked object and runs 0.12 toward -X.
            if (Physics.Raycast(new Ray(gmeBLinkByS.transform.position, Vector3.left), out Rayhit, 0.12f))
            {
              
                GameObject rootHit = Lab3D.GetRootGameObjectFormChild(Rayhit.collider.gameObject, 1);

                // canRotate goes false if the hit root belongs to any registered object; if
                // labObjs is empty, it keeps last frame's value.
                foreach (LabObject obj in Lab3D.labObjs)
                {
                    if (rootHit == obj.gmeObj)
                    {
                        canRotate = false;
                        break;
                    }
                    else
                    {
                        canRotate = true;
                    }
                }
            }
            else
            {
                canRotate = true;
            }


            if (canRotate)
            {
                // If the sphere returns no colliders, the angle from the previous frame stays.
                Collider[] colliders = Physics.OverlapSphere(transform.position, 0.12f);

                for(int i=0;i<colliders.Length;i++)
                {
                    if(colliders[i].name=="chm_gao_032_h")
                    {
                        transform.localEulerAngles = new Vector3(0, 0, -45);
                        break;
                    }
                    else
                    {
                        // When no match is found, the last pass leaves the angle at zero.
                        transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                }
            }
     
        }
        else
        {
            // With nothing linked, the floor goes back to the fixed 0.008 offset.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.01f);
        }
        //连接更新
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Properties are refreshed before links are updated and the transform is snapped, then
        // clamped, then refreshed again, so the stored positions match the clamped transform.
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }



    #endregion
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject == gmeShiGuan)
        {
            // This repeats for every physics step of the overlap, and OnTriggerExit restores both
            // to 90.
            JiaZiLeft.transform.localEulerAngles = new Vector3(0, 83, 0);
            JiaZiRight.transform.localEulerAngles = new Vector3(0, 98, 0);


        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject ==gmeShiGuan)
        {
            JiaZiLeft.transform.localEulerAngles = new Vector3(0, 90, 0);
            JiaZiRight.transform.localEulerAngles = new Vector3(0, 90, 0);
        }
    }
    #region 连接函数
    /// <summary>
    /// 更新被连接属性
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = LinkByCenter.transform.position;
    }
    /// <summary>
    /// 更新连接属性，用于与其它物体做连接对象
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Every link-to property uses this object's own position.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 常规物体链接修正
    /// 拿取时是否映射位置，，以及初始化位置要修正设置，其它的设置
    /// 有大概率设置好了，只对少量对象进行设置
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // While the mouse is down on an Item-layer object, snapping is skipped so it follows the
        // drag.
        if (gameObject.layer == LayerMask.NameToLayer("Item") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {

            switch (linkedTo.linkType)
            {
                case "Lab3D.LinkByContainerMouth":
                    if (labObj.gmeObj.layer == LayerMask.NameToLayer("Item") || labObj.linkedTos.Count == 1)
                    {
                        GameObject gme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                        // Only z is copied from the linked object; x and y stay as they are.
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
                    }

                    continue;
                default:
                    // The object snaps to the property position plus relativePosition, so (0, 0.8,
                    // 0) plus (0, 0.05, 0) gives (0, 0.85, 0); with several links, the last one
                    // wins.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    continue;
            }
        }
    }
    #endregion
}
