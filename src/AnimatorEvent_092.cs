/*
 * Latches a one-way flag when PlayEvent is called; nothing here resets it.
 */
using UnityEngine;

public class AnimatorEvent_092 : MonoBehaviour
{
    bool isStart = false;

    public bool IsStart { get => isStart; }

    public void PlayEvent()
    {
        isStart = true;
    }

}
