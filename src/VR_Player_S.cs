using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour.
/// </summary>
public class VR_Player_S : MonoBehaviour
{

    private string path;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
