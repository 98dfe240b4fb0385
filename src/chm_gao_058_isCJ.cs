/*
 * Holds one public isCaiJian flag. Start and Update do nothing.
 */
using UnityEngine;

public class chm_gao_058_isCJ : MonoBehaviour
{
    public bool isCaiJian;
    void Start()
    {

    }

    void Update()
    {

    }
}
