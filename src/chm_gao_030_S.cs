/*
 * Sets up a single-object lab scene and lets the user restart it. Awake loads the language strings
 * for the active scene, so they exist before Start reads them. Start sets the scene's camera and
 * background fields and records the scene identifiers on Lab3D. It then finds the lab object bound
 * to gmeGuangKouPing, hides all of its menu entries and adds one reagent to its container. CXSY
 * clears shared Lab3D state and reloads the scene, which runs Awake and Start again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_030_S : MonoBehaviour
{
    //=================================================通用部分========================================================

    public GameObject gmeGuangKouPing;

    public GameObject zhiTiao;
    private LabObjectChem labGuangKouPing;


    //=================================================界面部分========================================================


    public GameObject buttonCXSY;





    // Use this for initialization
    void Awake()
    {
        

        // This runs in Awake so the language dictionary is filled before Start reads its "CXSY"
        // entry for the button text.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
       
    }
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.16f, -0.3f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.0f, 0.13f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);

        Lab3D.labScene.initCamrea(GameObject.Find("Menu_CameraRotate").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_030_S";
        Lab3D.currentSceneTitleName = "GetKouPingLiKong";
        Lab3D.currentSceneNotesName = "PutMaoSi";
        Lab3D.titleNamePY = "GetKouPingLiKong";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Every lab object is scanned, but only the one whose gmeObj is gmeGuangKouPing is
        // changed; if none matches, labGuangKouPing stays null.
        foreach (LabObject iObj in Lab3D.labObjs)
        {
            //取得烧杯对象
            if (iObj.gmeObj == gmeGuangKouPing)
            {
                for (int i = 0; i < iObj.labMenu.iCount; i++)
                    iObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;

                // The as cast gives null when the object is not a LabObjectChem, and the next line
                // would then throw a NullReferenceException.
                labGuangKouPing = iObj as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP("YP_GuangKouPing", 0.02f);
            }
        }



        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        // Reloading by the fixed scene name runs Awake and Start again, so the scene is set up
        // anew on top of the Lab3D state reset above.
        SceneManager.LoadScene("chm_gao_030_S");
    }
    //=================================================界面操作==========================public void=============

}
