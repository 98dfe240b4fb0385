/*
 * Sets up the scene's camera, background, names and starting contents. Start positions and
 * initializes the camera found by name. It then empties the container of the lab object whose game
 * object is gmeJiQiPingO2, fills it with one substance and turns off its menu. CSXY resets Lab3D
 * and reloads the scene.
 */
using vJiGl01UUJfXfNWas3;
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_chu_015_S : MonoBehaviour
{
    public GameObject gmeJiQiPingO2;
    bool isFirstUpdate;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.2f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.15f, 0);
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        // Each channel is 80/255, about 0.31, a mid grey.
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1f);

        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84472);
        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84498);
        Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84516);
        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84602);

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeJiQiPingO2)
            {
                LabObjectChem labObjChem = labObj as LabObjectChem;
                labObjChem.chemContainer.ClearYP();
                // The amount falls as Lab3D.standardV grows; with standardV of 1 it is about
                // 0.272.
                labObjChem.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238), 0.29166666f / Lab3D.standardV * 0.9317755f);
                labObjChem.isMenuEnable = false;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        if (isFirstUpdate)
        {
            isFirstUpdate = false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CSXY()
    {
        Lab3D.Init1();
        // Reloads the scene under the same name that Start stores in currentSceneName.
        SceneManager.LoadScene(DyyVDbaRvM1YfIq9il.KX0HrYNeb(84472));
    }

}
