/*
 * Trigger on a child collider that stores, on the parent's chm_gao_YaoChi_S, the first other lab
 * object that enters and clears it when that object leaves.
 */
using UnityEngine;

public class chm_gao_YaoChi_Child : MonoBehaviour
{
    chm_gao_YaoChi_S yaochi;
    void Start()
    {
        yaochi = transform.parent.GetComponent<chm_gao_YaoChi_S>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        // Only one object is tracked at a time, so later entries are ignored until the stored one
        // exits.
        if (yaochi.CollideByYaoChi != null)
            return;

        if (other.gameObject.name == ChemDataManager.RongQiHuNeiLeft)
            return;

        LabObjectChem item = Lab3D.FindLabObjectByGameObject(
            Lab3D.GetRootGameObjectFormChild(other.gameObject, 1)) as LabObjectChem;
        if (item == null)
            return;

        // The parent's own lab object is never stored.
        if (item.gmeObj != this.transform.parent.gameObject)
        {
            yaochi.CollideByYaoChi = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (yaochi.CollideByYaoChi != null)
        {
            if (yaochi.CollideByYaoChi == Lab3D.GetRootGameObjectFormChild(other.gameObject, 1))
            {
                yaochi.CollideByYaoChi = null;
            }
        }
    }
}
