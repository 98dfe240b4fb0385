/*
 * Sets up one chemistry lab scene and keeps it running. Awake loads the scene's language strings.
 * Start sets up the camera and the scene titles, then walks the shared Lab3D object list. For each
 * entry it binds the matching GameObject to a LabObjectChem, trims the menus of the bottles and
 * measuring cylinders, and fills the bottles and their base tanks with starting reagents. Each
 * frame, each test tube's reaction speed follows whether it is being shaken, and CXSY restarts the
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_101_S : MonoBehaviour {
    public GameObject gmeShiGuan1, gmeShiGuan2, gmeShiJiPing1, gmeShiJiPingDiGuan1,   
        gmeShiJiPing2, gmeShiJiPingDiGuan2, gmeShiJiPing3, gmeShiJiPingDiGuan3;
    public GameObject gmeLiangTong1, gmeLiangTong2;
    /// <summary>
    /// These wrappers start null and are filled in Start by matching each Lab3D.labObjs entry's
    /// gmeObj against the public GameObjects by reference. A GameObject with no matching entry
    /// leaves its wrapper null.
    /// </summary>
    private LabObjectChem labShiGuan1, labShiGuan2, labShiJiPing1, labShiJiPingDiGuan1, 
        labShiJiPing2, labShiJiPingDiGuan2, labShiJiPing3, labShiJiPingDiGuan3;
    private LabObjectChem labLiangTong1, labLiangTong2; 
    public GameObject buttonCXSY;

	/// <summary>
	/// Awake runs before Start, so languagesDic is already loaded when Start reads the "CXSY"
	/// string at its end.
	/// </summary>
	private void Awake () {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
	private void Start() {
        // The "1"-suffixed fields must be assigned before initCamrea is called with slot 1, which
        // is the slot they belong to.
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.03f, 0.21f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.03f, 0.19f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("场景元素虚拟/Camera").GetComponent<Camera>(), 1);
        // CXSY reloads the scene by this name, so it has to match the scene's real name.
        Lab3D.currentSceneName = "chm_gao_101_S";
        //设置标题
        Lab3D.currentSceneTitleName = "chm_gao";
        Lab3D.currentSceneNotesName = "chm_gao_101_S_Notes";
        //设置标题内容
        Lab3D.titleNamePY = "chm_gao";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        //对所有对象进行处理
        foreach (LabObject lab in Lab3D.labObjs) {
            int v;
            //试管
            if (lab.gmeObj == gmeShiGuan1) {
                labShiGuan1 = lab as LabObjectChem;
            } else if (lab.gmeObj == gmeShiGuan2) {
                labShiGuan2 = lab as LabObjectChem;
            }
            //实验瓶
            else if (lab.gmeObj == gmeShiJiPing1) {
                // This hides every menu entry from index 2 up to iCount, leaving only the first
                // two visible. For example, with iCount 5 it hides entries 2, 3 and 4. With iCount
                // 2 or less, nothing is hidden.
                v = 2;
                while (v < lab.labMenu.iCount) {
                    lab.labMenu.iMenuState[v] = (int)EnumMenuState.Hide;
                    v++;
                }
                labShiJiPing1 = lab as LabObjectChem;
                //添加化学物质
                labShiJiPing1.chemContainer.AddYP_By_ml("HCl", 50f);
                labShiJiPing1.labRongQi.speedXiShuQD = 1f;
            }
            //实验瓶底罐
            else if (lab.gmeObj == gmeShiJiPingDiGuan1) {
                labShiJiPingDiGuan1 = lab as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("HCl", 2f);
            } else if (lab.gmeObj == gmeShiJiPing2) {
                v = 2;
                while (v < lab.labMenu.iCount) {
                    lab.labMenu.iMenuState[v] = (int)EnumMenuState.Hide;
                    v++;
                }
                labShiJiPing2 = lab as LabObjectChem;
                // Fe and V2O5 are added through AddYP rather than by millilitres. The base tank
                // below gets one tenth of each of these amounts.
                labShiJiPing2.chemContainer.AddYP("Fe", 0.1f);
                labShiJiPing2.chemContainer.AddYP("V2O5", 0.1f);
                labShiJiPing2.chemContainer.AddYP_By_ml("K2CO3", 50f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1f;
            } else if (lab.gmeObj == gmeShiJiPingDiGuan2) {
                labShiJiPingDiGuan2 = lab as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP("Fe", 0.01f);
                labShiJiPingDiGuan2.chemContainer.AddYP("V2O5", 0.01f);
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("K2CO3", 2f);
            } else if (lab.gmeObj == gmeShiJiPing3) {
                v = 2;
                while (v < lab.labMenu.iCount) {
                    lab.labMenu.iMenuState[v] = (int)EnumMenuState.Hide;
                    v++;
                }
                labShiJiPing3 = lab as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("H2O", 50f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1f;
            } else if (lab.gmeObj == gmeShiJiPingDiGuan3) {
                labShiJiPingDiGuan3 = lab as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("H2O", 2f);
            }
            //量筒
            else if (lab.gmeObj == gmeLiangTong1) {
                v = 2;
                while (v < lab.labMenu.iCount) {
                    lab.labMenu.iMenuState[v] = (int)EnumMenuState.Hide;
                    v++;
                }
                labLiangTong1 = lab as LabObjectChem;
            } else if (lab.gmeObj == gmeLiangTong2) {
                v = 2;
                while (v < lab.labMenu.iCount) {
                    lab.labMenu.iMenuState[v] = (int)EnumMenuState.Hide;
                    v++;
                }
                labLiangTong2 = lab as LabObjectChem;
            }
        }

        // The mouse state is reset only after every object has been configured.
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
    }

    private void Update () {
        CheckShiGuan(labShiGuan1);
        CheckShiGuan(labShiGuan2);
    }
    private void CheckShiGuan(LabObjectChem lab) {
        // This is set on every frame, so the speed drops back to 0.01 on the first frame after
        // shaking stops, 100 times slower than while shaking.
        if (lab.labRongQi.isZhenDang) {
            lab.chemContainer.fanYingSpeed = 1f;
        } else {
            lab.chemContainer.fanYingSpeed = 0.01f;
        }
    }
	public void CXSY() {
        // Lab3D's static state outlives LoadScene, so links are removed and Init1 runs before the
        // reload.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
