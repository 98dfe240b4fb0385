/*
 * Each frame, looks up the object named MainCamera until it is found, then copies that object's
 * rotation onto this one.
 */
using UnityEngine.UI;

using UnityEngine;

public class MouseLook : MonoBehaviour
{
    GameObject Cam;
    void Start()
    {

    }

    void Update()
    {
        if (!Cam) {
            Cam = GameObject.Find("MainCamera");
        }
        else {
            this.gameObject.transform.rotation = Cam.transform.rotation;
        }
    }
}
