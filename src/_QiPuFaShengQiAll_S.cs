/*
 * On Start, frees its children, names gmeMain as the parent for gmeTop's lab object, destroys
 * itself, then refreshes player state.
 */
using UnityEngine;

public class _QiPuFaShengQiAll_S : MonoBehaviour
{
    public GameObject gmeMain;
    public GameObject gmeTop;
    private void Awake()
    {
    }
    private void Start()
    {
        // Detaching first keeps the children alive when this object is destroyed below.
        transform.DetachChildren();
        Lab3D.FindLabObjectByGameObject(gmeTop).parentName = gmeMain.name;
        Object.DestroyImmediate(gameObject);
        Lab3D.UpdatePlayerAndPlayerControl();
    }
    private void Update()
    {
    }
    public void UpdateLinkByPropertys()
    {
    }
    public void UpdateLinkToPropertys()
    {
    }
}
