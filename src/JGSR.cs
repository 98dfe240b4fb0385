/*
 * Turns the object about its local up axis, 25 degrees per second.
 */
using UnityEngine;

public class JGSR : MonoBehaviour {


    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(Vector3.up * 25 * Time.deltaTime, Space.Self);
    }
}
