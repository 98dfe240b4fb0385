/*
 * Drives an air pump object in a 3D lab scene. Awake finds the pump's child parts and registers a
 * LabObject with movement limits and a one-entry settings menu. Start reapplies the stored
 * transform and physics flags. Each frame, Update either collapses the barrel for one stroke when
 * isDaQi is set or lets it grow back, and switches the rigidbody between drag and free physics. It
 * then refreshes link points, lets Lab3D resolve links, moves to the linked object, clamps, and
 * refreshes again. LateUpdate then snaps the hose connectors to the moved parts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class _DaQiTong_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject gmeQiTongDing;
    private GameObject gmeQiTongDi;
    private GameObject gmeQiTongShen;
    /// <summary>
    /// Not looked up in Awake, so it must be assigned on the component before LateUpdate or
    /// UpdateLinkToPropertys run.
    /// </summary>
    public GameObject gmeQiTongZui;
    private GameObject gmeBody;
    private LabObject labObj;
    private GameObject gmeQiGuanTou;
    private GameObject gmeQiGuanWei;
    private GameObject gmeQiGuan;
    private GameObject gmeDiZuoKou;
    /// <summary>
    /// Requests one pump stroke; nothing here sets it true, and Update clears it once the stroke is
    /// applied.
    /// </summary>
    public bool isDaQi;

    #region Awake中的语句
    private void Awake()
    {
        gmeObjMain = gameObject;
        // Post-increment on the shared counter gives each instance a distinct suffix, e.g.
        // DaQiTong_3 then DaQiTong_4.
        gmeObjMain.name = "DaQiTong_" + Lab3D.ObjNameNO++;

        gmeBody = Lab3D.GetChildGameObjectByName(gameObject, "body");
        gmeQiTongDing = Lab3D.GetChildGameObjectByName(gameObject, "锅身/气筒顶");
        //子模块模型实例化
        gmeQiTongDi = Lab3D.GetChildGameObjectByName(gameObject, "锅身/气筒底");
        gmeQiTongShen = Lab3D.GetChildGameObjectByName(gameObject, "锅身/气筒身");
        gmeQiGuan = Lab3D.GetChildGameObjectByName(gameObject, "气管");
        gmeQiGuanTou = Lab3D.GetChildGameObjectByName(gameObject, "气筒顶与锅身连接头");
        gmeQiGuanWei = Lab3D.GetChildGameObjectByName(gameObject, "气筒嘴与气管连接头");
        gmeDiZuoKou = Lab3D.GetChildGameObjectByName(gameObject, "底座口");

        //物体初始化
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.type = "DaQiTong";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = false;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Starts with the desktop bounds, but Update replaces both limits with (0.4, 0, 0) every
        // frame.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // With all three rotation axes fixed, this keeps the pump's rotation at zero.
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        Lab3D.AddTCBoxA(labObj, "DaQiTong");
        labObj.isMenuEnable = true; //菜单是否启用
        //配置菜单
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 1; //菜单选项数量
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = "设置";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.settingDialogName = "DialogDaQiTongSetting"; //设置选项时加载设置界面
        Lab3D.labObjs.Add(labObj);
    }
    #endregion

    #region Start中的语句
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is rebuilt from identity so the stored Euler angles are applied absolutely, not
        // added to the current rotation.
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
        // Runs the per-frame logic once more, so on the first frame Update's steps happen twice.
        Update();
    }
    #endregion

    #region   Update,LaterUpdate中的语句
    void LateUpdate()
    {
        // The small negative x offset places the hose-end connector just beside the nozzle.
        gmeQiGuanWei.transform.position = gmeQiTongZui.transform.position - new Vector3(0.001f, 0, 0);
        // Maps the base opening's local position through the body's transform to get the world
        // point for the connector head.
        gmeQiGuanTou.transform.position = gmeBody.transform.TransformPoint(gmeDiZuoKou.transform.localPosition);
    }

    void Update()
    {
        labObj.limitMinPosition = new Vector3(0.4f, 0, 0);
        labObj.limitMaxPosition = new Vector3(0.4f, 0, 0);

        if (isDaQi)
        {
            #region   气筒打气
            // A stroke only applies while the barrel is extended beyond 0.1; the flag stays set
            // until then.
            if (gmeQiTongShen.transform.localScale.y > 0.1f)
            {
                gmeQiTongShen.transform.localScale = new Vector3(1, 0.1f, 1);
                gmeQiTongDing.transform.position = new Vector3(gmeQiTongDing.transform.position.x,
                                                                0.0278f,
                                                                gmeQiTongDing.transform.position.z);
                isDaQi = false;
            }
            #endregion
        }
        else
        {
            // While not pumping, the tagged object's isChongQi flag is cleared every frame.
            GameObject.FindGameObjectWithTag("chm_chu_043").GetComponent<chm_chu_043_S>().isChongQi = false;
            #region   气筒身升高
            // Growth is 0.9 per second, so refilling from 0.1 to 1 takes about 1 s. Over that time
            // the top rises about 0.066, from 0.0278 to about 0.094.
            if (gmeQiTongShen.transform.localScale.y < 1f)
            {
                gmeQiTongShen.transform.localScale = new Vector3(1.0f,
                                                      gmeQiTongShen.transform.localScale.y + 0.9f * Time.deltaTime,
                                                      1f);
                gmeQiTongDing.transform.position = new Vector3(gmeQiTongDing.transform.position.x,
                                                                gmeQiTongDing.transform.position.y + 0.06598f * Time.deltaTime,
                                                                gmeQiTongDing.transform.position.z);
            }
            #endregion
        }

        // During a drag, gravity is off and velocity is zeroed so physics doesn't pull the object
        // from the cursor.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Lab3D") && Lab3D.mouseState == MouseState.MouseDown)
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
                // Only vertical velocity is kept, so the object can fall but not slide sideways.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Link points are refreshed before and after the clamp so they reflect the final position
        // for this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    #endregion
    #region UpdateLinkByPropertys 

    public void UpdateLinkByPropertys()
    {
    }
    #endregion

    #region UpdateLinkToPropertys 
    public void UpdateLinkToPropertys()
    {
        // Every outgoing link point sits at the nozzle, so attached items connect there.
        foreach (Lab3D.LinkToProperty LinkToProperty in labObj.linkToPropertys)
        {
            LinkToProperty.position = gmeQiTongZui.transform.position;
        }
    }
    #endregion

    #region UpdateTransFormForLink

    public void UpdateTransFormForLink()
    {
        // Links are ignored while the object is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Lab3D") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo LinkedTo in labObj.linkedTos)
        {
            if (LinkedTo.linkType != "00")
            {
                // This runs after Update restored isKinematic, so the pump stays kinematic while
                // held by such a link. With several such links, the last one sets the position.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = LinkedTo.linkByProperty.position + new Vector3(0.6f, 0f, 0f);
                continue;
            }

            // Links of type "00" apply only when the object is on the Lab3D layer or has exactly
            // one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Lab3D") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(LinkedTo.guid) == null)
            {
                continue;
            }
            GameObject gmeCarTrunk = Lab3D.FindLabObjectByGuid(LinkedTo.guid).gmeObj;//联动物体
            // Only z follows the linked object; x and y stay unchanged.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeCarTrunk.transform.position.z);
        }
    }
    #endregion

}
