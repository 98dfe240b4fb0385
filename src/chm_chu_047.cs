/*
 * Sets up a Unity lab scene. Start fills the shared Lab3D settings for camera, background, title,
 * notes and principle text. It then finds the scene's lab objects that belong to three of the
 * assigned GameObjects. It adds reagents to two of them and hides three menu entries on each. CXSY
 * reloads this same scene and resets Lab3D.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class chm_chu_047 : MonoBehaviour
{
    public GameObject gmeMianHua1;
    public GameObject gmeShaoBei1;
    public GameObject gmeShaoBei2;
    public GameObject gmeTongPian;
    LabObjectChem labMianHua1;
    LabObjectChem labShaoBei1;
    LabObjectChem labShaoBei2;
    LabObjectChem labTongPian;
    private void Start()
    {
        Lab3D.labScene.initLookAtPosition1= new Vector3(0f, 0.1f, 0f);
        Lab3D.currentSceneTitleName = Scripts.I18N.I18N.Translate("ExperimentNumber2522");
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        // Runs only after the look-at point, camera position, background colour and field of view
        // above have been set.
        Lab3D.labScene.initCamrea(GameObject.Find(Scripts.I18N.I18N.Translate("braceMainCam")).GetComponent<Camera>(), 1);
        Lab3D.currentSceneNotesName = Scripts.I18N.I18N.Translate("ExperimentalObjectives1");
        Lab3D.titleNamePY = Scripts.I18N.I18N.Translate("Principle1");
        // Matching is by GameObject reference, and objects that match none of the fields are
        // skipped. `as` gives null if a match is not a LabObjectChem.
        foreach (LabObject mObj in Lab3D.labObjs)
        {
            if (mObj.gmeObj == gmeTongPian)
            {
                labTongPian = mObj as LabObjectChem;
            }
            else if (mObj.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = mObj as LabObjectChem;
                // Adds 30 ml, half the 60 ml given to labShaoBei1 below.
                labShaoBei2.chemContainer.AddYP_By_ml(Scripts.I18N.I18N.Translate("HCl"),30);
                // Menu slots 0 to 2 are set to Hide.
                labShaoBei2.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labShaoBei2.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
                labShaoBei2.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
            }
            else if (mObj.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = mObj as LabObjectChem;
                labShaoBei1.chemContainer.AddYP_By_ml(Scripts.I18N.I18N.Translate("Na₂CO₃"), 60);
                labShaoBei1.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labShaoBei1.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
                labShaoBei1.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
            }
        }
        Lab3D.currentSceneName = "chm_chu_047";
    }
    void Update()
    {
    }
    public void CXSY()
    {
        // LoadScene finishes on a later frame, so Init1 runs before the reloaded scene's Start.
        SceneManager.LoadScene("chm_chu_047");
        Lab3D.Init1();
    }
}
