using UnityEngine;

public class KaiGuanCamera_S : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Fails if no object with that exact name exists or it has no Camera.
        gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("Camera (eye)").GetComponent<Camera>();

    }
}
