/*
 * Sets up one chemistry lab scene and keeps the test tube's layered-liquid display in step with
 * its state. Start sets the camera and scene labels, then matches each entry of Lab3D.labObjs to
 * the assigned GameObjects and loads starting substances into their containers. Update then sets
 * the isNeedLayer flag on the tube's _ShiGuan_S055 component every frame. CSXY restarts the scene.
 * Update reads labShiGuan and labShiGuanInside, so Start must have matched both first.
 */
using DG.Tweening;
using UnityEngine;

public class chm_chu_055_S : MonoBehaviour
{
    public GameObject gmeShiGuanZhiJia;
    public GameObject gmeShiJiPing;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuanInside;
    public GameObject gmeShiGuanTiDai;
    public GameObject gmeXiKouPing;

    /// <summary>
    /// Filled in Start by matching gmeObj. Each stays null if no lab object matches, or if the
    /// match is not a LabObjectChem.
    /// </summary>
    LabObjectChem labShiJiPing;
    LabObjectChem labShiGuan;
    LabObjectChem labShiGuanInside;
    LabObjectChem labShiGuanTiDai;
    LabObjectChem labXiKouPing;

    LabObject labShiGuanZhiJia;

    /// <summary>
    /// Count of liquid entries in the tube, rebuilt each frame during the tilt check.
    /// </summary>
    float fLiquidYPAmount;
    float fLiquidYPHave;

    void Start()
    {
        //初始化摄像机
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 255f / 255);

        // Index 1 selects the set of "...1" start values assigned just above.
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        ///当前场景名称
        Lab3D.currentSceneName = "chm_chu_055_S";
        ///当前场景标题名称
        Lab3D.currentSceneTitleName = "Sceen3:碱+酸";
        ///当前场景实验记录名称
        Lab3D.currentSceneNotesName = "Sceen3碱+酸";

        //顶部右侧文字内容
        Lab3D.titleNamePY = "化学物:\n0.4mol/L氢氧化苏钠溶液\n溶剂:水(保留2104位有效数字)";

        //获取仪器对象的类型实例
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuanZhiJia)
            {
                labShiGuanZhiJia = labObj;
            }
            if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP("homoharringtonine", 2);
                labShiJiPing.chemContainer.AddYP("SodiumHydroxide", 0.8f);
            }
            if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.chemContainer.AddYP("homoharringtonine", 0.4f);
                labShiGuan.chemContainer.AddYP("SodiumHydroxide", 0.00001f);
                // Hides menu entry 7 for the tube only.
                labShiGuan.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
            }
            if (labObj.gmeObj == gmeShiGuanInside)
            {
                labShiGuanInside = labObj as LabObjectChem;
            }
            if (labObj.gmeObj == gmeShiGuanTiDai)
            {
                labShiGuanTiDai = labObj as LabObjectChem;
                labShiGuanTiDai.chemContainer.AddYP("homoharringtonine", 0.4f);
                labShiGuanTiDai.chemContainer.AddYP("SodiumHydroxide", 0.00001f);
            }
            if (labObj.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObj as LabObjectChem;
                labXiKouPing.chemContainer.AddYP("SodiumHydroxide", 1);
            }
        }
    }

    void Update()
    {
        fLiquidYPAmount = 0;
        fLiquidYPHave = 0;

        // While the tube is being shaken, layering is turned off and the other checks are skipped.
        if (labShiGuan.labRongQi.isZhenDang)
        {
            gmeShiGuan.GetComponent<_ShiGuan_S055>().isNeedLayer = false;
            return;
        }

        // Unity reports eulerAngles in the range [0, 360), so any nonzero z tilt passes. For
        // example, a tilt of -5° reads as 355.
        if (gmeShiGuan.transform.eulerAngles.z > 0)
        {
            for (int i = 0; i < labShiGuan.chemContainer.yp.Count; i++)
            {
                if (labShiGuan.chemContainer.yp[i].wutai == "Liquid")
                {
                    fLiquidYPAmount++;
                }
            }

            // Layering needs two or more liquid entries. With only one, the flag keeps its last
            // value, because the method returns without clearing it.
            if (fLiquidYPAmount > 1)
            {
                gmeShiGuan.GetComponent<_ShiGuan_S055>().isNeedLayer = true;
            }
            return;
        }

        // When the tube is upright, layering follows whether the inner liquid volume is above
        // 0.001.
        if (labShiGuanInside.chemContainer.all_yeti_tiji > 0.001f)
        {
            gmeShiGuan.GetComponent<_ShiGuan_S055>().isNeedLayer = true;
        }
        else
        {
            gmeShiGuan.GetComponent<_ShiGuan_S055>().isNeedLayer = false;
        }
    }

    /// <summary>
    /// Calls Lab3D.Init1 and then reloads this scene, so Start runs again and adds the starting
    /// substances again.
    /// </summary>
    public void CSXY()
    {
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene("chm_chu_055_S");
    }
}
