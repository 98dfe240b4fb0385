/*
 * Grows the object uniformly by 0.05 per second while its x scale is below 0.2.
 */
using UnityEngine;

public class chm_gao_056_BanDian : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        if(this.transform.localScale.x<0.2f)
            this.transform.localScale += Vector3.one * 0.05f * Time.deltaTime;
    }
}
