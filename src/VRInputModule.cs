/*
 * EventSystem input module that passes each Process call to every VRPointer on the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VRInputModule : BaseInputModule
{
    private VRPointer[] _Controllers;

    private VRPointer[] m_Controllers
    {
        get
        {
            // The pointers are fetched once on first use, so VRPointer components added later are
            // not picked up.
            if (_Controllers == null)
            {
                _Controllers = GetComponents<VRPointer>();
            }
            return _Controllers;
        }
    }

    public override void Process()
    {
        foreach (var controller in m_Controllers)
        {
            controller.Process();
        }
    }
}
