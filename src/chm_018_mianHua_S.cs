/*
 * Attaches this object to the test tube's child "mianhua1" when its trigger touches an object with
 * the tube's name, then keeps it pinned there. Start caches that child, and Update copies the
 * child's position each frame while this object stays parented to it.
 */
using UnityEngine;

public partial class chm_018_mianHua_S : MonoBehaviour
{
    public GameObject ShiGuan;
    GameObject _mianhua;
    LabObjectChem labObjShiGuan;
    Vector3 startPosition;
    void Start()
    {
        startPosition = transform.position;
        // Find returns null if the tube has no child named "mianhua1", so reading gameObject here
        // would throw.
        _mianhua = ShiGuan.transform.Find("mianhua1").gameObject;
        foreach (LabObject loObj in Lab3D.labObjs)
        {
            if (loObj.gmeObj == ShiGuan)
            {
                labObjShiGuan = loObj as LabObjectChem;
            }
        }
    }
    void Update()
    {
        if (transform.parent == _mianhua.transform)
        {
            transform.position = _mianhua.transform.position;
        }
    }
    void OnTriggerEnter(Collider Other)
    {
        // Matches by name only, so any collider whose object has the same name as the tube counts.
        if (Other.transform.name == ShiGuan.name) 
        {
            // Only an unparented object attaches, so later trigger contacts have no effect.
            if (transform.parent == null)
            {
                transform.parent = _mianhua.transform;
                transform.localEulerAngles = new Vector3(270, 0, 0);
                transform.position = _mianhua.transform.position;
            }
        }

    }

}
