/*
 * Pushes this object sideways while the collider named like ShapesV touches it. On entry and on
 * each physics step of contact, it moves 0.015 in local x, away from ShapesV's side.
 */
using UnityEngine;
using static Lab3D;

public class chm_chu_039_BoLiPian : MonoBehaviour
{
    public GameObject ShapesV;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // Matching is by name, so any collider with the same name as ShapesV counts.
        if (other.name == ShapesV.name)
        {
            // The ±0.059 limits are checked before each move, so local x can end up to 0.015 past
            // them, for example 0.059 becomes 0.074.
            if (ShapesV.transform.position.x < transform.position.x && transform.localPosition.x <= 0.059f)
            {
                transform.localPosition += new Vector3(0.015f, 0, 0);
            }
            else if (ShapesV.transform.position.x >= transform.position.x && transform.localPosition.x >= -0.059f)
            {
                transform.localPosition -= new Vector3(0.015f, 0, 0);
            }
        }

    }

    /// <summary>
    /// Same rule as OnTriggerEnter, applied on every physics step of contact.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.name == ShapesV.name)
        {
            if (ShapesV.transform.position.x < transform.position.x && transform.localPosition.x <= 0.059f)
            {
                transform.localPosition += new Vector3(0.015f, 0, 0);
            }
            else if (ShapesV.transform.position.x >= transform.position.x && transform.localPosition.x >= -0.059f)
            {
                transform.localPosition -= new Vector3(0.015f, 0, 0);
            }
        }

    }
}
