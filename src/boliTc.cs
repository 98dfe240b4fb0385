/*
 * While another collider stays in this trigger, moves this object to height _h when that collider
 * shares a name with BoLiPian or BoLiPian2.
 */
using UnityEngine;

public class boliTc : MonoBehaviour
{

    public GameObject BoLiPian;

    public GameObject BoLiPian2;

    public float _h;

    private bool _TcControler;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay(Collider other)
    {

        // Matching is by name, so any object named like either one also triggers the move.
        if (other.transform.name == BoLiPian.transform.name)
        {
            Vector3 _TcPos = transform.position;
            // Keeps x, sets y to _h and sets z to 0.
            transform.position = new Vector3(_TcPos.x, _h, 0);
        }
        if (other.transform.name == BoLiPian2.transform.name)
        {
            Vector3 _TcPos = transform.position;
            transform.position = new Vector3(_TcPos.x, _h, 0);
        }

    }

}
