/*
 * Switches the lab's screen-space UI to world-space VR interaction, starts the current lab scene,
 * and saves the screen or camera data to files. ChangeUI puts a VR pointer and VR input module on
 * the eye camera and turns off the standalone input module. It also swaps graphic raycasting for
 * WorldCanvasRaycast, places the canvases at scene-specific world positions, and spawns a UI
 * camera rig plus a ray canvas at that rig. Start depends on Cl_UICamera already being set when it
 * spawns the user camera for some scenes. The capture coroutines wait for the end of the frame
 * before reading pixels or writing data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.IO;

public partial class CameraMain_S : MonoBehaviour {

    /// <summary>
    /// Runs once, before the first instance is created or any static member is used, so these
    /// statics hold their values from the start.
    /// </summary>
    static CameraMain_S() {
        TriggerFree = 0.1f;
        limitTime = new DateTime(2020, 6, 1);
    }

    void ChangeUI() {
        GameObject gmeCameraVRPointer = GameObject.Find("Camera (eye)");

        if (gmeCameraVRPointer != null) {
            if (gmeCameraVRPointer.GetComponent<VRPointer>() == null)
                gmeCameraVRPointer.AddComponent<VRPointer>();
            gmeCameraVRPointer.GetComponent<VRPointer>().enabled = true;
            if (gmeCameraVRPointer.GetComponent<VRInputModule>() == null)
                gmeCameraVRPointer.AddComponent<VRInputModule>();
            gmeCameraVRPointer.GetComponent<VRInputModule>().enabled = true;
            // Assumes the eye camera already has a StandaloneInputModule; turning it off leaves
            // the VR input module as the one driving UI events.
            gmeCameraVRPointer.GetComponent<StandaloneInputModule>().enabled = false;
            EnveManger = gmeCameraVRPointer;
        }

        // World-space canvases are hit-tested by WorldCanvasRaycast, so the default
        // GraphicRaycaster is turned off to stop two raycasters answering the same pointer.
        if (gmeCanvas.GetComponent<WorldCanvasRaycast>() == null)
            gmeCanvas.AddComponent<WorldCanvasRaycast>();
        gmeCanvas.GetComponent<GraphicRaycaster>().enabled = false;

        if (gmePlaneBlackboard != null) {
            gmePlaneBlackboard.transform.Find("GmeCanvas_BlackBoard").gameObject.AddComponent<WorldCanvasRaycast>();
            gmePlaneBlackboard.transform.Find("GmeCanvas_BlackBoard").GetComponent<GraphicRaycaster>().enabled = false;
            gmePlaneBlackboard.transform.Find("GmeCanvas_BlackBoard").GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        }

        // These three scenes share one layout turned 90 degrees in yaw; both canvases get
        // identical transforms, so they overlap exactly.
        if (Lab3D.currentSceneName == "3_1" || Lab3D.currentSceneName == "4_3" || Lab3D.currentSceneName == "5_1") {
            // No null check in this branch, so Canvas_Main_VR must exist in these scenes.
            gme_CanvasMain_VR = GameObject.Find("Canvas_Main_VR");
            gme_CanvasMain_VR.transform.position = new Vector3(2.721956f, 0.577f, -3.515f);
            gme_CanvasMain_VR.transform.localScale = new Vector3(0.0035f, 0.0035f, 0.0035f);
            gme_CanvasMain_VR.transform.localEulerAngles = new Vector3(0, 90, 0);
            gme_CanvasMain_VR.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 450f);

            gmeCanvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            gmeCanvas.transform.tag = "UICamera_Tag_All";
            // NameToLayer returns -1 for an undefined layer, and assigning -1 to a layer fails, so
            // "Default2" must exist in the project's layers.
            gmeCanvas.layer = LayerMask.NameToLayer("Default2");
            gmeCanvas.transform.position = new Vector3(2.721956f, 0.577f, -3.515f);
            gmeCanvas.transform.localScale = new Vector3(0.0035f, 0.0035f, 0.0035f);
            gmeCanvas.transform.localEulerAngles = new Vector3(0, 90, 0);
            gmeCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 450f);
        } else {
            gme_CanvasMain_VR = GameObject.Find("Canvas_Main_VR");
            if (gme_CanvasMain_VR != null) {
                gme_CanvasMain_VR.transform.position = new Vector3(-0.025f, 0.803f, 0.64f);
                gme_CanvasMain_VR.transform.localScale = new Vector3(0.0035f, 0.0035f, 0.0035f);
                gme_CanvasMain_VR.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 450f);
            }

            gmeCanvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            gmeCanvas.transform.tag = "UICamera_Tag_All";
            gmeCanvas.layer = LayerMask.NameToLayer("Default2");
            gmeCanvas.transform.position = new Vector3(-0.025f, 0.803f, 0.64f);
            gmeCanvas.transform.localScale = new Vector3(0.0035f, 0.0035f, 0.0035f);
            gmeCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 450f);
        }

        // The rig is built only once: creation is skipped if the fixed VR canvas is present or a
        // rig already exists.
        if (GameObject.Find("CanvasFixed_Lab_vr_garvevik") == null && Cl_UICamera == null) {
            if (Lab3D.currentSceneName == "3_1" || Lab3D.currentSceneName == "4_3" || Lab3D.currentSceneName == "5_1") {
                Cl_UICamera = (GameObject)Instantiate(Resources.Load("Camera_UI_Space_Main"), new Vector3(1.355f, 0.5769958f, -3.515f), Quaternion.identity);
                Cl_UICamera.transform.localEulerAngles = new Vector3(0, 90, 0);
            } else {
                // Backs the camera off in z by half the canvas's world height over tan 30 degrees.
                // If the rect height is 450, that is 225 × 0.0035 / 0.577 ≈ 1.364, which puts the
                // camera at z ≈ 0.64 − 1.364 = −0.724. From there a 60-degree vertical view would
                // just span the canvas.
                Cl_UICamera = (GameObject)Instantiate(Resources.Load("Camera_UI_Space_Main"), new Vector3(gmeCanvas.transform.position.x, gmeCanvas.transform.position.y, gmeCanvas.transform.position.z - gmeCanvas.GetComponent<RectTransform>().rect.height / 2 * (gmeCanvas.transform.localScale.y) / Mathf.Tan(30 * Mathf.Deg2Rad)), Quaternion.identity);
            }

            foreach (Transform trm in Cl_UICamera.transform) {
                if (trm.name == "L_UI" && L_UI == null) {
                    L_UI = trm.gameObject;
                    L_UI.GetComponent<Camera>().targetTexture = Resources.Load("Render_Texture_Main") as RenderTexture;
                    // Each eye camera is given its render texture and then deactivated. The null
                    // checks keep existing references from being replaced.
                    trm.gameObject.SetActive(false);
                } else if (trm.name == "R_UI" && R_UI == null) {
                    R_UI = trm.gameObject;
                    R_UI.GetComponent<Camera>().targetTexture = Resources.Load("Render_Texture_Pupil") as RenderTexture;
                    trm.gameObject.SetActive(false);
                }
            }
        }

        // Cl_UICamera must be non-null here, either created above or set before this call.
        Cl_CavMainCamer = (GameObject)Instantiate(Resources.Load("UIPrefabs/Canvas_Main_CamerRay"), Cl_UICamera.transform.position, Quaternion.identity);

        if (Lab3D.currentSceneName == "3_1" || Lab3D.currentSceneName == "4_3" || Lab3D.currentSceneName == "5_1") {
            Cl_CavMainCamer.transform.localEulerAngles = new Vector3(0, 90, 0);
        } else {
            Cl_CavMainCamer.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        Cl_UICamera.GetComponent<Camera>().depth = -2;
        GetComponent<Camera>().depth = -2;
    }

    void Start() {
        cameraMain = GetComponent<Camera>();
        LabScene_Manager.ins.Start_LabScene_Main(Lab3D.currentSceneName);

        // Spawns the user camera at the UI rig only if no clone exists yet, so repeated starts
        // don't duplicate it.
        if (Lab3D.currentSceneName == "3_3" || Lab3D.currentSceneName == "3_4" || Lab3D.currentSceneName == "4_1") {
            if (GameObject.Find("VR_User_camera_QUASAREL(Clone)") == null) {
                Instantiate(Resources.Load("VR_User_camera_QUASAREL"), Cl_UICamera.transform.position, Quaternion.identity);
            }
        }
    }

    void mr() {
        isCheck_Frame = true;
    }

    IEnumerator Capture(string fileName, MonoBehaviour behaviour) {
        // ReadPixels must run after rendering has finished, or it may capture a partly drawn
        // frame.
        yield return new WaitForEndOfFrame();

        //创建Texture2D并读取像素
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        tex.Apply();

        //写入字节
        byte[] bytes = tex.EncodeToPNG();

        File.WriteAllBytes(fileName, bytes);
        Debug.Log("Capture saved: " + fileName);
    }

    /// <summary>
    /// Writes one text line, not an image: the camera's world position, the current look-at point,
    /// and the blackboard's anchored position. CreateText creates or overwrites the file.
    /// </summary>
    IEnumerator CaptureScreenShot(string fileName) {
        yield return new WaitForEndOfFrame();

        //写入文件
        StreamWriter sw;
        FileInfo fi = new FileInfo(fileName);
        sw = fi.CreateText();
        // Requires gme_CanvasMain to carry _CanvasMain_TongBu_S with gmeBlackBoard assigned.
        GameObject gme = gme_CanvasMain.GetComponent<_CanvasMain_TongBu_S>().gmeBlackBoard;
        sw.WriteLine("[WorldSpaceCenter] " + this.gameObject.transform.position.x + "," + this.gameObject.transform.position.y + "," + this.gameObject.transform.position.z
            + " WorldSpacePoint: " + Lab3D.labScene.lookAtPositionNow1.x + "," + Lab3D.labScene.lookAtPositionNow1.y + "," + Lab3D.labScene.lookAtPositionNow1.z +
            " AnchoredPosition: " + gme.GetComponent<RectTransform>().anchoredPosition.x + "," + gme.GetComponent<RectTransform>().anchoredPosition.y);
        sw.Flush();
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// Returns the same enumerator, so it does nothing until passed to StartCoroutine.
    /// </summary>
    IEnumerator getCameraTransform(string fileName) => CaptureScreenShot(fileName);
}
