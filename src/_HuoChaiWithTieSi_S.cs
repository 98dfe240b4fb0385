/*
 * Simulates a flame that lights when its own container's temperature passes 300 and burns down
 * using the O2_g amount held in that same container. Awake registers the object with Lab3D and
 * sets its position limits. Start seeds 0.02 mol of O2_g and looks up the smoke and optional head
 * children. Each frame, Update lights or puts out the flame, moves gmeHuoXin according to the
 * remaining O2_g, and checks whether the flame sits inside another chemistry object's tube. It
 * then sizes the flame from the oxygen fraction in that tube, or from a fixed 0.21 in open air.
 */
using UnityEngine;

public class _HuoChaiWithTieSi_S : MonoBehaviour
{
    public GameObject gmeHuoXin;//火芯
    public GameObject gmeBodyCube;//火柴身体
    public GameObject gmeFire;//火
    private GameObject gmeSmoke;//烟
    private GameObject gmeHuoChaiTou;//火柴头
    public LabObjectChem labObj;//关联对象

    void Awake()
    {
        //被赋值对象
        gameObject.name = "实验材料" + (Lab3D.ObjNameNO++);
        labObj = new LabObjectChem();//标签对象
        labObj.gmeObj = base.gameObject;//关联的游戏对象
        labObj.name = labObj.gmeObj.name;//对应的游戏对象的名字     
        labObj.showName = "实验材料" + (Lab3D.ObjNameNO - 1);//显示名
        labObj.parentName = "";//父对象名称     
        labObj.prefabName = "_HuoChaiWithTieSi_S";
        labObj.isFreeObject = true;//是否是tcBox移动     ------用来判断之后的操作是移动一个TCBox还是它的父对象
        labObj.position0 = transform.position;//初始化位置
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;//是否能产生阴影
        labObj.isRigidbody = false;//指定此游戏对象是否为刚体
        labObj.isUseGravity = false;//是否开启重力
        labObj.isKinematic = false;//忽略碰撞体 在碰撞体开启的情况下 是否能直接穿透
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;//限制  1 2 3   --   下 上 下
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;//限制  1 2 3   --   下 上 下
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;//限制  1 2 3   --   下 上 下
        // The lower y bound is raised 0.04 above the desktop minimum, so the object cannot sink to
        // the desktop minimum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.04f, Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;//限制  1 2 3
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;//限制  1 2 3   --   下 上 下
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;//限制  1 2 3   --   下 上 下
        labObj.limitMinEulerAngles = new Vector3(89.98019f, 0f, 0f);//旋转限制，单位是角度
        Lab3D.AddTCBoxA(this.labObj, "实验材料");
        Lab3D.labObjs.Add(this.labObj);
    }

    void Start()
    {
        labObj.chemContainer.isMiFeng = true;
        // This O2_g amount acts as the remaining burn budget: Update spends it while burning and
        // places gmeHuoXin from it, so 0.02 means full length.
        labObj.chemContainer.AddYP("O2_g", 0.02f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("O2_g")] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        gmeHuoXin.SetActive(false);//把火芯务先隐藏
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "fSmoke");
        // The head child is optional; without it gmeHuoChaiTou stays null, and Update checks for
        // null before hiding it.
        if (Lab3D.GetChildGameObjectStartsWith(this.gameObject, "HuoChaiTou") != null)
        {
            gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "HuoChaiTou");
            gmeHuoChaiTou.SetActive(true);
        }
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        gmeFire.GetComponent<ParticleSystem>().Stop();
    }

    void Update()
    {
        float o2_temp = 0;

        //火力
        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO)
        {
            // Lighting happens only from the unlit state, so after any branch below resets the
            // type, wendu above 300 on a later frame lights it again.
            if (labObj.chemContainer.wendu > 300f)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                gmeHuoXin.SetActive(true);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(1f, 156f / 1020f, 24f / 255f, 1f);
                gmeFire.GetComponent<ParticleSystem>().Play();
                if (gmeHuoChaiTou != null)
                {
                    gmeHuoChaiTou.SetActive(false);
                }
            }
        }

        //火柴越来越短
        float dis = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("O2_g")];
        // Worked values: dis 0.02 gives y -0.0375, 0.01 gives -0.0175, and the 0.0002 floor gives
        // 0.0021, so gmeHuoXin rises as O2_g is spent.
        this.gmeHuoXin.transform.localPosition = new Vector3(0, -0.04f * (dis / 0.02f) + 0.0025f, 0);
        gmeFire.transform.position = gmeHuoXin.transform.position;
        Vector3 firePosition = gmeFire.transform.position;

        Vector3 contactPosition = new Vector3(0, 0, 0);
        LabObjectChem daoguan = null;
        // daoguan is non-null after the loop only when it breaks on a hit, because every miss
        // resets it and parentName.
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.name == labObj.name)
            {
                continue;
            }
            daoguan = labObject as LabObjectChem;
            if (daoguan == null)
            {
                continue;
            }
            // In the other object's local space, its tube becomes an upright cylinder. The flame
            // counts as inside when y lies between daoGuanAxisMin.y and daoGuanAxisMax.y minus
            // 0.02, and x² + z² is within daoGuanAxisR squared.
            contactPosition = daoguan.gmeObj.transform.InverseTransformPoint(firePosition);
            if ((contactPosition.y >= daoguan.labRongQi.daoGuanAxisMin.y) && (contactPosition.y <= daoguan.labRongQi.daoGuanAxisMax.y - 0.02f)
                && (((contactPosition.x * contactPosition.x) + (contactPosition.z * contactPosition.z)) <= (daoguan.labRongQi.daoGuanAxisR * daoguan.labRongQi.daoGuanAxisR)))
            {
                labObj.parentName = daoguan.name;
                break;
            }
            labObj.parentName = "";
            daoguan = null;
        }

        if (daoguan == null)
        {
            // Only in open air is the object's own O2_g spent, at 0.002 per second, so a full 0.02
            // lasts about 9.9 seconds. Inside a tube the budget is not consumed.
            o2_temp = 0.21f;
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                int o2Index = labObj.chemContainer.GetYPIndex("O2_g");
                if (labObj.chemContainer.yp_mol[o2Index] > 0.0002f)
                {
                    labObj.chemContainer.yp_mol[o2Index] -= 0.002f * Time.deltaTime;
                }
            }
        }
        else
        {
            float Temp = 0;
            int o2Index = daoguan.chemContainer.GetYPIndex("O2_g");
            if (o2Index != -1)
            {
                Temp = daoguan.chemContainer.yp_mol[o2Index];
            }
            float totalqiti = daoguan.chemContainer.all_qiti_mol;
            // A tube with no gas gives a fraction of 0, which falls through to the extinguish
            // branch.
            if (totalqiti < 1e-10)     //检查反应器里面是否有气体,阻止除零错误
            {
                o2_temp = 0;
            }
            else
            {
                o2_temp = Temp / totalqiti;
            }
        }

        // Above 0.22 the size grows: a fraction of 1.0 gives 0.05 × 0.79 + 0.03 = 0.0695. Above
        // 0.15 up to 0.22, which includes open air, the size stays 0.03. At 0.15 or below the
        // flame goes out.
        if (o2_temp > 0.22)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (o2_temp - 0.21f) + 0.03f;
        }
        else if (o2_temp > 0.15)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.03f;
        }
        else
        {
            //熄了
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                // Smoke plays only on the change from burning to unlit, not on every unlit frame.
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        // The last decrement can push the amount slightly below 0.0002, so it is reset to that
        // floor. Here gmeFire is deactivated rather than only stopped.
        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("O2_g")] <= 0.0002f)
        {
            //熄灭处理
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("O2_g")] = 0.0002f;
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            gmeFire.SetActive(false);
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
        }
    }

    public void UpdateTransFormForLink()
    {

    }
}
