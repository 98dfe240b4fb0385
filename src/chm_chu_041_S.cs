/*
 * Sets up a Unity lab scene with a reagent bottle, three candles and three beaker objects, then
 * simulates pouring and burning each frame. Start sets the camera and scene titles, finds the
 * LabObjectChem wrappers for the inspector objects in Lab3D.labObjs, and fills two containers.
 * Update treats a falling liquid volume in the tilted LabShiJiPing as pouring, and stops any
 * candle flame whose world x lies under the pour point. gmeShaoBeiA, once held, is turned upside
 * down; when it rests low enough it seals its container, and a burning candle inside drains
 * JiaoTiao from it each frame. Start must find LabShaoBeiA and LabShiJiPing, because Update reads
 * them every frame.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class chm_chu_041_S : MonoBehaviour
{

    /// <summary>
    /// Start matches these inspector references against each entry's gmeObj in Lab3D.labObjs, so
    /// they must be the same scene instances.
    /// </summary>
    public GameObject gmeShaoBeiA;
    public GameObject gmeShaoBeiB;
    public GameObject gmeShaoBeiC;
    public GameObject gmeShiJiPing;
    public GameObject gmeLaZhuA;
    public GameObject gmeLaZhuB;
    public GameObject gmeLaZhuC;

    /// <summary>
    /// Children whose names start with "Fire"; Update stops their ParticleSystem to put a flame
    /// out.
    /// </summary>
    private GameObject gmeAFire;
    private GameObject gmeBFire;
    private GameObject gmeCFire;

    private GameObject BiaoQian;

    private LabObjectChem LabShaoBeiA;
    private LabObjectChem LabShaoBeiB;
    private LabObjectChem LabShaoBeiC;

    private LabObjectChem LabShiJiPing;

    /// <summary>
    /// Both lists are filled in A, B, C order in Start, so an index means the same position in
    /// each.
    /// </summary>
    private List<GameObject> _LaZhu = new List<GameObject>(); //三根腊烛
    private List<GameObject> _ShaoBei = new List<GameObject>(); //三个烧杯


    /// <summary>
    /// Liquid volume from the previous frame; zero means there is no earlier sample yet.
    /// </summary>
    private float _oldtiji;

    private void Start()
    {
        //实验初始视角
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        // The camera object must be named "Camera (eye)"; slot 1 matches the initial view fields
        // set just above.
        Lab3D.labScene.initCamrea(GameObject.Find("Camera (eye)").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "lz_cmr_003_(guancha)";
        Lab3D.currentSceneTitleName = "初中 化学 气体的制备与收集";
        Lab3D.currentSceneNotesName = "澄清石灰水寿命到期_准备";
        Lab3D.titleNamePY = "二氧化碳制备";

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShaoBeiA)
            {
                LabShaoBeiA = labObj as LabObjectChem;
                // LabShaoBeiA's menu is driven by hand here, and its first menu state is reset to
                // 0 at the end of Start.
                LabShaoBeiA.isMenuAutoControl = false;
            }
            if (labObj.gmeObj == gmeShaoBeiB)
            {
                LabShaoBeiB = labObj as LabObjectChem; //右烧杯
            }
            if (labObj.gmeObj == gmeShaoBeiC)
            {
                LabShaoBeiC = labObj as LabObjectChem;
                LabShaoBeiC.chemContainer.AddYP(SceneInitData.LiQingShi, 0.3f);
            }
            if (labObj.gmeObj == gmeShiJiPing)
            {
                LabShiJiPing = labObj as LabObjectChem;
                // Both reagents are added by the AddYP_By_g path, so they go into the bottle's
                // container before the first Update.
                LabShiJiPing.chemContainer.AddYP_By_g(SceneInitData.H2Gas, 72.08f);
                LabShiJiPing.chemContainer.AddYP_By_g(SceneInitData.CaCO3, 41.431816f); // 碳酸钙
            }
        }

        gmeAFire = Lab3D.GetChildGameObjectStartsWith(gmeLaZhuA, "Fire");
        gmeBFire = Lab3D.GetChildGameObjectStartsWith(gmeLaZhuB, "Fire");
        gmeCFire = Lab3D.GetChildGameObjectStartsWith(gmeLaZhuC, "Fire");

        //烧杯、腊烛 相关变量初始化
        _LaZhu.Add(gmeLaZhuA);
        _LaZhu.Add(gmeLaZhuB);
        _LaZhu.Add(gmeLaZhuC);
        _ShaoBei.Add(gmeShaoBeiA);
        _ShaoBei.Add(gmeShaoBeiB);
        _ShaoBei.Add(gmeShaoBeiC);

        BiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeShiJiPing, "BiaoQian");

        LabShaoBeiA.labMenu.iMenuState[0] = 0;
    }
    private void Update()
    {
        //试剂瓶倾倒时转动标签
        if (LabShiJiPing.labRongQi.isTalmeRel)
        {
            // The label angle is rewritten every frame: 270 degrees about local y while tilted,
            // zero otherwise.
            BiaoQian.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
        }
        else
        {
            BiaoQian.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        //试剂瓶倾倒点
        Vector3 talmeRelPos = LabShiJiPing.gmeObj.transform.TransformPoint(LabShiJiPing.labRongQi.talmeRelPoint);

        //试剂瓶内液体体积的变化量
        float tiji = LabShiJiPing.chemContainer.all_yeti_tiji;
        float addTiji = 0f;
        // On the first sample addTiji stays 0, so no pouring is seen; for example 50 then 48 gives
        // -2 and bDaoChu becomes true.
        if (_oldtiji != 0f)
        {
            addTiji = tiji - _oldtiji;
        }
        _oldtiji = tiji;
        //体积减少说明正在倒出
        bool bDaoChu = addTiji < 0f;

        //倾倒点在腊烛火焰上方时，熄灭该腊烛火焰
        if (LabShiJiPing.labRongQi.isTalmeRel & bDaoChu)
        {
            // Only world x is compared, within ±0.006; a flame at x 0.10 stops for a pour point
            // between 0.094 and 0.106, and each flame is tested on its own.
            if (talmeRelPos.x > gmeAFire.transform.position.x - 0.006f && talmeRelPos.x < gmeAFire.transform.position.x + 0.006f)
            {
                gmeAFire.GetComponent<ParticleSystem>().Stop();
            }
            if (talmeRelPos.x > gmeBFire.transform.position.x - 0.006f && talmeRelPos.x < gmeBFire.transform.position.x + 0.006f)
            {
                gmeBFire.GetComponent<ParticleSystem>().Stop();
            }
            if (talmeRelPos.x > gmeCFire.transform.position.x - 0.006f && talmeRelPos.x < gmeCFire.transform.position.x + 0.006f)
            {
                gmeCFire.GetComponent<ParticleSystem>().Stop();
            }
        }

        //手持左烧杯时倒扣烧杯
        if (gmeShaoBeiA.layer == LayerMask.NameToLayer("Right7") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // While held on layer Right7 with the mouse down, the beaker is flipped 180 degrees
            // about z and kept no lower than 0.09710053.
            gmeShaoBeiA.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            if (gmeShaoBeiA.transform.position.y < 0.09710053f)
            {
                gmeShaoBeiA.transform.position = new Vector3(gmeShaoBeiA.transform.position.x, 0.09710053f, gmeShaoBeiA.transform.position.z);
            }
        }

        //烧杯内是否有燃着的腊烛
        bool bRanShao = false;
        // Sealed means low enough and flipped; any other pose takes the else branch.
        if (gmeShaoBeiA.transform.position.y <= 0.1021007f && gmeShaoBeiA.transform.localEulerAngles.z >= 180f)
        {
            //烧杯倒扣在桌面上，密封
            LabShaoBeiA.chemContainer.isMiFeng = true;
            for (int i = 0; i < _LaZhu.Count; i++)
            {
                // A candle counts as inside when its x, shifted by -0.00705, is within 0.0339 of
                // the beaker; beaker 0.05 and candle 0.06 give 0.00295, so it is inside.
                if (Mathf.Abs(gmeShaoBeiA.transform.position.x - (_LaZhu[i].transform.position.x - 0.00705f)) <= 0.0339f)
                {
                    // A flame only counts as burning inside when the candle sits below the beaker.
                    if (Lab3D.GetChildGameObjectStartsWith(_LaZhu[i], "Fire").GetComponent<ParticleSystem>().isPlaying && _LaZhu[i].transform.position.y < gmeShaoBeiA.transform.position.y)
                    {
                        bRanShao = true;
                    }
                    if (_LaZhu[i].transform.position.y >= gmeShaoBeiA.transform.position.y && Lab3D.mouseState == MouseState.None)
                    {
                        // After the mouse is released, a candle at or above the beaker is moved
                        // down to the beaker's height and handed back to physics.
                        _LaZhu[i].transform.position = new Vector3(_LaZhu[i].transform.position.x, gmeShaoBeiA.transform.position.y, _LaZhu[i].transform.position.z);
                        if (_LaZhu[i].transform.position.y == gmeShaoBeiA.transform.position.y)
                        {
                            _LaZhu[i].GetComponent<Rigidbody>().isKinematic = false;
                        }
                    }
                }
            }
        }
        else
        {
            // Every frame the beaker is not sealed, its contents are cleared and its gas reset
            // through LabRongQi.initGasDX.
            LabShaoBeiA.chemContainer.isMiFeng = false;
            LabShaoBeiA.chemContainer.ClearYP();
            LabRongQi.initGasDX(LabShaoBeiA.chemContainer);
        }

        //燃着的腊烛消耗烧杯内的气体
        if (bRanShao)
        {
            for (int j = 0; j < LabShaoBeiA.chemContainer.yp.Count; j++)
            {
                if (LabShaoBeiA.chemContainer.yp[j].symbol == SceneInitData.JiaoTiao)
                {
                    if (LabShaoBeiA.chemContainer.yp_mol[j] > 0f)
                    {
                        // The drain is per frame, so it depends on frame rate: 60 frames take
                        // 0.0006 mol from each positive JiaoTiao entry.
                        LabShaoBeiA.chemContainer.yp_mol[j] -= 1e-05f;
                        LabRongQi.UpdateChemContainer(LabShaoBeiA.chemContainer, 0f);
                    }
                }
            }
        }
    }

    public void CXSY()
    {
        // The scene is reloaded by the same name Start gives Lab3D.currentSceneName, then
        // Lab3D.Init1 is called.
        SceneManager.LoadScene("lz_cmr_003_(guancha)");

        Lab3D.Init1();
    }

    /// <summary>
    /// Returns the last matching entry's volume over the total gas volume, e.g. 20 over 80 gives
    /// 0.25; with no match the numerator is 0.
    /// </summary>
    private float QiTitiji(ChemContainer ChemContainer, string symbol)
    {
        float yp_tiji = 0f;
        for (int i = 0; i < ChemContainer.yp.Count; i++)
        {
            if (ChemContainer.yp[i].symbol == symbol)
            {
                yp_tiji = ChemContainer.yp_tiji[i];//某一药品体积

            }
        }
        //气体体积除以总气体体积，气体体积分数
        return yp_tiji / ChemContainer.all_qiti_tiji;
    }

    private float CO2Gas(ChemContainer chemContainer)
    {
        // Grows linearly with fMaxV and falls as wenduK rises; Height uses it as the mole
        // threshold for HChuan.
        return chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK) * 0.00031f;
    }

    /// <summary>
    /// Returns 0 unless HChuan moles pass the CO2Gas threshold; otherwise the HChuan fraction times
    /// HVStep[HVCount - 1, 0], plus liquidHeight when positive, e.g. 0.02 + 0.5 × 0.1 = 0.07.
    /// </summary>
    private float Height(LabObjectChem Labobject)
    {
        bool bChongZu = false;
        for (int i = 0; i < Labobject.chemContainer.yp.Count; i++)
        {
            if (Labobject.chemContainer.yp[i].symbol == SceneInitData.HChuan)
            {
                if (Labobject.chemContainer.yp_mol[i] > this.CO2Gas(Labobject.chemContainer))
                {
                    bChongZu = true;
                }
            }
        }
        if (bChongZu)
        {
            if (Labobject.labRongQi.liquidHeight > 0)
            {
                return Labobject.labRongQi.liquidHeight + QiTitiji(Labobject.chemContainer, SceneInitData.HChuan) * Labobject.labRongQi.HVStep[Labobject.labRongQi.HVCount - 1, 0];
            }
            else
            {
                return QiTitiji(Labobject.chemContainer, SceneInitData.HChuan) * Labobject.labRongQi.HVStep[Labobject.labRongQi.HVCount - 1, 0];
            }
        }
        return 0f;
    }

    /// <summary>
    /// Mole fraction of HChuan among all gas, taken from the last matching entry; 0 when no entry
    /// matches.
    /// </summary>
    private float fpersent(LabObjectChem Labobject)
    {
        float persent = 0f;
        for (int i = 0; i < Labobject.chemContainer.yp.Count; i++)
        {
            if (Labobject.chemContainer.yp[i].symbol == SceneInitData.HChuan)
            {
                persent = Labobject.chemContainer.yp_mol[i];
            }
        }
        return persent / Labobject.chemContainer.all_qiti_mol;
    }
}
