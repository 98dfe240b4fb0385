/*
 * Sets up one chemistry lab scene: Awake loads its language table, and Start places the camera,
 * names the scene and walks Lab3D.labObjs to fill chosen containers with chemicals and hide or
 * disable their menus. It then shows an end message and localises the restart button. CXSY resets
 * Lab3D and reloads this same scene, so Awake and Start run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class chm_gao_040_S : MonoBehaviour
{
   [HideInInspector]
    public GameObject gmeJiQiPing, gmeTieJiaTai, gmeGuangKouPing, gmePeiYangMin, gmeLvZhi;
    private LabObjectChem labJiQiPing, labGuangKouPing, labPeiYangMin;
     private LabObject labTieJiaTai, labLvZhi;
     public GameObject buttonCXSY;

    void Awake ()
    {
        // Runs in Awake so the language entries exist before Start reads them for the message and
        // the button text.
        Lab3D.LoadLanguages ( "chm_gao_040_S" );
    }

    IEnumerator ChangeViewPos ()
    {
        yield return new WaitForSeconds ( 0.1f );
    }

    // Use this for initialization
    void Start ()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3 ( 0f, 0.24f, -0.5f );
        Lab3D.labScene.initLookAtPosition1 = new Vector3 ( 0f, 0.21f, 0f );
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color ( 0.3137255f, 0.3137255f, 0.3137255f, 1f );
        Lab3D.labScene.initCamrea ( GameObject.Find ( "SampleOperatingTableDS" ).GetComponent<Camera> (), 1 );
        Lab3D.currentSceneName = "chm_gao_040_S";
        Lab3D.currentSceneTitleName = "实验名称";
        Lab3D.currentSceneNotesName = "chm_gao_040_S";

        Lab3D.titleNamePY = "氯离子的检验实验";
        buttonCXSY.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( -46.6f, 0f );

        foreach ( LabObject labObject in Lab3D.labObjs )
        {
            int j;
            if ( labObject.gmeObj == gmeJiQiPing )
            {
                // The matched object must be a LabObjectChem; otherwise the as-cast yields null
                // and the next line throws.
                labJiQiPing = labObject as LabObjectChem;
                labJiQiPing.chemContainer.AddYP ( "MnF4", 0.006f );
                for ( j = 0; j < labObject.labMenu.iCount; j++ )
                {
                    // Only menu entries 3 and 6 keep their state; with iCount 8, entries 0, 1, 2,
                    // 4, 5 and 7 are hidden.
                    if ( j == 3 || j == 6 )
                        continue;
                    labObject.labMenu.iMenuState[ j ] = (int)EnumMenuState.Hide;
                }
            }
            if ( labObject.gmeObj == gmePeiYangMin )
            {
                labPeiYangMin = labObject as LabObjectChem;
                labPeiYangMin.isMenuEnable = false;
            }
            if ( labObject.gmeObj == gmeTieJiaTai )
            {
                labTieJiaTai = labObject;
                labTieJiaTai.intDates[ 0 ] = 0;
                labTieJiaTai.isMenuEnable = false;
            }
            if ( labObject.gmeObj == gmeGuangKouPing )
            {
                // Every menu entry of this object is hidden, unlike the first object, where
                // entries 3 and 6 are kept.
                for ( j = 0; j < labObject.labMenu.iCount; j++ )
                {
                    labObject.labMenu.iMenuState[ j ] = (int)EnumMenuState.Hide;
                }
                labGuangKouPing = labObject as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP ( "HCl", 0.3f );
                labGuangKouPing.isKinematic = true;
            }
        }

          _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["End"],  Lab3D.languagesDic["EndChongXinShiYan"]);

        //转语言
        buttonCXSY. GetComponentInChildren<Text> ().text = Lab3D.languagesDic[ "ChongXinShiYan" ];

        Lab3D.mouseState = MouseState.None;
    }

    public void CXSY ()
    {
        Lab3D.RemoveAllLinkeds ();
        Lab3D.Init1 ();
        // The Lab3D calls run first, while the current scene's objects are still loaded; Lab3D is
        // used statically, so its state outlives the scene load.
        UnityEngine.SceneManagement.SceneManager.LoadScene ( "chm_gao_040_S" );
    }
}
