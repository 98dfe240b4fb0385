/*
 * Sets up a Unity chemistry lab scene and animates it each frame. Start configures the shared
 * Lab3D camera and scene names, finds the two LabObjectChem entries for the assigned GameObjects,
 * fills them with starting substances, and caches a particle system and a label child. Update then
 * watches the beaker's KMnO4 amount to trigger the particle effect, and turns the label to follow
 * the bottle's isTalmeRel flag. CXSY resets Lab3D and reloads the scene.
 */
using UnityEngine;

public class Chm_chu_022_S : MonoBehaviour
{
    public GameObject gmeShiJiPin, gmeShaoBei, gmeDiGuan;


    private LabObjectChem labObjShiJiPin;
    private LabObjectChem labObjShaoBei;
    private ParticleSystem PinHon;
    private GameObject BiaoQian;

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;

        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f);

        Lab3D.labScene.initCamrea(GameObject.Find("CameraChem").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "Chm_dls_021";
         Lab3D.currentSceneTitleName = "实验操作";

        Lab3D.currentSceneNotesName = "高锰酸钾的分解反应";
        Lab3D.titleNamePY = "高锰酸钾的分解反应";

        // Matching is by GameObject reference, and Update needs both fields found here, since it
        // uses them without null checks.
        foreach (LabObject labObj in Lab3D.labObjs)
        {

            if (labObj.gmeObj == gmeShiJiPin)
            {
                this.labObjShiJiPin = labObj as LabObjectChem;

                labObjShiJiPin.chemContainer.AddYP("O2", 1.5f);
                labObjShiJiPin.chemContainer.AddYP("KMnO4", 2);
                labObjShiJiPin.labRongQi.speedXiShuQD = 1f;
            }
            if (labObj.gmeObj == gmeShaoBei)
            {
                labObjShaoBei = labObj as LabObjectChem;

                labObjShaoBei.chemContainer.AddYP("O2", 8);
                labObjShaoBei.labRongQi.speedXiShuQD = 1f;
                labObjShaoBei.chemContainer.isDissolving = true;
                continue;
            }



        }


        // Both children are found by name prefix under the beaker and the bottle respectively.
        PinHon = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "PinHon").GetComponent<ParticleSystem>();
        this.BiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeShiJiPin, "BiaoQian");
    }


    void Update()
    {
        labObjShaoBei.labRongQi.maxHeightQD = 0.1094838f;

        float v = _PinHon();

        // Example: with _old at 0 and v at 0.2, the effect moves to the tube's x and plays; if the
        // next frame gives 0.25, _cha becomes 0.05 and it plays again.
        if (_old != 0)
        {
            _cha = v - _old;
        }
        else if (v != 0)
        {
            PinHon.transform.position = new Vector3(gmeDiGuan.transform.position.x, PinHon.transform.position.y, PinHon.transform.position.z);
            PinHon.Play();
        }

        _old = v;

        if (_cha != 0)
        {
            PinHon.Play();
        }

        if (labObjShiJiPin.labRongQi.isTalmeRel)
        {
            this.BiaoQian.transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else
        {
            this.BiaoQian.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

    }

    void LateUpdate()
    {
     
    }

    public void CXSY()
    {
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Chm_dls_021");
    }

    float _PinHon()
    {

        float v = 0;

        // yp and yp_mol are read in parallel by index; the last KMnO4 entry wins, and 0 is
        // returned if none exists.
        for (int i = 0; i <= labObjShaoBei.chemContainer.yp.Count - 1; i++)
        {
            if (labObjShaoBei.chemContainer.yp[i].symbol == "KMnO4")
            {
                v = labObjShaoBei.chemContainer.yp_mol[i];
            }
        }

        return v;
    }



    /// <summary>
    /// _old keeps the previous frame's amount and _cha the last computed difference between frames.
    /// </summary>
    private float _old;
    private float _cha;
}
