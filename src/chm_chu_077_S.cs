/*
 * Sets up and runs one chemistry lab scene. Start places the camera, names the scene and walks
 * Lab3D.labObjs once, binding the inspector objects to their LabObjectChem, giving each its
 * starting contents and trimming its menus. Update then watches gmeBoLiBang: while it is held and
 * moved inside labShaoBei, each frame moves 0.00002 of the "物分_H" amount out of yp_mol and tallies
 * it in yiChuH. Three seconds after that stops, the amount flows back in steps of the same size.
 * CXSY restarts the scene.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class chm_chu_077_S :MonoBehaviour
{
    /// <summary>
    /// Start compares these inspector objects with each LabObject's gmeObj to find the matching
    /// LabObjectChem.
    /// </summary>
    public GameObject gmeShiRui;
    public GameObject gmeFenTai;
    public GameObject gmeJiuJing;
    public GameObject gmeShui;
    public GameObject gmeHCl;
    public GameObject gmeNaOH;
    public GameObject gmeTuRang;
    public GameObject gmeShaoBei;

    /// <summary>
    /// Filled in Start by that match; any left null had no matching entry in Lab3D.labObjs.
    /// </summary>
    private LabObjectChem labShiRui;
    private LabObjectChem labFenTai;
    private LabObjectChem labJiuJing;
    private LabObjectChem labShui;
    private LabObjectChem labHCl;
    private LabObjectChem labNaOH;
    private LabObjectChem labTuRang;
    private LabObjectChem labShaoBei;

    /// <summary>
    /// Update counts this object as held only while it is on the "Light" layer and the mouse is
    /// down.
    /// </summary>
    public GameObject gmeBoLiBang;
    public Text messageBox;

    /// <summary>
    /// Mouse position from the previous frame, so movement is judged frame to frame.
    /// </summary>
    private float oldMouseX;
    private float oldMouseY;

    /// <summary>
    /// Stays 0 while stirring and before any stirring has happened. Once stirring stops, it holds
    /// the Time.time of that moment, which starts the 3-second wait.
    /// </summary>
    private float timeForJiaoBan;
    private bool isJiaoBan;

    private LabObjectChem odlLabObj;

    /// <summary>
    /// Largest all_guti_tiji seen in labShaoBei while stirring. Amounts return only while the
    /// current volume has not grown past it.
    /// </summary>
    private float zhiLiang_tuRan;

    /// <summary>
    /// Amount taken out of the "物分_H" entry by stirring and not yet returned.
    /// </summary>
    private float yiChuH;

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f, 255.0f / 255.0f);

        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_chu_077_S";
        Lab3D.currentSceneTitleName = "HCl、H2SO4、CH3COOH、HNO3四种溶液的pH";
        Lab3D.currentSceneNotesName = "chemistry_experiment/chu_077";
        Lab3D.titleNamePY = "chemistry_experiment/chu_077";

        // Seeding the mouse position keeps the first Update from reading the whole cursor offset
        // as movement.
        oldMouseX = Lab3D.mouseX;
        oldMouseY = Lab3D.mouseY;

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiRui)
            {
                labShiRui = labObj as LabObjectChem;
                // Starting contents go in before the menu loop below runs.
                labShiRui.chemContainer.AddYP("YP_KEY_1", 2f);
                labShiRui.chemContainer.AddYP("YP_KEY_2", 0.1f);
                // Only menu entries from index 2 onward are turned off; the first two keep their
                // state.
                for (int i = 2; i < labShiRui.labMenu.iCount; i++)
                {
                    labShiRui.labMenu.iMenuState[i] = 0;
                }
            }
            else if (labObj.gmeObj == gmeFenTai)
            {
                labFenTai = labObj as LabObjectChem;
                labFenTai.chemContainer.AddYP("YP_KEY_1", 2f);
                labFenTai.chemContainer.AddYP("YP_KEY_3", 0.1f);
                for (int i = 2; i < labFenTai.labMenu.iCount; i++)
                {
                    labFenTai.labMenu.iMenuState[i] = 0;
                }
            }
            else if (labObj.gmeObj == gmeJiuJing)
            {
                labJiuJing = labObj as LabObjectChem;
                labJiuJing.chemContainer.AddYP("YP_KEY_4", 1.5f);
                for (int i = 2; i < labJiuJing.labMenu.iCount; i++)
                {
                    labJiuJing.labMenu.iMenuState[i] = 0;
                }
            }
            else if (labObj.gmeObj == gmeShui)
            {
                labShui = labObj as LabObjectChem;
                labShui.chemContainer.AddYP("YP_KEY_1", 2f);
                for (int i = 2; i < labShui.labMenu.iCount; i++)
                {
                    labShui.labMenu.iMenuState[i] = 0;
                }
            }
            else if (labObj.gmeObj == gmeHCl)
            {
                labHCl = labObj as LabObjectChem;
                labHCl.chemContainer.AddYP("YP_KEY_1", 2f);
                labHCl.chemContainer.AddYP("YP_KEY_5", 0.3f);
                for (int i = 2; i < labHCl.labMenu.iCount; i++)
                {
                    labHCl.labMenu.iMenuState[i] = 0;
                }
            }
            else if (labObj.gmeObj == gmeNaOH)
            {
                labNaOH = labObj as LabObjectChem;
                labNaOH.chemContainer.AddYP("YP_KEY_1", 2f);
                labNaOH.chemContainer.AddYP("YP_KEY_6", 0.2f);
                for (int i = 2; i < labNaOH.labMenu.iCount; i++)
                {
                    labNaOH.labMenu.iMenuState[i] = 0;
                }
            }
            else if (labObj.gmeObj == gmeTuRang)
            {
                labTuRang = labObj as LabObjectChem;
                // This object and the next get contents but no menu at all.
                labTuRang.chemContainer.AddYP("物分_H", 0.2f);
                labTuRang.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP("物分_tiji", 0.0001f);
                labShaoBei.isMenuEnable = false;
            }
            else if (labObj.gmeObj.name.StartsWith("gmeShiRui"))
            {
                (labObj as LabObjectChem).chemContainer.isHydrogenion = true;
                (labObj as LabObjectChem).isMenuEnable = false;
            }
            else if (labObj.gmeObj.name.StartsWith("gmeFenTai"))
            {
                LabObjectChem labChem = labObj as LabObjectChem;
                // Raises this container's speedXiShuQD fivefold.
                labChem.labRongQi.speedXiShuQD *= 5f;

                for (int i = 2; i < labChem.labMenu.iMenuState.Length; i++)
                {
                    labChem.labMenu.iMenuState[i] = 0;
                }
            }
            else if (labObj.gmeObj.name.StartsWith("GME_PREFIX_1"))
            {
                // Works through the base LabObject's menu, so no cast is needed here.
                for (int i = 2; i < labObj.labMenu.iMenuState.Length; i++)
                {
                    labObj.labMenu.iMenuState[i] = 0;
                }
            }
        }
        // Clears any mouse state left from before, so the first Update sees no press.
        Lab3D.mouseState = MouseState.None;
    }

    void Update()
    {
        if (gmeBoLiBang.layer == LayerMask.NameToLayer("Light") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // A shift of more than 0.1 on either axis counts as stirring. A held but still mouse
            // ends stirring through the else branch below.
            if (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f)
            {
                LabObjectChem labObj = LabRongQi.WorldPositionInWitchRongQiInWater(gmeBoLiBang.transform.position);

                if (labObj != null && labObj.gmeObj == gmeShaoBei)
                {
                    // Tracks the peak volume, so that solids added later block the return step.
                    if (zhiLiang_tuRan < labObj.chemContainer.all_guti_tiji)
                    {
                        zhiLiang_tuRan = labObj.chemContainer.all_guti_tiji;
                    }

                    int pxHighIndex = labObj.chemContainer.GetYPIndex("物分_H");

                    if (pxHighIndex >= 0)
                    {
                        // Each moving frame removes 0.00002. For example, 5 frames take 0.0001 out
                        // of yp_mol and leave yiChuH at 0.0001.
                        labObj.chemContainer.chendian_mol_add[pxHighIndex] = 0.00002f;
                        isJiaoBan = true;
                        // Resetting to 0 keeps the return step off while stirring continues.
                        timeForJiaoBan = 0;
                        labObj.chemContainer.yp_mol[pxHighIndex] -= 0.00002f;
                        yiChuH += 0.00002f;
                    }
                }
                else if (isJiaoBan)
                {
                    // Moving out of labShaoBei, holding still or releasing all end stirring the
                    // same way, and each stamps the stop time.
                    timeForJiaoBan = Time.time;
                    isJiaoBan = false;
                }
            }
            else if (isJiaoBan)
            {
                timeForJiaoBan = Time.time;
                isJiaoBan = false;
            }
        }
        else if (isJiaoBan)
        {
            timeForJiaoBan = Time.time;
            isJiaoBan = false;
        }

        // The check timeForJiaoBan != 0 stops the return step from firing before any stirring has
        // ended.
        if (!isJiaoBan && timeForJiaoBan != 0 && (Time.time - timeForJiaoBan) > 3)
        {
            int ypIndex = labShaoBei.chemContainer.GetYPIndex("物分_H");
            if (ypIndex >= 0 && yiChuH > 0)
            {
                // This runs every frame once the pause has passed, so settling continues at
                // 0.00002 per frame until the removed amount has returned or stirring resumes.
                labShaoBei.chemContainer.chendian_mol_reduce[ypIndex] = 0.00002f;

                if (zhiLiang_tuRan >= labShaoBei.chemContainer.all_guti_tiji)
                {
                    // Mathf.Min keeps the last step from returning more than was removed. With
                    // yiChuH at 0.00003, one full step of 0.00002 leaves 0.00001, and the next
                    // frame returns only that.
                    float huiGui = Mathf.Min(0.00002f, yiChuH);
                    labShaoBei.chemContainer.yp_mol[ypIndex] += huiGui;
                    yiChuH -= huiGui;
                }
            }
        }

        // Saved every frame, whatever branch ran, so the next comparison uses this frame's
        // position.
        oldMouseX = Lab3D.mouseX;
        oldMouseY = Lab3D.mouseY;
    }


    public void CXSY()
    {
        // The Lab3D members are reached through the type itself, so their state outlives the scene
        // load. It is cleared here before this same scene reloads and its Start runs again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_077_S");
    }
}
