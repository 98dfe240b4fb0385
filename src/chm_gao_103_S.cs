/*
 * Sets up and runs one chemistry lab scene around a heated flask and three test tubes. Start
 * configures the camera and scene names, then matches each entry of Lab3D.labObjs against the
 * assigned GameObjects to fill the flask and tubes with their starting contents. Update caches
 * reagent indexes and clamps the flask temperature. LateUpdate tints the flask liquid and shakes
 * the burner. Start must run before either update method, because both read labShaoPing and
 * materialLiq. CXSY reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//高温条件下蒸馏制备乙烯，检验其不饱和性
public class chm_gao_103_S : MonoBehaviour
{
    /// <summary>
    /// Compared by reference with each LabObject's gmeObj in Start to find the matching lab
    /// wrappers.
    /// </summary>
    public GameObject gmeShaoPing;
    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeTieJiaTai;

    /// <summary>
    /// Set in Start; they stay null when no entry in Lab3D.labObjs matches.
    /// </summary>
    private LabObjectChem labShaoPing;
    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObject labTieJiaTai;

    public GameObject gmeJiuJingDeng;
    private LabObject labJiuJingDeng;
    /// <summary>
    /// Flame particles of the burner's child "jiuJingDeng"; isPlaying is the test for a lit burner
    /// in LateUpdate.
    /// </summary>
    private ParticleSystem psJJD;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    // Start is called before the first frame update
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.13f, 0.36f, -0.77f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.13f, 0.3f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f, 1.0f);
        Lab3D.labScene.initCamrea(GameObject.Find("OVRCameraRig/TrackingSpace/CenterEyeAnchor").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_103_S";
        Lab3D.currentSceneTitleName = "chm_title_gao_103";
        Lab3D.currentSceneNotesName = "chm_notes_gao_103";
        Lab3D.titleNamePY = "gaowen103";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (gmeShaoPing == labObj.gmeObj)
            {
                // Hides every menu entry of the flask.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

                // The `as` cast gives null if the object is not a LabObjectChem, and the next line
                // would then throw.
                labShaoPing = labObj as LabObjectChem;
                labShaoPing.chemContainer.AddYP_By_ml("C2H5OH", 20f);
                labShaoPing.chemContainer.AddYP_By_ml("yw", 60f);
                labShaoPing.chemContainer.isAutoFanYing = false;
                // Reactions are appended in order, so indexes 2 and 3 below refer to "fanying_3"
                // and "fanying_4"; reordering these lines changes which are hidden.
                labShaoPing.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("完全燃烧")]);
                labShaoPing.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("fanying_2")]);
                labShaoPing.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("fanying_3")]);
                labShaoPing.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("fanying_4")]);
                labShaoPing.chemContainer.fcs[2].canBeShow = false;
                labShaoPing.chemContainer.fcs[3].canBeShow = false;
            }
            else if (gmeShiGuan1 == labObj.gmeObj)
            {
                labShiGuan1 = labObj as LabObjectChem;
                labShiGuan1.chemContainer.AddYP_By_ml("NaHCO3", 40f);
                labShiGuan1.chemContainer.AddYP("Br2_H2O", 0.05f);
                labShiGuan1.isMenuEnable = false;
                labShiGuan1.chemContainer.isAutoFanYing = false;
            }
            else if (gmeShiGuan2 == labObj.gmeObj)
            {
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.AddYP_By_ml("NaHCO3", 10f);
                labShiGuan2.chemContainer.AddYP("KMnO4_H2SO4", 0.002f);
                labShiGuan2.chemContainer.AddYP("Br2_H2O", 0.006f);
                labShiGuan2.isMenuEnable = false;
            }
            else if (gmeShiGuan3 == labObj.gmeObj)
            {
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.AddYP_By_ml("hs", 10f);
                labShiGuan3.chemContainer.AddYP("Br2_CCl4", 0.005f);
                labShiGuan3.isMenuEnable = false;
            }
            else if (gmeJiuJingDeng == labObj.gmeObj)
            {
                labJiuJingDeng = labObj;
            }
            else if (gmeTieJiaTai == labObj.gmeObj)
            {
                labTieJiaTai = labObj;
                labTieJiaTai.intDates[2] = 0;
            }
        }

        // The flask and burner objects must be assigned, or these child lookups fail.
        psJJD = Lab3D.GetChildGameObjectByName(gmeJiuJingDeng, "jiuJingDeng").GetComponent<ParticleSystem>();
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["cxsy"];
        // Renderer.material gives this renderer its own material instance, so the tint in
        // LateUpdate affects only this liquid surface.
        materialLiq = Lab3D.GetChildGameObjectByName(gmeShaoPing, "液面 (1)").GetComponent<MeshRenderer>().material;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }

    private bool isMoving = false;
    // Update is called once per frame
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Stays -1 until Update finds the reagent, so no tint is applied before the index is
        // known.
        if (indexC2H5OH != -1)
        {
            // Color.Lerp clamps t to 0..1. With 20 ml of C2H5OH, t = (20-10)/10 = 1 gives the
            // light colour, 15 ml gives the midpoint, and 10 ml or less gives the dark colour.
            materialLiq.color = Color.Lerp(new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f, 150.0f / 255.0f), new Color(143.0f / 255.0f, 157.0f / 255.0f, 166.0f / 255.0f, 80.0f / 255.0f), (labShaoPing.chemContainer.yp_tiji[indexC2H5OH] - 10) / 10);
        }

        if (labShaoPing.chemContainer.wendu >= 170f)
        {
            // The burner shake starts only when no tween is already running on its transform, so
            // the tweens do not stack.
            if (!DG.Tweening.DOTween.IsTweening(gmeJiuJingDeng.transform))
            {
                if (psJJD.isPlaying)
                {
                    // Moves 0.01 left over 1 s. Eight yoyo loops make four round trips over 8 s,
                    // ending back at the start.
                    gmeJiuJingDeng.transform.DOMove(gmeJiuJingDeng.transform.position - new Vector3(0.01f, 0, 0), 1).OnStart(delegate()
                    {
                        // Links and gravity are switched off while tweening so they do not fight
                        // the movement.
                        foreach (Lab3D.LinkToProperty l in labJiuJingDeng.linkToPropertys)
                        {
                            l.isEnable = false;
                        }

                        Lab3D.RemoveLinkTos(labJiuJingDeng, true);
                        labJiuJingDeng.isUseGravity = false;
                    }).SetLoops(8, DG.Tweening.LoopType.Yoyo).OnComplete(delegate()
                    {
                        // The OnComplete handler re-enables the links and gravity. RemoveLinkTos
                        // is not undone here.
                        foreach (Lab3D.LinkToProperty l in labJiuJingDeng.linkToPropertys)
                        {
                            l.isEnable = true;
                        }

                        labJiuJingDeng.isUseGravity = true;
                    });
                }
            }
            else if (!psJJD.isPlaying)
            {
                // The flame went out mid-shake. Killing with complete set to true jumps the tween
                // to its end state.
                DG.Tweening.DOTween.Kill(gmeJiuJingDeng.transform, true);
            }
        }
    }

    /// <summary>
    /// Only used for the one-time repositioning delay below.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Total time the temperature has been held at 140; it grows only on frames above 140.
    /// </summary>
    private float timerShow = 0;
    private int state = 0;
    /// <summary>
    /// -1 means not yet found; the lookup is retried each frame while it stays -1.
    /// </summary>
    private int indexC2H4 = -1;
    private int indexC2H5OH = -1;
    public GameObject buttonCXSY;
    Material materialLiq;
    public GameObject gmeDaoGuan1;
    public GameObject gmeDaoGuan2;

    private bool isFirstUpdate = true;
    // Update is called once per frame
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        if (isFirstUpdate)
        {
            timer += Time.deltaTime;
            // After 0.2 s the two tubes are moved to fixed positions once.
            if (timer > 0.2f)
            {
                gmeDaoGuan1.transform.position = new Vector3(-0.189003f, 0.427f, 0);
                gmeDaoGuan2.transform.position = new Vector3(-0.0745f, 0.3412f, 0);
                isFirstUpdate = false;
            }
        }

        if (indexC2H4 == -1)
        {
            indexC2H4 = labShaoPing.chemContainer.GetYPIndex("C2H4");
        }

        if (indexC2H5OH == -1)
        {
            indexC2H5OH = labShaoPing.chemContainer.GetYPIndex("C2H5OH");
        }

        // Once the temperature passes 140, it is forced back to 140 until about 5 s of such frames
        // have passed. After that it may rise freely.
        if (labShaoPing.chemContainer.wendu > 140)
        {
            if (timerShow < 5f)
            {
                timerShow += Time.deltaTime;
                labShaoPing.chemContainer.wendu = 140;
            }
        }

        // Capped at 170. This matches the LateUpdate threshold, so the burner keeps shaking while
        // the flame plays.
        if (labShaoPing.chemContainer.wendu >= 170f)
        {
            labShaoPing.chemContainer.wendu = 170f;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Links are cleared and Lab3D reset before reloading the scene, by the name set in Start.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
