/*
 * Gives each instance a unique name on Awake by appending the shared, post-incremented
 * Lab3D.ObjNameNO counter to a looked-up prefix. The DelYP coroutine waits half a second, then
 * destroys the object only if it has no parent and its name equals another looked-up string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class chm_chu_040_YPKL : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject gmeBody;


    void Awake()
    {

        gmeObjMain = gameObject;

        gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98124) + Lab3D.ObjNameNO++;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {

    }
    private IEnumerator DelYP()
    {
        yield return new WaitForSeconds(0.5f);
        if (transform.parent == null)
        {
            if (gameObject.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97862))
            {
                Destroy(gameObject);
            }
        }
    }
}
