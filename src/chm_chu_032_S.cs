/*
 * Sets up a Unity chemistry lab scene: Start records scene metadata and camera defaults in Lab3D,
 * then finds the beaker and test tube in Lab3D.labObjs and fills them with starting reagents, and
 * CXSY restarts the experiment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class chm_chu_032_S : MonoBehaviour
{
    /// <summary>
    /// 绑定烧杯和试管模型
    /// </summary>
    public GameObject gmeShaoBei100, gmeShiGuan;
    /// <summary>
    /// 实验器械
    /// </summary>
    LabObjectChem labShaoBei100, labShiGuan;


    /// <summary>
    /// 水的位置
    /// </summary>
    float waterDis;
    /// <summary>
    /// 是否开始倾倒
    /// </summary>
    bool isStartSend = false;

    // Use this for initialization
    void Start()
    {
        Lab3D.currentSceneName = "chm_chu_032_S";
        Lab3D.currentSceneTitleName = "紫色石蕊遇酸碱溶液变色及与金属氧化物反应";


        Lab3D.currentSceneNotesName = "实验开始前，取五支试管，分别编号为1、2、3、4、5，在各试管中分别倒入紫色石蕊溶液10滴，然后各加入纯水10ml、稀盐酸10ml、氢氧化钠溶液10ml、碳酸钠溶液10ml、碳酸氢钠溶液10ml，观察现象。取两支试管，在试管中分别加入稀盐酸10ml和氢氧化钠溶液10ml，然后在一支试管中逐滴滴入足量氢氧化钠溶液后再滴入足量稀盐酸；另一支试管中逐滴滴入足量稀盐酸后再滴入足量氢氧化钠溶液，观察到先变蓝色，再变红色。取另一盛有足量稀盐酸的初始试管，逐滴滴入足量氢氧化钠溶液，其先变红色，后变蓝色。";
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255.0f, 80 / 255.0f, 80 / 255.0f, 1);
        Lab3D.titleNamePY = "拼音";
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        // Called only after the camera fields above are assigned.
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);


        // Objects are matched by GameObject reference, and any item matching neither field is
        // skipped.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShaoBei100)
            {
                labShaoBei100 = item as LabObjectChem;
                labShaoBei100.chemContainer.AddYP("氢氧化钠溶液", 0.5f);
            }
            else if (item.gmeObj == gmeShiGuan)
            {
                labShiGuan = item as LabObjectChem;
                // The acid is added in millilitres and the litmus in grams.
                labShiGuan.chemContainer.AddYP_By_ml("氯化氢溶液", 5);
                labShiGuan.chemContainer.AddYP_By_g("紫色石蕊试液", 3.5f);
            }
        }


        isStartSend = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void CXSY()
    {
        Lab3D.Init1();
        // Reloading this scene runs Start again, which refills the reagents.
        SceneManager.LoadScene("chm_chu_032_S");
    }
}
