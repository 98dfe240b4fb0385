/*
 * Each frame, lifts two child objects of this object that have dropped below a world height of
 * 0.01 back up to exactly 0.01, leaving their x and z unchanged. Start caches the children,
 * located by encoded names, and Update reads them without null checks, so both must be found.
 */
using UnityEngine;
using vJiGl01UUJfXfNWas3;



public class FixDaoGuanPos :MonoBehaviour
{
    GameObject pos = null;
    GameObject gmeObjMain = null;
    GameObject linkToCenter1 = null;
    GameObject linkToCenter2 = null;

    // Start is called before the first frame update
    void Start()
    {
        pos = transform.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742)).gameObject;
        gmeObjMain = gameObject;
        // Matched by name prefix among this object's children rather than by exact path, unlike
        // the Find call above.
        linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712));
        linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742));   
    }

    // Update is called once per frame
    void Update()
    {

        // Only one child is clamped in this if/else chain per frame; the check further down covers
        // the second child.
        if (linkToCenter1.transform.position.y < 0.01f)
        {
            linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.01f, linkToCenter1.transform.position.z);
        }
        else if (linkToCenter2.transform.position.y < 0.01f)
        {
            linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.01f, linkToCenter2.transform.position.z);
        }
        else if (linkToCenter1.transform.position.y <= 0.01f || linkToCenter2.transform.position.y <= 0.01f)
        {
            if (linkToCenter1.transform.position.y < linkToCenter2.transform.position.y)
            {
                gmeObjMain.transform.position += new Vector3(0, -linkToCenter1.transform.position.y + 0.01f, 0);
            }
            else
            {

                gmeObjMain.transform.position += new Vector3(0, -linkToCenter2.transform.position.y + 0.01f, 0);

            }
        }
        // Runs after the chain, so when the first child was clamped above, the second is also
        // clamped in the same frame.
        if (linkToCenter2.transform.position.y < 0.01f)
        {
            linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.01f, linkToCenter2.transform.position.z);
        }



    }
}
