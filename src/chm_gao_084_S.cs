/*
 * Simulates two round-bottom flasks, each paired with a container of molecule rigidbodies whose
 * mix of two prefabs follows the flask's temperature. Start binds the four lab objects and fills
 * them with liquid. It then spawns the starting molecules into both hidden containers and caches
 * the thermometer rects. Update pins one beaker at 80 and the other at 0 every frame. LateUpdate
 * then, per flask, tints its gas, snaps it into any beaker it overlaps, rescales molecule speeds,
 * merges or splits one molecule pair toward a target count, and updates a pair of direction
 * arrows. Public methods reload the scene and toggle the molecule view.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Everything is handled twice in parallel: each flask has its own molecule container, lists,
/// target count, speed, arrow images and last temperature, and the suffix 1 or 2 ties them
/// together.
/// </summary>
public class chm_gao_084_S : MonoBehaviour {

    //烧杯1、烧杯2、圆底烧瓶1、圆底烧瓶2
    public GameObject gmeShaoBei1, gmeShaoBei2;
    public GameObject gmeYuanDiShaoPing1, gmeYuanDiShaoPing2;
    /// <summary>
    /// Resolved in Start by matching each entry of Lab3D.labObjs against the four public
    /// GameObjects; they stay null if no entry matches.
    /// </summary>
    private LabObjectChem labShaoBei1, labShaoBei2;
    private LabObjectChem labYuanDiShaoPing1, labYuanDiShaoPing2;
    /// <summary>
    /// Toggled by ShowOrHideWeiGuan; starts false, matching the containers being deactivated in
    /// Start.
    /// </summary>
    private bool isShowWeiGuan;
    public Text buttonText;


    public int initCout_N2O4, initCout_NO2; //初始化分子的个数
    public float initSpeed;                 //初始化分子速度（20摄氏度时的平均速度）

    //分子预置体
    public GameObject prefabN2O4, prefabNO2;
    //微观容器
    public GameObject gmeWeiGuan_1, gmeWeiGuan_2;

    /*********************
     * 
     * 记录圆底烧瓶分子
     * 
     *********************/

    //四氧化二氮容器
    private List<GameObject> gameN2O4_1 = new List<GameObject>(), gameN2O4_2 = new List<GameObject>();
    //二氧化氮容器
    private List<GameObject> gameNO2_1 = new List<GameObject>(), gameNO2_2 = new List<GameObject>();
    //微观N2O4个数
    private int countN2O4_1, countN2O4_2;
    //两个圆底烧瓶的平均分子运动速度
    private float speed_1, speed_2;

    /* 温度 */
    //温度计
    public Image zheng_1, fan_1, zheng_2, fan_2;
    /// <summary>
    /// Cached in Start so ChangeDirColor can rescale the arrows each frame without repeated
    /// GetComponent calls.
    /// </summary>
    private RectTransform rectZheng_1, rectFan_1, rectZheng_2, rectFan_2;
    //上一次温度
    private float lastWenDu_1, lastWenDu_2;

    private int state;
    public GameObject buttonCXSY;
    /// <summary>
    /// Shared by both flasks: ChangeColor overwrites it for whichever flask it is called with, so
    /// it only reflects the last call.
    /// </summary>
    private bool isMiFeng;

    /// <summary>
    /// Runs before Start, so the language table is loaded before Start reads Lab3D.languagesDic for
    /// the restart button label.
    /// </summary>
    private void Awake()
    {
        Lab3D.environmentQiTi = "JSJTnvvVmsvx5ihPlq";
        Scene currentScene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(currentScene.name);
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        // Camera position, look-at target, field of view and background must be set on
        // Lab3D.labScene before initCamrea applies them to the found camera.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.27f, -0.49f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.25f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.environmentQiTi = "JSJTnvvVmsvx5ihPlq";
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("7WJBCcB83d2g2B0ddAOqimmtaTJoQ8Zv").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "JlhHngGarv9fqL4iGA";
        Lab3D.currentSceneTitleName = "JlhHngGarv9fqSwHGs";
        Lab3D.currentSceneNotesName = "JlhHngGarv9fqSv6GH";
        Lab3D.titleNamePY = "Mlglw2vQvpkqiMsiln5hOFPpwEYK";

        // Each lab object gets its liquid by volume (450 ml for beakers, 250 ml for flasks) and
        // has its menu disabled so the user cannot change contents through it.
        this.buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == this.gmeShaoBei1)
            {
                this.labShaoBei1 = (item as LabObjectChem);
                this.labShaoBei1.isMenuEnable = false;
                this.labShaoBei1.chemContainer.AddYP_By_ml("OWkeyqrt5ynWwrulAgdnndOiya3ii", 450f);
            }
            else if (item.gmeObj == this.gmeShaoBei2)
            {
                this.labShaoBei2 = (item as LabObjectChem);
                this.labShaoBei2.chemContainer.AddYP_By_ml("OWkeyqrt5ynWwrulAgdnndOiya3ii", 450f);
                this.labShaoBei2.isMenuEnable = false;
            }
            else if (item.gmeObj == this.gmeYuanDiShaoPing1)
            {
                this.labYuanDiShaoPing1 = (item as LabObjectChem);
                this.labYuanDiShaoPing1.chemContainer.AddYP_By_ml("OWkeyqrt5ynWwrulAgdnndOiya3ii", 250f);
                this.labYuanDiShaoPing1.isMenuEnable = false;
            }
            else if (item.gmeObj == this.gmeYuanDiShaoPing2)
            {
                this.labYuanDiShaoPing2 = (item as LabObjectChem);
                this.labYuanDiShaoPing2.chemContainer.AddYP_By_ml("OWkeyqrt5ynWwrulAgdnndOiya3ii", 250f);
                this.labYuanDiShaoPing2.isMenuEnable = false;
            }
        }
        Lab3D.mouseState = MouseState.None;

        this.buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["NE5Fi2lc83WwQJZs9llD"];

        // The containers are deactivated before spawning, so the molecules are created inactive
        // and only move once ShowOrHideWeiGuan shows them.
        gmeWeiGuan_1.SetActive(false);
        gmeWeiGuan_2.SetActive(false);
        InitCreat(gmeWeiGuan_1, gameN2O4_1, gameNO2_1);
        InitCreat(gmeWeiGuan_2, gameN2O4_2, gameNO2_2);

        this.rectZheng_1 = this.zheng_1.GetComponent<RectTransform>();
        this.rectFan_1 = this.fan_1.GetComponent<RectTransform>();
        this.rectZheng_2 = this.zheng_2.GetComponent<RectTransform>();
        this.rectFan_2 = this.fan_2.GetComponent<RectTransform>();

        // Seeds the previous-temperature values for ChangeDirColor; after the first LateUpdate
        // they hold each flask's own temperature.
        this.lastWenDu_1 = labShaoBei1.chemContainer.wendu;
        this.lastWenDu_2 = labShaoBei2.chemContainer.wendu;

        // Hides the two thermometer panels (the grandparent of each forward arrow) and the toggle
        // button's parent object.
        this.rectZheng_1.transform.parent.parent.gameObject.SetActive(false);
        this.rectZheng_2.transform.parent.parent.gameObject.SetActive(false);
        this.buttonText.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// LateUpdate is called every frame, if the Behaviour is enabled.
    /// </summary>
    void LateUpdate()
    {
        // Runs after Update has fixed the beaker temperatures, so every step here sees this
        // frame's values.
        this.ChangeColor(this.labYuanDiShaoPing1);
        this.ChangeColor(this.labYuanDiShaoPing2);

        // Each flask is checked against both beakers, so it can be snapped into whichever one it
        // overlaps.
        LimitPos(this.gmeYuanDiShaoPing1.transform, this.gmeShaoBei1.transform);
        LimitPos(this.gmeYuanDiShaoPing1.transform, this.gmeShaoBei2.transform);
        LimitPos(this.gmeYuanDiShaoPing2.transform, this.gmeShaoBei1.transform);
        LimitPos(this.gmeYuanDiShaoPing2.transform, this.gmeShaoBei2.transform);

        // Every molecule keeps its current direction but its speed is reset to the value from
        // Speed. A flask at 80 moves its molecules twice as fast as initSpeed.
        this.speed_1 = this.Speed(this.labYuanDiShaoPing1);
        for (int i = 0; i < gmeWeiGuan_1.transform.childCount; i++)
        {
            gmeWeiGuan_1.transform.GetChild(i).GetComponent<Rigidbody>().velocity = gmeWeiGuan_1.transform.GetChild(i).GetComponent<Rigidbody>().velocity.normalized * this.speed_1;
        }
        // Called once per frame, so at most one merge or one split happens per flask per frame,
        // and the molecule count moves toward its target step by step.
        this.PingHengYiDong(this.labYuanDiShaoPing1, this.gameN2O4_1, this.gameNO2_1, ref this.countN2O4_1, this.speed_1);

        this.speed_2 = this.Speed(this.labYuanDiShaoPing2);
        for (int j = 0; j < gmeWeiGuan_2.transform.childCount; j++)
        {
            gmeWeiGuan_2.transform.GetChild(j).GetComponent<Rigidbody>().velocity = gmeWeiGuan_2.transform.GetChild(j).GetComponent<Rigidbody>().velocity.normalized * this.speed_2;
        }
        this.PingHengYiDong(this.labYuanDiShaoPing2, this.gameN2O4_2, this.gameNO2_2, ref this.countN2O4_2, this.speed_2);

        this.ChangeDirColor(this.labYuanDiShaoPing1, this.zheng_1, this.fan_1, this.rectZheng_1, this.rectFan_1, ref this.lastWenDu_1);
        this.ChangeDirColor(this.labYuanDiShaoPing2, this.zheng_2, this.fan_2, this.rectZheng_2, this.rectFan_2, ref this.lastWenDu_2);
    }

    void Update()
    {
        // Written every frame, so any other change to these two beaker temperatures lasts at most
        // one frame.
        labShaoBei1.chemContainer.wendu = 80f;
        labShaoBei2.chemContainer.wendu = 0f;
    }

    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        // Clears links and resets Lab3D state before reloading the scene named in Start, so the
        // reloaded scene starts from a fresh setup.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    /// <summary>
    /// 改变烧瓶内气体颜色
    /// </summary>
    /// <param name="lab"></param>
    void ChangeColor(LabObjectChem lab)
    {
        // Looks up the gas mesh child by name; its colour is only changed while the flask has at
        // least one object linked to it.
        Material matSB = Lab3D.GetChildGameObjectByName(lab.gmeObj, "OiltlwKnWgInygPqsYq").GetComponent<MeshRenderer>().material;
        if (lab.linkedBys.Count > 0)
        {
            this.isMiFeng = true;
        }
        else
        {
            this.isMiFeng = false;
        }
        if (this.isMiFeng)
        {
            // Above 20 the colour moves toward the darker, more opaque tone across 20..80; at 50
            // the lerp factor is 0.5. Color.Lerp clamps the factor, so anything above 80 uses the
            // end colour.
            if (lab.chemContainer.wendu > 20f)
            {
                matSB.color = Color.Lerp(new Color(129f / 255f, 88f / 255f, 30f / 255f, 110f / 255f), new Color(110f / 255f, 45f / 255f, 10f / 255f, 150f / 255f), (lab.chemContainer.wendu - 20f) / 60f);
            }
            else if (lab.chemContainer.wendu < 20f)
            {
                matSB.color = Color.Lerp(new Color(129f / 255f, 88f / 255f, 30f / 255f, 110f / 255f), new Color(129f / 255f, 88f / 255f, 30f / 255f, 30f / 255f), (20f - lab.chemContainer.wendu) / 20f);
            }
            else
            {
                matSB.color = new Color(129f / 255f, 88f / 255f, 30f / 255f, 110f / 255f);
            }
        }
    }

    /// <summary>
    /// 给平移限制位置
    /// </summary>
    /// <param name="transShaoPing">圆底烧瓶</param>
    /// <param name="transShaoBei">烧杯</param>
    void LimitPos(Transform transShaoPing, Transform transShaoBei)
    {
        // Capture window around the beaker: ±0.04 in x, and from 0.12 below to 0.125 above in y; z
        // is never touched.
        if (transShaoPing.position.x > transShaoBei.position.x - 0.04f && transShaoPing.position.x < transShaoBei.position.x + 0.04f
            && transShaoPing.position.y > transShaoBei.position.y - 0.12f && transShaoPing.position.y < transShaoBei.position.y + 0.125f)
        {
            // Inside the window the flask is centred on the beaker in x. If its y lies just around
            // the beaker's origin, it is lifted to 0.004 above. Example: beaker at y=0 and flask
            // at y=-0.01 gives a flask y of 0.004.
            transShaoPing.position = new Vector3(transShaoBei.position.x, transShaoPing.position.y, transShaoPing.position.z);
            if (transShaoPing.position.y > transShaoBei.position.y - 0.02f && transShaoPing.position.y < transShaoBei.position.y + 0.004f)
            {
                transShaoPing.position = new Vector3(transShaoBei.position.x, transShaoBei.position.y + 0.004f, transShaoPing.position.z);
            }
        }
    }

    /// <summary>
    /// 初始化容器里的四氧化二氮和二氧化氮
    /// </summary>
    /// <param name="gameParent">容器对象</param>
    /// <param name="gameN2O4">四氧化二氮集合</param>
    /// <param name="gameNO2">二氧化氮集合</param>
    void InitCreat(GameObject gameParent, List<GameObject> gameN2O4, List<GameObject> gameNO2)
    {
        // Every molecule starts at the container's origin with a random rotation and a random
        // direction scaled to initSpeed, and is recorded in the list passed in. These lists are
        // what PingHengYiDong uses to count and pick molecules.
        for (int i = 0; i < this.initCout_N2O4; i++)
        {
            GameObject gmeN2O4 = Instantiate(prefabN2O4, gameParent.transform.position, new Quaternion(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f)), gameParent.transform);
            gmeN2O4.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * this.initSpeed;
            gameN2O4.Add(gmeN2O4);
        }
        for (int i = 0; i < this.initCout_NO2; i++)
        {
            GameObject gmeNO2 = Instantiate(prefabNO2, gameParent.transform.position, new Quaternion(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f)), gameParent.transform);
            gmeNO2.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * this.initSpeed;
            gameNO2.Add(gmeNO2);
        }
    }

    /// <summary>
    /// 四氧化二氮个数和温度关系
    /// </summary>
    /// <param name="labObject"></param>
    /// <param name="gameN2O4"></param>
    /// <param name="gameNO2"></param>
    /// <param name="count"></param>
    /// <param name="speed"></param>
    void PingHengYiDong(LabObjectChem labObject, List<GameObject> gameN2O4, List<GameObject> gameNO2, ref int count, float speed)
    {
        // Target count of the first molecule type. The cast truncates toward zero: at 0 it is
        // init+(int)2.02 = init+2, and at 80 it is init+(int)(-3.16) = init-3. At 20 it is exactly
        // the initial count.
        if (labObject.chemContainer.wendu < 20f)
        {
            count = this.initCout_N2O4 + (int)((20f - labObject.chemContainer.wendu) / 9.9f);
        }
        else
        {
            count = this.initCout_N2O4 + (int)((20f - labObject.chemContainer.wendu) / 19f);
        }
        // Merge branch: needs at least two molecules of the second type. The two list heads are
        // removed, their physics is put to sleep and their colliders disabled, so they drift
        // together under tweens only.
        if (count > gameN2O4.Count)
        {
            if (gameNO2.Count > 1)
            {
                GameObject gmeNO2_1 = gameNO2[0];
                GameObject gmeNO2_2 = gameNO2[1];
                gameNO2.Remove(gmeNO2_1);
                gameNO2.Remove(gmeNO2_2);
                gmeNO2_1.GetComponent<Rigidbody>().Sleep();
                gmeNO2_2.GetComponent<Rigidbody>().Sleep();
                gmeNO2_1.GetComponent<Collider>().enabled = false;
                gmeNO2_2.GetComponent<Collider>().enabled = false;
                Vector3 posbetween = (gmeNO2_1.transform.position + gmeNO2_2.transform.position) / 2f;
                // The product is added to the list immediately but kept inactive. This lets next
                // frame's count comparison include it while the tween is still running.
                GameObject N2O4 = Instantiate(prefabN2O4, posbetween, Quaternion.identity, gmeNO2_1.transform.parent);
                gameN2O4.Add(N2O4);
                N2O4.SetActive(false);
                // The tween time is the half-distance divided by the current speed, so the two
                // meet at the midpoint at about molecule speed. The new molecule then appears
                // there with a random direction.
                float time = Vector3.Distance(gmeNO2_1.transform.position, posbetween) / speed;
                gmeNO2_1.transform.DOMove(posbetween, time);
                gmeNO2_2.transform.DOMove(posbetween, time).OnComplete(() =>
                {
                    N2O4.SetActive(true);
                    N2O4.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * speed;
                });
                // Destroys the merged pair just after the tween ends, after OnComplete has
                // activated the product.
                StartCoroutine(DestoryGameObject(gmeNO2_1, time + 0.001f));
                StartCoroutine(DestoryGameObject(gmeNO2_2, time + 0.001f));
            }
        }
        else if (count < gameN2O4.Count && gameN2O4.Count > 0)
        {
            GameObject gmeN2O4 = gameN2O4[0];
            gameN2O4.Remove(gmeN2O4);
            gmeN2O4.GetComponent<Rigidbody>().Sleep();
            gmeN2O4.GetComponent<Collider>().enabled = false;
            GameObject gmeLeft = Instantiate(prefabNO2, gmeN2O4.transform.position, Quaternion.identity, gmeN2O4.transform.parent) as GameObject;
            GameObject gmeRIght = Instantiate(prefabNO2, gmeN2O4.transform.position, Quaternion.identity, gmeN2O4.transform.parent) as GameObject;
            gmeLeft.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * speed;
            gmeRIght.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * speed;
            gameNO2.Add(gmeLeft);
            gameNO2.Add(gmeRIght);
            Destroy(gmeN2O4);
        }
    }

    /// <summary>
    /// 平均运动速度
    /// </summary>
    /// <param name="labObject">烧瓶</param>
    /// <returns></returns>
    float Speed(LabObjectChem labObject)
    {
        // Linear factor on initSpeed: above 20 it gains 1 per 60 degrees, below 20 it loses 1 per
        // 40. For example, 80 gives 2×, 0 gives 0.5× and 20 gives 1×.
        return this.initSpeed * ((labObject.chemContainer.wendu - 20f > 0f) ? (1f + (labObject.chemContainer.wendu - 20f) / 60f) : (1f - (20f - labObject.chemContainer.wendu) / 40f));
    }

    /// <summary>
    /// 摧毁物体，时间
    /// </summary>
    /// <param name="gameObject">物体</param>
    /// <param name="time">时间</param>
    /// <returns></returns>
    IEnumerator DestoryGameObject(GameObject gameObject, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    /// <summary>
    /// 根据温度变化改变平衡移动方向箭头
    /// </summary>
    /// <param name="labObjectChem">烧瓶</param>
    /// <param name="zheng">正向箭头</param>
    /// <param name="fan">反向箭头</param>
    /// <param name="rectZheng"></param>
    /// <param name="rectFan"></param>
    /// <param name="lastWenDu">上一次温度</param>
    void ChangeDirColor(LabObjectChem labObjectChem, Image zheng, Image fan, RectTransform rectZheng, RectTransform rectFan, ref float lastWenDu)
    {
        // Compares this flask's temperature with the previous frame's value. Any change larger
        // than 0.001 counts as a change, so the arrows only stay highlighted while the temperature
        // keeps moving.
        if (Mathf.Abs(labObjectChem.chemContainer.wendu - lastWenDu) > 0.001f)
        {
            // On rising temperature the reverse arrow turns yellow and grows 1.5 times, and on
            // falling temperature the forward arrow does. With no change both arrows are white at
            // base scale (1,2,1).
            if (labObjectChem.chemContainer.wendu > lastWenDu)
            {
                zheng.color = Color.gray;
                fan.color = Color.yellow;
                rectZheng.localScale = new Vector3(1f, 2f, 1f);
                rectFan.localScale = new Vector3(1f, 2f, 1f) * 1.5f;
            }
            else
            {
                zheng.color = Color.yellow;
                fan.color = Color.gray;
                rectZheng.localScale = new Vector3(1f, 2f, 1f) * 1.5f;
                rectFan.localScale = new Vector3(1f, 2f, 1f);
            }
        }
        else
        {
            zheng.color = Color.white;
            fan.color = Color.white;
            rectZheng.localScale = new Vector3(1f, 2f, 1f);
            rectFan.localScale = new Vector3(1f, 2f, 1f);
        }
        // Updated every call, so the next frame compares against this frame's temperature.
        lastWenDu = labObjectChem.chemContainer.wendu;
    }

    /// <summary>
    /// 显示或隐藏微观模型
    /// </summary>
    public void ShowOrHideWeiGuan()
    {
        // Shows or hides both containers together; while hidden, the molecules still exist and
        // LateUpdate keeps managing their lists.
        this.isShowWeiGuan = !isShowWeiGuan;
        if (this.isShowWeiGuan)
        {
            gmeWeiGuan_1.SetActive(true);
            gmeWeiGuan_2.SetActive(true);
            buttonText.text = Lab3D.languagesDic["NE5Fi2lc83WwQJZs9yxD"];
        }
        else
        {
            gmeWeiGuan_1.SetActive(false);
            gmeWeiGuan_2.SetActive(false);
            buttonText.text = Lab3D.languagesDic["NE5Fi2lc83WwQJZs9A4D"];
        }
    }
}
