using UnityEngine;

public class ChangeCursorCollider : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public LabObjectChem labShiGuan;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up once at Start; null if the found object is not a LabObjectChem.
        labShiGuan = Lab3D.FindLabObjectByGameObject(gmeShiGuan) as LabObjectChem;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
