/*
 * Clamps each particle of the attached ParticleSystem to a shape given by the LabObjectChem at
 * this object's root: Start caches both once, and LateUpdate, while playing, reads the particles,
 * adjusts lifetime, size and position, and writes them back.
 */
using UnityEngine;

public class PSDown : MonoBehaviour
{
    ParticleSystem ps;

    LabObjectChem labObj;


    // Start is called before the first frame update
    void Start()
    {
        ps = this.GetComponent<ParticleSystem>();
        labObj = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(this.gameObject)) as LabObjectChem;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (ps.isPlaying)
        {
            // GetParticles returns how many were filled; only that many are processed and written
            // back.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
            int count;

            count = ps.GetParticles(particles);
            for (int i = 0; i < count; i++)
            {
                // Never lets particles expire while the system plays.
                if (particles[i].remainingLifetime < 1)
                {
                    particles[i].remainingLifetime = 1;
                }

                float R;
                float H;
                float X;
                float size;
                float distSq;
                float theta;

                // Particle z plus local y gives height; particle x and y form the horizontal
                // plane.
                H = particles[i].position.z + this.transform.localPosition.y;
                X = particles[i].position.x + this.transform.localPosition.x;
                size = particles[i].GetCurrentSize(ps);

                // Repeats every frame, shrinking startSize by 20% until size no longer exceeds
                // liquidHeight.
                if (size > labObj.labRongQi.liquidHeight)
                {
                    particles[i].startSize *= 0.8f;//粒子变小,作用是细化颗粒,另外也更显液体
                }

                // Moves the particle down so its top edge sits on cutPlanePosition.y.
                if (H + size / 2 > labObj.labRongQi.cutPlanePosition.y)
                {
                    float over;

                    over = H + size / 2 - labObj.labRongQi.cutPlanePosition.y;
                    H -= over;
                    particles[i].position = new Vector3(X - this.transform.localPosition.x, particles[i].position.y, H - this.transform.localPosition.y);
                }

                // Raises it so its bottom edge rests on the first HRStep height.
                if (H - size / 2 < labObj.labRongQi.HRStep[0, 0])
                {
                    H = labObj.labRongQi.HRStep[0, 0] + size / 2;
                    particles[i].position = new Vector3(particles[i].position.x, particles[i].position.y, H - this.transform.localPosition.y);
                }

                distSq = X * X + particles[i].position.y * particles[i].position.y;
                theta = Math3D.XYToRad(X, particles[i].position.y);

                // If H is at or above the last HRStep height, no row pair matches and no sideways
                // limit applies.
                for (int j = 0; j < labObj.labRongQi.HRCount - 1; j++)
                {
                    if (H >= labObj.labRongQi.HRStep[j, 0]
                        && H < labObj.labRongQi.HRStep[j + 1, 0])
                    {
                        float randomScale;
                        float C;

                        // With rows (0, 2) and (4, 6) and H = 1, randomScale = 0.25 and C = 2 +
                        // 0.25 * 4 = 3.
                        randomScale = 1 - ((labObj.labRongQi.HRStep[j + 1, 0] - H) / (labObj.labRongQi.HRStep[j + 1, 0] - labObj.labRongQi.HRStep[j, 0]));
                        C = labObj.labRongQi.HRStep[j, 1] + randomScale * (labObj.labRongQi.HRStep[j + 1, 1] - labObj.labRongQi.HRStep[j, 1]);

                        if (size > C * 0.95f)
                        {
                            particles[i].startSize = C * 0.2f;
                        }

                        // With C = 3 and size 1, R = 2: a particle farther than 2 from the axis
                        // moves to distance 2 along theta, keeping z.
                        R = C - size;
                        if (distSq > R * R)
                        {
                            particles[i].position = new Vector3(R * Mathf.Cos(theta) - this.transform.localPosition.x, R * Mathf.Sin(theta),
                                particles[i].position.z);
                        }

                        break;
                    }
                }
            }

            ps.SetParticles(particles, count);
        }
    }
}
