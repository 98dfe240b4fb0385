/*
 * Emits a fixed number of particles once and places each on a circle whose radius lies between
 * minRadius and maxRadius. Every frame it advances each particle's stored angle and rewrites the
 * particle's position on that circle. particleAttr and particleArray share indexes: the first
 * holds radius and angle in degrees, and the second holds the positions pushed back with
 * SetParticles. With _Kai off, odd and even indexes spin in opposite directions; with it on, all
 * spin one way at speeds set by index bands of size particleNum/Part.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class testParticle : MonoBehaviour
{
    public partial class particleClass
    {
        public float radiu;

        public float angle;

        public particleClass(float radiu_, float angle_) { radiu = radiu_; angle = angle_; }
    }

    public ParticleSystem particleSystem;

    private ParticleSystem.Particle[] particleArray;

    private particleClass[] particleAttr;

    public int particleNum;

    public float minRadius;

    public float maxRadius;

    public int Part;

    public float speed;

    public bool _Kai;

    public float _Zz;

    private int _p;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        particleAttr = new particleClass[particleNum];
        particleArray = new ParticleSystem.Particle[particleNum];
        particleSystem.maxParticles = particleNum;
        particleSystem.Emit(particleNum);
        particleSystem.GetParticles(particleArray);
        for (int index = 0; index < particleNum; index++)
        {
            float angle = Random.Range(0f, 360f);
            // The lower bound falls in [minRadius, mid] and the upper bound in [mid, maxRadius],
            // which pulls radii toward the middle. With min 1 and max 3, mid is 2, and the radius
            // is drawn between a lower bound of 1–2 and an upper bound of 2–3.
            float midRadius = (maxRadius + minRadius) / 2f;
            float minRate = Random.Range(1f, midRadius / minRadius);
            float maxRate = Random.Range(midRadius / maxRadius, 1f);
            float radius = Random.Range(minRadius * minRate, maxRadius * maxRate);
            float z = Random.Range(0f, 0.0188f);
            particleAttr[index] = new particleClass(radius, angle);
            particleArray[index].position = new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), z);
        }
        particleSystem.SetParticles(particleArray, particleNum);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        for (int index = 0; index < particleNum; index++)
        {
            if (_Kai)
            {
                // For each band _p, the particle gains 0.08 of its base step outside the band and
                // 0.8*(_p+1)/Part inside it, summed over all bands. Example: Part 2, particleNum
                // 10, index 7. The base is (7%2+1)*speed = 2*speed. Band 0 adds 0.08 of that and
                // band 1 (indexes 6–9) adds 0.8, for a total of 1.76*speed.
                for (_p = 0; _p < Part; _p++)
                {
                    if (index <= particleNum * ((float)_p / Part))
                    {
                        particleAttr[index].angle += (index % Part + 1) * speed * 0.8f * 0.1f;
                    }
                    else if (index >= particleNum * ((float)(_p + 1) / Part))
                    {
                        particleAttr[index].angle += (index % Part + 1) * speed * 0.8f * 0.1f;
                    }
                    else
                    {
                        particleAttr[index].angle += (index % Part + 1) * speed * 0.8f * ((float)(_p + 1) / Part);
                    }
                }
            }
            else if (index % 2 != 0)
            {
                particleAttr[index].angle -= (index % Part + 1) * speed;
            }
            else
            {
                particleAttr[index].angle += (index % Part + 1) * speed;
            }
            // The remainder keeps the angle between -360 and 360 with the sign of the angle, and
            // the next line converts it to radians.
            particleAttr[index].angle = particleAttr[index].angle % 360f;
            float rad = particleAttr[index].angle / 180f * Mathf.PI;
            _Zz = 0.0188f * ((_p + 1) / Part);
            // Depth keeps its emitted value but is raised to at least 0.002.
            if (particleArray[index].position.z > 0.002f)
            {
                particleArray[index].position = new Vector3(particleAttr[index].radiu * Mathf.Cos(rad), particleAttr[index].radiu * Mathf.Sin(rad), particleArray[index].position.z);
            }
            else
            {
                particleArray[index].position = new Vector3(particleAttr[index].radiu * Mathf.Cos(rad), particleAttr[index].radiu * Mathf.Sin(rad), 0.002f);
            }
        }
        particleSystem.SetParticles(particleArray, particleNum);
    }
}
