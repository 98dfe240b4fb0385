// Stand-in for UnityEngine.UI's graphics (Unity UI): Graphic, MaskableGraphic, Image, RawImage,
// Text, Shadow/Outline, layout groups and GraphicRaycaster. Nothing is drawn: values are stored and
// reported back; Text measures itself with the plain font metric of TextGenerator. No graphic is
// drawn by a canvas, so its depth is -1 and raycasting finds nothing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultGraphicMaterial;
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        static Material DefaultMat { get { return defaultGraphicMaterial ?? (defaultGraphicMaterial = new Material { name = "Default UI Material" }); } }
        public virtual Material defaultMaterial { get { return DefaultMat; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public int depth { get { return -1; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        /// <summary>
        /// Checks only that the graphic is active and enabled, and ignores the point and the
        /// camera. Unity also asks ICanvasRaycastFilter components on the parents, such as masks
        /// and canvas groups.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled; }

        protected override void OnEnable() { GraphicRegistry.enabled.Add(this); }
        protected override void OnDisable() { GraphicRegistry.enabled.Remove(this); }
    }

    /// <summary>The enabled graphics, found under their nearest canvas.</summary>
    public class GraphicRegistry
    {
        internal static readonly List<Graphic> enabled = new List<Graphic>();
        public static IList<Graphic> GetGraphicsForCanvas(Canvas canvas)
        {
            return enabled.FindAll(g => g && canvas != null && g.canvas == canvas);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        Sprite m_OverrideSprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;
        [SerializeField] VerticalWrapMode m_VerticalOverflow;
        readonly TextGenerator generator = new TextGenerator();

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                font = font, color = color, fontSize = fontSize, lineSpacing = lineSpacing, richText = supportRichText, scaleFactor = 1f,
                fontStyle = fontStyle, horizontalOverflow = horizontalOverflow, verticalOverflow = verticalOverflow,
                generationExtents = extents, pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f)
            };
        }
        Vector2 Extents { get { return rectTransform != null ? rectTransform.rect.size : Vector2.zero; } }
        /// <summary>The text laid out in the current rect, as it would be drawn.</summary>
        public TextGenerator cachedTextGenerator { get { generator.Populate(text, GetGenerationSettings(Extents)); return generator; } }
        /// <summary>Width of the longest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            get
            {
                var s = GetGenerationSettings(Vector2.zero); s.horizontalOverflow = HorizontalWrapMode.Overflow;
                var g = new TextGenerator(); g.Populate(text, s); return g.width;
            }
        }
        /// <summary>Height of the text wrapped to the current width.</summary>
        public virtual float preferredHeight
        {
            get
            {
                var g = new TextGenerator(); g.Populate(text, GetGenerationSettings(new Vector2(Extents.x, 0f))); return g.height;
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class BaseMeshEffect : UIBehaviour { }
    /// <summary>
    /// Carries no effect color or distance and leaves the mesh as it is, unlike Unity's Shadow and
    /// Outline.
    /// </summary>
    public class Shadow : BaseMeshEffect { }
    public class Outline : Shadow { }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        internal virtual bool vertical { get { return true; } }
        internal virtual float spacingValue { get { return 0f; } }
        /// <summary>Vertical groups add up the active children's preferred heights; others take the tallest.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float sum = 0f, max = 0f; int n = 0;
                foreach (Transform c in transform)
                {
                    if (!c.gameObject.activeInHierarchy) continue;
                    Text t = c.GetComponent<Text>(); LayoutGroup lg = c.GetComponent<LayoutGroup>();
                    float h = t != null ? t.preferredHeight : lg != null ? lg.preferredHeight : c is RectTransform r ? r.rect.height : 0f;
                    sum += h; max = Mathf.Max(max, h); n++;
                }
                return vertical ? sum + spacingValue * Mathf.Max(0, n - 1) : max;
            }
        }
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        internal override float spacingValue { get { return m_Spacing; } }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool vertical { get { return false; } } }

    /// <summary>Finds nothing: no graphic is drawn.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
        public override Camera eventCamera { get { return null; } }
    }
}
