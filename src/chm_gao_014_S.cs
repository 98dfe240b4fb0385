/*
 * Sets up one chemistry scene and then watches it. Start places the camera, sets the scene names,
 * finds the three lab objects by their GameObject, fills them with starting substances and shows
 * the first message. Update then polls the beaker's contents until a "fentai" entry appears, sets
 * isHaveFenTai and shows the second message. After that, LateUpdate tints the beaker's liquid from
 * its pH every frame. CXSY resets Lab3D and reloads the same scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_014_S : MonoBehaviour
{
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShaoBei; //水杯

    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
    LabObjectChem labShaoBei;  //烧杯
    /// <summary>
    /// Update sets this flag and nothing clears it, so the beaker scan stops after the first frame
    /// that finds the substance.
    /// </summary>
    bool isHaveFenTai=false;   //烧杯中有酚酞
    Material liquidMat;

    public GameObject buttonCXSY;
    /// <summary>
    /// Awake runs before Start, and Start reads its message texts from languagesDic.
    /// </summary>
    void Awake()
    {
        //加载多语言
        Lab3D.LoadLanguages("chm_gao_014_S");

    }
    string step2;
    string content2;
    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }
    private void Start()
    {
        //摄像机坐标
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.15f, -0.35f);
        //观察物体坐标
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.13f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        //背景颜色
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 255 / 255f);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
        //场景名称设置
        Lab3D.currentSceneName = "chm_gao_014_S";
        Lab3D.currentSceneTitleName = "Experiment22_zitle";
        Lab3D.currentSceneNotesName = "chm_gao_009_M_zitle_notes";
        Lab3D.titleNamePY = "chm_gao_014_S_titleNamePY";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector3(-46.6f,0,0);
        // Update and LateUpdate use labShaoBei and liquidMat without null checks, so gmeShaoBei
        // must match the gmeObj of one entry in Lab3D.labObjs.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShaoBei)
            {
                labShaoBei = item as LabObjectChem;
                //实验中此烧杯不能呼出菜单栏
                labShaoBei.isMenuEnable = false;
                labShaoBei.chemContainer.AddYP( "al2o3",4);
                //设置水杯中液体
                liquidMat = Lab3D.GetChildGameObjectByName(gmeShaoBei, "wbVolume").GetComponent<MeshRenderer>().material;
            }
            else if (item.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = item as LabObjectChem;
                labShiJiPing.chemContainer.AddYP( "al", 2);
                labShiJiPing.chemContainer.AddYP( "al2o3", 3);
                //实验中此瓶不能呼出菜单栏
                labShiJiPing.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = item as LabObjectChem;
                //加入铝
                labShiJiPingDiGuan.chemContainer.AddYP( "al", 0.01f);
                //加入氧化铝Al2O3
                labShiJiPingDiGuan.chemContainer.AddYP( "al2o3", 0.15f);
            }
        }
        Lab3D.mouseState = MouseState.None;
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_014_S.step1"], Lab3D.languagesDic["chm_gao_014_S.content1"]);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chm_gao_014_S.CXSY"];
        // These texts are cached here because Update shows them later, when the beaker condition
        // is met.
        step2 = Lab3D.languagesDic["chm_gao_014_S.step2"];
        content2 = Lab3D.languagesDic["chm_gao_014_S.content2"];
    }
    private void LateUpdate()
    {
        if (isHaveFenTai)
        {
            // Color.Lerp clamps t to the range 0 to 1. A pH of 7 or lower gives the pale colour
            // and a pH of 10 or higher gives the magenta one. A pH of 8.5 gives t = 0.5, halfway
            // between the two.
            liquidMat.color = Color.Lerp(new Color(180/255f, 198/255f, 204/255f, 50/255f), new Color(150/255f, 0/255f, 115/255f, 140/255f), (labShaoBei.chemContainer.GetPH() - 7) / 3);
        }
    }
    void Update()
    {
        if (!isHaveFenTai)
        {
            // The beaker's yp list is scanned by name on every frame until the flag is set.
            for (int i = 0; i < labShaoBei.chemContainer.yp.Count; i++)
            {
                if (labShaoBei.chemContainer.yp[i].name=="fentai")
                {
                    isHaveFenTai = true;
                    _MessageTiShi_S._instance.ShowMessage(step2, content2);
                }
            }
        }
    }
    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        // RemoveAllLinkeds and Init1 run before LoadScene, so the reloaded scene's Start works on
        // the Lab3D state that these calls reset.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("chm_gao_014_S");
    }
}
