/*
 * Drives one Unity scene that plays a model animation in a PC view and, when CameraMain_S.IsVR is
 * set, in a VR copy as well. Both Animators are kept in step on speed, enabling and playback
 * position. TongDian starts the run: each particle in MoveLiZi tweens to the entry at the same
 * index in freeLiZiTargetPos, and the arrival at the last target turns on the model Animators.
 * Each frame, Update ties the slider to the animation's normalized time, pauses at the end unless
 * looping, switches particle Animators as the static isTongDian flag changes, and tints four clamp
 * materials from the slider value. The slider, play, pause, loop and speed handlers set the flags
 * isClick, isPlay, isLoop, isRePlay and nowSpeed, which Update reads.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 微观VR场景脚本
/// </summary>

public class garvetec_gao_weiguan_070 : MonoBehaviour {
    public GameObject gmeCanvas;
    public GameObject gmeButtonTongDian;
    public GameObject gmeButtonPlay;
    public GameObject gmeButtonPause;
    public GameObject gmeButtonLoop;
    public GameObject gmeButtonLine;
    public DropdownEx dropdown;
    /// <summary>
    /// Shows and sets the normalized time of animatorWeiGuan. Update writes it unless isClick is
    /// set, and its value also drives the clamp tint.
    /// </summary>
    public Slider slider;
    /// <summary>
    /// 防止连续点击
    /// </summary>
    private bool isClick;
    /// <summary>
    /// 是否循环
    /// </summary>
    private bool isLoop;
    /// <summary>
    /// 是否在播放
    /// </summary>
    private bool isPlay;
    /// <summary>
    /// 是否重新播放
    /// </summary>
    private bool isRePlay;
    /// <summary>
    /// 当前速度
    /// </summary>
    private float nowSpeed;
    private Transform gmeBlocker;
    /// <summary>
    /// 是否通电
    /// </summary>
    public static bool isTongDian;
    /// <summary>
    /// 判断是否已经移动
    /// </summary>
    private bool isMoving;

    /// <summary>
    /// gmeWeiGuan holds the PC model Animator. The _VR twin is active only in VR mode and mirrors
    /// its speed, enabling and Play calls.
    /// </summary>
    public GameObject gmeWeiGuan;
    public GameObject gmeWeiGuan_VR;
    public GameObject gmeJiaZiChang;
    public GameObject gmeJiaZiDuan;
    public GameObject gmeJiaZiChang_VR;
    public GameObject gmeJiaZiDuan_VR;
    /// <summary>
    /// Clamp materials taken from each renderer's first material slot in Start and recoloured every
    /// frame in Update.
    /// </summary>
    Material matJiaZiChang;
    Material matJiaZiDuan;
    Material matJiaZiChang_VR;
    Material matJiaZiDuan_VR;
    private Color yaoShiColor;

    /// <summary>
    /// Turned on when the last PC particle reaches its target in TongDian. While it is active and
    /// isTongDian holds, Update shows every object in fcs.
    /// </summary>
    public GameObject gmeAnimatorControl;
    /// <summary>
    /// 模型动画组件
    /// </summary>
    private Animator animatorWeiGuan;
    private Animator animatorWeiGuan_VR;
    /// <summary>
    /// PC粒子目标位置
    /// </summary>
    public List<GameObject> freeLiZiTargetPos = new List<GameObject>();
    /// <summary>
    /// Matched by index with freeLiZiTargetPos, so the target list needs at least as many entries.
    /// CuLiZis have their Animators switched together with MoveLiZi, but tweens never move them.
    /// </summary>
    public List<GameObject> MoveLiZi = new List<GameObject>();
    public List<GameObject> CuLiZis = new List<GameObject>();
    /// <summary>
    /// VR粒子目标位置
    /// </summary>
    public List<GameObject> freeLiZiTargetPos_VR = new List<GameObject>();
    /// <summary>
    /// VR counterparts of the lists above, with the same index matching; the methods that move
    /// particles use them only when CameraMain_S.IsVR is set.
    /// </summary>
    public List<GameObject> MoveLiZi_VR = new List<GameObject>();
    public List<GameObject> CuLiZis_VR = new List<GameObject>();

    /// <summary>
    /// 是否调整发生过切换
    /// </summary>
    private bool hasChangeCamera;
    /// <summary>
    /// 移动的时间
    /// </summary>
    float moveTime;
    private bool isFirstUpdate;
    private bool isFirstLateUpdate;

    /// <summary>
    /// Set by the first ReturnScene call, so later clicks do not start a second load.
    /// </summary>
    private bool isReturn;
    /// <summary>
    /// 主Camera
    /// </summary>
    private GameObject gmeCameraMain;
    private Camera cameraMain;
    /// <summary>
    /// VR摄像机
    /// </summary>
    private Camera cameraVR;
    private Camera cameraVR_R;
    /// <summary>
    /// 自定义的背景色
    /// </summary>
    private Color backGroundColor;
    /// <summary>
    /// 默认背景色
    /// </summary>
    private Color startColor;
    /// <summary>
    /// Found by name in Update in VR mode and kept once found, so its culling mask is widened just
    /// once.
    /// </summary>
    private Camera CavMainCamer;
    /// <summary>
    /// PC版面板
    /// </summary>
    public Image panel;
    /// <summary>
    /// VR面板
    /// </summary>
    public Image panel_VR;
    /// <summary>
    /// 面板渐隐时间
    /// </summary>
    private float disableTime;
    private bool needChangDropColor;

    public GameObject gmeWeiGuanTuLi;
    public GameObject[] fcs_EN;
    /// <summary>
    /// Shown while isTongDian holds and gmeAnimatorControl is active, and hidden again when
    /// isTongDian clears.
    /// </summary>
    public GameObject[] fcs;
    /// <summary>
    /// Each Text starts with a language key as its text, which Start replaces with the translated
    /// string.
    /// </summary>
    public Text[] texts;
    /// <summary>
    /// 进度显示
    /// </summary>
    private float toProgress;
    /// <summary>
    /// 显示进度
    /// </summary>
    private float displayProgress;


    /// <summary>
    /// Awake runs before Start, so languagesDic is filled by the time Start translates texts. The
    /// key string is the same one Start stores as currentSceneName.
    /// </summary>
    void Awake() {
        //加载语言文件
        Lab3D.LoadLanguages(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70840));
    }

    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }

    private void Start() {
        //设置当前场景名称
        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70840);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124538);
        //显示本场景的说明
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124548);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124634);

        // Both model Animators start disabled at speed 0, so nothing moves until TongDian or the
        // player controls turn them on.
        animatorWeiGuan = gmeWeiGuan.GetComponent<Animator>();
        animatorWeiGuan.speed = 0;
        animatorWeiGuan.enabled = false;
        animatorWeiGuan_VR = gmeWeiGuan_VR.GetComponent<Animator>();
        animatorWeiGuan_VR.speed = 0;
        animatorWeiGuan_VR.enabled = false;

        // On PC the VR model is hidden. Update re-activates it if VR mode is on later.
        if (!CameraMain_S.IsVR) {
            gmeWeiGuan_VR.SetActive(false);
        } else {
            gmeWeiGuan_VR.SetActive(true);
        }

        matJiaZiChang = gmeJiaZiChang.GetComponent<MeshRenderer>().materials[0];
        matJiaZiDuan = gmeJiaZiDuan.GetComponent<MeshRenderer>().materials[0];
        matJiaZiChang_VR = gmeJiaZiChang_VR.GetComponent<MeshRenderer>().materials[0];
        matJiaZiDuan_VR = gmeJiaZiDuan_VR.GetComponent<MeshRenderer>().materials[0];

        //得到unity中的摄像机
        gmeCameraMain = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522));
        // The object found by the name for key 2522 must exist, because its Camera and
        // CameraMain_S components are read at once.
        cameraMain = gmeCameraMain.GetComponent<Camera>();
        gmeCameraMain.GetComponent<CameraMain_S>().isMengTaiQi = false;

        // Dark blue-grey, 42, 53 and 62 out of 255, given to the main and VR cameras.
        backGroundColor = new Color(42f / 255, 53f / 255, 62f / 255, 1);

        //设置摄像机初始点
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.09f, -0.1f);
        //设置摄像机旋转中心点
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.04f, 0);
        //初始化摄像机
        Lab3D.labScene.initCamrea(cameraMain, 1);
        //设置摄像机移动范围
        Lab3D.labScene.minCameraPosition1 = new Vector3(-0.05f, 0, -0.1f);
        // The limits span 0.1 in x, 0.09 in y and 0.2 in z around the model. OnDisable restores
        // the wider ranges.
        Lab3D.labScene.maxCameraPosition1 = new Vector3(0.05f, 0.09f, 0.1f);
        //禁用聚焦、平移和旋转
        Lab3D.labScene.isCanFocus1 = false;
        Lab3D.labScene.isCanTranslate1 = false;
        Lab3D.labScene.isCanFY1 = false;

        // Each Text's current text is the lookup key and is overwritten by its translation, so
        // this must run only once per Text.
        for (int i = 0; i < texts.Length; i++) {
            texts[i].text = Lab3D.languagesDic[texts[i].text];
        }
    }

    private void LateUpdate() {
    }

    private void Update() {
        #region Update
        if (CameraMain_S.IsVR) {
            if (!gmeWeiGuan_VR.activeSelf) {
                gmeWeiGuan_VR.SetActive(true);
            }
            // Searched every frame until the object named by key 61112 appears. Once found, it is
            // moved to (0, -0.5, -0.8), the VR camera gets the custom background, and
            // hasChangeCamera stops further searches.
            if (!hasChangeCamera) {
                GameObject vrRoot = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(61112));
                if (vrRoot != null) {
                    vrRoot.transform.position = new Vector3(0, -0.5f, -0.8f);
                    cameraVR = ShowLine.VR_Head.GetComponent<Camera>();
                    cameraVR.clearFlags = CameraClearFlags.Skybox;
                    cameraVR.backgroundColor = backGroundColor;
                    hasChangeCamera = true;
                }
            }
            // Likewise retried until found. The OR adds one bit for the named layer and leaves the
            // others as they were; for example, layer 8 gives mask | 256.
            if (CavMainCamer == null) {
                if (GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124710)) != null) {
                    CavMainCamer = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124710)).GetComponent<Camera>();
                    CavMainCamer.cullingMask |= 1 << LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(62716));
                }
            }
        }

        //面板渐隐
        if (panel.gameObject.activeSelf) {
            // disableTime grows with frame time, and t = (3 - disableTime) / 3 falls from 1 to 0
            // over three seconds. At 1.5 s, for example, the alpha is 0.5, and both panels are
            // hidden at 3 s. Only the PC panel's active state gates the fade.
            disableTime += Time.deltaTime;
            panel.color = Color.Lerp(new Color(panel.color.r, panel.color.g, panel.color.b, 0), new Color(panel.color.r, panel.color.g, panel.color.b, 1), (3f - disableTime) / 3f);
            panel_VR.color = Color.Lerp(new Color(panel_VR.color.r, panel_VR.color.g, panel_VR.color.b, 0), new Color(panel_VR.color.r, panel_VR.color.g, panel_VR.color.b, 1), (3f - disableTime) / 3f);
            if (disableTime >= 3) {
                panel.gameObject.SetActive(false);
                panel_VR.gameObject.SetActive(false);
            }
        }

        if (isFirstUpdate) {
            isFirstUpdate = false;
            if (GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(60542)) != null) {
                GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(60542)).SetActive(false);
            }
            if (GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24856)) != null) {
                GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24856)).SetActive(false);
            }
            if (GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(7782)) != null) {
                GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(7782)).transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(61154))
                        .gameObject.SetActive(false);
            }
            cameraMain.clearFlags = CameraClearFlags.Skybox;
            cameraMain.backgroundColor = backGroundColor;
            cameraMain.orthographic = true;
            cameraMain.orthographicSize = 0.03f;
            cameraMain.nearClipPlane = 0.001f;
            if (CameraMain_S.IsVR) {
                ShowLine.VR_Head.transform.parent.position = new Vector3(0, -0.5f, -0.8f);
                cameraVR = ShowLine.VR_Head.GetComponent<Camera>();
                cameraVR.clearFlags = CameraClearFlags.Skybox;
                cameraVR.backgroundColor = backGroundColor;
                hasChangeCamera = true;
                panel_VR.transform.SetParent(cameraVR.transform);
                panel_VR.transform.localEulerAngles = Vector3.zero;
                panel_VR.transform.localPosition = new Vector3(0, 0, 0.02f);
                panel_VR.gameObject.SetActive(true);
            }
            gmeCameraMain.transform.position = new Vector3(0, 0.04f, -0.15f);
            gmeCameraMain.transform.localEulerAngles = Vector3.zero;
        }
        // Reapplied every frame, so another change to the near plane lasts at most until this
        // Update runs.
        cameraMain.nearClipPlane = 0.001f;

        //刷新滑动条
        if (!isClick) {
            // In loop mode normalizedTime keeps growing past 1, so % 1 keeps the slider in 0..1;
            // for example, 2.3 gives 0.3. isRePlay takes this branch for one frame after Play
            // restarts, so the reset time is shown and the Animators are enabled.
            if (isLoop || isRePlay) {
                slider.value = animatorWeiGuan.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
                animatorWeiGuan.enabled = true;
                animatorWeiGuan_VR.enabled = true;
                if (isRePlay) {
                    isRePlay = false;
                }
            } else {
                // Without looping, the slider follows normalizedTime directly. Reaching 1 ends the
                // run: isTongDian clears, both Animators are disabled, and Pause swaps the
                // buttons.
                slider.value = animatorWeiGuan.GetCurrentAnimatorStateInfo(0).normalizedTime;
                if (animatorWeiGuan.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
                    isTongDian = false;
                    animatorWeiGuan.enabled = false;
                    animatorWeiGuan_VR.enabled = false;
                    Pause();
                }
            }
        }

        // While powered, not dragging and playing, both Animators are held at nowSpeed each frame.
        if (isTongDian) {
            if (!isClick && isPlay) {
                animatorWeiGuan.speed = nowSpeed;
                animatorWeiGuan_VR.speed = nowSpeed;
            }
            // isMoving makes each switch happen once per change of isTongDian. When power comes
            // on, particle Animators are turned off and the CuLiZis children are centred. When it
            // goes off, they are turned back on and fcs is hidden.
            if (!isMoving) {
                isMoving = true;
                foreach (GameObject cuLiZi in CuLiZis) {
                    cuLiZi.GetComponent<Animator>().enabled = false;
                    cuLiZi.transform.GetChild(0).localPosition = Vector3.zero;
                }
                foreach (GameObject moveLiZi in MoveLiZi) {
                    moveLiZi.GetComponent<Animator>().enabled = false;
                }
                foreach (GameObject cuLiZi in CuLiZis_VR) {
                    cuLiZi.GetComponent<Animator>().enabled = false;
                    cuLiZi.transform.GetChild(0).localPosition = Vector3.zero;
                }
                foreach (GameObject moveLiZi in MoveLiZi_VR) {
                    moveLiZi.GetComponent<Animator>().enabled = false;
                }
            }
            if (gmeAnimatorControl.activeSelf) {
                for (int i = 0; i < fcs.Length; i++) {
                    fcs[i].SetActive(true);
                }
            }
        } else if (isMoving) {
            isMoving = false;
            foreach (GameObject cuLiZi in CuLiZis) {
                cuLiZi.GetComponent<Animator>().enabled = true;
            }
            foreach (GameObject moveLiZi in MoveLiZi) {
                moveLiZi.GetComponent<Animator>().enabled = true;
            }
            foreach (GameObject cuLiZi in CuLiZis_VR) {
                cuLiZi.GetComponent<Animator>().enabled = true;
            }
            foreach (GameObject moveLiZi in MoveLiZi_VR) {
                moveLiZi.GetComponent<Animator>().enabled = true;
            }
            for (int i = 0; i < fcs.Length; i++) {
                fcs[i].SetActive(false);
            }
        }

        //动态改变物体颜色
        yaoShiColor = Color.Lerp(new Color(226f / 255, 226f / 255, 226f / 255, 1f), new Color(248f / 255, 183f / 255, 155f / 255, 1f), slider.value);
        // slider.value blends the tint from light grey 226,226,226 toward 248,183,155. At 0.5 the
        // colour is about 237, 204.5, 190.5 out of 255.
        matJiaZiChang.color = yaoShiColor;
        matJiaZiChang_VR.color = yaoShiColor;
        matJiaZiDuan.color = yaoShiColor;
        matJiaZiDuan_VR.color = yaoShiColor;
        #endregion
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    private void OnDisable() {
        //设置摄像机移动范围
        Lab3D.labScene.minCameraPosition1 = new Vector3(-3f, -0.6f, -8.5f);
        Lab3D.labScene.maxCameraPosition1 = new Vector3(3f, 1.2f, 2.6f);
        //启用摄影机的聚焦、拖动和控制
        Lab3D.labScene.isCanFocus1 = true;
        Lab3D.labScene.isCanTranslate1 = true;
        Lab3D.labScene.isCanFY1 = true;
        // isTongDian is static, so it is cleared here and does not carry over to the next instance
        // of this script.
        isTongDian = false;
    }

    /// <summary>
    /// 点击通电按钮
    /// </summary>
    public void TongDian() {
        // Setting this makes the next Update turn off the particle Animators while the tweens
        // below move the particles.
        isTongDian = true;
        gmeButtonTongDian.SetActive(false);
        // Each particle pairs with the target at the same index. go and to are declared inside the
        // loop body, so each callback keeps its own pair.
        for (int i = 0; i < MoveLiZi.Count; i++) {
            GameObject go = MoveLiZi[i];
            GameObject to = freeLiZiTargetPos[i];
            TweenCallback onArrived = () => {
                // The callback whose target equals the one at the last matched index starts both
                // model Animators at speed 1 and shows gmeAnimatorControl. Every callback hands
                // its particle back to physics.
                if (to == freeLiZiTargetPos[MoveLiZi.Count - 1]) {
                    gmeAnimatorControl.SetActive(true);
                    animatorWeiGuan.enabled = true;
                    animatorWeiGuan.speed = 1f;
                    animatorWeiGuan_VR.enabled = true;
                    animatorWeiGuan_VR.speed = 1f;
                }
                go.GetComponent<Rigidbody>().isKinematic = false;
            };
            //与镜面的位置关系
            if (go.transform.position.z * to.transform.position.z < 0) {
                Vector3[] path = new Vector3[3];
                if (go.transform.position.z >= 0) {
                    path[0] = new Vector3(go.transform.position.x, go.transform.position.y, 0.005f);
                } else {
                    path[0] = new Vector3(go.transform.position.x, go.transform.position.y, -0.005f);
                }
                path[1] = new Vector3(to.transform.position.x, to.transform.position.y, path[0].z);
                path[2] = to.transform.position;
                go.transform.DOPath(path, moveTime, PathType.Linear, PathMode.Full3D, 10, null).SetEase(Ease.Linear)
                    .OnComplete(onArrived);
            } else {
                //同侧直接移动
                go.transform.DOMove(to.transform.position, moveTime).OnComplete(onArrived);
            }
            // Over the same time the child is pulled back to the particle's centre and the
            // rotation is zeroed. The body stays kinematic until onArrived, so physics does not
            // move it during the tween.
            go.transform.GetChild(0).DOLocalMove(Vector3.zero, moveTime);
            go.GetComponent<Rigidbody>().isKinematic = true;
            go.transform.DORotate(Vector3.zero, moveTime);
        }
        // The VR set repeats the same moves with a 0.045 offset. Its last arrival starts only the
        // VR Animator, which the PC last arrival also starts.
        if (CameraMain_S.IsVR) {
            for (int i = 0; i < MoveLiZi_VR.Count; i++) {
                GameObject go = MoveLiZi_VR[i];
                GameObject to = freeLiZiTargetPos_VR[i];
                TweenCallback onArrived = () => {
                    if (to == freeLiZiTargetPos_VR[MoveLiZi_VR.Count - 1]) {
                        animatorWeiGuan_VR.enabled = true;
                        animatorWeiGuan_VR.speed = 1f;
                    }
                    go.GetComponent<Rigidbody>().isKinematic = false;
                };
                //与镜面的位置关系
                if (go.transform.position.z * to.transform.position.z < 0) {
                    Vector3[] path = new Vector3[3];
                    if (go.transform.position.z >= 0) {
                        path[0] = new Vector3(go.transform.position.x, go.transform.position.y, 0.045f);
                    } else {
                        path[0] = new Vector3(go.transform.position.x, go.transform.position.y, -0.045f);
                    }
                    path[1] = new Vector3(to.transform.position.x, to.transform.position.y, path[0].z);
                    path[2] = to.transform.position;
                    go.transform.DOPath(path, moveTime, PathType.Linear, PathMode.Full3D, 10, null).SetEase(Ease.Linear)
                        .OnComplete(onArrived);
                } else {
                    //同侧直接移动
                    go.transform.DOMove(to.transform.position, moveTime).OnComplete(onArrived);
                }
                go.transform.GetChild(0).DOLocalMove(Vector3.zero, moveTime);
                go.GetComponent<Rigidbody>().isKinematic = true;
                go.transform.DORotate(Vector3.zero, moveTime);
            }
        }
    }

    /// <summary>
    /// 滑动杆控制
    /// </summary>
    public void OnValueChange() {
        // Play on layer 0 at the slider value jumps both Animators to that normalized time, and
        // speed 0 holds the pose, so dragging scrubs without playing.
        animatorWeiGuan.Play(0, 0, slider.value);
        animatorWeiGuan_VR.Play(0, 0, slider.value);
        animatorWeiGuan.speed = 0;
        animatorWeiGuan_VR.speed = 0;
        // The flag is set only when the change comes while the slider is the selected UI object.
        if (EventSystem.current.currentSelectedGameObject == slider.gameObject) {
            Lab3D.isMouseCtrlButton = true;
        }
    }

    /// <summary>
    /// 按下
    /// </summary>
    public void OnPointDown() {
        animatorWeiGuan.enabled = true;
        animatorWeiGuan_VR.enabled = true;
        animatorWeiGuan.speed = 0;
        animatorWeiGuan_VR.speed = 0;
        // isClick stops Update from writing the slider during the drag, and isTongDian keeps the
        // particles frozen while scrubbing.
        isClick = true;
        isTongDian = true;

        // Particles snap to their targets with their Animators off, so the scrubbed pose starts
        // from the arrived layout.
        for (int i = 0; i < MoveLiZi.Count; i++) {
            //复位GameObject
            MoveLiZi[i].transform.position = freeLiZiTargetPos[i].transform.position;
            MoveLiZi[i].GetComponent<Animator>().enabled = false;
        }
        if (CameraMain_S.IsVR) {
            for (int i = 0; i < MoveLiZi_VR.Count; i++) {
                MoveLiZi_VR[i].transform.position = freeLiZiTargetPos_VR[i].transform.position;
                MoveLiZi_VR[i].GetComponent<Animator>().enabled = false;
            }
        }
    }

    /// <summary>
    /// 抬起 播放动画
    /// </summary>
    public void OnPointUp() {
        // The release point is applied once more. Then speed returns to nowSpeed and Update
        // resumes driving the slider.
        animatorWeiGuan.Play(0, 0, slider.value);
        animatorWeiGuan_VR.Play(0, 0, slider.value);
        animatorWeiGuan.speed = nowSpeed;
        animatorWeiGuan_VR.speed = nowSpeed;
        isClick = false;

        for (int i = 0; i < MoveLiZi.Count; i++) {
            MoveLiZi[i].GetComponent<Animator>().enabled = true;
        }
        if (CameraMain_S.IsVR) {
            for (int i = 0; i < MoveLiZi_VR.Count; i++) {
                MoveLiZi_VR[i].GetComponent<Animator>().enabled = true;
            }
        }
        // Playback resumes only when the release point is before the end; releasing at 1 leaves it
        // paused.
        if (animatorWeiGuan.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            Play();
        }
    }

    /// <summary>
    /// 点击
    /// </summary>
    public void PointDown() {
        Lab3D.isMouseCtrlButton = true;
    }

    /// <summary>
    /// 改变速度
    /// </summary>
    public void ChangeSpeed() {
        // Dropdown index 0, 1 and 2 give 1, 0.8 and 0.5; any other index leaves the speeds
        // unchanged. nowSpeed is the value that Play, OnPointUp and Update apply later.
        if (dropdown.value == 0) {
            animatorWeiGuan.speed = 1f;
            animatorWeiGuan_VR.speed = 1f;
            nowSpeed = 1f;
        } else if (dropdown.value == 1) {
            animatorWeiGuan.speed = 0.8f;
            animatorWeiGuan_VR.speed = 0.8f;
            nowSpeed = 0.8f;
        } else if (dropdown.value == 2) {
            animatorWeiGuan.speed = 0.5f;
            animatorWeiGuan_VR.speed = 0.5f;
            nowSpeed = 0.5f;
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void Play() {
        isTongDian = true;
        isPlay = true;
        animatorWeiGuan.speed = nowSpeed;
        animatorWeiGuan_VR.speed = nowSpeed;
        // A finished non-looping run restarts from 0. isRePlay lets the next Update show the
        // restart through its loop branch instead of pausing again at the old end time.
        if (isLoop == false && animatorWeiGuan.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
            isRePlay = true;
            slider.value = 0;
            animatorWeiGuan.enabled = true;
            animatorWeiGuan.Play(0, 0, 0);
            animatorWeiGuan_VR.enabled = true;
            animatorWeiGuan_VR.Play(0, 0, 0);
        }
        // The particles' children are recentred before playback.
        for (int i = 0; i < MoveLiZi.Count; i++) {
            MoveLiZi[i].transform.GetChild(0).localPosition = Vector3.zero;
        }
        if (CameraMain_S.IsVR) {
            for (int i = 0; i < MoveLiZi_VR.Count; i++) {
                MoveLiZi_VR[i].transform.GetChild(0).localPosition = Vector3.zero;
            }
        }
        // Play and Pause each swap which of the two buttons is visible.
        gmeButtonPause.SetActive(true);
        gmeButtonPlay.SetActive(false);
    }

    /// <summary>
    /// 暂停动画
    /// </summary>
    public void Pause() {
        isPlay = false;
        animatorWeiGuan.speed = 0;
        animatorWeiGuan_VR.speed = 0;
        gmeButtonPause.SetActive(false);
        gmeButtonPlay.SetActive(true);
    }

    /// <summary>
    /// 设置循环
    /// </summary>
    public void Loop() {
        // isLoop is set before Play, so Play skips its restart and playback continues from the
        // current time. The first clip of each controller is then set to loop.
        isLoop = true;
        isTongDian = true;
        Play();
        animatorWeiGuan.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Loop;
        animatorWeiGuan_VR.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Loop;
        gmeButtonLine.SetActive(true);
        gmeButtonLoop.SetActive(false);
    }

    /// <summary>
    /// 设置不循环
    /// </summary>
    public void Line() {
        isLoop = false;
        // With WrapMode.Once restored, Update's non-loop branch again pauses the run when
        // normalizedTime reaches 1.
        animatorWeiGuan.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Once;
        animatorWeiGuan_VR.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Once;
        gmeButtonLine.SetActive(false);
        gmeButtonLoop.SetActive(true);
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void ReturnScene() {
        // isReturn blocks repeat clicks once loading has begun. The scene name is the same string
        // Start stores as currentSceneName.
        if (isReturn)
        {
            return;
        }
        else
        {
            StartCoroutine(StartLoading(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70840)));
            isReturn = true;
        }
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    private IEnumerator StartLoading(string sceneName) {
        // Activation is held back, and Unity then stops reporting progress at 0.9 until activation
        // is allowed.
        AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);
        //阻止当加载完成自动切换
        ao.allowSceneActivation = false;
        //到这里ao的加载进度在90%左右就不动了
        while (ao.progress < 0.9f) {
            // Progress becomes a whole percentage; for example, 0.45 gives 45. displayProgress
            // climbs 100 units per second toward it, so reaching 45 takes about 0.45 s.
            toProgress = (int)(ao.progress * 100);
            //我们还可以逐步显示加载进度的百分比  
            while (displayProgress < toProgress) {
                displayProgress += Time.deltaTime * 100;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        //让进度条匀速运动到最后,把进度设置为100
        toProgress = 100;
        // The last stretch to 100 runs 20 times faster, at 2000 units per second.
        while (displayProgress < toProgress) {
            displayProgress += Time.deltaTime * 2000;
            yield return new WaitForEndOfFrame();
        }
        //跳转操作必须放在场景其他加载都完毕了，再去主动跳转
        ao.allowSceneActivation = true;
        // Activation is allowed before Lab3D clears its links and reinitialises, and the coroutine
        // then waits for the load to finish.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        yield return ao;
    }

    /// <summary>
    /// 禁止重点
    /// </summary>
    /// <returns></returns>
    IEnumerator NoClick() {
        yield return null;
        yield return null;
        isClick = false;
    }

    public void OnPointEnter(Image image) {
        // Hover colour is orange 243,143,56. The three-argument Color constructor sets alpha to 1,
        // so any transparency on the image is replaced.
        image.color = new Color(243f / 255, 143f / 255, 56f / 255);
    }

    public void OnPointExit(Image image) {
        // Exit restores grey 165,165,165 at full alpha.
        image.color = new Color(165f / 255, 165f / 255, 165f / 255);
    }

    public void OnPointEnterText(Text text)
    {
        // Same orange hover colour as OnPointEnter, applied to a Text instead of an Image.
        text.color = new Color(243f / 255, 143f / 255, 56f / 255);
    }

    public void OnPointExitText(Text text)
    {
        text.color = new Color(165f / 255, 165f / 255, 165f / 255);
    }
}
