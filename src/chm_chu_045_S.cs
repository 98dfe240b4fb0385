/*
 * Runs one Unity lab scene by matching the inspector-assigned GameObjects against Lab3D.labObjs,
 * seeding container contents and looking up the flame, drop and hint objects in Start. Update
 * drives a two-step state machine in testStep: step 1 holds gmeShaoBei raised and tilted while the
 * flame point of labDaoGuan2 lies inside a container whose name starts with "液体", and moves to
 * step 2 once gmeShaoBei holds more than 0.2 CO2. Step 2 sets it upright and re-enables its menu.
 * Every frame, Update also turns all O3 in gmeShaoBei into the same yp_mol amount of CO2.
 * LateUpdate shows and sizes the flame from labYaSuoQiPing.fSwitch2 and moves the drop and mist
 * particles, relying on the fields Start filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using Valve.VR;

public class chm_chu_045_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects assigned in the inspector; Start finds their LabObject wrappers by comparing
    /// each wrapper's gmeObj with these references.
    /// </summary>
    public GameObject gmeJiQiPing;
    public GameObject gmeYaSuoQiPing;
    public GameObject gmeDaoGuan1;
    public GameObject gmeDaoGuan2;
    public GameObject gmeShaoBei;
    public GameObject gmeXiKouPing;
    #region 定义变量
    private LabObjectChem labJiQiPing;
    private LabObjectChem labYaSuoQiPing;
    private LabObjectChem labShaoBei;
    private LabObjectChem labXiKouPing;
    private LabObject labDaoGuan1;
    private LabObject labDaoGuan2;
    /// <summary>
    /// Flame particle child of gmeDaoGuan2, looked up in Start and hidden until LateUpdate turns it
    /// on.
    /// </summary>
    private GameObject gmeFireCH4;
    private ParticleSystem psFireCH4;
    /// <summary>
    /// The previous frame's fSwitch2, so LateUpdate only rewrites startSize when the switch value
    /// changes.
    /// </summary>
    float oldSwitchSize;
    float newSwitchSize;
    GameObject ShuiDi;
    ParticleSystem PsShuiDi;
    GameObject gmePs;
    /// <summary>
    /// Reusable particle buffer sized to PsShuiDi's maximum particle count, so GetParticles never
    /// returns more than it holds.
    /// </summary>
    private ParticleSystem.Particle[] arrPar;
    int arrCount;
    /// <summary>
    /// Both values are public, but LateUpdate overwrites speed every frame it moves particles, so
    /// only Z keeps its inspector value.
    /// </summary>
    public float speed = 0.025f;
    public float Z = 0.2f;
    GameObject PsShaoBeiBi;
    /// <summary>
    /// Start fills only indices 0 to 3.
    /// </summary>
    GameObject[] _PsShuiWu = new GameObject[5];
    List<float> _time = new List<float>();
    float _CurrentTime;
    bool isStartGet;
    /// <summary>
    /// State of the Update state machine: 1 while gmeShaoBei is being filled, 2 once the CO2
    /// threshold is passed.
    /// </summary>
    int testStep;
    GameObject Tishi;
    public GameObject Canvas;
    #endregion
    #region 初始化
    void Start()
    {
        #region 摄像机、title相关
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f,0.3137255f,0.3137255f,1f);//80 80 80
        Lab3D.labScene.initCamrea(GameObject.Find("Tracking").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "CaoZuoShi_VR";
        Lab3D.currentSceneTitleName = "三氧化二铁的制备";
        Lab3D.currentSceneNotesName = "液体二氧化碳制有关";
        Lab3D.titleNamePY = "O3";
        #endregion
        #region 获取场景对象
        LabObject labObject;
        // Each wrapper is compared against all six references, so one wrapper can take only the
        // role whose GameObject it wraps.
        foreach (LabObject labObject_ in Lab3D.labObjs)
        {
            labObject = labObject_;
            if (labObject.gmeObj == gmeJiQiPing)
            {
                labJiQiPing = labObject as LabObjectChem;
                labJiQiPing.chemContainer.ClearYP();
                // Resets the container and adds O3 scaled by Lab3D.standardV, so the starting
                // amount follows that global.
                labJiQiPing.chemContainer.AddYP("O3", 0.07f / Lab3D.standardV * 0.9317755f);
            }
            if (labObject.gmeObj == gmeYaSuoQiPing)
            {
                labYaSuoQiPing = labObject as LabObjectChem;
                labYaSuoQiPing.chemContainer.ClearYP();
                labYaSuoQiPing.chemContainer.AddYP("O3", 1);
            }
            if (labObject.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObject as LabObjectChem;
                // Hides the first two menu entries of gmeShaoBei.
                labShaoBei.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labShaoBei.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
            }
            if (labObject.gmeObj == gmeDaoGuan1)
            {
                labDaoGuan1 = labObject;
            }
            if (labObject.gmeObj == gmeDaoGuan2)
            {
                labDaoGuan2 = labObject;
                // Keeps labDaoGuan2's flame child; Update and LateUpdate test its world position
                // to find which container the tube is in.
                gmeFireCH4 = Lab3D.GetChildGameObjectByName(gmeDaoGuan2, "FireCH4");
                psFireCH4 = gmeFireCH4.GetComponent<ParticleSystem>();
                gmeFireCH4.SetActive(false);
            }
            if (labObject.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObject as LabObjectChem;
                labXiKouPing.chemContainer.AddYP_By_g("H2O", 10);
                labXiKouPing.chemContainer.AddYP_By_g("NH3", 40);
                labXiKouPing.labRongQi.speedXiShuQD = 2;
            }
        }
        #endregion
        #region VR场景共有数据
        testStep = 1;
        #endregion
        #region Tishi
        // Reuses a hint text found under Canvas. Otherwise it loads one from Resources, parents it
        // to WorldContainer, zeroes its local z, scales it to 1 and clears its text.
        Tishi = Lab3D.GetChildGameObjectStartsWith(Canvas, "chuTiShi");
        if (Tishi == null)
        {
            Tishi = Instantiate(Resources.Load("chuTiShi"), new Vector3(0f, 38.9f, 0f), Quaternion.identity) as GameObject;
            Tishi.name = "chuTiShi";
            Tishi.transform.parent = GameObject.Find("WorldContainer").transform;
            Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 38.9f, 0f);
            Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0);
            Tishi.transform.localScale = new Vector3(1, 1, 1);
            Tishi.GetComponent<Text>().text = "";
        }
        #endregion
        #region 水滴相关
        ShuiDi = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "ShuiDi");
        PsShaoBeiBi = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "PsShaoBeiBi");
        gmePs = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "PsShuiDi");
        // gmePs and PsShuiDi come from the same child; LateUpdate restarts the system by toggling
        // gmePs.
        PsShuiDi = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "PsShuiDi").GetComponent<ParticleSystem>();
        arrPar = new ParticleSystem.Particle[PsShuiDi.maxParticles];
        PsShuiDi.playbackSpeed = 0.007f;
        #endregion
        #region 出现不可能状态
        // The wall-mist parent starts hidden; LateUpdate turns it on after the 7-second check.
        PsShaoBeiBi.SetActive(false);
        _PsShuiWu[0] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsShaoBeiBiShuiWu1");
        _PsShuiWu[1] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsShaoBeiBiShuiWu2");
        _PsShuiWu[2] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsShaoBeiBiShuiWu3");
        _PsShuiWu[3] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsShaoBeiBiShuiWu4");
        #endregion
    }
    
    #endregion
    #region 状态机以及一些重复运行的方法
    void Update()
    {
        if (testStep == 1)
        {
            // The menu stays off for as long as step 1 lasts.
            labShaoBei.isMenuEnable = false;
            if (gmeShaoBei.layer == LayerMask.NameToLayer("LAYER_NAME"))
            {
                if (gmeShaoBei.GetComponent<Rigidbody>() != null)
                {
                    labShaoBei.isKinematic = true;
                }
                // Two bands of height: below 0.1 the beaker is tweened up to 0.15, above 0.13 it
                // is tilted to 135° on z. Example: starting at y = 0.05 it rises, and once past
                // 0.13 the next frames start the tilt.
                if (gmeShaoBei.transform.position.y < 0.1f)
                {
                    iTween.MoveTo(gmeShaoBei, new Vector3(gmeShaoBei.transform.position.x, 0.15f, gmeShaoBei.transform.position.z), 0.5f);
                }
                else if (gmeShaoBei.transform.position.y > 0.13f)
                {
                    iTween.RotateTo(gmeShaoBei, new Vector3(0, 0, 135), 0.5f);
                }
            }
            float local_y;
            // Finds which container, if any, holds the flame point of labDaoGuan2; local_y is not
            // used here.
            LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labDaoGuan2, gmeFireCH4.transform.position, out local_y);
            if (labObjectChem != null && labObjectChem.name.StartsWith("液体"))
            {
                isStartGet = true;
                // Reads the stored CO2 mass. Past 0.2 the step ends and the hint hides; otherwise
                // the hint text is shown.
                if (labShaoBei.chemContainer.yp_zhiliang[labShaoBei.chemContainer.GetYPIndex("CO2")] > 0.2f)
                {
                    isStartGet = false;
                    testStep = 2;
                    Tishi.SetActive(false);
                }
                else
                {
                    Tishi.SetActive(true);
                    Tishi.GetComponent<Text>().text = "烧杯中出现浑浊现象";
                }
            }
        }
        else if (testStep == 2)
        {
            float y2;
            LabObjectChem labObjectChem2 = LabRongQi.WorldPositionInWitchRongQiByHRStep(labDaoGuan2, gmeFireCH4.transform.position, out y2);
            // Runs only when the tube is no longer in a "液体" container. It sets the beaker
            // upright, returns physics control, and stops all tweens once the euler angles are
            // exactly zero.
            if (labObjectChem2 == null || !labObjectChem2.name.StartsWith("液体"))
            {
                iTween.RotateTo(gmeShaoBei, new Vector3(0, 0, 0), 0.5f);
                if (gmeShaoBei.GetComponent<Rigidbody>() != null)
                {
                    labShaoBei.isKinematic = false;
                }
                if (gmeShaoBei.transform.eulerAngles == Vector3.zero)
                {
                    iTween.Stop();
                }
            }
            Debug.Log(labShaoBei.isMenuEnable + "***" + labShaoBei.labMenu.iMenuState[2]);
            // The menu comes back only after no iTween component is left on gmeShaoBei.
            if (gmeShaoBei.GetComponent<iTween>() == null)
            {
                labShaoBei.isMenuEnable = true;
            }
        }
        float yp_O3;
        // A GetYPIndex result of -1 means no O3 entry, so nothing is moved.
        if (labShaoBei.chemContainer.GetYPIndex("O3") == -1)
        {
            yp_O3 = 0f;
        }
        else
        {
            yp_O3 = labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("O3")];
        }
        // Swaps O3 for CO2 one to one each frame. Example: 0.3 yp_mol of O3 becomes 0 O3 and +0.3
        // CO2. With no O3, both calls add zero.
        labShaoBei.chemContainer.AddYP("O3", -yp_O3);
        labShaoBei.chemContainer.AddYP("CO2", yp_O3);
    }
    #endregion    
    #region 动画相关
    private void LateUpdate()
    {
        // Below 0.02 the valve counts as shut, so ignition is cleared and the flame hidden
        // whatever its state.
        if (labYaSuoQiPing.fSwitch2 < 0.02f)
        {
            labDaoGuan2.isDianRaning = false;
            gmeFireCH4.SetActive(false);
        }
        else if (labDaoGuan2.isDianRaning)
        {
            if (!gmeFireCH4.activeInHierarchy)
            {
                gmeFireCH4.SetActive(true);
                // Flame size grows linearly with the switch. Example: fSwitch2 = 0.88 gives 0.08,
                // and 0.44 gives 0.04.
                psFireCH4.startSize = 0.08f * labYaSuoQiPing.fSwitch2 / 0.88f;
            }
        }

        // All remaining work is skipped while the flame is hidden.
        if (!gmeFireCH4.activeInHierarchy)
        {
            return;
        }

        newSwitchSize = labYaSuoQiPing.fSwitch2;
        if (newSwitchSize != oldSwitchSize)
        {
            psFireCH4.startSize = 0.08f * newSwitchSize / 0.88f;
        }
        oldSwitchSize = newSwitchSize;

        float x;
        // Nothing else happens if the flame point is not inside any container.
        LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labDaoGuan2, gmeFireCH4.transform.position, out x);
        if (labObjectChem == null)
        {
            return;
        }

        if (labObjectChem.name.StartsWith("液体"))
        {
            ShuiDi.SetActive(true);
            PsShuiDi.Play();
            // Counts drops already past z = 0.06; at 100 or more the system is restarted by
            // turning gmePs off and on.
            int count = PsShuiDi.GetParticles(arrPar);
            int farDropCount = 0;
            for (int i = 0; i < count; ++i)
            {
                if (arrPar[i].position.z > 0.06f)
                {
                    farDropCount++;
                }
            }
            if (farDropCount >= 100)
            {
                gmePs.SetActive(false);
                gmePs.SetActive(true);
            }
            // More than 7 seconds after _CurrentTime the mist is shown. Its four systems play at
            // 0.3 until the first has 980 particles, then slow to 0.05.
            if (Time.time - _CurrentTime > 7f)
            {
                PsShaoBeiBi.SetActive(true);
                if (_PsShuiWu[0].GetComponent<ParticleSystem>().particleCount < 980)
                {
                    _PsShuiWu[0].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                    _PsShuiWu[1].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                    _PsShuiWu[2].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                    _PsShuiWu[3].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                }
                else
                {
                    _PsShuiWu[0].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                    _PsShuiWu[1].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                    _PsShuiWu[2].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                    _PsShuiWu[3].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                }
            }
            PsShuiDi.playbackSpeed = 0.007f;
            speed = 0.00003f;
            // Drops past z = 0.05 are sent to z = -10000, then every drop is moved 0.00003 of the
            // way toward Z. Example: z = 0.02 with Z = 0.2 gives 0.02 + 0.18 × 0.00003 ≈
            // 0.0200054.
            arrCount = PsShuiDi.GetParticles(arrPar);
            for (int i = 0; i < arrCount; ++i)
            {
                if (arrPar[i].position.z > 0.05f)
                {
                    arrPar[i].position = new Vector3(0, 0, -10000);
                }
                arrPar[i].position = Vector3.Lerp(arrPar[i].position, new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z), speed);
            }
            PsShuiDi.SetParticles(arrPar, arrCount);
            // At 100 live drops, emission slows to 0.001 playback speed.
            if (PsShuiDi.particleCount >= 100)
            {
                PsShuiDi.playbackSpeed = 0.001f;
            }
        }
        else
        {
            _time.Clear();
            PsShuiDi.playbackSpeed = 0.001f;
            _time.Add(Time.time);
            PsShuiDi.playbackSpeed = 0f;
            speed = 0.00007f;
            if (_time[_time.Count - 1] - _time[0] > 10)
            {
                // Only even indices are touched. Those at z ≤ 0.025 drift toward Z; multiples of 6
                // also drift up to 0.035; multiples of 12 beyond 0.05 jump to z = 10000 before the
                // drift. Example: i = 12 passes all three index tests.
                arrCount = PsShuiDi.GetParticles(arrPar);
                for (int i = 0; i < arrCount; ++i)
                {
                    if (i % 2 != 0)
                    {
                        continue;
                    }
                    if (arrPar[i].position.z <= 0.025f)
                    {
                        arrPar[i].position = Vector3.Lerp(arrPar[i].position, new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z), speed);
                    }
                    else if (i % 3 == 0)
                    {
                        if (arrPar[i].position.z <= 0.035f)
                        {
                            arrPar[i].position = Vector3.Lerp(arrPar[i].position, new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z), speed);
                        }
                        else if (i % 4 == 0)
                        {
                            if (arrPar[i].position.z > 0.05f)
                            {
                                arrPar[i].position = new Vector3(0, 0, 10000);
                            }
                            arrPar[i].position = Vector3.Lerp(arrPar[i].position, new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z), speed);
                        }
                    }
                }
                PsShuiDi.SetParticles(arrPar, arrCount);
            }
        }
    }
    #endregion
    #region VR需要的一些方法
    public void CXSY()
    {
        // Resets Lab3D before reloading the scene named in Start, so the reload starts from fresh
        // global state.
        Lab3D.Init1();
        SceneManager.LoadScene("CaoZuoShi_VR");
    }
    #endregion
    #region 计算公式

    /// <summary>
    /// Returns the volume fraction of one gas. The last matching entry wins, an absent gas gives 0,
    /// and a zero all_qiti_tiji gives NaN or infinity under float division. Example: 0.02 / 0.08 =
    /// 0.25.
    /// </summary>
    float QiTitiji(ChemContainer ChemContainer, string symbol)
    {
        float symbolTiji = 0;
        for (int i = 0; i < ChemContainer.yp.Count; i++)
        {
            if (ChemContainer.yp[i].symbol == symbol)
            {
                symbolTiji = ChemContainer.yp_tiji[i];
            }
        }
        return symbolTiji / ChemContainer.all_qiti_tiji;
    }

    float CO2Gas(ChemContainer chemContainer)
    {
        // The CO2 threshold grows with the container's fMaxV and falls as wenduK rises above
        // Lab3D.standardT.
        float result = chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK) * 0.00031f;//可自行修改系数
        return result;
    }

    /// <summary>
    /// Returns 0 unless CO2 yp_mol exceeds CO2Gas. Otherwise it returns the CO2 volume fraction
    /// times the last HVStep height, added on top of liquidHeight when that is positive. Example:
    /// 0.03 + 0.5 × 0.1 = 0.08.
    /// </summary>
    float Height(LabObjectChem Labobject)
    {
        bool enoughCO2 = false;
        for (int i = 0; i < Labobject.chemContainer.yp.Count; i++)
        {
            if (Labobject.chemContainer.yp[i].symbol == "CO2")
            {
                if (Labobject.chemContainer.yp_mol[i] > CO2Gas(Labobject.chemContainer))
                {
                    enoughCO2 = true;
                }
            }
        }
        if (enoughCO2)
        {
            if (Labobject.labRongQi.liquidHeight > 0)
            {
                return Labobject.labRongQi.liquidHeight + QiTitiji(Labobject.chemContainer, "CO2") * Labobject.labRongQi.HVStep[Labobject.labRongQi.HVCount - 1, 0];
            }
            else
            {
                return QiTitiji(Labobject.chemContainer, "CO2") * Labobject.labRongQi.HVStep[Labobject.labRongQi.HVCount - 1, 0];
            }
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Returns CO2 moles over all gas moles, 0 when there is no CO2 entry, with the last matching
    /// entry winning.
    /// </summary>
    float fpersent(LabObjectChem Labobject)
    {
        float f_CO2 = 0;
        for (int i = 0; i < Labobject.chemContainer.yp.Count; i++)
        {
            if (Labobject.chemContainer.yp[i].symbol == "CO2")
            {
                f_CO2 = Labobject.chemContainer.yp_mol[i];
            }
        }
        return f_CO2 / Labobject.chemContainer.all_qiti_mol;
    }
    #endregion
}
