/*
 * Drives one chemistry lab scene built on Lab3D. Awake loads the scene's language table. Start
 * sets up the camera, matches entries of Lab3D.labObjs to the assigned GameObjects to cache
 * LabObjectChem references, fills containers and hides menu entries. Update holds several
 * containers at 20 degrees and, on a 0.8 second tick, counts ticks on which labShaoPing is hot and
 * linked and a tube link joins the named objects; once the count is full, each tick spawns a drip
 * and starts CreatWater, which drops liquid into the container below gmeWater and feeds HNO3 into
 * labZhuiXingPing. JianCeWater positions and plays the two test-tube particle systems, and CXSY
 * reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Update dereferences the cached LabObjectChem fields without null checks, so Start must have
/// matched every one of them.
/// </summary>
public class chm_gao_003_S : MonoBehaviour
{

    public GameObject gmeTieJiaTai;
    public GameObject gmeTieJiaTaiV;
    public GameObject gmeShaoPing;
    public GameObject gmeZhuiXingPing;
    public GameObject gmeLengNingGuan;
    public GameObject gmeFeiZaoShui;
    public GameObject gmeShiGuanWeiZhengLiu;
    public GameObject gmeShiGuanZhengLiu;
    public GameObject gmeShiJiPingHNO3;
    public GameObject gmeShaoBei;

    /// <summary>
    /// Set in Start by matching Lab3D.labObjs entries to the public GameObjects; each stays null if
    /// no entry matches or the entry is not a LabObjectChem.
    /// </summary>
    private LabObjectChem labShaoPing;
    private LabObjectChem labZhuiXingPing;
    private LabObjectChem labLengNingGuan;
    private LabObjectChem labFeiZaoShui;
    private LabObjectChem labShiGuanWeiZhengLiu;
    private LabObjectChem labShiGuanZhengLiu;
    private LabObjectChem labShiJiPingHNO3;
    private LabObjectChem labShaoBei;

    public GameObject gmeWater;
    public GameObject gmeOutPutWater;
    public GameObject gmeShuiDi;

    /// <summary>
    /// Found in Start by name prefix under the two test tubes; Rposition supplies the x and z
    /// PsRuan returns to while its tube is shaken.
    /// </summary>
    GameObject PsYin, PsRuan, Rposition;
    ParticleSystem PsR, PsY;

    public GameObject gmeShuiHen;
    public GameObject timeRun;

    /// <summary>
    /// Lets timeRun appear only on the first HNO3 transfer in CreatWater.
    /// </summary>
    private bool isFirstShow = true;
    public GameObject buttonCXSY;

    string step2;
    string content2;
    public GameObject textMesh;
    private void Awake()
    {
        // Runs in Awake so the language table exists before Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages("chm_gao_003");
    }

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.02f, 0.32f, -0.66f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.02f, 0.27f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("[CameraRigCHEM]").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_gao_003";
        Lab3D.currentSceneTitleName = "chm_gao_003T";
        Lab3D.currentSceneNotesName = "chm_gao_003N";
        Lab3D.titleNamePY = "chm_gao_003(KEBEN)";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        // Each branch ends with continue, so an entry matches at most one GameObject; gmeTieJiaTai
        // is matched only to be skipped.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeTieJiaTai)
            {
                continue;
            }
            if (labObj.gmeObj == gmeTieJiaTaiV)
            {
                labObj.intDates[2] = 0;
                labObj.intDates[1] = 0;
                continue;
            }
            if (labObj.gmeObj == gmeShaoPing)
            {
                labShaoPing = labObj as LabObjectChem;
                // labShaoPing starts with 5 of H2O and its reaction speed scaled to 5 percent, for
                // example 1.0 becomes 0.05; its menu is turned off.
                labShaoPing.chemContainer.AddYP("H2O", 5f);
                labShaoPing.chemContainer.fanYingSpeed = labShaoPing.chemContainer.fanYingSpeed * 0.05f;
                labShaoPing.isMenuEnable = false;
                continue;
            }
            if (labObj.gmeObj == gmeZhuiXingPing)
            {
                labZhuiXingPing = labObj as LabObjectChem;
                // speedXiShuQD is scaled to 30 percent, then every menu state of labZhuiXingPing
                // is set to 0.
                labZhuiXingPing.labRongQi.speedXiShuQD = labZhuiXingPing.labRongQi.speedXiShuQD * 0.3f;
                for (int i = 0; i < labZhuiXingPing.labMenu.iCount; i++)
                {
                    labZhuiXingPing.labMenu.iMenuState[i] = 0;
                }
                continue;
            }
            if (labObj.gmeObj == gmeLengNingGuan)
            {
                labLengNingGuan = labObj as LabObjectChem;
                continue;
            }
            if (labObj.gmeObj == gmeFeiZaoShui)
            {
                labFeiZaoShui = labObj as LabObjectChem;
                // H2O is added in two portions, 1.8 then 0.1; labShiJiPingHNO3 gets the same pair
                // below.
                labFeiZaoShui.chemContainer.AddYP("H2O", 1.8f);
                labFeiZaoShui.chemContainer.AddYP("H2O", 0.1f);
                continue;
            }
            if (labObj.gmeObj == gmeShiJiPingHNO3)
            {
                labShiJiPingHNO3 = labObj as LabObjectChem;
                labShiJiPingHNO3.chemContainer.AddYP("H2O", 1.8f);
                labShiJiPingHNO3.chemContainer.AddYP("H2O", 0.1f);
                continue;
            }
            if (labObj.gmeObj == gmeShiGuanWeiZhengLiu)
            {
                // Menu entries from index 3 up are hidden, leaving the first three;
                // gmeShiGuanZhengLiu gets the same treatment.
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuanWeiZhengLiu = labObj as LabObjectChem;
                labShiGuanWeiZhengLiu.chemContainer.AddYP("H2O", 0.4f);
                // JianCeWater plays this tube's particles only if its container holds an entry
                // with symbol NO.
                labShiGuanWeiZhengLiu.chemContainer.AddYP("NO", 0.0005f);
                continue;
            }
            if (labObj.gmeObj == gmeShiGuanZhengLiu)
            {
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuanZhengLiu = labObj as LabObjectChem;
                continue;
            }
            if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.isMenuEnable = false;
            }
        }
        Lab3D.mouseState = MouseState.None;
        // The child path Tuolun/zhuizi/Danmu001 must exist under gmeShaoPing, or GetComponent is
        // called on null.
        gmeShaoPing.transform.Find("Tuolun/zhuizi/Danmu001").GetComponent<CanBeFired_S>().HeartSpeed = 10;
        gmeShaoPing.transform.Find("Tuolun/zhuizi/Danmu001").GetComponent<CanBeFired_S>().ColdSpeed = 10;
        PsYin = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanWeiZhengLiu, "Ps_Yin");
        PsRuan = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanZhengLiu, "Ps_Ruan");
        Rposition = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanZhengLiu, "Ps_Ruan2");
        PsR = PsRuan.GetComponent<ParticleSystem>();
        PsY = PsYin.GetComponent<ParticleSystem>();
        // Stays hidden until CreatWater makes the first HNO3 transfer.
        timeRun.SetActive(false);
        _MessageTiShi_S._instance.ShowMessage(
                    Lab3D.languagesDic["L634右侧的烧瓶里也充满了酸雾，这时就可以注入蒸馏水了。左侧的烧瓶6内也"],
                    Lab3D.languagesDic["L636赶紧把左侧铁架台上的烧瓶13拿下来，放在桌子上，然后向其中加入15 mL"]
                );
        step2 = Lab3D.languagesDic["L2花费0.5月活泡瓶塞压铜丝拆卸如图将其放入酒精灯，点燃外侧和内侧进行烘干"];
        content2 = Lab3D.languagesDic["L_content2"];
        buttonCXSY.GetComponentInChildren<Text>().text =
                Lab3D.languagesDic["L902使用水冲洗鼓泡瓶和铜丝的反应"];
        textMesh.GetComponent<TextMesh>().text = Lab3D.languagesDic["L634表面有极小的气泡产生，气泡是NO在水的内部生成的"];
    }

    void Update()
    {
        // These run every frame ahead of the tick check, so the four containers stay at 20 degrees
        // and labShaoPing stays unsealed; labShaoPing's own temperature is left free because the
        // tick tests it.
        labZhuiXingPing.chemContainer.wendu = 20;
        labShaoBei.chemContainer.wendu = 20;
        labShiGuanWeiZhengLiu.chemContainer.wendu = 20;
        labShiGuanZhengLiu.chemContainer.wendu = 20;
        labShaoPing.chemContainer.isMiFeng = false;

        // Frame time accumulates until 0.8 seconds have passed, so the rest of Update runs about
        // once per 0.8 seconds and isLinkedTo is reset only then.
        if (timeForShuiDi < 0.8f)
        {
            timeForShuiDi += Time.deltaTime;
            return;
        }
        timeForShuiDi = 0;
        isLinkedTo = false;

        // The scan runs only while labShaoPing is at 100 degrees or more with at least one link
        // and labLengNingGuan has at least two; otherwise the counter drops by one per tick.
        if (labShaoPing.chemContainer.wendu >= 100 &&
            labShaoPing.linkedBys.Count >= 1 &&
            labLengNingGuan.linkedBys.Count >= 2)
        {
            // Each tube link that joins an object named "chm_gao_001_shiguans" to one named
            // "chm_gao_001_shaoping", in either order, adds one to the counter. If no link in the
            // list does, one is subtracted once for the tick. The count stays within 0 to 5.
            for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
            {
                ChemCommon.LogicDaoGuan ldg = ChemCommon.logicDaoGuans[i];
                bool linked = false;
                if (ldg.labObj1 != null && ldg.labObj2 != null)
                {
                    if (ldg.labObj1.gmeObj.name.StartsWith("chm_gao_001_shiguans") &&
                        ldg.labObj2.gmeObj.name.StartsWith("chm_gao_001_shaoping"))
                    {
                        linked = true;
                    }
                    else if (ldg.labObj2.gmeObj.name.StartsWith("chm_gao_001_shiguans") &&
                        ldg.labObj1.gmeObj.name.StartsWith("chm_gao_001_shaoping"))
                    {
                        linked = true;
                    }
                }
                if (linked)
                {
                    isLinkedTo = true;
                    // Example: with one matching link per tick the counter goes 1, 2, 3, 4, 5, so
                    // drips start on the fifth tick, about 4 seconds in; two matching links give
                    // 2, 4, then 6 capped to 5 on the third tick.
                    timeForToLink++;
                    if (timeForToLink >= 5)
                    {
                        timeForToLink = 5;
                    }
                }
                else if (!isLinkedTo && i == ChemCommon.logicDaoGuans.Count - 1)
                {
                    timeForToLink--;
                    if (timeForToLink <= 0)
                    {
                        timeForToLink = 0;
                    }
                }
            }
        }
        else
        {
            timeForToLink--;
            if (timeForToLink <= 0)
            {
                timeForToLink = 0;
            }
        }

        // Drips need a match on this tick as well as a full counter, so a tick without a matching
        // link stops them while the counter is still high.
        if (isLinkedTo && timeForToLink >= 5)
        {
            if (!gmeShuiHen.activeSelf)
            {
                gmeShuiHen.SetActive(true);
            }
            // Each qualifying tick spawns a copy of gmeShuiDi that travels 0.007 units down from
            // gmeOutPutWater, and starts one CreatWater.
            GameObject water = Instantiate(gmeShuiDi, gmeOutPutWater.transform.position, Quaternion.identity);
            water.SetActive(true);
            chm_gao_003_ShuiDi wt = water.GetComponent<chm_gao_003_ShuiDi>();
            wt.startPos = gmeOutPutWater.transform.position;
            wt.endPos = wt.startPos + new Vector3(0, -0.007f, 0);
            StartCoroutine(CreatWater());
            // The message needs at least 7.2 in labZhuiXingPing, while CreatWater feeds HNO3 only
            // below 7.1, so a volume from 7.1 up to 7.2 gets neither.
            if (labZhuiXingPing.chemContainer.all_yeti_tiji >= 7.2f)
            {
                _MessageTiShi_S._instance.ShowMessage(step2, content2);
            }
        }
        else
        {
            gmeShuiHen.SetActive(false);
        }
    }

    /// <summary>
    /// Puts Ps at the tube's x and z, raised above the tube's origin by labShiGuanWeiZhengLiu's
    /// liquid height.
    /// </summary>
    void FixPs(GameObject gmeShiGuan, GameObject Ps)
    {
        Ps.transform.position = new Vector3(gmeShiGuan.transform.position.x, labShiGuanWeiZhengLiu.labRongQi.liquidHeight + gmeShiGuan.transform.position.y, gmeShiGuan.transform.position.z);
    }
    float timeForShuiDi = 0f;
    private bool isLinkedTo = false;
    /// <summary>
    /// Counter of linked ticks, held between 0 and 5 by Update.
    /// </summary>
    private float timeForToLink;
    /// <summary>
    /// Latched by JianCeWater when a particle count is reached; once set, the non-shaken branch
    /// stops resetting that system's position and speed.
    /// </summary>
    private bool _RuanCount;
    private bool _YinCount;
    private int Rs;
    private int Ys;

    /// <summary>
    /// The 0.6 second wait comes before the drop is created at gmeWater; a 0.5 unit downward ray
    /// then picks the receiver, and a miss ends the coroutine.
    /// </summary>
    IEnumerator CreatWater()
    {
        yield return new WaitForSeconds(0.6f);

        Ray ray = new Ray(gmeWater.transform.position, Vector3.down);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit, 0.5f))
        {
            yield break;
        }
        // The hit object is mapped to its root with GetRootGameObjectFormChild; anything not in
        // the lab object list, or not a LabObjectChem, gives null.
        LabObjectChem labTo = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1)) as LabObjectChem;
        if (labTo == null)
        {
            // A surface that is not a lab container still gets a drop ending at the hit point,
            // tinted like labShaoPing's liquid at half alpha, with a new LabObjectChem as target.
            GameObject drop = Instantiate(Resources.Load("ShuiDi"), gmeWater.transform.position, Quaternion.identity) as GameObject;
            drop.GetComponent<MeshRenderer>().material.color = new Color(labShaoPing.labRongQi.liquidColor.r, labShaoPing.labRongQi.liquidColor.g, labShaoPing.labRongQi.liquidColor.b, 0.5f);
            _ShuiDi_S shuiDi = drop.GetComponent<_ShuiDi_S>();
            shuiDi.startPosition = gmeWater.transform.position;
            shuiDi.endPosition = hit.point;
            shuiDi.from = labShaoPing;
            shuiDi.to = new LabObjectChem();
            yield break;
        }

        GameObject dropTo = Instantiate(Resources.Load("ShuiDi"), gmeWater.transform.position, Quaternion.identity) as GameObject;
        dropTo.GetComponent<MeshRenderer>().material.color = new Color(labShaoPing.labRongQi.liquidColor.r, labShaoPing.labRongQi.liquidColor.g, labShaoPing.labRongQi.liquidColor.b, 0.5f);
        _ShuiDi_S shuiDiTo = dropTo.GetComponent<_ShuiDi_S>();
        shuiDiTo.startPosition = gmeWater.transform.position;
        // For a container the drop ends at its cut plane height, turned into world space, above
        // the hit point's x and z.
        shuiDiTo.endPosition = new Vector3(hit.point.x, labTo.gmeObj.transform.TransformPoint(labTo.labRongQi.cutPlanePosition).y, hit.point.z);
        shuiDiTo.from = labShaoPing;
        shuiDiTo.to = labTo;

        // Only labZhuiXingPing takes HNO3; other containers just get the drop.
        if (labTo != labZhuiXingPing)
        {
            yield break;
        }
        // Transfers run only while the liquid is above 0.25 and below 7.1, each passing 0.45 of
        // HNO3 from labShaoPing's container; outside that range timeRun is hidden.
        if (labTo.chemContainer.all_yeti_tiji > 0.25f && labTo.chemContainer.all_yeti_tiji < 7.1f)
        {
            if (isFirstShow)
            {
                isFirstShow = false;
                timeRun.SetActive(true);
            }
            LabRongQi.SendYaoPin("HNO3", labShaoPing.chemContainer, labTo.chemContainer, 0.45f);
        }
        else
        {
            timeRun.SetActive(false);
        }
    }
    #region  KK
    private void JianCeWater()
    {
        if (!labShiGuanZhengLiu.labRongQi.isZhenDang)
        {
            // While not shaken, PsRuan sits a fixed 0.00075141 below the liquid surface and
            // Rposition follows it in y.
            PsRuan.transform.position = new Vector3(PsRuan.transform.position.x, labShiGuanZhengLiu.labRongQi.liquidHeight + gmeShiGuanZhengLiu.transform.position.y - 0.00075141F, PsRuan.transform.position.z);
            Rposition.transform.position = new Vector3(Rposition.transform.position.x, PsRuan.transform.position.y, Rposition.transform.position.z);
        }
        if (!labShiGuanWeiZhengLiu.labRongQi.isZhenDang)
        {
            FixPs(gmeShiGuanWeiZhengLiu, PsYin);
        }

        // Counts are compared for exact equality, 900 for PsR and 216 for PsY; with else if, PsY
        // is not checked on a call where PsR is at 900. A hit latches the flag, slows playback to
        // 0.1 and stops looping.
        if (PsR.particleCount == 900)
        {
            _RuanCount = true;
            PsR.playbackSpeed = 0.1f;
            PsR.loop = false;
            Rs = 1;
        }
        else if (PsY.particleCount == 216)
        {
            _YinCount = true;
            PsY.playbackSpeed = 0.1f;
            PsY.loop = false;
            Ys = 1;
        }

        // After the PsR latch, while 1 to 314 particles remain, PsRuan sinks 0.0000009 per call
        // and its x and z snap to the tube.
        if (Rs == 1 && PsR.particleCount < 315 && PsR.particleCount > 0)
        {
            float i = PsRuan.transform.position.y - 0.0000009F;
            PsRuan.transform.position = new Vector3(gmeShiGuanZhengLiu.transform.position.x, i, gmeShiGuanZhengLiu.transform.position.z);
        }

        // A shaken tube plays at full speed only if some container entry has symbol NO; without NO
        // nothing changes on this call.
        if (labShiGuanZhengLiu.labRongQi.isZhenDang)
        {
            bool b = false;
            for (int j = 0; j <= labShiGuanZhengLiu.chemContainer.yp.Count - 1; j++)
            {
                if (labShiGuanZhengLiu.chemContainer.yp[j].symbol == "NO")
                {
                    b = true;
                }
            }
            if (b)
            {
                PsR.playbackSpeed = 1f;
                PsRuan.transform.position = new Vector3(Rposition.transform.position.x, labShiGuanZhengLiu.labRongQi.liquidHeight + gmeShiGuanZhengLiu.transform.position.y - 0.00075141F, Rposition.transform.position.z);
                PsR.Play();
            }
        }
        else if (!_RuanCount)
        {
            // Not shaken and not latched: PsRuan goes back to the tube's x and z at the surface
            // and idles at 0.1 speed.
            PsRuan.transform.position = new Vector3(gmeShiGuanZhengLiu.transform.position.x, labShiGuanZhengLiu.labRongQi.liquidHeight + gmeShiGuanZhengLiu.transform.position.y - 0.00075141F, gmeShiGuanZhengLiu.transform.position.z);
            PsR.playbackSpeed = 0.1f;
        }

        if (labShiGuanWeiZhengLiu.labRongQi.isZhenDang)
        {
            bool b = false;
            for (int k = 0; k <= labShiGuanWeiZhengLiu.chemContainer.yp.Count - 1; k++)
            {
                if (labShiGuanWeiZhengLiu.chemContainer.yp[k].symbol == "NO")
                {
                    b = true;
                }
            }
            if (b)
            {
                // Shaking with NO sets this tube's reaction speed to 0.001; any call while not
                // shaken sets it to 0.
                labShiGuanWeiZhengLiu.chemContainer.fanYingSpeed = 0.001f;
                PsY.playbackSpeed = 1f;
                PsY.Play();
            }
        }
        else
        {
            labShiGuanWeiZhengLiu.chemContainer.fanYingSpeed = 0;
            if (!_YinCount)
            {
                PsYin.transform.position = new Vector3(gmeShiGuanWeiZhengLiu.transform.position.x, labShiGuanWeiZhengLiu.labRongQi.liquidHeight + gmeShiGuanWeiZhengLiu.transform.position.y, gmeShiGuanWeiZhengLiu.transform.position.z);
                PsY.playbackSpeed = 0.1f;
            }
        }
    }
    #endregion

    public void CXSY()
    {
        // Links are cleared and Lab3D.Init1 runs before the scene named in Start is loaded again,
        // which runs Awake and Start anew.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
