/*
 * Flags whether this collider overlaps a trigger whose name starts with a fixed prefix, and keeps
 * that trigger's name and object for other scripts to poll.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class CubeTest : MonoBehaviour
{
    public bool isShoot = false;
    public string sTargetName;
    public GameObject getObj;

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        isShoot = false;
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {

    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerStay(Collider other)
    {
        if (other.name.StartsWith("lmg_chm_chu_052_S"))
        {
            isShoot = true;
            sTargetName = other.name;
            getObj = other.gameObject;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerExit(Collider other)
    {
        // Any exit clears all three fields, even from a collider that never matched the prefix.
        isShoot = false;
        sTargetName = null;
        getObj = null;
    }
}
