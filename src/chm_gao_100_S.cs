/*
 * Sets up and drives one chemistry scene. Awake loads the language strings for the active scene.
 * Start configures the camera and scene titles, binds each inspector GameObject to its entry in
 * Lab3D.labObjs, and fills containers with reagents. Every frame, Update repositions three objects
 * once, refreshes the water flags through IsInShuiCao, sets labShaoPing's reaction speed, and
 * advances a step counter that shows each guidance message once. CXSY clears links, reinitialises
 * Lab3D and reloads the scene named in Start.
 */
using UnityEngine;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_100_S : MonoBehaviour
{
    #region MyRegion
    public GameObject gmeShaoPing;
    public GameObject gmeLouDou;
    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeRongQiTest;
    public GameObject gmeDaoGuan1;
    public GameObject gmeDaoGuan2;
    public GameObject gmeTieJiaTai1;
    public GameObject gmeTieJiaTai2;
    public GameObject gmeShiGuan4;
    public GameObject gmeShuiCao;

    private GameObject shiGuanKou;
    private chm_gao_JCC2H2 jCC2H2_S;
    public GameObject gmeJianKou;
    private HuoMiaoTest huoMiaoTest;

    private LabObjectChem labShaoPing;
    private LabObjectChem labLouDou;
    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObjectChem labRongQiTest;
    private LabObject labDaoGuan;
    private LabObject labTieJiaTai1;
    private LabObject labTieJiaTai2;
    private LabObjectChem labShiGuan4;
    private LabObject labShuiCao;

    /// <summary>
    /// Guards the one-time repositioning in Update and is cleared once timer passes 0.2 seconds.
    /// </summary>
    private bool isFirstUpdate = true;

    private float timer = 0;
    /// <summary>
    /// Step counter that runs from 0 to 4. Each check in Update also requires the previous value,
    /// so the messages appear in order and each appears only once.
    /// </summary>
    private int state;
    #endregion
    #region ЮЪЧЯ
    public GameObject buttonCXSY;

    private string strStep2;
    private string strBuZhou2;
    private string strStep3;
    private string strBuZhou3;
    private string strStep4;
    private string strBuZhou4;
    #endregion
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Runs in Awake so it comes before Start, which reads Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.39f, -0.76f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.3f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1);
        // Index 1 selects the camera settings held in the "1"-suffixed fields assigned just above.
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "КъзЊЖЅЕФжЦШЁ";
        Lab3D.currentSceneTitleName = "МзЭщЕФжЦШЁ";
        Lab3D.currentSceneNotesName = "МзЭщ\r\n" +
            "ЪЙЕтЪду§ЫЎТ§дк10%ЕФЧтбѕЛЏФЦШмвКжа,ШЛКѓМгШШЗДгІ,гУХХЫЎЗЈЪеМЏЦјЬхЩњГЩЕФЧтдЄЦјЬхЙ§ЖШЗжРы3ДЮРДжЦШЁМзЭщ,гУЕижЦШЁЕФЙ§ГЬжаЗЂЩњЕФЗДгІгызмЗДгІЪНСаШчЯТдкЁА?ЁБДІЬюХаЖЯ";
        Lab3D.titleNamePY = "2KMnO4<>K2MnO4+MnO2+O2НйЖЅ";

        #region ГђМААцБО
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        #endregion

        // Each lab object is compared against the inspector references, and items that match none
        // are ignored. Only gmeDaoGuan2 is bound to labDaoGuan, while gmeDaoGuan1 is only moved in
        // Update.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShaoPing)
            {
                labShaoPing = item as LabObjectChem;
                labShaoPing.chemContainer.AddYP_By_g("KMnO4", 20);
                LabRongQi.ToStandardAPGasDX(labShaoPing.chemContainer);
                labShaoPing.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeLouDou)
            {
                labLouDou = item as LabObjectChem;
                labLouDou.chemContainer.AddYP_By_ml("H2O2", 50);
            }
            else if (item.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = item as LabObjectChem;
                labShiGuan1.chemContainer.AddYP_By_ml("H2O2", 40);
                labShiGuan1.chemContainer.AddYP("MnO2", 0.05f);
                labShiGuan1.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = item as LabObjectChem;
                labShiGuan2.chemContainer.AddYP_By_ml("H2O2", 10);
                labShiGuan2.chemContainer.AddYP("MnO2", 0.002f);
                labShiGuan2.chemContainer.AddYP("KMnO4", 0.006f);
                labShiGuan2.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = item as LabObjectChem;
                labShiGuan3.chemContainer.AddYP_By_ml("NaOH", 10);
                labShiGuan3.chemContainer.AddYP("REAGENT_3", 0.005f);
                labShiGuan3.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeRongQiTest)
            {
                labRongQiTest = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeDaoGuan2)
            {
                labDaoGuan = item;
            }
            else if (item.gmeObj == gmeTieJiaTai1)
            {
                labTieJiaTai1 = item;
                labTieJiaTai1.intDates[2] = 0;
            }
            else if (item.gmeObj == gmeTieJiaTai2)
            {
                labTieJiaTai2 = item;
                labTieJiaTai2.intDates[2] = 0;
            }
            else if (item.gmeObj == gmeShiGuan4)
            {
                labShiGuan4 = item as LabObjectChem;
                // Update tests this child's position to decide whether the tube's mouth is inside
                // the water tank.
                shiGuanKou = Lab3D.GetChildGameObjectByName(gmeShiGuan4, "ShiGuanKou");
                jCC2H2_S = gmeShiGuan4.GetComponentInChildren<chm_gao_JCC2H2>();
            }
            else if (item.gmeObj == gmeShuiCao)
            {
                labShuiCao = item;
                labShuiCao.isMenuEnable = false;
            }
        }

        // Searched upward from gmeJianKou, and Update sets its isInWater flag every frame.
        huoMiaoTest = gmeJianKou.GetComponentInParent<HuoMiaoTest>();
        Lab3D.mouseState = MouseState.None;

        #region ЮЪЧЯ
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["tP9pVoFdw0hKqqNQ"];

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["cxZGcVpha5YT67Ri"], Lab3D.languagesDic["UwTMBTb06QFRd9Yb"]);

        strBuZhou2 = Lab3D.languagesDic["ab_XfTd_db6I3UZm"];
        strBuZhou3 = Lab3D.languagesDic["Qw4rBzsl3dGpyMrq1n"];
        strBuZhou4 = Lab3D.languagesDic["MEogWy6dZuCOfqgv0"];

        strStep2 = Lab3D.languagesDic["DMeshVeOdDPG9gn"];
        strStep3 = Lab3D.languagesDic["5FPOTyjLEd0NmICP"];
        strStep4 = Lab3D.languagesDic["YrDis9rKocbzsiEpB"];
        #endregion
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        // Waits until the accumulated deltaTime exceeds 0.2 seconds before setting the fixed
        // heights. At 60 fps (about 0.0167 s per frame), this happens on the 13th frame.
        if (isFirstUpdate)
        {
            timer += Time.deltaTime;
            if (timer > 0.2f)
            {
                gmeDaoGuan1.transform.position = new Vector3(gmeDaoGuan1.transform.position.x, 0.195f, gmeDaoGuan1.transform.position.z);
                gmeDaoGuan2.transform.position = new Vector3(gmeDaoGuan2.transform.position.x, 0.238f, gmeDaoGuan2.transform.position.z);
                gmeLouDou.transform.position = new Vector3(gmeLouDou.transform.position.x, 0.155f, gmeLouDou.transform.position.z);
                isFirstUpdate = false;
            }
        }

        // isDaoZhiAndInWater is only refreshed while isDaoZhi is true. Otherwise it keeps whatever
        // value it had last.
        if (labShiGuan4.labRongQi.isDaoZhi)
        {
            if (IsInShuiCao(shiGuanKou.transform.position))
            {
                labShiGuan4.labRongQi.isDaoZhiAndInWater = true;
            }
            else
            {
                labShiGuan4.labRongQi.isDaoZhiAndInWater = false;
            }
        }

        if (IsInShuiCao(gmeJianKou.transform.position))
        {
            huoMiaoTest.isInWater = true;
        }
        else
        {
            huoMiaoTest.isInWater = false;
        }

        // Slows labShaoPing's reaction to speed 0.2 only when three things hold: gmeJianKou lies
        // inside labShiGuan4, labDaoGuan has more than two links, and labShiGuan4's liquid volume
        // exceeds 50f/1000 = 0.05. In every other case the speed is 1.
        if (LabRongQi.WorldPositionInWitchRongQi(gmeJianKou.transform.position, out _) == labShiGuan4
            && labDaoGuan.linkedTos.Count > 2
            && labShiGuan4.labRongQi.liquidV > 50f/1000)
        {
            labShaoPing.chemContainer.fanYingSpeed = 0.2f;
        }
        else
        {
            labShaoPing.chemContainer.fanYingSpeed = 1f;
        }

        // A GetYPIndex result of -1 means the substance is absent, so this step fires as soon as
        // labShaoPing holds any KMnO4 while state is 0.
        if (labShaoPing.chemContainer.GetYPIndex("KMnO4") != -1 && state == 0)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            state = 1;
        }

        // Moves from step 1 to step 2 once labShiGuan2's MnO2 amount in yp_mol drops to zero or
        // below.
        if (labShiGuan2.chemContainer.yp_mol[labShiGuan2.chemContainer.GetYPIndex("MnO2")] <= 0 && state == 1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
            state = 2;
        }

        // Moves from step 2 to step 3 once labShiGuan3's REAGENT_3 amount reaches zero or below.
        if (labShiGuan3.chemContainer.yp_mol[labShiGuan3.chemContainer.GetYPIndex("REAGENT_3")] <= 0 && state == 2)
        {
            _MessageTiShi_S._instance.ShowMessage("ikqUURI_8CvCGy5W", "js6PKd09sekcwXdC");
            state = 3;
        }

        // The last step depends only on the isChun flag of the component found under gmeShiGuan4
        // in Start.
        if (state == 3 && jCC2H2_S.isChun)
        {
            _MessageTiShi_S._instance.ShowMessage("4ikDEgro2hWL7554XBF31", strBuZhou4);
            state = 4;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsInShuiCao(Vector3 worldPosition)
    {
        // Converts the point into labShuiCao's local space, so the box below follows the tank's
        // position, rotation and scale.
        Vector3 v = labShuiCao.gmeObj.transform.InverseTransformPoint(worldPosition);

        // The box spans local x within ±0.092 and z within ±0.063, with y below 0.056 and no lower
        // y bound. For example, local (0.05, -1, 0) counts as inside, while (0.1, 0, 0) does not.
        if (v.x>-0.092f&&v.x<0.092f&&v.y<0.056f&&v.z> -0.063f&&v.z<0.063f)
        {
            return true;
        }
        return false;
    }
    #region ЭъГЩЪЕбщ
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Links are removed and Lab3D is reinitialised before the reload. The scene loaded is the
        // one named by currentSceneName, which Start assigned.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    #endregion
}
