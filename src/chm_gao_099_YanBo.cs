/*
 * Each frame, once canZha is still active, this container is in its pouring state and holds under
 * 2 units of liquid, the script casts a ray 0.5 units straight down from the pour point, hitting
 * only objects on the Beaker layer. If the ray hits a different object whose name starts with the
 * expected prefix and has a "MaiDiTampermanganic" child, canZha is moved onto that child with a
 * fixed local pose. The child's "KaiMao03" material then fades to light grey over 2 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class chm_gao_099_YanBo : MonoBehaviour
{
    public GameObject canZha;
    private LabObjectChem labObj;

    // Use this for initialization
    private void Start()
    {
        labObj = Lab3D.FindLabObjectByGameObject(this.gameObject) as LabObjectChem;
    }

    // Update is called once per frame
    private void Update()
    {
        Vector3 offsetPoint = default;
        RaycastHit raycastHit = default;
        var liuTiRootGme = default(GameObject);
        var liuTiGaiZi = default(GameObject);

        if (!labObj.labRongQi.isTalmeRel)
        {
            return;
        }

        // At 2 or more units of liquid the transfer is skipped, so it only happens while the
        // volume is below 2.
        if (labObj.chemContainer.liquidV >= 2)
        {
            return;
        }

        if (canZha == null || !canZha.activeSelf)
        {
            return;
        }

        // talmeRelPoint is local to this container, so it is converted to world space before
        // casting 0.5 units straight down.
        offsetPoint = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
        Ray ray = new Ray(offsetPoint, Vector3.down);
        // Shifting 1 by the layer index builds a mask that limits the raycast to colliders on the
        // Beaker layer.
        int mask = 1 << LayerMask.NameToLayer("Beaker");
        if (!Physics.Raycast(ray, out raycastHit, 0.5f, mask))
        {
            return;
        }

        liuTiRootGme = Lab3D.GetRootGameObjectFormChild(raycastHit.transform.gameObject, 1);
        // Skips the hit when the root's name equals this lab object's name, so a ray striking this
        // container's own colliders triggers nothing.
        if (liuTiRootGme.name == labObj.name)
        {
            return;
        }

        if (!((LabObjectChem) Lab3D.FindLabObjectByGameObject(liuTiRootGme)).gmeObj.name.StartsWith("chm_gao_manguangongsuanjiatong"))
        {
            return;
        }

        liuTiGaiZi = Lab3D.GetChildGameObjectByName(liuTiRootGme, "MaiDiTampermanganic");
        if (liuTiGaiZi == null)
        {
            return;
        }

        canZha.transform.SetParent(liuTiGaiZi.transform);
        canZha.transform.localPosition = new Vector3(0, 0.007f, 0);
        canZha.transform.localScale = new Vector3(0.05f, 0.04f, 0.05f);
        canZha.transform.localEulerAngles = new Vector3(0, 0, 0);
        // Clearing the field makes the null check above return on every later frame, so
        // reparenting and the colour tween run once.
        canZha = null;
        Lab3D.GetChildGameObjectByName(liuTiGaiZi, "KaiMao03").transform.GetComponent<MeshRenderer>().material
            .DOColor(new Color(0.8588235f, 0.8588235f, 0.8588235f, 1f), 2f);
    }
}
