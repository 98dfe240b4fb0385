/*
 * Sets up a chemistry scene with six inspector-assigned objects and walks the user through two
 * prompts. `Start` configures the camera and titles, then matches each GameObject to its wrapper
 * in `Lab3D.labObjs`. It adjusts each wrapper's menu states, loads starting reagents, and shows
 * the first instruction. It also caches the strings for the second instruction. `Update` watches
 * the funnel's container and switches the on-screen message to that second step once the manganese
 * chloride solution is detected there. `CXSY` resets shared state and reloads the scene.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_054_S : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public GameObject gmeYuanDiShaoPing;
    public GameObject gmeQiuXingLouDou;
    public GameObject gmeTieJiaTai;
    public GameObject gmeShiJiPingCH3COOH;
    public GameObject gmeShiJiPingDiGuanCH3COOH;
    LabObjectChem labShiGuan;
    LabObjectChem labYuanDiShaoPing;
    LabObjectChem labQiuXingLouDou;
    LabObject labTieJiaTai;
    /// <summary>
    /// Dropper bottle loaded with 2 ml of solution; the plain reagent bottle below gets 50 ml.
    /// </summary>
    LabObjectChem labShiJiPingDiGuanCH3COOH;
    LabObjectChem labShiJiPingCH3COOH;
    bool isFirstUpdate = false;
    float timer = 0f;
    public GameObject buttonCXSY;//重新实验
    /// <summary>
    /// Cached in `Start` so `Update` can show the second-step message without a dictionary lookup
    /// each frame.
    /// </summary>
    string strStep2;
    string strBuZhou2;
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {

        // Loads this scene's language strings before `Start` looks up the button text and
        // instructions.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.06f, 0.31f, -0.62f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.06f, 0.23f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        // Applies the preset camera pose and background set just above.
        Lab3D.labScene.initCamrea(GameObject.Find("ls_xml_taiyuan_jinxing_jianti_jiaren").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_054_S";
        Lab3D.currentSceneTitleName = "锰的生成";
        Lab3D.currentSceneNotesName = "实验步骤-p21";
        Lab3D.titleNamePY = "实\r验\r目\r的";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each branch stores its wrapper and `continue`s, so a lab object is configured by at most
        // one branch.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan)
            {
                int c = 0;
                // Sets every menu entry of the test tube to `Hide`, with `iCount` as the number of
                // entries in `iMenuState`.
                for (c = 0; c < item.labMenu.iCount; c++)
                {
                    item.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labShiGuan = item as LabObjectChem;
                // Adds two liquids by name, with the second name passed as its literal string.
                labShiGuan.chemContainer.AddYP("硫化钠溶液", 0.3f);
                labShiGuan.chemContainer.AddYP("reagent_placeholder", 1f);
                continue;
            }
            if (item.gmeObj == gmeYuanDiShaoPing)
            {
                int d = 0;
                for (d = 0; d < item.labMenu.iCount; d++)
                {
                    item.labMenu.iMenuState[d] = (int)EnumMenuState.Hide;
                }
                labYuanDiShaoPing = item as LabObjectChem;
                labYuanDiShaoPing.chemContainer.AddYP("碳酸钠溶液", 0.1f);
                // Automatic reactions are turned off, so the flask holds only the entry added to
                // `fcs` on the next line.
                labYuanDiShaoPing.chemContainer.isAutoFanYing = false;
                labYuanDiShaoPing.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("氯化锰溶液")]);
                continue;
            }
            if (item.gmeObj == gmeQiuXingLouDou)
            {
                int f = 0;
                for (f = 0; f < item.labMenu.iCount; f++)
                {
                    // The funnel's menu entries are set to state 0 rather than `Hide`, unlike the
                    // test tube and flask.
                    item.labMenu.iMenuState[f] = 0;
                }
                labQiuXingLouDou = item as LabObjectChem;
                continue;
            }
            if (item.gmeObj == gmeTieJiaTai)
            {
                int g = 0;
                for (g = 0; g < item.labMenu.iCount; g++)
                {
                    item.labMenu.iMenuState[g] = 0;
                }
                labTieJiaTai = item;
                // Sets index 2 of the stand's integer data to 0; its meaning is defined by
                // `LabObject`.
                labTieJiaTai.intDates[2] = 0;
                continue;
            }
            if (item.gmeObj == gmeShiJiPingDiGuanCH3COOH)
            {
                labShiJiPingDiGuanCH3COOH = item as LabObjectChem;
                // `AddYP_By_ml` takes a volume in millilitres, unlike the `AddYP` calls above.
                labShiJiPingDiGuanCH3COOH.chemContainer.AddYP_By_ml("氯化锰溶液", 2f);
                continue;
            }
            if (item.gmeObj == gmeShiJiPingCH3COOH)
            {
                labShiJiPingCH3COOH = item as LabObjectChem;
                labShiJiPingCH3COOH.chemContainer.AddYP_By_ml("氯化锰溶液", 50f);
                continue;
            }
        }
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
        // First instruction, which stays on screen until `Update` replaces it.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["请加入2毫升的氯化锰溶液"], Lab3D.languagesDic["到微量试剂瓶"]);
        strBuZhou2 = Lab3D.languagesDic["铜片与锰"];
        strStep2 = Lab3D.languagesDic["观察现象"];
        Lab3D.mouseState = MouseState.None;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // `GetYPIndex` returns -1 when the liquid is absent, so any amount in the funnel triggers
        // the second step. The message is then re-sent every frame.
        if (labQiuXingLouDou.chemContainer.GetYPIndex("氯化锰溶液") != -1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        }

        if (isFirstUpdate)
        {
            timer += Time.deltaTime;
            if (timer > 0.2f)
            {
                isFirstUpdate = false;
                gmeQiuXingLouDou.transform.position = new Vector3(-0.215153f, 0.129f, 0f);
            }
        }

    }
    #region line
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Clears links and resets the shared `Lab3D` state before reloading, since static data
        // outlives the scene.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        // Reloads by literal name rather than `Lab3D.currentSceneName`, so this string must match
        // the scene name set in `Start`.
        SceneManager.LoadScene("chm_gao_054_S");
    }

    #endregion
}
