using UnityEngine;

public class JianZuiDaoGuan : UnityEngine.MonoBehaviour
{
    UnityEngine.Collider dgCollider;

    // Use this for initialization
    void Start()
    {
        dgCollider = gameObject.GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866)))
        {
            // While touching an object whose name has this prefix, the tube becomes a trigger so
            // the two pass through each other.
            dgCollider.isTrigger = true;
        }
    }
    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866)))
        {
            // Restored on exit so the tube is solid again.
            dgCollider.isTrigger = false;
        }
    }
}
