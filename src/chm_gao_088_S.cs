/*
 * Runs one chemistry lab scene. Start matches Lab3D.labObjs against the assigned GameObjects,
 * fills labShiJiPing and labXiKouPing, turns off menus, and caches the ShuiObj materials of
 * labShiGuan, labShiGuan2, labShiGuan3 and labShaoBei. Each frame, Update retries any reagent
 * index still at -1 and moves a stage counter forward, showing one prompt per stage. LateUpdate
 * then tints each tube's liquid from its temperature or reagent amounts. CXSY resets shared Lab3D
 * state and reloads the scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_088_S : MonoBehaviour
{
    public GameObject gmeShiJiPing;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeShaoBei;
    public GameObject gmeYaSuoQiPing;
    public GameObject gmeXiKouPing;

    LabObjectChem labShiJiPing;
    LabObjectChem labShiGuan;
    LabObjectChem labShiGuan2;
    LabObjectChem labShiGuan3;
    LabObjectChem labShaoBei;
    LabObjectChem labYaSuoQiPing;
    LabObjectChem labXiKouPing;

    /// <summary>
    /// Renderer.material returns a per-renderer instance, so tinting these changes only that
    /// object's liquid.
    /// </summary>
    private Material material_ShiGuan1;
    private Material material_ShiGuan2;
    private Material material_ShiGuan3;
    private Material material_ShaoBei;

    public chm_gao_088_PHJi pHJi_S;

    private Color startColor;
    /// <summary>
    /// -1 means the container has no entry for that key yet; Update keeps retrying GetYPIndex until
    /// a non-negative index appears.
    /// </summary>
    private int indexFeCl3_ShiGuan1 = -1;
    private int indexFeCl3_ShiGuan2 = -1;
    private int indexFeCl3_ShiGuan3 = -1;
    private int indexHCl_ShiGuan = -1;
    private int indexHCl_ShiGuan2 = -1;
    private int indexHCl_ShiGuan3 = -1;
    private int indexFeCl3_ShaoBei = -1;

    public GameObject buttonCXSY;
    /// <summary>
    /// Stage counter from 0 to 4, only ever increased by Update; each value waits for one condition
    /// and shows one prompt.
    /// </summary>
    private int state = 0;

    private void Awake()
    {
        // Awake runs before Start, so the language dictionary loaded here for the active scene is
        // ready when Start reads languagesDic.
        Lab3D.environmentQiTi = Lab3D.ENVIRONMENT_CHEMY;    //启用气体流  
        Scene currentScene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(currentScene.name);
    }

    // Use this for initialization
    void Start()
    {
        Lab3D.titleNamePY = "chm_gao_088";

        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.currentSceneNotesName = "lab_gaozhong_notes_088";
        Lab3D.currentSceneTitleName = "lab_gaozhong_title_088";
        Lab3D.currentSceneName = "lab_gaozhong_088";

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["message_zuoyi"], Lab3D.languagesDic["message_zuoyi_T"]);

        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.18f, 0f);
        Lab3D.mouseState = MouseState.None;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.21f, -0.53f);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraPoints/CameraExp").GetComponent<Camera>(), 1);


        // Only objects matched here get assigned. Update dereferences labShiGuan, labShiGuan2,
        // labShiGuan3 and labShaoBei without null checks, so each must appear in Lab3D.labObjs.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            //实例化对象
            if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml("YP_YouRong", 50f);
                labShiJiPing.chemContainer.AddYP("YP_FeCl3", 0.05f);
                labShiJiPing.labRongQi.speedXiShuQD = 1f;
                labShiJiPing.chemContainer.isHydrogenion = true;
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;

                labShiGuan.isMenuEnable = false;
                material_ShiGuan1 = Lab3D.GetChildGameObjectByName(gmeShiGuan, "ShuiObj").GetComponent<MeshRenderer>().material;
                labShiGuan.chemContainer.isDissolving = true;
                gmeShiGuan.GetComponentInChildren<CanBeFired_S>().HeartSpeed = 0.05f;
                gmeShiGuan.GetComponentInChildren<CanBeFired_S>().ColdSpeed = 0.05f;
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.isDissolving = true;

                labShiGuan2.isMenuEnable = false;
                material_ShiGuan2 = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "ShuiObj").GetComponent<MeshRenderer>().material;
                gmeShiGuan2.GetComponentInChildren<CanBeFired_S>().HeartSpeed = 0.05f;
                gmeShiGuan2.GetComponentInChildren<CanBeFired_S>().ColdSpeed = 0.05f;
            }
            else if (labObj.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.isDissolving = true;

                labShiGuan3.isMenuEnable = false;
                material_ShiGuan3 = Lab3D.GetChildGameObjectByName(gmeShiGuan3, "ShuiObj").GetComponent<MeshRenderer>().material;
                gmeShiGuan3.GetComponentInChildren<CanBeFired_S>().HeartSpeed = 0.05f;
                gmeShiGuan3.GetComponentInChildren<CanBeFired_S>().ColdSpeed = 0.05f;
            }
            else if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.isDissolving = true;

                labShaoBei.isMenuEnable = false;
                labShaoBei.chemContainer.isHydrogenion = true;
                material_ShaoBei = Lab3D.GetChildGameObjectByName(gmeShaoBei, "ShuiObj").GetComponent<MeshRenderer>().material;
            }
            else if (labObj.gmeObj == gmeYaSuoQiPing)
            {
                labYaSuoQiPing = labObj as LabObjectChem;

                labYaSuoQiPing.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObj as LabObjectChem;

                labXiKouPing.chemContainer.AddYP_By_ml("YP_YouRong", 100f);
            }
        }

        // Base liquid tint; both lerps in CheckFeCl3 start from this color.
        startColor = new Color(201f / 255f, 130f / 255f, 21f / 255f, 115f / 255f);

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chm_gao_088_002"];

        // Invoke calls the method named CheckPH once, one second after Start.
        Invoke("CheckPH", 1f);//检查PH值
    }

    private void LateUpdate()
    {
        // LateUpdate runs after Update in the same frame, so indices found this frame are already
        // used. The ints are passed by value, so CheckFeCl3 cannot change the stored fields.
        CheckFeCl3(labShiGuan, material_ShiGuan1, indexFeCl3_ShiGuan1);
        CheckFeCl3(labShiGuan2, material_ShiGuan2, indexFeCl3_ShiGuan2);
        CheckFeCl3(labShiGuan3, material_ShiGuan3, indexFeCl3_ShiGuan3);
    }

    // Update is called once per frame
    void Update()
    {
        if (indexFeCl3_ShiGuan1 == -1)
        {
            indexFeCl3_ShiGuan1 = labShiGuan.chemContainer.GetYPIndex("YP_FeCl3");
        }
        if (indexFeCl3_ShiGuan2 == -1)
        {
            indexFeCl3_ShiGuan2 = labShiGuan2.chemContainer.GetYPIndex("YP_FeCl3");
        }
        if (indexFeCl3_ShiGuan3 == -1)
        {
            indexFeCl3_ShiGuan3 = labShiGuan3.chemContainer.GetYPIndex("YP_FeCl3");
        }
        if (indexHCl_ShiGuan == -1)
        {
            indexHCl_ShiGuan = labShiGuan.chemContainer.GetYPIndex("Z050_909");
        }
        if (indexHCl_ShiGuan2 == -1)
        {
            indexHCl_ShiGuan2 = labShiGuan2.chemContainer.GetYPIndex("Z050_909");
        }
        if (indexHCl_ShiGuan3 == -1)
        {
            indexHCl_ShiGuan3 = labShiGuan3.chemContainer.GetYPIndex("Z050_909");
        }
        if (indexFeCl3_ShaoBei == -1)
        {
            indexFeCl3_ShaoBei = labShaoBei.chemContainer.GetYPIndex("YP_FeCl3");
        }

        // Each stage returns right after advancing, so the next stage's condition is first checked
        // on the following frame.
        if (state == 0)
        {
            // Waits until YP_FeCl3 is present in all three tubes, not just one.
            if (indexFeCl3_ShiGuan1 == -1 || indexFeCl3_ShiGuan2 == -1 || indexFeCl3_ShiGuan3 == -1) return;

            state = 1;
            _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_088_msg_1"], Lab3D.languagesDic["chm_gao_088_msg_1_title"]);
            return;
        }

        if (state == 1)
        {
            // Any one tube above 60 is enough to advance.
            if (labShiGuan.chemContainer.wendu > 60 || labShiGuan2.chemContainer.wendu > 60 || labShiGuan3.chemContainer.wendu > 60)
            {
                state = 2;
                _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_088_003"], Lab3D.languagesDic["chm_gao_088_003_t"]);
            }
            return;
        }

        if (state == 2)
        {
            // The index guard keeps yp_mol from being read at -1. The mol count must be strictly
            // positive, so an entry that has been used up does not count.
            bool hasHCl = (indexHCl_ShiGuan != -1 && labShiGuan.chemContainer.yp_mol[indexHCl_ShiGuan] > 0)
                || (indexHCl_ShiGuan2 != -1 && labShiGuan2.chemContainer.yp_mol[indexHCl_ShiGuan2] > 0)
                || (indexHCl_ShiGuan3 != -1 && labShiGuan3.chemContainer.yp_mol[indexHCl_ShiGuan3] > 0);
            if (hasHCl)
            {
                state = 3;
                _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_088_004_1"], Lab3D.languagesDic["chm_gao_088_004_1_title"]);
            }
            return;
        }

        if (state == 3)
        {
            // Needs YP_FeCl3 in labShaoBei and a pH reading above zero from pHJi_S; state 4 has no
            // branch, so prompts stop there.
            if (indexFeCl3_ShaoBei != -1 && pHJi_S.Ph > 0)
            {
                state = 4;
                _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_088_004_2"], Lab3D.languagesDic["chm_gao_088_004_2_title"]);
            }
        }
    }

    /// <summary>
    /// 检查FeCl3
    /// </summary>
    /// <param name="labObjectChem"></param>
    /// <param name="material"></param>
    /// <param name="indexFeCl3"></param>
    private void CheckFeCl3(LabObjectChem labObjectChem, Material material, int indexFeCl3)
    {
        // Color is a struct, so this is a copy, and startColor itself is never changed.
        Color tempColor = startColor;
        // Leaves the material untouched until the tube holds YP_FeCl3.
        if (indexFeCl3 == -1) return;

        // Above 30 degrees, the lerp factor is (wendu - 30) / 60. For example, wendu 60 gives 0.5,
        // halfway to the dark red. Color.Lerp clamps the factor, so 90 or more gives the full
        // target. Returning here skips the reagent-based tint.
        if (labObjectChem.chemContainer.wendu > 30)
        {
            material.color = Color.Lerp(tempColor, new Color(92f / 255f, 8f / 255f, 8f / 255f, 160f / 255f), (labObjectChem.chemContainer.wendu - 30) / 60);
            return;
        }

        // Looked up each call rather than cached, so reagents added at any time are picked up.
        int indexNaOH = labObjectChem.chemContainer.GetYPIndex("Z050_909");
        int indexFeOH3 = labObjectChem.chemContainer.GetYPIndex("Z564_909");
        if (indexNaOH != -1)
        {
            // If Z564_909 is present with a positive amount, the color is left as it was on the
            // last frame.
            if (indexFeOH3 == -1 || labObjectChem.chemContainer.yp_mol[indexFeOH3] <= 0)
            {
                // The factor is the mol of Z050_909 divided by 0.002. For example, 0.001 mol gives
                // 0.5, and 0.002 or more is clamped to the full pale target.
                material.color = Color.Lerp(startColor, new Color(225f / 255f, 210f / 255f, 150f / 255f, 100f / 255f), (labObjectChem.chemContainer.yp_mol[indexNaOH] / 0.002f));
            }
        }
    }

    /// <summary>
    /// Empties labYaSuoQiPing, then adds 1.0 of Z050_909 through AddYP instead of by millilitres.
    /// </summary>
    private void TianChongYP()
    {
        labYaSuoQiPing.chemContainer.ClearYP();
        labYaSuoQiPing.chemContainer.AddYP("Z050_909", 1.0f);
    }

    public void CXSY()
    {
        // Links are removed and Lab3D is reinitialised before the reload. LoadScene uses the
        // currentSceneName that Start set, so the same scene starts over from Awake.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
