/*
 * Sets up the chm_chu_013 scene camera, fills the gmeShiGuan and gmeShaoBeiH2O containers with
 * their starting contents, and each frame fades the two wuzi meshes inside gmeShiGuan while it is
 * shaken. Update reads LabShiGuan, which Start finds by matching Lab3D.labObjs entries to the
 * inspector-assigned objects. The fade happens only while the container holds H2O, its O amount
 * differs from the starting 0.01, and the liquid reaches each mesh's height. The _time list limits
 * fading to one second from its first sample, and is emptied once isTalmeRel is set and no H2O
 * remains.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class chm_chu_013_S : MonoBehaviour
{
    private GameObject gmeWuZi1;
    private GameObject gmeWuZi2;
    public GameObject gmeShiGuan;
    public GameObject gmeShaoBeiH2O;
    public GameObject gmeShiGuanShua;
    private LabObjectChem LabShiGuan;
    private LabObjectChem LabShaoBeiH2O;


    private List<float> _time = new List<float>();


    void Start()
    {
        // Camera slot 1 gets position, look-at, field of view and a grey background, then
        // initCamrea applies them to the object named 3DCamera.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.22f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("3DCamera").GetComponent<Camera>(), 1);

        gmeWuZi1 = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "wuzi1");
        // Both wuzi meshes start at alpha 0.35, and Update lowers these alphas.
        gmeWuZi1.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1, 1, 1, 0.35f));
        gmeWuZi2 = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "wuzi2");
        gmeWuZi2.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1, 1, 1, 0.35f));

        Lab3D.currentSceneName = "chm_chu_013";
        Lab3D.currentSceneNotesName = "解释";
        Lab3D.currentSceneTitleName = "实验操作";
        Lab3D.titleNamePY = "<夹持面>\u2003";
        // Update reads LabShiGuan every frame, so gmeShiGuan must be among Lab3D.labObjs.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan)
            {
                LabShiGuan = item as LabObjectChem;
                LabShiGuan.chemContainer.AddYP("H2O", 0.6f);
                // The 0.01 of O added here is the value Update compares against to tell whether
                // the starting contents have changed.
                LabShiGuan.chemContainer.AddYP("O", 0.01f);
            }
            if (item.gmeObj == gmeShaoBeiH2O)
            {
                LabShaoBeiH2O = item as LabObjectChem;
                LabShaoBeiH2O.labRongQi.speedXiShuQD = 1.5f;
                LabShaoBeiH2O.chemContainer.AddYP("H2O", 2.5f);
            }
        }

        // The brush starts rotated -90 on x; Update turns it to (0,0,180) on a mouse down while it
        // is on the ShiGuanShua layer.
        gmeShiGuanShua.transform.localEulerAngles = new Vector3(-90, 0, 0);
    }

    void Update()
    {
        float liquidHeight = LabShiGuan.labRongQi.liquidHeight;

        if (gmeShiGuanShua.layer == LayerMask.NameToLayer("ShiGuanShua"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                // Only the x angle is checked, so once x is 0 this reset does not run again.
                if (gmeShiGuanShua.transform.localEulerAngles.x != 0)
                {
                    gmeShiGuanShua.transform.localEulerAngles = new Vector3(0, 0, 180);
                }
            }
        }

        if (LabShiGuan.labRongQi.isZhenDang)
        {
            bool canFade = false;
            // canFade becomes true if any H2O entry has a positive amount, then is forced false if
            // any O entry still equals exactly 0.01.
            for (int i = 0; i <= LabShiGuan.chemContainer.yp.Count - 1; i++)
            {
                if (LabShiGuan.chemContainer.yp[i].symbol != "H2O")
                    continue;
                if (LabShiGuan.chemContainer.yp_mol[i] > 0)
                    canFade = true;
            }
            for (int j = 0; j <= LabShiGuan.chemContainer.yp.Count - 1; j++)
            {
                if (LabShiGuan.chemContainer.yp[j].symbol != "O")
                    continue;
                if (LabShiGuan.chemContainer.yp_mol[j] == 0.01f)
                    canFade = false;
            }

            {
                // The threshold is the mesh's world y offset above the container; with the mesh at
                // 0.12 and the container at 0.10 it is 0.02, so liquidHeight must be at least
                // 0.02.
                float tansslider_rate = gmeWuZi1.transform.position.y - gmeShiGuan.transform.position.y;
                if (liquidHeight >= tansslider_rate && canFade)
                {
                    // A timestamp is added on each qualifying frame, and fading continues only
                    // while the newest one is under one second after _time[0], the first since the
                    // last clear.
                    _time.Add(Time.time);
                    if (_time[_time.Count - 1] - _time[0] < 1)
                    {
                        float alpha = gmeWuZi1.GetComponent<MeshRenderer>().material.GetColor("_Color").a;
                        // Each frame lowers alpha by 0.0005 and stops once it falls below 0.17; at
                        // 60 frames per second one second removes about 0.03.
                        if (alpha >= 0.17f)
                        {
                            alpha -= 0.0005f;
                            gmeWuZi1.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1, 1, 1, alpha));
                        }
                    }
                }
            }
            {
                float tansslider_rate = gmeWuZi2.transform.position.y - gmeShiGuan.transform.position.y;
                // Same fade as wuzi1 but with a 0.2 floor; both blocks append to the same _time
                // list.
                if (liquidHeight >= tansslider_rate && canFade)
                {
                    _time.Add(Time.time);
                    if (_time[_time.Count - 1] - _time[0] < 1)
                    {
                        float alpha = gmeWuZi2.GetComponent<MeshRenderer>().material.GetColor("_Color").a;
                        if (alpha >= 0.2f)
                        {
                            alpha -= 0.0005f;
                            gmeWuZi2.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1, 1, 1, alpha));
                        }
                    }
                }
            }
        }

        if (LabShiGuan.labRongQi.isTalmeRel)
        {
            bool hasWater = false;
            for (int k = 0; k <= LabShiGuan.chemContainer.yp.Count - 1; k++)
            {
                if (LabShiGuan.chemContainer.yp[k].symbol != "H2O")
                    continue;
                if (LabShiGuan.chemContainer.yp_mol[k] != 0)
                    hasWater = true;
            }
            // Clearing the timestamps lets the next shaking start a fresh one-second window.
            if (!hasWater)
            {
                _time.Clear();
            }
        }

    }
    /// <summary>
    /// Reloads the chm_chu_013 scene, then calls Lab3D.Init1 to reset shared Lab3D state.
    /// </summary>
    public void CXSY()
    {
        SceneManager.LoadScene("chm_chu_013");
        Lab3D.Init1();
    }
}
