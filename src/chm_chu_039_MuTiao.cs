/*
 * Runs a stick (木条) in a Unity chemistry lab scene. Awake registers it as a lab object with
 * desktop position limits, fixed angles and a menu. Start gives its sealed container 0.1 of HCl,
 * which Update reads as the stick's remaining length. Update steps through iDianRanState: 0 sends
 * a match, 1 waits for it to arrive, 2 burns, and 3 is out. While burning, it checks other lab
 * objects to decide where the flame is and sets the flame size, or puts it out, from the CH4
 * fraction. UpdateTransFormForLink keeps the stick placed relative to the objects it is linked to.
 */
using UnityEngine;
using ChmNames;

public class chm_chu_039_MuTiao : MonoBehaviour
{

    public Material Huox;
    public GameObject gmeHuoXin;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;
    private GameObject gmeSmoke;
    public GameObject gmeHuoChai;

    /// <summary>
    /// Lighting state. Any value other than 2 makes Update return once the lighting block is done,
    /// so the flame logic runs only while burning.
    /// </summary>
    public int iDianRanState;

    private LabObjectChem labObj;

    private Vector3 v3HuoChaiTarget;//火柴移动目标

    public GameObject gmeJiQiPing;

    /// <summary>
    /// 初始化参数
    /// </summary>
    void Awake()
    {
        //实例化LabObject
        labObj = new LabObjectChem();

        labObj.gmeObj = this.gameObject;
        //设置物体的名称
        this.gameObject.name = Strings.ObjName.仪器.梅ker灯 + Lab3D.ObjNameNO++;

        labObj.name = this.gameObject.name;

        labObj.eulerAngles0 = this.transform.eulerAngles;

        labObj.position0 = this.transform.position;

        labObj.scale0 = this.transform.localScale;

        //计算桌面内的坐标范围
        labObj.limitMinPosition = Lab3D.labScene.desktopMin + new Vector3(0, 0.005f, 0);
        labObj.limitMaxPosition = Lab3D.labScene.desktopMax - new Vector3(0, 0, 0);
        //限制物体的坐标类型
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL; labObj.limitPYType = ConstLimit.LIMIT_INTERVAL; labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        //限制物体的欧拉角类型
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        Lab3D.AddTCBoxA(labObj, Strings.ObjName.仪器.梅ker灯);

        //是否启用右键菜单
        labObj.isMenuEnable = true;
        //右键菜单的字符串
        labObj.labMenu = new LabMenu();
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = Strings.Menu.溶液.检测溶液;
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        //右键菜单显示的位置
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
        labObj.labMenu.iCount = 2;

        //父子关系,默认不启用
        labObj.parentName = "";

        labObj.isCastShadows = true;

        //不启用重力
        labObj.isUseGravity = false;
        //不启用刚体运动
        labObj.isRigidbody = false;
        labObj.isKinematic = false;

        //交互物体，如果需要移动，选择true，如果不需要,选择false
        labObj.isFreeObject = true;
        // ObjNameNO was post-incremented when the name was built above, so subtracting one gives
        // the same number. For example, if it was 5, both the name and showName end in 5.
        labObj.showName = Strings.ObjName.仪器.梅ker灯 + (Lab3D.ObjNameNO - 1);
        gmeHuoChai.SetActive(false);

        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// 游戏开始的时候放置在桌面上后有的状态
    /// </summary>
    // Use this for initialization
    void Start()
    {
        //是否密封
        labObj.chemContainer.isMiFeng = true;

        //氯化氢
        labObj.chemContainer.AddYP(Strings.ChemYPName.HCl, 0.1f);

        labObj.chemContainer.fMaxV = 1f;

        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(Strings.ChemYPName.HCl)] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        // The smoke is found by a child-name prefix and stopped here, so it plays only when a hot
        // flame goes out.
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, Strings.ChildObjName.木条.烟雾);
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        float fbili2 = 0;//木条长度比

        //禁止鼠标移动且被拿起时，摆正木条
        if (this.gameObject.layer == LayerMask.NameToLayer(Strings.objLayerName.禁止鼠标移动) && Lab3D.mouseState == MouseState.MouseDown && this.gameObject.transform.localEulerAngles.x != 0)
        {
            // If the stick is tilted when it is picked up while move-locked, it is set upright,
            // moved 0.02 along x and set to a fixed height with z 0.
            this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            this.transform.position = new Vector3(this.transform.position.x + 0.02f, 0.218878f, 0);
        }

        if (labObj.isDianRaning)
        {
            // With exactly one linkedBy, lighting is cancelled and the state goes back to 0, so
            // the match is not sent.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else
            {
                if (iDianRanState == 0)
                {
                    //火柴移向木条
                    gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
                    gmeHuoChai.SetActive(true);
                    v3HuoChaiTarget = this.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0);
                    iTween.MoveTo(gmeHuoChai, v3HuoChaiTarget, 1f);
                    iDianRanState = 1;
                }

                // The match must arrive within 1 mm of the same target it was sent to.
                if (iDianRanState == 1 && Vector3.Distance(gmeHuoChai.transform.position, v3HuoChaiTarget) < 0.001f)
                {
                    //火柴到达，点燃木条
                    labObj.isDianRaning = false;
                    gmeHuoChai.SetActive(false);
                    gmeFire.SetActive(true);
                    gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;//烧到了木条
                    gmeFire.GetComponent<ParticleSystem>().startSize = 0.1f;
                    iDianRanState = 2;
                    // The tween is stopped once the match is within 1 mm, so it does not keep
                    // moving the hidden match.
                    iTween.Stop(gmeHuoChai);
                }
            }
        }

        if (iDianRanState != 2)
        {
            return;
        }

        //计算木条的长度，这个比例=还剩多少的比例
        fbili2 = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(Strings.ChemYPName.HCl)];
        gmeBodyCube.transform.localScale = new Vector3(1, fbili2 / 0.1f, 1);
        gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (fbili2 / 0.1f) + 0.0025f, 0);
        gmeFire.transform.position = gmeHuoXin.transform.position;

        Vector3 v3FirePosition = gmeFire.transform.position;
        LabObjectChem _lo = null;
        // Each other LabObjectChem is checked in its own local space. After the loop, _lo is
        // non-null only when a break attached the flame to that object, because every other path
        // sets it to null.
        foreach (LabObject lo in Lab3D.labObjs)
        {
            if (lo.name == labObj.name)//木条不是这个物体的父物体
            {
                continue;
            }
            _lo = lo as LabObjectChem;
            if (_lo == null)
            {
                continue;
            }
            Vector3 v3 = _lo.gmeObj.transform.InverseTransformPoint(v3FirePosition);
            // The axial range is the tube range with 0.02 trimmed off the top, and isInAxis is a
            // radius test in local x and z.
            if (v3.y >= _lo.labRongQi.daoGuanAxisMin.y && v3.y <= _lo.labRongQi.daoGuanAxisMax.y - 0.02f)
            {
                bool isInAxis = (v3.x * v3.x + v3.z * v3.z) <= _lo.labRongQi.daoGuanAxisR * _lo.labRongQi.daoGuanAxisR;
                // The gas side of cutPlanePosition is below it when isDaoZhi is true and above it
                // otherwise. A flame on the other side within the radius counts as under the
                // liquid.
                if ((_lo.labRongQi.isDaoZhi && v3.y < _lo.labRongQi.cutPlanePosition.y) || (!_lo.labRongQi.isDaoZhi && v3.y > _lo.labRongQi.cutPlanePosition.y))
                {
                    if (isInAxis)
                    {
                        //火焰在容器内的气体中
                        labObj.parentName = _lo.name;
                        break;
                    }
                }
                else if (isInAxis)
                {
                    //火焰伸入容器液面以下，熄灭
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                    labObj.parentName = "";
                    _lo = null;
                    iDianRanState = 3;
                    break;
                }
                //如果检测不到物体，则移除父物体
                labObj.parentName = "";
                _lo = null;
            }
            else if (_lo.gmeObj == gmeJiQiPing)
            {
                //集气瓶和火焰挨近的时候
                if (Mathf.Abs(gmeFire.transform.position.x - gmeJiQiPing.transform.position.x) <= 0.026f && gmeFire.transform.position.y <= 0.127f)
                {
                    labObj.parentName = _lo.name;
                    break;
                }
                labObj.parentName = "";
                _lo = null;
            }
            else
            {
                labObj.parentName = "";
                _lo = null;
            }
        }

        // In air the value is fixed at 0.21. Inside a container it is the CH4 share of all gas
        // moles: 0 if there is no CH4 entry, and 0 if the gas total is below 1e-10, which avoids
        // dividing by zero.
        float fHuoYan_Speed = 0;//火焰的带宽
        if (_lo == null)
        {
            //在空气中燃烧
            fHuoYan_Speed = 0.21f;
        }
        else
        {
            //测甲烷的含量，如果含量越多，火焰绚烂一点
            float fi = 0;
            int iCH4Index = _lo.chemContainer.GetYPIndex(Strings.ChemYPName.CH4);
            if (iCH4Index != -1)
            {
                fi = _lo.chemContainer.yp_mol[iCH4Index];
            }
            if (_lo.chemContainer.all_qiti_mol < 1e-10)
            {
                fHuoYan_Speed = 0;
            }
            else
            {
                fHuoYan_Speed = fi / _lo.chemContainer.all_qiti_mol;
            }
        }

        // Above 0.22 the flame grows with the share. For example, 0.5 gives 0.05*(0.5-0.21)+0.02 =
        // 0.0345. The value for air, 0.21, falls in the middle band, which uses size 0.02 and
        // speed 0.3.
        if (fHuoYan_Speed > 0.22)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (fHuoYan_Speed - 0.21f) + 0.02f;
            labObj.chemContainer.fanYingSpeed = 1f;
        }
        else if (fHuoYan_Speed > 0.125f)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.02f;
            labObj.chemContainer.fanYingSpeed = 0.3f;
        }
        else
        {
            //含量太低，木条熄灭
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
            iDianRanState = 3;
        }
    }

    /// <summary>
    /// 让其他的物体和当前物体的关联物体保持关联
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // While the object is picked up and move-locked, links do not move it.
        if (labObj.gmeObj.layer == LayerMask.NameToLayer(Strings.objLayerName.禁止鼠标移动) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkObj in labObj.linkedTos)
        {
            // A link that is not "angle" makes the body kinematic and puts it at the linked
            // position plus the stored offset.
            if (linkObj.linkType != "angle")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkObj.linkByProperty.position + linkObj.relativePosition;
                continue;
            }
            // An "angle" link only takes the linked object's z. This happens only when the object
            // is move-locked or this is its only link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer(Strings.objLayerName.禁止鼠标移动) || labObj.linkedTos.Count == 1)
            {
                GameObject go = Lab3D.FindLabObjectByGuid(linkObj.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, go.transform.position.z);
            }
        }
    }
}
