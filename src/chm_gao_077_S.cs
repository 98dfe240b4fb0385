/*
 * Runs one interactive Lab3D scene. Start binds four tubes, two bottle pairs, two cylinders and
 * two beakers to their LabObjectChem entries and gives them their starting contents. Update pins
 * the two beaker temperatures and moves an integer step counter from 0 to 3. It shows the next
 * instruction once every tube has liquid, then once every tube sits in a parent liquid, and
 * finally shows the conclusion once both time labels are filled. LateUpdate runs CheckState on
 * each tube, which tints the liquid, starts or stops one of two clocks and fills the result
 * labels. It then keeps the tubes above the beaker bottoms. The first write to any empty result
 * label slides the results panel down through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class chm_gao_077_S : MonoBehaviour
{
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeShiGuan4;
    public GameObject gmeLiangTong2;
    public GameObject gmeLiangTong3;
    public GameObject gmeShaoBei1;
    public GameObject gmeShaoBei2;

    /// <summary>
    /// Each of these is found in Start by comparing Lab3D.labObjs entries against the inspector
    /// GameObjects above; an object with no match leaves its field null.
    /// </summary>
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;
    private LabObjectChem labShiGuan;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObjectChem labShiGuan4;
    private LabObjectChem labLiangTong2;
    private LabObjectChem labLiangTong3;
    private LabObjectChem labShaoBei1;
    private LabObjectChem labShaoBei2;

    public Text textWenDu1;
    public Text textWenDu2;
    public Text textTime1;
    public Text textTime2;
    public Text textJieLun;

    /// <summary>
    /// One slot per tube, passed by reference to CheckState in the same order as labShiGuan to
    /// labShiGuan4.
    /// </summary>
    private float[] timers = new float[4];

    public GameObject gmeTime;
    public GameObject gmeClock1;
    /// <summary>
    /// Clock 1 serves tubes warmer than 20 degrees and clock 2 serves colder ones; CheckState
    /// switches startRun and copies timer into the time labels.
    /// </summary>
    public chm_gao_MiaoBiao_S clockS_1;
    public GameObject gmeClock2;
    public chm_gao_MiaoBiao_S clockS_2;
    /// <summary>
    /// Update reads this counter: 0 waits for liquid in all four tubes, 1 waits for all four to sit
    /// in a parent liquid, 2 waits for both time labels, and 3 is final. Only a scene reload resets
    /// it.
    /// </summary>
    private int state;//实验步骤状态

    //提示
    public GameObject buttonCXSY;
    /// <summary>
    /// Read from the language dictionary in Start and shown by Update when the step counter
    /// advances.
    /// </summary>
    private string strStep2;
    private string strBuZhou2;
    private string strStep3;
    private string strBuZhou3;

    private string strJieLun;

    public Text textTable1;
    public Text textTable2;
    public Text textTable3;
    public Text textTable4;
    public Text textTable5;
    public Text textTable6;

    public RectTransform plane_Table;
    /// <summary>
    /// Starts as up, the first enum value, and changes only when TableMove finishes a slide, so it
    /// records where the panel last came to rest.
    /// </summary>
    private TableState tableState;
    /// <summary>
    /// Cleared at the end of TableMove, so Click_TableMove stops only a slide that is still
    /// running.
    /// </summary>
    Coroutine coro_Table;
    enum TableState
    {
        up,
        down,
    }

    /// <summary>
    /// Awake runs before Start, so every Lab3D.languagesDic lookup in Start depends on this load of
    /// the active scene's language table.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        textWenDu1.text = "";
        textWenDu2.text = "";

        Lab3D.currentSceneName = "Chem DNA 077 Pro";
        Lab3D.currentSceneTitleName = "脱氧核糖核酸双螺旋模型";
        Lab3D.currentSceneNotesName = "DIorgOderfzl";
        Lab3D.titleNamePY = "tuo yang he tang he suan shuang xuan luo mo xing";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.26f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.21f, 0);
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        Lab3D.mouseState = MouseState.None;
        // Each branch ends with continue, so a lab object is bound to at most one field.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeLiangTong3)
            {
                // The cylinders hide menu entries from index 2 upward, while the tubes below start
                // hiding at 3 and keep one more entry.
                for (int i = 2; i < obj.labMenu.iCount; i++)
                    obj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                labLiangTong3 = obj as LabObjectChem;
                continue;
            }
            if (obj.gmeObj == gmeLiangTong2)
            {
                for (int i = 2; i < obj.labMenu.iCount; i++)
                    obj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                labLiangTong2 = obj as LabObjectChem;
                continue;
            }
            if (obj.gmeObj == gmeShiGuan)
            {
                for (int i = 3; i < obj.labMenu.iCount; i++)
                    obj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                labShiGuan = obj as LabObjectChem;
                // These values are only a starting point: CheckState overwrites fanYingSpeed on
                // every frame from the tube's temperature.
                labShiGuan.chemContainer.fanYingSpeed = 0f;
                labShiGuan.chemContainer.isAutoFanYing = false;
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Pyrolysis_NewSmilesString")]);
                continue;
            }
            if (obj.gmeObj == gmeShiGuan2)
            {
                for (int i = 3; i < obj.labMenu.iCount; i++)
                    obj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                labShiGuan2 = obj as LabObjectChem;
                labShiGuan2.chemContainer.isAutoFanYing = false;
                labShiGuan2.chemContainer.fanYingSpeed = 0f;
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Pyrolysis_NewSmilesString")]);
                continue;
            }
            if (obj.gmeObj == gmeShiGuan3)
            {
                for (int i = 3; i < obj.labMenu.iCount; i++)
                    obj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                labShiGuan3 = obj as LabObjectChem;
                labShiGuan3.chemContainer.isAutoFanYing = false;
                labShiGuan3.chemContainer.fanYingSpeed = 0f;
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Pyrolysis_NewSmilesString")]);
                continue;
            }
            if (obj.gmeObj == gmeShiGuan4)
            {
                for (int i = 3; i < obj.labMenu.iCount; i++)
                    obj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                labShiGuan4 = obj as LabObjectChem;
                labShiGuan4.chemContainer.isAutoFanYing = false;
                labShiGuan4.chemContainer.fanYingSpeed = 0f;
                labShiGuan4.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Pyrolysis_NewSmilesString")]);
                continue;
            }

            if (obj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = obj as LabObjectChem;
                // Each large bottle gets 50 ml of water and 0.005 of solute, and its smaller
                // partner gets 2 ml and 0.0002, the same 1:25 ratio in both.
                labShiJiPing2.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing2.chemContainer.AddYP("Testos", 0.005f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
                continue;
            }
            if (obj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = obj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan2.chemContainer.AddYP("Testos", 0.0002f);
                continue;
            }
            if (obj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = obj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing3.chemContainer.AddYP("ND", 0.005f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
                continue;
            }
            if (obj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = obj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan3.chemContainer.AddYP("ND", 0.0002f);
                continue;
            }

            // Both beakers hold 200 ml of water with their menus disabled. Update reasserts the
            // temperatures set here on every frame.
            if (obj.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = obj as LabObjectChem;
                labShaoBei1.chemContainer.AddYP_By_ml("H2O", 200);
                //加温度
                labShaoBei1.chemContainer.wendu = 60;
                labShaoBei1.isMenuEnable = false;
                continue;
            }
            if (obj.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = obj as LabObjectChem;
                labShaoBei2.chemContainer.AddYP_By_ml("H2O", 200);
                labShaoBei2.chemContainer.wendu = 0;
                labShaoBei2.isMenuEnable = false;
                continue;
            }
        }

        for (int j = 0; j < timers.Length; j++)
        {
            timers[j] = 0;
        }

        // Shows the first instruction right away; the later ones are triggered from Update.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY_ButtonText"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["strStep1"], Lab3D.languagesDic["strBuZhou1"]);

        //提示步骤
        strStep2 = Lab3D.languagesDic["向两位玩家的试管中都加入绿豆大小的氯化钙，打开口塞。"];
        strBuZhou2 = Lab3D.languagesDic["ST2.1"];
        strStep3 = Lab3D.languagesDic["分别用玩家1的热水制冰机和玩家2的冰水制冰机，制作一大块长条形的冰块，放入各自的试管中，再放入温度计"];
        strBuZhou3 = Lab3D.languagesDic["ST2.1"];

        //tables
        textTable1.text = Lab3D.languagesDic["bKIXMD3Vu9SmX7uMPq7"];
        textTable2.text = Lab3D.languagesDic["bKIXMD3Vu9SmX7uMPLz"] + " A";
        textTable3.text = Lab3D.languagesDic["bKIXMD3Vu9SmX7uMPq3"] + " B";
        textTable4.text = Lab3D.languagesDic["bKIXMD3Vu9SmX7uM4r0"];
        textTable5.text = Lab3D.languagesDic["bKIXMD3Vu9SmX7uMPdN"];
        textTable6.text = Lab3D.languagesDic["bKIXMD3Vu9SmX7uMPdN"];

        // Cached here and written to textJieLun when the step counter moves from 2 to 3.
        strJieLun = Lab3D.languagesDic["转换完毕。\n结论：1号玩家，用60度热水制造出冰块速度快，而20度水制造出的冰块融化速度要比60度水快。\n玩家2，蛋白质分离所用时间远小于用酶分离的时间。"];

        // Both clocks get the same speed, so the two readings can be compared.
        clockS_1.speed = 3f;
        clockS_2.speed = 3f;
    }
    /// <summary>
    /// Runs after every Update in the frame. The per-tube checks come first, then each tube is
    /// clamped against both beakers, so a tube moved during Update is corrected before rendering.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        CheckState(labShiGuan, ref timers[0]);
        CheckState(labShiGuan2, ref timers[1]);
        CheckState(labShiGuan3, ref timers[2]);
        CheckState(labShiGuan4, ref timers[3]);

        CheckShiGuanPos(gmeShiGuan, gmeShaoBei1);
        CheckShiGuanPos(gmeShiGuan2, gmeShaoBei1);
        CheckShiGuanPos(gmeShiGuan3, gmeShaoBei1);
        CheckShiGuanPos(gmeShiGuan4, gmeShaoBei1);

        CheckShiGuanPos(gmeShiGuan, gmeShaoBei2);
        CheckShiGuanPos(gmeShiGuan2, gmeShaoBei2);
        CheckShiGuanPos(gmeShiGuan3, gmeShaoBei2);
        CheckShiGuanPos(gmeShiGuan4, gmeShaoBei2);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        //温度
        labShaoBei2.chemContainer.wendu = 0;
        // Reassigned on every frame, so any other change to these temperatures lasts at most until
        // the next Update.
        labShaoBei1.chemContainer.wendu = 60;

        // CheckState writes both time labels whatever the step, so this fires on the first frame
        // that state is 2 if both results already exist. The panel slides only if it is up and the
        // conclusion is still empty.
        if (textTime1.text != "")
        {
            if (textTime2.text != "")
            {
                if (state == 2)
                {
                    state = 3;
                    if ((int)tableState == (int)TableState.up && textJieLun.text == "")
                    {
                        Click_TableMove();
                    }
                    textJieLun.text = strJieLun;
                }
            }
        }

        if (state == 0)
        {
            // One tube without liquid keeps the scene on the first instruction.
            if (labShiGuan.labRongQi.liquidV > 0f && labShiGuan2.labRongQi.liquidV > 0f
                && labShiGuan3.labRongQi.liquidV > 0f && labShiGuan4.labRongQi.liquidV > 0f)
            {
                //提示
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                state = 1;
            }
        }
        else if (state == 1)
        {
            if (labShiGuan.chemContainer.isInParentLiquid && labShiGuan2.chemContainer.isInParentLiquid
                && labShiGuan3.chemContainer.isInParentLiquid && labShiGuan4.chemContainer.isInParentLiquid)
            {
                // This is the only place the timing display is shown; the clocks themselves are
                // started in CheckState.
                state = 2;
                gmeTime.SetActive(true);
                //提示
                _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
            }
        }
    }

    /// <summary>
    /// Clears links and resets Lab3D through Init1, then reloads the scene named in Start, which
    /// rebuilds every field of this component.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    /// <summary>
    /// Handles one tube on each frame: reaction speed from temperature, liquid tint from the amount
    /// of I, clock start or stop, result labels, and finally the container it sits in.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CheckState(LabObjectChem lab, ref float timer)
    {
        int yp_index;
        float time1;

        //改属性，反应策略
        lab.chemContainer.fanYingSpeed = Mathf.Lerp(0.03f, 0.06f, lab.chemContainer.wendu / 60);
        lab.chemContainer.qi_pao_molA = 0;
        lab.chemContainer.qi_pao_molB = 0;

        // Reading .material gives this renderer its own material instance, so the tint does not
        // spread to other objects that share the asset.
        Material tempMater = Lab3D.GetChildGameObjectByName(lab.gmeObj, "YdY").GetComponent<MeshRenderer>().material;
        yp_index = lab.chemContainer.GetYPIndex("I");
        if (yp_index != -1 && lab.chemContainer.yp_zhiliang[yp_index] > 0)
        {
            // The factor is mass / all_yeti_tiji * 1000 / 1.56. A ratio of 0.78 lands halfway
            // between the pale translucent color and near-opaque white, and 1.56 or more gives
            // full white.
            tempMater.color = Color.Lerp(new Color(180f / 255f, 198f / 255f, 204f / 255f, 0.19607843f), new Color(1, 1, 1, 0.78431374f),
                lab.chemContainer.yp_zhiliang[yp_index] / lab.chemContainer.all_yeti_tiji * 1000 / 1.56f);
            // Below a ratio of 1 the clock for this tube's side is started. At 1 or above it is
            // stopped and its reading is copied to the time label.
            if (lab.chemContainer.yp_zhiliang[yp_index] / lab.chemContainer.all_yeti_tiji * 1000 < 1)
            {
                // The split is strictly above or below 20 degrees, so a tube at exactly 20 changes
                // no clock or label. Warmer tubes use clock 1 and the first labels, and colder
                // tubes use clock 2 and the second.
                if (lab.chemContainer.wendu > 20)
                {
                    //计时开始
                    if (!gmeClock1.activeSelf)
                    {
                        gmeClock1.SetActive(true);
                        clockS_1.startRun = true;
                    }
                    // The panel slides down only on the first write to an empty label and only
                    // while it is up. Later frames rewrite the text without moving it again.
                    if ((int)tableState == (int)TableState.up && textWenDu1.text == "")
                    {
                        Click_TableMove();
                    }
                    textWenDu1.text = "20°C";
                }
                else if (lab.chemContainer.wendu < 20)
                {
                    //计时开始
                    if (!gmeClock2.activeSelf)
                    {
                        gmeClock2.SetActive(true);
                        clockS_2.startRun = true;
                    }
                    if ((int)tableState == (int)TableState.up && textWenDu2.text == "")
                    {
                        Click_TableMove();
                    }
                    textWenDu2.text = "10°C";
                }
            }
            else
            {
                if (lab.chemContainer.wendu > 20)
                {
                    clockS_1.startRun = false;
                    if ((int)tableState == (int)TableState.up && textTime1.text == "")
                    {
                        Click_TableMove();
                    }
                    // "f0" rounds the reading to a whole number, so 12.6 shows as 13. The label is
                    // rewritten on every frame this branch runs.
                    textTime1.text = clockS_1.timer.ToString("f0");
                }
                else if (lab.chemContainer.wendu < 20)
                {
                    clockS_2.startRun = false;
                    if ((int)tableState == (int)TableState.up && textTime2.text == "")
                    {
                        Click_TableMove();
                    }
                    textTime2.text = clockS_2.timer.ToString("f0");
                }
            }
        }

        // The tube is reassigned on every frame to whichever container holds its world position,
        // or to null when none does. isInParentLiquid, which Update tests, is read from this same
        // chemContainer.
        LabObjectChem parentLab = LabRongQi.WorldPositionInWitchRongQi(lab.gmeObj.transform.position, out time1);
        if (parentLab != null)
        {
            lab.chemContainer.parentLabObj = parentLab;
        }
        if (parentLab == null)
        {
            lab.chemContainer.parentLabObj = null;
        }
    }
    /// <summary>
    /// Only x is compared, not z. When a tube is within 0.02 of a beaker on x and less than 0.01
    /// above its origin, or below it, the tube is lifted to exactly 0.01 above. With the beaker at
    /// y 0.50, a tube at 0.505 moves to 0.51.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CheckShiGuanPos(GameObject gmeShiGuan,GameObject gmeShaoBei)
    {
        if(Mathf.Abs(gmeShiGuan.transform.position.x - gmeShaoBei.transform.position.x) < 0.02f)
        {
            if(gmeShiGuan.transform.position.y - gmeShaoBei.transform.position.y < 0.01f)
            {
                gmeShiGuan.transform.position = new Vector3(gmeShiGuan.transform.position.x,
                gmeShaoBei.transform.position.y + 0.01f, gmeShiGuan.transform.position.z);
            }
        }
    }

    /// <summary>
    /// tableState changes only when a slide completes, so a slide interrupted here restarts in the
    /// same direction from the current position instead of reversing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Click_TableMove()
    {
        if (coro_Table != null)
            StopCoroutine(coro_Table);
        coro_Table = StartCoroutine(TableMove());
    }

    /// <summary>
    /// Slides the panel at 800 units per second between y -75 (down) and 15 (up); the 90-unit trip
    /// takes about 0.11 s. The last frame usually overshoots, so the position is then snapped to
    /// the exact target.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator TableMove()
    {
        if ((int)tableState == (int)TableState.up)
        {
            while (plane_Table.anchoredPosition.y > -75)
            {
                plane_Table.anchoredPosition -= new Vector2(0, Time.deltaTime * 800);
                yield return new WaitForEndOfFrame();
            }
            plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -75);
            tableState = TableState.down;
            coro_Table = null;
        }
        else
        {
            while (plane_Table.anchoredPosition.y < 15)
            {
                plane_Table.anchoredPosition += new Vector2(0, Time.deltaTime * 800);
                yield return new WaitForEndOfFrame();
            }
            plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, 15);
            tableState = TableState.up;
            coro_Table = null;
        }

    }
}
