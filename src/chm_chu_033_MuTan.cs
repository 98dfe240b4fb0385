/*
 * Moves this object from a tilting parent named "gmeBanZhu" onto the gmeZhuXinPing object. While
 * the parent's local z angle is at least 10, the object slides 0.0005 along local x each frame,
 * which is 0.03 per second at 60 fps. When the object touches a collider named like gmeZhuXinPing
 * with the tilt at 18 or more, it is placed 0.01 above that object, retagged and reparented to it.
 */
using UnityEngine;

public class chm_chu_033_MuTan : MonoBehaviour
{
    public GameObject gmeZhuXinPing;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Both the sliding and the transfer happen only while the parent's name is exactly
        // "gmeBanZhu". After reparenting, the parent's name changes, so both stop.
        if (transform.parent.name == "gmeBanZhu")
        {
            GameObject gmeRot = transform.parent.gameObject;
            float x;
            if (gmeRot.transform.localEulerAngles.z >= 10)
            {
                x = transform.localPosition.x - 0.0005f;

                transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
            }

        }
    }


    void OnTriggerEnter(Collider other)
    {

        if (other.name == gmeZhuXinPing.name)
        {
            if (transform.parent.name == "gmeBanZhu")
            {
                if (transform.parent.gameObject.transform.localEulerAngles.z >= 18)
                {
                    // Detaching first makes the world position below apply without an old parent's
                    // transform.
                    transform.parent = null;

                    transform.position = gmeZhuXinPing.transform.position + new Vector3(0, 0.01f, 0);

                    tag = "chm_chu_jinabanxia";

                    transform.SetParent(gmeZhuXinPing.transform);
                }

            }
        }
    }

    /// <summary>
    /// Repeats the transfer for contacts that began while the tilt was still under 18, so the move
    /// happens once the tilt reaches 18.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.name == gmeZhuXinPing.name)
        {
            if (transform.parent.name == "gmeBanZhu")
            {
                if (transform.parent.gameObject.transform.localEulerAngles.z >= 18)
                {
                    transform.position = gmeZhuXinPing.transform.position + new Vector3(0, 0.01f, 0);
                    tag = "chm_chu_jinabanxia";
                    transform.SetParent(gmeZhuXinPing.transform);
                }

            }
        }


    }


}
