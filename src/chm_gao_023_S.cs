/*
 * Sets up a chemistry lab scene. Awake loads the scene's language strings, and Start places the
 * camera, records the scene names and fills three containers found among Lab3D.labObjs with
 * reagents, then labels the button from the loaded strings. Each frame, Update looks up the
 * Ca(OH)2 index in the second tube's container. Once that index is known, LateUpdate fades the
 * tube's liquid colour over two seconds. CXSY resets Lab3D state and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_023_S : MonoBehaviour
{
    public GameObject gmeShiGuan_1;
    public GameObject gmeShiGuan_2;
    public GameObject gmeShiJiPing;

    private LabObjectChem labShiJiPing;
    private LabObjectChem labShiGuan_1;
    private LabObjectChem labShiGuan_2;

    private GameObject liquid;
    private float timerRed;

    public GameObject buttonCXSY;
    public int iDianRanState;
    private int isTrue;
    private bool HaveSolid;

    private int index_gt = -1;
    private float time_Lz;
    private float chenDian;
    private float changColorTimer;

    void Awake()
    {
        // Runs before Start, so languagesDic is already filled when Start reads the button label
        // from it.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }

    void Start()
    {
        #region 第一步: 实验初始化  相机位置和视角，背景颜色，场景名称等信息

        //设置默认视角的位置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.19f, -0.41f);
        //设置锁定视角的位置
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.16f, 0);
        //设置默认相机的初始焦距
        Lab3D.labScene.initfieldOfView1 = 60;
        //设置默认背景颜色
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        //初始化相机
        Lab3D.labScene.initCamrea(GameObject.Find("UI/UI_LookAt").GetComponent<Camera>(), 1);
        #endregion

        #region 第二步: 保存场景名称

        //当前场景名称
        Lab3D.currentSceneName = "chm_gao_023_S";
        Lab3D.currentSceneTitleName = "镁带在二氧化碳中燃烧";

        Lab3D.currentSceneNotesName = "Chem_飘带在二氧化碳中燃烧操作演示Note.pdf";

        Lab3D.titleNamePY = "";

        #endregion

        //更改UI显示的位置
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        #region 第三步: 实验初始化

        // Matches each registered lab object against the three inspector objects to cache their
        // LabObjectChem views; Update and LateUpdate depend on labShiGuan_2 and liquid being set
        // in this loop.
        foreach (var v in Lab3D.labObjs)
        {
            #region 实验一 的 初始状态

            //第一部分：初始化配置各个容器中的药品
            if (v.gmeObj == gmeShiGuan_1)
            {
                labShiGuan_1 = v as LabObjectChem;
                //试管中加入固体Mg
                labShiGuan_1.chemContainer.AddYP("Mg", 0.02f);
                //加入 CO2
                labShiGuan_1.chemContainer.AddYP("CO2", 0.3f);
                //实验操作步骤中的初始值
                for (int i = 0; i < v.labMenu.iCount; i++)
                {
                    // Hides every menu entry of the tube except index 2, which keeps whatever
                    // state it already had.
                    if (i != 2)
                    {
                        v.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
            }
            else if (v.gmeObj == gmeShiGuan_2)
            {
                labShiGuan_2 = v as LabObjectChem;
                labShiGuan_2.chemContainer.AddYP("Ca(OH)2", 0.02f);
                labShiGuan_2.chemContainer.AddYP("CO2", 0.3f);
                //实验操作步骤中的初始值
                for (int i = 0; i < v.labMenu.iCount; i++)
                {
                    if (i != 2)
                    {
                        v.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
                // The tinted mesh is this named child of the second tube; LateUpdate changes its
                // material colour every frame after the index is found.
                liquid = Lab3D.GetChildGameObjectByName(gmeShiGuan_2, "54_Liquid");
            }
            else if (v.gmeObj == gmeShiJiPing)
            {
                //让试剂瓶的菜单不可用
                v.isMenuEnable = false;
                labShiJiPing = v as LabObjectChem;
                //实验装置的初始值
                labShiJiPing.chemContainer.AddYP("SiO2", 0.08f);
                labShiJiPing.chemContainer.AddYP("CO2", 2f);
            }

            #endregion
        }

        //将鼠标键盘的标识设置为默认值
        Lab3D.mouseState = MouseState.None;
        #endregion

        #region 第五步: UI界面初始化

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Lab_HXChem036"];
        #endregion
    }

    private void LateUpdate()
    {
        // The fade runs once Update has found the Ca(OH)2 index.
        if (index_gt == -1)
        {
            return;
        }
        //动画
        if (changColorTimer < 2)
        {
            // changColorTimer counts seconds from the first frame the index is known, and dividing
            // by 2 turns it into a 0 to 1 lerp factor, so after 1 s the colour is halfway between
            // the two Color32 values.
            changColorTimer += Time.deltaTime;
            liquid.GetComponent<MeshRenderer>().material.color = Color.Lerp(new Color32(0xc9, 0x82, 0x15, 0x73), new Color32(0x82, 0, 0, 0xc8), changColorTimer / 2f);
        }
        else
        {
            // Holds the end colour, the same value as the lerp target (0x82 = 130, 0xc8 = 200),
            // once two seconds have passed.
            liquid.GetComponent<MeshRenderer>().material.color = new Color32(130, 0, 0, 200);
        }
    }

    void Update()
    {
        if (index_gt == -1)
        {
            // Queried every frame until it returns something other than -1; LateUpdate only uses
            // the stored value as a found or not-found flag.
            index_gt = labShiGuan_2.chemContainer.GetYPIndex("Ca(OH)2");
        }
    }
    public void CXSY()
    {
        // Clears links and resets Lab3D before reloading, because Lab3D's static state is kept
        // across LoadScene.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName); //重新加载当前实验
    }

}
