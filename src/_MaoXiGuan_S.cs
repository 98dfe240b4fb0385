/*
 * Makes its GameObject a capillary tube in the lab scene and keeps its contents, mass and position
 * in step with the rest of the scene. Awake builds and registers a LabObjectChem with position
 * limits, one link point, a collider and a three-entry menu. Start fills the two step tables that
 * shape the contents and give the maximum volume. Each Update may draw liquid from a surrounding
 * container, then redraws the contents, rebuilds the mass, and moves and clamps the tube along its
 * links. OnTriggerStay empties the tube's liquid into a test tube it touches.
 */
using System;
using UnityEngine;

/// <summary>
/// 毛细管
/// </summary>
public class _MaoXiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Root object of this component; Awake renames it and every LabObjectChem field that refers to
    /// the tube points at it.
    /// </summary>
    GameObject gmeObjMain;
    SkinnedMeshRenderer meshRenderJiaoTou;
    // 毛细管当前液体水平面物体
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Multiplied into the menu position and into the height column of both step tables, so
    /// changing it rescales them together.
    /// </summary>
    float initMeshScale = 1f;

    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;   // 沉淀颗粒
    /// <summary>
    /// Ten slots filled from children STJ_KeLi0 to STJ_KeLi9 and passed by ref to DrawAll each
    /// frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];    // 溶解颗粒

    LabObjectChem labObj;
    /// <summary>
    /// Set to true in Update whenever liquid is drawn in; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool isXiQu;
    public bool isDianDi;

    /// <summary>
    /// parentLab and fWater are outputs of WorldPositionInWitchRongQiByHRStep and are overwritten
    /// on every frame that passes the check in Update.
    /// </summary>
    LabObjectChem parentLab;            // 当前盛放内容器
    float fWater;
    bool _InDianDi;
    float fDianDiTime;
    float fDianDiStep;
    float startTime;

    private GameObject GmeTmpYiqi;
    private GameObject Tishi;
    private GameObject Canvas;
    private float time_TiShi = 0;   //  提示间隔时间
    private int shiJian = 0;
    private int lastMouseState = 0;
    private string hint1 = "仪器和管道连接部分不应出现缝隙和泄漏现象。";
    private string hint2 = "仪器和管道连接部分不应出现缝隙和泄漏现象；导气管与仪器相连时，可以用橡皮管连接。";
    private string hint3 = "仪器和管道连接部分不应出现缝隙和泄漏现象；检查导气管是否倾斜。";
    private string hint4 = "仪器和管道连接部分不应出现缝隙和泄漏现象；滴液管的尖端不能伸入集气瓶口。";
    private string hint5 = "滴液管必须垂悬在集气瓶瓶口与面之间。";

    private void Awake()
    {
        Lab3D.LinkToProperty myLink;
        int i;

        gmeObjMain = base.gameObject;

        // 重命名物体名字
        gmeObjMain.name = "SYLHJ_" + Lab3D.ObjNameNO++;

        // 毛细管缩放比
        initMeshScale = 1f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SYL");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "STQ");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "STJ");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "STJ_FenMo");        //  沉淀颗粒
        gmeSolidMeshKeLi[0] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "STJ_KeLi0");            //  溶解固体颗粒
        gmeSolidMeshKeLi[1] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "STJ_KeLi1");
        gmeSolidMeshKeLi[2] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "STJ_KeLi2");

        // Finishes slots 3 to 9 with the same name pattern as the three lines above.
        for (i = 3; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "STJ_KeLi" + i);
        }

        labObj = new LabObjectChem();

        // obj物体的GameObject对象
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // 其他文本信息
        labObj.parentName = "";
        // Back reference so the container can reach the object that owns it.
        labObj.chemContainer.labObj = labObj;
        // 生成预制体的名字
        labObj.prefabName = "";
        // 判断元件类别
        labObj.type = "MaoXiGuan";

        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;

        // 物体/元件的力学性质
        // 是否为刚体
        labObj.isRigidbody = false;
        // 是否应用重力
        labObj.isUseGravity = false;
        // 是否设置Kinematic
        labObj.isKinematic = false;
        labObj.mass = 0.01f;

        // 约束类型
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;               // 不允许
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;               // 不允许
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;               // 不允许
        // 设置将要允许的最小坐标
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f,
                                                Lab3D.labScene.desktopMin.y + 0.000f,
                                                Lab3D.labScene.desktopMin.z + 0.005f
                                                );
        // 设置允许的最大坐标
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f,
                                                Lab3D.labScene.desktopMax.y - 0.000f,
                                                Lab3D.labScene.desktopMax.z - 0.005f
                                                );
        // All three rotation axes are fixed; only the minimum angles are given.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // 设置允许的最小角度
        labObj.limitMinEulerAngles = new Vector3(
                                               0,
                                               0,
                                               0
                                               );

        // 连接属性
        myLink = new Lab3D.LinkToProperty();
        // This type string is matched in UpdateTransFormForLink to pick the follow behaviour.
        myLink.linkType = "LjGuanLianJie";
        // 连接的名字 
        myLink.linkNameSW = "SYLHJ1Setting";
        // Only a starting value; UpdateLinkToPropertys resets it to the tube's position every
        // frame.
        myLink.position = base.gameObject.transform.position;
        // 当RevType为1的时候，数值取反
        myLink.xRevType = Lab3D.RevType.DingDian;
        myLink.yRevType = Lab3D.RevType.DingDian;
        myLink.zRevType = Lab3D.RevType.DingDian;
        myLink.rangeMin = new Vector3(0f, 0f, 0f);
        myLink.isCheckByColliderTrigger = false;
        // 添加连接
        labObj.linkToPropertys.Add(myLink);

        Lab3D.AddTCBoxA(labObj, "XiGuanCollider");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        // 右键菜单所属事物当前状态:0 创建完毕并销毁，1 创建成功，-1 未创建
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.strMenu[0] = "销毁物体";
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = "毛细管属性";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = "开启诱导管";
        labObj.labMenu.iMenuState[2] = 0;
        labObj.settingDialogName = "MaoXiGuanSetting";

        // Registering here is what lets FindLabObjectByGuid and FindLabObjectByGameObject return
        // this tube.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        int i;

        // Three rows of height and second value: heights 0, 0.05 and 0.09, each with 0.0004;
        // CreatInitMesh builds the content mesh from this table.
        labObj.labRongQi.HRCount = 3;
        i = 0;
        labObj.labRongQi.degStep = 6;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[i, 0] = 0f * initMeshScale;
        labObj.labRongQi.HRStep[i++, 1] = 0.0004f * initMeshScale;
        labObj.labRongQi.HRStep[i, 0] = 0.05f * initMeshScale;
        labObj.labRongQi.HRStep[i++, 1] = 0.0004f * initMeshScale;
        labObj.labRongQi.HRStep[i, 0] = 0.09f * initMeshScale;
        labObj.labRongQi.HRStep[i++, 1] = 0.0004f * initMeshScale;
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Rows pair height with volume-like values: 0 to 0, 0.025 to 0.025, and 0.05 to 0.045.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        i = 0;
        labObj.labRongQi.HVStep[i, 0] = 0f * initMeshScale;
        labObj.labRongQi.HVStep[i++, 1] = 0f;
        labObj.labRongQi.HVStep[i, 0] = 0.025f * initMeshScale;
        labObj.labRongQi.HVStep[i++, 1] = 0.025f;
        labObj.labRongQi.HVStep[i, 0] = 0.05f * initMeshScale;
        labObj.labRongQi.HVStep[i++, 1] = 0.045f;
        // Takes the last row's 0.045 and scales it by 1E-6, giving 4.5E-8; Update multiplies by
        // 1E6 again to get back to 0.045.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-6f;

        // Resets rotation to identity before rotating, so the result equals the saved angles
        // rather than adding to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        gmeObjMain.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Skipped as set up in Awake, because isRigidbody is false there.
        if (labObj.isRigidbody == true)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        //   更新
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one Update immediately so the contents and link positions are correct before the
        // first frame.
        this.Update();
    }
    
    void Update()
    {
        float v;

        // Drawing liquid is tried only while the tube holds less than 0.03 and the mouse is idle,
        // so dragging never fills it.
        if (labObj.labRongQi.liquidV < 0.03f && Lab3D.mouseState == MouseState.None)
        {
            // 计算浮力，会导致 fWater < 0
            parentLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.transform.position, out fWater);

            if (parentLab != null)
            {
                // Free space is 0.045 minus a 0.0103 reserve minus the current liquid: empty gives
                // 0.0347, and 0.04 of liquid gives a negative value that is clamped to 0.
                v = labObj.chemContainer.fMaxV * 1E6f - 0.0103f - labObj.chemContainer.all_yeti_tiji;
                if (v < 0f)
                {
                    v = 0f;
                }

                // A negative fWater is the signal to draw; both containers are flagged so each
                // rebuilds its meshes.
                if (fWater < 0f)
                {
                    isXiQu = true;
                    LabRongQi.SendYaoPin("LGQY", parentLab.chemContainer, labObj.chemContainer, v);
                    labObj.labRongQi.isReDrawAll = true;
                    parentLab.labRongQi.isReDrawAll = true;
                }
            }
        }

        // Cleared every frame, so the tube is always treated as open.
        labObj.chemContainer.isMiFeng = false;

        _ = labObj.labRongQi.isTalmeRel;
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt every frame: 0.01, plus all_zhi_liang times 0.001, minus all_fuli, plus
        // each linked-by object's mass. For example, a content mass of 2 with no buoyancy gives
        // 0.012.
        labObj.mass = 0.01f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy o in labObj.linkedBys)
        {
            LabObject labObjLink = Lab3D.FindLabObjectByGuid(o.linkByGuid);

            // An object the user is dragging is left out of the sum while the button is held.
            if (Lab3D.mouseState == MouseState.MouseDown && labObjLink.gmeObj.layer == LayerMask.NameToLayer("MouseHolding"))
            {
                continue;
            }

            labObj.mass += labObjLink.mass;
        }

        // While dragged, the body is put to sleep with zero velocity; otherwise its flags are
        // restored and only vertical velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("MouseHolding") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();

                //没有进入容器的情况。设置速度取消
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }

        // Link points are refreshed, the tube follows its links and is clamped, and then the
        // points are refreshed again so they hold the final clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // 更新链接的ByProperty对象
    public void UpdateLinkByPropertys()
    {
    }

    // 更新链接的ToProperty对象
    public void UpdateLinkToPropertys()
    {
        // 刷新其他物体以我为中心的链接的基点
        foreach (Lab3D.LinkToProperty o in labObj.linkToPropertys)
        {
            // Each link point this tube offers is moved to its current position.
            o.position = labObj.gmeObj.transform.position;
        }
    }

    // 更新所有以我为中心的对象的坐标
    public void UpdateTransFormForLink()
    {
        // 正在被拿着时不跟随
        if (gmeObjMain.layer == LayerMask.NameToLayer("MouseHolding"))
        {
            // Following stops only when the tube is held and the button is down.
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        // 更新其他物体与我的链接
        foreach (Lab3D.LinkedTo o in labObj.linkedTos)
        {
            if (o.linkType != "LjGuanLianJie")
            {
                // Any other link type snaps the tube to the linked point plus the stored offset.
                labObj.gmeObj.transform.position = o.linkByProperty.position + o.relativePosition;
                continue;
            }

            // For this link type, the tube follows only while held or when it has a single link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("MouseHolding") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            // Only z is copied from the target; x and y stay as they are.
            if (Lab3D.FindLabObjectByGuid(o.guid) != null)
            {
                // 获取链接中的物体
                GameObject gmeObj = Lab3D.FindLabObjectByGuid(o.guid).gmeObj;
                // 跟随目标物体移动
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        GameObject obj;
        LabObjectChem labObj1;

        // Runs on every physics step while overlapping, and moves all of the tube's liquid in one
        // send.
        if (labObj.chemContainer.all_yeti_tiji > 0f)
        {
            // Only colliders on the RongQi layer whose root name starts with "ShiGuan" receive the
            // liquid.
            if (other.gameObject.layer == LayerMask.NameToLayer("RongQi"))
            {
                // 得到碰撞体所属物体的最上级物体
                obj = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);

                if (obj.name.StartsWith("ShiGuan"))
                {
                    // The "as" cast makes non-chemistry objects null, so they are skipped.
                    labObj1 = Lab3D.FindLabObjectByGameObject(obj) as LabObjectChem;

                    if (labObj1 != null)
                    {
                        LabRongQi.SendYaoPin("LGQY", labObj.chemContainer, labObj1.chemContainer, labObj.chemContainer.all_yeti_tiji);
                    }
                }
            }
        }
    }
}
