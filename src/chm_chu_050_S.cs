/*
 * Sets up a lab scene at start. It writes the title, notes, scene name, camera view and background
 * into shared Lab3D state. It then walks Lab3D.labObjs to bind the six inspector GameObjects to
 * their LabObjectChem wrappers. The three ShiGuan objects get their menus turned off. The three
 * reagent objects each get a speedXiShuQD of 10, two additions by grams, and every menu entry from
 * index 2 on set to 0. CSXY resets Lab3D and loads a scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LC3 = LC3Strings;

public class chm_chu_050_S : MonoBehaviour {

    /// <summary>
    /// Assigned in the inspector; Start matches each one by reference against a LabObject's gmeObj.
    /// </summary>
    public GameObject gmeAgNO3;
    public GameObject gmeCuSO4;
    public GameObject gmeAlSO4;
    public GameObject gmeShiGuanA;
    public GameObject gmeShiGuanB;
    public GameObject gmeShiGuanC;

    /// <summary>
    /// Set in Start with an as-cast, so a wrapper stays null if no LabObject matches. If the match
    /// is not a LabObjectChem, the next member access throws.
    /// </summary>
    LabObjectChem LabAgNO3;
    LabObjectChem LabCuSO4;
    LabObjectChem LabAlSO4;
    LabObjectChem LabShiGuanA;
    LabObjectChem LabShiGuanB;
    LabObjectChem LabShiGuanC;


    // Use this for initialization
    void Start() {
        Lab3D.currentSceneTitleName = LC3.LC3.LC3("ワɜǱɲँԣݛࡊࡍ㕞溃䄐瀘留");
        Lab3D.currentSceneNotesName = LC3.LC3.LC3("ɨǱɲᠿࢭ㑡溃䄐瀘留㡗㑿㍬㍳㑦㙲溁昴㡜目㑏户䔾棚猒䡣⃯㩮⃲⃯㔷㑡㥹㥵㥴㍤㝡㥳㕮㕮溁昴㍺湮㵤攷㥥㑲⭓攮⢧⍇₵㍥㙯㩡㙥㝑䩲䥶㙦㥹㝤㥲⥓攮昴攷⩦溍昴㍮⃯攮㔴䍰猾㍂㝠㕲㑯ᵴ⑱┲ぎ㄰㤹␴ⵣ㑦⬳ガ㕴㥥㍣⍛去ㅎⱂ⬶ଅ㝃㐹ⵣ㍷⍛㥶朰晲䴾晶㘲㑖⤲㘰㈶㕏晶昲晃⥄ᵏ㝍㙴㙥㙣㥡ⵦ㑤㙦㑤㱣㘳㐰⍮⭵ⱘ㥍ⱤⅣ㥍ⱤⅣ㥍ⱤⅣ⽗㑡㌰㌰㜷⍵╰㤸㉄㠲⬴㜰ⵠ㡱㙤㙭㜱㉠ⱣⅶⱣㅣ⥂㔳⡦śɨКंј");
        Lab3D.labScene.initfieldOfView1 = 60;//相机视野范围
        // Each channel is 80/255, about 0.314, a mid grey.
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);
        Lab3D.currentSceneName = LC3.LC3.LC3("ワɜǱɲँԣݕࡊࡍ㕞溃");
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);  //vr相机位置，防止交互隐藏
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0f);  //vr相机注视位置，防止交互隐藏
        // Called only after the field of view, colour, position and look-at above are assigned.
        Lab3D.labScene.initCamrea(GameObject.Find(LC3.LC3.LC3("ワɜǱɲँԣݕࡊࡍ㕞")).GetComponent<Camera>(), 1);
                                                                       
        Lab3D.titleNamePY = LC3.LC3.LC3("ŘŤŒवমݕࡊࡍ㔳");

        // Each object is tested against all six fields. An object that matches several fields gets
        // every matching setup.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuanA)
            {
                LabShiGuanA = labObj as LabObjectChem;
                LabShiGuanA.isMenuEnable = false;
            }
            if (labObj.gmeObj == gmeShiGuanB)
            {
                LabShiGuanB = labObj as LabObjectChem;
                LabShiGuanB.isMenuEnable = false;
            }
            if (labObj.gmeObj == gmeShiGuanC)
            {
                LabShiGuanC = labObj as LabObjectChem;
                LabShiGuanC.isMenuEnable = false;
            }

            if (labObj.gmeObj == gmeAgNO3)
            {
                LabAgNO3 = labObj as LabObjectChem;
                LabAgNO3.labRongQi.speedXiShuQD = 10;
                // Adds 100 g and then 60 g to this container through chemContainer.
                LabAgNO3.chemContainer.AddYP_By_g(LC3.LC3.LC3("Řŝŝवമ"), 100);
                LabAgNO3.chemContainer.AddYP_By_g(LC3.LC3.LC3("ŚŖŸवˆ"), 60);
                

                // Entries 0 and 1 keep their state. With iCount 5, entries 2, 3 and 4 become 0;
                // with iCount of 2 or less, nothing changes.
                int a = 2;
                while (a < labObj.labMenu.iCount)
                {
                    labObj.labMenu.iMenuState[a] =  0  ;
                    a++;
                }
            }
            if (labObj.gmeObj == gmeCuSO4)
            {
                LabCuSO4 = labObj as LabObjectChem;
                LabCuSO4.labRongQi.speedXiShuQD = 10;
                LabCuSO4.chemContainer.AddYP_By_g(LC3.LC3.LC3("Řŝŝवമ"), 100);
                LabCuSO4.chemContainer.AddYP_By_g(LC3.LC3.LC3("ŘŝŦवˆ"), 60);
                

                int a = 2;
                while (a < labObj.labMenu.iCount)
                {
                    labObj.labMenu.iMenuState[a] = 0;
                    a++;
                }
            }
            if (labObj.gmeObj == gmeAlSO4)
            {
                LabAlSO4 = labObj as LabObjectChem;
                LabAlSO4.labRongQi.speedXiShuQD = 10;
                // Same 60 g and 100 g amounts as the other reagents, but added in the reverse
                // order.
                LabAlSO4.chemContainer.AddYP_By_g(LC3.LC3.LC3("Řŝŝवˆ"), 60);
                LabAlSO4.chemContainer.AddYP_By_g(LC3.LC3.LC3("Řŝŝवമ"), 100);
                

                int a = 2;
                while (a < labObj.labMenu.iCount)
                {
                    labObj.labMenu.iMenuState[a] = 0;
                    a++;
                }
            }

        }

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Calls Lab3D.Init1 and RemoveAllLinkeds before LoadScene, so the shared state is reset before
    /// the scene loads.
    /// </summary>
    public void CSXY()
    {
        Lab3D.Init1();
        Lab3D.RemoveAllLinkeds();
        SceneManager.LoadScene(LC3.LC3.LC3("ワɜǱɲँԣݕࡊࡍ㕞溃"));
    }

    
}
