// Stand-in for Unity's UI module types in namespace UnityEngine (Unity engine): Canvas, RenderMode,
// Sprite and RectTransformUtility. Nothing is drawn; a canvas stores its settings and reports them.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public int targetDisplay { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public Camera worldCamera { get; set; }
    }

    /// <summary>A sprite's art is not loaded: it stands on a blank texture named after it.</summary>
    public class Sprite : Object
    {
        Texture2D tex;
        public Texture2D texture { get { return tex ?? (tex = new Texture2D { name = name }); } internal set { tex = value; } }
    }

    public static class RectTransformUtility
    {
        // With a null camera (an overlay canvas) the screen point is the world point; with a camera
        // the screen point goes through the camera's ray.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            return ScreenPointToLocal(rect, cam == null ? screenPoint : (Vector2)cam.ScreenToWorldPoint(screenPoint), out localPoint);
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return ContainsScreenPoint(rect, cam == null ? screenPoint : (Vector2)cam.ScreenToWorldPoint(screenPoint));
        }

        /// <summary>Screen point to the rect's local plane along the view axis (no camera: screen is world).</summary>
        internal static bool ScreenPointToLocal(RectTransform rect, Vector2 screenPoint, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            var ray = new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            Vector3 n = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(n, ray.direction);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float dist = Vector3.Dot(n, rect.position - ray.origin) / denom;
            if (dist < 0f) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(dist));
            return true;
        }
        internal static bool ContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return ScreenPointToLocal(rect, screenPoint, out Vector2 p) && rect.rect.Contains(p);
        }
    }
}
