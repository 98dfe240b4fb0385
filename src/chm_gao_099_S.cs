/*
 * Runs one chemistry scene. Start sets up the camera and scene titles, then matches each entry of
 * Lab3D.labObjs to the public objects to get its wrapper. For most of them it hides menu entries,
 * and it fills two reagent containers with substance "3422". Each frame, Update steps a prompt
 * state machine, lets CheckYanBo run a two-second timer that swaps child objects of gmeYanBo,
 * scrolls gmeFenBi's texture once the beaker holds "3438", and calls LimitPos to push nearby
 * objects aside. CXSY resets Lab3D's shared state and reloads the scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_099_S : MonoBehaviour {
    //烟柏
    public GameObject gmeYanBo;
    //烧杯
    public GameObject gmeShaoBei;
    //量筒
    public GameObject gmeLiangTong;
    //试剂瓶
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeTianPing;
    public GameObject gmeFenBi;
    public GameObject gmeYanChu;
    public GameObject gmeTimePanel;
    /// <summary>
    /// Makes gmeTimePanel activate only the first time the scroll condition in Update holds.
    /// </summary>
    private bool hasShow = false;
    private LabObjectChem labYanBo;
    private LabObjectChem labShaoBei;
    private LabObjectChem labLiangTong;
    private LabObjectChem labShiJiPing1;
    private LabObjectChem labShiJiPingDiGuan1;
    private LabObject labTianPing;
    private LabObject labFenBi;
    //烟雾
    private GameObject gmeSuiYe;
    //烟柏吸管
    private GameObject gmeYanMoJB;
    //爆炸物
    private GameObject gmeYanMoYe;
    private GameObject gmeCanLiuYe;
    private Material materialCanLiuYe;
    private Color startColor;
    /// <summary>
    /// Counts seconds while CheckYanBo's condition holds; once it passes 2, Update swaps the
    /// visible children and resets it to 0.
    /// </summary>
    private float timer = 0;
    private Material material;
    /// <summary>
    /// Starts at 0, so the first scrolling frame sets it to 1; it then falls by 0.1 per second,
    /// making one full scroll cycle take ten seconds.
    /// </summary>
    private float offsetY = 0;
    /// <summary>
    /// Prompt stage: 0 waits for gmeSuiYe to be active, 1 waits for gmeYanMoYe, 2 waits for "3438"
    /// in the beaker with gmeYanMoYe null, and 3 or more does nothing.
    /// </summary>
    private int state = 0;
    public GameObject buttonCXSY;

    // 语言专区
    private string strStep2;		// 提示步骤
    private string strBuZhou2;		// 提示文本
    private string strStep3;		// 提示步骤
    private string strBuZhou3;		// 提示文本
    private string strStep4;		// 提示步骤
    private string strBuZhou4;		// 提示文本

    private void Awake()
    {
        // Languages are loaded in Awake so languagesDic is filled before Start indexes it.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Use this for initialization
    void Start () {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.02f, 0.3f, -0.77f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.02f, 0.24f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1);
        // Applies the camera values assigned just above, so those assignments must come first.
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_gao_099_S";
        Lab3D.currentSceneTitleName = "【观察铜的冶炼】";
        Lab3D.currentSceneNotesName = "观察铜的冶炼";
        Lab3D.titleNamePY = "";

        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeYanBo)
            {
                // Starting at index 2 keeps the first two menu entries and hides the rest; the
                // gmeShaoBei loop below starts at 0 and hides all of them.
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labYanBo = item as LabObjectChem;
                gmeSuiYe = Lab3D.GetChildGameObjectByName(gmeYanBo, "烟雾");
                gmeYanMoJB =  Lab3D.GetChildGameObjectByName(gmeYanBo, "烟柏吸管");
                gmeYanMoYe = Lab3D.GetChildGameObjectByName(gmeYanBo, "爆炸物");
                gmeCanLiuYe =  Lab3D.GetChildGameObjectByName(gmeYanBo, "参榴");
                // Reading material gives this renderer its own material instance, and startColor
                // keeps its original color as the base for CheckYanBo's Lerp.
                materialCanLiuYe = gmeCanLiuYe.GetComponent<MeshRenderer>().material;
                startColor = materialCanLiuYe.color;
            }
            else if (item.gmeObj == gmeShaoBei)
            {
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShaoBei = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeLiangTong)
            {
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeShiJiPing1)
            {
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPing1 = item as LabObjectChem;
                // The bottle starts with 60 of "3422" and the dropper below with 2, so both can be
                // poured from without the user filling them.
                labShiJiPing1.chemContainer.AddYP_By_ml("3422", 60);
                labShiJiPing1.labRongQi.speedXiShuQD = 3;
            } 
            else if (item.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = item as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("3422", 2);
            }
            else if (item.gmeObj == gmeTianPing)
            {
                labTianPing = item;
            }
            else if (item.gmeObj == gmeFenBi)
            {
                labFenBi = item;
                material = gmeFenBi.GetComponentInChildren<MeshRenderer>().material;
            }
        }
        // Kept hidden until the scroll condition in Update first holds.
        gmeTimePanel.SetActive(false);

        // Each text is looked up by its source-language key, so a key missing from languagesDic
        // throws KeyNotFoundException.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["教师演示（一）"], Lab3D.languagesDic["硫酸（98.3%）"]);
        strBuZhou2 = Lab3D.languagesDic["首先向量筒中加8mL硫氧化铜【15℃时，溶解度: 0.0189 g/100g 水】到烧杯中，再将烧杯置于吸管上。"];
        strBuZhou3 = Lab3D.languagesDic["注意浓硝酸是取自试剂柜的分装试剂瓶。"];
        strBuZhou4 = Lab3D.languagesDic["有黑色粉末落到芳香绿叶表面，且有白烟产生。"];
        strStep2 = Lab3D.languagesDic["【取用药品】"];
        strStep3 = Lab3D.languagesDic["【火法炼铜】"];
        strStep4 = Lab3D.languagesDic["【实验现象】"];
        Lab3D.mouseState = MouseState.None;
    }
    /// <summary>
    /// Lets Update write labTianPing.floatDates[2] on its first frame only.
    /// </summary>
    private bool isFirstUpdate = true;
    // Update is called once per frame
    void Update () {
        switch (state)
        {
            case 0:
                if (gmeSuiYe.activeSelf)
                {
                    _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                    state = 1;
                }
                break;
            case 1:
                if (gmeYanMoYe.activeSelf)
                {
                    _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                    state = 2;
                }
                break;
            case 2:
                if (labShaoBei.chemContainer.GetYPIndex("3438") != -1 && gmeYanMoYe == null)
                {
                    _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
                    state = 3;
                }
                break;
            default:
                break;
        }
        if (isFirstUpdate)
        {
            labTianPing.floatDates[2] = 0.0095f;
            isFirstUpdate = false;
        }
        CheckYanBo(labYanBo);
        // At 60 frames per second, timer passes 2 after about 121 frames of CheckYanBo's
        // condition; during that time the branch below adds about 2 of "3438" to gmeYanBo.
        if (timer > 2)
        {
            gmeYanMoYe.SetActive(true);
            gmeSuiYe.SetActive(false);
            gmeYanMoJB.SetActive(false);
            // Moves gmeYanChu from where CheckYanBo parked it, at (0, 100, 100), back to 0.1 right
            // of gmeYanBo at y 0 and z 0.
            gmeYanChu.transform.position = new Vector3(gmeYanBo.transform.position.x + 0.1f, 0, 0);
            timer = 0;
        }
        else if (timer > 0)
        {
            labYanBo.chemContainer.AddYP_By_ml("3438", 1 * Time.deltaTime);
        }
        // Needs "3438" in the beaker, gmeFenBi linked to more than one object, and either no mouse
        // activity or gmeFenBi lower than 0.004.
        if (labShaoBei.chemContainer.GetYPIndex("3438") != -1 && labFenBi.linkedTos.Count > 1
            && (Lab3D.mouseState == MouseState.None || gmeFenBi.transform.position.y < 0.004f))
        {
            if (!hasShow)
            {
                gmeTimePanel.SetActive(true);
                hasShow = true;
            }
            if (offsetY > 0)
            {
                offsetY -= 0.1f * Time.deltaTime;
            }
            else
            {
                offsetY = 1;
            }
            material.SetTextureOffset("_MainTex", new Vector2(0, offsetY));
        }
        // Runs last, so positions are corrected after this frame's other changes.
        LimitPos();
    }
    void CheckYanBo(LabObjectChem lab)
    {
        // GetYPIndex returns -1 when the container lacks the substance, so the volume lookup below
        // is guarded.
        int index = lab.chemContainer.GetYPIndex("3422");
        if (gmeSuiYe.activeSelf) 
        {
            if (index != -1)
            {
                // Strict threshold: after pouring in 8 nothing happens, and after 10 the reaction
                // starts.
                if (lab.chemContainer.yp_tiji[index] > 9.5f)
                {
                    gmeYanMoJB.SetActive(true);
                    gmeCanLiuYe.SetActive(true);
                    gmeYanChu.transform.position = new Vector3(0, 100, 100);
                    timer += Time.deltaTime;
                    // Shrinks by 0.3 per second on each axis, or about 0.6 over the two seconds
                    // before the swap.
                    gmeSuiYe.transform.localScale -= Vector3.one * Time.deltaTime * 0.3f;
                    // Color.Lerp clamps t to 1, so this gives startColor with alpha forced to 1
                    // every frame.
                    materialCanLiuYe.color = Color.Lerp(startColor, new Color(startColor.r, startColor.g,startColor.b,1),2);
                }
            }
        }
    }
    void LimitPos()
    {
        if (labYanBo.labRongQi.isTalmeRel)
        {
            return;
        }
        // Leaves positions alone while the mouse is down and gmeYanBo is on layer Lab3D_Bg.
        if (Lab3D.mouseState == MouseState.MouseDown && gmeYanBo.layer == LayerMask.NameToLayer("Lab3D_Bg"))
        {
            return;
        }
        if (!labLiangTong.labRongQi.isTalmeRel)
        {
            // For example, with gmeYanBo at x 0 and gmeLiangTong at x 0.05 and y 0.02,
            // gmeLiangTong moves to x 0.1, keeps its y, and has z set to 0.
            if (Mathf.Abs(gmeLiangTong.transform.position.x - gmeYanBo.transform.position.x) < 0.1f)
            {
                if (gmeLiangTong.transform.position.y < 0.04f)
                {
                    gmeLiangTong.transform.position = new Vector3(gmeYanBo.transform.position.x +0.1f, gmeLiangTong.transform.position.y, 0);
                }
            }
        }
        // Same push as for gmeLiangTong, skipped only while the mouse is down and gmeFenBi is on
        // layer Lab3D_Bg.
        if (Lab3D.mouseState != MouseState.MouseDown || gmeFenBi.layer != LayerMask.NameToLayer("Lab3D_Bg"))
        {
            if (Mathf.Abs(gmeFenBi.transform.position.x - gmeYanBo.transform.position.x) < 0.1f)
            {
                if (gmeFenBi.transform.position.y < 0.04f)
                {
                    gmeFenBi.transform.position = new Vector3(gmeYanBo.transform.position.x + 0.1f, gmeFenBi.transform.position.y, 0);
                }
            }
        }
        // localEulerAngles lies in 0 to 360, so any nonzero x tilt, including a negative one that
        // reads as 350, enables this push.
        if (gmeYanChu.transform.localEulerAngles.x > 0)
        {
            if (Lab3D.mouseState != MouseState.MouseDown || gmeYanChu.layer != LayerMask.NameToLayer("Lab3D_Bg"))
            {
                if (Mathf.Abs(gmeYanChu.transform.position.x - gmeYanBo.transform.position.x) < 0.1f)
                {
                    if (gmeYanChu.transform.position.y < 0.04f)
                    {
                        gmeYanChu.transform.position = new Vector3(gmeYanBo.transform.position.x + 0.1f, gmeYanChu.transform.position.y, 0);
                    }
                }
            }
        }
    }
    public void CXSY()
    {
        // Clears links and reinitializes Lab3D before the scene named in Start is reloaded, so the
        // fresh Start builds on reset state.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
