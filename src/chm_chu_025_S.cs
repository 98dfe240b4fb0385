/*
 * Drives one Unity chemistry lab scene with three lab objects, one source container and two test
 * tubes, whose contents are seeded in Start from element ids. Start caches the lab objects, their
 * particle-emitter children and a position marker, and hides some menu entries, so it must run
 * before Update. Each frame, Update keeps each tube's emitter at its liquid surface. While a tube
 * is shaken and holds element 88278, Update plays its particles at full speed; on the second tube,
 * this also turns on the reaction speed. A particle count latch freezes each emitter once it
 * fills.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = System.Object;

public class chm_chu_025_S : MonoBehaviour
{
    /// <summary>
    /// Latched true once the first tube's particle count hits 315; after that the unshaken branch
    /// stops resetting that emitter.
    /// </summary>
    private bool _RuanCount;
    private bool _YinCount;
    private LabObjectChem LabFeiZaoShui;
    private LabObjectChem LabShiGuanRuan;
    private LabObjectChem LabShiGuanYing;
    private GameObject BiaoQian;
    private GameObject PsRuan;
    private GameObject PsYin;
    private GameObject Rposition;
    public GameObject gmeFeiZaoShui;
    public GameObject gmeShiGuanRuanShui;
    public GameObject gmeShiGuanYingshui;
    private int Rs;
    private int Ys;
    private ParticleSystem PsR;
    private ParticleSystem PsY;

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, .1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_025";
        Lab3D.currentSceneTitleName = "chm_chu_025";
        Lab3D.currentSceneNotesName = "实验简介";
        Lab3D.titleNamePY = "chm_chu_025";

        // Start depends on Lab3D.labObjs already holding entries whose gmeObj matches the three
        // public objects. If one is missing or is not a LabObjectChem, its field stays null and
        // the menu lines below throw a NullReferenceException.
        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeFeiZaoShui)
            {
                //费泽水
                LabFeiZaoShui = labObj as LabObjectChem;
                LabFeiZaoShui.chemContainer.AddYP(GetComponentLab3DCHEM.GetElement_id(31698), 1.8f);
                LabFeiZaoShui.chemContainer.AddYP(GetComponentLab3DCHEM.GetElement_id(88278), 1f);
                LabFeiZaoShui.labRongQi.speedXiShuQD = 1f;
            }

            if (labObj.gmeObj == gmeShiGuanYingshui)
            {
                LabShiGuanYing = labObj as LabObjectChem;
                LabShiGuanYing.chemContainer.AddYP(GetComponentLab3DCHEM.GetElement_id(31698), 0.6f);
                LabShiGuanYing.chemContainer.AddYP(GetComponentLab3DCHEM.GetElement_id(88312), 0.2f);
                LabShiGuanYing.chemContainer.AddYP(GetComponentLab3DCHEM.GetElement_id(82164), 0.2f);
                // Reaction speed stays zero until Update sees this tube shaken with element 88278
                // inside.
                LabShiGuanYing.chemContainer.fanYingSpeed = 0f;
                LabShiGuanYing.isMenuAutoControl = false;
            }

            if (labObj.gmeObj == gmeShiGuanRuanShui)
            {
                LabShiGuanRuan = labObj as LabObjectChem;
                LabShiGuanRuan.isMenuAutoControl = false;
                LabShiGuanRuan.chemContainer.AddYP(GetComponentLab3DCHEM.GetElement_id(31698), 0.6f);
            }
        }

        PsYin = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanYingshui, "BanYuan");
        PsRuan = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanRuanShui, "BanYuan");
        // Marker whose x and z serve as the emitter's spot during shaking, and whose y copies the
        // emitter's height while still.
        Rposition = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanRuanShui, "CSY_NenLv_YuanTong_Position");
        BiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeFeiZaoShui, "BiaoQian");
        PsR = PsRuan.GetComponent<ParticleSystem>();
        PsY = PsYin.GetComponent<ParticleSystem>();

        // iMenuState must have at least eight entries, since indices 5 to 7 are written.
        LabShiGuanRuan.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        LabShiGuanRuan.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        LabShiGuanRuan.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        LabShiGuanRuan.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        LabShiGuanRuan.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        LabShiGuanYing.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        LabShiGuanYing.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        LabShiGuanYing.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        LabShiGuanYing.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        LabShiGuanYing.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
    }

    void Update()
    {
        BiaoQian_Rotate(LabFeiZaoShui, BiaoQian);

        // The 0.00075141 offset puts the emitter just under the liquid surface. Rposition is only
        // updated here, so while shaking it keeps the last still height.
        if (!LabShiGuanRuan.labRongQi.isZhenDang)
        {
            PsRuan.transform.position = new Vector3(PsRuan.transform.position.x,
                LabShiGuanRuan.labRongQi.liquidHeight + gmeShiGuanRuanShui.transform.position.y - 0.00075141f, PsRuan.transform.position.z);
            Rposition.transform.position = new Vector3(Rposition.transform.position.x, PsRuan.transform.position.y,
                Rposition.transform.position.z);
        }

        if (!LabShiGuanYing.labRongQi.isZhenDang)
            FixPs(gmeShiGuanYingshui, PsYin);

        // Both limits are set again on every frame, not once.
        LabShiGuanYing.labRongQi.maxHeightQD = 0.1633338f;
        LabShiGuanRuan.labRongQi.maxHeightQD = 0.1633338f;

        // Because of the else, the second tube's 216 check only runs on frames where the first
        // count is not exactly 315. Reaching the count slows playback, stops looping and latches
        // the flag.
        if (PsR.particleCount == 315)
        {
            _RuanCount = true;
            PsR.playbackSpeed = 0.1f;
            PsR.loop = false;
            Rs = 1;
        }
        else if (PsY.particleCount == 216)
        {
            _YinCount = true;
            PsY.playbackSpeed = 0.1f;
            PsY.loop = false;
            Ys = 1;
        }

        // After the latch, while 0 < count < 315, the emitter sinks 0.0000009 per frame and snaps
        // its x and z to the tube. At 60 frames per second, that is about 0.000054 per second.
        if (Rs == 1 && PsR.particleCount < 315 && PsR.particleCount > 0)
        {
            var y = PsRuan.transform.position.y - 0.0000009f;
            PsRuan.transform.position = new Vector3(gmeShiGuanRuanShui.transform.position.x, y,
                gmeShiGuanRuanShui.transform.position.z);
        }

        if (LabShiGuanRuan.labRongQi.isZhenDang)
        {
            var found = false;
            // The scan stops at no match, so found is true if any yp entry has element 88278's
            // symbol. Without that element, shaking plays nothing.
            for (int c = 0; c < LabShiGuanRuan.chemContainer.yp.Count; c++)
                if (LabShiGuanRuan.chemContainer.yp[c].symbol == GetComponentLab3DCHEM.GetElement_id(88278))
                    found = true;

            if (found)
            {
                PsR.playbackSpeed = 1f;
                PsRuan.transform.position = new Vector3(Rposition.transform.position.x,
                    LabShiGuanRuan.labRongQi.liquidHeight + gmeShiGuanRuanShui.transform.position.y - .00075141f,
                    Rposition.transform.position.z);
                PsR.Play();
            }
        }
        else if (!_RuanCount)
        {
            PsRuan.transform.position = new Vector3(gmeShiGuanRuanShui.transform.position.x,
                LabShiGuanRuan.labRongQi.liquidHeight + gmeShiGuanRuanShui.transform.position.y - .00075141f,
                gmeShiGuanRuanShui.transform.position.z);
            // This slows the soft-water emitter.
            PsR.playbackSpeed = 0.1f;
        }

        if (LabShiGuanYing.labRongQi.isZhenDang)
        {
            var found = false;
            for (int c = 0; c < LabShiGuanYing.chemContainer.yp.Count; c++)
                if (LabShiGuanYing.chemContainer.yp[c].symbol == GetComponentLab3DCHEM.GetElement_id(88278))
                    found = true;

            if (found)
            {
                // The reaction runs at 0.001 only during shaking; the else branch sets it back to
                // zero on each still frame.
                LabShiGuanYing.chemContainer.fanYingSpeed = 0.001f;
                PsY.playbackSpeed = 1f;
                PsY.Play();
            }
        }
        else
        {
            LabShiGuanYing.chemContainer.fanYingSpeed = 0f;
            if (!_YinCount)
            {
                FixPs(gmeShiGuanYingshui, PsYin);
                PsY.playbackSpeed = 0.1f;
            }
        }
    }

    public void CXSY() //在實驗檔中開始
    {
        // Lab3D state is reset before the scene is loaded again, so Start can run on a fresh
        // state.
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_025");
    }

    /// <summary>
    /// Replaces the object's menu with five slots, of which three are filled, and registers the
    /// object in Lab3D.labObjs.
    /// </summary>
    private void ShiGuanMenu(LabObjectChem Lab, GameObject game)
    {
        Lab.isMenuEnable = true;
        Lab.labMenu = new LabMenu();
        // The offset scales with the child "Fang"'s local scale: a scale of 0.024 in x and 0.02146
        // in y gives (30, 30, 0).
        Lab.labMenu.menuPosition =
            new Vector3(
                30f * Lab3D.GetChildGameObjectStartsWith(game, "Fang").transform.localScale.x /
                0.024f,
                30f *
                Lab3D.GetChildGameObjectStartsWith(game, "Fang").transform.localScale.y /
                0.02146f, 0);
        Lab.labMenu.iCount = 5;
        Lab.labMenu.strMenu = new string[5];
        Lab.labMenu.iMenuState = new int[5];
        Lab.labMenu.strMenu[0] = "重新实验";
        Lab.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        Lab.labMenu.strMenu[1] = "查看动画";
        Lab.labMenu.iMenuState[1] = 2;
        Lab.labMenu.strMenu[2] = "查看记录";
        Lab.labMenu.iMenuState[2] = 2;

        Lab.settingDialogName = "chm_chu_025_dialog";
        Lab3D.labObjs.Add(Lab);
    }

    private void FixPs(GameObject gmeShiGuan, GameObject Ps)
    {
        // Height comes from LabShiGuanYing's liquid, whatever object is passed, with x and z from
        // the given tube.
        Ps.transform.position =
            new Vector3(gmeShiGuan.transform.position.x,
                LabShiGuanYing.labRongQi.liquidHeight + gmeShiGuan.transform.position.y, gmeShiGuan.transform.position.z);
    }

    //本程式區塊是為了讓費泽水的標籤正反兩面現其在立面
    private void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gameBiaoQian)
    {
        // When isTalmeRel is set, the label turns 270 degrees about y; otherwise it goes back to
        // zero rotation.
        if (Labobj.labRongQi.isTalmeRel)
            gameBiaoQian.transform.localEulerAngles = new Vector3(0, 270, 0);
        else
            gameBiaoQian.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
}
