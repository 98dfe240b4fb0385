/*
 * Runs one chemistry scene. Start records camera defaults and scene names, loads the beaker's
 * container with two reagents, and caches materials, a mesh and the power-supply component. While
 * that supply reports isON, Update fades three materials and shrinks the submerged part of a mesh.
 * ShowWeiGuan sets the flag that FixedUpdate waits for. FixedUpdate then locks camera controls,
 * moves the main camera (and a VR rig, if found) toward the beaker, fades in cover panels, and
 * starts async loading of another scene. Curve_CameraMove is a separate static helper that glides
 * a camera and the look-at point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class chm_gao_070_S : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static chm_gao_070_S _instance;
    public GameObject gmeShaoBei;
    LabObjectChem labShaoBei;
    Material materialLiquid;

    public GameObject gmeCYing;
    public GameObject gmeCYang;
    private Mesh mesh;

    public GameObject gmeDianYuan;//电源
    GameObject gmeKaiGuan;
    chm_gao_XueShengDianYuan xueShengDianYuan_S;

    public GameObject gameJiaZiChang;
    public GameObject gameJiaZiDuan;
    GameObject gmeYaoShi;
    Material materialJiaZiChang;
    Material materialJiaZiDuan;
    Material materialJiaZiYaoShi;

    Color startColor;
    float time1;
    public GameObject buttonShowWeiGuan;

    
    /// <summary>
    /// Set only by ShowWeiGuan; until then FixedUpdate returns at once.
    /// </summary>
    bool isShowWeiGuan;

    private Camera cameraMain;

    /// <summary>
    /// Set when the fly-in reaches 4 seconds, so FixedUpdate stops and StartLoading is started only
    /// once.
    /// </summary>
    bool cameraMove;
    float timer;
    /// <summary>
    /// Starting poses captured before the fly-in; they are the origins the lerps move away from.
    /// </summary>
    Vector3 currentPos, currentRotation, currentLookAt, currentPos_VR;

    GameObject gmeVR;
    private Camera cameraVR;

    private Camera cameraVR_R;

    public Image panel;
    public Image panel_VR;

    /// <summary>
    /// Loading percentage reported by the scene operation; displayProgress climbs toward it over
    /// time.
    /// </summary>
    private float toProgress;
    private float displayProgress;

    void Awake()
    {
        _instance = this;
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.03f, 0.17f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.03f, 0.15f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        // Index 1 ties this camera to the labScene fields ending in 1 that are set just above.
        Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70840);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124538);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124548);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124634);

        // Only the entry whose gmeObj is gmeShaoBei is set up, and labShaoBei is taken from it for
        // later use in CuChangeMesh.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShaoBei)
            {
                labShaoBei = item as LabObjectChem;
                // Adds 200 ml of one reagent by volume, then 0.2 of a second reagent through
                // AddYP.
                labShaoBei.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 200f);
                labShaoBei.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(83926), 0.2f);
                materialLiquid = Lab3D.GetChildGameObjectByName(gmeShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<MeshRenderer>().material;
            }
        }
      
        materialJiaZiChang = gameJiaZiChang.GetComponent<MeshRenderer>().materials[0];
        materialJiaZiDuan = gameJiaZiDuan.GetComponent<MeshRenderer>().materials[0];

        gmeYaoShi = Lab3D.GetChildGameObjectByName(gmeCYing, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124644));
        materialJiaZiYaoShi = gmeYaoShi.GetComponent<MeshRenderer>().material;

        // Captured before any Update lerp, so the yaoshi fade always starts from the material's
        // authored colour.
        startColor = materialJiaZiYaoShi.color;

        // MeshFilter.mesh gives this renderer its own mesh instance, so vertex edits affect only
        // this object.
        mesh = gmeCYang.GetComponentInChildren<MeshFilter>().mesh;

        gmeKaiGuan = gmeDianYuan.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108872)).gameObject;

        xueShengDianYuan_S = gmeDianYuan.GetComponent<chm_gao_XueShengDianYuan>();

        Lab3D.mouseState = MouseState.None;

        cameraMain = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>();

        currentPos = Lab3D.labScene.initCameraPosition1;
        currentRotation = Lab3D.labScene.initLookAtPosition1;
        currentLookAt = Lab3D.labScene.lookAtPositionNow1;

        panel.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (!isShowWeiGuan || cameraMove)
            return;

        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so timer counts real seconds
        // of fly-in.
        timer += Time.deltaTime;
        Lab3D.labScene.isCanFocus1 = false;
        Lab3D.labScene.isCanTranslate1 = false;
        Lab3D.labScene.isCanFY1 = false;
        Lab3D.labScene.isCanRound1 = false;
        Lab3D.labScene.lookAtPositionNow1 = new Vector3(gmeShaoBei.transform.position.x, 0.05f, gmeShaoBei.transform.position.z);
        Lab3D.isMouseCtrlButton = true;

        // Offset from the captured camera position to a point 0.05 above and 0.15 in front of the
        // beaker.
        Vector3 d = gmeShaoBei.transform.position + new Vector3(0f, 0.05f, -0.15f) - currentPos;

        if (timer <= 3)
        {
            // Linear approach finishing at 3 s; for example, at timer 1.5 the camera is halfway
            // along d.
            cameraMain.gameObject.transform.position = currentPos + d * (timer / 3);
        }
        // Narrows the field of view by 20 degrees per second, giving 40 at 1 s and 20 at 2 s.
        cameraMain.fieldOfView = 60 - 20 * timer;

        if (gmeVR)
        {
            if (!panel_VR.gameObject.activeSelf)
            {
                panel_VR.gameObject.SetActive(true);
                // Reparents only when needed, placing the panel 0.02 in front of the VR camera
                // facing forward.
                if (panel_VR.transform.parent != cameraVR.transform)
                {
                    panel_VR.transform.SetParent(cameraVR.transform);
                    panel_VR.transform.localEulerAngles = Vector3.zero;
                    panel_VR.transform.localPosition = new Vector3(0f, 0f, 0.02f);
                }
            }

            // Subtracting the camera's local position makes the VR camera itself, not the rig
            // origin, land at the target.
            Vector3 v = gmeShaoBei.transform.position + new Vector3(0.03f, 0.08f, -0.15f) - cameraVR.transform.localPosition - currentPos_VR;
            if (timer <= 3)
            {
                gmeVR.transform.position = currentPos_VR + v * (timer / 3);
            }
        }
        else
        {
            // The rig is looked up by name on each step until found; the rig is not moved on the
            // step it is found.
            gmeVR = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(61112));
            if (gmeVR)
                cameraVR = gmeVR.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40280)).gameObject.GetComponent<Camera>();
        }

        if (!panel.gameObject.activeSelf)
            panel.gameObject.SetActive(true);

        // Color.Lerp clamps t, so alpha stays 0 until 2 s and reaches 1 at 3 s; at 2.5 s it is
        // 0.5.
        panel.color = Color.Lerp(new(panel.color.r, panel.color.g, panel.color.b, 0), new(panel.color.r, panel.color.g, panel.color.b, 1), (timer - 2) / 1);

        panel_VR.color = Color.Lerp(new(panel_VR.color.r, panel_VR.color.g, panel_VR.color.b, 0), new(panel_VR.color.r, panel_VR.color.g, panel_VR.color.b, 1), (timer - 2) / 1);

        if (timer >= 4)
        {
            cameraMove = true;
            StartCoroutine(StartLoading(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124668)));
        }
    }

    void Update()
    {
        if (xueShengDianYuan_S.isON)
        {
            time1 += Time.deltaTime;

            Color color2 = new(startColor.r, startColor.g, startColor.b, 1);
            // Fades from light grey to startColor over 20 seconds of power-on time. time1 is never
            // reset, so switching off pauses the fade rather than restarting it.
            materialJiaZiChang.color = Color.Lerp(new Color(0.8862745f, 0.8862745f, 0.8862745f), color2, time1 / 20);

            Color color3 = new(startColor.r, startColor.g, startColor.b, 1);
            materialJiaZiDuan.color = Color.Lerp(new Color(0.8862745f, 0.8862745f, 0.8862745f), color3, time1 / 20);

            Color color = new(startColor.r, startColor.g, startColor.b, 1);
            // Source and target share RGB, so only alpha moves toward 1.
            materialJiaZiYaoShi.color = Color.Lerp(startColor, color, time1 / 20);

            CuChangeMesh(); 
        }
    }

    /// <summary>
    /// Restores the four camera permissions that FixedUpdate clears during the fly-in.
    /// </summary>
    void OnDisable()
    {
        Lab3D.labScene.isCanTranslate1 = true;
        Lab3D.labScene.isCanRound1 = true;
        Lab3D.labScene.isCanFY1 = true;
        Lab3D.labScene.isCanFocus1 = true;
    }

    IEnumerator StartLoading(string sceneName)
    {
        var operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

        // With activation held back, progress stops at 0.9 until activation is allowed.
        operation.allowSceneActivation = false;
        while (operation.progress < 0.9f)
        {
            // Target percentage 0–90; displayProgress chases it at 100 points per second, one step
            // per frame.
            toProgress = (int)(operation.progress * 100);
            while (displayProgress < toProgress)
            {
                displayProgress += Time.deltaTime * 100;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        // Once loading is done, the display runs to 100 at 2000 points per second.
        toProgress = 100;

        while (displayProgress < toProgress)
        {
            displayProgress += Time.deltaTime * 2000;
            yield return new WaitForEndOfFrame();
        }

        // Lab3D is reset after activation is allowed but before the operation is awaited.
        operation.allowSceneActivation = true;

        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        yield return operation;
    }

    void CuChangeMesh()
    {
        Vector3[] vertices;
        vertices = mesh.vertices;

        for (int i = 0; i < mesh.vertexCount; i++)
        {
            // Each vertex is taken to world space through child 0, and only vertices below the
            // container's cut plane y are moved.
            if (gmeCYang.transform.GetChild(0).TransformPoint(vertices[i]).y < labShaoBei.labRongQi.cutPlanePosition.y)
            {
                // Each vertex moves along one axis only: x toward 0 if x is non-zero, otherwise z.
                // At a 0.02 s frame that is 0.0000002 units.
                if (vertices[i].x < 0)
                {
                    vertices[i].x += 0.00001f * Time.deltaTime;
                }
                else if (vertices[i].x > 0)
                {
                    vertices[i].x -= 0.00001f * Time.deltaTime;
                }
                else if (vertices[i].z < 0)
                {
                    vertices[i].z += 0.00001f * Time.deltaTime;
                }
                else if (vertices[i].z > 0)
                {
                    vertices[i].z -= 0.00001f * Time.deltaTime;
                }
            }
        }

        // mesh.vertices returns a copy, so the edited array must be assigned back for the change
        // to show.
        mesh.vertices = vertices;
    }

    void PingPong(GameObject gameObject, Vector3 from, Vector3 to)
    {
        {
            // Tweens to `to` over a random 0.8–1.5 s, then calls itself with the ends swapped, so
            // it bounces back and forth indefinitely.
            gameObject.transform.DOMove(to, Random.Range(0.8f, 1.5f)).OnComplete(() => { this.PingPong(gameObject, to, from); });
        }
    }
    /// <summary>
    /// event
    /// </summary>
    public void CXSY()
    {
        // Resets Lab3D state, then reloads the scene named in Start.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public void ShowWeiGuan()
    {
        isShowWeiGuan = true;

        buttonShowWeiGuan.SetActive(false);

        // Snapshots the live camera pose as the fly-in origin, replacing the defaults set in
        // Start.
        currentPos = cameraMain.transform.position;
        currentRotation = cameraMain.transform.eulerAngles;
        currentLookAt = Lab3D.labScene.lookAtPositionNow1;

        if (CameraMain_S.IsVR)
        {
            // In VR the rig is the parent of the tracked head, and its named child camera carries
            // the panel.
            gmeVR = ShowLine.VR_Head.transform.parent.gameObject;
            cameraVR = gmeVR.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40280)).gameObject.GetComponent<Camera>();

            panel_VR.transform.SetParent(cameraVR.transform);
            panel_VR.transform.localEulerAngles = Vector3.zero;
            panel_VR.transform.localPosition = new Vector3(0f, 0f, 0.02f);

            currentPos_VR = gmeVR.transform.position;
        }
    }

    /// <summary>
    /// Disables mouse control while it lerps position and look-at together. The last step's t may
    /// pass 1, but Lerp clamps it and the final assignments snap exactly. Because the target is
    /// stored as the new init position and look-at, later camera resets use it. EndEvent runs last
    /// if given.
    /// </summary>
    public static IEnumerator Curve_CameraMove(Camera camera, Vector3 targetPos, Vector3 targetLookAtPos, float duration, Action EndEvent = null)
    {
        Lab3D.isMouseCtrlButton = false;

        float timer = 0;

        Vector3 currentPos = camera.transform.position;
        Vector3 currentLookAt = Lab3D.labScene.lookAtPositionNow1;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            camera.transform.position = Vector3.Lerp(currentPos, targetPos, timer / duration);

            Lab3D.labScene.lookAtPositionNow1 = Vector3.Lerp(currentLookAt, targetLookAtPos, timer / duration);

            yield return new WaitForEndOfFrame();
        }
        camera.transform.position = targetPos;

        Lab3D.labScene.initCameraPosition1 = targetPos;

        Lab3D.labScene.lookAtPositionNow1 = targetLookAtPos;
        Lab3D.labScene.initLookAtPosition1 = targetLookAtPos;

        Lab3D.isMouseCtrlButton = true;

        if (EndEvent != null)
            EndEvent();
    }
}
