/*
 * Sets up one chemistry experiment scene and then drives two containers' wendu and fanYingSpeed
 * each frame. Start configures the camera, the scene keys and the replay button, then walks
 * Lab3D.labObjs to bind the six inspector GameObjects to their lab objects and preload reagents
 * and settings. Update moves each gmeShiGuan object's wendu toward 5 or 40 while it sits in the
 * matching beaker, and back toward 20 otherwise. It then derives fanYingSpeed and scales
 * qi_pao_molB from that wendu. Update relies on Start having bound both gmeShiGuan objects. CXSY
 * resets Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class chm_gao_046_S : MonoBehaviour {
    /// <summary>
    /// Scene references that Start matches by identity against each entry's gmeObj in
    /// Lab3D.labObjs.
    /// </summary>
    public GameObject gmeShiGuan_1;
    public GameObject gmeShiGuan_2;
    public GameObject gmeShiJiPing;
    public GameObject gmeShaoBei_5;
    public GameObject gmeShaoBei_40;
    public GameObject gmeXiKouPing;
    /// <summary>
    /// Bound in Start and left null if no entry matches; Update dereferences the two ShiGuan
    /// objects every frame without checking.
    /// </summary>
    private LabObjectChem labShiGuan_1;
    private LabObjectChem labShiGuan_2;
    private LabObjectChem labShiJiPing;
    private LabObjectChem labShaoBei_5;
    private LabObjectChem labShaoBei_40;
    private LabObjectChem labXiKouPing;

    public GameObject buttonCXSY;

    private float JiShi;

    void Awake()
    {        
        // Runs before Start, which reads Lab3D.languagesDic["Replay"] for the button label.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Use this for initialization
    void Start () {
        // These values are stored on labScene first and then applied to the main camera by
        // initCamrea with slot 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.21f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.19f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "High School Chemistry";
        Lab3D.currentSceneTitleName = "ExperimentC_NameChem046";
        Lab3D.currentSceneNotesName = "ExperimentC_Notes046";

        Lab3D.titleNamePY = "ShiYan12";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // The branches are tested in order and the first match wins. Any other object whose name
        // starts with "RongQi" has its fanYingSpeed cut to a tenth, so 1.0 becomes 0.1.
        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan_1)
            {
                labShiGuan_1 = labObj as LabObjectChem;
                labShiGuan_1.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeShiGuan_2)
            {
                labShiGuan_2 = labObj as LabObjectChem;
                labShiGuan_2.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeShaoBei_5)
            {
                labShaoBei_5 = labObj as LabObjectChem;

                // Both beakers get the same reagent amount and differ only in wendu. Update
                // compares against those same values, 5 and 40.
                labShaoBei_5.chemContainer.AddYP("NaOH", 4);
                labShaoBei_5.isMenuEnable = false;
                labShaoBei_5.chemContainer.wendu = 5;
            }
            else if (labObj.gmeObj == gmeShaoBei_40)
            {
                labShaoBei_40 = labObj as LabObjectChem;

                labShaoBei_40.chemContainer.AddYP("NaOH", 4);
                labShaoBei_40.isMenuEnable = false;
                labShaoBei_40.chemContainer.wendu = 40;
            }
            else if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;

                labShiJiPing.chemContainer.AddYP("NaOH", 2);
                labShiJiPing.isMenuEnable = false;
                labShiJiPing.chemContainer.AddYP("Catalyst", 0.06f);
                labShiJiPing.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObj as LabObjectChem;

                labXiKouPing.chemContainer.AddYP("NaOH", 0.7f);
                labXiKouPing.chemContainer.AddYP("NaOH", 1.8f);
                labXiKouPing.chemContainer.fanYingSpeed = 0.05f;
                labXiKouPing.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj.name.StartsWith("RongQi"))
            {
                (labObj as LabObjectChem).chemContainer.fanYingSpeed *= 0.1f;
            }
        }
        
        // Clears the mouse state so that Update's drag check does not start out as MouseDown.
        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Replay"];
    }

    // Update is called once per frame
    void Update()
    {
        // Skipped only while the object is on the MoveObject layer and the mouse is down. The
        // probe point is 3/1000 above the object's position, and the lookup counts as a hit only
        // when it returns a container and a negative height.
        if (labShiGuan_1.gmeObj.layer != LayerMask.NameToLayer("MoveObject") || Lab3D.mouseState != MouseState.MouseDown)
        {
            Vector3 positionShi = labShiGuan_1.gmeObj.transform.position + new Vector3(0, 3f / 1000, 0);
            float valueHeightShi = 0;
            LabObjectChem objectShi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labShiGuan_1, positionShi, out valueHeightShi);
            if (objectShi != null && valueHeightShi < 0)
            {
                if (objectShi.gmeObj == gmeShaoBei_5)
                {
                    // Falls 3 per second and stops at 5, so a tube starting at 20 reaches 5 after
                    // 5 seconds. A value already below 5 jumps straight up to 5.
                    if (labShiGuan_1.chemContainer.wendu <= 5)
                    {
                        labShiGuan_1.chemContainer.wendu = 5;
                    }
                    else
                    {
                        labShiGuan_1.chemContainer.wendu -= 3 * Time.deltaTime;
                    }
                }
                else if (objectShi.gmeObj == gmeShaoBei_40)
                {
                    // Rises 5 per second and stops at 40, so starting from 20 it takes 4 seconds.
                    if (labShiGuan_1.chemContainer.wendu >= 40)
                    {
                        labShiGuan_1.chemContainer.wendu = 40;
                    }
                    else
                    {
                        labShiGuan_1.chemContainer.wendu += 5 * Time.deltaTime;
                    }
                }
            }
            else if (labShiGuan_1.chemContainer.wendu != 20)
            {
                if (labShiGuan_1.chemContainer.wendu < 20)
                {
                    labShiGuan_1.chemContainer.wendu += 5 * Time.deltaTime;
                }
                else
                {
                    labShiGuan_1.chemContainer.wendu -= 5 * Time.deltaTime;
                }

                if (Mathf.Abs(labShiGuan_1.chemContainer.wendu - 20) < 0.1f)
                {
                    labShiGuan_1.chemContainer.wendu = 20;
                }
            }
        }

        // Same logic as the block above, applied to the second tube.
        if (labShiGuan_2.gmeObj.layer != LayerMask.NameToLayer("MoveObject") || Lab3D.mouseState != MouseState.MouseDown)
        {
            Vector3 positionShi2 = labShiGuan_2.gmeObj.transform.position + new Vector3(0, 3f / 1000, 0);
            float valueHeightShi2 = 0;
            LabObjectChem objectShi2 = LabRongQi.WorldPositionInWitchRongQiByHRStep(labShiGuan_2, positionShi2, out valueHeightShi2);
            if (objectShi2 != null && valueHeightShi2 < 0)
            {
                if (objectShi2.gmeObj == gmeShaoBei_5)
                {
                    if (labShiGuan_2.chemContainer.wendu <= 5)
                    {
                        labShiGuan_2.chemContainer.wendu = 5;
                    }
                    else
                    {
                        labShiGuan_2.chemContainer.wendu -= 3 * Time.deltaTime;
                    }
                }
                else if (objectShi2.gmeObj == gmeShaoBei_40)
                {
                    if (labShiGuan_2.chemContainer.wendu >= 40)
                    {
                        labShiGuan_2.chemContainer.wendu = 40;
                    }
                    else
                    {
                        labShiGuan_2.chemContainer.wendu += 5 * Time.deltaTime;
                    }
                }
            }
            else if (labShiGuan_2.chemContainer.wendu != 20)
            {
                if (labShiGuan_2.chemContainer.wendu < 20)
                {
                    labShiGuan_2.chemContainer.wendu += 5 * Time.deltaTime;
                }
                else
                {
                    labShiGuan_2.chemContainer.wendu -= 5 * Time.deltaTime;
                }

                if (Mathf.Abs(labShiGuan_2.chemContainer.wendu - 20) < 0.1f)
                {
                    labShiGuan_2.chemContainer.wendu = 20;
                }
            }
        }

        // Below 20, speed is (w−20)·0.008+0.13, so w=5 gives 0.01. Above 20 it is
        // (w−20)·0.005+0.1, so w=40 gives 0.2. Within 0.1 of 20 it is fixed at 0.1, so the formula
        // jumps from about 0.13 just below that band. qi_pao_molB is multiplied on every frame, so
        // its decay compounds per frame rather than per second.
        if (Mathf.Abs(labShiGuan_1.chemContainer.wendu - 20) > 0.1f)
        {
            if (labShiGuan_1.chemContainer.wendu < 20)
            {
                labShiGuan_1.chemContainer.fanYingSpeed = (labShiGuan_1.chemContainer.wendu - 20) * 8f / 1000 + 0.13f;
                labShiGuan_1.chemContainer.qi_pao_molB *= 0.001f;
            }
            else
            {
                labShiGuan_1.chemContainer.fanYingSpeed = (labShiGuan_1.chemContainer.wendu - 20) * 5f / 1000 + 0.1f;
                labShiGuan_1.chemContainer.qi_pao_molB *= 0.1f;
            }
        }
        else
        {
            labShiGuan_1.chemContainer.fanYingSpeed = 0.1f;
            labShiGuan_1.chemContainer.qi_pao_molB *= 0.05f;
        }

        // Same speed and qi_pao_molB rules as above, for the second tube.
        if (Mathf.Abs(labShiGuan_2.chemContainer.wendu - 20) > 0.1f)
        {
            if (labShiGuan_2.chemContainer.wendu < 20)
            {
                labShiGuan_2.chemContainer.fanYingSpeed = (labShiGuan_2.chemContainer.wendu - 20) * 8f / 1000 + 0.13f;
                labShiGuan_2.chemContainer.qi_pao_molB *= 0.001f;
            }
            else
            {
                labShiGuan_2.chemContainer.fanYingSpeed = (labShiGuan_2.chemContainer.wendu - 20) * 5f / 1000 + 0.1f;
                labShiGuan_2.chemContainer.qi_pao_molB *= 0.1f;
            }
        }
        else
        {
            labShiGuan_2.chemContainer.fanYingSpeed = 0.1f;
            labShiGuan_2.chemContainer.qi_pao_molB *= 0.05f;
        }
    }

    /// <summary>
    /// Lab3D.Init1 runs before the reload, so Start binds objects again in the newly loaded scene.
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene("High_school_chemistry.ExperimentC046");
    }
}
