/*
 * Drives a flame effect and its light at the end of a sealed gas line. Each frame, Update decides
 * whether the flask and test tube 1 are linked, and stops the flame when they are not linked, when
 * the flask lacks the yp_shui species, when its pressure is not above Lab3D.standardAP + 10, or
 * when isInWater is set. The flame only starts in OnTriggerStay, when a burning igniter touches
 * this object and the same conditions hold.
 */
#pragma warning disable 


using System;
using UnityEngine;

public class HuoMiaoTest : MonoBehaviour
{
    /// <summary>
    /// 烧瓶对象
    /// </summary>
    public GameObject gmeShaoPing;

    /// <summary>
    /// 试管1
    /// </summary>
    public GameObject gmeShiGuan1;

    /// <summary>
    /// 烧瓶实验对象
    /// </summary>
    private LabObjectChem labShaoPing;
    
    /// <summary>
    /// 试管1实验对象
    /// </summary>
    private LabObjectChem labShiGuan1;

    /// <summary>
    /// C2H2火焰
    /// </summary>
    private GameObject gmeFireC2H2;

    private ParticleSystem psFire;
    private LabObjectChem parentLab;

    /// <summary>
    /// 灯光
    /// </summary>
    private GameObject gmeLight;

    private int index = 0;

    /// <summary>
    /// 是否与开关连接
    /// </summary>
    private bool isLinked = false;
    
    /// <summary>
    /// 是否放入水中
    /// </summary>
    public bool isInWater = false;

    private void Start()
    {
        // Matching is by GameObject reference, and a later match in labObjs overwrites an earlier
        // one.
        foreach (var lo in Lab3D.labObjs)
        {
            if (lo.gmeObj == gmeShaoPing)
            {
                labShaoPing = lo as LabObjectChem;
            }
            else if (lo.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = lo as LabObjectChem;
            }
        }

        // Both child lookups depend on these exact child names.
        gmeFireC2H2 = Lab3D.GetChildGameObjectByName(gameObject, "C2H2火焰");
        psFire = gmeFireC2H2.GetComponent<ParticleSystem>();
        gmeLight = Lab3D.GetChildGameObjectByName(gameObject, "灯光");
        gmeLight.SetActive(false);
    }

    private void Update()
    {
        //如果烧瓶和试管1都已密封
        if (labShaoPing.chemContainer.isMiFeng && labShiGuan1.chemContainer.isMiFeng)
        {
            // Starts as linked; any failed check below clears it.
            isLinked = true;

            //如果连接开关
            if (ChemCommon.logicDaoGuans.Count == 2)
            {
                for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
                {
                    //导管一端未接
                    if (!ChemCommon.logicDaoGuans[i].daoGuan1.name.StartsWith("导管总成") && ChemCommon.logicDaoGuans[i].labObj1 == null)
                    {
                        isLinked = false;
                    }
                    //导管另一端未接
                    else if (!ChemCommon.logicDaoGuans[i].daoGuan2.name.StartsWith("导管总成") && ChemCommon.logicDaoGuans[i].labObj2 == null)
                    {
                        isLinked = false;
                    }
                }
            }
            else
            {
                isLinked = false;
            }
        }
        else
        {
            isLinked = false;
        }

        //未连接、烧瓶中没有反应物、气压不足或放入水中时熄灭
        if (!isLinked
            || labShaoPing.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol) == -1
            || !(labShaoPing.chemContainer.fPa > Lab3D.standardAP + 10)
            || isInWater)
        {
            // The comparison is strict, so a pressure of exactly standardAP + 10 still stops the
            // flame.
            if (psFire.isPlaying)
            {
                psFire.Stop();
            }
        }

        // The light follows the particle state, including a stop made just above in the same
        // frame.
        if (psFire.isPlaying)
        {
            gmeLight.SetActive(true);
        }
        else
        {
            gmeLight.SetActive(false);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (!other.name.StartsWith("IGNITER"))
        {
            return;
        }

        GameObject obj = Lab3D.GetChildGameObjectByName(other.gameObject, "火焰");
        if (!obj.activeSelf)
        {
            return;
        }

        //只有燃着的火焰才能点燃
        if (!obj.GetComponent<ParticleSystem>().isPlaying)
        {
            return;
        }

        // isLinked is the value Update set most recently, not a fresh check.
        if (!isLinked)
        {
            return;
        }

        // These mirror Update's stop conditions, so a flame lit here stays lit unless isInWater is
        // set.
        if (labShaoPing.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol) != -1)
        {
            //如果烧瓶气压足够
            if (labShaoPing.chemContainer.fPa > Lab3D.standardAP + 10)
            {
                psFire.Play();
            }
        }
    }
}
