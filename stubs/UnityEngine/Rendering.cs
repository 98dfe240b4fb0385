// Stand-in for Unity's rendering objects (Unity engine): nothing is drawn. Meshes, materials,
// textures, shaders and renderers store what is set and report it back; a Texture2D keeps its pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    /// <summary>Keeps its pixels; EncodeToPNG writes a real PNG of them.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels = { Color.white };
        public Texture2D() { }
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public bool Resize(int w, int h) { width = Mathf.Max(1, w); height = Mathf.Max(1, h); pixels = new Color[width * height]; return true; }
        int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }
        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        /// <summary>Nothing is drawn, so the screen (or render target) reads back as the clear colour.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, false); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Camera cam = Camera.main;
            Color clear = cam != null ? cam.backgroundColor : Color.black;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, clear);
        }
        public byte[] EncodeToPNG() { return PngCodec.Encode(this); }
    }

    public class Material : Object
    {
        // A copy made by Instantiate shares these tables until it first touches them (the owner id tells).
        Dictionary<string, object> propsTable = new Dictionary<string, object>();
        HashSet<string> keywordsTable = new HashSet<string>();
        int tablesOwner;
        void OwnTables()
        {
            if (tablesOwner == GetInstanceID()) return;
            propsTable = new Dictionary<string, object>(propsTable); keywordsTable = new HashSet<string>(keywordsTable);
            tablesOwner = GetInstanceID();
        }
        Dictionary<string, object> props { get { OwnTables(); return propsTable; } }
        HashSet<string> keywords { get { OwnTables(); return keywordsTable; } }
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var kv in source.props) props[kv.Key] = kv.Value; name = source.name; }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public int renderQueue { get; set; } = 2000;
        T Get<T>(string key, T fallback) { return props.TryGetValue(key, out object v) && v is T t ? t : fallback; }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public void SetColor(string n, Color value) { props[n] = value; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public void SetFloat(string n, float value) { props[n] = value; }
        public int GetInt(string n) { return Get(n, 0); }
        public void SetInt(string n, int value) { props[n] = value; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetTexture(string n, Texture value) { props[n] = value; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 GetTextureOffset(string n) { return Get(n + "_ST_Offset", Vector2.zero); }
        public void SetTextureOffset(string n, Vector2 value) { props[n + "_ST_Offset"] = value; }
        public Vector2 GetTextureScale(string n) { return Get(n + "_ST_Scale", Vector2.one); }
        public void SetTextureScale(string n, Vector2 value) { props[n + "_ST_Scale"] = value; }
        public void Lerp(Material start, Material end, float t)
        {
            foreach (var kv in end.props)
            {
                if (kv.Value is Color ce) props[kv.Key] = Color.Lerp(start.Get(kv.Key, ce), ce, t);
                else if (kv.Value is float fe) props[kv.Key] = Mathf.Lerp(start.Get(kv.Key, fe), fe, t);
                else props[kv.Key] = kv.Value;
            }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; }
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
        public void SetTriangles(List<int> t, int submesh) { triangles = t.ToArray(); }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m = new Mesh();
        /// <summary>As in Unity: reading it when no mesh is set gives the filter a new one.</summary>
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
        public Mesh sharedMesh { get { return m; } set { m = value; } }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        int instancedFor;
        public bool enabled { get; set; } = true;
        /// <summary>As in Unity: the first read gives this renderer its own copies of its shared materials.</summary>
        public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set { materials = new[] { value }; } }
        public Material[] materials
        {
            get
            {
                if (instancedFor != GetInstanceID())
                {
                    mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    instancedFor = GetInstanceID();
                }
                return mats;
            }
            set { mats = value ?? new Material[0]; instancedFor = GetInstanceID(); }
        }
        public Material[] sharedMaterials { get { return mats; } set { mats = value ?? new Material[0]; instancedFor = 0; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public Rendering.LightProbeUsage lightProbeUsage { get; set; } = Rendering.LightProbeUsage.BlendProbes;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; } = Rendering.ReflectionProbeUsage.BlendProbes;
    }
    public class MeshRenderer : Renderer { }

    static class PngCodec
    {
        internal static byte[] Encode(Texture2D tex)
        {
            var raw = new System.IO.MemoryStream();
            for (int y = tex.height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < tex.width; x++)
                {
                    Color32 c = tex.GetPixel(x, y);
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            byte[] data = raw.ToArray();
            var z = new System.IO.MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x01);
            using (var d = new System.IO.Compression.DeflateStream(z, System.IO.Compression.CompressionMode.Compress, true)) d.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte v in data) { a = (a + v) % 65521; b = (b + a) % 65521; }
            WriteUInt(z, (b << 16) | a);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new System.IO.MemoryStream();
            WriteUInt(ihdr, (uint)tex.width); WriteUInt(ihdr, (uint)tex.height);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray()); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteUInt(System.IO.Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(System.IO.Stream s, string type, byte[] body)
        {
            byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
            WriteUInt(s, (uint)body.Length); s.Write(head, 0, 4); s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte[] part in new[] { head, body })
                foreach (byte v in part)
                {
                    crc ^= v;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            WriteUInt(s, ~crc);
        }
    }
}
