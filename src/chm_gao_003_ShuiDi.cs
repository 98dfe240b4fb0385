/*
 * Grows the object at startPos for about half a second while shifting its centre down by half its
 * added height, then enables Rigidbody gravity and destroys it once it drops below endPos.y.
 */
using UnityEngine;

public partial class chm_gao_003_ShuiDi : MonoBehaviour
{
    public Vector3 startPos, endPos;

    void Start ()
    {
        transform.localScale = new Vector3 (0.002f, 0.003f, 0.002f);
    }
    
    
    void Update ()
    {
        if (transform.localScale.x >= 0.003f)
        {
            GetComponent<Rigidbody> ().useGravity = true;
            
        }
        else
        {
            transform.localScale += new Vector3 (0.002f, 0.003f, 0.002f) * Time.deltaTime;
            // For example, a y scale of 0.004 puts the centre 0.001 below startPos.
            transform.position = startPos - new Vector3 (0, transform.localScale.y - 0.002f, 0) * 0.5f;
        }
        
        if (transform.position.y < endPos.y)
        {
            DestroyImmediate (gameObject);
        }
    }
}
