using UnityEngine;

// Marks a highlighted object (one with a Highlighter) of the scene; _JDUIMgr_S adds it at start.
public class _JDObjHighLightMgr_S : MonoBehaviour
{
}
