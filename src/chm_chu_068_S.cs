/*
 * Sets up a sulfuric-acid chemistry scene by walking Lab3D.labObjs once at start and matching each
 * entry's GameObject against the inspector-assigned fields. Each matched object gets reagents in
 * its container, pour-speed and fill-height changes, and menu flags. Start then sets the camera,
 * background and title globals, and turns one of two overlapping drip tubes. CXSY restarts the
 * experiment by clearing links and reloading this same scene, which runs Start again.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
public class chm_chu_068_S : MonoBehaviour
{
    // 稀硫酸
    public GameObject gmeH2SO4;
    // 稀盐酸
    public GameObject gmeHCl;
    // 石蕊溶液
    public GameObject gmeShiRui;
    // 酚酞溶液
    public GameObject gmeFenTai;
    // 试管1
    public GameObject gmeShiGuan_1;
    public GameObject gmeShiGuan_2;
    public GameObject gmeShiGuan_3;
    public GameObject gmeShiGuan_4;
    public GameObject gmeShiGuan_5;
    // 试管6
    public GameObject gmeShiGuan_6;
    // 点滴板(方格10*10)
    public GameObject gmeDianDiBan;

    /// <summary>
    /// These are filled in Start only when a matching object is found in Lab3D.labObjs; any field
    /// whose GameObject is never matched stays null.
    /// </summary>
    private LabObjectChem labH2SO4;
    private LabObjectChem labHCl;
    private LabObjectChem labShiRui;
    private LabObjectChem labFenTai;
    private LabObjectChem labShiGuan_1;
    private LabObjectChem labShiGuan_2;
    private LabObjectChem labShiGuan_3;
    private LabObjectChem labShiGuan_4;
    private LabObjectChem labShiGuan_5;
    private LabObjectChem labShiGuan_6;
    // 实纪平底管
    public GameObject gmeShiJiPingDiGuan_1;
    public GameObject gmeShiJiPingDiGuan_2;
    private LabObjectChem labShiJiPingDiGuan_1;
    private LabObjectChem labShiJiPingDiGuan_2;
    public GameObject diGuan_1;
    public GameObject diGuan_2;

    // Start is called before the first frame update
    void Start()
    {
        // 更改所有labObject数据
        foreach (LabObject iLabObj in Lab3D.labObjs)
        {
            // Every branch ends in continue, so the checks run in this order and the first match
            // wins; an object that matches none is left unchanged.
            if (iLabObj.gmeObj == gmeH2SO4)
            {
                labH2SO4 = iLabObj as LabObjectChem;
                // The acid bottle gets 0.44 of H2SO4 and then 100 ml of water, and its
                // speedXiShuQD is halved.
                labH2SO4.chemContainer.AddYP("H2SO4", 0.44f);
                labH2SO4.chemContainer.AddYP_By_ml(ComObj.YP_Water, 100);
                labH2SO4.labRongQi.speedXiShuQD *= 0.5f;
                // Menu entries from index 2 onward are set to 0 and the first two are kept; with a
                // length of 2 or less the loop does nothing.
                for (int i = 2; i < labH2SO4.labMenu.iMenuState.Length; i++)
                {
                    labH2SO4.labMenu.iMenuState[i] = 0;
                }
                continue;
            }
            if (iLabObj.gmeObj == gmeHCl)
            {
                labHCl = iLabObj as LabObjectChem;
                labHCl.chemContainer.AddYP("HCl", 0.7f);
                labHCl.chemContainer.AddYP_By_ml(ComObj.YP_Water, 100);
                labHCl.labRongQi.speedXiShuQD *= 0.5f;
                for (int i = 2; i < labHCl.labMenu.iMenuState.Length; i++)
                {
                    labHCl.labMenu.iMenuState[i] = 0;
                }
                continue;
            }
            if (iLabObj.gmeObj == gmeShiRui)
            {
                labShiRui = iLabObj as LabObjectChem;
                // Both indicator bottles end up with 40 ml of water and 0.05 of indicator, only
                // added in a different order, and both have their menus disabled.
                labShiRui.chemContainer.AddYP_By_ml(ComObj.YP_Water, 40);
                labShiRui.chemContainer.AddYP("XSRR", 0.05f);
                labShiRui.isMenuEnable = false;
                continue;
            }
            if (iLabObj.gmeObj == gmeFenTai)
            {
                labFenTai = iLabObj as LabObjectChem;
                labFenTai.chemContainer.AddYP("XFTRY", 0.05f);
                labFenTai.chemContainer.AddYP_By_ml(ComObj.YP_Water, 40);
                labFenTai.isMenuEnable = false;
                continue;
            }
            // Every object whose name starts with ComString.TheName gets 0.03 more maxHeightQD and
            // loses its menu; of these, only the ones matched to gmeShiGuan_3 and gmeShiGuan_6
            // also get 5 g of NaSO4 and a stored reference.
            if (iLabObj.gmeObj.name.StartsWith(ComString.TheName))
            {
                LabObjectChem labObjectChem = iLabObj as LabObjectChem;
                labObjectChem.labRongQi.maxHeightQD += 0.03f;
                labObjectChem.isMenuEnable = false;
                if (iLabObj.gmeObj == gmeShiGuan_3)
                {
                    labShiGuan_3 = iLabObj as LabObjectChem;
                    labShiGuan_3.chemContainer.AddYP_By_g("NaSO4", 5);
                    continue;
                }
                if (iLabObj.gmeObj == gmeShiGuan_6)
                {
                    labShiGuan_6 = iLabObj as LabObjectChem;
                    labShiGuan_6.chemContainer.AddYP_By_g("NaSO4", 5);
                    continue;
                }
                continue;
            }
            if (iLabObj.gmeObj == gmeShiJiPingDiGuan_1)
            {
                labShiJiPingDiGuan_1 = iLabObj as LabObjectChem;
                continue;
            }
            if (iLabObj.gmeObj == gmeShiJiPingDiGuan_2)
            {
                labShiJiPingDiGuan_2 = iLabObj as LabObjectChem;
                continue;
            }
            // Objects whose names start with this prefix only lose their menu.
            if (iLabObj.gmeObj.name.StartsWith("PREFIX_PLACEHOLDER"))
            {
                iLabObj.isMenuEnable = false;
                continue;
            }
        }
        // 设置全局变量
        Lab3D.labScene.initfieldOfView1 = 60.0f;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera")
            .GetComponent<Camera>(), 1); // 相机需要在近视窗口下，否则前面的东西会穿模
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.currentSceneName = "chm_chu_068_S";
        Lab3D.currentSceneTitleName = "硫酸的化学性质实验S";
        Lab3D.titleNamePY = "liu.suan.de.hua.xue.xing.zhi.shi.yan";
        Lab3D.currentSceneNotesName = "init_chemistry_Notes";
        Lab3D.mouseState = MouseState.None;
        // Unity's Vector3 == compares approximately, so tubes at nearly the same pose count as
        // equal; negating every angle, e.g. (0, 30, 10) becoming (0, -30, -10), turns the second
        // tube the other way.
        if ((diGuan_1.transform.eulerAngles == diGuan_2.transform.eulerAngles) &&
            (diGuan_1.transform.position == diGuan_2.transform.position))
        {
            diGuan_2.transform.eulerAngles = diGuan_1.transform.eulerAngles * -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CXSY()
    {
        // Links are removed and Init1 is called before the reload, so Start runs again in the
        // reloaded scene and repeats all of the setup above.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_068_S");
    }
}
