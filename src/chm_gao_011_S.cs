/*
 * Prepares a chemistry scene that holds a bottle and a culture dish. Awake loads the scene's
 * language strings, and Start reads them for the button text and the opening message. Start also
 * sets the page title and notes keys and the camera slot 1 parameters. It then scans the shared
 * Lab3D.labObjs list, matching entries to the two Inspector-assigned objects by reference. The
 * bottle gets every menu entry hidden and 0.40 of a reagent preloaded, while the dish has its menu
 * switched off. CXSY clears pour links, reinitialises Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景访问类：光口瓶、培养皿
/// </summary>
public class chm_gao_011_S : MonoBehaviour
{
    public GameObject gmeGuangKouPing;       //光口瓶
    public GameObject gmePeiYangMin;         //培养皿

    /// <summary>
    /// These are filled in Start only when a matching entry is found in Lab3D.labObjs; otherwise
    /// they stay null.
    /// </summary>
    private LabObjectChem labGuangKouPing;   //光口瓶
    private LabObjectChem labPeiYangMin;   //培养皿

    public GameObject buttonCXSY;            //初心试验按钮（此变量在场景对象中赋值）
    void Awake()
    {
        // This must run before Start, whose languagesDic lookups depend on these strings.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);//加载语言
    }

    // Use this for initialization
    void Start()
    {

        //========================================
        //**场景通用部分
        //**初心试验按钮
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        Lab3D.mouseState = MouseState.None;               //鼠键用于创新实验
        //**焦点函数相机参数1
        Lab3D.currentSceneTitleName = "Title_CHMJG_GAO_011_2";//当前页标题
        Lab3D.currentSceneNotesName = "Notes_CHMJG_GAO_011_2";//当前页操作提示内容
        //----------------------------------------
        Lab3D.currentSceneName = "chm_gao_011_SY";
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["cxsyText"];
        //相机参数
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.22f, -0.46f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.18f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        // This reads the slot 1 values assigned just above, so they must be set first.
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera The Scene").GetComponent<Camera>(), 1);

        //========================================
        //**非通用部分
        Lab3D.titleNamePY = "Title_CHMJG_GAO_011_1";//培养皿提示

        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeGuangKouPing)   //如果是光口瓶
            {
                //忽略Menu
                for(int i = 0; i < lab.labMenu.iCount; i++)   //遍历每一个菜单
                {
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;   //菜单不可点击
                }
                labGuangKouPing = lab as LabObjectChem;   //强制转化
                //1、预设试剂瓶中试剂
                labGuangKouPing.chemContainer.AddYP("CWRW_gao_010033", 0.40f);  //间戊二烯
            }
            else if (lab.gmeObj == gmePeiYangMin)   //如果是培养皿
            {
                //2、关闭加试剂菜单
                labPeiYangMin = lab as LabObjectChem;   //强制转化
                // Unlike the bottle, the dish's menu is disabled as a whole rather than entry by
                // entry.
                labPeiYangMin.isMenuEnable = false;    //菜单不可点击
            }

        }
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["cxsksyText"],
        Lab3D.languagesDic["tstishiText"]);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 初心试验（按钮和菜单）
    /// </summary>
    public void CXSY()
    {
        //清空所有当前化学液体的倾倒关系，瓶身复位
        Lab3D.RemoveAllLinkeds();
        //初心初始化
        Lab3D.Init1();
        //加载初心试验页
        SceneManager.LoadScene("chm_gao_011_SY");
    }

}
