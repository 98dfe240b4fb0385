/*
 * Runs one interactive chemistry scene: it sets up the camera, titles and starting reagents, then
 * each frame links the test tube's temperature to the object held in `gmeTongSi` and reacts to
 * that heat. `Start` finds the scene's `LabObjectChem` wrappers by matching `Lab3D.labObjs`
 * against the inspector-assigned GameObjects, and `Update` relies on those references. Heat above
 * 90 plays a particle effect and, after enough accumulated hot time, shows the `TiShi` hint panel.
 * `CXSY` rebuilds the scene from scratch.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_053_S : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public GameObject gmeTongSi;
    public GameObject gmeYiChun;
    /// <summary>
    /// Filled in `Start` from `Lab3D.labObjs`; `Update` dereferences the test tube and `gmeTongSi`
    /// wrappers without null checks, so each GameObject must have a matching lab object.
    /// </summary>
    LabObjectChem labShiGuan;
    LabObjectChem labTongSi;
    LabObjectChem labYiChun;
    public GameObject TiShi;
    Text textTiShi;
    /// <summary>
    /// Effect found under the test tube and driven only by the tube's temperature in `Update`.
    /// </summary>
    ParticleSystem ps_Cu;
    public GameObject buttonCXSY;//重新实验
    /// <summary>
    /// Seconds the hint stays visible; refilled to 5 on every hot frame, so it only runs down once
    /// the tube drops to 90 or below.
    /// </summary>
    float timeForTiShi;
    /// <summary>
    /// Total seconds spent above 90, summed across separate heating periods because it is never
    /// reset in this class.
    /// </summary>
    float timer;
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {

        // Loads this scene's strings into `Lab3D.languagesDic` before `Start` reads them.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.04f, 0.2f, -0.4f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.04f, 0.17f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        // Applies the preset position, look-at point, field of view and background above, so those
        // fields must be set before this call.
        Lab3D.labScene.initCamrea(GameObject.Find("ls_xml_taiyuan_jinxing_jianti_jiaren").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_053_S";
        Lab3D.currentSceneTitleName = "生活中常见的铜与锰以及其它过渡金属有哪些影响？";
        Lab3D.currentSceneNotesName = "实验步骤-p27";
        Lab3D.titleNamePY = "实\r验\r目\r的";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each wrapper matches at most one of the three GameObjects, so `continue` skips the
        // remaining comparisons.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan)
            {
                labShiGuan = item as LabObjectChem;
                // With automatic reactions off, the tube only holds the entry added to `fcs` on
                // the next line.
                labShiGuan.chemContainer.isAutoFanYing = false;
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("草酸溶液")]);
                continue;
            }
            if (item.gmeObj == gmeTongSi)
            {
                labTongSi = item as LabObjectChem;
                continue;
            }
            if (item.gmeObj == gmeYiChun)
            {
                labYiChun = item as LabObjectChem;
                labYiChun.chemContainer.AddYP("高锰酸钾溶液", 0.8f);
                continue;
            }
        }
        // Stopped at once so the effect shows only after `Update` sees the tube above 90.
        ps_Cu = Lab3D.GetChildGameObjectByName(gmeShiGuan, "p_chem_9CO2").GetComponent<ParticleSystem>();
        ps_Cu.Stop();
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
        textTiShi = TiShi.GetComponentInChildren<Text>();
        textTiShi.text = Lab3D.languagesDic["当阳极表面附着紫红色固体或产生气体时，再接通电源"];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // The tube receives heat only while the `gmeTongSi` object has a parent, sits in that
        // parent's liquid, and the parent's name carries the test-tube prefix. In every other case
        // the tube cools back toward 20.
        if (labTongSi.chemContainer.parentLabObj != null)
        {
            if (labTongSi.chemContainer.isInParentLiquid && labTongSi.parentName.StartsWith("ying_kpp_shiguan_"))
            {
                // The tube copies the inserted object's temperature, so it tracks that object's
                // cooling below.
                labShiGuan.chemContainer.wendu = labTongSi.chemContainer.wendu;
                // Two-rate cooling, for example 200 falls at 50 per second to 170 in 0.6 s, then
                // at 20 per second, so reaching 90 takes another 4 s.
                if (labTongSi.chemContainer.wendu > 170)
                {
                    labTongSi.chemContainer.wendu -= Time.deltaTime * 50;
                }
                else
                {
                    // `Mathf.Max` keeps the temperature from dropping below 20.
                    labTongSi.chemContainer.wendu = Mathf.Max(20f, labTongSi.chemContainer.wendu - Time.deltaTime * 20);
                }
            }
            else
            {
                // Away from the tube, the tube cools on its own at 50 per second and snaps to
                // exactly 20 at or below 20.
                if (labShiGuan.chemContainer.wendu > 20)
                {
                    labShiGuan.chemContainer.wendu -= Time.deltaTime * 50;
                }
                else
                {
                    labShiGuan.chemContainer.wendu = 20;
                }
            }
        }
        else
        {
            if (labShiGuan.chemContainer.wendu > 20)
            {
                labShiGuan.chemContainer.wendu -= Time.deltaTime * 50;
            }
            else
            {
                labShiGuan.chemContainer.wendu = 20;
            }
        }

        // 90 is the threshold for both the particle effect and the hint timing.
        if (labShiGuan.chemContainer.wendu > 90)
        {
            if (!ps_Cu.isPlaying)
                ps_Cu.Play();
            // Refilling every hot frame keeps an already visible hint open for as long as the heat
            // lasts.
            timeForTiShi = 5f;

            //计时
            timer += Time.deltaTime;
            // Once 10 accumulated hot seconds pass, a one-second delayed call opens the hint.
            if (!TiShi.activeSelf && timer > 10f)
            {
                Invoke("waitActive", 1f);
            }
        }
        else
        {
            ps_Cu.Stop();
        }

        // Counts down only while the hint is shown and hides it once the count reaches zero.
        if (TiShi.activeSelf)
        {
            timeForTiShi -= Time.deltaTime;
            if (timeForTiShi <= 0)
            {
                TiShi.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Target of the string-based `Invoke`, so renaming it breaks the delayed call.
    /// </summary>
    void waitActive()
    {
        TiShi.SetActive(true);
    }

    #region line
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Clears links and resets the shared `Lab3D` state first, because the static data outlives
        // the scene reload.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        // Reloads by `Lab3D.currentSceneName`, which `Start` set to this scene.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    #endregion
}
