/*
 * Sets up another lab scene in the same order as the others. Camera parameters go onto
 * Lab3D.labScene first, then initCamrea is called, and then the scene's name keys are stored. It
 * binds four GameObjects to their lab objects. Only the first two get chemicals: the beaker object
 * is filled by gram amounts, and the second gets an AddYP amount. Of the four, only the beaker
 * keeps its menu enabled. CXSY reloads the scene, and NoMove sets a shared mouse-control flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_035_S : MonoBehaviour
{
    public GameObject gmeShaobei;
    public GameObject gmeZhuXinPin;
    public GameObject GmeJiQiPing;
    public GameObject GmeChanJingLouDou;
    private LabObjectChem LabShaoBei;
    private LabObjectChem LabZhuXinPin;
    private LabObjectChem LabJiQiPing;
    private LabObjectChem LabChanJingLouDou;
    private static int i = 0;

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraGroup/Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_035_S";
        Lab3D.currentSceneTitleName = "chm_chu_035_Title";
        Lab3D.currentSceneNotesName = "chm_chu_035_Notes";
        Lab3D.titleNamePY = "zhǔ xīn pǐnㄓㄨˇ ㄒㄧㄣ ㄆㄧㄣˇ";
        foreach (LabObject o in Lab3D.labObjs)
        {
            if (o.gmeObj == gmeShaobei)
            {
                LabShaoBei = o as LabObjectChem;
                // Unlike the AddYP call below, these amounts go through AddYP_By_g, so 40 and 10
                // are passed to a different entry point from the 0.2 used for H3PO4.
                LabShaoBei.chemContainer.AddYP_By_g("HCl", 40f);
                LabShaoBei.chemContainer.AddYP_By_g("AlCl3", 10f);
            }
            else if (o.gmeObj == gmeZhuXinPin)
            {
                LabZhuXinPin = o as LabObjectChem;
                LabZhuXinPin.chemContainer.AddYP("H3PO4", 0.2f);
                // With the menu turned off on this object and the next two, the beaker is the only
                // one of the four whose menu stays available.
                LabZhuXinPin.isMenuEnable = false;
            }
            else if (o.gmeObj == GmeJiQiPing)
            {
                LabJiQiPing = o as LabObjectChem;
                LabJiQiPing.isMenuEnable = false;
            }
            else if (o.gmeObj == GmeChanJingLouDou)
            {
                LabChanJingLouDou = o as LabObjectChem;
                LabChanJingLouDou.isMenuEnable = false;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void CXSY()
    {
        SceneManager.LoadScene("chm_chu_035_S");
        Lab3D.Init1();
    }

    /// <summary>
    /// This sets the shared flag to true, and nothing in this class sets it back to false.
    /// </summary>
    public void NoMove()
    {
        Lab3D.isMouseCtrlButton = true;
    }
}
