/*
 * Runs a Unity lab scene in which a bridge object, yanQiao, is dipped into a beaker. Start fills
 * the two beakers, hides the effect objects and sets up the camera. Each frame, Update tests
 * whether both end dots of the bridge lie inside containers with the bridge below the beaker's cut
 * plane, and from that drives the animator, the bubble particles and the meter pointer.
 * ShowWeiGuan moves the camera and then loads another scene asynchronously through StartLoading,
 * while CXSY reloads the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class chm_gao_092_S : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake is kept.
    /// </summary>
    public static chm_gao_092_S _instance;

    public GameObject gmeShaoBei;
    public GameObject gmeShaoBei2;
    private LabObjectChem labShaoBei;          //危管内的烧杯
    private LabObjectChem labShaoBei2;      //放入的水杯
    public GameObject ampereMeterPointer; //指针
    public GameObject yanQiao;            //烟桥
    private GameObject leftDot;              //烟桥左边的小圆点
    private GameObject rightDot;             //烟桥右边的小圆点
    public ParticleSystem psQiPaoCu;      //气泡粗
    private Mesh mesh;                    //烟桥左边的mesh

    public GameObject buttonShowWeiGuan;//显示危管
    public GameObject buttonHideWeiGuan;//隐藏危管

    //水浴
    public GameObject gmeDaoDianDianZi1;      //单刀双掷开关
    public GameObject gmeDaoDianDianZi2;      //单刀双掷开关
    public GameObject gmeLiZi_YanQiao;        //水浴加热的粒子
    public GameObject[] gmeLiZis;             //水浴加热的粒子（全）
    public GameObject[] gmeLiZis_YanQiao2;    //水浴加热的粒子（让烟桥变粗）
    public GameObject[] gmeDianZi;            //灯丝电子


    public bool isShowWeiGuan;

    public Animator animatorWeiGuan;
    public AnimatorEvent_092 animatorEvent;

    public GameObject gmeCtrol;       //既有缩放，又有旋转的平台

    public GameObject gmeTuShi;

    public SplineWalkerDistance[] splines;

    GameObject gmeLabRoom, gmeLabRoomSimple;
    GameObject gmeBlackBoard;
    Camera cameraMain;

    bool isNear;

    public GameObject gmeFloor;

    bool hasToPos;

    public GameObject gmeButtonPlay;
    public GameObject gmeButtonPause, gmeButtonLoop, gmeButtonLine;
    public Dropdown dropdown;
    public Slider slider;

    bool isClick;  //点击
    bool isLoop;  //循环
    bool isPlay;
    bool isRePlay;
    float nowSpeed = 1;
    Transform gmeBlocker;

    bool needChangDropColor;
    int state;
    public bool isLinked;

    public GameObject buttonCXSY;

    void Awake() {
        _instance = this;

        // Loaded in Awake so the language table exists before Start reads languagesDic["复位"] for
        // the reset button text.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start() {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.16f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.15f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);

        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);    //初始化场景相机

        Lab3D.currentSceneName = "chm_gao_092_S";
        Lab3D.currentSceneTitleName = "铁磁性随温度的变化实验";
        Lab3D.currentSceneNotesName = "铁磁性随温度的变化实验";
        Lab3D.titleNamePY = "guā jīn shǔ xiàng bīng xiāng zhèng fā shí yàn";

        // Objects are matched by GameObject reference. Each beaker gets 190 ml of water and 0.3 of
        // an iron powder, and is made kinematic with its menu disabled.
        foreach (LabObject item in Lab3D.labObjs) {
            if (item.gmeObj == gmeShaoBei) {
                labShaoBei = item as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 190);
                labShaoBei.chemContainer.AddYP("铁：粉末Ｂ", 0.3f);
                labShaoBei.isMenuEnable = false;
                labShaoBei.isKinematic = true;
            }
            else if(item.gmeObj == gmeShaoBei2) {
                labShaoBei2 = item as LabObjectChem;
                labShaoBei2.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 190);
                labShaoBei2.chemContainer.AddYP("铁粉G", 0.3f);
                labShaoBei2.isMenuEnable = false;
                labShaoBei2.isKinematic = true;
                labShaoBei2.limitEYType = ConstLimit.LIMIT_NONE;
            }
        }

        // These child objects are found once here; Update tests their world positions every frame.
        leftDot = Lab3D.GetChildGameObjectByName(yanQiao, "烟桥左");
        rightDot = Lab3D.GetChildGameObjectByName(yanQiao, "烟桥右");

        gmeDaoDianDianZi1.SetActive(false);
        gmeDaoDianDianZi2.SetActive(false);
        gmeLiZi_YanQiao.SetActive(false);

        // All heating, electron and bridge effect objects start inactive.
        for (int i = 0; i < gmeLiZis.Length; i++) {
            gmeLiZis[i].SetActive(false);
        }
        for (int i = 0; i < gmeDianZi.Length; i++) {
            gmeDianZi[i].SetActive(false);
        }
        for (int i = 0; i < gmeLiZis_YanQiao2.Length; i++) {
            gmeLiZis_YanQiao2[i].SetActive(false);
        }

        gmeCtrol.SetActive(false);
        gmeTuShi.SetActive(false);
        gmeFloor.SetActive(false);

        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["复位"];
        cameraMain = GameObject.Find("Main Camera").GetComponent<Camera>();

        buttonHideWeiGuan.SetActive(false);
    }

    private void Update() {
        //左，右小圆点判断
        leftParent = LabRongQi.WorldPositionInWitchRongQi(leftDot.transform.position, out fLeft); 
        rightParent = LabRongQi.WorldPositionInWitchRongQi(rightDot.transform.position, out fRight);

        //连接装置的触发条件
        if (leftParent != null && rightParent != null && yanQiao.transform.position.y < labShaoBei.labRongQi.cutPlanePosition.y) {
            // isLinked makes the animator bool change only on the transition, not on every frame.
            if (!isLinked) {
                isLinked = true;
                animatorWeiGuan.SetBool("isShowWeiGuan", true);
            }
            animatorWeiGuan.speed = nowSpeed;

            if (!psQiPaoCu.isPlaying) {
                psQiPaoCu.Play();
            }

            // Raises the pointer at 30 degrees per second while its angle is 38 or less. At 60 fps
            // each frame adds 0.5 degrees, so going from 19 to past 38 takes about 39 frames.
            if (ampereMeterPointer.transform.localEulerAngles.z <= 38) {
                ampereMeterPointer.transform.Rotate(new Vector3(0, 0, 30) * Time.deltaTime);
            }
        }
        else {
            if (isLinked) {
                isLinked = false;
                animatorWeiGuan.SetBool("isShowWeiGuan", false);
            }
            // The animation is frozen rather than reset, and it resumes at nowSpeed once linked
            // again.
            animatorWeiGuan.speed = 0;

            if (gmeCtrol.activeSelf) {
                animatorWeiGuan.speed = 0;
            }

            if (psQiPaoCu.isPlaying) {
                psQiPaoCu.Pause();
            }

            // Eases the pointer back toward about 19 degrees; it rests in the 18.8 to 19.3 band.
            // Unity reports z in 0 to 360, so a slight negative angle shows up above 350 and is
            // rotated upward. Angles between 40 and 350 are left unchanged.
            if (ampereMeterPointer.transform.localEulerAngles.z > 19.3f && ampereMeterPointer.transform.localEulerAngles.z <= 40) {    //依然是为了把指针平缓地置十九，平滑过渡
                ampereMeterPointer.transform.Rotate(new Vector3(0, 0, -30) * Time.deltaTime);
            }
            else if (ampereMeterPointer.transform.localEulerAngles.z < 18.8f) {   //指针右移
                ampereMeterPointer.transform.Rotate(new Vector3(0, 0, 30) * Time.deltaTime);
            }
            else if (ampereMeterPointer.transform.localEulerAngles.z > 350f) {    //这是用于指针右移
                ampereMeterPointer.transform.Rotate(new Vector3(0, 0, 30) * Time.deltaTime);
            }
        }

        if (isLinked) {
            // While linked, the bridge is kept from dropping below a height of 0.04.
            if (yanQiao.transform.position.y < 0.04f) {
                yanQiao.transform.position = new Vector3(yanQiao.transform.position.x, 0.04f, yanQiao.transform.position.z);
            }
            animatorWeiGuan.SetFloat("floatfanzhuan", 2.0f);
        }
        else {
            // The switch objects are hidden on every frame in which the device is not linked.
            gmeDaoDianDianZi1.SetActive(false);
            gmeDaoDianDianZi2.SetActive(false);
        }
    }

    /// <summary>
    /// Clears links and re-initialises Lab3D before reloading the scene named in Start.
    /// </summary>
    public void CXSY() {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public void ShowWeiGuan() {
        if (isShowWeiGuan == false) {
            isShowWeiGuan = true;
        }
        buttonShowWeiGuan.SetActive(false);

        // The scene load only begins in the callback that runs after the camera move.
        StartCoroutine(CameraMainMove.Curve_CameraMove(cameraMain.gameObject, new Vector3(0, 0.07f, -0.15f), new Vector3(0f, 0.05f, 0f), () => {
            StartCoroutine(StartLoading("chm_gao_092_WeiGuan"));
        }));
    }

    /// <summary>
    /// With activation disabled, the load holds at 0.9 progress. displayProgress chases toProgress
    /// at 100 per second, then runs to 100 at 2000 per second. For example, from 90 at 60 fps it
    /// gains about 33 per frame, so it finishes in one frame. Lab3D is then reset before yielding
    /// on the operation.
    /// </summary>
    IEnumerator StartLoading(string sceneName) {
        AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);//开始加载场景B
        ao.allowSceneActivation = false;//设置是否允许装载完成就切换场景
        // Progress does not pass 0.9 while activation is disallowed, so this loop ends at that
        // value.
        while (ao.progress < 0.9f) {
            toProgress = (int)(ao.progress * 100);
            while (displayProgress < toProgress) {
                displayProgress += Time.deltaTime * 100;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        toProgress = 100;
        while (displayProgress < toProgress) {
            displayProgress += Time.deltaTime * 2000;
            yield return new WaitForEndOfFrame();
        }

        //加载场景
        ao.allowSceneActivation = true;
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        yield return ao;
    }

    /// <summary>
    /// Written by Update on each frame.
    /// </summary>
    float fLeft, fRight;
    LabObjectChem leftParent, rightParent;

    /// <summary>
    /// Used only by StartLoading's pacing loops.
    /// </summary>
    private float toProgress, displayProgress;
}
