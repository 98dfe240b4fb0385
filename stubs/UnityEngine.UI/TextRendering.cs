// Stand-in for Unity's text rendering types (Unity engine): Font, FontStyle, CharacterInfo, wrap
// modes and TextGenerator. No font file is read: glyphs have a plain metric (half the font size for
// Latin characters, the full size for wide ones, line height 1.15 times the size) and the
// generator lays text out by it, wrapping at spaces or between wide characters.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        /// <summary>
        /// An empty body: Unity renders the requested glyphs into the font texture, but here
        /// nothing is stored, because every character already has a metric.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        /// <summary>
        /// Always returns true with the computed advance, unlike Unity, which returns false for a
        /// glyph not yet requested into the font texture.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { index = ch, size = size, advance = TextLayout.Advance(ch, size) };
            return true;
        }
    }

    public struct UIVertex { public Vector3 position; public Color32 color; }
    public struct UILineInfo { public int startCharIdx; public int height; public float topY; public float leading; }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public sealed class TextGenerator
    {
        readonly List<UIVertex> vertList = new List<UIVertex>();
        readonly List<UILineInfo> lineList = new List<UILineInfo>();
        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }
        public IList<UIVertex> verts { get { return vertList; } }
        public IList<UILineInfo> lines { get { return lineList; } }
        public int vertexCount { get { return vertList.Count; } }
        internal float width, height;

        /// <summary>Lays the text out: four vertices per character (a line break's quad is empty), one entry per line.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            // richText, scaleFactor, fontStyle and verticalOverflow are ignored, so rich-text tags
            // are laid out as plain characters, unlike Unity, which parses them when richText is
            // set.
            vertList.Clear(); lineList.Clear();
            str = str ?? "";
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            float lineH = TextLayout.LineHeight(size, settings.lineSpacing);
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0f;
            float maxW = settings.generationExtents.x;
            var starts = new List<int> { 0 };
            float pen = 0f; int lastBreak = -1;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c == '\n') { starts.Add(i + 1); pen = 0f; lastBreak = -1; continue; }
                float adv = TextLayout.Advance(c, size);
                if (wrap && pen + adv > maxW && i > starts[starts.Count - 1] && c != ' ')
                {
                    int start = lastBreak > starts[starts.Count - 1] ? lastBreak : i;
                    starts.Add(start);
                    pen = 0f;
                    for (int k = start; k < i; k++) pen += TextLayout.Advance(str[k], size);
                    lastBreak = -1;
                }
                pen += adv;
                if (c == ' ' || c >= TextLayout.WideStart) lastBreak = i + 1;
            }
            float left = -settings.pivot.x * settings.generationExtents.x;
            float top = (1f - settings.pivot.y) * settings.generationExtents.y;
            width = 0f;
            for (int l = 0; l < starts.Count; l++)
            {
                int end = l + 1 < starts.Count ? starts[l + 1] : str.Length;
                float y = top - l * lineH;
                lineList.Add(new UILineInfo { startCharIdx = starts[l], height = Mathf.CeilToInt(lineH), topY = y });
                float x = 0f;
                for (int i = starts[l]; i < end; i++)
                {
                    float adv = str[i] == '\n' ? 0f : TextLayout.Advance(str[i], size);
                    Color32 col = settings.color;
                    vertList.Add(new UIVertex { position = new Vector3(left + x, y, 0f), color = col });
                    vertList.Add(new UIVertex { position = new Vector3(left + x + adv, y, 0f), color = col });
                    vertList.Add(new UIVertex { position = new Vector3(left + x + adv, y - size, 0f), color = col });
                    vertList.Add(new UIVertex { position = new Vector3(left + x, y - size, 0f), color = col });
                    x += adv;
                }
                width = Mathf.Max(width, x);
            }
            height = starts.Count * lineH;
            return true;
        }
    }

    static class TextLayout
    {
        internal const char WideStart = '\u1100';
        internal static int Advance(char c, int size) { return c == '\n' ? 0 : c >= WideStart ? size : (size + 1) / 2; }
        internal static float LineHeight(int size, float spacing) { return size * 1.15f * (spacing > 0f ? spacing : 1f); }
    }
}
