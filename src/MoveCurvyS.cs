/*
 * Holds this object at the height midway between two points each frame, e.g. 1 and 3 give 2.
 */
using UnityEngine;

public class MoveCurvyS : MonoBehaviour
{
    public GameObject pointUp;

    public GameObject pointDown;

    private void Update()
    {
        transform.position = new Vector3(transform.position.x, (pointUp.transform.position.y + pointDown.transform.position.y)/2f, transform.position.z);
    }
}
