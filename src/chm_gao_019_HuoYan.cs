/*
 * Each frame, activates gmeCube when this object is active in the hierarchy and deactivates it
 * otherwise.
 */
using UnityEngine;

public class chm_gao_019_HuoYan : MonoBehaviour
{

    public GameObject gmeCube;

    void Start()
    {
        
    }


    void Update()
    {
        if(!gameObject.activeInHierarchy)
        {
            gmeCube.SetActive(false);
            return;
        }

        gmeCube.SetActive(true);
    }
}
