using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Controls the speed and movement of the water particles.
/// Generates the waypoints for the particle system that simulates water.
/// </summary>
public partial class ParticleGoInWay : MonoBehaviour
{
    public GameObject gmeFather;
    private List<Vector3> wayPoints = new List<Vector3>();
    private Vector3[] directions;
    /// <summary>
    /// The particles of the particle system
    /// </summary>
    private ParticleSystem particles;

    /// <summary>
    /// List of particles with properties about position, size, velocity and remaining lifetime.
    /// </summary>
    private ParticleSystem.Particle[] particleList;

    /// <summary>
    /// The speed the particles should travel at.
    /// </summary>
    public float speed;

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        for (int i = 0; i < gmeFather.transform.childCount; i++)
        {
            // Waypoints follow the father's child order and are world positions fixed at start, so
            // later child moves are ignored.
            wayPoints.Add(gmeFather.transform.GetChild(i).transform.position);
        }

        // get reference to particle system and particle list
        particles = this.GetComponent<ParticleSystem>();

        // initialize directions between waypoints
        directions = new Vector3[wayPoints.Count];
        for (int i = 0; i < wayPoints.Count; i++)
        {
            // The first direction is measured from this object's own position.
            directions[i] = wayPoints[i] - (i - 1 >= 0 ? wayPoints[i - 1] : transform.position);
        }
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // create new particle list since lifetime is short and more particles are spawned at runtime
        particleList = new ParticleSystem.Particle[particles.particleCount];

        Vector3 target;
        int index;

        // get particles
        int count = particles.GetParticles(particleList);

        for (int i = 0; i < count; i++)
        {
            // Fraction of lifetime elapsed scaled to the waypoint count; e.g. lifetime 2,
            // remaining 1.5, 4 waypoints gives floor(0.25*4) = 1.
            index = Mathf.FloorToInt((particleList[i].startLifetime - particleList[i].remainingLifetime) / particleList[i].startLifetime * wayPoints.Count);
            if (index < 0)
                continue;

            // Particles on the last waypoint have no next point, so their velocity is left
            // unchanged.
            if (index < wayPoints.Count - 1)
            {
                target = transform.InverseTransformPoint(wayPoints[index + 1]) - transform.InverseTransformPoint(wayPoints[index]);
            }
            else
                continue;

            // Larger speed values make particles slower, and dividing by the x scale offsets the
            // object's scaling; zero for either gives infinite velocity.
            particleList[i].velocity = target * (1 / speed) * (1 / transform.localScale.x);
        }//for

        // update the particles
        particles.SetParticles(particleList, count);
    }//fun
}
