/*
 * Configures the Lab3D scene's camera, background and title strings on start, then scans the
 * shared Lab3D.labObjs list to bind the two inspector-assigned objects. It adds a reagent to the
 * second object, turns off automatic menu control for the first and zeroes its first three menu
 * states; CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Concurrent;
using DG.Tweening;
using Valve.VR;
using static Lab3D;

public class chm_chu_009_S : MonoBehaviour
{

    public GameObject gmeShiGuan;
    public GameObject gmeGuangKouPin;

    LabObjectChem LabShiGuan = null;
    LabObjectChem LabGuangKouPin = null;


    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.22f, -0.65f);
        labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);

        Lab3D.labScene.initCamrea(GameObject.Find(StringTable.Get(2522)).GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = StringTable.Get(83040);
        Lab3D.currentSceneTitleName = StringTable.Get(83066);
        Lab3D.currentSceneNotesName = StringTable.Get(83084);
        Lab3D.titleNamePY = StringTable.Get(83170);

        // Matching is by GameObject reference; gmeShiGuan must match a LabObjectChem entry,
        // otherwise LabShiGuan stays null and the menu writes below throw.
        foreach (LabObject j in Lab3D.labObjs)
        {
            if (j.gmeObj == gmeShiGuan)
            {
                LabShiGuan = j as LabObjectChem;
                LabShiGuan.isMenuAutoControl = false;
            }

            if (j.gmeObj == gmeGuangKouPin)
            {
                LabGuangKouPin = j as LabObjectChem;
                LabGuangKouPin.chemContainer.AddYP(StringTable.Get(83188), 0.8f);//添加药品
            }
        }


        LabShiGuan.labMenu.iMenuState[0] = 0;
        LabShiGuan.labMenu.iMenuState[1] = 0;
        LabShiGuan.labMenu.iMenuState[2] = 0;


    }
    void Update()
    {

    }

    public void CXSY()//重新实验
    {
        // The scene name is the one stored in currentSceneName; Unity finishes LoadScene on the
        // next frame, so Init1 runs before the reloaded Start.
        SceneManager.LoadScene(StringTable.Get(83040));
        Lab3D.Init1();
    }
}
