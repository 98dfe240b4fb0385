/*
 * Measures frame rate by counting UpDate calls; once more than 0.2 s of real, unscaled time has
 * passed, it divides that count by the elapsed time. OnGui writes the latest rate into a Text.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class DeltaFps
{
    private float updateInterval = 0.2f;
    private float lastIntervas;
    private int flames;
    private float _FPS;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Init()
    {
        lastIntervas = Time.realtimeSinceStartup;
        flames = 0;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpDate()
    {
        flames += 1;
        if (Time.realtimeSinceStartup > lastIntervas + updateInterval)
        {
            // For example, 12 frames over 0.21 s gives about 57.
            _FPS = (float)flames / (Time.realtimeSinceStartup - lastIntervas);
            flames = 0;
            lastIntervas = Time.realtimeSinceStartup;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnGui(Text text)
    {
        text.text = _FPS.ToString();
    }
}
