using UnityEngine;

/// <summary>
/// A hint that destroys itself two seconds after it starts.
/// </summary>
public class QuitTiShi_S : MonoBehaviour
{
    private float startTime;

    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Time.time is scaled game time, so setting the time scale to zero also stops this
        // countdown.
        if (Time.time - startTime >= 2f)
        {
            Destroy(gameObject); // 销毁当前GameObject
        }
    }
}
