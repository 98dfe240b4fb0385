/*
 * Switches UI raycasting between Unity's GraphicRaycaster and WorldCanvasRaycast, according to
 * CameraMain_S.IsChange, on this object and on one other scene object found by name. OnEnable
 * starts a coroutine that waits one end of frame before switching. It then walks up the parent
 * chain, collecting each Canvas and disabling its WorldCanvasRaycast. OnDisable stops the
 * coroutine and re-enables those ancestor raycasters only when IsChange is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JDDropdownHelper : MonoBehaviour
{
    private const string TargetObjectName = "UNREADABLE_OBJECT_NAME";

    bool isChange = false;
    /// <summary>
    /// Ancestor canvases gathered by CheckCanvas, so OnDisable can restore their world raycasters.
    /// </summary>
    private List<Canvas> canvas = new List<Canvas>();
    Canvas tmpCanvas;
    Coroutine ct;
    private void OnEnable()
    {
        ct = StartCoroutine(ChangeUiCtrl());
    }
    private void OnDisable()
    {
        // If the coroutine was never started, no canvases were gathered, so there is nothing to
        // restore.
        if (ct == null)
        {
            return;
        }
        StopCoroutine(ct);
        for (int i = 0; i < canvas.Count; i++)
        {
            // When IsChange is false, the ancestor world raycasters stay disabled as CheckCanvas
            // left them.
            if (CameraMain_S.IsChange)
            {
                WorldCanvasRaycast canvasWorld = canvas[i].GetComponent<WorldCanvasRaycast>();
                if (canvasWorld != null)
                {
                    canvasWorld.enabled = true;
                }
            }
        }
    }

    IEnumerator ChangeUiCtrl()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        yield return wait;//异步，方便其他脚本启动完成
        JDDropdownHelper script = this;
        script.isChange = CameraMain_S.IsChange;
        GraphicRaycaster graphic = script.GetComponent<GraphicRaycaster>();
        if (graphic != null)
        {
            graphic.enabled = false;
        }
        // A WorldCanvasRaycast is added when absent, so the enabled toggles below always have a
        // component to set.
        WorldCanvasRaycast world = script.GetComponent<WorldCanvasRaycast>();
        if (world == null)
        {
            world = script.gameObject.AddComponent<WorldCanvasRaycast>();
        }
        GameObject target = GameObject.Find(TargetObjectName);
        if (target)
        {
            // The named object must carry a GraphicRaycaster, since the result is used without a
            // null check.
            target.GetComponent<GraphicRaycaster>().enabled = false;
            if (target.GetComponent<WorldCanvasRaycast>() == null)
            {
                target.AddComponent<WorldCanvasRaycast>();
            }
        }

        // In IsChange mode the world-space raycaster handles input on both objects; otherwise the
        // standard GraphicRaycaster does.
        if (CameraMain_S.IsChange)
        {
            if (graphic != null)
            {
                graphic.enabled = false;
            }
            world.enabled = true;
            if (target)
            {
                target.GetComponent<GraphicRaycaster>().enabled = false;
                target.GetComponent<WorldCanvasRaycast>().enabled = true;
            }
        }
        else
        {
            if (graphic != null)
            {
                graphic.enabled = true;
            }
            world.enabled = false;
            if (target)
            {
                target.GetComponent<GraphicRaycaster>().enabled = true;
                target.GetComponent<WorldCanvasRaycast>().enabled = false;
            }
        }
        // The climb starts at the parent, so a Canvas on this object itself is not collected.
        script.CheckCanvas(script.transform.parent);
        // The coroutine idles each end of frame until OnDisable stops it.
        while (true)
        {
            yield return wait;
        }
    }
    /// <summary>
    /// Recurses up to the root; with canvases on the parent and the root, both are added and their
    /// world raycasters are disabled.
    /// </summary>
    void CheckCanvas(Transform tfm)
    {
        tmpCanvas = tfm.GetComponent<Canvas>();
        if (tmpCanvas != null)
        {
            canvas.Add(tmpCanvas);
            if (tmpCanvas.GetComponent<WorldCanvasRaycast>())
            {
                tmpCanvas.GetComponent<WorldCanvasRaycast>().enabled = false;
            }
        }

        if (tfm.parent != null)
        {
            CheckCanvas(tfm.parent);
        }
    }
}
