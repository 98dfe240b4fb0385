/*
 * Simulates a piece of cotton in a chemistry lab scene: a burnable solid that shrinks as it is
 * consumed, lights when it touches a flame, and goes out in liquid or low oxygen. Awake registers
 * the object with Lab3D and sets its movement limits and menu. Start finds the child smoke and
 * tweezers objects and loads 0.05 of solid into its container. Each Update reads the solid amount
 * to shrink the body, finds the container the flame point sits in, and uses that container's
 * oxygen fraction to size or put out the flame. OnTriggerStay is what switches heating on, and
 * Update reads that state in later frames.
 */
using UnityEngine;

public class MianHua_047 : MonoBehaviour
{
    public LabObjectChem labObj;  //通用的实验对象变量

    public Material MatBody;//棉花

    public GameObject gmeBodyCube;//棉花本体
    public GameObject gmeFire;//火焰
    private GameObject gmeSmoke;//烟
    private GameObject gmeNieZi;//钳子

    private float iHeatingType_HC;//保存容器加热前的加热方式

    private float _addiTween = 0;//材料减小大小
    private float _KongQiStartSize = 0;//空气开始的大小

    private float fOldC;
    private float fNewC;

    void Awake()
    {
        //初始化基本物体属性
        labObj = new LabObjectChem();//生成对象
        // The object is added to the shared list before its fields are filled, so anything reading
        // Lab3D.labObjs sees this same instance once setup finishes.
        Lab3D.labObjs.Add(labObj);
        labObj.gmeObj = this.gameObject;//和游戏物体关联
        labObj.isCastShadows = true;
        labObj.showName = "棉花No" + Lab3D.ObjNameNO;//实验器材显示名称
        // ObjNameNO is incremented only here, after showName read it, so showName and the object
        // name share one number and the next cotton gets the next one.
        this.name = "棉花No" + Lab3D.ObjNameNO++;//游戏物体的显示名称
        labObj.name = this.gameObject.name;
        labObj.parentName = "";
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isKinematic = false;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isFreeObject = true;

		//设置移动平动的范围的影响
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
		// The 0.017 lift on the minimum Y keeps the cotton's pivot above the desktop surface.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.017f, Lab3D.labScene.desktopMin.z + 0);
		labObj.limitMinEulerAngles = new Vector3(-90, 0, 0);//设置旋转角度最小值
		//X轴
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        // On every axis position may move within the interval while rotation is fixed.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        //Y轴
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        //Z轴
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        //设置显示菜单
        labObj.isMenuEnable = false;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "加热";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);

        //冒滑块支架算法
        Lab3D.AddTCBoxA(labObj, "棉花No");
    }

    // Use this for initialization
    void Start()
    {
        //绑定加热关联
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Fire1_mianhua");
        // Both children are found by name prefix, so the prefab must contain children starting
        // with these names or later calls on them will fail.
        gmeNieZi = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Jia_mianhua");

        //初始化容器类属性
        labObj.chemContainer.fMaxV = 0.000001f;//单位升
        //停止冒烟
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        // The prefab's flame size is saved so the normal-air branch in Update can scale from it.
        _KongQiStartSize = gmeFire.GetComponent<ParticleSystem>().startSize;
        labObj.chemContainer.AddYP("可烧性固体", 0.05f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("可烧性固体")] = 1;
        labObj.chemContainer.isMiFeng = true;//密封
        // fOldC matches the 0.05 just added, so the first Update sees zero consumption and does
        // not shrink the body.
        fOldC = 0.05f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
    }

    // Update is called once per frame
    void Update()
    {
        //处理燃烧消耗，棉花变小
        fNewC = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("可烧性固体")];
        // Consumption since last frame; it is zero unless the container's reactions lowered the
        // solid amount.
        float fXiaoHao = fOldC - fNewC;
        // Each axis shrinks by the same absolute amount, fXiaoHao * 600; burning 0.0001 takes 0.06
        // off x, y and z.
        gmeBodyCube.transform.localScale = new Vector3(
            gmeBodyCube.transform.localScale.x - fXiaoHao * 30 / (0.05f),
            gmeBodyCube.transform.localScale.y - fXiaoHao * 30 / (0.05f),
            gmeBodyCube.transform.localScale.z - fXiaoHao * 30 / (0.05f));
        fOldC = fNewC;

        LabObjectChem tempLabObjectChem = null;
        float temp_more = 0;
        int iYangQiIndex = 0;
        float df = 0;

        //查找父物体
        string oldParentName = labObj.parentName;//旧的
        float fYuliang = 0;
        // The test uses the flame's position, not the body's, to decide which container the cotton
        // is in; fYuliang reports whether that point is above the liquid.
        tempLabObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position,out fYuliang);//判断放到某个容器上
        if (tempLabObjectChem != null)
        {
            labObj.parentName = tempLabObjectChem.name;
            labObj.chemContainer.parentLabObj = tempLabObjectChem;
            if (fYuliang > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                // A flame point at or below the liquid means the cotton is soaked: the flame is
                // stopped and heating is cleared.
                labObj.chemContainer.isInParentLiquid = true;
                gmeFire.GetComponent<ParticleSystem>().Stop();//火焰熄灭 Cube_022
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                if (tempLabObjectChem.chemContainer.all_yeti_tiji > 0.0000001f && labObj.chemContainer.all_yeti_tiji < 0.7f)
                {
                    // Liquid is drawn from the parent into the cotton only while the parent still
                    // holds liquid and the cotton holds under 0.7.
                    LabRongQi.SendYaoPin(YanWuManage.inst.YP_CHEMICAL, tempLabObjectChem.chemContainer, labObj.chemContainer, 5);//发送药品  
                }
            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            tempLabObjectChem = null;
        }
        if (oldParentName != labObj.parentName)
        {
            // Any change of parent, including leaving one, flags the reactions to be recalculated.
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
        df = 0;

        if (tempLabObjectChem != null)//计算容器中该气体所占比例
        {
            temp_more = 0;
            iYangQiIndex = tempLabObjectChem.chemContainer.GetYPIndex("O2");
            if (iYangQiIndex != -1)
            {
                temp_more = tempLabObjectChem.chemContainer.yp_mol[iYangQiIndex];
            }
            if (tempLabObjectChem.chemContainer.all_qiti_mol < 0.0000000001)
            {
                df = 0;
            }
            else
            {
                df = temp_more / tempLabObjectChem.chemContainer.all_qiti_mol;
            }
        }
        else//在空气中
        {
            // Outside any container, air's oxygen fraction 0.21 is used.
            df = 0.21f;
        }

        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)//加热了
        {
            labObj.chemContainer.fanYingSpeed = 1000f;
            // Above 0.22 the flame grows with extra oxygen and shrinks with remaining solid: df
            // 0.5 with full 0.05 solid gives 0.05*0.29+0.1 = 0.1145.
            if (df > 0.22)
            {
                //燃烧
                gmeFire.GetComponent<ParticleSystem>().startSize = (0.05f * (df - 0.210f) + 0.1f) * ((fNewC) / (0.05f));
            }
            else if (df > 0.03)
            {
                // _KongQiStartSize is the flame's start size from the prefab, read in Start.
                gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize * ((fNewC) / (0.05f));
            }
            else//熄灭
            {
                // At 0.03 or less the flame stops, smoke starts and heating is cleared, so this
                // branch runs once until it is heated again.
                gmeSmoke.GetComponent<ParticleSystem>().Play();//显示烟
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeFire.GetComponent<ParticleSystem>().Stop();
            }
        }

        //处理剩余的棉花状态
        if (gmeBodyCube.transform.localScale.x <= 0)//燃烧没啦
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            // Deactivating the flame also drops the tweezers condition below unless the object is
            // held.
            gmeFire.SetActive(false);
        }

        //夹子状态处理
        if (gameObject.layer == LayerMask.NameToLayer("NoWork") && Lab3D.mouseState == Lab3D.STATE_GRAP)//手拿起啦
        {
            // The tweezers show while the cotton is held on the NoWork layer or while the flame
            // object is active, and hide otherwise.
            if (gmeNieZi.activeInHierarchy == false)
            {
                gmeNieZi.SetActive(true);
            }
        }
        else if (gmeFire.activeInHierarchy == true)
        {
            if (gmeNieZi.activeInHierarchy == false)
            {
                gmeNieZi.SetActive(true);
            }
        }
        else
        {
            gmeNieZi.SetActive(false);
        }

        if (labObj.chemContainer.all_yeti_tiji > 0)//含有液体
        {
            // Wet cotton is drawn fully opaque, dry cotton partly transparent.
            MatBody.color = new Color(MatBody.color.r, MatBody.color.g, MatBody.color.b, 1);
        }
        else
        {
            MatBody.color = new Color(MatBody.color.r, MatBody.color.g, MatBody.color.b,0.7529412f);
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Runs each physics step while the cotton overlaps the named flame collider, so heating is
        // kept on as long as contact lasts.
        if (other.gameObject.name.Equals("FireObject_HC01"))//和火苗碰撞
        {
            // Ignition only happens when the container has no "氧气" entry; otherwise heating is
            // forced off.
            if (labObj.chemContainer.GetYPIndex("氧气") == -1)//不含该药品时可点燃
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                if (gmeFire.activeInHierarchy == true)
                {
                    labObj.chemContainer.isAutoFanYingNeedUpdate = true;
                    // An already burning flame only renews the update flag; the early return skips
                    // reactivation.
                    return;
                }
                else
                {
                    gmeFire.SetActive(true);
                    labObj.chemContainer.isAutoFanYingNeedUpdate = true;
                }
            }
            else
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }
    }

    /* 更改位置信息包括链接和自由落体 */
    public void UpdateTransFormForLink()
    {
        GameObject tempGO = null;
        // A held object on the NoWork layer is left where the hand puts it.
        if(Lab3D.mouseState == Lab3D.STATE_GRAP)//拿起状态中【包括吸附在支架上也算拿起状态】
        {
            if (gameObject.layer == LayerMask.NameToLayer("NoWork"))
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkto in labObj.linkedTos)//设置相对位置
        {
            if (linkto.linkType == Lab3D.LinkType_Position)
            {
                // For position links, only the z of the linked object is copied, and only while on
                // the NoWork layer or when this is the sole link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("NoWork") || labObj.linkedTos.Count == 1)
                {
                    if (Lab3D.FindLabObjectByGuid(linkto.guid) != null)
                    {
                        tempGO = Lab3D.FindLabObjectByGuid(linkto.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tempGO.transform.position.z);
                    }
                }
            }
            else
            {
                // Other link types pin the cotton to the linked transform plus its offset; this
                // needs a Rigidbody on the object.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = labObj.gmeObj.transform.position = linkto.linkByProperty.position + linkto.relativePosition;
            }
        }
    }
}
