using UnityEngine;

public class JianZuiDaoGuan : UnityEngine.MonoBehaviour
{
    UnityEngine.Collider dgCollider;
    // The object whose touch turned the tube into a trigger.
    GameObject triggerObj;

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
            triggerObj = collision.gameObject;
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
    // Once the tube is a trigger, that object leaving it is reported here, not by
    // OnCollisionExit.
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == triggerObj)
        {
            dgCollider.isTrigger = false;
        }
    }
}
