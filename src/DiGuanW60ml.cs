/*
 * Lifts this object to a fixed height when a trigger touches a collider whose name is not in
 * CantBeAcross. The same check runs on entry and on every frame of contact.
 */
using UnityEngine;

public class DiGuanW60ml : MonoBehaviour
{
    public GameObject[] CantBeAcross;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i <= CantBeAcross.Length - 1; i++)
        {
            if (other.name == CantBeAcross[i].name)
            {
                break;
            }
            // Reaching the last index means no listed name matched, because a match breaks out
            // first. An empty array runs no iteration, so nothing is lifted.
            if (i == CantBeAcross.Length - 1)
            {
                // For example, y of 0.08 is below 0.0826 and is raised to 0.083, while any y from
                // 0.0826 upward is left alone.
                if (transform.position.y < 0.0826f)
                {
                    transform.position = new Vector3(transform.position.x, 0.083f, transform.position.z);
                }
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        for (int i = 0; i <= CantBeAcross.Length - 1; i++)
        {
            if (other.name == CantBeAcross[i].name)
            {
                break;
            }
            if (i == CantBeAcross.Length - 1)
            {
                if (transform.position.y < 0.0826f)
                {
                    transform.position = new Vector3(transform.position.x, 0.083f, transform.position.z);
                }
            }
        }
    }
}
