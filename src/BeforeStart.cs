/*
 * Runs at startup to pick and load a scene. Awake reads the scene name from the first command-line
 * argument and sets up shared ray-origin and keyboard state. Start restyles the debug text and, on
 * the first load in the process, shows an opaque background mask. Half a second of real time
 * later, Update runs a one-time check that either shows a close message and fades the mask out, or
 * loads a scene: the requested one if it is a demo lab, otherwise Home. Static fields keep the
 * requested scene and the first-load flag across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class BeforeStart : MonoBehaviour
{
    [Header("操作方式")]//VR 
    public GameObject eventSystem;
    public GameObject pico, actionOne, wave , nvr,rhinoX;
    public Font arial;
    //平移 VR View的位置


    public Transform VRCanvasPos;

    int moveState;
    bool isFirstUpdate;
    //scene
    static string scene_Load;
    List<string> yanShiName = new List<string>();
    /// <summary>
    /// True only until the first Start finishes, so the mask opens once per process.
    /// </summary>
    static bool isFirstLoad;

    Coroutine ct_LoadScene;

    /// <summary>
    /// Cutoff compared with DateTime.Now in FirstUpdate_Encryption; on or after it, no scene is
    /// loaded.
    /// </summary>
    private DateTime LimitTime { get { return new DateTime(2021, 7, 1); } }





    private void Awake()
    {
        Awake_SceneMgr();

        // Creates the shared ray origin only when none exists, so later instances reuse the same
        // object.
        if (!ShowLine.RayOrigin)
        {
            ShowLine.RayOrigin = new GameObject();
            ShowLine.RayOrigin.transform.position = Vector3.zero;
        }

        InputFieldMagnger.isFollow = false;//设置 键盘 不会 随着 物体 策划而 移动

        // Falls back to a scene object named attachedCamera; if none is found, reading .transform
        // throws.
        if (null == VRCanvasPos)
        {
            VRCanvasPos = GameObject.Find("attachedCamera").transform;
        }
    }

    void Start()
    {
        Start_OperationMode();

        Start_UI();

        Start_Mask();

        // Start time for Update's half-second delay; realtimeSinceStartup ignores Time.timeScale.
        time = Time.realtimeSinceStartup;

        // Cleared after Start_Mask has read it, so later BeforeStart instances skip the mask.
        isFirstLoad = false;
    }


    private void Update()
    {
        // Example: with Start at 3.2 s, the first frame after 3.7 s runs FirstUpdate_Encryption,
        // and the flag stops it from running again.
        if (isFirstEncryptionUpdate && Time.realtimeSinceStartup - time > 0.5f)
        {
            isFirstEncryptionUpdate = false;
            FirstUpdate_Encryption();
        }

        text_StrDebug.text = Lab3D.strDebug;

        Update_Encryption();
    }

    #region UI
    [Header("UI显示")]
    public GameObject canvasMain;
    public Text text_StrDebug;
    public GameObject panel_Background;

    bool isMask = false;

    GameObject mask_VR;
    private readonly Color color_Background_PC = new Color(0, 0, 0, 1);
    private readonly Color color_Background_VR = new Color(0, 0, 0, 1);
    //渐变时间
    float time_Fade = 0.3f;

    Coroutine ct_Fade_PC, ct_Fade_Pico;

    string preTitle;

    /// <summary>
    /// Centres the debug text at half scale and lets it overflow instead of wrapping, so long
    /// Lab3D.strDebug messages stay visible.
    /// </summary>
    void Start_UI()
    {
        RectTransform rectTransform = text_StrDebug.GetComponent<RectTransform>();
        Vector2 center = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMax = center;
        rectTransform.anchorMin = center;
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.localScale = new Vector3(0.5f, 0.5f, 1);

        Text text = text_StrDebug.GetComponent<Text>();
        text.color = Color.yellow;
        text.fontSize = 28;
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        text.verticalOverflow = VerticalWrapMode.Overflow;
    }

    #endregion

    #region 操作方式
    void Start_OperationMode()
    {
    }

    void Switch2VRMode()
    {

        Camera camera;
        camera = this.GetComponent<Camera>();
        if (camera != null)
        {
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.cullingMask = 0;
            camera.backgroundColor = color_Background_PC;
        }

        canvasMain.transform.position = new Vector3(0, 0.781f, 0.672f);
        canvasMain.transform.localScale = new Vector3(0.0035f, 0.0035f, 1);
        canvasMain.GetComponent<GraphicRaycaster>().enabled = false;

        Canvas canvas = canvasMain.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.WorldSpace;
        canvasMain.AddComponent<WorldCanvasRaycast>();

        eventSystem.GetComponent<StandaloneInputModule>().enabled = false;
        eventSystem.AddComponent<VRInputModule>();
        eventSystem.AddComponent<VRPointer>();
    }

    #endregion

    #region 加密

    /// <summary>
    /// Stores the received string as the device ID in Lab3D unchanged.
    /// </summary>
    public void AndroidGetMessage(string strEnCodeMessage) //与硬件进行数据交互
    {
        Lab3D.strDeviceID = strEnCodeMessage;
    }

    bool isFirstEncryptionUpdate = true;

    void FirstUpdate_Encryption() //加密
    {
        // A failure reading the data path is only logged; the expiry check and scene loading still
        // run.
        try
        {
            Lab3D.str_Application_persistentDataPath = Application.persistentDataPath;
        }
        catch (Exception)
        {
            Debug.LogError("红外触摸屏注册失败请重新启动此应用");
        }

        // Once the cutoff is reached, shows the close message, hooks the quit button, fades the
        // mask and returns, so EnterScene never runs.
        if (DateTime.Now >= LimitTime)
        {
            Lab3D.ShowMessageBoxForClose("提示", "试用期已经到了您可以选择购买正版", 0, null);

            GameObject jiaMiPanel = GameObject.Find("jiaMiPanel");
            if (jiaMiPanel != null)
            {
                // Needs a child named quit with a Button, otherwise this line throws.
                jiaMiPanel.transform.Find("quit").GetComponent<Button>().onClick.AddListener(delegate () //添加退出按钮事件
                {
                    Application.Quit();
                    Debug.Log("退出按钮被点击！");
                });
            }
            CloseMask();
            return;
        }

        EnterScene();
    }

    int i = 0;

    float time;

    void Update_Encryption() //加密 更新
    {
    }

    #endregion

    #region SceneMgr
    void Awake_SceneMgr()
    {
        // Element 0 is the executable path, so the scene name is element 1; with no extra argument
        // scene_Load stays empty.
        string[] args = Environment.GetCommandLineArgs();
        if (args.Length <= 1)
        {
            return;
        }
        scene_Load = args[1];
    }

    void EnterScene()
    {
        string mes = scene_Load;

        // An empty name loads Home asynchronously; the stored coroutine keeps a second call from
        // starting another load.
        if (mes == string.Empty)
        {
            if (ct_LoadScene == null)
            {
                ct_LoadScene = StartCoroutine(Ct_LoadScene());
            }
            return;
        }
        Partial_LoadLabScene(mes);
    }

    IEnumerator Ct_LoadScene()
    {
        AsyncOperation asyncOperation;

        asyncOperation = SceneManager.LoadSceneAsync(Partial_GetHomeScene());
        // Lets the loaded scene activate as soon as it finishes loading.
        asyncOperation.allowSceneActivation = true;
        yield return null;
    }


    #endregion

    #region 字符串
    string Partial_GetHomeScene()
    {
        return "Home";
    }

    /// <summary>
    /// Builds the list of demo lab names from Chm_Chu_Labs, then loads mes if it is in that list
    /// and Home otherwise. Example: a name that is not a demo lab falls through to Home.
    /// </summary>
    void Partial_LoadLabScene(string mes)
    {
        bool isExitScene = false;
        Chm_Chu_Labs.init();

        yanShiName.Clear();
        for (int i = 0; i < Chm_Chu_Labs.labCount; i++)
        {
            if (true != Chm_Chu_Labs.isDemo[i])
            {
                continue;
            }
            yanShiName.Add(Chm_Chu_Labs.strUnityNO[i]);
        }

        // Already in the requested scene: returns before Lab3D.Init and before any reload.
        if (SceneManager.GetActiveScene().name == mes)
        {
            return;
        }
        Lab3D.Init();

        //检查这个模型
        for (int i = 0; i < yanShiName.Count; i++)
        {
            if (mes != yanShiName[i])//不是这个模型
            {
                continue;
            }
            Lab3D.RemoveAllLinkeds();
            SceneManager.LoadScene(mes);
            isExitScene = true;
        }

        if (isExitScene) return;

        Lab3D.RemoveAllLinkeds();
        SceneManager.LoadScene(Partial_GetHomeScene());
    }
    #endregion

    #region Mask
    /// <summary>
    /// Runs once per domain, before any instance exists, and sets the values the first Start relies
    /// on.
    /// </summary>
    static BeforeStart()
    {
        scene_Load = string.Empty;
        isFirstLoad = true;
    }

    void Start_Mask()
    {
        if (!isFirstLoad)
        {
            return;
        }
        isMask = true;
        OpenMask_PC();
    }

    void CloseMask()
    {
        if (!isMask)
        {
            return;
        }
        isMask = false;
        CloseMask_PC(true);
    }

    /// <summary>
    /// Turns raycastTarget off so the opaque mask does not block UI clicks beneath it.
    /// </summary>
    void OpenMask_PC()//用于第一次打开面板
    {
        panel_Background.GetComponent<Image>().color = color_Background_PC;
        panel_Background.SetActive(true);
        panel_Background.GetComponent<Image>().raycastTarget = false;
    }

    void CloseMask_PC(bool isFade)
    {
        if (isFade)
        {
            ct_Fade_PC = StartCoroutine(Ct_FadeEnter_PC(time_Fade));
        }
        else
        {
            panel_Background.SetActive(false);
        }
    }

    /// <summary>
    /// Alpha falls linearly from 1 to 0 over time_Fade seconds; with 0.3 s, after 0.15 s alpha is
    /// 0.5. When the loop ends, alpha is forced to exactly 0 and the panel is deactivated.
    /// </summary>
    IEnumerator Ct_FadeEnter_PC(float time_Fade)
    {
        Color color;
        float time_Add = 0;
        Image image;

        image = panel_Background.GetComponent<Image>();
        image.color = color_Background_PC;
        while (time_Add < time_Fade)
        {
            color = color_Background_PC;
            color.a = 1 - time_Add / time_Fade;
            image.color = color;
            yield return new WaitForEndOfFrame();
            time_Add += Time.deltaTime;
        }
        color = color_Background_PC;
        color.a = 0;
        image.color = color;

        panel_Background.SetActive(false);
    }

    #endregion

    #region 协程工具
    /// <summary>
    /// Calls fun after the delay or at the end of the frame; a null fun is skipped.
    /// </summary>
    IEnumerator Ct_WaitForSeconds(float time, Fun fun)
    {
        yield return new WaitForSeconds(time);
        if (null != fun)
        {
            fun();
        }
    }
    IEnumerator Ct_EndFrame(Fun fun)
    {
        yield return new WaitForEndOfFrame();
        if (null != fun)
        {
            fun();
        }
    }
    delegate void Fun();

    #endregion

    /// <summary>
    /// Restores the shared keyboard flags that this object changes for its lifetime.
    /// </summary>
    private void OnDestroy()
    {
        InputFieldMagnger.isFollow = true;
        VRKeyBoard.isLookAt = true;
        if (mask_VR)
        {
            mask_VR.SetActive(false);
        }
    }

    #region Application
    private void OnApplicationQuit()
    {
        // Erases every saved PlayerPrefs key and requests a windowed 1600×900 resolution on quit.
        PlayerPrefs.DeleteAll();
        Screen.SetResolution(1600, 900, false);
    }
    #endregion
}
