/*
 * Runs one chemistry experiment scene. Start sets up the camera, fills the bottle and dropper
 * objects with water plus BaCl2, Na2SO4 or Na2CO3 solutions, and trims the menus of the four
 * labShiGuan containers. Each frame, Update moves a step counter forward based on what those
 * containers hold and where they sit. LateUpdate then runs CheckState on each container, which
 * tints it, times it on one of two stopwatches chosen by temperature, and links it to any
 * container it is inside; CheckShiGuanPos keeps it above both labShaoBei objects. Once both
 * observation texts are filled, the conclusion appears, and the results table slides between two
 * heights in a coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_078_S : MonoBehaviour
{
    public GameObject gmeShiJiPing1, gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2, gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3, gmeShiJiPingDiGuan3;
    public GameObject gmeShiGuan, gmeShiGuan2, gmeShiGuan3, gmeShiGuan4;
    public GameObject gmeLiangTong2, gmeLiangTong3;
    public GameObject gmeShaoBei1, gmeShaoBei2;

    /// <summary>
    /// Start fills these wrappers by matching each entry's gmeObj against the public GameObjects
    /// above. Update and LateUpdate use them without null checks, so each public reference must
    /// match an entry in Lab3D.labObjs.
    /// </summary>
    private LabObjectChem labShiJiPing1, labShiJiPingDiGuan1;
    private LabObjectChem labShiJiPing2, labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3, labShiJiPingDiGuan3;
    private LabObjectChem labShiGuan, labShiGuan2, labShiGuan3, labShiGuan4;
    private LabObjectChem labLiangTong2, labLiangTong3;
    private LabObjectChem labShaoBei1, labShaoBei2;

    public Text textXianXiang1, textXianXiang2;
    public Text textJieLun;

    public GameObject gmeTime;
    public GameObject gmeClock1;
    public chm_gao_MiaoBiao_S clockS_1;
    public GameObject gmeClock2;
    public chm_gao_MiaoBiao_S clockS_2;
    /// <summary>
    /// Scales Time.deltaTime for timer1 and timer2, and Start copies it to both stopwatches, so the
    /// color fade and the shown clock run at the same rate.
    /// </summary>
    public int speed;
    /// <summary>
    /// Each counter is shared, not kept per container: every container in the same temperature band
    /// adds deltaTime * speed to the same counter in a frame.
    /// </summary>
    private float timer1, timer2;
    /// <summary>
    /// Step counter. At 0 it waits for water in all four containers with Na2CO3 in exactly two; at
    /// 1 it waits for all four to be in a liquid; at 2 it waits for both observation texts; 3 is
    /// final.
    /// </summary>
    private int state;

    public GameObject buttonCXSY;

    private string strStep2, strBuZhou2;
    private string strStep3, strBuZhou3;
    private string strJieLun;

    #region UI
    public Text textTable1, textTable2, textTable3, textTable4, textTable5, textTable6;
    public RectTransform plane_Table;
    /// <summary>
    /// Starts as down, so the panel is expected to begin at the down height of -89 used by
    /// TableMove.
    /// </summary>
    private TableState tableState = TableState.down;
    /// <summary>
    /// Holds the running table coroutine so a new click can stop it; TableMove sets it back to null
    /// when it finishes.
    /// </summary>
    private Coroutine coro_Table;
    private enum TableState { up, down, }
    #endregion

    private void Awake()
    {
        // Loaded in Awake so that the languagesDic lookups in Start find this scene's entries.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.03f, 0.27f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.03f, 0.22f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f, 1f);
        // Every field set above ends in 1, matching the index passed here.
        Lab3D.labScene.initCamrea(GameObject.Find("camera_name").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "scene_name";
        Lab3D.currentSceneTitleName = "粗盐中的少量可溶性杂质———Na2SO4";
        Lab3D.currentSceneNotesName = "scene_notes_name";
        Lab3D.titleNamePY = "title_name_py";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Objects that match none of the references are left unchanged.
        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = labObj as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50); //加入水
                // The bottle gets 0.05 of BaCl2 per 50 ml of water, which is 0.001 per ml. The
                // dropper below gets 0.002 per 2 ml, the same ratio.
                labShiJiPing1.chemContainer.AddYP("BaCl2 aq", 0.05f);
                labShiJiPing1.labRongQi.speedXiShuQD = 1f; //试剂瓶速度系数为1
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = labObj as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 2); //加入水
                labShiJiPingDiGuan1.chemContainer.AddYP("BaCl2 aq", 0.002f); //加入BaCl2
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50); //加入水
                // Here both the bottle (0.005 per 50 ml) and its dropper (0.0002 per 2 ml) work
                // out to 0.0001 per ml.
                labShiJiPing2.chemContainer.AddYP("Na2SO4 aq", 0.005f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1f;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 2); //加入水
                labShiJiPingDiGuan2.chemContainer.AddYP("Na2SO4 aq", 0.0002f);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50); //加入水
                labShiJiPing3.chemContainer.AddYP("Na2CO3 aq", 0.05f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1f;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 2); //加入水
                labShiJiPingDiGuan3.chemContainer.AddYP("Na2CO3 aq", 0.002f);
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                // The loop starts at 2, so the first two menu entries keep their state and every
                // later entry is hidden.
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan = labObj as LabObjectChem;
                // fanYingSpeed is zeroed on all four containers. The visible change in them comes
                // from the color fade in CheckState.
                labShiGuan.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan3)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan4)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan4 = labObj as LabObjectChem;
                labShiGuan4.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeLiangTong2)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeLiangTong3)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong3 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = labObj as LabObjectChem;
                labShaoBei1.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 200); //加入水
                // The two labShaoBei containers get 200 ml of water each and no menu.
                labShaoBei1.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = labObj as LabObjectChem;
                labShaoBei2.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 200); //加入水
                labShaoBei2.isMenuEnable = false;
            }
        }

        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["113037"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["key_message_title"], Lab3D.languagesDic["key_message_content"]);
        strBuZhou2 = Lab3D.languagesDic["key_buzhou_2"];
        strBuZhou3 = Lab3D.languagesDic["key_buzhou_3"];
        strStep2 = Lab3D.languagesDic["key_step_2"];
        strStep3 = Lab3D.languagesDic["key_step_3"];

        textTable1.text = Lab3D.languagesDic["key_table_1"];
        // A fixed suffix goes after the translated text.
        textTable2.text = Lab3D.languagesDic["key_table_2"] + "table_2_suffix";
        textTable3.text = Lab3D.languagesDic["125562"] + "4（mL）      ";
        textTable4.text = Lab3D.languagesDic["125886"];
        textTable5.text = Lab3D.languagesDic["137005"];
        textTable6.text = Lab3D.languagesDic["137005"];

        strJieLun = Lab3D.languagesDic["key_jielun"];

        // Keeps the stopwatches in step with the local timers.
        clockS_1.speed = speed;
        clockS_2.speed = speed;
    }

    /// <summary>
    /// Runs after every Update in the frame. Each labShiGuan is checked once, then compared against
    /// both labShaoBei objects.
    /// </summary>
    void LateUpdate()
    {
        CheckState(labShiGuan);
        CheckState(labShiGuan2);
        CheckState(labShiGuan3);
        CheckState(labShiGuan4);

        CheckShiGuanPos(gmeShiGuan, gmeShaoBei1);
        CheckShiGuanPos(gmeShiGuan2, gmeShaoBei1);
        CheckShiGuanPos(gmeShiGuan3, gmeShaoBei1);
        CheckShiGuanPos(gmeShiGuan4, gmeShaoBei1);

        CheckShiGuanPos(gmeShiGuan, gmeShaoBei2);
        CheckShiGuanPos(gmeShiGuan2, gmeShaoBei2);
        CheckShiGuanPos(gmeShiGuan3, gmeShaoBei2);
        CheckShiGuanPos(gmeShiGuan4, gmeShaoBei2);
    }

    void Update()
    {
        // Holds labShaoBei2's wendu at 0 every frame.
        labShaoBei2.chemContainer.wendu = 0f;

        if (state == 0)
        {
            // GetYPIndex returns -1 when a substance is absent. The sum of CheckDianFen must be
            // exactly 2; for example, three containers with Na2CO3 give 3, and the step does not
            // advance.
            if (labShiGuan.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol) != -1
                && labShiGuan2.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol) != -1
                && labShiGuan3.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol) != -1
                && labShiGuan4.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol) != -1
                && CheckDianFen(labShiGuan) + CheckDianFen(labShiGuan2) + CheckDianFen(labShiGuan3) + CheckDianFen(labShiGuan4) == 2)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                state = 1;
            }
        }
        else if (state == 1)
        {
            if (labShiGuan.chemContainer.isInParentLiquid
                && labShiGuan2.chemContainer.isInParentLiquid
                && labShiGuan3.chemContainer.isInParentLiquid
                && labShiGuan4.chemContainer.isInParentLiquid)
            {
                state = 2;
                gmeTime.SetActive(true);
                _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
            }
        }

        // CheckState fills these texts. This part runs only when both are set and state is 2;
        // setting state to 3 below makes it run once.
        if (textXianXiang1.text == "") return;
        if (textXianXiang2.text == "") return;
        if (state != 2) return;

        state = 3;
        // If the table is up and no conclusion is shown yet, it is moved to its down position
        // before the text is filled.
        if (tableState == TableState.up && textJieLun.text == "")
        {
            Click_TableMove();
        }
        textJieLun.text = strJieLun;
    }

    /// <summary>
    /// Clears links, reinitializes Lab3D, and reloads the scene that Start named.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    private void CheckState(LabObjectChem lab)
    {
        // Mathf.Lerp clamps its t value. A wendu of 0 or below gives 35, 10 gives 31, and 20 or
        // above gives 27.
        float maxTimer = Mathf.Lerp(35, 27, lab.chemContainer.wendu / 20);
        // Every sediment amount is cleared each frame.
        for (int i = 0; i < lab.chemContainer.chendian_mol.Length; i++)
        {
            lab.chemContainer.chendian_mol[i] = 0f;
        }
        // Needs a child named "B1". Reading Renderer.material gives that renderer its own material
        // instance, so tinting one container leaves the others unchanged.
        Material material = Lab3D.GetChildGameObjectByName(lab.gmeObj, "B1").GetComponent<MeshRenderer>().material;

        int indexYP = lab.chemContainer.GetYPIndex("key_yp_check");
        int indexNa2CO3 = lab.chemContainer.GetYPIndex("Na2CO3 aq");
        // The timing runs only when both "key_yp_check" and Na2CO3 aq are present.
        if (indexYP != -1 && indexNa2CO3 != -1)
        {
            // Below 19.95 the container uses timer1 and clock 1; otherwise it uses timer2 and
            // clock 2.
            if (lab.chemContainer.wendu < 19.95f)
            {
                // The clock is started only the first frame it is inactive, so it is not restarted
                // later.
                if (!gmeClock1.activeSelf)
                {
                    gmeClock1.SetActive(true);
                    clockS_1.startRun = true;
                }
                timer1 += Time.deltaTime * speed;
                // Fades from a pale, mostly transparent tint to a deeper, more opaque blue. With
                // maxTimer 35 and timer1 17.5, the color is halfway; Color.Lerp clamps, so it
                // holds the end color after that.
                material.color =
                    Color.Lerp(new Color(180.0f / 255.0f, 198.0f / 255.0f, 204.0f / 255.0f, 50.0f / 255.0f), new Color(33.0f / 255.0f, 86.0f / 255.0f, 178.0f / 255.0f, 120.0f / 255.0f), timer1 / maxTimer);
                // Clearing startRun makes the result be recorded once. The stopwatch reading is
                // written with one decimal place.
                if (timer1 >= maxTimer && clockS_1.startRun)
                {
                    clockS_1.startRun = false;
                    if (tableState == TableState.up && textXianXiang1.text == "")
                    {
                        Click_TableMove();
                    }
                    textXianXiang1.text = clockS_1.timer.ToString("0.0");
                }
            }
            else
            {
                if (!gmeClock2.activeSelf)
                {
                    gmeClock2.SetActive(true);
                    clockS_2.startRun = true;
                }
                timer2 += Time.deltaTime * speed;
                material.color =
                    Color.Lerp(new Color(180.0f / 255.0f, 198.0f / 255.0f, 204.0f / 255.0f, 50.0f / 255.0f), new Color(33.0f / 255.0f, 86.0f / 255.0f, 178.0f / 255.0f, 120.0f / 255.0f), timer2 / maxTimer);
                if (timer2 >= maxTimer && clockS_2.startRun)
                {
                    clockS_2.startRun = false;
                    if (tableState == TableState.up && textXianXiang2.text == "")
                    {
                        Click_TableMove();
                    }
                    textXianXiang2.text = clockS_2.timer.ToString("0.0");
                }
            }
        }

        // Sets parentLabObj every frame to whatever container holds this position, or to null when
        // there is none.
        LabObject labFuGuan = LabRongQi.WorldPositionInWitchRongQi(lab.gmeObj.transform.position, out var groupPositionPy);
        if (labFuGuan != null)
        {
            lab.chemContainer.parentLabObj = labFuGuan as LabObjectChem;
        }
        else
        {
            lab.chemContainer.parentLabObj = null;
        }
    }

    //设置试管底部坐标
    private void CheckShiGuanPos(GameObject gmeShiGuan, GameObject gmeShaoBei)
    {
        //修正试管底部坐标
        if (Mathf.Abs(gmeShiGuan.transform.position.x - gmeShaoBei.transform.position.x) < 0.02f
            && gmeShiGuan.transform.position.y - gmeShaoBei.transform.position.y < 0.01f)
        {
            // Applies when the object is within 0.02 of the labShaoBei object horizontally and
            // less than 0.01 above it. For example, with the labShaoBei at y 0 and the object at y
            // -0.05, y becomes 0.01. The z position is not compared.
            gmeShiGuan.transform.position = new Vector3(gmeShiGuan.transform.position.x, gmeShaoBei.transform.position.y + 0.01f, gmeShiGuan.transform.position.z);
        }
    }

    /// <summary>
    /// Returns 1 or 0 so that Update can add up the results for all four containers.
    /// </summary>
    private int CheckDianFen(LabObjectChem labShiGuan)
    {
        if (labShiGuan.chemContainer.GetYPIndex("Na2CO3 aq") != -1) return 1;
        return 0;
    }

    #region UI
    /// <summary>
    /// Stopping the previous coroutine keeps two moves from fighting over the panel. The direction
    /// comes from tableState when TableMove starts.
    /// </summary>
    public void Click_TableMove()
    {
        if (coro_Table != null)
        {
            StopCoroutine(coro_Table);
        }
        coro_Table = StartCoroutine(TableMove());
    }
    private IEnumerator TableMove()
    {
        if (tableState == TableState.up)
        {
            // Moves 800 units per second, one step per frame. Going from 30 to -89 covers 119
            // units, about 0.15 s. The loop can overshoot, so the exact end height is set
            // afterwards.
            while (plane_Table.anchoredPosition.y > -89f)
            {
                plane_Table.anchoredPosition -= new Vector2(0f, Time.deltaTime * 800f);
                yield return new WaitForEndOfFrame();
            }
            plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -89f);
            tableState = TableState.down;
        }
        else
        {
            while (plane_Table.anchoredPosition.y < 30f)
            {
                plane_Table.anchoredPosition += new Vector2(0f, Time.deltaTime * 800f);
                yield return new WaitForEndOfFrame();
            }
            plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, 30f);
            tableState = TableState.up;
        }

        // Cleared so that Click_TableMove does not stop a coroutine that has already finished.
        coro_Table = null;
    }
    #endregion
}
