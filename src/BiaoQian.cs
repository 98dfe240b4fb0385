/*
 * Keeps this object parented under the scene object named "NormalObj_" plus the Lab3D.ObjNameNO
 * value read at Start, searching by name each frame until it is found.
 */
using UnityEngine;

public class BiaoQian : MonoBehaviour
{
    private GameObject gmeObjMain;

    private string name;

    private void Start()
    {
        name = "NormalObj_" + Lab3D.ObjNameNO;
    }

    private void Update()
    {
        if (this.gmeObjMain == null)
        {
            this.gmeObjMain = GameObject.Find(this.name);
        }

        if (this.gmeObjMain != null)
        {
            base.transform.parent = this.gmeObjMain.transform;
        }
    }
}
