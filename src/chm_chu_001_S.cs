/*
 * Sets up the chm_chu_001 scene and drives its steam effect. Start configures the shared Lab3D
 * camera and scene names, finds the tube and the stand among Lab3D.labObjs, fills the tube, and
 * records the pose of each tagged object. Update then turns the steam particles on or off from the
 * tube's container every frame. CXSY calls Lab3D.Init1 and reloads the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class chm_chu_001_S : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public GameObject gmeTieJiaTaiV;
    public GameObject gmeSteam;
    public GameObject gmeBoLiPian;
    public LabObjectChem labShiGuan;
    public LabObject labTieJiaTaiV;
    public GameObject gmeJiuJingDengGai;
    private List<GameObject> allgameobject = new List<GameObject>();
    private List<Quaternion> _Quaternion = new List<Quaternion>();
    private List<Vector3> _V3 = new List<Vector3>();
    private int i;
    private GameObject gmeCanvas;
    void Start()
    {
        // These camera values must be set before initCamrea, which is called with index 1 to match
        // the fields ending in 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.35f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        // 80/255 gives a mid grey of about 0.31 on each channel, fully opaque.
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255.0f, 80 / 255.0f, 80 / 255.0f, 255 / 255.0f);
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_chu_001";
        Lab3D.currentSceneTitleName = "chm_chu_001_S";
        Lab3D.currentSceneNotesName = "HuaXue_ShiYan_ShiPinBaoCao_010_CaoDiJueBai";
        Lab3D.titleNamePY = "HuaXue_ChuZhong_GaoZhong";

        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeShiGuan)
            {
                labShiGuan = lab as LabObjectChem;
                labShiGuan.intDates[0] = -45;
                labShiGuan.isMenuEnable = false;
                // Puts 1.5 of jiuJIngJ001 into the tube's container at scene start, and Update's
                // volume check later reads that container.
                labShiGuan.chemContainer.AddYP("jiuJIngJ001", 1.5f);
            }

            if (lab.gmeObj == gmeTieJiaTaiV)
            {
                labTieJiaTaiV = lab;
                labTieJiaTaiV.intDates[0] = 1;
                labTieJiaTaiV.intDates[1] = 0;
                labTieJiaTaiV.intDates[2] = 0;
            }
        }

        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj.tag == "crAnimalDestroy")
            {
                // This increments the field i. The for loop below declares its own local i and
                // leaves this count alone.
                i++;
                allgameobject.Add(lab.gmeObj);
            }
        }

        // The position and rotation lists stay index-aligned with allgameobject, so entry k of
        // each list belongs to the same object.
        for (int i = 0; i < allgameobject.Count; i++)
        {
            _V3.Add(allgameobject[i].transform.position);
            _Quaternion.Add(allgameobject[i].transform.rotation);
        }
    }

    void Update()
    {
        // Steam runs only while the container's wendu is above 99 and it holds more than 0.01 of
        // liquid. Play is guarded by isPlaying so the effect does not restart every frame.
        if (labShiGuan.chemContainer.wendu > 99 && labShiGuan.chemContainer.all_yeti_tiji > 0.01f)
        {
            if (!gmeSteam.GetComponent<ParticleSystem>().isPlaying)
            {
                gmeSteam.GetComponent<ParticleSystem>().Play();
            }
        }
        else
        {
            gmeSteam.GetComponent<ParticleSystem>().Stop();
        }
    }

    public void CXSY()
    {
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene("chm_chu_001");
    }
}
