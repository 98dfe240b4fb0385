// Stand-in for Unity's lights, render settings, quality settings, render textures and the other
// renderers (LineRenderer, SkinnedMeshRenderer, SpriteRenderer, TextMesh), Gizmos and SystemInfo (Unity engine):
// nothing is drawn; they store what is set and report it back.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps lights, render and quality settings, render textures, renderers, gizmos and system
    /// information as plain values that read back as they were set, with nothing drawn or
    /// allocated.
    /// </summary>
    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public LightShadows shadows { get; set; }
        public int cullingMask { get; set; } = -1;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
        public static float reflectionIntensity { get; set; } = 1f;
        public static int reflectionBounces { get; set; } = 1;
        public static bool fog { get; set; }
    }

    public static class QualitySettings
    {
        static int level = 3;
        /// <summary>
        /// This is a fixed list of six levels; Unity reads the level names from the project's
        /// quality settings.
        /// </summary>
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int antiAliasing { get; set; }
        public static bool realtimeReflectionProbes { get; set; } = true;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }
    public enum ShadowQuality { Disable, HardOnly, All }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        internal RenderTexture() : this(256, 256, 24) { }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public static RenderTexture active { get; set; }
        /// <summary>
        /// This always reports success and allocates nothing, unlike Unity, which creates the
        /// texture on the GPU and returns false when that fails.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get { return points.Length; } set { System.Array.Resize(ref points, Mathf.Max(0, value)); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool loop { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; } = new Mesh();
        Dictionary<int, float> weightTable; int weightOwner;
        Dictionary<int, float> weights { get { return InstanceTables.Own(this, ref weightTable, ref weightOwner); } }
    }

    /// <summary>Only what src/ uses of it: the renderer's own settings (its sprite is not read).</summary>
    public sealed class SpriteRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
        public float lineSpacing { get; set; } = 1f;
        public bool richText { get; set; } = true;
        public Font font { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        /// <summary>
        /// These draw calls do nothing here; Unity draws these shapes in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class SystemInfo
    {
        static string id;
        /// <summary>One identifier per machine and user, kept as Unity keeps it: stable between runs.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string seed = System.Environment.MachineName + "/" + System.Environment.UserName;
                using (var sha = System.Security.Cryptography.SHA1.Create())
                    id = System.BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed))).Replace("-", "").ToLowerInvariant();
                return id;
            }
        }
        public static string deviceName { get { return System.Environment.MachineName; } }
    }
}
