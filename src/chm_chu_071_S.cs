/*
 * Runs a Unity chemistry scene in which two probe ends light up when dipped into certain liquids.
 * Start sets up the camera and scene names and fills six containers with liquids. It finds each
 * container by comparing every entry in Lab3D.labObjs with the six assigned GameObjects, then
 * turns off every object's menu. Each frame, Update moves daoXian_1 and daoXian_2 to sit just
 * above pos_1 and pos_2, then calls IsDaoDian. IsDaoDian turns the two point lights on or off
 * depending on which container, if any, holds both endPos_1 and endPos_2. CXSY clears links and
 * reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class chm_chu_071_S : MonoBehaviour
{
    public GameObject gmeH2O;
    public GameObject gmeYiChun;
    public GameObject gmeHCl;
    public GameObject gmeH2SO4;
    public GameObject gmeNaOH;
    public GameObject gmeCaOH2;

    LabObjectChem labH2O;
    LabObjectChem labYiChun;
    LabObjectChem labHCl;
    LabObjectChem labH2SO4;
    LabObjectChem labNaOH;
    LabObjectChem labCaOH2;

    public GameObject daoXian_1;
    public GameObject daoXian_2;
    public Transform pos_1;
    public Transform pos_2;
    public GameObject endPos_1;
    public GameObject endPos_2;

    public GameObject qiCai_1;
    public GameObject qiCai_2;

    Light pointLight_1;
    Light pointLight_2;

    void Start()
    {
        Lab3D.mouseState = MouseState.None;

        // Both lights start disabled, so nothing glows until the first IsDaoDian call decides
        // otherwise.
        pointLight_1 = Lab3D.GetChildGameObjectByName(qiCai_1, "PointLight").GetComponent<Light>();
        pointLight_2 = Lab3D.GetChildGameObjectByName(qiCai_1, "PointLight").GetComponent<Light>();
        pointLight_1.enabled = false;
        pointLight_2.enabled = false;

        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);     //设置视角最近位置的初始值
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);       //设置旋转的初始值
        Lab3D.labScene.initfieldOfView1 = 60f;     //设置视角大小，单位是°
        // Dividing by 255 gives channel values from 0 to 1, so 80/255 is about 0.31, a mid gray.
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f / 255f);   //设置场景背景色
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "化学_初_071_实（硫酸的性质及应用）";
        Lab3D.currentSceneTitleName = "硫酸的性质及应用（实验）";
        Lab3D.currentSceneNotesName = "化学_初_071_实讲（硫酸的性质及应用）";

        Lab3D.titleNamePY = "han liu suan de xing zhi ji ying yong shi yan";

        // Matching is by GameObject reference. A field whose GameObject matches no entry stays
        // unassigned and gets no liquid.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeH2O)
            {
                labH2O = item as LabObjectChem;
                labH2O.chemContainer.AddYP("H2O", 12);
            }
            else if (item.gmeObj == gmeYiChun)
            {
                labYiChun = item as LabObjectChem;
                labYiChun.chemContainer.AddYP("H2SO4", 4);
            }
            else if (item.gmeObj == gmeHCl)
            {
                labHCl = item as LabObjectChem;
                labHCl.chemContainer.AddYP("H2O", 12);
                labHCl.chemContainer.AddYP("HCl", 2);
            }
            else if (item.gmeObj == gmeH2SO4)
            {
                labH2SO4 = item as LabObjectChem;
                labH2SO4.chemContainer.AddYP("H2O", 12);
                labH2SO4.chemContainer.AddYP("H2SO4", 2);
            }
            else if (item.gmeObj == gmeNaOH)
            {
                labNaOH = item as LabObjectChem;
                labNaOH.chemContainer.AddYP("H2O", 12);
                labNaOH.chemContainer.AddYP("NaOH", 2);
            }
            else if (item.gmeObj == gmeCaOH2)
            {
                labCaOH2 = item as LabObjectChem;
                labCaOH2.chemContainer.AddYP("H2O", 12);
                labCaOH2.chemContainer.AddYP("Ca(OH)2", 2);
            }
        }

        // This runs after the fill loop, so it covers every lab object, not just the six matched
        // containers.
        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {
            Lab3D.labObjs[i].isMenuEnable = false;
        }
    }

    void Update()
    {
        // This runs every frame, so both objects follow pos_1 and pos_2 as they move, raised 0.008
        // units on world Y.
        daoXian_1.transform.position = pos_1.position + new Vector3(0, 0.008f, 0);
        daoXian_2.transform.position = pos_2.position + new Vector3(0, 0.008f, 0);
        IsDaoDian();
    }

    public void IsDaoDian()
    {
        float dis = 0f;
        float dis_1 = 0f;

        // The out value for endPos_1 lands in dis_1, and the one for endPos_2 lands in dis. The
        // check below needs both values.
        LabObjectChem rongQi_1 = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, endPos_1.transform.position, out dis_1);
        LabObjectChem rongQi_2 = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, endPos_2.transform.position, out dis);

        // Both probe ends must sit in the same container, and the depth value from each lookup
        // must be negative.
        if (rongQi_1 == null || rongQi_1 != rongQi_2 || !(dis_1 < 0f) || !(dis < 0f))
        {
            pointLight_1.enabled = false;
            pointLight_2.enabled = false;
            return;
        }

        // Even with both ends inside, containers gmeH2O and gmeYiChun keep the lights off.
        if (rongQi_1.gmeObj == gmeH2O || rongQi_1.gmeObj == gmeYiChun)
        {
            pointLight_1.enabled = false;
            pointLight_2.enabled = false;
            return;
        }

        pointLight_1.enabled = true;
        pointLight_2.enabled = true;

        // Example: with both ends in gmeHCl, both lights turn on and pointLight_2 gets intensity
        // 2. With both ends in gmeNaOH, it gets 1.4. The intensity of pointLight_1 is never
        // changed here.
        if (rongQi_1.gmeObj == gmeH2SO4 || rongQi_1.gmeObj == gmeHCl)
        {
            pointLight_2.intensity = 2f;
        }
        else
        {
            pointLight_2.intensity = 1.4f;
        }
    }

    public void CXSY()
    {
        // Links are removed before the reload. Unity's LoadScene finishes loading on the next
        // frame, so Init1 runs while the current scene is still active.
        Lab3D.RemoveAllLinkeds();
        SceneManager.LoadScene("化学_初_071_实（硫酸的性质及应用）");
        Lab3D.Init1();
    }
}
