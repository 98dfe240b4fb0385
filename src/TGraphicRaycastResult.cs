using UnityEngine;
using UnityEngine.UI;

// One graphic hit by WorldCanvasRaycast's ray: the graphic, the distance along the ray, its screen point and world point.
public struct TGraphicRaycastResult
{
    public Graphic graphic;
    public float distance;
    public Vector2 pointerPosition;
    public Vector3 position;
}
