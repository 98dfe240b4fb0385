/*
 * Sets up the lab camera and the scene titles, links each assigned scene object to its registered
 * lab object, and fills the bottle with 5.5 ml of 原油. While isChongQi is set, each frame checks
 * the bottle for straw-socket links. If it finds them, it empties the bottle and plays smoke. It
 * also checks whether the candle flame sits inside a container with the scene prefix. If so, and
 * the flame is burning, it plays the fire cloud, which pushes nearby prefixed rigidbodies outward.
 * A light fades over the cloud's playing time, and CXSY reloads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_chu_043_S : MonoBehaviour
{
    public GameObject gmeSuLiaoPing;            // 塑料瓶
    public GameObject gmeWaiZhao;               // 外罩
    public GameObject gmeLaZhu;                 // 蜡烛
    public GameObject gmeDaQiTong;              // 大气桶
    private GameObject gmeLiuShuiDG;		    // 流水对象
    private LabObjectChem labSuLiaoPing;        // 塑料瓶
    private LabObjectChem labWaiZhao;           // 外罩
    private LabObjectChem labLaZhu;             // 蜡烛
    private LabObject labDaQiTong;              // 大气桶
    private GameObject gmeWaiZhaoGai;           // 盖子
    private GameObject gmeZhuFire;              // 蜡烛火
    public GameObject gmeLight;
    public GameObject gmeFireCloud;
    public GameObject gmeFireSmoke;
    private Light lFire;
    /// <summary>
    /// Seconds the fire cloud has been playing; drives the light colour and intensity.
    /// </summary>
    private float fLightTime = 0;
    private ParticleSystem psFireCloud;
    private ParticleSystem psFireSmoke;
    private float fInitDianFenMol;
    //音频
    public AudioSource aBoom;
    //重启判断
    public bool isChongQi = false;
    /// <summary>
    /// The camera values are assigned before initCamrea is called with the CenterEyeAnchor camera
    /// and index 1.
    /// </summary>
    void Start()
    {
        //实验台摄像机初始位置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        //实验台摄像机初始朝向
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        //实验台摄像机视野范围
        Lab3D.labScene.initfieldOfView1 = 60;
        //背景色
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f);
        //初始化摄像机
        Lab3D.labScene.initCamrea(GameObject.Find("CenterEyeAnchor").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chu_043_S";
        Lab3D.currentSceneTitleName = "~~二氧化碳的性质的实验过程";
        Lab3D.currentSceneNotesName = "AssetBundles/chu_jh_experiments/chu_043/chu_043_S.txt";

        Lab3D.titleNamePY = "~原油";

        // Matching is by reference on gmeObj; the as-cast yields null for an entry that is not a
        // LabObjectChem.
        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeSuLiaoPing)
            {
                labSuLiaoPing = lab as LabObjectChem;
                labSuLiaoPing.chemContainer.AddYP_By_ml("原油", 5.5f);
            }
            if (lab.gmeObj == gmeWaiZhao)
            {
                labWaiZhao = lab as LabObjectChem;
                gmeWaiZhaoGai = Lab3D.GetChildGameObjectByName(gmeWaiZhao, "dg_chu_043_S_011_BL");
            }
            if (lab.gmeObj == gmeLaZhu)
            {
                labLaZhu = lab as LabObjectChem;
                gmeZhuFire = Lab3D.GetChildGameObjectByName(gmeLaZhu, "Plnacle");
            }
            if (lab.gmeObj == gmeDaQiTong)
            {
                labDaQiTong = lab;
            }
        }

        psFireCloud = gmeFireCloud.GetComponent<ParticleSystem>();
        psFireSmoke = gmeFireSmoke.GetComponent<ParticleSystem>();
        lFire = gmeLight.GetComponent<Light>();
    }

    void Update()
    {
        if (isChongQi)
        {
            // The sequence runs only while the bottle still holds a positive amount; once it is
            // emptied below, later frames skip it.
            if (labSuLiaoPing.chemContainer.yp_mol[labSuLiaoPing.chemContainer.GetYPIndex("原油")] > 0)
            {
                // The outer loop needs an incoming straw-socket link (linkedBys), the inner loop
                // an outgoing one (linkedTos).
                for (int i = 0; i < labSuLiaoPing.linkedBys.Count; i++)
                {
                    if (labSuLiaoPing.linkedBys[i].linkType != "吸管插口")
                    {
                        continue;
                    }

                    //蜡烛二氧化碳
                    psFireSmoke.Play();
                    // Adding the negative of the current amount zeroes it in one step, for example
                    // 0.3 mol minus 0.3 mol.
                    labSuLiaoPing.chemContainer.AddYP("原油", -labSuLiaoPing.chemContainer.yp_mol[labSuLiaoPing.chemContainer.GetYPIndex("原油")]);

                    for (int j = 0; j < labSuLiaoPing.linkedTos.Count; j++)
                    {
                        if (labSuLiaoPing.linkedTos[j].linkType != "吸管插口")
                        {
                            continue;
                        }

                        // Finds which container, if any, holds the candle flame's world position.
                        LabObjectChem labRongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labLaZhu, gmeZhuFire.transform.position, out float fjuli);
                        if (labRongQi == null)
                        {
                            continue;
                        }

                        if (!labRongQi.name.StartsWith("dg_chu_043"))
                        {
                            continue;
                        }

                        labWaiZhao.isUseGravity = true;

                        // When the cover's container is isDaoZhi, its contents are marked sealed
                        // and the lid collider becomes solid instead of a trigger.
                        if (labWaiZhao.labRongQi.isDaoZhi)
                        {
                            labWaiZhao.chemContainer.isMiFeng = true;
                            gmeWaiZhaoGai.GetComponent<Collider>().isTrigger = false;
                        }

                        // With no burning flame, the cloud, sound and push are skipped for this
                        // link.
                        if (!gmeZhuFire.GetComponent<ParticleSystem>().isPlaying)
                        {
                            continue;
                        }

                        psFireCloud.Play();

                        // Gathers colliders within radius 1. The list keeps each rigidbody once,
                        // so a body with several colliders gets one push and one sound.
                        Collider[] cs = Physics.OverlapSphere(gmeFireCloud.transform.position, 1);
                        List<Rigidbody> rProofTouch = new List<Rigidbody>();
                        for (int k = 0; k < cs.Length; k++)
                        {
                            if (!cs[k].gameObject.name.StartsWith("dg_chu_043"))
                            {
                                continue;
                            }

                            if (cs[k].attachedRigidbody == null)
                            {
                                continue;
                            }

                            if (rProofTouch.Contains(cs[k].attachedRigidbody))
                            {
                                continue;
                            }

                            rProofTouch.Add(cs[k].attachedRigidbody);
                            aBoom.Play();
                        }

                        //火焰筒筒
                        foreach (Rigidbody rbTemp in rProofTouch)
                        {
                            // Impulse of 0.3 within radius 0.5 with upward modifier 1. The flame
                            // is stopped inside this loop, so it stays lit when no body was found.
                            rbTemp.AddExplosionForce(0.3f, gmeFireCloud.transform.position, 0.5f, 1, ForceMode.Impulse);
                            gmeZhuFire.GetComponent<ParticleSystem>().Stop();
                        }
                    }
                }
            }
        }

        //光效火焰
        if (psFireCloud.isPlaying)
        {
            gmeLight.SetActive(true);
            fLightTime += Time.deltaTime;

            // At 0 s green is 119/255 and intensity 6; at 1.5 s they are 172/255 and 3; at 3 s,
            // 225/255 and 0.
            lFire.color = new Color(1, (106 * fLightTime / 3 + 119) / 255, 36 / 255f);
            lFire.intensity = 6 * (1 - fLightTime / 3);
        }
        else
        {
            gmeLight.SetActive(false);
            // Resetting the timer makes the next cloud start at full brightness.
            fLightTime = 0;
        }
    }
    /// <summary>
    /// Calls Lab3D.Init1 and then loads the scene again, so Start runs anew and refills the bottle.
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene("chu_043_S");
    }
}
