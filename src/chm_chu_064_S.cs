/*
 * Prepares a chemistry lab scene when it starts. It walks every object in Lab3D.labObjs, fills the
 * assigned tubes and the bottle with fixed reagent amounts, and adjusts menus and reaction
 * settings for objects picked out by name prefix. It then clears the mouse state, sets up the
 * camera and background, and records the scene name strings that Lab3D holds. CXSY calls
 * Lab3D.Init1 and then loads the scene under the same string stored as currentSceneName.
 */
using vJiGl01UUJfXfNWas3;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_064_S : MonoBehaviour {

    /// <summary>
    /// Start compares each of these references with every lab object's gmeObj to decide which
    /// object to fill, so a reference that matches nothing leaves its typed handle null.
    /// </summary>
    public GameObject gmeXiKouPing;
    public GameObject gmeShaoBei;
    public GameObject gmeShiGuanBC_1;
    public GameObject gmeShiGuanYS_1;
    public GameObject gmeShiGuanSHS_1;
    public GameObject gmeShiGuanQYHN_1;
    public GameObject gmeShiGuanJiuJing_1;

    /// <summary>
    /// These typed handles are set only in Start, by casting the matched lab object with as.
    /// </summary>
    LabObjectChem labShiGuanBC_1, labShiGuanYS_1, labShiGuanSHS_1, labShiGuanQYHN_1, labShiGuanJiuJing_1;

    public GameObject gmeShiGuanBC_2;
    public GameObject gmeShiGuanYS_2;
    public GameObject gmeShiGuanSHS_2;
    public GameObject gmeShiGuanQYHN_2;
    public GameObject gmeShiGuanJiuJing_2;

    LabObjectChem labShiGuanBC_2, labShiGuanYS_2, labShiGuanSHS_2, labShiGuanQYHN_2, labShiGuanJiuJing_2;

    LabObjectChem labXiKouPing, labShaoBei;

    // Use this for initialization
    void Start()
    {
        #region 整体功能
        // The if/else chain and the prefix checks after it are independent, so one object can be
        // filled by the chain and also changed by a prefix rule, unless the first check below
        // skips it.
        foreach (LabObject o in Lab3D.labObjs)
        {
            // For objects with this name prefix, every menu entry from index 2 on is switched off
            // while entries 0 and 1 keep their state, and continue skips all the later rules.
            if (o.gmeObj.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)))
            {
                for (int i = 2; i < o.labMenu.iMenuState.Length; i++)
                {
                    o.labMenu.iMenuState[i] = 0;
                }
                continue;
            }

            if (o.gmeObj == gmeShiGuanBC_1)
            {
                labShiGuanBC_1 = o as LabObjectChem;
                // Each tube in the first set gets a reagent and then the shared second reagent at
                // 0.5f, and its counterpart in the _2 set below gets the same pair in the same
                // amounts.
                labShiGuanBC_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(92956), 0.1f);
                labShiGuanBC_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeShiGuanQYHN_1)
            {
                labShiGuanQYHN_1 = o as LabObjectChem;
                labShiGuanQYHN_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.1f);
                labShiGuanQYHN_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeShiGuanSHS_1)
            {
                labShiGuanSHS_1 = o as LabObjectChem;
                // The first reagent here uses 0.07f where the other paired tubes use 0.1f.
                labShiGuanSHS_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138), 0.07f);
                labShiGuanSHS_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeShiGuanYS_1)
            {
                labShiGuanYS_1 = o as LabObjectChem;
                labShiGuanYS_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.1f);
                labShiGuanYS_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = o as LabObjectChem;
                // The bottle is filled with the ml variant at 200, and like the prefix rule above
                // it keeps only menu entries 0 and 1 active.
                labXiKouPing.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(65210), 200);
                for (int i = 2; i < labXiKouPing.labMenu.iMenuState.Length; i++)
                {
                    labXiKouPing.labMenu.iMenuState[i] = 0;
                }
            }
            else if (o.gmeObj == gmeShiGuanBC_2)
            {
                labShiGuanBC_2 = o as LabObjectChem;
                labShiGuanBC_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(92956), 0.1f);
                labShiGuanBC_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeShiGuanQYHN_2)
            {
                labShiGuanQYHN_2 = o as LabObjectChem;
                labShiGuanQYHN_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.1f);
                labShiGuanQYHN_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeShiGuanSHS_2)
            {
                labShiGuanSHS_2 = o as LabObjectChem;
                labShiGuanSHS_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138), 0.07f);
                labShiGuanSHS_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeShiGuanYS_2)
            {
                labShiGuanYS_2 = o as LabObjectChem;
                labShiGuanYS_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.1f);
                labShiGuanYS_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.5f);
            }
            else if (o.gmeObj == gmeShiGuanJiuJing_1)
            {
                labShiGuanJiuJing_1 = o as LabObjectChem;
                // The JiuJing tubes get a single reagent at 0.15f, with no second reagent added.
                labShiGuanJiuJing_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(93170), 0.15f);
            }
            else if (o.gmeObj == gmeShiGuanJiuJing_2)
            {
                labShiGuanJiuJing_2 = o as LabObjectChem;
                labShiGuanJiuJing_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(93170), 0.15f);
            }

            // Objects with this prefix get their menu disabled and their container flagged
            // isHydrogenion.
            if (o.gmeObj.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(20634)))
            {
                o.isMenuEnable = false;
                (o as LabObjectChem).chemContainer.isHydrogenion = true;
            }
            else if (o.gmeObj.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(56560)))
            {
                // This loop stops at labMenu.iCount, not at the array Length used by the other
                // menu loops.
                for (int i = 2; i < o.labMenu.iCount; i++)
                {
                    o.labMenu.iMenuState[i] = 0;
                }
                #region 反应速度
                (o as LabObjectChem).labRongQi.speedXiShuQD *= 5;
                #endregion
            }
        }
        #endregion

        // The mouse state is reset after every object has been configured.
        Lab3D.mouseState = MouseState.None;

        #region Lab3D.cs启动类配置

        // The camera starts 0.13 up and 0.65 back, looks at (0, 0.1, 0) with a field of view of
        // 60, and uses a grey of 80/255 (about 0.31) on each channel. It is then applied to the
        // Camera found by name as index 1, matching the 1-suffixed fields. GameObject.Find returns
        // null when no object has that name.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255.0f, 80 / 255.0f, 80 / 255.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

        // These strings are written into Lab3D's static state, and CXSY loads the scene under the
        // same string as currentSceneName.
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93022);
        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93048);
        Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93066);
        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93152);
        #endregion

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Lab3D.Init1 runs before the scene is loaded, and the loaded scene's Start then refills the
    /// containers from scratch.
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene(DyyVDbaRvM1YfIq9il.KX0HrYNeb(93022));
    }

}
