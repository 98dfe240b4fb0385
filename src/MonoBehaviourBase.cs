/*
 * Looks up a component by interface type on the given component's object or this one.
 */
using UnityEngine;

public abstract class MonoBehaviourBase : MonoBehaviour
{
    public I GetInterfaceComponent<I>(Component mb = null) where I : class
    {
        mb = mb == null ? this : mb;
        return mb.GetComponent(typeof(I)) as I;
    }
}
