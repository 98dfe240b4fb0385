/*
 * Sets up one chemistry lab scene and runs a dissolving reaction in it. Start sets the camera and
 * scene names, then links each inspector-assigned GameObject to its wrapper in Lab3D.labObjs and
 * fills the bottles and beakers with their starting amounts. Each frame, Update passes every
 * chemical container to RongJieGasonline. Any container holding 烧杯2药品 turns its 氢氧化镁固体 into Mg2+
 * over time, and shaking it sets the shared bColorChange flag that tints its liquid. CSXY restarts
 * the scene.
 */
using DG.Tweening;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class chm_chu_054_S : MonoBehaviour
{
    public GameObject gmeShiGuanZhiJia; //试管架
    public GameObject gmeYaoChi; //药匙

    public GameObject gmeGuangKouPing1;  //广口瓶1
    public GameObject gmeGuangKouPing2;  //广口瓶2
    public GameObject gmeShaoBei1;   //烧杯1
    public GameObject gmeShaoBei2;   //烧杯2

    public GameObject gmeShiGuan1;   //试管1
    public GameObject gmeShiGuan2;   //试管2
    public GameObject gmeShiGuan3;   //试管3
    public GameObject gmeShiGuan4;  //试管4


    private LabObjectChem labYaoChi;

    private LabObjectChem labGuangKouPing1;
    private LabObjectChem labGuangKouPing2;
    private LabObjectChem labShaoBei1;
    private LabObjectChem labShaoBei2;

    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObjectChem labShiGuan4;


    /// <summary>
    /// The rack is kept as a plain LabObject because it needs no chemical container.
    /// </summary>
    private LabObject labShiGuanZhiJia;

    /// <summary>
    /// Shared by all containers and only ever set to true here, so once one shaken container sets
    /// it, every later container holding Mg2+ is tinted as well.
    /// </summary>
    private bool bColorChange = false;

    // Start is called before the first frame update
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        //镜头设置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);   //镜头初始位置
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);    //镜头对准的位置
        Lab3D.labScene.initfieldOfView1 = 60f;    //镜头聚焦度

        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);  //背景色调

        Lab3D.labScene.initCamrea(GameObject.Find("Cameraset").GetComponent<Camera>(), 1);//第一个参数为Camera;第二个参数是摄像机经过时间的速度,取0.1-1之间

        Lab3D.currentSceneName = "7-3-2";  //场景名
        Lab3D.currentSceneTitleName = "实验名称";  //实验名称

        Lab3D.currentSceneNotesName = "笔记名称"; //笔记名
        Lab3D.titleNamePY = "目标";  //目标名

        //从Base获取
        foreach (var labobj in Lab3D.labObjs)
        {
            // Wrappers are matched by GameObject reference; a field stays null if no wrapper in
            // the list points at its object.
            if (labobj.gmeObj == gmeShiGuanZhiJia)
            {
                labShiGuanZhiJia = labobj;
            }

            if (labobj.gmeObj == gmeYaoChi)
            {
                labYaoChi = labobj as LabObjectChem;
            }

            if (labobj.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = labobj as LabObjectChem;
                // The four test tubes are put into dissolving mode; RongJieGasonline turns this
                // off for any container that receives 烧杯2药品.
                labShiGuan1.chemContainer.isDissolving = true;
            }

            if (labobj.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labobj as LabObjectChem;
                labShiGuan2.chemContainer.isDissolving = true;
            }

            if (labobj.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = labobj as LabObjectChem;
                labShiGuan3.chemContainer.isDissolving = true;
            }

            if (labobj.gmeObj == gmeShiGuan4)
            {
                labShiGuan4 = labobj as LabObjectChem;
                labShiGuan4.chemContainer.isDissolving = true;
            }

            if (labobj.gmeObj == gmeGuangKouPing1)
            {
                labGuangKouPing1 = labobj as LabObjectChem;
                // These are the starting amounts, in the units AddYP keeps; the wide-mouth bottle
                // starts with 0.5 of solid for the reaction below.
                labGuangKouPing1.chemContainer.AddYP("氢氧化镁固体", 0.5f);
            }

            if (labobj.gmeObj == gmeGuangKouPing2)
            {
                labGuangKouPing2 = labobj as LabObjectChem;
                labGuangKouPing2.chemContainer.AddYP("广口瓶2药品", 0.2f);
            }

            if (labobj.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = labobj as LabObjectChem;
                labShaoBei1.chemContainer.AddYP("烧杯1药品", 3f);
                labShaoBei1.labRongQi.speedXiShuQD = 0.5f;
            }

            if (labobj.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = labobj as LabObjectChem;
                labShaoBei2.chemContainer.AddYP("烧杯2药品", 0.4f);
                labShaoBei2.labRongQi.speedXiShuQD = 0.5f;
            }
        }
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        LabObjectChem labobj;
        // Every frame scans the whole list; only objects whose name starts with "Chemical" and
        // that really are LabObjectChem are processed.
        foreach (var labobj1 in Lab3D.labObjs)
        {
            if (labobj1.name.StartsWith("Chemical"))
            {
                labobj = labobj1 as LabObjectChem;
                if (labobj != null)
                {
                    RongJieGasonline(labobj);
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RongJieGasonline(LabObjectChem labobj)
    {
        float XiaoShi = 0;
        // The reaction only starts once 烧杯2药品 has reached this container; without it nothing
        // changes.
        if (labobj.chemContainer.GetYPIndex("烧杯2药品") == -1)
        {
            return;
        }

        labobj.chemContainer.isDissolving = false;
        // The solid is moved to Mg2+ at 0.01 per second, scaled by frame time: at deltaTime 0.02
        // s, 0.0002 leaves the solid and the same amount is added as Mg2+.
        if (labobj.chemContainer.GetYPIndex("氢氧化镁固体") != -1 && labobj.chemContainer.yp_mol[labobj.chemContainer.GetYPIndex("氢氧化镁固体")] > 0)
        {
            XiaoShi = 0.01f * Time.deltaTime;
            labobj.chemContainer.AddYP("氢氧化镁固体", -XiaoShi);  //每秒减少0.01mol氢氧化镁固体
            labobj.chemContainer.AddYP("Mg2+", XiaoShi);
        }

        // With no Mg2+ yet, shaking has no visible effect.
        if (labobj.chemContainer.GetYPIndex("Mg2+") == -1)
        {
            return;
        }

        if (labobj.labRongQi.isZhenDang)
        {
            bColorChange = true;
        }

        if (bColorChange)
        {
            // Tints the named child mesh magenta (RGB 199, 12, 132) at alpha 50/255, so the colour
            // is mostly transparent.
            Lab3D.GetChildGameObjectByName(labobj.gmeObj, "子物体名称").GetComponent<MeshRenderer>().material.color = new Color(199f / 255f, 12f / 255f, 132f / 255f, 50f / 255f);
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CSXY()
    {
        // Lab3D.Init1 runs before the scene named in Start is reloaded.
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene("7-3-2");
    }
}
