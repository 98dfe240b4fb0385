/*
 * Drives a Unity home menu: it sets a frame-rate target at start, loads a lab scene when a panel
 * is pressed, and recolors five panels on pointer enter and exit. Each panel is four
 * inspector-assigned objects: the panel and icon objects carry an Image, and the title and
 * subtitle objects carry a Text. An Enter/Exit pair switches these four between a highlighted look
 * and a dimmed look. The two scene loaders write static fields on Chm_Chu_Labs and Lab3D before
 * calling SceneManager.LoadScene, so the next scene can read them. The remaining handlers quit the
 * application or start an external process.
 */
using System;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class _CanvasHomeModule_S : MonoBehaviour
{

    /// <summary>
    /// Each panel and icon object must carry an Image component, because the Enter/Exit handlers
    /// call GetComponent&lt;Image&gt;() on them with no null check.
    /// </summary>
    public GameObject gmePanelTongBu;
    public GameObject gmePanelLiXue;
    public GameObject gmePanelDianXue;
    public GameObject gmePanelGuangXue;
    public GameObject gmePanelQiCaiGui;

    public GameObject gmeImageTongBu;
    public GameObject gmeImageLiXue;
    public GameObject gmeImageDianXue;
    public GameObject gmeImageGuangXue;
    public GameObject gmeImageQiCaiGui;

    /// <summary>
    /// Title and subtitle objects must carry a Text component for the same handlers.
    /// </summary>
    public GameObject gmeTextTongBu;
    public GameObject gmeTextLiXue;
    public GameObject gmeTextDianXue;
    public GameObject gmeTextGuangXue;
    public GameObject gmeTextQiCaiGui;

    public GameObject gmeSubTongBu;
    public GameObject gmeSubLiXue;
    public GameObject gmeSubDianXue;
    public GameObject gmeSubGuangXue;
    public GameObject gmeSubQiCaiGui;

    public GameObject gmeTextTitle;
    public GameObject gmeTextSellaVia;

    /***********
     *				start
     ***********/
    void Start()
    {
        // This is only a target, and Unity may cap or ignore it, for example while vSync is
        // active.
        Application.targetFrameRate = 120;
    }

    void Update()
    {

    }

    /***********
     *				openButton
     ***********/
    public void OnPanelDiscovery()
    {
        // The scene name and notes name are cleared before Init, and the Tong Bu flag is set to
        // false after it, so this path hands the next scene empty names and a false flag.
        Chm_Chu_Labs.currentScene = "";
        Lab3D.currentSceneNotesName = "";
        Lab3D.Init();
        Lab3D.isCanvasHomeTongBu = false;
        Lab3D.LabModel = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9488);
        // The scene name comes from KX0HrYNeb(9510) and not from currentScene, which this path has
        // just emptied. Single mode unloads the open scenes, this canvas included, once the load
        // completes.
        SceneManager.LoadScene(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9510), LoadSceneMode.Single);
    }

    public void OnPanelTongBuDown()
    {
        // The stored name is read back below as the scene to load, so the field also records which
        // lab is open.
        Chm_Chu_Labs.currentScene = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9540);
        Lab3D.Init();
        // Unlike the Discovery path, this path loads languages right after Init, using a fixed
        // key.
        Lab3D.LoadLanguages("SCENE_WITHOUT_LANGUAGE");
        Lab3D.isCanvasHomeTongBu = true;
        Lab3D.LabModel = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9566);
        SceneManager.LoadScene(Chm_Chu_Labs.currentScene, LoadSceneMode.Single);
    }

    public void OnPanelTongBuEnter()
    {
        // For the highlight, 0.1882353 is 48/255, so the panel becomes opaque dark gray because
        // the three-argument Color sets alpha to 1. The icon, title and subtitle all turn full
        // white.
        gmePanelTongBu.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f);
        gmeImageTongBu.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        gmeTextTongBu.GetComponent<Text>().color = new Color(1f, 1f, 1f);
        gmeSubTongBu.GetComponent<Text>().color = new Color(1f, 1f, 1f);
    }

    public void OnPanelTongBuExit()
    {
        // To dim, the panel keeps the same gray at alpha 0, which hides it. The icon drops to 75%
        // gray, the title to 157/255 and the subtitle to 203/255, so the subtitle stays brighter
        // than the title.
        gmePanelTongBu.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f, 0f);
        gmeImageTongBu.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        gmeTextTongBu.GetComponent<Text>().color = new Color(0.6156863f, 0.6156863f, 0.6156863f);
        gmeSubTongBu.GetComponent<Text>().color = new Color(0.79607844f, 0.79607844f, 0.79607844f);
    }

    /// <summary>
    /// These are the same highlight values as the Tong Bu panel, so changing the look means editing
    /// all five Enter methods and their matching Exit methods.
    /// </summary>
    public void OnPanelLiXueEnter()
    {
        gmePanelLiXue.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f);
        gmeImageLiXue.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        gmeTextLiXue.GetComponent<Text>().color = new Color(1f, 1f, 1f);
        gmeSubLiXue.GetComponent<Text>().color = new Color(1f, 1f, 1f);
    }

    public void OnPanelLiXueExit()
    {
        gmePanelLiXue.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f, 0f);
        gmeImageLiXue.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        gmeTextLiXue.GetComponent<Text>().color = new Color(0.6156863f, 0.6156863f, 0.6156863f);
        gmeSubLiXue.GetComponent<Text>().color = new Color(0.79607844f, 0.79607844f, 0.79607844f);
    }

    public void OnPanelDianXueEnter()
    {
        gmePanelDianXue.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f);
        gmeImageDianXue.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        gmeTextDianXue.GetComponent<Text>().color = new Color(1f, 1f, 1f);
        gmeSubDianXue.GetComponent<Text>().color = new Color(1f, 1f, 1f);
    }

    public void OnPanelDianXueExit()
    {
        gmePanelDianXue.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f, 0f);
        gmeImageDianXue.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        gmeTextDianXue.GetComponent<Text>().color = new Color(0.6156863f, 0.6156863f, 0.6156863f);
        gmeSubDianXue.GetComponent<Text>().color = new Color(0.79607844f, 0.79607844f, 0.79607844f);
    }

    public void OnPanelGuangXueEnter()
    {
        gmePanelGuangXue.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f);
        gmeImageGuangXue.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        gmeTextGuangXue.GetComponent<Text>().color = new Color(1f, 1f, 1f);
        gmeSubGuangXue.GetComponent<Text>().color = new Color(1f, 1f, 1f);
    }

    public void OnPanelGuangXueExit()
    {
        gmePanelGuangXue.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f, 0f);
        gmeImageGuangXue.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        gmeTextGuangXue.GetComponent<Text>().color = new Color(0.6156863f, 0.6156863f, 0.6156863f);
        gmeSubGuangXue.GetComponent<Text>().color = new Color(0.79607844f, 0.79607844f, 0.79607844f);
    }

    public void OnPanelQiCaiGuiEnter()
    {
        gmePanelQiCaiGui.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f);
        gmeImageQiCaiGui.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        gmeTextQiCaiGui.GetComponent<Text>().color = new Color(1f, 1f, 1f);
        gmeSubQiCaiGui.GetComponent<Text>().color = new Color(1f, 1f, 1f);
    }

    public void OnPanelQiCaiGuiExit()
    {
        gmePanelQiCaiGui.GetComponent<Image>().color = new Color(0.1882353f, 0.1882353f, 0.1882353f, 0f);
        gmeImageQiCaiGui.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        gmeTextQiCaiGui.GetComponent<Text>().color = new Color(0.6156863f, 0.6156863f, 0.6156863f);
        gmeSubQiCaiGui.GetComponent<Text>().color = new Color(0.79607844f, 0.79607844f, 0.79607844f);
    }

    public void OnClose()
    {
        // This has no effect in the Unity editor and only ends a built player.
        Application.Quit();
    }

    public void OnFenZiMoXingDown()
    {
        // Passes the string from KX0HrYNeb(9582) to Process.Start, which can throw if it cannot
        // start the target, and nothing here catches the exception.
        System.Diagnostics.Process.Start(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9582));
    }

    /// <summary>
    /// Unity constructs MonoBehaviours itself, and construction can also happen during
    /// serialization, so the call here runs earlier than Start or any handler of this class.
    /// </summary>
    public _CanvasHomeModule_S()
    {
        cH8IXcwQY4Peh2qpAn.xrUtBVoaXtCT6B0w6a.IqwLJibz1ymGb();
    }
}
