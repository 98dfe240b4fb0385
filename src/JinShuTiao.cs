/*
 * Zeroes the object's local rotation while it is on the "hand" layer, and seats it on a matching
 * object it touches.
 */
using UnityEngine;

public class JinShuTiao : MonoBehaviour
{
    void Start()
	{
	}

	void Update()
	{
        if (this.gameObject.layer == LayerMask.NameToLayer("hand"))
        {
            this.transform.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name.StartsWith("chm_gao_062_pingheng") && this.transform.parent == null)
        {
            // Snapping 0.17 above the target first makes the 0.5 s iTween move a fixed short drop
            // to 0.0125 above it.
            this.gameObject.transform.position = new Vector3(0, 0.17f, 0) + other.transform.position;
            iTween.MoveTo(this.gameObject, other.transform.position + new Vector3(0, 0.0125f, 0), 0.5f);

            // Once parented, the parent == null check fails, so later contacts do not snap it
            // again.
            this.gameObject.transform.parent = other.gameObject.transform;
        }
    }
}
