/*
 * Unity component that builds the counter in Start, then each frame counts it and writes the rate
 * into the assigned Text.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class newFps : MonoBehaviour
{
    public Text ceshi;
    private DeltaFps fps;
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        fps = new DeltaFps();
        fps.Init();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        fps.UpDate();
        fps.OnGui(ceshi);
    }
}
