/*
 * Sets up a Unity lab scene. Start finds the two lab objects built for the assigned GameObjects,
 * tunes their chemical containers, fills one with HCl and H2O, and sets camera and title globals
 * on Lab3D. Update then turns a label on the second object to match its container's isTalmeRel
 * flag. AddMnO2 and CSXY are public handlers that use the references Start fills.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class chm_chu_019_S : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public GameObject gmeXiKouPing;

    GameObject gmeBiaoQian;

    public LabObjectChem labObjShiGuan;
    public LabObjectChem labObjXiKouPing;
    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f / 255f);

        Lab3D.currentSceneTitleName = "Cl2制备NaClO溶液_S";
        Lab3D.currentSceneNotesName = "实验说明：";

        // Objects are matched by reference to their GameObject; the `as` cast leaves a field null
        // if the match is not a LabObjectChem.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan)
            {
                labObjShiGuan = labObj as LabObjectChem;
                labObjShiGuan.intDates[0] = 0;
                labObjShiGuan.chemContainer.fanYingSpeed = 2.0f;//加快吸收速度
                labObjShiGuan.chemContainer.isDissolving = false;
            }
            if (labObj.gmeObj == gmeXiKouPing)
            {
                labObjXiKouPing = labObj as LabObjectChem;
                // Amounts are given in grams.
                labObjXiKouPing.chemContainer.AddYP_By_g("HCl", 129.744f);
                labObjXiKouPing.chemContainer.AddYP_By_g("H2O", 6.828632f);
                
                labObjXiKouPing.labRongQi.speedXiShuQD = 2.0f;//加快溶解速度
                labObjXiKouPing.chemContainer.isDissolving = false;
            }

        }

        // Takes the child of the second object whose name starts with "BiaoQian"; Update rotates
        // it every frame.
        gmeBiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeXiKouPing, "BiaoQian");

        Lab3D.labScene.initCameraPosition1=new Vector3(0f,0.35f,-0.8f);

        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;

        Lab3D.currentSceneName = "CSXY";
        Lab3D.labScene.initCamrea(GameObject.Find("mainCamera3D").GetComponent<Camera>(), 1);

        Lab3D.titleNamePY = "qi3NongDu_Jian3Yan4_chm_chu_011";
    }

    // Update is called once per frame
    void Update()
    {
        // Sets the angle every frame, so the label always follows the current flag value.
        if (labObjXiKouPing.labRongQi.isTalmeRel)
        {
            gmeBiaoQian.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
        }
        else
        {
            gmeBiaoQian.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

    }
    public void AddMnO2()
    {
        // Turns 5 grams into moles by dividing by the molar mass from the shared table; a molar
        // mass of 158 gives about 0.0316.
        labObjShiGuan.chemContainer.AddYP("KMnO4", 5f / ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("KMnO4")].fenziliang);
        Lab3D.isMouseCtrlButton = true;
    }

   
    public void CSXY()
    {
        // Calls Lab3D.Init1 before loading the CSXY scene.
        Lab3D.Init1();
        SceneManager.LoadScene("CSXY");
    }
}
