/*
 * Holds mouse and lock-state fields with no behaviour of its own; most are public but hidden from
 * the Inspector, for other scripts to read and set.
 */
using UnityEngine;

public class LockByHeadUpDown : MonoBehaviour
{
    [HideInInspector]
    public bool isMouseCanUse = true;
    [HideInInspector]
    public bool isMouseDown;
    private Vector3 mPos;
    [HideInInspector]
    public bool goDisable;
    [HideInInspector]
    public int movedMouse;
    [HideInInspector]
    public bool keepEnable;
    [HideInInspector]
    public _SaveLockByState_L_S l_ssssL_L_;
    [HideInInspector]
    public bool LockedChanged;
    /// <summary>
    /// The only field shown in the Inspector, defaulting to 7.
    /// </summary>
    public int maxLockedChanged = 7;
    private Vector3 oldPos;
}
