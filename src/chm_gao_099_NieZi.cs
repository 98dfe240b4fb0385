/*
 * Drives lab tweezers that take one leaf from the wide-mouth bottle and set it down on an object
 * whose root name starts with "gme_put". Awake registers a LabObject with movement limits, Start
 * restores the saved transform, and Update runs the per-frame state machine before re-syncing
 * links and clamping. OnTriggerEnter starts the pick-up through the GetChild coroutine, and
 * Update's downward raycast starts the put-down through PutDownChild. Both phases run timed
 * DOTween moves, and the isMoving flag stays set until each final move completes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uses canGetChild, isHaveChild, child and isHaveLvYe as shared state that the trigger, Update and
/// the coroutines read and change in a fixed order.
/// </summary>
public class chm_gao_099_NieZi : MonoBehaviour
{
    
    public GameObject gmeGuangKouPing = null;
    private LabObjectChem labGuangKouPing; //光口瓶labObj
    private LabObject labObj;   //labObj
    //
    public GameObject bigNieZi = null;      //大钳子
    public GameObject smallNieZi = null;    //小钳子
    [HideInInspector]
    public bool isHaveChild = false;    //是否已夹取
    /// <summary>
    /// Starts false and is set only in Update, so the tweezers cannot grab until they have been
    /// held once in hideLayer with the mouse down.
    /// </summary>
    private bool canGetChild = false;   //可否夹取
    /// <summary>
    /// Holds the leaf from the moment GetChild reparents it until PutDownChild's final wait ends.
    /// </summary>
    private GameObject child = null;    //子物体
    private GameObject otherParent = null;  //另一个父物体
    /// <summary>
    /// While true, Update keeps forcing the object onto movingLayer; only SetIsMovingFalse clears
    /// it, at the end of a lift tween.
    /// </summary>
    private bool isMoving = false;
    private RaycastHit hit;
    private Ray ray;
    private GameObject gmePutGame;
    /// <summary>
    /// Offsets each dropped leaf by 0.001 on local x so repeated drops do not overlap exactly.
    /// </summary>
    private int indexChild = 1;
    /// <summary>
    /// Cleared after the first pick-up, so the bottle yields a leaf only once per tweezers
    /// instance.
    /// </summary>
    private bool isHaveLvYe = true;

    #region Awake
    /// <summary>
    /// 初始化labObject等
    /// </summary>
    void Awake()
    {
        // ObjNameNO is read and then incremented, e.g. 3 gives "NieZi3" and leaves the counter at
        // 4.
        gameObject.name = "NieZi" + Lab3D.ObjNameNO++;
        //初始化labObject等
        labObj = new LabObject();
        labObj.prefabName = "";
        labObj.parentName = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.004f, Lab3D.labScene.desktopMin.z + 0.04f);
        // The +2000 on y leaves height effectively unbounded, while x and z keep a margin inside
        // the desktop edges.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitMinVelocity = Vector3.zero;
        labObj.name = gameObject.name;
        // Subtracts 1 because the counter was already advanced on the name line, so the display
        // number matches the name.
        labObj.showName = "钳子" + (Lab3D.ObjNameNO - 1);
        labObj.settingDialogName = "";
        labObj.gmeObj = gameObject;

        Lab3D.AddTCBoxA(labObj, "NieZi");
        Lab3D.labObjs.Add(labObj);

    }
    #endregion

    #region Start()
    void Start()
    {
        //从labObject获取属性
        UpdateLinkByPropertys();
        // Looks up the LabObject that wraps the bottle by matching its gmeObj reference.
        foreach (LabObject temp in Lab3D.labObjs)
        {
            if (temp.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = temp as LabObjectChem;
                break;
            }
        }
        // Creates a downward ray once; Update only moves its origin each frame.
        ray = new Ray(gameObject.transform.position, Vector3.down);

        //位置还原
        labObj.gmeObj.transform.position = labObj.position0;
        //角度还原
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Resets rotation to identity first so the stored euler angles are applied absolutely, not
        // added to the current rotation.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        //大小还原
        labObj.gmeObj.transform.localScale = labObj.scale0;
        //是否为刚体
        if (labObj.isRigidbody)
        {
            //是否使用重力
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        //位置限制
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        //对labObject赋属性值
        UpdateLinkToPropertys();
        // Runs one Update pass right away so limits and links take effect before the first frame.
        Update();
    }
    #endregion

    #region Update()
    void Update()
    {
        //被吸取时可以夹取
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            // A one-way switch: limitEXType becomes FIXED here, so this block can run only once
            // and canGetChild is never cleared again.
            if (gameObject.layer == LayerMask.NameToLayer("hideLayer"))
            {
                if (Lab3D.mouseState == MouseState.MouseDown)
                {
                    labObj.limitEXType = ConstLimit.LIMIT_FIXED;
                    canGetChild = true;
                }
            }
        }
        // Once grabbing is enabled, the lower y limit drops to the desktop itself instead of
        // 0.0045 above it, letting the tips reach low objects.
        if (canGetChild)
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.0045f, Lab3D.labScene.desktopMin.z + 0.04f);
        }

        if (isMoving)
        {
            if (ShowLine.UseObj == gameObject)
            {
                ShowLine.IsResUse = true;
            }
            gameObject.layer = LayerMask.NameToLayer("movingLayer");
        }

        //向下检测放置物体
        ray.origin = gameObject.transform.position;
        // Inverting the mask makes the 0.2-unit ray hit every layer except nieZiLayer.
        int mask = 1 << LayerMask.NameToLayer("nieZiLayer");
        mask = ~mask;
        if (Physics.Raycast(ray, out hit, 0.2f, mask))
        {
            GameObject putGame = Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject, 1);
            // A drop is only considered after the mouse has been released while a leaf is held.
            if (child != null && isHaveChild && Lab3D.mouseState == MouseState.None)
            {
                if (putGame.name.StartsWith("gme_put"))
                {
                    // Clearing isHaveChild here stops later frames from starting a second drop
                    // while PutDownChild is still waiting.
                    isHaveChild = false;
                    otherParent = putGame;
                    if (ShowLine.UseObj == gameObject)
                    {
                        ShowLine.IsResUse = true;
                    }
                    // The 1-second move matches the 1-second wait in PutDownChild, so the leaf is
                    // released when the tweezers arrive.
                    transform.DOMove(new Vector3(putGame.transform.position.x, putGame.transform.position.y + 0.005f, putGame.transform.position.z), 1);
                    isMoving = true;
                    gmePutGame = putGame;
                    StartCoroutine(PutDownChild());
                }
            }
        }

        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        // While dragged in hideLayer, physics is frozen and velocity zeroed so the rigidbody does
        // not fight the mouse.
        if ((gameObject.layer == LayerMask.NameToLayer("hideLayer")) && (Lab3D.mouseState == MouseState.MouseDown))
        {
            if (rigidbody != null)
            {
                rigidbody.useGravity = false;
                rigidbody.isKinematic = false;
                rigidbody.Sleep();
                rigidbody.velocity = new Vector3(0, 0, 0);
            }
        }
        else if (rigidbody != null)
        {
            rigidbody.useGravity = labObj.isUseGravity;
            rigidbody.isKinematic = labObj.isKinematic;
            rigidbody.WakeUp();
            rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
        }

        // Pushes position to link properties, lets Lab3D update linked objects, applies links,
        // clamps, then pushes again so links see the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        //位置限制
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    #endregion

    #region UpdateLinkByPropertys()
    /// <summary>
    /// 从LabObject获取值
    /// </summary>
    public void UpdateLinkByPropertys()
    {

    }
    #endregion

    #region UpdateLinkToPropertys()
    /// <summary>
    /// 给LabObject赋值
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Copies the current world position into every outgoing link entry.
        foreach (Lab3D.LinkToProperty ltpItem in labObj.linkToPropertys)
        {
            ltpItem.position = labObj.gmeObj.transform.position;
        }
    }
    #endregion

    #region UpdateTransformForLink()
    /// <summary>
    /// 组件化
    /// </summary>
    public void UpdateTransFormForLink()
    {
        //如果是被吸附在胶头滴管上，且处于吸牵模式，其他的不用管
        if (gameObject.layer == LayerMask.NameToLayer("hideLayer"))
        {
            // While the object is dragged in hideLayer, the mouse controls position and links are
            // ignored.
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }
        //遍历所有组件化的和自己链接的物体
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            //如果链接类型不是属性栏，则将链接属性的值赋值给gmeObj
            if (lt.linkType != "Properties")
            {
                // Non-property links make the body kinematic and pin it at the linked position
                // plus the stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }
            // Property links only copy the partner's z, and only while in hideLayer or when this
            // is the sole link.
            if ((labObj.gmeObj.layer == LayerMask.NameToLayer("hideLayer")) || (labObj.linkedTos.Count == 1))
            {
                //获取组装件对象
                GameObject otherGme = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                //将组件的z轴坐标赋值给自己
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, otherGme.transform.position.z);
            }
        }
    }
    #endregion

    #region On Collider
    private void OnTriggerEnter(Collider other)
    {
       
        // Only colliders whose direct parent is the bottle can start a pick-up, and each guard
        // below must pass in turn.
        if (other.transform.parent != null)
        {
            if (other.transform.parent.gameObject != gmeGuangKouPing)
            {
                return;
            }
            if (other.gameObject.layer == LayerMask.NameToLayer("hideLayer"))
            {
                return;
            }
            if (isHaveChild)
            {
                return;
            }
            if (this.child != null)
            {
                return;
            }
            if (!canGetChild)
            {
                return;
            }
            if (isHaveLvYe)
            {
                isHaveChild = true;
                isMoving = true;
                if (ShowLine.UseObj == gameObject)
                {
                    ShowLine.IsResUse = true;
                }
                // This local shadows the field; it only snaps the tweezers onto the bottle group's
                // position before the move.
                GameObject child = Lab3D.GetChildGameObjectByName(other.transform.parent.gameObject, "grp_guangkouping_002");
                if (child != null)
                {
                    transform.position = child.transform.position;
                }
                // Moves to 0.0037 above the touched collider over 1 second, which GetChild waits
                // out before taking the leaf.
                transform.DOMove(other.transform.position + new Vector3(0, 0.0037f, 0), 1);
                StartCoroutine(GetChild());
            }
        }
    }

    IEnumerator GetChild()
    {
        yield return new WaitForSeconds(1);
        // Finds the leaf by path under the bottle, independent of which collider triggered the
        // pick-up.
        GameObject child = Lab3D.GetChildGameObjectByName(gmeGuangKouPing, "grp_guangkouping_002/gme_lvye_001");

        isHaveLvYe = false;
        this.child = child;
        // Parenting the leaf to the tweezers at local zero makes it follow every later move.
        child.transform.parent = transform;
        child.transform.localPosition = Vector3.zero;
        if (ShowLine.UseObj == gameObject)
        {
            ShowLine.IsResUse = true;
        }
        // Lifts 0.1 with the leaf and clears isMoving only when the lift ends.
        transform.DOMove(transform.position + new Vector3(0, 0.1f, 0), 1).OnComplete(SetIsMovingFalse);
    }

    IEnumerator PutDownChild()
    {
        yield return new WaitForSeconds(1);
        child.transform.SetParent(gmePutGame.transform);
        // Assumes the drop target carries chm_gao_SuiYe and marks it as having received a leaf.
        gmePutGame.GetComponent<chm_gao_SuiYe>().isHaveY = true;
        // The first drop lands at x 0.001, the second at 0.002, each 0.003 above the target's
        // origin.
        child.transform.localPosition = new Vector3(0 + indexChild * 0.001f, 0.003f, 0);
        indexChild += 1;
        if (ShowLine.UseObj == gameObject)
        {
            ShowLine.IsResUse = true;
        }
        transform.DOMove(transform.position + new Vector3(0, 0.05f, 0), 1).OnComplete(SetIsMovingFalse);
        // Waits past the 1-second lift before clearing child, so a new grab cannot begin while the
        // tweezers are still rising.
        yield return new WaitForSeconds(1.2f);
        child = null;
        isHaveChild = false;
    }

    /// <summary>
    /// Called as the OnComplete callback of both lift tweens.
    /// </summary>
    void SetIsMovingFalse()
    {
        isMoving = false;
    }
    #endregion

}
