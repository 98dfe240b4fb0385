/*
 * Sets up a lab scene when it starts. It writes camera and title settings into the shared Lab3D
 * state, then walks Lab3D.labObjs once, matching each entry's gmeObj against the
 * inspector-assigned objects to cache and configure them. CXSY restarts the scene, and AddKNO3
 * shows gmeYaoChi and starts an addition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_chu_059_S : MonoBehaviour
{
    public GameObject gmeShaoBei;
    public GameObject gmeTieJiaTai;
    public GameObject gmeKNO3;
    public GameObject gmeYaoChi;
    public GameObject gmeYan;
    private GameObject gmeWenDuText;
    bool isAdding = false;
    float fAdded = 0;
    LabObjectChem LabShaoBei;
    LabObject labTieJiaTai;
    LabObjectChem LabKNO3;

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera/CameraControl").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "实验室场景1";
        Lab3D.currentSceneTitleName = "三铁架台实验，过程1";
        Lab3D.currentSceneNotesName = "硝酸钾放热";
        Lab3D.titleNamePY = "几种常用仪器的使用方法";
        gmeYaoChi.SetActive(false);

        //初始化实验
        foreach (LabObject c in Lab3D.labObjs)
        {
            if(c.gmeObj == gmeShaoBei)
            {
                // Starting at index 2 leaves menu entries 0 and 1 as they were and sets every
                // later entry to state 0; with iCount 5, entries 2, 3 and 4 are cleared.
                for (int i = 2; i < c.labMenu.iCount; i++)
                {
                    c.labMenu.iMenuState[i] = 0;
                }
                // The cast yields null if this object is not a LabObjectChem, and the next line
                // would then throw.
                LabShaoBei = c as LabObjectChem;
                LabShaoBei.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol,20);
                LabShaoBei.chemContainer.isDissolving = true;
                LabShaoBei.chemContainer.rongJieSpeed = 0.004f;

            }
            else if(c.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = c;
                labTieJiaTai.intDates[0] = 0;
                labTieJiaTai.intDates[1] = 0;
                labTieJiaTai.intDates[2] = 1;
                labTieJiaTai.isMenuEnable = false;

            }
            else if (c.gmeObj == gmeKNO3)
            {
                LabKNO3 = c as LabObjectChem;
                // The gmeKNO3 container gets its own 50 g of water, separate from the 20 g in
                // gmeShaoBei.
                LabKNO3.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 50);
                LabKNO3.isMenuEnable = false;
            }
            else if(c.gmeObj.name.StartsWith("酒精灯"))
            {
                for (int i = 2; i < c.labMenu.iCount; i++)
                {
                    c.labMenu.iMenuState[i] = 0;
                }
            }
        }
        // This runs after the loop and needs gmeShaoBei to have a child with this name.
        gmeWenDuText = Lab3D.GetChildGameObjectByName(gmeShaoBei, "浮动值");
        gmeWenDuText.SetActive(false);
    }
    void Update()
    {
    }
    public void CXSY()
    {
        // Lab3D state is reset before the same scene reloads, so Start configures it again.
        Lab3D.Init1();
        SceneManager.LoadScene("实验室场景1");
    }
    public void AddKNO3()
    {
        isAdding = true;
        // Each call restarts the added amount at 0.
        fAdded = 0;
        gmeYaoChi.SetActive(true);
        Lab3D.isMouseCtrlButton = true;
    }
}
