/*
 * Declares an empty MonoBehaviour with no fields or per-frame behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebGL_Mgr : MonoBehaviour
{

}
