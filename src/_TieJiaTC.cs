using UnityEngine;

public class _TieJiaTC : MonoBehaviour
{
    public GameObject BoLiPian;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerStay(Collider other)
    {

        if (other.name == BoLiPian.transform.name)
        {
            // Holds the height at a fixed 0.1384 while touching the glass plate, so the plate
            // supports it; only matches by name.
            transform.position = new Vector3(transform.position.x, 0.1384f, transform.position.z);
        }
    }

}
