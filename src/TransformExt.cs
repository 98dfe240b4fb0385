/*
 * Walks up the parent chain to test whether a transform is hi itself or sits anywhere below it.
 */
using UnityEngine;

public static class TransformExt
{
    public static bool BeToHi(this Transform sub, Transform hi)
    {
        if (sub == null)
            return false;

        if (sub == hi)
            return true;

        return BeToHi(sub.transform.parent, hi);
    }
}
