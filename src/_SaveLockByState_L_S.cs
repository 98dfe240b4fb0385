using UnityEngine;

// Keeps the lock state of LockByHeadUpDown (its l_ssssL_L_ field).
public class _SaveLockByState_L_S : MonoBehaviour
{
}
