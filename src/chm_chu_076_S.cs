/*
 * Sets up and runs a two-stage Unity chemistry lab scene. Start configures the camera, records the
 * scene names, and walks Lab3D.labObjs, matching each item's gmeObj against the inspector
 * references to cache the LabObjectChem wrapper and fill its chemContainer. NextStep moves to the
 * second stage: it deletes the "p_16_4" objects, activates the equipment, refreshes player
 * control, and sets up the menus and containers of the newly active objects, including caching
 * labYanBo. Update does nothing until NextStep has set labYanBo. CXSY resets Lab3D and reloads the
 * scene.
 */
using chm;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_076_S : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned objects. Start and NextStep compare them by reference with each lab
    /// item's gmeObj to find the matching LabObjectChem.
    /// </summary>
    public GameObject gmeHCl;
    public GameObject gmeH2SO4;
    public GameObject gmeNaOH;
    public GameObject gmeCaOH2;
    public GameObject gmeCuSO4;
    public GameObject gmeShiRui;
    public GameObject gmeFenTai;
    public GameObject gmeShui;
    public GameObject gmeGuangKouPing;
    /// <summary>
    /// Cached wrappers found in Start or NextStep. A field stays null if no lab item matches its
    /// GameObject.
    /// </summary>
    private LabObjectChem labHCl;
    private LabObjectChem labH2SO4;
    private LabObjectChem labNaOH;
    private LabObjectChem labCaOH2;
    private LabObjectChem labCuSO4;
    private LabObjectChem labShiRui;
    private LabObjectChem labFenTai;
    private LabObjectChem labShui;
    private LabObjectChem labGuangKouPing;
    public GameObject[] gmeShiGuan;
    public GameObject gmeShiGuanZhiJia;
    public GameObject gmeYanBo;
    private LabObjectChem labYanBo;
    public GameObject[] gmeDingZi;
    public GameObject gmeYaoChi;
    public GameObject gmeJiuJingDeng;
    public GameObject gmeSanJiaoJia;
    public Text message;
    public GameObject nextButton;
    private float timeForJiShi;

    void Start()
    {
        // 实验场景设置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        // The four initial-view values above are assigned before initCamrea is called on the
        // camera found under pxc.CAMERAPOS.
        Lab3D.labScene.initCamrea(GameObject.Find(pxc.CAMERAPOS).GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "UNREADABLE_SCENE_NAME";
        Lab3D.currentSceneTitleName = "UNREADABLE_SCENE_TITLE";
        Lab3D.currentSceneNotesName = "UNREADABLE_SCENE_NOTES";
        Lab3D.titleNamePY = "UNREADABLE_TITLE_PY";
        // 实验对象设置
        foreach (LabObject item in Lab3D.labObjs)
        {
            // 设置试剂数量
            if (item.gmeObj == gmeHCl)
            {
                // The `as` cast yields null for an item that is not a LabObjectChem, and the next
                // line would then throw.
                labHCl = item as LabObjectChem;
                // Each reagent bottle gets 2.5 of LabParameter.YINPIN plus its own ingredient. The
                // gmeGuangKouPing branch adds only "9827", and the gmeShui branch adds only
                // YINPIN.
                labHCl.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
                labHCl.chemContainer.AddYP("UNREADABLE_HCL_REAGENT", 1f);
                // In this loop only the HCl and NaOH branches set isHydrogenion.
                labHCl.chemContainer.isHydrogenion = true;
            }
            else if (item.gmeObj == gmeH2SO4)
            {
                labH2SO4 = item as LabObjectChem;
                labH2SO4.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
                labH2SO4.chemContainer.AddYP(LabParameter.CuDianJie1, 1f);
            }
            else if (item.gmeObj == gmeNaOH)
            {
                labNaOH = item as LabObjectChem;
                labNaOH.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
                labNaOH.chemContainer.AddYP("9820", 0.48f);
                labNaOH.chemContainer.isHydrogenion = true;
            }
            else if (item.gmeObj == gmeCaOH2)
            {
                labCaOH2 = item as LabObjectChem;
                labCaOH2.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
                labCaOH2.chemContainer.AddYP("9821", 0.21f);
            }
            else if (item.gmeObj == gmeCuSO4)
            {
                labCuSO4 = item as LabObjectChem;
                labCuSO4.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
                labCuSO4.chemContainer.AddYP(LabParameter.CuSO41, 0.06f);
            }
            else if (item.gmeObj == gmeShiRui)
            {
                labShiRui = item as LabObjectChem;
                labShiRui.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
                labShiRui.chemContainer.AddYP("9822", 0.2f);
            }
            else if (item.gmeObj == gmeFenTai)
            {
                labFenTai = item as LabObjectChem;
                labFenTai.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
                labFenTai.chemContainer.AddYP("9823", 0.2f);
            }
            else if (item.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = item as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP("9827", 1.5f);
            }
            else if (item.gmeObj == gmeShui)
            {
                labShui = item as LabObjectChem;
                labShui.chemContainer.AddYP(LabParameter.YINPIN, 2.5f);
            }
            // 隐藏瓶的右键菜单
            if (item.gmeObj.name.StartsWith("UNREADABLE_BOTTLE_PREFIX"))
            {
                // This check runs for every item, separately from the else-if chain above. Every
                // object with the prefix is retagged, has its menu trimmed, and has speedXiShuQD
                // multiplied by 0.05.
                item.gmeObj.tag = "UNREADABLE_BOTTLE_TAG";
                // The loop starts at 2, so menu entries 0 and 1 keep their state. With an array
                // shorter than 3, nothing is zeroed.
                for (int cnt = 2; cnt < item.labMenu.iMenuState.Length; cnt++)
                {
                    item.labMenu.iMenuState[cnt] = 0;
                }
                (item as LabObjectChem).labRongQi.speedXiShuQD *= 0.05f;
            }
        }
    }

    void Update()
    {
        // The null check covers the period before NextStep. Products form only while wendu is at
        // least 100 and liquidV is above zero.
        if (labYanBo != null && labYanBo.chemContainer.wendu >= 100f && labYanBo.chemContainer.liquidV > 0)
        {
            // A result of -1 means the ingredient is absent, as the checks below assume.
            int ShenGeShui = labYanBo.chemContainer.GetYPIndex("9825");
            int yanQi = labYanBo.chemContainer.GetYPIndex("9824");
            int ShaGuan = labYanBo.chemContainer.GetYPIndex("9826");
            if (yanQi != -1 && ShenGeShui != -1)
                labYanBo.chemContainer.AddYP(LabParameter.lstPBX, 0.001f * Time.deltaTime);
            if (yanQi != -1 && ShaGuan != -1)
            {
                // This runs at half the rate of the other product, and both can be added in the
                // same frame when all three ingredients are present.
                labYanBo.chemContainer.AddYP("UNREADABLE_SMOKE_PRODUCT", 0.0005f * Time.deltaTime);
            }
        }
    }

    public void NextStep()
    {
        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {
            if (Lab3D.labObjs[i].name.StartsWith("p_16_4"))
            {
                Lab3D.DeleteLabObject(Lab3D.labObjs[i].name);
                // Decrementing i makes the loop look at the same index again, which matters if the
                // deletion shifted later entries down.
                i -= 1;
                continue;
            }
            else if (Lab3D.labObjs[i].gmeObj.name.StartsWith("UNREADABLE_BOTTLE_PREFIX"))
            {
                // Bottles that remain get pxc.TAG_CALIBRATION in place of the tag Start gave them.
                Lab3D.labObjs[i].gmeObj.tag = pxc.TAG_CALIBRATION;
            }
        }
        gmeGuangKouPing.SetActive(true);
        gmeShiGuanZhiJia.SetActive(true);
        for (int i = 0; i < gmeShiGuan.Length; i++)
        {
            gmeShiGuan[i].SetActive(true);
        }
        for (int i = 0; i < gmeDingZi.Length; i++)
        {
            gmeDingZi[i].SetActive(true);
        }
        gmeSanJiaoJia.SetActive(true);
        gmeYanBo.SetActive(true);
        gmeJiuJingDeng.SetActive(true);
        gmeYaoChi.SetActive(true);
        Lab3D.UpdatePlayerAndPlayerControl();
        foreach (var item in Lab3D.labObjs)
        {
            if (item.name.StartsWith("d_"))
            {
                LabObjectChem labD = item as LabObjectChem;
                labD.chemContainer.isHydrogenion = true;
                // Entries from 3 up to iCount-1 are zeroed, except 5 and 6. For example, with
                // iCount 8, only 3, 4 and 7 are disabled.
                for (int j = 3; j < labD.labMenu.iCount; j++)
                {
                    if (j == 5 || j == 6)
                        continue;
                    labD.labMenu.iMenuState[j] = 0;
                }
            }
            else if (item.gmeObj == gmeYanBo)
            {
                // Setting labYanBo here is what lets Update start producing products.
                labYanBo = item as LabObjectChem;
                labYanBo.chemContainer.isDissolving = true;
                labYanBo.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = item as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP("9827", 1.5f);
                labGuangKouPing.isMenuEnable = false;
            }
        }
        // GameObject.Find searches only active objects and returns the first match by name.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("p_16_4"));
        UnityEngine.Object.DestroyImmediate(GameObject.Find("d_14_3"));
        nextButton.SetActive(false);
        // This hides the panel two levels above the message text, together with the button hidden
        // just before.
        message.transform.parent.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        // Lab3D is reached through static members, which survive a scene load, so its links and
        // state are reset before the scene is reloaded.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("UNREADABLE_SCENE_NAME");
    }
}
