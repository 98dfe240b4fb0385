/*
 * Registers this scene object as a lab object in the shared Lab3D registry, then keeps it attached
 * to whatever it is linked to on every frame. Awake finds child objects by name prefix and renames
 * the GameObject. It then builds a LabObjectChem with fixed position, velocity and rotation
 * limits, a six-entry menu, one link-by point and three link-to points, and adds it to
 * Lab3D.labObjs. Start restores the stored transform and refreshes the link points before running
 * Update once. Update shows and scales the "shuizhu" child according to the container it is in,
 * totals its mass with linked objects, and adjusts any Rigidbody for dragging. It then moves the
 * object onto its links and clamps it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 实验对象：实验对象的管理程序
/// </summary>
public class chm_ga0_007_LouDou_New : MonoBehaviour
{
    /// <summary>
    /// The GameObject this component sits on; most child lookups in Awake search under it.
    /// </summary>
    private GameObject gmeObjMain;

    private GameObject gmeBody;
    private GameObject linkToCenter;
    private GameObject linkByCenter;

    //气泡1,用于气体沉底状态的演示
    public ParticleSystem psQiPaoTypeC1;
    /// <summary>
    /// Awake reads psQiPaoTypeC1.emission, so the public field has to be assigned before the object
    /// wakes.
    /// </summary>
    private ParticleSystem.EmissionModule emQiPaoTypeC1;

    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Set to 1.0 in Awake and used only to scale the menu offset, which gives a menu position of
    /// (30, 30, 0).
    /// </summary>
    private float initMeshScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake from children whose names start with SolidMeshKeLi0 through
    /// SolidMeshKeLi9.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    //生成的实验物体
    LabObject labObj;
    private bool isFirstTiShi = false;

    private GameObject gmeShuiZhu;
    /// <summary>
    /// Renderer.material gives this renderer its own material instance, so the colour written in
    /// Update changes only this object's "shuizhu" mesh.
    /// </summary>
    private Material materialShuiZhu;

    private LabObjectChem labParent;
    /// <summary>
    /// Out value from WorldPositionInWitchRongQi; Update shows the "shuizhu" child only when it is
    /// negative and uses its magnitude for the height.
    /// </summary>
    private float fWater;

    private string hint;

    // Use this for initialization
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = this.gameObject;

        gmeShuiZhu = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "shuizhu");
        // Awake relies on a "shuizhu" child that has a MeshRenderer somewhere beneath it.
        materialShuiZhu = gmeShuiZhu.GetComponentInChildren<MeshRenderer>().material;

        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        this.initMeshScale = 1.0f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");

        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "body");

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");

        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi" + i);
        }

        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "linkToCenter");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "linkByCenter");

        // The scene object is renamed here. Any lookup by the prefab name made later in this method
        // would no longer find it.
        gmeObjMain.name = "Bottle" + Lab3D.ObjNameNO++;

        // These lookups search children by their own names, so renaming the main object just above
        // does not affect them.
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeB");

        //创建对象
        {
            labObj = new LabObjectChem();

            //对象及联动装置

            labObj.prefabName = "chm_ga0_007_LouDou_New";
            // The rename above post-incremented the counter, so subtracting one reuses the same
            // number: a counter of 4 gives the name Bottle4, leaves the counter at 5 and gives the
            // showName LouDou4.
            labObj.showName = "LouDou" + (Lab3D.ObjNameNO - 1);
            labObj.gmeObj = gmeObjMain;

            labObj.isMenuEnable = false;

            //------1 基本属性------------
            labObj.type = "1";

            // Copies the new "BottleN" name so the registry entry and the scene object share one
            // name.
            labObj.name = gmeObjMain.name;

            labObj.mass = 0.05f;

            labObj.scale0 = this.transform.localScale;
            labObj.position0 = this.transform.position;
            labObj.eulerAngles0 = this.transform.eulerAngles;

            labObj.isKinematic = false;
            labObj.limitMinVelocity = new Vector3(0, 0, 0);
            labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
            labObj.isUseGravity = false;

            // The allowed area is the desktop bounds shrunk by 0.03 on x and z; y keeps the full
            // desktop range.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f,
                                                    Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f,
                                                    Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

            //------1 组件------------
            labObj.limitVXType = (int)Lab3D.LimitVelocityType.FixToZero;
            labObj.limitVYType = (int)Lab3D.LimitVelocityType.FixToZero;
            labObj.limitVZType = (int)Lab3D.LimitVelocityType.FixToZero;
            labObj.limitPXType = (int)Lab3D.LimitPositionType.FixToValue;
            labObj.limitPYType = (int)Lab3D.LimitPositionType.FixToValue;
            labObj.limitPZType = (int)Lab3D.LimitPositionType.FixToValue;

            labObj.limitEXType = (int)Lab3D.LimitEulerAngleType.FixToZero;
            labObj.limitEYType = (int)Lab3D.LimitEulerAngleType.FixToZero;
            labObj.limitEZType = (int)Lab3D.LimitEulerAngleType.None;

            labObj.isCastShadows = true;
            labObj.isRigidbody = false;

            //菜单
            {
                labObj.labMenu = new LabMenu();

                // The two arrays are sized to match iCount, and entries are read by index 0 to 5.
                labObj.labMenu.iCount = 6;
                labObj.labMenu.iMenuState = new int[6];
                labObj.labMenu.strMenu = new string[6];

                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                labObj.labMenu.strMenu[0] = "拿 起";

                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                labObj.labMenu.strMenu[1] = "删 除";

                labObj.labMenu.iMenuState[2] = 2;
                labObj.labMenu.strMenu[2] = "容器类型";

                labObj.labMenu.iMenuState[3] = 2;
                labObj.labMenu.strMenu[3] = "容 量";

                labObj.labMenu.iMenuState[4] = 2;
                labObj.labMenu.strMenu[4] = "药物类型";

                labObj.labMenu.iMenuState[5] = 2;
                labObj.labMenu.strMenu[5] = "药物量";

                labObj.labMenu.menuPosition = new Vector3(30.0f * initMeshScale, 30.0f * initMeshScale, 0);
            }

            labObj.settingDialogName = "SettingDialog";

            labObj.parentName = "";

            //添加3d提示文本框
            Lab3D.AddTCBoxA(labObj, "linkToCenter");

            // Starts floatDates with one zero entry.
            labObj.floatDates.Add(0f);
        }

        //联动规则实验对象
        {
            // 本身的
            {

                // The single link-by point accepts one partner within ±0.03 on each axis around
                // linkByCenter, whose world position UpdateLinkByPropertys copies in.
                Lab3D.LinkByProperty lbp = new Lab3D.LinkByProperty();

                lbp.linkNameSW = "linkByCenter";
                lbp.linkType = "1";
                lbp.maxLinkCount = 1;

                lbp.rangeMin.x = -0.03f;
                lbp.rangeMin.y = -0.03f;
                lbp.rangeMin.z = -0.03f;
                lbp.rangeMax.x = 0.03f;
                lbp.rangeMax.y = 0.03f;
                lbp.rangeMax.z = 0.03f;

                labObj.linkByPropertys.Add(lbp);
            }

            {
                // The three link-to entries all use linkToCenter and differ only in their ranges
                // and in how each axis is treated.
                Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty();

                ltp.linkNameSW = "linkToCenter";
                ltp.linkType = "2";

                ltp.rangeMin.x = 0;
                ltp.rangeMin.y = 0;
                ltp.rangeMin.z = 0;
                ltp._rangeMin.y = -0.02f;
                ltp._rangeMax.y = 0.03f;
                ltp.position = new Vector3(0, 0, 0);
                ltp.xRevType = Lab3D.RevType.DingDian;
                ltp.yRevType = Lab3D.RevType.DingDian;
                ltp.zRevType = Lab3D.RevType.DingDian;

                labObj.linkToPropertys.Add(ltp);
            }

            {
                Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty();

                ltp.linkNameSW = "linkToCenter";
                ltp.linkType = "2";

                ltp.rangeMin.x = 0;
                ltp.rangeMin.y = -0.015f;
                ltp.rangeMin.z = 0f;
                ltp._rangeMin.y = -0.02f;
                ltp._rangeMax.y = 0.03f;
                ltp.position = new Vector3(0, 0, 0);
                ltp.xRevType = Lab3D.RevType.DingDian;
                ltp.yRevType = Lab3D.RevType.DingDian;
                ltp.zRevType = Lab3D.RevType.DingDian;

                labObj.linkToPropertys.Add(ltp);
            }

            {
                // This entry uses HuaDong on y with a y range from 0.0436 to 0.1236, while the
                // other two keep every axis DingDian.
                Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty();

                ltp.linkNameSW = "linkToCenter";
                ltp.linkType = "2";

                ltp.rangeMin.x = 0;
                ltp.rangeMin.y = 0.0436f;
                ltp.rangeMin.z = 0;
                ltp.rangeMax.y = 0.1236f;
                ltp._rangeMin.y = 0.0436f;
                ltp._rangeMax.y = 0.1236f;
                ltp.position = new Vector3(0, 0, 0);
                ltp.xRevType = Lab3D.RevType.DingDian;
                ltp.yRevType = Lab3D.RevType.HuaDong;
                ltp.zRevType = Lab3D.RevType.DingDian;

                labObj.linkToPropertys.Add(ltp);
            }
        }

        // Once added, other objects can reach this entry through Lab3D lookups such as
        // FindLabObjectByGuid.
        Lab3D.labObjs.Add(labObj);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        {
            // Restores the transform captured in Awake; rotation is reset to identity before
            // Rotate so eulerAngles0 is applied absolutely, not added to the current rotation.
            labObj.gmeObj.transform.position = labObj.position0;
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
            labObj.gmeObj.transform.localScale = labObj.scale0;

            // Awake sets isRigidbody to false, so this block is skipped unless that flag changes
            // before Start.
            if (labObj.isRigidbody)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            }

            Lab3D.FixPosition(labObj);
            Lab3D.FixVelocity(labObj);
        }

        // Link points are refreshed first so the Update call below works from current child
        // positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs the frame logic at once; Unity still calls Update itself on this first frame, so it
        // runs twice then.
        Update();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        //判断所在的容器
        labParent = LabRongQi.WorldPositionInWitchRongQi(gmeShuiZhu.transform.position, out fWater);

        if (labParent != null)
        {
            //更新水的体积
            if (fWater < 0)
            {
                gmeShuiZhu.SetActive(true);
                // Only the y scale follows the liquid: fWater of -0.039 gives a y scale of 0.039 /
                // 0.078 = 0.5, while x and z stay as they were.
                gmeShuiZhu.transform.localScale = new Vector3(gmeShuiZhu.transform.localScale.x, -fWater / 0.078f, gmeShuiZhu.transform.localScale.z);

                //计算颜色
                materialShuiZhu.color = labParent.labRongQi.liquidColor;
            }
            else
            {
                gmeShuiZhu.SetActive(false);
            }
        }
        else
        {
            // Outside any container the "shuizhu" child is hidden.
            gmeShuiZhu.SetActive(false);
        }

        // 联动
        {
            // Mass is reset to the object's own 0.05 each frame before linked masses are added, so
            // it does not build up across frames; a linked object on the Controller layer is
            // skipped while the mouse is down.
            labObj.mass = 0.05f;

            foreach (Lab3D.LinkedBy lb in labObj.linkedBys)
            {
                LabObject lor = Lab3D.FindLabObjectByGuid(lb.linkByGuid);
                if (lor != null)
                {
                    if (Lab3D.mouseState == MouseState.MouseDown && lor.gmeObj.layer == LayerMask.NameToLayer("Controller"))
                    {
                        continue;
                    }
                    labObj.mass += lor.mass;
                }
            }

            // While this object itself is dragged, gravity is turned off and velocity zeroed so
            // physics does not fight the drag; GetComponent is checked for null because the object
            // may have no Rigidbody.
            if (gmeObjMain.layer == LayerMask.NameToLayer("Controller") && Lab3D.mouseState == MouseState.MouseDown)
            {
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                    labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                    labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);
                }
            }
            else
            {
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                    labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                    // Horizontal velocity is cleared while vertical velocity is kept.
                    labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
                }
            }
        }

        // 更新连接点
        UpdateLinkByPropertys();
        // The order matters: refresh points, resolve links, move onto the link, clamp, then
        // refresh again so other objects read positions taken after the clamp.
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        //锁定坐标
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //更新连接到此对象的连接点的坐标（更新与此对象相接的对象）
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // Publishes the world position of linkByCenter to the first link-by entry so partner
        // objects can attach to it.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    //更新连接的连接点到此对象的坐标（更新此对象）
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Each of the first four link-to entries gets the same linkToCenter world position, and
        // each "if (true)" block always runs.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;

        if (true)
        {
            labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        }

        if (true)
        {
            labObj.linkToPropertys[2].position = linkToCenter.transform.position;
        }

        if (true)
        {
            labObj.linkToPropertys[3].position = linkToCenter.transform.position;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While this object is being dragged the drag decides its position, so link placement is
        // skipped.
        if (Lab3D.mouseState == MouseState.MouseDown && gmeObjMain.layer == LayerMask.NameToLayer("Controller"))
        {
            return;
        }

        foreach (Lab3D.LinkedTo ld in labObj.linkedTos)
        {
            if (ld.linkType != "5")
            {
                // Places the object so that linkToCenter lands on the partner's point plus the
                // stored offset: a partner point of (0, 1, 0), a zero offset and a local
                // linkToCenter of (0, 0.05, 0) put the object at (0, 0.95, 0).
                labObj.gmeObj.transform.position = ld.linkByProperty.position + ld.relativePosition - linkToCenter.transform.localPosition;
                continue;
            }

            // A type "5" link is applied only while this object is on the Controller layer or when
            // it has exactly one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Controller") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            LabObject lo = Lab3D.FindLabObjectByGuid(ld.guid);
            if (lo != null)
            {
                GameObject goo;
                goo = lo.gmeObj;

                // Only the partner's z is copied; x and y keep their current values.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                    labObj.gmeObj.transform.position.y, goo.transform.position.z);
            }
        }
    }
}
