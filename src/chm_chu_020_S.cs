/*
 * Configures this experiment scene: it sets the camera start values on Lab3D.labScene, initializes
 * the ARCamera with them, records the scene names, then finds the tube, jar and stand among
 * Lab3D.labObjs and presets their state. The tube gets H2O and H2, a reaction speed, no dissolving
 * and a disabled menu; the jar hides menu slot 1; the stand's first three intDates are set. Update
 * caps the tube temperature, and CSXY restarts the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class chm_chu_020_S : MonoBehaviour
{
    public GameObject gmeShiGuan;//试管
    public GameObject gmeTieJiaTaiV;//铁架台（弹簧夹）
    public GameObject gmeJiQiPing;//集气瓶

    public LabObjectChem labShiGuan;
    public LabObjectChem labJiQiPing;
    public LabObject labTieJiaTaiV;

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.35f, -0.8f);
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);

        Lab3D.labScene.initCamrea(GameObject.Find("ARCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_020_shiYanZhiBiaoZHQ";
        Lab3D.currentSceneTitleName = "制备氧气";
        Lab3D.currentSceneNotesName = "空气中氧气含量的测定";
        Lab3D.titleNamePY = "xySt_chu_jnSaZH";

        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan)
            {
                labShiGuan = item as LabObjectChem;

                //设置界面，试管用不了
                labShiGuan.intDates[0] = -95;

                labShiGuan.chemContainer.AddYP("H2O", 0.15f);

                //向集气瓶里减少空气量
                labShiGuan.chemContainer.AddYP("H2", 0.1f);

                //界面上红磷生成速度
                labShiGuan.chemContainer.fanYingSpeed = 2f;
                labShiGuan.chemContainer.isDissolving = false;

                labShiGuan.isMenuEnable = false;
            }
            if (item.gmeObj == gmeJiQiPing)
            {
                labJiQiPing = item as LabObjectChem;
                labJiQiPing.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;//集气瓶添加红磷
            }
            if (item.gmeObj == gmeTieJiaTaiV)
            {
                labTieJiaTaiV = item;

                //初始弹簧夹是开的
                labTieJiaTaiV.intDates[0] = 1;
                labTieJiaTaiV.intDates[1] = 0;
                labTieJiaTaiV.intDates[2] = 0;
            }
        }
    }

    void Update()
    {
        // Clamped every frame, so a reading of 400 becomes 356 while 356 or less is left as is.
        if (labShiGuan.chemContainer.wendu > 356f)
        {
            labShiGuan.chemContainer.wendu = 356f;
        }
    }

    public void CSXY()
    {
        Lab3D.Init1();
        // Loads the same name stored in currentSceneName, so Start runs again and reapplies this
        // setup after Init1.
        SceneManager.LoadScene("chm_chu_020_shiYanZhiBiaoZHQ");
    }
}
