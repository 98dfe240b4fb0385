/*
 * Sets up a chemistry lab scene and tints three test tubes by how much H2CO3 each still holds.
 * Awake loads the scene's language strings, and Start fills the shared Lab3D settings and camera.
 * Start then finds this scene's lab objects by matching their GameObjects and fills each container
 * with its starting reagents. LateUpdate reads each tube's H2CO3 amount every frame and blends the
 * tube's base colour from it. CXSY resets the static Lab3D state and reloads the scene, so Start
 * runs again from scratch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Reflection.Emit;

public class chm_gao_089_S : MonoBehaviour
{
    public GameObject gmeShiJiPing;//试剂瓶
    public GameObject gmeShiJiPingDiGuan;//试剂瓶滴管
    public GameObject gmeShiJiPing2;//试剂瓶
    public GameObject gmeShiJiPingDiGuan2;//试剂瓶滴管
    public GameObject gmeShiJiPing3;//试剂瓶
    public GameObject gmeShiJiPingDiGuan3;//试剂瓶滴管
    public GameObject gmeShiGuan;//试管
    public GameObject gmeShiGuan2;//试管
    public GameObject gmeShiGuan3;//试管

    private LabObjectChem labShiJiPing;
    private LabObjectChem labShiJiPingDiGuan;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;
    private LabObjectChem labShiGuan;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;

    private Material color_ShiGuan1;
    private Material color_ShiGuan2;
    private Material color_ShiGuan3;

    private int state;

    [SerializeField]
    public GameObject buttonCXSY;//重新实验

    // Use this for initialization
    void Awake()
    {
        // Awake runs before Start, so the language dictionary is ready when Start reads
        // languagesDic["re_exper"] for the restart button text.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    void Start()
    {
        Lab3D.environmentQiTi = 1.ToString();
        //背景窗口右上角的 制作者 组别 年级
        Lab3D.titleNamePY = "制作者：示例作者 示例学校九年级二班";

        //标题栏的
        Lab3D.currentSceneName = "dengy1_92_12_3dsj_S";
        Lab3D.currentSceneTitleName = "电解饱和食盐水";
        Lab3D.currentSceneNotesName = "dengy1_92_12_3dsj_N";

        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        //场景背景颜色
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        //相机初始位置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.00f, 0.21f, -0.53f);
        //相机的视角
        Lab3D.labScene.initfieldOfView1 = 60f;
        //相机初始 方向 看向点的位置(相机自我旋转)
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.18f, 0);
        // The camera values set above go into the slot-1 fields, matching the index 1 passed here,
        // so they must be assigned before this call.
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            // Each matched object must be a LabObjectChem, because `as` gives null otherwise and
            // the AddYP call that follows needs the container.
            if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml("NaCl", 50f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = labObj as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml("NaCl", 2f);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("NaCl", 50f);
                // The dropper gets the same concentration as its bottle: 0.5 / 50 ml = 0.01 per ml
                // and 0.02 / 2 ml = 0.01 per ml. The FeS pair below uses the same ratio.
                labShiJiPing2.chemContainer.AddYP("Reagent2", 0.5f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("NaCl", 2f);
                labShiJiPingDiGuan2.chemContainer.AddYP("Reagent2", 0.02f);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("NaCl", 50f);
                labShiJiPing3.chemContainer.AddYP("FeS", 0.5f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("NaCl", 2f);
                labShiJiPingDiGuan3.chemContainer.AddYP("FeS", 0.02f);
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                // Hides all iCount menu entries of each test tube, so the user cannot pick actions
                // from the tube's own menu.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan = labObj as LabObjectChem;
                // 0.005 is also the divisor in CheckShiGuan, so a freshly filled tube starts at
                // the white end of the colour blend.
                labShiGuan.chemContainer.AddYP("H2CO3", 0.005f);
                labShiGuan.chemContainer.AddYP_By_ml("NaCl", 2f);
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.AddYP("H2CO3", 0.005f);
                labShiGuan2.chemContainer.AddYP_By_ml("NaCl", 2f);
            }
            else if (labObj.gmeObj == gmeShiGuan3)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.AddYP("H2CO3", 0.005f);
                labShiGuan3.chemContainer.AddYP_By_ml("NaCl", 2f);
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["re_exper"];


        // Renderer.material returns a per-renderer instance, so tinting one tube's base does not
        // change the other two.
        color_ShiGuan1 = Lab3D.GetChildGameObjectByName(gmeShiGuan, "底色").GetComponent<MeshRenderer>().material;
        color_ShiGuan2 = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "底色").GetComponent<MeshRenderer>().material;
        color_ShiGuan3 = Lab3D.GetChildGameObjectByName(gmeShiGuan3, "底色").GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // The switch only maps indices 0 to 2 onto the three tubes, so each tube is checked once
        // per frame, in order.
        for (int i = 0; i < 3; i++)
        {
            switch (i)
            {
                case 0:
                    CheckShiGuan(labShiGuan, color_ShiGuan1);
                    break;
                case 1:
                    CheckShiGuan(labShiGuan2, color_ShiGuan2);
                    break;
                case 2:
                    CheckShiGuan(labShiGuan3, color_ShiGuan3);
                    break;
                default:
                    break;
            }
        }

    }

    private void CheckShiGuan(LabObjectChem labShiGuan, Material material)
    {
        // When the tube holds no H2CO3 (index -1), the colour is left at whatever it was last set
        // to.
        int iYP = labShiGuan.chemContainer.GetYPIndex("H2CO3");
        if (iYP != -1)
        {
            // The blend factor is mol / 0.005. At 0.005 it is 1, giving white with alpha 150/255.
            // At 0.0025 it is 0.5, halfway to the grey-blue. Color.Lerp clamps the factor to 0..1,
            // so amounts above 0.005 stay white.
            material.color = Color.Lerp(new Color(180 / 255f, 198 / 255f, 204 / 255f, 50 / 255f),
                               new Color(255 / 255f, 255 / 255f, 255 / 255f, 150 / 255f),
                               labShiGuan.chemContainer.yp_mol[iYP] / 0.005f);
        }
    }

    public void CXSY()
    {
        // Lab3D holds static state that outlives a scene load, so links are removed and Init1
        // resets that state before the reload. The new scene's Start then rebuilds from fresh
        // values.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
