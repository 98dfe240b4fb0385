/*
 * Logs each particle collision by writing the hit object's name.
 */
using UnityEngine;
public class ParticleSystemWorld_S : MonoBehaviour
{
    private void OnParticleCollision(GameObject other)
    {
        Debug.Log(other.name);
    }
}
