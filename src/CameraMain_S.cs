/*
 * Sets up the main camera. Awake acts only when the script sits on the object named Camera_Left:
 * it sets global lighting and reflection values, clears the Lab3D debug string and four Lab3D
 * state flags, records the screen size, keeps the camera off any stereo eye, and makes sure a
 * _JDUIMgr_S component is attached. The other fields hold camera movement speeds, mouse and touch
 * tracking values, UI object references and frame-rate counters for this partial class. The static
 * fields share view mode and selection state across every instance. Win32 window functions are
 * declared for native window control on Windows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DG.Tweening;

public partial class CameraMain_S : MonoBehaviour
{
    private float screenWidth;
    private float screenHeight;

    private float cameraDistance3 = 0.0f;
    /// <summary>
    /// The speed_ values start with their sign fixed here (speed_FY and speed_SF positive, the rest
    /// negative), and each paired step_ value starts at zero.
    /// </summary>
    private float speed_SP = -6.0f;
    private float step_SP = 0.0f;
    private float speed_FY = 6.0f;
    private float step_FY = 0.0f;
    private float speed_SF = 2.0f;
    private float speed_ALP = -3.0f;
    private float step_ALP = 0.0f;
    private float speed_AUP = -3.0f;
    private float step_AUP = 0.0f;
    private float speedLeftArrow = 0.0f;
    private float speedUpArrow = 0.0f;
    private float speedFrontArrow = 0.0f;

    private float fFrameRate;

    public bool isMengTaiQi;
    public bool isMengTaiQiing;
    private float fMTQStartTime;
    public Vector3 MTQPosition;
    private Vector3 MTQDistance;

    private GameObject TCControlPlane;
    private GameObject gmeCanvasHomeTongBu;
    public GameObject gmeCanvas;
    private GameObject gme_CanvasMain;
    private GameObject gme_CanvasMain_VR;
    private GameObject gme_CanvasNotes;
    private GameObject gmeCanvasNotesTop;
    private GameObject gmeCanvasNotesSub1;
    public GameObject gmePanelQiJianXiang;
    private GameObject gmeScrollbarQJX;
    private GameObject gmePanelQJXButtons;
    private GameObject gmeObjCreating;
    private GameObject gmeTextDebug;
    public GameObject gmePanelPopMenu;

    private GameObject gmeTcpClient;
    private GameObject gmeSellaViaHomeServer;
    private Transform panelCommonButtons = null;

    private GameObject gmeCanvas_VR_1;
    private GameObject gmeCanvas_VR_2;
    public GameObject gmePanelPopMenu_VR;
    public GameObject gmePanelPopMenu_VR_2;

    /// <summary>
    /// Static, so one shared value serves every CameraMain_S instance and can be read by other
    /// classes without a reference to this component.
    /// </summary>
    public static GameObject hitObjByMouse;
    public static GameObject gmeCameraMain;
    private GameObject gmeCameraMainRight;
    private GameObject gmeTextDevelopState;
    public GameObject gmeTCBoxA;

    private Camera cameraMain;

    private GameObject L_Cam;
    private GameObject R_Cam;
    private GameObject L_Mouse;
    private GameObject R_Mouse;
    private GameObject RendCame;
    private Camera L_E;
    private Camera R_E;
    private bool MyModel;
    /// <summary>
    /// These static mode flags are shared by all instances, so a change made through one camera
    /// object is seen through every other.
    /// </summary>
    public static bool Is3D;
    public static bool IsVR;
    public static bool IsReady;
    public static bool IsVRUI;
    public static float TriggerFree;
    private int i = 0;
    private GameObject ShowText;
    private GameObject UI_End;
    private GameObject UI_3D;
    private GameObject UI_Dis;
    private GameObject UI_Cam;
    private GameObject UI_View;
    private GameObject UI_Show;
    private GameObject Mouse3D;
    private GameObject Cl_UICamera;
    private GameObject L_UI;
    private GameObject R_UI;
    private GameObject Cl_CavMainCamer;

    public static string NowShowModel;
    public static bool IsChange = false;

    private GameObject EnveManger;

    private GameObject gmeLabRoom;
    private GameObject gmeOutSide;
    private GameObject gmePlaneBlackboard;
    private GameObject PlaneBackUI;

    private float relativeX;
    private float relativeY;
    private bool isFirstMouseDown;
    private bool isFirstMove;
    public bool isFirstUpdate;
    private bool isPanelBottomLocked;
    private bool isPanelBottomShowed;
    private bool isGloabCreating;
    private bool isRaycastObject;
    private bool isTmpUseGravity;
    private bool isTmpKinematic;
    private float tmpMouseX;
    private float tmpMouseY;
    private float tmpOldMouseX;
    private float tmpOldMouseY;
    private int iTouchCount_Old;
    private float fTouchDistanceAll_Old;
    private float fTouchDistanceAll_Oldest;
    private float fTouchDistanceALL_Now;
    private Vector2 vctFingersPosition_Old;
    private Vector2 vctFingersPosition_Now;
    private Vector2 lastTouchPos1;
    private Vector2 lastTouchPos2;
    private Vector3 vctCameraMainPosition_Before_Zoom_By_Touch;
    private Vector3 RayCastPoint;
    private Vector3 RayCastPointToPosition;
    private Vector3 oldPositionUsedByMove;
    private Vector3 relativeByHit;
    private Vector3 hitoffset;
    private Vector3 tmpPopMenuPosition;
    private Vector3 LefeLow;
    private GameObject selectedRootGameObject;
    private GameObject gmeVRYTJ;
    private string labName;
    /// <summary>
    /// Until something assigns it, this static field holds default(DateTime), which is
    /// DateTime.MinValue.
    /// </summary>
    public static DateTime limitTime;
    private bool isFirstTouchCount_2;
    private bool isFirstTouchCount_1;
    private float fTouchTime;
    private bool is_LeftButtonUp_By_Touch;
    private bool isTouchMoved;
    private Vector2 vctTouchPosition;
    private bool isFirstClickUI;
    public Rect screenPosition;
    private int initAntiAliasing_OS_WINDOWS;
    private int initAntiAliasing_OS_ANDROID;
    private int initAntiAliasing_WEBGL;
    private float updateInterval;
    private float updateCount_Frame;
    private double lastInterval;
    private int frames;
    private float fps;
    private List<float> list_fps;
    private bool isCheck_Frame;
    private int curState_Frame;
    private int curCount_Frame;
    private static ChangeFrame mp;
    private static ChangeQuality mq;

    /// <summary>
    /// The user32 imports exist only on Windows; calling any of them on another platform fails at
    /// the call with DllNotFoundException, while declaring them costs nothing.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    private static extern IntPtr SetWindowLong(IntPtr hwnd, int _nIndex, int dwNewLong);

    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    private static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

    [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
    private static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll", EntryPoint = "MoveWindow", CharSet = CharSet.Auto)]
    public static extern int MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool BRePaint);

    /// <summary>
    /// Writes the window's screen bounds into the RECT passed by reference and returns false if the
    /// call fails.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
    private static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

    /// <summary>
    /// NoInlining stops the JIT from folding Awake into a caller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Other objects that carry this script, such as a second eye camera, return here, so the
        // global render settings and Lab3D resets below come only from Camera_Left.
        if (base.gameObject.name != "Camera_Left")
        {
            return;
        }

        RenderSettings.reflectionIntensity = 1.0f;
        // Channel values are divided by 255 to get Unity's 0 to 1 range, so 151 becomes about
        // 0.592 and 150 about 0.588.
        RenderSettings.ambientLight = new Color(151.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f, 1.0f);
        RenderSettings.ambientIntensity = 0.5f;
        RenderSettings.reflectionBounces = 2;
        // With no skybox material assigned, nothing is drawn as a skybox.
        RenderSettings.skybox = null;

        Lab3D.strDebug = "";

        // Screen size is read once here; these fields do not follow a later window resize unless
        // they are set again.
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // All four flags start false on each load of this camera.
        Lab3D.isDogCommon = false;
        Lab3D.isDogOpened = false;
        Lab3D.isDogFound = false;
        Lab3D.isUnlocked = false;

        // StereoTargetEyeMask.None makes this camera render to the normal display instead of to an
        // XR headset eye.
        GetComponent<Camera>().stereoTargetEye = StereoTargetEyeMask.None;

        // The presence check keeps a _JDUIMgr_S already on the object from being duplicated.
        if (!base.gameObject.GetComponent<_JDUIMgr_S>()) {
            base.gameObject.AddComponent<_JDUIMgr_S>();
        }
    }
}
