// Stand-in for the HighlightingSystem plug-in (outline glow around objects): nothing is drawn.
// Highlighter marks an object that can glow; HighlightingRenderer sits on the camera that would draw it.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour { }

    public class HighlightingRenderer : MonoBehaviour { }
}
