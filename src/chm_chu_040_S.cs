/*
 * Sets up a chemistry lab scene. Start configures the shared Lab3D camera and scene names, finds
 * the lab objects that wrap the three assigned GameObjects, disables their menus and fills their
 * chemical containers. Update holds the beaker container at a fixed temperature and pressure, and
 * while the mouse is down it clamps top-level lab objects into a box. CXSY restarts the scene, and
 * OnDisable writes camera position limits back to the shared scene settings.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class chm_chu_040_S : MonoBehaviour
{

    public GameObject gmeP;
    public GameObject gmeP4;
    public GameObject gmeShaoBei;
    public ParticleSystem ShuiZhengQi;

    LabObjectChem LabP;
    LabObjectChem LabP4;
    LabObjectChem LabShaoBei;

    // Use this for initialization
    void Start()
    {

        // These camera fields are all assigned before the initCamrea call below.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.2373635f, -0.8736347f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.2373635f, 0);
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1);



        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);



        Lab3D.currentSceneName = "chm_chu_040";
        Lab3D.currentSceneTitleName = "氢气实验室";
        Lab3D.currentSceneNotesName = "【实验预习】氢气实验室";

        Lab3D.titleNamePY = "chm_chu_040_h";


        //初始化实验材料

        foreach (LabObject obj1 in Lab3D.labObjs)
        {

            // Matching is by GameObject reference. A lab object that is none of the three fields
            // is left untouched, and a field with no match keeps its reference null.
            if (obj1.gmeObj == gmeP)
            {
                obj1.isMenuEnable = false;
                LabP = obj1 as LabObjectChem;
                LabP.chemContainer.AddYP("vYP2Bj00", 3);
            }
            if (obj1.gmeObj == gmeP4)
            {
                obj1.isMenuEnable = false;
                LabP4 = obj1 as LabObjectChem;
                LabP4.chemContainer.AddYP("vYP2Bj08", 3);
                LabP4.chemContainer.AddYP("vYP0fQ06", 0.25f);
            }
            if (obj1.gmeObj == gmeShaoBei)
            {
                obj1.isMenuEnable = false;
                LabShaoBei = obj1 as LabObjectChem;
                LabShaoBei.chemContainer.AddYP_By_g("vYP2Bj08", 300);
                // Update sets this temperature again every frame, so it stays at 80 whatever
                // changes it in between.
                LabShaoBei.chemContainer.wendu = 80f;

                LabShaoBei.chemContainer.fanYingSpeed = 0.01f;
                LabShaoBei.chemContainer.isDissolving = true;
            }

        }
        Lab3D.mouseState = MouseState.None;

        ShuiZhengQi.Play();

    }

    // Update is called once per frame
    void Update()
    {
        // This runs before the mouse check, so it applies even when nothing is being dragged.
        LabShaoBei.chemContainer.wendu = 80f;
        LabShaoBei.chemContainer.fPa = Lab3D.standardAP;

        if (Lab3D.mouseState != MouseState.MouseDown)
            return;

        foreach (LabObject obj1 in Lab3D.labObjs)
        {
            if (obj1.gmeObj.layer != LayerMask.NameToLayer("LabObj"))
            {
                continue;
            }

            // Objects with a parent are skipped, so only top-level objects are clamped.
            if (obj1.gmeObj.transform.parent != null)
            {
                continue;
            }

            // Despite its name, y is the lower limit on the x position and x is the upper one.
            // maxY caps the height. These defaults apply to names that match none of the prefixes.
            float x = 0.22f;
            float y = -0.41f;
            float maxY = 0.5f;

            if (obj1.gmeObj.name.StartsWith("Yuanbend"))
            {
                x = 0.26f;
                y = -0.45f;

            }
            else if (obj1.gmeObj.name.StartsWith("PLACEHOLDER_PREFIX"))
            {
                x = 0.11f;
                y = -0.45f;

            }
            else if (obj1.gmeObj.name.StartsWith("QiNang"))
            {
                y = -0.3f;

            }


            // For example, a "Yuanbend" object at x = 0.30 is set to 0.26, and one at x = -0.50 is
            // set to -0.45. Its y and z are unchanged.
            if (obj1.gmeObj.transform.position.x > x)
            {
                obj1.gmeObj.transform.position = new Vector3(x, obj1.gmeObj.transform.position.y, obj1.gmeObj.transform.position.z);
            }

            if (obj1.gmeObj.transform.position.x < y)
            {
                obj1.gmeObj.transform.position = new Vector3(y, obj1.gmeObj.transform.position.y, obj1.gmeObj.transform.position.z);
            }

            if (obj1.gmeObj.transform.position.y > maxY)
            {
                obj1.gmeObj.transform.position = new Vector3(obj1.gmeObj.transform.position.x, maxY, obj1.gmeObj.transform.position.z);
            }

        }
    }
    /// <summary>
    /// 重置实验
    /// </summary>



    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        // Reloading the scene runs Start again, which refills the containers from scratch.
        SceneManager.LoadScene("chm_chu_040");

    }


    private void OnDisable()
    {

        Lab3D.labScene.minCameraPosition1 = new Vector3(-3f, -0.6f, -8.5f);
        Lab3D.labScene.maxCameraPosition1 = new Vector3(3f, 1.2f, 2.6f);

    }
}
