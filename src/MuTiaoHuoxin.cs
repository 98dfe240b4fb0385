/*
 * Simulates a wooden stick that a match box lights and that then burns down while it reacts to the
 * gas around its tip. Awake registers the stick with Lab3D as a LabObjectChem and sets its menu
 * and movement limits. Start gives its chemistry container 0.1 mol of O2, which serves as the
 * stick's burn budget. Update runs the lighting animation through iDianRanState 0→1→2. Once the
 * state is 2, each frame it shrinks the stick by the remaining O2, finds a container the tip is
 * inside, and keeps the flame alight or puts it out from that container's gas.
 */
using UnityEngine;

public class MuTiaoHuoxin : MonoBehaviour
{
    public Material Huox;//火柴棒纹理材质球
    public GameObject gmeHuoXin;//火柴棒
    public GameObject gmeBodyCube;//火柴身体
    public GameObject gmeFire;//火焰
    private GameObject gmeSmoke;//烟雾
    public GameObject gmeHuoChai;//盒子

    //电燃状态 0没有打火动作0 1打火动作完成 2火焰现象开始
    public int iDianRanState = 0;

    /// <summary>
    /// Record shared with Lab3D.labObjs, so menus, limits and links elsewhere act on this stick
    /// through it.
    /// </summary>
    private LabObjectChem labObj;

    private Vector3 v3HuoChaiTarget;//盒子移动目标

    // Use this for initialization
    void Awake()
    {

        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;

        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.position0 = this.transform.position;

        //菜单设置
        labObj.labMenu = new LabMenu();
        // The menu reports two entries, but only index 0 gets a state and a label here.
        labObj.labMenu.iCount = 2;
        labObj.labMenu.iMenuState = new int[2]; labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu = new string[2]; labObj.labMenu.strMenu[0] = "复位";
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);

        labObj.isMenuEnable = true;


        //设置刚体状态
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.isRigidbody = false;
        labObj.isCastShadows = true;

        // Rotation is locked about X and Y and free about Z. Position is clamped to the desktop
        // box, with the lower Y bound raised by 0.2.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y - 0, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0);

        Lab3D.labObjs.Add(labObj);

        // The post-increment takes the current counter and then advances it, so showName below
        // uses ObjNameNO - 1 to get the same number.
        this.gameObject.name = $"TC{Lab3D.ObjNameNO ++}";
        labObj.name = this.gameObject.name;

        // The match box stays hidden until a lighting action starts.
        gmeHuoChai.SetActive(false);

        labObj.parentName = "";
        labObj.showName = $"TC{Lab3D.ObjNameNO - 1}";
        Lab3D.AddTCBoxA(labObj, "TC");
    }

    // Use this for initialization
    void Start()
    {
        labObj.chemContainer.isMiFeng = true;

        //初始摩尔量
        labObj.chemContainer.AddYP("O2", 0.1f);

        // The O2 index is read again every frame below, so the amount set here (0.1) is the
        // full-length reference for the shrinking.
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("O2")] = 1;

        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;

        //烟雾开始停止
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Smoke");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();

        gmeFire.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.0863f));
    }


    void Update()
    {
        //点燃动作
        if (labObj.isDianRaning)
        {
            // With exactly one object linked by this stick, lighting is cancelled and the state
            // goes back to 0.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else
            {
                // State 0 places the box at its local start offset and tweens it to a world point
                // beside the stick over 1 second.
                if (iDianRanState == 0)
                {
                    gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
                    gmeHuoChai.SetActive(true);
                    v3HuoChaiTarget = this.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0);
                    iTween.MoveTo(
                        gmeHuoChai
                        , v3HuoChaiTarget
                        , 1);
                    iDianRanState = 1;
                }

                if (iDianRanState == 1)
                {
                    // The tween is seen as finished once the box is within 0.001 of its target.
                    // The flame is then shown and the box is reset for the next lighting.
                    if (Vector3.Distance(gmeHuoChai.transform.position, v3HuoChaiTarget) < 0.001f)
                    {
                        labObj.isDianRaning = false;
                        gmeHuoChai.SetActive(false);
                        gmeFire.SetActive(true);
                        gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
                        gmeFire.GetComponent<ParticleSystem>().startSize = 0.04f;
                        iDianRanState = 2;

                        iTween.Stop(gmeHuoChai);
                        gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
                    }
                }
            }
        }

        // Nothing below runs until the flame has been lit.
        if (iDianRanState != 2) return;

        //木条随燃烧变短
        float fMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("O2")];
        // The body length and tip height scale with O2/0.1. For example, 0.05 mol gives a Y scale
        // of 0.5 and a tip at -0.2*0.5+0.0025 = -0.0975.
        gmeBodyCube.transform.localScale = new Vector3(1, fMol / 0.1f, 1);
        gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (fMol / 0.1f) + 0.0025f, 0);
        gmeFire.transform.position = gmeHuoXin.transform.position;

        Vector3 gmeMuTiaoHXPos = gmeFire.transform.position;

        //查找是否靠近容器口
        LabObjectChem _chem = null;
        foreach (var l in Lab3D.labObjs)
        {
            if (l.name == labObj.name) continue;

            _chem = l as LabObjectChem;

            if (_chem == null) continue;

            // The tip is moved into the candidate's local space, so the tube-axis cylinder and cut
            // plane can be tested in that object's own coordinates.
            var v = _chem.gmeObj.transform.InverseTransformPoint(gmeMuTiaoHXPos);

            var isInAxis = v.x * v.x + v.z * v.z <= _chem.labRongQi.daoGuanAxisR * _chem.labRongQi.daoGuanAxisR;

            // The top 0.02 of the axis range does not count as inside.
            if ((v.y >= _chem.labRongQi.daoGuanAxisMin.y) && (v.y <= _chem.labRongQi.daoGuanAxisMax.y - 0.02f))
            {
                // For an inverted container (isDaoZhi), being past the cut plane means being below
                // it. Otherwise it means being above it.
                var isOverCut = _chem.labRongQi.isDaoZhi
                    ? (v.y < _chem.labRongQi.cutPlanePosition.y)
                    : (v.y > _chem.labRongQi.cutPlanePosition.y);

                if (isOverCut && isInAxis)
                {
                    // Only this branch leaves _chem set after the loop. Every other path ends an
                    // iteration with _chem null.
                    labObj.parentName = _chem.name;
                    break;
                }

                // The tip is in the tube but on the wrong side of the cut plane, so the flame goes
                // out at once without smoke.
                if (!isOverCut && isInAxis)
                {
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                    labObj.parentName = "";
                    _chem = null;
                    break;
                }
            }

            labObj.parentName = "";
            _chem = null;
        }


        //检查是否在燃烧
        bool isRanshao = false;
        // This rule applies only to that scene: any N2 above 1e-7 mol in the container counts as
        // burning. The flame grows, burns O2 at 0.002/s and takes a coloured tint.
        if ((Lab3D.currentSceneName == "chm_chu_049") && (_chem != null))
        {
            for (var i = 0; i < _chem.chemContainer.yp.Count; ++i)
            {
                if (_chem.chemContainer.yp[i].symbol == "N2")
                {
                    if (_chem.chemContainer.yp_mol[i] > 1e-7f)
                    {
                        isRanshao = true;
                    }
                }
            }

            if (isRanshao)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.04f;
                labObj.chemContainer.fanYingSpeed = 1f;
                var iYP = labObj.chemContainer.GetYPIndex("O2");
                if (labObj.chemContainer.yp_mol[iYP] > 0.0002f)
                {
                    labObj.chemContainer.yp_mol[iYP] -= 0.002f * Time.deltaTime;
                }
                gmeFire.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.212f, 0.766f, 0.867f, 0.0863f));
            }
        }

        //容器内气体浓度
        float fNongDu = 0;
        if (_chem != null)
        {
            float fMolQiTi = 0;
            // GetYPIndex returns -1 when the container lacks the species. In that case the
            // fraction stays 0.
            var iQiTi = _chem.chemContainer.GetYPIndex("ZhuRanQi");
            if (iQiTi != -1)
            {
                fMolQiTi = _chem.chemContainer.yp_mol[iQiTi];
            }

            // The 1e-10 guard avoids dividing by an empty gas total, and it reads as zero
            // concentration.
            if (_chem.chemContainer.all_qiti_mol < 1e-10)
            {
                fNongDu = 0;
            }
            else
            {
                fNongDu = fMolQiTi / _chem.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            // Open air is taken as a fraction of 0.21, which is above the 0.1 cut-off. A hot stick
            // there burns slowly at 0.001 mol/s with a smaller flame.
            fNongDu = 0.21f;
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                var iYP = labObj.chemContainer.GetYPIndex("O2");
                if (labObj.chemContainer.yp_mol[iYP] > 0.0002f)
                {
                    gmeFire.GetComponent<ParticleSystem>().startSize = 0.02f;
                    labObj.chemContainer.yp_mol[iYP] -= 0.001f * Time.deltaTime;
                }
            }
        }

        //浓度不足熄灭并冒烟
        if ((fNongDu < 0.1f) && !isRanshao)
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        //防止火柴棒一直燃烧
        if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("O2")] > 0.001f))
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("O2")] = 0.001f;
            gmeFire.SetActive(false);
            gmeHuoXin.SetActive(false);
        }

        // Outside a container the tint goes back to white each frame, which undoes the coloured
        // tint from the scene rule.
        if (_chem == null)
        {
            gmeFire.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.0863f));
        }
    }
    /// <summary>
    /// 为了后续涂层拷贝所计算
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // While a 2D-layer object is being dragged, link positions are not reapplied.
        if ((this.gameObject.layer == LayerMask.NameToLayer("Chemistry2D")) && (Lab3D.mouseState == MouseState.MouseDown)) return;

        foreach (var b in labObj.linkedTos)
        {
            var linkType = b.linkType;
            // A non-static link moves the stick to the linked point plus the stored offset, and it
            // sets the stick's Rigidbody to kinematic.
            if (linkType != Lab3D.EnumLinkType.staticLink)
            {
                var linkTo = b;
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
            }
            //如果连接物体不在移动
            else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("Chemistry2D")) || (labObj.linkedTos.Count == 1))
            {
                var lo1 = Lab3D.FindLabObjectByGuid(b.guid);
                GameObject guo = lo1.gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, guo.transform.position.z);
            }
        }
    }

}
