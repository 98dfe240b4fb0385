/*
 * Drives one chemistry lab scene. Start matches the scene's registered lab objects to the assigned
 * GameObjects, hides most of their menu entries, fills the bottles and droppers with starting
 * solutions, and gives the test tube five reaction entries with automatic reaction turned off.
 * Each LateUpdate reads the test tube's CuOH, Cu2O and CuO amounts, sizes a precipitate particle
 * system from them and blends particle colour over time once Cu2O or CuO is present. PSXiuZheng
 * then pushes every particle back under the tilted liquid surface and inside the container's
 * radius profile. LateUpdate writes indexCu2O, indexCuO and color before PSXiuZheng reads them, so
 * that call order matters.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_108_S : MonoBehaviour
{
    public GameObject buttonCXSY;

    //下面是该实验所有item
    public GameObject gmeShiGuan;
    public GameObject gmeLiangTong;
    public GameObject gmeLiangTong2;
    public GameObject gmeShiJiPingAgNO3;
    public GameObject gmeShiJiPingDiGuanAgNO3;
    public GameObject gmeShiJiPingNH4OH;
    public GameObject gmeShiJiPingDiGuanNH4OH;
    public GameObject gmeShiJiPingPuTaoTang;
    public GameObject gmeShiJiPingDiGuanPuTaoTang;

    LabObjectChem labShiGuan;
    LabObjectChem labLiangTong;
    LabObjectChem labLiangTong2;
    LabObjectChem labShiJiPingAgNO3;
    LabObjectChem labShiJiPingDiGuanAgNO3;
    LabObjectChem labShiJiPingNH4OH;
    LabObjectChem labShiJiPingDiGuanNH4OH;
    LabObjectChem labShiJiPingPuTaoTang;
    LabObjectChem labShiJiPingDiGuanPuTaoTang;

    Material liqMaterial;
    ParticleSystem psChenDian;

    int state;
    /// <summary>
    /// Seconds summed while Cu2O or CuO is present and divided by 3 as the Lerp factor, so the
    /// blend reaches its target colour after 3 seconds; Color.Lerp clamps any larger factor to 1.
    /// </summary>
    float timer;
    Color color;
    /// <summary>
    /// Each index points into the test tube's yp_mol array, or is -1 when that substance is absent;
    /// LateUpdate refreshes all three every frame.
    /// </summary>
    int indexCuOH;
    int indexCu2O;
    int indexCuO;
    /// <summary>
    /// Moles shown by one particle: 0.00001 upright, 0.000001 tilted.
    /// </summary>
    float size;
    /// <summary>
    /// Liquid volume at the last redraw; it is updated only when the volume rises by more than 0.1.
    /// </summary>
    float lastV;
    /// <summary>
    /// When set, the next PSXiuZheng call kills the first half of the particles, then the flag is
    /// cleared.
    /// </summary>
    bool isReDrawPS;
    /// <summary>
    /// Last seen isTalmeRel value; any change clears the particles so they respawn with the new
    /// size settings.
    /// </summary>
    bool lastState;
    /// <summary>
    /// A ShapeModule writes through to its particle system, so this stored copy lets LateUpdate
    /// change the emitter scale.
    /// </summary>
    ParticleSystem.ShapeModule psShape;

    void Awake()
    {
        // Awake runs before Start, so the language table is loaded before Start reads the
        // reset-button text from languagesDic.
        Lab3D.environmentQiTi = "1";
        Scene currentScene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(currentScene.name);
    }

    // Start is called before the first frame update
    void Start()
    {
        // These fields ending in 1 are filled before initCamrea is called with index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.19f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.17f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("FirstPersonCharactor").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_gao_108_S";
        Lab3D.currentSceneTitleName = "银镜反应";
        Lab3D.currentSceneNotesName = "下高二说课与和稀硝酸反应";
        Lab3D.titleNamePY = "yinjingfanying";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Matching is by GameObject reference, so any object not found in labObjs leaves its field
        // null; LateUpdate dereferences labShiGuan every frame, so the test tube must be
        // registered.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;
                // Hides every menu entry except indices 2 and 10.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2 || i == 10)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                liqMaterial = Lab3D.GetChildGameObjectByName(gmeShiGuan, "LiqQD").GetComponent<MeshRenderer>().material;
                psChenDian = Lab3D.GetChildGameObjectByName(gmeShiGuan, "psChenDian").GetComponent<ParticleSystem>();
                psShape = psChenDian.shape;
                // Reactions are added in a fixed order; indices 2 to 4 below hide the third to
                // fifth added only if fcs starts empty.
                labShiGuan.chemContainer.isAutoFanYing = false;
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("滴管_AgNO3")]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("滴管_NH3.H2O")]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("量筒_葡糖糖")]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("fcs_3")]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("fcs_4")]);
                labShiGuan.chemContainer.fcs[2].canBeShow = false;
                labShiGuan.chemContainer.fcs[3].canBeShow = false;
                labShiGuan.chemContainer.fcs[4].canBeShow = false;
            }

            else if (labObj.gmeObj == gmeLiangTong)
            {
                labLiangTong = labObj as LabObjectChem;

                // Only the first two menu entries stay visible.
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (labObj.gmeObj == gmeLiangTong2)
            {
                labLiangTong2 = labObj as LabObjectChem;
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (labObj.gmeObj == gmeShiJiPingAgNO3)
            {
                labShiJiPingAgNO3 = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // The bottle starts with 5 g AgNO3 in 45 ml water, while its matching dropper gets
                // a much smaller charge.
                labShiJiPingAgNO3.chemContainer.AddYP_By_g("AgNO3", 5);
                labShiJiPingAgNO3.chemContainer.AddYP_By_ml("H2O", 45);
                labShiJiPingAgNO3.labRongQi.speedXiShuQD = 2;

            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanAgNO3)
            {
                labShiJiPingDiGuanAgNO3 = labObj as LabObjectChem;
                labShiJiPingDiGuanAgNO3.chemContainer.AddYP_By_g("AgNO3", 0.22f);
                labShiJiPingDiGuanAgNO3.chemContainer.AddYP_By_ml("H2O", 2);
            }
            else if (labObj.gmeObj == gmeShiJiPingNH4OH)
            {
                labShiJiPingNH4OH = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPingNH4OH.chemContainer.AddYP("NH3.H2O", 1);
                labShiJiPingNH4OH.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPingNH4OH.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanNH4OH)
            {
                labShiJiPingDiGuanNH4OH = labObj as LabObjectChem;
                labShiJiPingDiGuanNH4OH.chemContainer.AddYP("NH3.H2O", 0.01f);
                labShiJiPingDiGuanNH4OH.chemContainer.AddYP_By_ml("H2O", 2);
            }
            else if (labObj.gmeObj == gmeShiJiPingPuTaoTang)
            {
                labShiJiPingPuTaoTang = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPingPuTaoTang.chemContainer.AddYP_By_g("C6H12O6", 5);
                labShiJiPingPuTaoTang.chemContainer.AddYP_By_ml("H2O", 50);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanPuTaoTang)
            {
                labShiJiPingDiGuanPuTaoTang = labObj as LabObjectChem;

                labShiJiPingDiGuanPuTaoTang.chemContainer.AddYP_By_g("C6H12O6", 0.05f);
                labShiJiPingDiGuanPuTaoTang.chemContainer.AddYP_By_ml("H2O", 0.5f);
            }
        }

        // Clears any mouse mode left over before the scene loaded.
        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chongxinshiyan"];
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Indices are looked up again each frame because substances appear as the reaction runs.
        indexCuOH = labShiGuan.chemContainer.GetYPIndex("CuOH");
        indexCu2O = labShiGuan.chemContainer.GetYPIndex("Cu2O");
        indexCuO = labShiGuan.chemContainer.GetYPIndex("CuO");
        // Until CuOH exists the particle system is left untouched.
        if (indexCuOH == -1)
        {
            return;
        }

        // An empty tube clears all precipitate particles.
        if (labShiGuan.labRongQi.liquidV <= 0)
        {
            psChenDian.Clear();
            return;
        }

        psChenDian.startColor = new Color(0, 0.49411765f, 1);
        if (labShiGuan.labRongQi.isTalmeRel != lastState)
        {
            lastState = labShiGuan.labRongQi.isTalmeRel;
            psChenDian.Clear();
        }

        // Tilted mode uses smaller particles and ten times fewer moles per particle. Upright, the
        // shape depth is twice the emitter's local y, which is half the surface height, so
        // emission spans the liquid column.
        if (!lastState)
        {
            psChenDian.startSize = 0.002f;
            size = 0.00001f;
            psShape.scale = new Vector3(0.015f, 0.015f, psChenDian.transform.localPosition.y * 2);
        }
        else
        {
            psChenDian.startSize = 0.0005f;
            size = 0.000001f;
            psShape.scale = new Vector3(0.015f, 0.015f, 0.12f - psChenDian.startSize);
        }

        // Example: 0.0003 mol CuOH upright gives 0.0003 / 0.00001 = 30 particles; tilted it gives
        // 300.
        int a = (int)(labShiGuan.chemContainer.yp_mol[indexCuOH] / size);
        if (indexCu2O != -1 && labShiGuan.chemContainer.yp_mol[indexCu2O] > 0)
        {
            // Cu2O counts double: 0.0003 mol CuOH plus 0.0001 mol Cu2O upright gives 30 + 20 = 50
            // particles.
            a = (int)(labShiGuan.chemContainer.yp_mol[indexCuOH] / size + labShiGuan.chemContainer.yp_mol[indexCu2O] / size * 2);
            timer += Time.deltaTime;
            color = Color.Lerp(new Color(0, 0.49411765f, 1), new Color(0.5882353f, 0.078431375f, 0), timer / 3);
        }
        else if (indexCuO != -1 && labShiGuan.chemContainer.yp_mol[indexCuO] > 0)
        {
            a = (int)(labShiGuan.chemContainer.yp_mol[indexCuOH] / size + labShiGuan.chemContainer.yp_mol[indexCuO] / size * 2);
            timer += Time.deltaTime;
            color = Color.Lerp(new Color(0, 0.49411765f, 1), new Color(0, 0, 0), timer / 3);
        }
        // The particle count acts as a cap, so changes in moles change how many particles stay
        // visible.
        psChenDian.maxParticles = a;
        psChenDian.Play();

        // Puts the emitter at half the liquid surface height; the next frame's upright shape scale
        // reads this position.
        psChenDian.transform.localPosition = new Vector3(psChenDian.transform.localPosition.x, labShiGuan.labRongQi.cutPlanePosition.y * 0.5f, psChenDian.transform.localPosition.z);
        // Type 1 runs the full correction, including recolouring and the wall and surface clamps.
        PSXiuZheng(psChenDian, labShiGuan, psChenDian.transform.localPosition, 1);
    }
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public void PSXiuZheng(ParticleSystem ps, LabObjectChem labObj, Vector3 localPosition, int iType)
    {
        if (ps == null)
        {
            return;
        }
        // The buffer is sized to the current live count, and GetParticles fills at most that many.
        ParticleSystem.Particle[] oldParticles = new ParticleSystem.Particle[ps.particleCount];
        int count;
        int i;
        float x, z, deg, depth, overDepth, dist2, rad;
        float ri2;
        int j;
        float localR;
        count = ps.GetParticles(oldParticles);
        // Tilt angle in radians, taken from the forced angle when isForceDeg is set, otherwise
        // from the last tilt.
        if (labObj.labRongQi.isForceDeg)
        {
            deg = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
        }
        else
        {
            deg = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        }
        // Only a rise in volume triggers a redraw; a fall leaves lastV unchanged.
        if (labObj.chemContainer.all_yeti_tiji - lastV > 0.1f)
        {
            isReDrawPS = true;
            lastV = labObj.chemContainer.all_yeti_tiji;
        }
        for (j = 0; j < count; j++)
        {
            // Particle z is treated as height in the container's frame, offset by the emitter's
            // local y; x is offset by the emitter's local x.
            z = oldParticles[j].position.z + localPosition.y;
            x = oldParticles[j].position.x + localPosition.x;
            // The particle's current size serves as its diameter in every clamp below.
            depth = oldParticles[j].GetCurrentSize(ps);
            // Particles taller than the liquid shrink by 20% per call until they fit.
            if (depth > labObj.labRongQi.liquidHeight)
            {
                oldParticles[j].startSize *= 0.8f;
            }
            // Any other type stops after the shrink step.
            if (iType != 1)
            {
                continue;
            }

            if (isReDrawPS && j < count / 2)
            {
                oldParticles[j].remainingLifetime = 0;
            }
            // A lifetime in (0.8, 1.2] is reset to 1; because this runs every frame, it falls back
            // into that range and is reset again, so such particles stay alive.
            if (oldParticles[j].remainingLifetime <= 1.2f && oldParticles[j].remainingLifetime > 0.8f)
            {
                oldParticles[j].remainingLifetime = 1;
            }

            // The first N particles take the blended colour and the rest stay blue, with N = moles
            // / 0.000001 × 2; for example, 0.00005 mol gives 100 particles.
            if (indexCu2O != -1 && labObj.chemContainer.yp_mol[indexCu2O] > 0)
            {
                if (j < (int)(labObj.chemContainer.yp_mol[indexCu2O] / 0.000001f * 2))
                {
                    oldParticles[j].startColor = color;
                }
                else
                {
                    oldParticles[j].startColor = new Color(0, 0.49411765f, 1);
                }
            }
            else if (indexCuO != -1 && labObj.chemContainer.yp_mol[indexCuO] > 0)
            {
                if (j < (int)(labObj.chemContainer.yp_mol[indexCuO] / 0.000001f * 2))
                {
                    oldParticles[j].startColor = color;
                }
                else
                {
                    oldParticles[j].startColor = new Color(0, 0.49411765f, 1);
                }
            }

            // Projects the particle's top onto the tilted surface normal (sin deg, cos deg) and
            // compares it with the surface plane through cutPlanePosition; at deg = 0 this reduces
            // to z + depth/2 > surface y, and z is lowered by the excess.
            if (x * Mathf.Sin(deg) + z * Mathf.Cos(deg) + depth / 2 > labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(deg))
            {
                overDepth = x * Mathf.Sin(deg) + z * Mathf.Cos(deg) + depth / 2 - (labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(deg));
                z -= overDepth * Mathf.Cos(deg);
                x -= overDepth * Mathf.Sin(deg);
                oldParticles[j].position = new Vector3(x - localPosition.x, oldParticles[j].position.y, z - localPosition.y);
            }

            // Lifts any particle whose bottom sits below the first profile height, which is taken
            // as the container floor.
            if (z - depth / 2 < labObj.labRongQi.HRStep[0, 0])
            {
                z = labObj.labRongQi.HRStep[0, 0] + depth / 2;
                oldParticles[j].position = new Vector3(oldParticles[j].position.x, oldParticles[j].position.y, z - localPosition.y);
            }

            // Squared radial distance and angle in the x–y cross-section, used to pull particles
            // back in at the same angle.
            dist2 = x * x + oldParticles[j].position.y * oldParticles[j].position.y;
            rad = Math3D.XYToRad(x, oldParticles[j].position.y);
            // HRStep rows hold (height, radius) pairs in ascending height. Example: heights 0 to
            // 0.1 with radii 0.01 to 0.02 at z = 0.05 interpolate to a radius of 0.015.
            for (i = 0; i < labObj.labRongQi.HRCount - 1; i++)
            {
                //液体半径曲线高度修正
                if (z >= labObj.labRongQi.HRStep[i, 0] && z < labObj.labRongQi.HRStep[i + 1, 0])
                {
                    ri2 = labObj.labRongQi.HRStep[i, 1] + (1 - (labObj.labRongQi.HRStep[i + 1, 0] - z) / (labObj.labRongQi.HRStep[i + 1, 0] - labObj.labRongQi.HRStep[i, 0])) * (labObj.labRongQi.HRStep[i + 1, 1] - labObj.labRongQi.HRStep[i, 1]);
                    // A particle nearly as wide as the local radius is reset to a fifth of that
                    // radius.
                    if (depth > ri2 * 0.95f)
                    {
                        oldParticles[j].startSize = ri2 * 0.2f;
                    }
                    // Keeps the particle's offset inside the wall by its size; one outside that
                    // circle is moved onto it at the same angle.
                    localR = ri2 - depth;
                    if (dist2 > localR * localR)
                    {
                        oldParticles[j].position = new Vector3(localR * Mathf.Cos(rad) - localPosition.x, localR * Mathf.Sin(rad), oldParticles[j].position.z);
                    }
                    // Only the segment containing z applies; a z above the last step gets no
                    // radial clamp.
                    break;
                }
            }
        }
        // Writes back the same count that was read, including particles whose lifetime was set to
        // 0.
        ps.SetParticles(oldParticles, count);
        if (iType == 1 || iType == 2)
        {
            // Types 1 and 2 both set psLeftTime to 0.78 after the pass.
            labObj.chemContainer.psLeftTime = 0.78f;
        }
        // Clearing the flag here limits the half-kill to one call per volume rise.
        isReDrawPS = false;
    }
}
