/*
 * Component whose Start and Update methods both have empty bodies.
 */
using UnityEngine;

public class chm_gao_058_QianZiAndMeiTiao : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
    }
}
