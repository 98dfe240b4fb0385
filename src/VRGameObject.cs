using UnityEngine;

/// <summary>
/// Has no behaviour; used as a tag checked by VR_Hight.
/// </summary>
public class VRGameObject : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
