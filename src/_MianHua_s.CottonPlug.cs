/*
 * Acts as a plug for the ShiGuan tube: touching a collider named like the tube snaps it under the
 * tube's MianHua child, which it then follows. While the tube holds KMnO4 with a positive amount,
 * the tube's menu stays off and its layer is set to ShangPin until the plug is attached, and then
 * the menu is enabled. Update relies on Start having found the tube's LabObjectChem.
 */
using UnityEngine;

public partial class _MianHua_s : MonoBehaviour
{
    public GameObject ShiGuan;//试管

    GameObject _mianhua;
    LabObjectChem labObjShiGuan;
    Vector3 startPosition;

    void Start()
    {
        _mianhua = ShiGuan.transform.Find("MianHua").gameObject;

        startPosition = transform.position;

        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == ShiGuan)
            {
                labObjShiGuan = item as LabObjectChem;
            }
        }
    }

    void Update()
    {
        if (transform.parent == _mianhua.transform)
        {
            transform.position = _mianhua.transform.position;
        }

        bool isGJM = false;//是否有高锰酸钾
        // yp and yp_mol are read at the same index, and any KMnO4 entry above 0 sets the flag.
        for (int i = 0; i < labObjShiGuan.chemContainer.yp.Count; i++)
        {
            if (labObjShiGuan.chemContainer.yp[i].symbol == "KMnO4")
            {
                if (labObjShiGuan.chemContainer.yp_mol[i] > 0f)
                {
                    isGJM = true;
                }
            }
        }

        if (isGJM == true)
        {
            if (transform.parent == null)
            {
                ShiGuan.gameObject.layer = LayerMask.NameToLayer("ShangPin");

                //收缩界面
                labObjShiGuan.isMenuEnable = false;
                return;
            }

            // Reached only when the plug is parented, since the unattached case returns above.
            labObjShiGuan.isMenuEnable = true;
        }
    }

    private void OnTriggerEnter(Collider Other)
    {
        if (Other.transform.name == ShiGuan.name)
        {
            if (transform.parent == null)
            {
                transform.position = _mianhua.transform.position;
                transform.parent = _mianhua.transform;
                transform.localEulerAngles = new Vector3(270f, 0f, 0f);
            }
        }
    }
}
