using UnityEngine;

/// <summary>
/// This component has no behaviour of its own because Start and Update are both empty.
/// </summary>
public class _DeskTop1_S : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
