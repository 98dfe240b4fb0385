/*
 * While labRongQi.isTalmeRel is set and the liquid is strictly between 0 and 2, casts a ray 0.5
 * units straight down from this container's talmeRelPoint, on a single layer, every frame. If the
 * root object hit is a different lab object whose name has the given prefix, ziCai is reparented
 * onto it with a fixed local position, scale and rotation. ziCai is then cleared so the transfer
 * happens only once.
 */
using vJiGl01UUJfXfNWas3;
using UnityEngine;

public class chm_chu_064_YanBo : MonoBehaviour {

    public GameObject ziCai;
    LabObjectChem labObj;

    // Use this for initialization
    void Start() {
        // labObj is resolved once here, and Update reads it every frame.
        labObj = Lab3D.FindLabObjectByGameObject(gameObject) as LabObjectChem;
    }
    
    // Update is called once per frame
    void Update() {
        if (labObj.labRongQi.isTalmeRel)
        {
            // Both bounds are strict, so a liquidV of exactly 0 or 2 skips the transfer.
            if (labObj.chemContainer.liquidV < 2)
            {
                if (labObj.chemContainer.liquidV > 0)
                {
                    if (ziCai != null)
                    {
                        Ray ray = new Ray(labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint), Vector3.down);
                        // The mask keeps only the named layer's bit, so a layer of 8 would give 1
                        // << 8 = 256.
                        int layerMask = 1 << LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
                        {
                            // The collider hit can be a child, so the hit is walked up to its root
                            // object before the names are compared.
                            GameObject gmeObj = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject,1);
                            // The comparison is by name, so any object named the same as this one
                            // is also skipped.
                            if (gmeObj.name != labObj.name)
                            {
                                if((Lab3D.FindLabObjectByGameObject(gmeObj) as LabObjectChem).gmeObj.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)))
                                {
                                    ziCai.transform.SetParent(gmeObj.transform);
                                    ziCai.transform.localPosition = new Vector3(0.0058f, 0.0787f, 0.02f);
                                    ziCai.transform.localScale = new Vector3(0.5f, 0.7f, 0.7f);
                                    ziCai.transform.localEulerAngles = new Vector3(61, 0, 0);
                                    // Clearing ziCai makes the null check above fail on later
                                    // frames, so the raycast no longer runs.
                                    ziCai = null;
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
