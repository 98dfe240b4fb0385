/*
 * Configures a lab scene's camera and four container objects, then drives a paired screen and VR
 * animation from UI controls. Start finds each container in Lab3D.labObjs, fills it and locks it
 * in place, and the first Update hides room and board objects that only exist once the scene is
 * running. On later frames, while the slider is not held and the control panel is active, Update
 * copies the animation's progress into the slider and pauses at the end unless looping. Slider
 * callbacks do the reverse and seek both animators to the slider value. nowSpeed is the shared
 * speed that Play, OnPointUp and Update reapply after a pause or seek sets speed to zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class chm_gao_092_WeiGuan : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if several instances exist, the last one to wake wins.
    /// </summary>
    public static chm_gao_092_WeiGuan _instance;
    public GameObject gmeShaoBei;
    public GameObject gmeShaoBei2;
    public GameObject gmeShaoBei3;
    public GameObject gmeShaoBei4;
    /// <summary>
    /// Resolved in Start by matching gmeObj references; stays null if no lab object uses the
    /// matching GameObject.
    /// </summary>
    LabObjectChem labShaoBei;
    LabObjectChem labShaoBei2;
    LabObjectChem labShaoBei3;
    LabObjectChem labShaoBei4;

    Mesh mesh;
    public GameObject buttonHideWeiGuan;
    public bool isShowWeiGuan = false;
    public Animator animatorWeiGuan;
    public Animator animatorWeiGuan_VR;
    public GameObject gmeCtrol;
    public GameObject gmeTuShi;
    GameObject gmeLabRoom;
    GameObject gmeLabRoomSimple;
    GameObject gmeBlackBoard;
    Camera cameraMain;
    public GameObject gmeFloor;
    public GameObject gmeButtonPlay;
    public GameObject gmeButtonPause;
    public GameObject gmeButtonLoop;
    public GameObject gmeButtonLine;
    public DropdownEx dropdown;
    public Slider slider;
    /// <summary>
    /// True between OnPointDown and OnPointUp; while set, Update neither writes the slider nor
    /// restores speed, so a drag is not overwritten each frame.
    /// </summary>
    bool isClick = false;
    bool isLoop = false;
    bool isPlay = false;
    /// <summary>
    /// Set by Play when it restarts a finished clip, so the next Update takes the modulo branch
    /// once and skips the end-of-clip check that calls Pause.
    /// </summary>
    bool isRePlay = false;
    float nowSpeed = 1;
    Transform gmeBlocker;
    bool needChangDropColor = false;
    bool isFirstUpdate = true;
    private void Awake()
    {
        _instance = this;
        Lab3D.LoadLanguages("chm_gao_092");
    }
    void Start()
    {
        // The camera sits 0.15 behind the look-at point at the same 0.055 height, so it looks
        // straight along +z.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.055f, -0.15f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.055f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraMain").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_gao_092";
        Lab3D.currentSceneTitleName = "chm_gao_092";
        // For example, this yields "chm_gao_092_notes" followed by the current language suffix.
        Lab3D.currentSceneNotesName = "chm_gao_092" + "_notes" + Lab3D.languageStr;
        Lab3D.titleNamePY = "chm_gao_092_t1";
        if (GameObject.Find("CameraMain"))
        {
            cameraMain = GameObject.Find("CameraMain").GetComponent<Camera>();
            cameraMain.gameObject.GetComponent<CameraMain_S>().isMengTaiQi = false;
            cameraMain.clearFlags = CameraClearFlags.Skybox;//与真实场景配合
            cameraMain.backgroundColor = new Color(30f / 255, 30f / 255, 30f / 255);
        }
        // Matching is by object reference, so each lab object enters at most one branch. All four
        // get 190 ml of the same liquid; containers 1 and 3 share one added ingredient, and 2 and
        // 4 share another.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeShaoBei)
            {
                labShaoBei = obj as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_ml("chm_gao_091_w1", 190f);
                labShaoBei.chemContainer.AddYP("chm_gao_091_p1", 0.3f);
                labShaoBei.isMenuEnable = false;
                labShaoBei.isKinematic = true;
            }
            else if (obj.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = obj as LabObjectChem;
                labShaoBei2.chemContainer.AddYP_By_ml("chm_gao_091_w1", 190f);
                labShaoBei2.chemContainer.AddYP("chm_gao_092_w1", 0.3f);
                labShaoBei2.isMenuEnable = false;
                labShaoBei2.isKinematic = true;
                labShaoBei2.limitEYType = ConstLimit.LIMIT_NONE;
            }
            else if (obj.gmeObj == gmeShaoBei3)
            {
                labShaoBei3 = obj as LabObjectChem;
                labShaoBei3.chemContainer.AddYP_By_ml("chm_gao_091_w1", 190f);
                labShaoBei3.chemContainer.AddYP("chm_gao_091_p1", 0.3f);
                labShaoBei3.isMenuEnable = false;
                labShaoBei3.isKinematic = true;
                // Containers 3 and 4 may move 0.5 further in z than the desktop bound.
                labShaoBei3.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z + 0.5f);
            }
            else if (obj.gmeObj == gmeShaoBei4)
            {
                labShaoBei4 = obj as LabObjectChem;
                labShaoBei4.chemContainer.AddYP_By_ml("chm_gao_091_w1", 190f);
                labShaoBei4.chemContainer.AddYP("chm_gao_092_w1", 0.3f);
                labShaoBei4.isMenuEnable = false;
                labShaoBei4.isKinematic = true;
                labShaoBei4.limitEYType = ConstLimit.LIMIT_NONE;
                labShaoBei4.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z + 0.5f);
            }
        }
        Lab3D.mouseState = MouseState.None;
    }


    void Update()
    {
        // Runs once. It needs both cloned objects and cameraMain to exist by the first frame,
        // because SetActive and the camera writes are not null-guarded.
        if (isFirstUpdate)
        {
            isFirstUpdate = false;
            if (gmeLabRoom == null)
            {
                gmeLabRoom = GameObject.Find("LabRoom(Clone)");
            }
            gmeLabRoom.SetActive(false);
            if (gmeBlackBoard == null)
            {
                gmeBlackBoard = GameObject.Find("WhiteBoardPrefab(Clone)");
            }
            gmeBlackBoard.SetActive(false);
            cameraMain.clearFlags = CameraClearFlags.Skybox;//与真实场景配合
            cameraMain.backgroundColor = new Color(30f / 255, 30f / 255, 30f / 255);
            if (GameObject.Find("LabScene/IndicationRaySimple"))
            {
                GameObject.Find("LabScene/IndicationRaySimple").transform.Find("Cube (8)").gameObject.SetActive(false);
            }
        }
        // The CavMainCamer null check makes this run once in VR. The OR sets the LabObject layer's
        // bit, so layer 9 would add 512 to the mask.
        if (CameraMain_S.IsVR && CavMainCamer == null && GameObject.Find("CameraMain"))
        {
            CavMainCamer = GameObject.Find("CameraMain").GetComponent<Camera>();
            CavMainCamer.cullingMask |= 1 << LayerMask.NameToLayer("LabObject");
        }

        if (!isClick && gmeCtrol.activeSelf)
        {
            if (isLoop || isRePlay)
            {
                // normalizedTime counts completed loops, so 2.3 maps to a slider value of 0.3.
                slider.value = animatorWeiGuan.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
                animatorWeiGuan.enabled = true;
                animatorWeiGuan_VR.enabled = true;
                if (isRePlay)
                {
                    isRePlay = false;
                }
            }
            else
            {
                slider.value = animatorWeiGuan.GetCurrentAnimatorStateInfo(0).normalizedTime;
                AnimatorStateInfo info = animatorWeiGuan.GetCurrentAnimatorStateInfo(0);
                // At the end of a one-shot play, both animators are disabled and the UI shows
                // Play; Play restarts from zero.
                if (info.normalizedTime >= 1)
                {
                    animatorWeiGuan.enabled = false;
                    animatorWeiGuan_VR.enabled = false;
                    Pause();
                }
            }
        }
        // This restores the speed every frame while playing, undoing the zero that OnValueChange
        // sets.
        if (!isClick && isPlay)
        {
            animatorWeiGuan.speed = nowSpeed;
            animatorWeiGuan_VR.speed = nowSpeed;
        }
    }
    /// <summary>
    /// Resets shared lab state and reloads the current scene synchronously.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    public void ShowWeiGuan()
    {
        isShowWeiGuan = true;
        buttonHideWeiGuan.SetActive(true);
    }
    bool isReturn = false;
    /// <summary>
    /// isReturn blocks a second loading coroutine; the loaded scene creates a fresh instance with
    /// the flag cleared.
    /// </summary>
    public void ReturnScene()
    {
        if (isReturn)
        {
            return;
        }
        StartCoroutine(StartLoading("chm_gao_092"));
        isReturn = true;
    }

    /// <summary>
    /// With allowSceneActivation false, Unity holds progress at 0.9. displayProgress eases toward
    /// the real value at 100 per second, then fills to 100 at 2000 per second before activation.
    /// </summary>
    IEnumerator StartLoading(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            toProgress = (int)(async.progress * 100);
            while (displayProgress < toProgress)
            {
                displayProgress += Time.deltaTime * 100f;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            displayProgress += Time.deltaTime * 2000f;
            yield return new WaitForEndOfFrame();
        }
        async.allowSceneActivation = true;
        // This runs in the same frame the flag is set, before the coroutine yields on the
        // operation.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        yield return async;
    }
    /// <summary>
    /// Seeks both animators to the slider's normalized position and freezes them; speed stays zero
    /// until Play, OnPointUp or a playing Update restores nowSpeed.
    /// </summary>
    public void OnValueChange()
    {
        animatorWeiGuan.Play(0, 0, slider.value);
        animatorWeiGuan_VR.Play(0, 0, slider.value);
        animatorWeiGuan.speed = 0;
        animatorWeiGuan_VR.speed = 0;
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == slider.gameObject)
        {
            Lab3D.isMouseCtrlButton = true;
        }
    }
    /// <summary>
    /// Animators may have been disabled at clip end, so they are re-enabled here so that seeking
    /// during the drag shows.
    /// </summary>
    public void OnPointDown()
    {
        animatorWeiGuan.enabled = true;
        animatorWeiGuan_VR.enabled = true;
        animatorWeiGuan.speed = 0;
        animatorWeiGuan_VR.speed = 0;
        isClick = true;
    }
    /// <summary>
    /// Playback resumes only when released before the end; releasing at 1 leaves it stopped.
    /// </summary>
    public void OnPointUp()
    {
        animatorWeiGuan.Play(0, 0, slider.value);
        animatorWeiGuan_VR.Play(0, 0, slider.value);
        animatorWeiGuan.speed = nowSpeed;
        animatorWeiGuan_VR.speed = nowSpeed;
        isClick = false;
        AnimatorStateInfo info = animatorWeiGuan.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime < 1)
        {
            Play();
        }
    }
    public void PointDown()
    {
        Lab3D.isMouseCtrlButton = true;
    }
    /// <summary>
    /// Dropdown index maps to speed: 0→1.5, 1→1, 2→0.8, 3→0.5; any other index leaves speed
    /// unchanged.
    /// </summary>
    public void ChangeSpeed()
    {
        if (dropdown.value == 0)
        {
            nowSpeed = 1.5f;
            animatorWeiGuan.speed = 1.5f;
            animatorWeiGuan_VR.speed = 1.5f;
        }
        else if (dropdown.value == 1)
        {
            nowSpeed = 1f;
            animatorWeiGuan.speed = 1f;
            animatorWeiGuan_VR.speed = 1f;
        }
        else if (dropdown.value == 2)
        {
            nowSpeed = 0.8f;
            animatorWeiGuan.speed = 0.8f;
            animatorWeiGuan_VR.speed = 0.8f;
        }
        else if (dropdown.value == 3)
        {
            nowSpeed = 0.5f;
            animatorWeiGuan.speed = 0.5f;
            animatorWeiGuan_VR.speed = 0.5f;
        }
    }
    public void Play()
    {
        isPlay = true;
        animatorWeiGuan.speed = nowSpeed;
        animatorWeiGuan_VR.speed = nowSpeed;
        // In loop mode normalizedTime keeps growing past 1, so the restart applies only to
        // one-shot playback.
        if (!isLoop)
        {
            AnimatorStateInfo info = animatorWeiGuan.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime >= 1)
            {
                isRePlay = true;
                slider.value = 0;
                animatorWeiGuan.enabled = true;
                animatorWeiGuan_VR.enabled = true;
                animatorWeiGuan.Play(0, 0, 0);
                animatorWeiGuan_VR.Play(0, 0, 0);
            }
        }
        gmeButtonPause.SetActive(true);
        gmeButtonPlay.SetActive(false);
    }
    public void Pause()
    {
        // Speed zero freezes the pose without disabling the animators, so the slider can still
        // seek.
        isPlay = false;
        animatorWeiGuan.speed = 0;
        animatorWeiGuan_VR.speed = 0;
        gmeButtonPause.SetActive(false);
        gmeButtonPlay.SetActive(true);
    }
    /// <summary>
    /// Play runs before the wrap mode change. The mode is set on the first clip of each controller.
    /// </summary>
    public void Loop()
    {
        isLoop = true;
        Play();
        animatorWeiGuan.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Loop;
        animatorWeiGuan_VR.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Loop;
        gmeButtonLine.SetActive(true);
        gmeButtonLoop.SetActive(false);
    }
    /// <summary>
    /// Playback is left running; the next Update uses the one-shot branch and pauses once
    /// normalizedTime reaches 1.
    /// </summary>
    public void Line()
    {
        isLoop = false;
        animatorWeiGuan.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Once;
        animatorWeiGuan_VR.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Once;
        gmeButtonLine.SetActive(false);
        gmeButtonLoop.SetActive(true);
    }
    /// <summary>
    /// Waits two frames before clearing isClick.
    /// </summary>
    IEnumerator NoClick()
    {
        yield return null;
        yield return null;
        isClick = false;
    }
    /// <summary>
    /// Hover highlight is orange; the exit handlers restore grey.
    /// </summary>
    public void OnPointEnter(Image image)
    {
        image.color = new Color(243 / 255f, 143 / 255f, 56 / 255f);
    }
    public void OnPointExit(Image image)
    {
        image.color = new Color(165 / 255f, 165 / 255f, 165 / 255f);
    }
    public void OnPointEnterText(Text text)
    {
        text.color = new Color(243 / 255f, 143 / 255f, 56 / 255f);
    }
    public void OnPointExitText(Text text)
    {
        text.color = new Color(165 / 255f, 165 / 255f, 165 / 255f);
    }
    /// <summary>
    /// VR camera, found lazily in Update; null until found, which also stops the culling-mask
    /// change from repeating.
    /// </summary>
    Camera CavMainCamer;
    float fLeft, fRight;
    LabObjectChem leftParent, rightParent;
    float toProgress = 0;//进度条目标位置
    float displayProgress = 0;//滑动条显示进度
}
