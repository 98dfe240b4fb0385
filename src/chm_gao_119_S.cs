/*
 * Runs one chemistry lab scene. Start sets up the camera, finds the lab wrappers for the inspector
 * objects and fills the reagent bottles, then collects the dropper objects and the boLis
 * containers. Each frame, LateUpdate pins the containers to their pos anchors. Update keeps
 * droppers lined up with gmeBoLi, and CheckBoLi marks each container whose reagent pair is
 * complete by showing its label and turning gmeBoLi 90 degrees. While the objects under PutGame
 * shrink, CO2 is added and the clock appears. CXSY reloads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;

public class chm_gao_119_S : MonoBehaviour
{
    /// <summary>
    /// Start matches each of these against Lab3D.labObjs and stores the matching LabObjectChem in
    /// the field of the same suffix on the next line.
    /// </summary>
    public GameObject gmeBiaoMianMin, gmeBoLi, gmeShiJiPing1, gmeShiJiPing2, gmeShiJiPing3, gmeShiJiPing4, gmeShiJiPing5, gmeShiJiPing6, gmeShiJiPing7, gmeShiJiPing8, gmeGuangKouPing;
    LabObjectChem labBiaoMianMin, labBoLi, labShiJiPing1, labShiJiPing2, labShiJiPing3, labShiJiPing4, labShiJiPing5, labShiJiPing6, labShiJiPing7, labShiJiPing8, labGuangKouPing;
    /// <summary>
    /// Index i of boLis lines up with pos[i], bianHaos[i], isRotateds[i] and labBoLis[i].
    /// </summary>
    public List<GameObject> boLis;
    /// <summary>
    /// LateUpdate loops over pos.Count, so pos must not hold more entries than boLis.
    /// </summary>
    public List<Transform> pos;
    public List<GameObject> bianHaos;
    /// <summary>
    /// CheckBoLi picks entry 0 to 3 by which reagent pair matched.
    /// </summary>
    public List<Material> materialsBianHaos;
    List<LabObjectChem> labBoLis = new List<LabObjectChem>();
    /// <summary>
    /// One flag per container. It is set the first time its pair matches, so each container rotates
    /// gmeBoLi only once. Update also reads the first four flags to detect completion.
    /// </summary>
    bool[] isRotateds;
    /// <summary>
    /// Droppers, gathered by the "LB_DiGuan" name prefix and clamped each frame by LimitDiGuanPos.
    /// </summary>
    List<LabObjectChem> diGuans = new List<LabObjectChem>();
    GameObject gmePutGame;
    /// <summary>
    /// Cached result of GetYPIndex("Chm_H2O2") on labBoLi's container. It stays -1 until that
    /// substance is present, so Update keeps retrying the lookup.
    /// </summary>
    int index_HCl = -1;
    public GameObject gmeClock;
    /// <summary>
    /// Makes sure gmeClock is activated only once, the first time CO2 starts to be produced.
    /// </summary>
    bool hasShow;
    int state;

    private void Awake()
    {
        Lab3D.environmentQiTi = "";

        Scene scene = SceneManager.GetActiveScene();

        // Loads languages for the active scene in Awake, so they are ready before any Start runs.
        Lab3D.LoadLanguages(scene.name);
    }

    private void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        // The camera values above must be set before initCamrea, which needs a scene object named
        // "TV" with a Camera.
        Lab3D.labScene.initCamrea(GameObject.Find("TV").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_119";
        Lab3D.currentSceneTitleName = "chm_gao_119";
        Lab3D.currentSceneNotesName = "chm_gao_119";
        Lab3D.titleNamePY = "chm_gao_119";

        // In a single pass, each bottle gets 50 ml of "Chm_Temperature50" plus a small amount of
        // its own reagent.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeBiaoMianMin)
            {
                labBiaoMianMin = labObj as LabObjectChem;
                labBiaoMianMin.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = labObj as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                labShiJiPing1.chemContainer.AddYP("Chm_HCl37%", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                labShiJiPing2.chemContainer.AddYP("Chm_HCl30%", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                labShiJiPing3.chemContainer.AddYP("Chm_Pin0", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = labObj as LabObjectChem;
                labShiJiPing4.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                labShiJiPing4.chemContainer.AddYP("Chm_AluminumSheet", 0.005f);
                labShiJiPing4.chemContainer.AddYP("", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPing5)
            {
                labShiJiPing5 = labObj as LabObjectChem;
                labShiJiPing5.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                labShiJiPing5.chemContainer.AddYP("Chm_HCl40%", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPing6)
            {
                labShiJiPing6 = labObj as LabObjectChem;
                labShiJiPing6.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                labShiJiPing6.chemContainer.AddYP("Chm_HCl40%", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPing7)
            {
                labShiJiPing7 = labObj as LabObjectChem;
                labShiJiPing7.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                labShiJiPing7.chemContainer.AddYP("Chm_KMnO4", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPing8)
            {
                labShiJiPing8 = labObj as LabObjectChem;
                labShiJiPing8.chemContainer.AddYP_By_ml("Chm_Temperature50", 50);
                // This bottle gets 0.6 of its reagent, where the others get 0.005.
                labShiJiPing8.chemContainer.AddYP("Chm_H2O2", 0.6f);
            }
            else if (labObj.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = labObj as LabObjectChem;
                labGuangKouPing.isMenuEnable = false;
                labGuangKouPing.chemContainer.AddYP_By_ml("Chm_Lye0", 20);
            }
            else if (labObj.gmeObj == gmeBoLi)
            {
                labBoLi = labObj as LabObjectChem;
                gmePutGame = Lab3D.GetChildGameObjectByName(gmeBoLi, "PutGame");
            }

            // This is a separate if rather than another else branch, so the prefix is checked for
            // every object.
            if (labObj.name.StartsWith("LB_DiGuan"))
            {
                diGuans.Add(labObj as LabObjectChem);
            }
        }

        // The outer loop runs over boLis, so labBoLis follows boLis order. Auto reaction is turned
        // off, so mixing in these containers only has the effects CheckBoLi applies.
        for (int i = 0; i < boLis.Count; i++)
        {
            foreach (LabObject item in Lab3D.labObjs)
            {
                if (item.gmeObj == boLis[i])
                {
                    LabObjectChem labItem = item as LabObjectChem;
                    labItem.chemContainer.isAutoFanYing = false;
                    labBoLis.Add(labItem);
                }
            }
        }

        _MessageTiShi_S._instance.ShowMessage("MessageTiShi_KaiShiShiYan", "KaiShiYan");

        Lab3D.mouseState = MouseState.None;

        // Labels stay hidden until CheckBoLi finds a matching pair.
        foreach (GameObject bianHao in bianHaos)
        {
            bianHao.SetActive(false);
        }

        isRotateds = new bool[boLis.Count];

        // While the clock is inactive, Update returns early before the gmeBiaoMianMin handling.
        gmeClock.SetActive(false);
    }

    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so each container ends the frame at its anchor
        // whatever moved it earlier.
        for (int i = 0; i < pos.Count; i++)
        {
            boLis[i].transform.position = pos[i].position;
        }
    }

    private void Update()
    {
        // Fires once all four of the first containers are marked; setting state to 1 keeps the
        // message from repeating.
        if (state == 0 && isRotateds[0] && isRotateds[1] && isRotateds[2] && isRotateds[3])
        {
            state = 1;
            _MessageTiShi_S._instance.ShowMessage("MessageTiShi_YiWanCheng", "TiShi");
        }

        foreach (LabObjectChem labObject in diGuans)
        {
            LimitDiGuanPos(labObject);
        }

        CheckBoLi();

        if (index_HCl == -1)
        {
            index_HCl = labBoLi.chemContainer.GetYPIndex("Chm_H2O2");
        }

        // Only child 0's x scale is tested. Every child then shrinks by 0.005 per second on each
        // axis; a child at scale 0.01 reaches zero after 2 seconds.
        if (gmePutGame.transform.childCount > 0 && index_HCl != -1 && gmePutGame.transform.GetChild(0).localScale.x > 0)
        {
            for (int i = 0; i < gmePutGame.transform.childCount; i++)
            {
                gmePutGame.transform.GetChild(i).localScale -= Vector3.one * 0.005f * Time.deltaTime;
            }

            // CO2 is added only while something links to labBoLi, at 0.00001 per second to each
            // container and to gmeBiaoMianMin.
            if (labBoLi.linkedBys.Count > 0)
            {
                if (!hasShow)
                {
                    gmeClock.SetActive(true);
                    hasShow = true;
                }

                for (int i = 0; i < labBoLis.Count; i++)
                {
                    labBoLis[i].chemContainer.AddYP("Chm_CO2", 0.00001f * Time.deltaTime);
                }

                labBiaoMianMin.chemContainer.AddYP("Chm_CO2", 0.00001f * Time.deltaTime);
            }
        }

        if (!gmeClock.activeSelf)
        {
            return;
        }

        // Once the clock is shown, gmeBiaoMianMin is dropped from the OnUseObj layer back to
        // Default every frame.
        if (gmeBiaoMianMin.layer == LayerMask.NameToLayer("OnUseObj"))
        {
            gmeBiaoMianMin.layer = LayerMask.NameToLayer("Default");
        }

        if (ShowLine.UseObj == gmeBiaoMianMin)
        {
            ShowLine.IsResUse = true;
        }
    }

    /// <summary>
    /// Acts only on a dropper that is on the OnUseObj layer, with no mouse action in progress, and
    /// less than 0.1 from gmeBoLi on the x axis. It snaps only x, keeping y and z.
    /// </summary>
    private void LimitDiGuanPos(LabObjectChem labObject)
    {
        if (labObject.gmeObj.layer != LayerMask.NameToLayer("OnUseObj"))
        {
            return;
        }

        if (Lab3D.mouseState != MouseState.None)
        {
            return;
        }

        if (!(Mathf.Abs(labObject.gmeObj.transform.position.x - gmeBoLi.transform.position.x) < 0.1f))
        {
            return;
        }

        // A dropper holding "Chm_H2O2" aligns with gmeBoLi; any other sits 0.02 to the side. For
        // example, with gmeBoLi at x 0.30, a dropper without it at 0.35 moves to 0.32.
        if (labObject.chemContainer.GetYPIndex("Chm_H2O2") != -1)
        {
            labObject.gmeObj.transform.position = new Vector3(gmeBoLi.transform.position.x, labObject.gmeObj.transform.position.y, labObject.gmeObj.transform.position.z);
        }
        else
        {
            labObject.gmeObj.transform.position = new Vector3(gmeBoLi.transform.position.x + 0.02f, labObject.gmeObj.transform.position.y, labObject.gmeObj.transform.position.z);
        }
    }

    /// <summary>
    /// Branch order decides the match. A container's first present key reagent chooses the branch.
    /// If that branch's partner is missing, continue skips the container without trying later
    /// branches.
    /// </summary>
    private void CheckBoLi()
    {
        for (int i = 0; i < labBoLis.Count; i++)
        {
            if (labBoLis[i].chemContainer.GetYPIndex("Chm_HCl30%") != -1)
            {
                if (labBoLis[i].chemContainer.GetYPIndex("Chm_Pin0") == -1)
                {
                    continue;
                }

                // The material is set only when the label is first activated, so a later match
                // cannot change it.
                if (bianHaos[i].activeSelf == false)
                {
                    bianHaos[i].SetActive(true);
                    bianHaos[i].GetComponent<MeshRenderer>().material = materialsBianHaos[1];
                }

                if (!isRotateds[i])
                {
                    isRotateds[i] = true;
                    // Tweens gmeBoLi over one second toward its current local angles plus 90
                    // degrees about y.
                    gmeBoLi.transform.DORotate(gmeBoLi.transform.localEulerAngles + new Vector3(0, 90, 0), 1);
                }
            }
            else if (labBoLis[i].chemContainer.GetYPIndex("Chm_AluminumSheet") != -1)
            {
                if (labBoLis[i].chemContainer.GetYPIndex("Chm_HCl40%") == -1)
                {
                    continue;
                }

                if (bianHaos[i].activeSelf == false)
                {
                    bianHaos[i].SetActive(true);
                    bianHaos[i].GetComponent<MeshRenderer>().material = materialsBianHaos[2];
                }

                if (!isRotateds[i])
                {
                    isRotateds[i] = true;
                    gmeBoLi.transform.DORotate(gmeBoLi.transform.localEulerAngles + new Vector3(0, 90, 0), 1);
                }
            }
            else if (labBoLis[i].chemContainer.GetYPIndex("Chm_HCl40%") != -1)
            {
                if (labBoLis[i].chemContainer.GetYPIndex("Chm_KMnO4") == -1)
                {
                    continue;
                }

                if (bianHaos[i].activeSelf == false)
                {
                    bianHaos[i].SetActive(true);
                    bianHaos[i].GetComponent<MeshRenderer>().material = materialsBianHaos[3];
                }

                if (!isRotateds[i])
                {
                    isRotateds[i] = true;
                    gmeBoLi.transform.DORotate(gmeBoLi.transform.localEulerAngles + new Vector3(0, 90, 0), 1);
                }
            }
            else if (labBoLis[i].chemContainer.GetYPIndex("Chm_HCl37%") != -1)
            {
                if (bianHaos[i].activeSelf == false)
                {
                    bianHaos[i].SetActive(true);
                    bianHaos[i].GetComponent<MeshRenderer>().material = materialsBianHaos[0];
                }

                if (!isRotateds[i])
                {
                    isRotateds[i] = true;
                    gmeBoLi.transform.DORotate(gmeBoLi.transform.localEulerAngles + new Vector3(0, 90, 0), 1);
                }
            }
        }
    }

    /// <summary>
    /// Restarts the experiment. It unloads unused assets, clears links, reinitializes Lab3D and
    /// reloads the scene named in Start.
    /// </summary>
    public void CXSY()
    {
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
