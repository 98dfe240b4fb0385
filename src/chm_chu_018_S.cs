/*
 * Sets up this experiment's scene and drives its tube reaction from temperature. Start records the
 * scene name and camera settings and finds the lab objects for the four assigned GameObjects. It
 * then adds Br2 to the stoppered bottle, sets the stand's data and starts the tube dissolving with
 * no reaction. Update then switches the reaction on or off by temperature each frame, and CSXY
 * reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_018_S : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public GameObject gmeTieJiaTaiV;
    public GameObject gmeJiQiPing;
    public GameObject gmeGuanKouPing;

    public LabObjectChem labShiGuan;
    public LabObjectChem labJiQiPing;
    public LabObject labTieJiaTaiV;
    LabObjectChem labGuanKouPing;

    int _ICount;
    void Start()
    {
        Lab3D.currentSceneName = "chm_chu_018_S";
        Lab3D.currentSceneTitleName = "";
        Lab3D.currentSceneNotesName = "";

        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.backGroundColor1 = new Color(0.31372549f, 0.31372549f, 0.31372549f, 1);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.35f, -0.8f);
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.titleNamePY = "chm_chu_018_S";

        Lab3D.labScene.initCamrea(GameObject.Find("CameraMain").GetComponent<Camera>(), 1);

        // 目标查找并赋值
        foreach (LabObject loObj in Lab3D.labObjs)
        {
            if (loObj.gmeObj == gmeJiQiPing)
            {
                labJiQiPing = loObj as LabObjectChem;
            }
                
            if (loObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = loObj as LabObjectChem;
            }

            if (loObj.gmeObj == gmeTieJiaTaiV)
            {
                labTieJiaTaiV = loObj;
            }
            if (loObj.gmeObj == gmeGuanKouPing)
            {
                labGuanKouPing = loObj as LabObjectChem;
            }
        }

        // If no lab object matched gmeGuanKouPing, labGuanKouPing is still null here and this line
        // throws; the other lookups behave the same way.
        labGuanKouPing.chemContainer.AddYP_By_g("Br2", 60f);
        labTieJiaTaiV.intDates[0] = 1;
        labTieJiaTaiV.intDates[1] = 0;
        labTieJiaTaiV.intDates[2] = 0;
        labShiGuan.chemContainer.fanYingSpeed = 0;
        labShiGuan.chemContainer.isDissolving = true;
        labJiQiPing.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
    }


    void Update()
    {
        // The threshold is inclusive: 219.9 gives speed 0 and 220 gives speed 2.
        if (labShiGuan.chemContainer.wendu >= 220f) labShiGuan.chemContainer.fanYingSpeed = 2f;
        else labShiGuan.chemContainer.fanYingSpeed = 0;

        // The cap comes after the speed check, so a reading of 250 still gives speed 2 this frame
        // and then drops to 240.
        if (labShiGuan.chemContainer.wendu > 240f) labShiGuan.chemContainer.wendu = 240f;

    }
    public void CSXY()
    {
        Lab3D.Init1();
        // Lab3D.Init1 runs before the reload, and the reloaded scene's Start then sets the scene
        // fields again.
        SceneManager.LoadScene("chm_chu_018_S");
    }
}
