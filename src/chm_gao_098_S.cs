/*
 * Sets up and runs a Unity lab scene. Start matches each entry of Lab3D.labObjs against the
 * inspector-assigned objects, caches the matches, fills containers with reagents, hides menu
 * entries and configures camera, texts and notes. Each frame, Update passes the three ShaoBei
 * containers, each with its own timer slot, to CheckShaoBei. CheckShaoBei reads the reagent
 * amounts and temperature to show or hide the ShiJiPing4(Clone) child, move gmeBoLiBang away or
 * back, set dissolve and precipitate rates, and advance the shared state field. CXSY clears links,
 * reinitialises Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_098_S : MonoBehaviour
{
    public GameObject gmeGuangKouPing;
    public GameObject gmeLiangTong;
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeShaoBei1;
    public GameObject gmeShaoBei2;
    public GameObject gmeShaoBei3;
    public GameObject gmeBoLiBang;
    public GameObject gmeTieJiaTai;
    /// <summary>
    /// Filled only in Start by matching; Update assumes all three ShaoBei fields were found there.
    /// </summary>
    private LabObjectChem labGuangKouPing, labLiangTong, labShiJiPing1, labShiJiPingDiGuan1,
        labShaoBei1, labShaoBei2, labShaoBei3;
    private LabObject labTieJiaTai;

    /// <summary>
    /// One accumulator per container, index 0 to 2 for labShaoBei1 to 3, passed by ref so each
    /// container keeps its own timing.
    /// </summary>
    float[] timer = new float[3];
    /// <summary>
    /// Shared by all three containers and only ever increases, so each step message appears at most
    /// once per scene, whichever container reaches it first.
    /// </summary>
    int state=0;//0烧杯掉下来1溶解完 2滴 
    public GameObject buttonCXSY;
    private void Awake()
    {
        // Awake runs before any Start, so this load comes before Start reads languagesDic.
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.08f, 0.24f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;

        // The else-if chain binds each lab object to at most one field.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = item as LabObjectChem;

                labGuangKouPing.chemContainer.AddYP_By_g(ChemDataManager.YP_R21, 1);
                labGuangKouPing.chemContainer.AddYP_By_g(ChemDataManager.YP_NaOH, 30);
                labGuangKouPing.isMenuEnable = false;

            }
            else if (item.gmeObj == gmeLiangTong)
            {
                // Hides every menu entry from index 2 upward and leaves the first two; with iCount
                // of 2 or less the loop does nothing.
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong = item as LabObjectChem;

            }
            else if (item.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = item as LabObjectChem;

                labShiJiPing1.chemContainer.AddYP_By_ml(ChemDataManager.YP_XYSWRJ, 60);
                labShiJiPing1.labRongQi.speedXiShuQD = 5;
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = item as LabObjectChem;

                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(ChemDataManager.YP_XYSWRJ, 2);
            }
            else if (item.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = item as LabObjectChem;
                labShaoBei1.chemContainer.isDissolving = true;
                // Scales the existing rate, so 1 becomes 0.1; CheckShaoBei later overwrites it
                // with fixed values.
                labShaoBei1.chemContainer.rongJieSpeed *= 0.1f;
                labShaoBei1.labRongQi.speedXiShuQD = 5;
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (item.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = item as LabObjectChem;
                labShaoBei2.chemContainer.isDissolving = true;
                labShaoBei2.chemContainer.rongJieSpeed *= 0.1f;
                labShaoBei2.labRongQi.speedXiShuQD = 5;
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (item.gmeObj == gmeShaoBei3)
            {
                labShaoBei3 = item as LabObjectChem;
                labShaoBei3.chemContainer.isDissolving = true;
                labShaoBei3.chemContainer.rongJieSpeed *= 0.1f;
                labShaoBei3.labRongQi.speedXiShuQD = 5;
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (item.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = item;
                labTieJiaTai.intDates[0] = -1;
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["ChongXinKaiShi"];

        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        // 0x50 / 255 is about 0.314 per channel, giving an opaque mid-grey.
        Lab3D.labScene.backGroundColor1 = new Color(0x50 / 255.0f, 0x50 / 255.0f, 0x50 / 255.0f, 0xFF / 255.0f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.08f, 0.31f, -0.76f);
        // Called after the position, look-at and field-of-view values above are assigned.
        Lab3D.labScene.initCamrea(GameObject.Find("ExperimentCamera").GetComponent<Camera>(), 1);
        Lab3D.mouseState = MouseState.None;
        Lab3D.titleNamePY = "chm098";
        // Cached once here so Update does not look them up every frame.
        strBuZhou2 = Lab3D.languagesDic["BuZhou2"];
        strStep2 = Lab3D.languagesDic["chemistry_marble_potassiumHydroxide_note"];

        strBuZhou3 = Lab3D.languagesDic["BuZhou3"];
        strStep3 = Lab3D.languagesDic["2sucrose_teacher_note2"];

        Lab3D.currentSceneNotesName = "Assets/@LabAssets/@Prefabs/Chm/LabNote_chm_gao_098.prefab";
        Lab3D.currentSceneTitleName = "Assets/@LabAssets/@Prefabs/Chm/LabNoteLine_chm_gao_098.prefab";

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["xiaoku"], Lab3D.languagesDic["Welcome"]);
    }
    string strStep2, strBuZhou2, strStep3, strBuZhou3;

    // Update is called once per frame
    void Update()
    {
        CheckShaoBei(labShaoBei1, ref timer[0]);
        CheckShaoBei(labShaoBei2, ref timer[1]);
        CheckShaoBei(labShaoBei3, ref timer[2]);
    }

    /// <summary>
    /// A GetYPIndex result of -1 is treated as the reagent being absent; the checks below branch on
    /// which of the four reagents are present.
    /// </summary>
    void CheckShaoBei(LabObjectChem lab, ref float timer)
    {
        int index = lab.chemContainer.GetYPIndex(ChemDataManager.YP_NaOH);
        int index3 = lab.chemContainer.GetYPIndex(ChemDataManager.YP_BingQiu1);
        int index1 = lab.chemContainer.GetYPIndex(ChemDataManager.YP_R21);
        int index2 = lab.chemContainer.GetYPIndex(ChemDataManager.YP_XYSWRJ);

        GameObject miaoBi = Lab3D.GetChildGameObjectByName(lab.gmeObj, "ShiJiPing4(Clone)");
        // Once BingQiu1 is present without R21, the timer runs and holds the temperature at 90 for
        // the first 3 seconds; the particle branch below waits for the timer to pass 3.
        if (index3 != -1 && index1 == -1)
        {
            timer += Time.deltaTime;
            if (timer < 3)
            {
                lab.chemContainer.wendu = 90;
            }
        }

        // Without both NaOH and XYSWRJ nothing else happens this frame.
        if (index == -1)
        {
            return;
        }
        if (index2 == -1)
        {
            return;
        }

        if (index1 != -1)
        {
            // R21 used up: hide the child and bring the rod back if it is parked.
            if (lab.chemContainer.yp_mol[index1] <= 0)
            {
                if (miaoBi.activeSelf)
                {
                    miaoBi.SetActive(false);
                    // A height above 10 means the rod was parked at 1000 by the branch below, so
                    // it is dropped back to 0.002.
                    if (gmeBoLiBang.transform.position.y > 10)
                    {
                        gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 0.002f, gmeBoLiBang.transform.position.z);
                    }
                }
                return;
            }

            // Hot with NaOH left: show the child, park the rod far above the scene and dissolve at
            // 0.001, except while isTalmeRel is set.
            if (lab.chemContainer.yp_mol[index] > 0 && lab.chemContainer.wendu > 30)
            {
                if (!lab.labRongQi.isTalmeRel)
                {
                    miaoBi.SetActive(true);
                    gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 1000, gmeBoLiBang.transform.position.z);
                    lab.chemContainer.rongJieSpeed = 0.001f;
                }
                return;
            }

            // Reached when NaOH is no longer positive or the temperature is 30 or less: hide the
            // child, restore the rod and slow dissolving to 0.0001.
            miaoBi.SetActive(false);
            if (gmeBoLiBang.transform.position.y > 10)
            {
                gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 0.002f, gmeBoLiBang.transform.position.z);
            }
            lab.chemContainer.rongJieSpeed = 0.0001f;
            // A temperature above 30 here means NaOH has run out, which triggers the step-2
            // message once.
            if (lab.chemContainer.wendu > 30 && state == 0)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                state = 1;
            }
            return;
        }

        ParticleSystem bodong = Lab3D.GetChildGameObjectByName(lab.gmeObj, "LiHua").GetComponent<ParticleSystem>();
        // With XYSWRJ at or below 0.0001 and particles still alive, the precipitate is reduced at
        // 0.02.
        if (lab.chemContainer.yp_mol[index2] <= 0.0001f)
        {
            if (bodong.particleCount > 0)
            {
                lab.chemContainer.chendian_mol_reduce[index] = 0.02f;
            }
            return;
        }

        if (timer > 3)
        {
            // The target scales with the NaOH amount: 0.0079 mol gives 5000 particles, 0.00395
            // gives 2500. Below it, precipitate grows by 2e-5; once reached, step 3 shows if state
            // is 1 and the temperature is 80 or less.
            if (bodong.particleCount < 5000 * (lab.chemContainer.yp_mol[index] / 0.0079f))
            {
                lab.chemContainer.chendian_mol_add[index] = 2.0E-05f;
            }
            else
            {
                if (state == 1 && lab.chemContainer.wendu <= 80)
                {
                    _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                    state = 2;
                }
            }
        }

    }

    public void CXSY()
    {
        // Links and Lab3D state are reset before the scene is reloaded under the stored name.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);

    }
}
