/*
 * Builds a chemistry lab scene and keeps two of its containers tuned while it runs. Start sets the
 * camera and scene metadata, then walks Lab3D.labObjs. It caches each object whose GameObject
 * matches an inspector field, fills the reagent containers with water plus one solute, and hides
 * menu entries on the tube and cylinder objects. Every LateUpdate then rewrites the reaction speed
 * and scales qi_pao_molB of both ShiGuan containers, depending on which solute they hold. CXSY
 * resets the shared Lab3D state and reloads the scene. Start must find both ShiGuan objects before
 * LateUpdate runs, or the per-frame calls dereference null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_079_S : MonoBehaviour
{
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeLiangTong1;
    public GameObject gmeLiangTong2;
    public GameObject gmeLiangTong3;

    /// <summary>
    /// Filled in Start by matching gmeObj. It stays null if no lab object matches, or if the match
    /// is not a LabObjectChem, since the cast uses as.
    /// </summary>
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPingDiGuan1;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;
    LabObjectChem labShiJiPing3;
    LabObjectChem labShiJiPingDiGuan3;
    LabObjectChem labShiGuan;
    LabObjectChem labShiGuan2;
    LabObjectChem labLiangTong1;
    LabObjectChem labLiangTong2;
    LabObjectChem labLiangTong3;
    int state;
    public GameObject buttonCXSY;

    void Awake()
    {
        // Awake runs before any Start, so this load happens before Start looks up
        // Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.08f, 0.22f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.08f, 0.17f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("LabCameraParent").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        Lab3D.currentSceneTitleName = "设计实验";
        Lab3D.currentSceneNotesName = "notesScene079_s";
        Lab3D.titleNamePY = "shejishiyan";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        // The else-if chain assigns each lab object to at most one field, and the first matching
        // comparison wins.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = labObj as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing1.chemContainer.AddYP("NaCl", 0.005f);
                labShiJiPing1.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = labObj as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("H2O", 1);
                labShiJiPingDiGuan1.chemContainer.AddYP("NaCl", 0.00011f);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing2.chemContainer.AddYP("Na2SO3", 0.005f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("H2O", 1);
                labShiJiPingDiGuan2.chemContainer.AddYP("Na2SO3", 0.00011f);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                // Unlike bottles 1 and 2, this one is filled by mass: 47.5 g water plus 2.5 g NaOH
                // is 50 g total, 2.5/50 = 5% NaOH.
                labShiJiPing3.chemContainer.AddYP_By_g("H2O", 47.5f);
                labShiJiPing3.chemContainer.AddYP_By_g("NaOH", 2.5f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                // The dropper matches its bottle's ratio: 0.1/(1.9+0.1) = 5% NaOH.
                labShiJiPingDiGuan3.chemContainer.AddYP_By_g("H2O", 1.9f);
                labShiJiPingDiGuan3.chemContainer.AddYP_By_g("NaOH", 0.1f);
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                // Only menu index 2 stays visible. iMenuState must have at least iCount entries.
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    if (j != 2)
                    {
                        labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    if (j != 2)
                    {
                        labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeLiangTong1)
            {
                // Entries 0 and 1 stay visible and index 2 onward is hidden. If iCount is 2 or
                // less, nothing is hidden.
                for (int j = 2; j < labObj.labMenu.iCount; j++)
                {
                    labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labLiangTong1 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeLiangTong2)
            {
                for (int j = 2; j < labObj.labMenu.iCount; j++)
                {
                    labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labLiangTong2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeLiangTong3)
            {
                for (int j = 2; j < labObj.labMenu.iCount; j++)
                {
                    labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labLiangTong3 = labObj as LabObjectChem;
            }
        }

        // Reset after setup, so the scene starts with no pending mouse action.
        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
    }

    void LateUpdate()
    {
        // Runs after all Update calls each frame, so these values override whatever the container
        // set earlier in the frame.
        UpdateShiGuan(labShiGuan);
        UpdateShiGuan(labShiGuan2);
    }

    void UpdateShiGuan(LabObjectChem labShiGuan)
    {
        // GetYPIndex returns -1 when the substance is absent. NaCl is tested first, so a tube
        // holding both solutes takes the NaCl branch. A tube holding neither is left unchanged.
        int indexNaCl = labShiGuan.chemContainer.GetYPIndex("NaCl");
        int indexNa2SO3 = labShiGuan.chemContainer.GetYPIndex("Na2SO3");
        if (indexNaCl != -1)
        {
            labShiGuan.chemContainer.fanYingSpeed = 0.01f;
            // This multiplies every frame, so the value shrinks geometrically unless something
            // else sets it again each frame. Starting from 1, it becomes 0.1, then 0.01 after two
            // frames.
            labShiGuan.chemContainer.qi_pao_molB *= 0.1f;
        }
        else if (indexNa2SO3 != -1)
        {
            labShiGuan.chemContainer.fanYingSpeed = 0.003f;
            // Here the scaling is stronger: from 1, the value becomes 0.01, then 0.0001 after two
            // frames.
            labShiGuan.chemContainer.qi_pao_molB *= 0.01f;
        }
    }

    public void CXSY()
    {
        // Lab3D's static state survives a scene load, so links are removed and state reinitialised
        // before the reload. Otherwise the reloaded scene would inherit stale objects.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
