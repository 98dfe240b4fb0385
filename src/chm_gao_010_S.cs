/*
 * Sets up and runs a chemistry lab scene. Awake loads the language strings for the active scene.
 * Start configures the camera and scene titles, finds each lab object registered for this scene by
 * its assigned GameObject, fills its chemical container with species amounts and reaction entries,
 * and hides most menu entries of the three tubes. Update watches the H+ amount in tube 3 and, when
 * it drops to about zero, adds one more reaction and slows the reactions. LateUpdate tints tube
 * 1's liquid by its Cu2+ amount and tube 3's by the canFanYin flag. CXSY resets the scene and
 * reloads it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class chm_gao_010_S : MonoBehaviour
{
    #region 游戏物体
    public GameObject gmeHCl;//盐酸
    public GameObject gmeNaOH;//氢氧化钠
    public GameObject gmeFenTai;//酚酞
    private LabObjectChem labHCl;//酸
    private LabObjectChem labNaOH;//碱
    private LabObjectChem labFenTai;//酚酞
    public GameObject gmeShiGuan_1;//试管1 盛放CuSO4溶液
    public GameObject gmeShiGuan_2;//试管2 盛放氢氧化钠
    public GameObject gmeShiGuan_3;//试管3
    private LabObjectChem labShiGuan_1;//颜值
    private LabObjectChem labShiGuan_2;//颜值
    private LabObjectChem labShiGuan_3;//pH值
    #endregion
    #region 私有变量
    /// <summary>
    /// Cached species index, where -1 means not found yet; LateUpdate keeps looking it up each
    /// frame and starts tinting from the next frame after it is found.
    /// </summary>
    private int index_CuSO4 = -1;//CuSO4在试管一溶液中的索引
    /// <summary>
    /// Taken through Renderer.material in Start, so tinting changes this renderer's own material
    /// instance and not the shared asset.
    /// </summary>
    private Material liqMaterial;//试管一中液体的颜色
    private Material liqMaterial_3;
    private int index_FenTai = -1;
    /// <summary>
    /// Starts at 0 and is set to 1 only by Update; nothing shown sets it back except reloading the
    /// scene.
    /// </summary>
    private int canFanYin;
    #endregion
    #region 程序入口，先于start执行
    [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Awake runs before Start, so languagesDic is filled before Start reads the "CXSY" entry.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    #endregion
    public GameObject buttonCXSY;

    [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        // These camera values are all assigned before initCamrea is called with the scene's
        // camera.
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.04f, 0.19f, -0.38f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.04f, 0.17f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.environmentQiTi = "WLkFaFE7KLbSf83FFHE";
        // A gray of 80/255, about 0.31 per channel, fully opaque.
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_gao_010_S";
        Lab3D.currentSceneTitleName = "氧化还原滴定分析实验";
        Lab3D.currentSceneNotesName = "请先装配好实验仪器后，再使用完成实验\t";
        Lab3D.titleNamePY = "中和滴定分析实验";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
        // Objects are matched by GameObject reference. Update and LateUpdate use labShiGuan_1 and
        // labShiGuan_3 without null checks, so those tubes must be found here.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeHCl)
            {
                // The `as` cast gives null if the entry is not a LabObjectChem.
                labHCl = item as LabObjectChem;
                labHCl.chemContainer.AddYP("OH-", 2f);
                labHCl.chemContainer.AddYP("YP_PLACEHOLDER", 0.005f);
            }
            else if (item.gmeObj == gmeNaOH)
            {
                labNaOH = item as LabObjectChem;
                labNaOH.chemContainer.AddYP("OH-", 2f);
                labNaOH.chemContainer.AddYP("Cu2+", 0.5f);
                labNaOH.chemContainer.isHydrogenion = true;
                labNaOH.chemContainer.isAutoFanYing = false;
            }
            else if (item.gmeObj == gmeFenTai)
            {
                labFenTai = item as LabObjectChem;
                labFenTai.chemContainer.AddYP("OH-", 2f);
                labFenTai.chemContainer.AddYP("酚酞", 0.5f);
            }
            else if (item.gmeObj == gmeShiGuan_1)
            {
                // Hides every menu entry except indices 4 and 10, which keep their current state;
                // with iCount 12, ten entries are hidden.
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i != 4 && i != 10)
                    {
                        item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan_1 = item as LabObjectChem;
                labShiGuan_1.chemContainer.AddYP("HCl", 0.01f);
                labShiGuan_1.chemContainer.AddYP("OH-", 0.2f);
                labShiGuan_1.chemContainer.isHydrogenion = true;
                labShiGuan_1.chemContainer.isAutoFanYing = false;
                labShiGuan_1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("BaCl")]);
                labShiGuan_1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_PLACEHOLDER_1")]);
                labShiGuan_1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_PLACEHOLDER_2")]);
            }
            else if (item.gmeObj == gmeShiGuan_2)
            {
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i != 4 && i != 10)
                    {
                        item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan_2 = item as LabObjectChem;
                labShiGuan_2.chemContainer.AddYP("Cu2+", 0.0001f);
                labShiGuan_2.chemContainer.AddYP("OH-", 0.2f);
                labShiGuan_2.chemContainer.isHydrogenion = true;
                labShiGuan_2.chemContainer.isAutoFanYing = false;
                labShiGuan_2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("BaCl")]);
                // Adds a new ChemFCS filled by Copy from the shared entry, whereas the other
                // additions put the all_fcs objects themselves into the list.
                ChemFCS fcs = new ChemFCS();
                fcs.Copy(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("NaOH")]);
                labShiGuan_2.chemContainer.fcs.Add(fcs);
                labShiGuan_2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_PLACEHOLDER_3")]);
            }
            else if (item.gmeObj == gmeShiGuan_3)
            {
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i != 4 && i != 10)
                    {
                        item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan_3 = item as LabObjectChem;
                labShiGuan_3.chemContainer.isAutoFanYing = false;
                labShiGuan_3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("酚酞")]);
                labShiGuan_3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_PLACEHOLDER_4")]);
                labShiGuan_3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("NaOH")]);
                labShiGuan_3.chemContainer.AddYP("H+", 0.0001f);
                labShiGuan_3.chemContainer.AddYP("OH-", 0.000001f);
                labShiGuan_3.chemContainer.AddYP("OH-", 0.2f);
                labShiGuan_3.chemContainer.isHydrogenion = true;
            }
        }
        // Requires a child named "Liquid" with a MeshRenderer under each tube; LateUpdate tints
        // these two materials.
        liqMaterial = Lab3D.GetChildGameObjectByName(gmeShiGuan_1, "Liquid").GetComponent<MeshRenderer>().material;
        liqMaterial_3 = Lab3D.GetChildGameObjectByName(gmeShiGuan_3, "Liquid").GetComponent<MeshRenderer>().material;
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
    }
    void Update()
    {
        if (canFanYin == 0)
        {
            // GetYPIndex returns -1 when the species is absent, so the amount is read only when H+
            // is present.
            int index = labShiGuan_3.chemContainer.GetYPIndex("H+");
            if (index != -1 && labShiGuan_3.chemContainer.yp_mol[index] <= 1E-20f)
            {
                // The canFanYin guard lets this add run once; later frames skip the whole block.
                labShiGuan_3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("CuSO4")]);
                canFanYin = 1;
                // Runs once with the add above; for example, a speed of 2 becomes 0.1.
                labShiGuan_3.chemContainer.fanYingSpeed *= 0.05f;
            }
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        if (index_CuSO4 != -1)
        {
            // The blend factor is the Cu2+ amount divided by 0.01. For example, 0.005 gives t =
            // 0.5, halfway between the two colours. Color.Lerp clamps t, so amounts of 0.01 or
            // more show the second colour.
            liqMaterial.color = Color.Lerp(new Color(180f / 255f, 198f / 255f, 204f / 255f, 50f / 255f), new Color(0f, 138f / 255f, 193f / 255f, 115f / 255f), labShiGuan_1.chemContainer.yp_mol[index_CuSO4] / 0.01f);
        }
        else
        {
            index_CuSO4 = labShiGuan_1.chemContainer.GetYPIndex("Cu2+");
        }
        // Returns early until the index is found, so on those frames tube 3 keeps its last colour.
        // The index itself is only used as this gate.
        if (index_FenTai == -1)
        {
            index_FenTai = labShiGuan_3.chemContainer.GetYPIndex("酚酞");
            return;
        }
        // After Update sets canFanYin, tube 3 switches from colour (150,0,115,144)/255 to the same
        // pale colour used at t = 0 for tube 1.
        if (canFanYin != 0)
        {
            liqMaterial_3.color = new Color(180f / 255f, 198f / 255f, 204f / 255f, 50f / 255f);
        }
        else
        {
            liqMaterial_3.color = new Color(150f / 255f, 0f, 115f / 255f, 144f / 255f);
        }
    }
    public void CXSY()
    {
        // Init1 runs before the reload, which uses the scene name that Start stored in
        // currentSceneName.
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
