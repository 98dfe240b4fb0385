/*
 * Runs the main camera's per-frame late work. It first refreshes link positions for the lab
 * objects, then shows the popup menu in every scene except one named scene. In VR mode it also
 * hides or restores the main camera object, the canvas and the common button panel according to
 * IsChange. A separate routine switches the "[CameraRig]" object from standalone input to VR
 * pointer input.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class CameraMain_S : MonoBehaviour
{
    #region assembly
    /// <summary>
    /// Does nothing if no "[CameraRig]" exists; otherwise it adds VRPointer and VRInputModule only
    /// when they are absent, since Unity's null check makes a missing component compare equal to
    /// false.
    /// </summary>
    private void _zspace()
    {
        isMengTaiQi = false;
        GameObject rig = GameObject.Find("[CameraRig]");
        if (rig != null)
        {
            rig.GetComponent<StandaloneInputModule>().enabled = false;

            if (rig.GetComponent<VRPointer>() == false)
            {
                rig.AddComponent<VRPointer>();
            }
            rig.GetComponent<VRPointer>().enabled = true;

            if (rig.GetComponent<VRInputModule>() == false)
            {
                rig.AddComponent<VRInputModule>();
            }
            rig.GetComponent<VRInputModule>().enabled = true;
        }
    }

    #endregion
    private void LateUpdate()
    {
        // All flags are cleared before the fix-up loop below runs.
        foreach (var item in Lab3D.labObjs)
        {
            item.isUpdatedLinkTosPosition = false;
        }
        foreach (var i in Lab3D.labObjs)
        {
            {
                // When mouseState is 1, objects on the Ignore Raycast layer are skipped; when it
                // is 0, every object is fixed; any other value fixes none.
                if (Lab3D.mouseState == 1)
                {
                    if (i.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast"))
                    {
                        continue;
                    }
                    Lab3D.LateFixedPositionForLink(i);
                }
                else if (Lab3D.mouseState == 0)
                {
                    Lab3D.LateFixedPositionForLink(i);
                }
            }
        }
        if (SceneManager.GetActiveScene().name != "04PratironInteractive")
        {
            ShowPopMenu();
        }
        // Outside VR the method stops here, leaving the camera and panel visibility unchanged.
        if (!IsVR)
        {
            return;
        }

        if (IsChange)
        {
            if (Cl_CavMainCamer.activeSelf)
            {
                Cl_CavMainCamer.gameObject.SetActive(false);
            }

            // The panel Transform is found lazily and cached in panelCommonButtons, so the lookup
            // runs only until it succeeds.
            if (!panelCommonButtons)
            {
                panelCommonButtons = gme_CanvasMain.transform.Find("panelCommonButtons");
            }

            if (panelCommonButtons)
            {
                if (panelCommonButtons.gameObject.activeSelf)
                {
                    panelCommonButtons.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // With IsChange false, everything hidden above is shown again, and the canvas is
            // re-enabled.
            if (Cl_CavMainCamer)
            {
                if (!Cl_CavMainCamer.activeSelf)
                {
                    Cl_CavMainCamer.gameObject.SetActive(true);
                }
            }

            if (gmeCanvas)
            {
                if (!gmeCanvas.GetComponent<Canvas>().enabled)
                {
                    gmeCanvas.GetComponent<Canvas>().enabled = true;
                }
            }

            if (gme_CanvasMain)
            {
                if (!panelCommonButtons)
                {
                    panelCommonButtons = gme_CanvasMain.transform.Find("panelCommonButtons");
                }
            }

            if (panelCommonButtons)
            {
                if (!panelCommonButtons.gameObject.activeSelf)
                {
                    panelCommonButtons.gameObject.SetActive(true);
                }
            }
        }
    }
    private void FixedUpdate() { }
    /// <summary>
    /// Caches the current screen size in screenWidth and screenHeight.
    /// </summary>
    private void ReSize()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }
}
