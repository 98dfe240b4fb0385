/*
 * Counts frames and, whenever more than updateInterval seconds of real time have passed, writes
 * the average frame rate into both FPS texts and starts a new window. The other public fields are
 * UI references for the about panel, and the hover and click handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class _About_S : MonoBehaviour 
{
    public Text textWWW;
    public Text textUnderLine;
    public Text textFPS;
    public Text textFPS_EN;
    public Text support;
    public Text assit;
    public Text framerate;
    public Text about;
    public Text company;
    public Image logo;
    public float updateInterval = 0.5f;

    /// <summary>
    /// Start of the current measuring window, in real seconds since startup, so a change of
    /// Time.timeScale doesn't affect it.
    /// </summary>
    private double lastInterval;
    private int frames = 0;
    private float fps;
    public Transform CN;
    public Transform EN;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        
        float timeNow;
        ++frames;
        ////FPS
        
        timeNow = Time.realtimeSinceStartup;

        // For example, 30 frames over 0.6 seconds gives 50 fps; the window must pass the interval
        // strictly.
        if (timeNow > lastInterval + updateInterval)
        {
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
            textFPS.text = fps.ToString("崇嵌嵍崇");
            textFPS_EN.text = fps.ToString("崇嵌嵍崇");
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void OnWWWEnter()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void OnWWWExit()
    {
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void OnWWWClick()
    {
    }
}
