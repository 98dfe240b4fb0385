/*
 * Publishes the latest awakened instance statically, exposing its preview light root.
 */
using UnityEngine;

public class ModelLight_S : MonoBehaviour
{
    public static ModelLight_S instance;
    public Transform PreviewLightRoot;
    private void Awake()
    {
        instance = this;
    }
}
