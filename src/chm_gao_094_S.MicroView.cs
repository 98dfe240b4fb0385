/*
 * Switches between the lab view and the particle-level view by toggling scene roots, buttons and
 * the ion containers, and by removing the KI paper's lab object from Lab3D.labObjs or adding it
 * back. The isShowWeiGuan flag set here decides whether Update shows the wire electrons.
 */
using UnityEngine;

public partial class chm_gao_094_S
{
    /// <summary>
    /// 显示微观
    /// </summary>
    public void ShowWeiGuan()
    {
        cameraMain.backgroundColor = new Color(30f / 255, 30f / 255, 30f / 255);

        isShowWeiGuan = true;
        cameraMain.clearFlags = CameraClearFlags.Skybox;
        gmeWeiGuan.SetActive(true);
        // GameObject.Find only sees active objects, so the reference cached here is what lets
        // HideWeiGuan reactivate the room after it is hidden.
        if (gmeLabRoom == null)
        {
            gmeLabRoom = GameObject.Find("LabRoom");
        }
        gmeLabRoom.SetActive(false);
        if (gmeBlackBoard == null)
        {
            gmeBlackBoard = GameObject.Find("背景");
        }
        gmeBlackBoard.SetActive(false);

        buttonShowWeiGuan.SetActive(false);
        buttonHideWeiGuan.SetActive(true);

        timerCu = 0;

        gmeKITestPaper.SetActive(false);
        Lab3D.labObjs.Remove(labKITestPaper);

        gmeCuLiZis.SetActive(true);
        gmeCus.SetActive(true);

        gmeClLiZis.SetActive(true);

    }

    public void HideWeiGuan()
    {
        isShowWeiGuan = false;
        gmeWeiGuan.SetActive(false);
        if (gmeLabRoom == null)
        {
            gmeLabRoom = GameObject.Find("LabRoom");
        }
        gmeLabRoom.SetActive(true);
        if (gmeBlackBoard == null)
        {
            gmeBlackBoard = GameObject.Find("背景");
        }
        gmeBlackBoard.SetActive(true);

        buttonShowWeiGuan.SetActive(true);
        buttonHideWeiGuan.SetActive(false);


        gmeKITestPaper.SetActive(true);
        Lab3D.labObjs.Add(labKITestPaper);


        gmeCuLiZis.SetActive(false);
        gmeCus.SetActive(false);

        gmeClLiZis.SetActive(false);

        // Destroy is deferred to the end of the frame, so indexing children up to a fixed count
        // works while every Cl2 effect is removed.
        for (int i = 0; i < gmeClAnima.transform.childCount; i++)
        {
            Destroy(gmeClAnima.transform.GetChild(i).gameObject);
        }

        gmeDaoDianDianZi1.SetActive(false);
        gmeDaoDianDianZi2.SetActive(false);
    }
}
