/*
 * Sets up the camera and scene titles, binds two tube and two stick lab objects by their
 * GameObjects, hides the tubes' menus and fills them, then shows the first message. Update watches
 * the sticks' containers and shows the step-two message once. CXSY resets the lab and reloads the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_027_S : MonoBehaviour {

    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeMuTiao1;
    public GameObject gmeMuTiao2;

    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labMuTiao1;
    private LabObjectChem labMuTiao2;

    /// <summary>
    /// 0 until the step-two message has been shown, then 1, so it shows only once.
    /// </summary>
    private int state = 0;

    public GameObject buttonCXSY;
    private string strStep2;
    private string strBuZhou2;

    private void Awake()
    {
        // Awake runs before Start, so languagesDic is loaded before Start reads it.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Use this for initialization  
    void Start () {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.29f, -0.58f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.22f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        // The camera is looked up by the name StringEncrypt.decStr(2522) returns; if no object has
        // that name, this line throws.
        Lab3D.labScene.initCamrea(GameObject.Find(StringEncrypt.decStr(2522)).GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = StringEncrypt.decStr(67436);
        Lab3D.currentSceneTitleName = StringEncrypt.decStr(113338);
        Lab3D.currentSceneNotesName = StringEncrypt.decStr(113358);
        Lab3D.titleNamePY = StringEncrypt.decStr(113444);

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        // Matching is by GameObject reference. If an assigned object matches no entry, its lab
        // field stays null and Update will throw.
        foreach (LabObject current in Lab3D.labObjs)
        {
            if (current.gmeObj == gmeShiGuan1)
            {
                for (int i = 0; i < current.labMenu.iCount; i++)
                {
                    current.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // `as` yields null when the entry is not a LabObjectChem.
                labShiGuan1 = current as LabObjectChem;
                // 20 ml of the substance keyed by decStr(31698) goes into the first tube.
                labShiGuan1.chemContainer.AddYP_By_ml(StringEncrypt.decStr(31698), 20f);
            }
            else if (current.gmeObj == gmeShiGuan2)
            {
                for (int i = 0; i < current.labMenu.iCount; i++)
                {
                    current.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = current as LabObjectChem;
                labShiGuan2.chemContainer.AddYP_By_ml(StringEncrypt.decStr(31698), 20f);
                // The second tube gets the same 20 ml plus 2 ml of the substance keyed by
                // decStr(113204).
                labShiGuan2.chemContainer.AddYP_By_ml(StringEncrypt.decStr(113204), 2f);
            }
            else if (current.gmeObj == gmeMuTiao1)
            {
                labMuTiao1 = current as LabObjectChem;
            }
            else if (current.gmeObj == gmeMuTiao2)
            {
                labMuTiao2 = current as LabObjectChem;
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[StringEncrypt.decStr(107036)];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[StringEncrypt.decStr(106976)], Lab3D.languagesDic[StringEncrypt.decStr(106906)]);
        // The step-two texts are looked up once here so Update only reuses the strings.
        strBuZhou2 = Lab3D.languagesDic[StringEncrypt.decStr(106920)];
        strStep2 = Lab3D.languagesDic[StringEncrypt.decStr(106988)];
        Lab3D.mouseState = MouseState.None;
    }

    // Update is called once per frame  
    void Update () {
        // True when either stick's container holds the decStr(113204) substance and the other's
        // holds the decStr(31698) one, in either pairing; an index of -1 is treated as absent.
        if (state == 0 &&
            ((labMuTiao1.chemContainer.GetYPIndex(StringEncrypt.decStr(113204)) != -1 && labMuTiao2.chemContainer.GetYPIndex(StringEncrypt.decStr(31698)) != -1)
            || (labMuTiao2.chemContainer.GetYPIndex(StringEncrypt.decStr(113204)) != -1 && labMuTiao1.chemContainer.GetYPIndex(StringEncrypt.decStr(31698)) != -1)))
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            state = 1;
        }
    }

    public void CXSY()
    {
        // Links are cleared and the lab re-initialised before the reload, so Start runs again from
        // a fresh state, using the same scene value given to currentSceneName.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(StringEncrypt.decStr(67436));
    }
}
