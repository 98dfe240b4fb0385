/*
 * Sets up one lab scene when it starts. It first writes the camera position, look-at point, field
 * of view and background colour into the shared Lab3D.labScene, then calls initCamrea for slot 1.
 * Next it records this scene's name keys and finds the lab objects behind three scene GameObjects.
 * Two of those objects are filled with chemicals, and from then on each frame caps one container's
 * temperature.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_034_S : MonoBehaviour
{
    public GameObject gmeShiGuanA;
    public GameObject gmeShiGuanCaOH2;
    public GameObject gmeTieJiaTaiV;
    private LabObject labTieJiaTaiV;
    private LabObjectChem LabShiGuanA;
    private LabObjectChem LabShiGuanCaOH2;

    // Start is called before the first frame update
    void Start()
    {
        // These camera values are assigned before initCamrea runs, so they are already in place
        // when that call is made for slot 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.35f, -0.8f);
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraGroup/Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_034_S";
        Lab3D.currentSceneTitleName = "chm_chu_034_Title";
        Lab3D.currentSceneNotesName = "chm_chu_034_Notes";
        Lab3D.titleNamePY = "Wǔ Qīng  xī shòu  kǔ  běi  ”";

        // Objects are matched by reference on gmeObj. Any lab object that matches none of the
        // three fields is left alone.
        foreach (LabObject o in Lab3D.labObjs)
        {
            if (o.gmeObj == gmeShiGuanA)
            {
                LabShiGuanA = o as LabObjectChem;
                LabShiGuanA.intDates[0] = -95;
                LabShiGuanA.chemContainer.AddYP("KI", 0.7f);
                LabShiGuanA.chemContainer.AddYP("C2H5OH", 0.7f);
            }
            else if (o.gmeObj == gmeShiGuanCaOH2)
            {
                LabShiGuanCaOH2 = o as LabObjectChem;
                LabShiGuanCaOH2.chemContainer.AddYP("CaO", 0.5f);
                LabShiGuanCaOH2.chemContainer.AddYP("BaSO4", 1f);
            }
            else if (o.gmeObj == gmeTieJiaTaiV)
            {
                labTieJiaTaiV = o;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // This caps the temperature every frame, so any rise is undone on the next Update: for
        // example, 30 is set back to 22, while 22 or lower stays as it is.
        if (LabShiGuanCaOH2.chemContainer.wendu > 22)
        {
            LabShiGuanCaOH2.chemContainer.wendu = 22;
        }
    }
    /// <summary>
    /// SceneManager.LoadScene finishes on the next frame, so Lab3D.Init1 runs before the reloaded
    /// scene's Start sets the objects up again.
    /// </summary>
    public void CXSY()
    {
        SceneManager.LoadScene("chm_chu_034_S");
        Lab3D.Init1();
    }

}
