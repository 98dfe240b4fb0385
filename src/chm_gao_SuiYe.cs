/*
 * Each frame, while suiYe is set, the script checks whether the container is in its pouring state.
 * If so, it casts a ray 0.5 units down from the pour point onto the Beaker layer. On a hit whose
 * root name starts with the prefix, an active suiYe is hidden, the target's "FeiCao" child is
 * shown and isHaveY is cleared. If suiYe is already hidden while isHaveY is still true, a warning
 * is shown instead. The Rigidbody mass then follows isHaveY.
 */
using UnityEngine;

public class chm_gao_SuiYe : MonoBehaviour
{
    private LabObjectChem labLvZhi;

    public GameObject suiYe;

    public bool isHaveY = false;
    private Rigidbody rigidbody;

    // Use this for initialization
    void Start()
    {
        // Scans every lab object; a later match overwrites an earlier one, and labLvZhi stays null
        // if none matches.
        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == this.gameObject)
            {
                labLvZhi = labObj as LabObjectChem;
            }
        }

        rigidbody = this.gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 offsetPoint = default;
        RaycastHit raycastHit = default;
        var liuTiRootGme = default(GameObject);

        // Returning here also skips the mass update below, so the mass keeps its last value once
        // suiYe is null.
        if (suiYe == null)
        {
            return;
        }

        if (labLvZhi.labRongQi.isTalmeRel)
        {
            offsetPoint = labLvZhi.gmeObj.transform.TransformPoint(labLvZhi.labRongQi.talmeRelPoint);
            Ray ray = new Ray(offsetPoint, Vector3.down);
            int mask = 1 << LayerMask.NameToLayer("Beaker");
            if (Physics.Raycast(ray, out raycastHit, 0.5f, mask))
            {
                liuTiRootGme = Lab3D.GetRootGameObjectFormChild(raycastHit.collider.gameObject, 1);
                if (liuTiRootGme.name.StartsWith("TARGET_NAME_PREFIX"))
                {
                    if (suiYe.activeSelf)
                    {
                        Lab3D.GetChildGameObjectByName(liuTiRootGme, "FeiCao").SetActive(true);
                        suiYe.SetActive(false);
                        isHaveY = false;
                    }
                    else if (WaringMessage._instance.waringPanel.activeSelf == false && isHaveY)
                    {
                        WaringMessage._instance.ShowWarningMesssage("当前材料有毒，请做好个人安全防护！谨慎使用", 0, 4);
                    }
                }
            }
        }

        // Mass is 0.006 while isHaveY holds and 0.001 otherwise, reassigned on every frame that
        // gets past the null check.
        if (isHaveY)
        {
            rigidbody.mass = 0.006f;
        }
        else
        {
            rigidbody.mass = 0.001f;
        }
    }
}
