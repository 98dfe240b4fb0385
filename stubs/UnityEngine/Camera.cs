// Stand-in for UnityEngine.Camera and Display (Unity engine): nothing is drawn. A camera stores
// its settings; the screen/viewport/world conversions are real math from its transform, its
// projection and the fixed screen (Screen.width x Screen.height).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum StereoTargetEyeMask { None = 0, Left = 1, Right = 2, Both = 3 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public enum MonoOrStereoscopicEye { Left, Right, Mono }

        public Camera() { cameras.Add(this); }
        internal override void DestroyComponent(bool wasActive) { base.DestroyComponent(wasActive); cameras.Remove(this); }

        static Camera[] Live() { return cameras.FindAll(c => c && c.isActiveAndEnabled).ToArray(); }
        public static Camera main { get { foreach (Camera c in Live()) if (c.CompareTag("MainCamera")) return c; return null; } }
        public static Camera current { get { return main; } }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public StereoTargetEyeMask stereoTargetEye { get; set; } = StereoTargetEyeMask.Both;
        public int targetDisplay { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        /// <summary>
        /// Setting aspect is ignored here, so the ratio always comes from pixelRect; in Unity an
        /// assigned value overrides it until ResetAspect.
        /// </summary>
        public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } set { } }
        /// <summary>
        /// Always zero in this stub, whereas Unity reports the camera's velocity from its movement.
        /// </summary>
        public Vector3 velocity { get { return Vector3.zero; } }

        public Matrix4x4 projectionMatrix
        {
            get { return orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            // An assigned matrix is ignored here and the getter keeps rebuilding it from the
            // settings, whereas Unity uses the assigned one until ResetProjectionMatrix.
            set { }
        }
        /// <summary>
        /// Renders nothing in this stub, unlike Unity, which draws the camera's view at once.
        /// </summary>
        public void Render() { }
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; rect = other.rect; targetTexture = other.targetTexture;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }

        // Half extents of the view at one unit of distance (perspective) or at any distance (orthographic).
        Vector2 HalfExtent(float distance)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(h * aspect, h);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 half = HalfExtent(orthographic ? 1f : local.z);
            if (half.x == 0f || half.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 half = HalfExtent(orthographic ? 1f : v.z);
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * half.x, (v.y - 0.5f) * 2f * half.y, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { Rect p = pixelRect; return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        /// <summary>
        /// The eye is ignored, so every eye gets the same mono result.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p, MonoOrStereoscopicEye eye) { return WorldToScreenPoint(p); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }
        public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
    }

    public sealed class Display
    {
        public static Display[] displays { get; } = { new Display() };
        public static Display main { get { return displays[0]; } }
        public bool active { get; private set; } = true;
        public int renderingWidth { get { return Screen.width; } }
        public int renderingHeight { get { return Screen.height; } }
        public void Activate() { active = true; }
        public void Activate(int width, int height, int refreshRate) { active = true; }
    }
}
