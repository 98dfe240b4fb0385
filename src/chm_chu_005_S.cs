/*
 * Sets up a scene with two gas jars and reloads it on request. Start points Lab3D at this scene's
 * titles, camera position, look-at point and background. It then clears each jar and fills it with
 * its own single substance, in the same amount for both jars. Update only clears the isFirstUpdate
 * flag, and CXSY resets Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Valve.VR;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;
using Vector3 = UnityEngine.Vector3;
using vJiGl01UUJfXfNWas3;

public class chm_chu_005_S : MonoBehaviour
{
    /*VR控制器关联变量*/
    public GameObject gmeJiQiPingO2;
    public GameObject gmeJiQiPingCO2;


    private bool isFirstUpdate;


    private void Start()
    {
        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(82220);
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(82194);
        Lab3D.currentSceneNotesName= DyyVDbaRvM1YfIq9il.KX0HrYNeb(82256);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.2f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.15f, 0f);
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        Lab3D.titleNamePY= DyyVDbaRvM1YfIq9il.KX0HrYNeb(82342);
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            switch (labObj.gmeObj)
            {
                case var _ when labObj.gmeObj == gmeJiQiPingO2:
                   LabObjectChem chor = labObj as LabObjectChem;
                    // ClearYP runs first, so the jar holds only the substance added next, whatever
                    // it held before.
                    chor.chemContainer.ClearYP();
                    // The amount is 0.29166666 / Lab3D.standardV * 0.9317755, so it falls as
                    // standardV grows; the CO2 jar below gets the same amount of a different
                    // substance.
                    chor.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238), 0.29166666f / Lab3D.standardV * 0.9317755f);
                    break;
                case var _ when labObj.gmeObj == gmeJiQiPingCO2:
                    LabObjectChem chort = labObj as LabObjectChem;
                    chort.chemContainer.ClearYP();
                    chort.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(74034), 0.29166666f / Lab3D.standardV * 0.9317755f);
                    break;
            }                   
        }
    }

    private void Update()
    {
        // A set flag is cleared on the next frame, so it stays true for at most one Update.
        if (isFirstUpdate)
        {
            isFirstUpdate = false;
        }        
    }



    public void CXSY()
    {
        // Init1 runs before the reload, which uses the same key as currentSceneName, so Start sets
        // up both jars again.
        Lab3D.Init1();
        SceneManager.LoadScene(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82194));
    }
}
