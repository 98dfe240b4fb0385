/*
 * Sets up one lab scene and lights two lamps when both wire ends rest on matching objects. Start
 * finds two point lights under qiCai_1 and turns them off, sets up the camera and scene names, and
 * loads reagents into containers found in Lab3D.labObjs. Each frame, Update reads the CubeTest on
 * the parents of endPos_1 and endPos_2 and decides whether the two ends count as connected.
 * LateUpdate keeps the two daoXian objects just above pos_1 and pos_2. CSXY resets Lab3D and
 * reloads this scene.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_052_S : MonoBehaviour
{

    public GameObject gmeShiGuan4, gmeShiGuan5, gmeShiGuan6, gmeXiKouPing, gmeXiKouPing1, gmeXiKouPing2;
    public GameObject gmeShaoBeiDiGuan;
    public GameObject gmeLvPian, gmeCuPian, gmeYCuPian;
    LabObjectChem labShiGuan4, labShiGuan5, labShiGuan6, labXiKouPing, labXiKouPing1, labXiKouPing2;
    LabObjectChem labShaoBeiDiGuan;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // The lights start off here, and only Update turns them on, after it finds both ends
        // connected.
        pointLight_1 = Lab3D.GetChildGameObjectByName(qiCai_1, "PointLight_1").GetComponent<Light>();
        pointLight_2 = Lab3D.GetChildGameObjectByName(qiCai_1, "PointLight_2").GetComponent<Light>();
        pointLight_1.enabled = false;
        pointLight_2.enabled = false;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        // Dividing by 255 maps a 0–255 channel value into Unity's 0–1 range, so each channel is
        // about 0.31, a mid grey.
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255);
        Lab3D.labScene.initCamrea(GameObject.Find("@Camera_100").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_052_S";
        Lab3D.currentSceneTitleName = "chm_5_4";
        Lab3D.currentSceneNotesName = nameof(chm_chu_052_S);
        Lab3D.titleNamePY = "lmg_chm_chu_052_S";

        // Each object is checked against every field with separate ifs. An entry that matches no
        // field is skipped, and a field with no matching entry leaves its lab reference null.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeShiGuan4)
            {
                labShiGuan4 = obj as LabObjectChem;
                labShiGuan4.chemContainer.AddYP("NH4", 0.1f);
            }
            if (obj.gmeObj == gmeShiGuan5)
            {
                labShiGuan5 = obj as LabObjectChem;
                labShiGuan5.chemContainer.AddYP_By_g("CXlJVgsQ9f", 3f);
            }
            if (obj.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = obj as LabObjectChem;
                labXiKouPing.chemContainer.AddYP_By_g("WgiDH3NMA5", 20f);
                labXiKouPing.chemContainer.AddYP_By_g("NH4Cl", 100f);
                labXiKouPing.labRongQi.speedXiShuQD = 0.7f;
            }
            if (obj.gmeObj == gmeXiKouPing1)
            {
                labXiKouPing1 = obj as LabObjectChem;
                labXiKouPing1.chemContainer.AddYP("FeCl3", 0.53f);
                labXiKouPing1.chemContainer.AddYP("NH4Cl", 5f);
            }
            if (obj.gmeObj == gmeXiKouPing2)
            {
                labXiKouPing2 = obj as LabObjectChem;
                labXiKouPing2.chemContainer.AddYP("FeCl3", 0.53f);
                labXiKouPing2.chemContainer.AddYP("NH4Cl", 5f);
            }
            if (obj.gmeObj == gmeShaoBeiDiGuan)
            {
                labShaoBeiDiGuan = obj as LabObjectChem;
                // Menu entries 0 to 2 of this container are hidden.
                labShaoBeiDiGuan.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labShaoBeiDiGuan.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
                labShaoBeiDiGuan.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
            }
        }
    }

    public GameObject daoXian_1, daoXian_2;
    public Transform pos_1, pos_2;
    public GameObject endPos_1, endPos_2;
    public GameObject qiCai_1, qiCai_2;
    Light pointLight_1, pointLight_2;
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // LateUpdate runs after every Update, so the wires follow pos_1 and pos_2 in the same
        // frame, 0.008 units above them.
        daoXian_1.transform.position = pos_1.position + new Vector3(0, 0.008f, 0);
        daoXian_2.transform.position = pos_2.position + new Vector3(0, 0.008f, 0);
    }

    bool isConnected;
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        Rigidbody rb;

        // Both ends must report an overlap; if either does not, isConnected is false and the
        // lights go off.
        if (endPos_1.transform.parent.GetComponent<CubeTest>().isShoot && endPos_2.transform.parent.GetComponent<CubeTest>().isShoot)
        {
            // While both ends are attached, qiCai_2 no longer responds to physics and is held no
            // lower than y = 0.0658. For example, at y 0.05 it is lifted to 0.0658, and at 0.07 it
            // stays where it is.
            rb = qiCai_2.GetComponent<Rigidbody>();
            rb.useGravity = false;
            qiCai_2.GetComponent<Rigidbody>().isKinematic = true;
            if (qiCai_2.transform.position.y < 0.0658f)
            {
                qiCai_2.transform.position = new Vector3(qiCai_2.transform.position.x, 0.0658f, qiCai_2.transform.position.z);
            }
            if (endPos_1.transform.parent.GetComponent<CubeTest>().sTargetName != null && endPos_2.transform.parent.GetComponent<CubeTest>().sTargetName != null)
            {
                // The same name means both ends touch one object. Two different objects still
                // count as connected when their positions are under 0.1 apart: 0.08 connects, 0.12
                // does not.
                if (endPos_1.transform.parent.GetComponent<CubeTest>().sTargetName == endPos_2.transform.parent.GetComponent<CubeTest>().sTargetName)
                {
                    isConnected = true;
                }
                else if (Vector3.Distance(endPos_1.transform.parent.GetComponent<CubeTest>().getObj.transform.position, endPos_2.transform.parent.GetComponent<CubeTest>().getObj.transform.position) < 0.1f)
                {
                    isConnected = true;
                }
                else
                {
                    isConnected = false;
                }
            }
            else
            {
                isConnected = false;
            }
        }
        else
        {
            isConnected = false;
        }

        // The lights are set from isConnected on every frame, so they switch off as soon as either
        // end leaves its object.
        if (isConnected)
        {
            pointLight_1.enabled = true;
            pointLight_2.enabled = true;
        }
        else
        {
            pointLight_1.enabled = false;
            pointLight_2.enabled = false;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CSXY()//初始化
    {
        // Lab3D.Init1 and RemoveAllLinkeds run before the load, so the reloaded scene's Start sets
        // everything up again.
        Lab3D.Init1();
        Lab3D.RemoveAllLinkeds();
        SceneManager.LoadScene("chm_chu_052_S");
    }
}
