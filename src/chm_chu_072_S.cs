/*
 * Sets up one chemistry lab scene. Start sets the camera through preset slot 1 of Lab3D.labScene
 * and records the scene names. It then walks Lab3D.labObjs and matches each entry, by reference,
 * to a GameObject assigned in the Inspector; each match fills a cached LabObjectChem field, loads
 * reagents and trims the object's menu. CXSY clears links and reloads the scene. Start relies on
 * Lab3D.labObjs already holding every object.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;//- 重载场景的一个空间

public class chm_chu_072_S : MonoBehaviour
{
    /// <summary>
    /// Start compares these with each LabObject.gmeObj by reference, so each must be the very
    /// object registered in Lab3D.labObjs.
    /// </summary>
    public GameObject gmeShaoBei;

    public GameObject gmeXiKouPing_1;
    public GameObject gmeXiKouPing_2;
    public GameObject gmeXiKouPing_3;
    public GameObject gmeLiangTong;


    /// <summary>
    /// These are set only in Start, through an 'as' cast, and stay null when no entry matches.
    /// </summary>
    private LabObjectChem labShaoBei;
    private LabObjectChem labXiKouPing_1;
    private LabObjectChem labXiKouPing_2;
    private LabObjectChem labXiKouPing_3;
    private LabObjectChem labLiangTong;

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        // GameObject.Find returns null when no object has this exact name, so the scene needs an
        // object named Main Camera.
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.titleNamePY = "chu72";
        Lab3D.currentSceneName = "chm_zhu_help_S";
        Lab3D.currentSceneTitleName = "chm_zhu_help_S";
        Lab3D.currentSceneNotesName = "chm_zhu_help_S";


        ////要在所有对象实例化好之后才执行
        foreach (LabObject obj in Lab3D.labObjs)
        {
            // In this else-if chain each object enters at most one branch, the first whose
            // reference matches.
            if (obj.gmeObj == gmeShaoBei)
            {
                labShaoBei = obj as LabObjectChem;
                labShaoBei.chemContainer.isHydrogenion = true;
                labShaoBei.isMenuEnable = false;

            }
            else if (obj.gmeObj == gmeXiKouPing_1)
            {
                labXiKouPing_1 = obj as LabObjectChem;
                // Entries from index 2 to the end are set to 0, while indices 0 and 1 keep their
                // state; for a length of 5, indices 2, 3 and 4 are cleared.
                for (int i = 2; i < labXiKouPing_1.labMenu.iMenuState.Length; i++)
                {
                    labXiKouPing_1.labMenu.iMenuState[i] = 0;
                }
                labXiKouPing_1.chemContainer.AddYP("葡萄糖", 0.06f);
                labXiKouPing_1.chemContainer.AddYP("稀硫酸", 2);
            }
            else if (obj.gmeObj == gmeXiKouPing_2)
            {
                labXiKouPing_2 = obj as LabObjectChem;
                for (int i = 2; i < labXiKouPing_2.labMenu.iMenuState.Length; i++)
                {
                    labXiKouPing_2.labMenu.iMenuState[i] = 0;
                }

                // This bottle gets its 4 through AddYP_By_g rather than AddYP, and then the same 2
                // of the shared reagent as the other bottles.
                labXiKouPing_2.chemContainer.AddYP_By_g("高锰酸钾（g）", 4);
                labXiKouPing_2.chemContainer.AddYP("稀硫酸", 2);
            }
            else if (obj.gmeObj == gmeXiKouPing_3)
            {
                labXiKouPing_3 = obj as LabObjectChem;
                for (int i = 2; i < labXiKouPing_3.labMenu.iMenuState.Length; i++)
                {
                    labXiKouPing_3.labMenu.iMenuState[i] = 0;
                }
                labXiKouPing_3.chemContainer.AddYP("浓硫酸", 0.02f);
                labXiKouPing_3.chemContainer.AddYP("稀硫酸", 2);
                // Besides its reagents, this bottle gets the hydrogen-ion flag, as the beaker
                // does, and a speedXiShuQD of 5.
                labXiKouPing_3.chemContainer.isHydrogenion = true;
                labXiKouPing_3.labRongQi.speedXiShuQD = 5f;
            }
            else if (obj.gmeObj == gmeLiangTong)
            {
                labLiangTong = obj as LabObjectChem;
                for (int i = 2; i < labLiangTong.labMenu.iMenuState.Length; i++)
                {
                    labLiangTong.labMenu.iMenuState[i] = 0;
                }

            }
            else if (obj.gmeObj.name.StartsWith("PREFIX_PLACEHOLDER"))
            {
                for (int i = 2; i < obj.labMenu.iCount; i++)
                {
                    obj.labMenu.iMenuState[i] = 0;
                }
            }
        }
        // This runs after the loop, so the mouse state is reset only once every object is set up.
        Lab3D.mouseState = MouseState.None;

    }


    void Update()
    {

    }


    /// <summary>
    /// Places the child named reagentlabel by the isTalmeRel flag. When the flag is true the label
    /// sits at x 0.0204, turned 90 degrees about y; otherwise it sits at z -0.0204, turned 180. In
    /// both cases it is at height 0.0385.
    /// </summary>
    private void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
        if (Labobj.labRongQi.isTalmeRel == true)
        {
            GameObject BiaoQian2 = Labobj.gmeObj.transform.Find("reagentlabel").gameObject;
            BiaoQian2.transform.localPosition = new Vector3(0.0204f, 0.0385f, 0);
            BiaoQian2.transform.localEulerAngles = new Vector3(0, 90, 0);

        }
        else
        {
            GameObject BiaoQian1 = Labobj.gmeObj.transform.Find("reagentlabel").gameObject;
            if (BiaoQian1 != null)
            {

                BiaoQian1.transform.localPosition = new Vector3(0f, 0.0385f, -0.0204f);
                BiaoQian1.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
    }
    /// <summary>
    /// Clears Lab3D links before the scene is replaced. LoadScene finishes in a later frame, so
    /// Init1 still runs while the current scene is loaded.
    /// </summary>
    public void CXSY()
    {
        //- 清理场景中的对象及绑定
        Lab3D.RemoveAllLinkeds();
        SceneManager.LoadScene("chm_zhu_help_S");
        Lab3D.Init1();
    }



}
