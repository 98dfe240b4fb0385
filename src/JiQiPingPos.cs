/*
 * Keeps this object and the JiQiPing object from overlapping: each frame it pushes JiQiPing
 * sideways to a fixed x gap when the two come close. When this object's container is flagged
 * isDaoZhi, it instead only holds this object at or above a fixed height.
 */
using UnityEngine;

public partial class JiQiPingPos : MonoBehaviour
{
    public GameObject JiQiPing;
    private LabObjectChem Labobj;
    Vector3 _my;
    private void Start()
    {
        // Finds the lab record whose gmeObj is this GameObject; Update reads its labRongQi every
        // frame, so this search must find a match.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            switch (labObj.gmeObj)
            {  
                case var _ when labObj.gmeObj == gameObject:
                    Labobj = labObj as LabObjectChem;            
                    break;
            }
        }
    }

    private void Update()
    {
        _my = gameObject.transform.position;
        Vector3 old_my = JiQiPing.transform.position;

        if (Labobj.labRongQi.isDaoZhi)
        {
            // A flagged object below y 0.1341905 is lifted back to that height, and the push step
            // is skipped.
            if (gameObject.transform.position.y <= 0.1341905f)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.1341905f, gameObject.transform.position.z);
            }
            return;
        }
        // Both gaps must be under the limits, 0.0751 in x and 0.127 in y. Example: this object at
        // x 0.10 and JiQiPing at 0.05 gives a gap of 0.05, so JiQiPing moves to 0.10 - 0.0751 =
        // 0.0249. Equal x values move nothing.
        if (Mathf.Abs(_my.x - old_my.x) < 0.0751)
        {
            if (Mathf.Abs(_my.y-old_my.y)<0.127f)
            {
                if (_my.x > old_my.x)
                {
                    JiQiPing.transform.position = new Vector3(gameObject.transform.position.x - 0.0751f, JiQiPing.transform.position.y, JiQiPing.transform.position.z);

                }
                else if (_my.x < old_my.x)
                {
                    JiQiPing.transform.position = new Vector3(gameObject.transform.position.x + 0.0751f, JiQiPing.transform.position.y, JiQiPing.transform.position.z);
                }
            }
        }
    }
}
