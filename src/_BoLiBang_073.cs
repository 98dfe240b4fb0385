using UnityEngine;

// Glass rod of experiment 073: the "clear" menu button marks it clean before its next dip.
public class _BoLiBang_073 : MonoBehaviour
{
    public bool isQingLi;
}
