/*
 * Runs a chemistry lab scene in which two test tubes can be heated and can feed each other through
 * a stopper link. Awake loads the scene's language table. Start sets up the camera and scene
 * names, then finds the lab objects that belong to the inspector GameObjects and loads reagents
 * into them. Each frame, Update checks whether a tube holds liquid at 100 degrees or more and
 * contains LiuSuan, YiChun and YiSuan with positive amounts. If so, it consumes YiChun and YiSuan
 * and adds product to that tube. When the stopper's outlet sits over the other tube, it also adds
 * product there and schedules the hint.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_055_S : MonoBehaviour
{
    /// <summary>
    /// Start compares these inspector references with each Lab3D.labObjs entry's gmeObj by
    /// reference to pick out the scene's lab objects.
    /// </summary>
    public GameObject gmeYiChun;
    public GameObject gmeYiSuan;
    public GameObject gmeLiuSuan;
    public GameObject gmeShiGuan_1;
    public GameObject gmeShiGuan_2;
    public GameObject gmeShiGuan_3;
    /// <summary>
    /// Update compares the world position of these two points with a receiving tube's position to
    /// decide whether an outlet sits over that tube's liquid.
    /// </summary>
    public GameObject LinkToCenter_1;
    public GameObject LinkToCenter_2;

    /// <summary>
    /// These stay null unless Start finds a matching entry, and Update uses the tubes and
    /// labDaoGuanSai without null checks.
    /// </summary>
    LabObjectChem labYiChun, labYiSuan, labLiuSuan, labShiGuan_1, labShiGuan_2, labShiGuan_3;
    LabObject labDaoGuanSai;

    public GameObject textTiShi;
    /// <summary>
    /// Defaults to false; tiShi clears it after showing the hint, so each successful check needs
    /// this flag true to schedule the hint.
    /// </summary>
    bool canShowTiShi;
    public GameObject buttonCXSY;
    string strHint;

    void Awake()
    {
        // Runs before Start, so Lab3D.languagesDic is filled by the time Start reads the button
        // text and hint.
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        //设置参数：--必须要设置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.3f, -0.64f); //观察场景的初始位置--设置正确
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.24f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1); //背景--根据需要设置
        // Index 1 tells initCamrea to use the initCameraPosition1, initLookAtPosition1 and related
        // fields set just above.
        Lab3D.labScene.initCamrea(GameObject.Find("ObjCamera_974387").GetComponent<Camera>(), 1);//更改主摄像机
        // CXSY reloads whatever scene name is stored here, so restarting returns to this scene.
        Lab3D.currentSceneName = "chm_gao_055_S"; //当前场景名字：--必须设置。用户重新开始实验时到此场景
        Lab3D.currentSceneTitleName = "CHM-GAO-055-S"; //当前场景标题名字：--必须设置。用户重新开始实验时到此场景
        Lab3D.currentSceneNotesName = "CHM-GAO-109-S";
        Lab3D.titleNamePY = "chm_gao_109_S";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // The else-if chain gives each object at most one role, and the name-prefix tests are
        // reached only by objects that match none of the six GameObjects.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeYiChun)
            {
                labYiChun = item as LabObjectChem;
                labYiChun.chemContainer.AddYP("YiChun", 0.5f);
                // Scales this container's speedXiShuQD to a tenth; for example, 1.0 becomes 0.1.
                labYiChun.labRongQi.speedXiShuQD *= 0.1f;
            }
            else if (item.gmeObj == gmeYiSuan)
            {
                labYiSuan = item as LabObjectChem;
                labYiSuan.chemContainer.AddYP("YiSuan", 0.5f);
                labYiSuan.chemContainer.AddYP("H2O", 2);
                labYiSuan.labRongQi.speedXiShuQD *= 0.1f;
            }
            else if (item.gmeObj == gmeLiuSuan)
            {
                labLiuSuan = item as LabObjectChem;
                labLiuSuan.chemContainer.AddYP("LiuSuan", 2);
                labLiuSuan.chemContainer.AddYP("H2O", 2);
                labLiuSuan.labRongQi.speedXiShuQD *= 0.1f;
            }
            else if (item.gmeObj == gmeShiGuan_2)
            {
                labShiGuan_2 = item as LabObjectChem;
                labShiGuan_2.chemContainer.AddYP("YP_ShiGuan_2", 0.1f);
                labShiGuan_2.chemContainer.AddYP("H2O", 0.4f);
                // With isAutoFanYing off, the reaction in this tube is driven by Update; the fcs
                // entries are looked up by name in ChemCommon.all_fcs.
                labShiGuan_2.chemContainer.isAutoFanYing = false;
                labShiGuan_2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("MgO")]);
                labShiGuan_2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("CuO")]);
                labShiGuan_2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("CO2")]);
                // Hides every menu entry except index 2; for example, with iCount 4, entries 0, 1
                // and 3 are hidden.
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i != 2)
                        item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (item.gmeObj == gmeShiGuan_1)
            {
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i != 2)
                        item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan_1 = item as LabObjectChem;
                labShiGuan_1.chemContainer.isAutoFanYing = false;
                labShiGuan_1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("MgO")]);
                // Scales this tube's fanYingSpeed to a fifth of its previous value.
                labShiGuan_1.chemContainer.fanYingSpeed *= 0.2f;
            }
            else if (item.gmeObj == gmeShiGuan_3)
            {
                labShiGuan_3 = item as LabObjectChem;
            }
            else if (item.gmeObj.name.StartsWith("gmeDaoGuanSai"))
            {
                labDaoGuanSai = item;
            }
            else if (item.gmeObj.name.StartsWith("gmeIntDates"))
            {
                // Zeroes only the third intDates slot of each object whose name starts with
                // gmeIntDates.
                item.intDates[2] = 0;
            }
        }

        textTiShi.SetActive(false);
        Lab3D.mouseState = MouseState.None;

        //采用多语言
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Restart"];
        // Caches the hint text so tiShi can show it later without another dictionary lookup.
        strHint = Lab3D.languagesDic["chm_gao_055_S_tiShi"];
    }

    void Update()
    {
        // These indices reset to -1 every frame and are filled only while a tube holds liquid at
        // 100 degrees or more, so a cooled tube skips its reaction block below.
        int indexLiuSuan1 = -1, indexYiChun1 = -1, indexYiSuan1 = -1;
        int indexLiuSuan2 = -1, indexYiChun2 = -1, indexYiSuan2 = -1;

        if (labShiGuan_1.chemContainer.liquidV > 0f && labShiGuan_1.chemContainer.wendu >= 100f)
        {
            for (int i = 0; i < labShiGuan_1.chemContainer.yp.Count; i++)
            {
                if (labShiGuan_1.chemContainer.yp[i].symbol == "LiuSuan")
                {
                    indexLiuSuan1 = i;
                }
                else if (labShiGuan_1.chemContainer.yp[i].symbol == "YiChun")
                {
                    indexYiChun1 = i;
                }
                else if (labShiGuan_1.chemContainer.yp[i].symbol == "YiSuan")
                {
                    indexYiSuan1 = i;
                }
            }
            // Bubbles are added on every hot frame, whether or not the three reagents are present.
            labShiGuan_1.chemContainer.qi_pao_molB += 0.000000010f;//产生大量气泡
        }

        if (labShiGuan_2.chemContainer.liquidV > 0f && labShiGuan_2.chemContainer.wendu >= 100f)
        {
            for (int i = 0; i < labShiGuan_2.chemContainer.yp.Count; i++)
            {
                if (labShiGuan_2.chemContainer.yp[i].symbol == "LiuSuan")
                {
                    indexLiuSuan2 = i;
                }
                else if (labShiGuan_2.chemContainer.yp[i].symbol == "YiChun")
                {
                    indexYiChun2 = i;
                }
                else if (labShiGuan_2.chemContainer.yp[i].symbol == "YiSuan")
                {
                    indexYiSuan2 = i;
                }
            }
        }

        if (indexLiuSuan1 != -1 && indexYiChun1 != -1 && indexYiSuan1 != -1)
        {
            if (labShiGuan_1.chemContainer.yp_mol[indexLiuSuan1] > 0
                && labShiGuan_1.chemContainer.yp_mol[indexYiChun1] > 0
                && labShiGuan_1.chemContainer.yp_mol[indexYiSuan1] > 0)
            {
                // The rate is 0.001 mol per second times deltaTime, so it does not depend on frame
                // rate; at 50 fps each frame removes 0.00002 mol. LiuSuan is checked but never
                // consumed.
                labShiGuan_1.chemContainer.yp_mol[indexYiChun1] -= Time.deltaTime * 0.001f;
                labShiGuan_1.chemContainer.yp_mol[indexYiSuan1] -= Time.deltaTime * 0.001f;
                labShiGuan_1.chemContainer.AddYP("zhuangTai_fanJiLiangFanYing", 0.001f * Time.deltaTime);

                // Transfer needs this tube to be linked by something and the stopper to be linked
                // to something.
                if (labShiGuan_1.linkedBys.Count > 0 && labDaoGuanSai.linkedTos.Count > 0)
                {
                    // The x distance must be under 0.02. The y test has no lower bound; for
                    // example, a center at 0.10 with tube at 0.05 and liquid height 0.03 gives
                    // 0.02, which passes.
                    if (Mathf.Abs(LinkToCenter_1.transform.position.x - gmeShiGuan_2.transform.position.x) < 0.02f
                        && LinkToCenter_1.transform.position.y - gmeShiGuan_2.transform.position.y - labShiGuan_2.labRongQi.liquidHeight < 0.04f)
                    {
                        labShiGuan_3.chemContainer.AddYP("zhuangTai_fanJiLiangFanYing", 0.0004f * Time.deltaTime);
                        // Places tube 3 at tube 2's liquid height, keeping its own x and setting
                        // local z to 0.
                        labShiGuan_3.gmeObj.transform.localPosition = new Vector3(gmeShiGuan_3.transform.localPosition.x, labShiGuan_2.labRongQi.liquidHeight, 0);
                        if (!textTiShi.activeSelf && canShowTiShi)
                        {
                            // Invoke calls tiShi by name after one second.
                            Invoke("tiShi", 1);
                        }
                    }
                    else if (Mathf.Abs(LinkToCenter_2.transform.position.x - gmeShiGuan_2.transform.position.x) < 0.02f
                        && LinkToCenter_2.transform.position.y - gmeShiGuan_2.transform.position.y - labShiGuan_2.labRongQi.liquidHeight < 0.04f)
                    {
                        labShiGuan_3.chemContainer.AddYP("zhuangTai_fanJiLiangFanYing", 0.0004f * Time.deltaTime);
                        labShiGuan_3.gmeObj.transform.localPosition = new Vector3(gmeShiGuan_3.transform.localPosition.x, labShiGuan_2.labRongQi.liquidHeight, 0);
                        if (!textTiShi.activeSelf && canShowTiShi)
                        {
                            Invoke("tiShi", 1);
                        }
                    }
                }
            }
        }

        // Like tube 1, tube 2 reacts only while all three reagent amounts are positive.
        if (indexLiuSuan2 != -1 && indexYiChun2 != -1 && indexYiSuan2 != -1
            && labShiGuan_2.chemContainer.yp_mol[indexLiuSuan2] > 0
            && labShiGuan_2.chemContainer.yp_mol[indexYiChun2] > 0
            && labShiGuan_2.chemContainer.yp_mol[indexYiSuan2] > 0)
        {
            // Tube 2 consumes reagents at the same rate as tube 1 but adds product at 0.0007
            // instead of 0.001 per second.
            labShiGuan_2.chemContainer.yp_mol[indexYiChun2] -= Time.deltaTime * 0.001f;
            labShiGuan_2.chemContainer.yp_mol[indexYiSuan2] -= Time.deltaTime * 0.001f;
            labShiGuan_2.chemContainer.AddYP("zhuangTai_fanJiLiangFanYing", 0.0007f * Time.deltaTime);

            if (labShiGuan_2.linkedBys.Count > 0 && labDaoGuanSai.linkedTos.Count > 0)
            {
                // Mirror of the tube-1 check, with tube 2 feeding tube 1; in this direction no
                // tube is repositioned.
                if (Mathf.Abs(LinkToCenter_1.transform.position.x - gmeShiGuan_1.transform.position.x) < 0.02f
                    && LinkToCenter_1.transform.position.y - gmeShiGuan_1.transform.position.y - labShiGuan_1.labRongQi.liquidHeight < 0.04f)
                {
                    labShiGuan_1.chemContainer.AddYP("zhuangTai_fanJiLiangFanYing", 0.0004f * Time.deltaTime);
                    if (!textTiShi.activeSelf && canShowTiShi)
                    {
                        Invoke("tiShi", 1);
                    }
                }
                else if (Mathf.Abs(LinkToCenter_2.transform.position.x - gmeShiGuan_1.transform.position.x) < 0.02f
                    && LinkToCenter_2.transform.position.y - gmeShiGuan_1.transform.position.y - labShiGuan_1.labRongQi.liquidHeight < 0.04f)
                {
                    labShiGuan_1.chemContainer.AddYP("zhuangTai_fanJiLiangFanYing", 0.0004f * Time.deltaTime);
                    if (!textTiShi.activeSelf && canShowTiShi)
                    {
                        Invoke("tiShi", 1);
                    }
                }
            }
        }
    }
    void tiShi()
    {
        textTiShi.GetComponent<_Message_S>().ShowMessage(strHint, 0);
        // Clearing the flag stops later frames from scheduling the hint again.
        canShowTiShi = false;
    }
    public void CXSY()
    {
        // Links are removed and Lab3D reinitialised before the reload, so the reloaded scene
        // starts with no links from this run.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1(); //--必须设置
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
