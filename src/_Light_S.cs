using UnityEngine;

/// <summary>
/// Sets fixed scene lighting at start: the left and top lights are dimmed, and the bottom and right
/// lights are switched on.
/// </summary>
public class _Light_S : MonoBehaviour
{
    public Light lightLeft;
    public Light lightRight;
    public Light lightTop;
    public Light lightBottom;
    public Light lightBack;

    // Start is called before the first frame update
    void Start()
    {
        lightLeft.intensity = 0.5f;
        lightTop.intensity = 0.75f;
        lightBottom.gameObject.SetActive(true);
        lightRight.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
