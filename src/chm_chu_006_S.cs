/*
 * Sets up one chemistry lab scene. Start writes the camera and title settings into Lab3D's shared
 * state, then scans Lab3D.labObjs for the objects matching gmeShaoBei and gmeXiKouPing, fills
 * their containers and turns off menu entries. RongQiH turns a volume into a fill height from a
 * container's height-volume table. CXSY calls Lab3D.Init1 and reloads this scene, so Start runs
 * again.
 */
using DG.Tweening;
using Valve.VR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class chm_chu_006_S : MonoBehaviour
{
    public GameObject gmeLaZhu;
    public GameObject gmeShaoBei;
    public GameObject gmeXiKouPing;
    private LabObjectChem LabXiKouPing;
    private LabObjectChem LabShaoBei;
    /// <summary>
    /// m is a field rather than a local, and both menu loops in Start reuse it as their counter.
    /// </summary>
    int m;
    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1);
        // The four ...1 values are assigned before initCamrea runs, and the camera comes from the
        // object named "Main Camera".
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "Add/chm_chu_006_S";
        Lab3D.currentSceneTitleName = "启普发生器制氢实验";
        Lab3D.currentSceneNotesName = "";
        Lab3D.titleNamePY = "chm_chu_006_S";
        foreach (LabObject objlab in Lab3D.labObjs)
        {
            if (objlab.gmeObj == gmeShaoBei)
            {
                LabShaoBei = objlab as LabObjectChem;
                LabShaoBei.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, (10f / 1000000f));
                // Every menu entry of this object, from index 0 up, is set to state 0.
                for (m = 0; m < LabShaoBei.labMenu.iCount; m++)
                {
                    LabShaoBei.labMenu.iMenuState[m] = 0;
                }
            }
            if (objlab.gmeObj == gmeXiKouPing)
            {
                LabXiKouPing = objlab as LabObjectChem;
                LabXiKouPing.chemContainer.AddYP_By_g("锌粒(小颗粒)", 40);
                LabXiKouPing.chemContainer.AddYP_By_g("锌粒(大颗粒)", 10);
                // The loop starts at index 2, so the first two menu entries keep their state.
                for (m = 2; m < LabXiKouPing.labMenu.iCount; m++)
                {
                    LabXiKouPing.labMenu.iMenuState[m] = 0;
                }

            }

        }
    }

    // Update is called once per frame
    void Update()
    {


    }
    //容器高度计算函数
    float RongQiH(LabObjectChem labobj, float V)
    {
        float H = 0;
        int i = 0;
        if (labobj != null)
        {
            H = 0f;
            if (labobj.labRongQi.HVStep != null)
            {
                // A volume above the last row's volume takes the last row's height. A volume below
                // the first row, or exactly equal to the last row's volume, matches no bracket and
                // gives 0.
                if (V > labobj.labRongQi.HVStep[labobj.labRongQi.HVCount - 1, 1])
                {
                    H = labobj.labRongQi.HVStep[labobj.labRongQi.HVCount - 1, 0];
                }
                else
                {
                    for (; i < labobj.labRongQi.HVCount - 1; i++)
                    {
                        if (V >= labobj.labRongQi.HVStep[i, 1])
                        {
                            if (V < labobj.labRongQi.HVStep[i + 1, 1])
                            {
                                // Linear interpolation between table rows i and i+1, where
                                // column 1 is volume and column 0 is height. Rows at volume 10 and
                                // 20 with heights 1 and 3 give height 2 for volume 15.
                                H = labobj.labRongQi.HVStep[i, 0] + (1 - (labobj.labRongQi.HVStep[i + 1, 1] - V) / (labobj.labRongQi.HVStep[i + 1, 1] - labobj.labRongQi.HVStep[i, 1])) * (labobj.labRongQi.HVStep[i + 1, 0] - labobj.labRongQi.HVStep[i, 0]);
                                break;
                            }
                        }
                    }
                }

            }
        }
        else
        {
            // A null container gives height 0.
            return H;
        }

        return H;
    }
    public void CXSY()
    {
        // Init1 runs before the reload, and the reload uses the same name Start stored in
        // Lab3D.currentSceneName.
        Lab3D.Init1();
        SceneManager.LoadScene("Add/chm_chu_006_S");
    }
}
