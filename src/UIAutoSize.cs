/*
 * Turns the canvas on this object into an 800 by 450 world-space canvas with no camera when it
 * wakes. It swaps the GraphicRaycaster for an enabled WorldCanvasRaycast, and sets the static
 * isCanvasHomeTongBu flag to whether a "VRROOT_New" object exists.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIAutoSize : MonoBehaviour
{
    private Canvas mCanvas;
    private RectTransform _canvasRect;
    private Vector3 offset;

    /// <summary>
    /// Static, so the last instance to wake decides the value for all of them.
    /// </summary>
    public static bool isCanvasHomeTongBu;

    void Awake()
    {
        _canvasRect = GetComponent<RectTransform>();
        mCanvas = transform.GetComponent<Canvas>();
        mCanvas.renderMode = RenderMode.WorldSpace;
        mCanvas.worldCamera = null;
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 450);

        if (transform.GetComponent<GraphicRaycaster>())
        {
            transform.GetComponent<GraphicRaycaster>().enabled = false;
        }

        if (gameObject.GetComponent<WorldCanvasRaycast>() == null)
        {
            gameObject.AddComponent<WorldCanvasRaycast>();
        }
        else
        {
            gameObject.GetComponent<WorldCanvasRaycast>().enabled = true;
        }

        offset = new Vector3(-0.025f, 0.803f, 0.64f);

        if (GameObject.Find("VRROOT_New"))
        {
            isCanvasHomeTongBu = true;
            return;
        }

        isCanvasHomeTongBu = false;
    }
}
