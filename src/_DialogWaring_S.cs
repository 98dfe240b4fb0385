/*
 * Holds a warning dialog's size, type and text; it has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class _DialogWaring_S : MonoBehaviour
{
    public float width;
    public float height;
    public string dialogType;
    public string text;

    void Start()
    {
    }

    void Update()
    {
    }
}
