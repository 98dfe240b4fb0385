/*
 * Keeps particle effects inside lab containers whose inner wall is described by the HRStep table.
 * Each HRStep row holds a height in column 0 and an inner radius in column 1, and the radius
 * between two rows is interpolated linearly. PSXiuZheng_RS_Smoke works on smoke in world space: it
 * finds each particle's container through WorldPositionInWitchRongQiByHRStep, then bounces the
 * particle off the floor, the lid of a sealed container and the side wall. PSXiuZheng works on a
 * particle system tied to one container, in a frame whose z axis is the container's height, and
 * holds particles under a tilted surface plane and inside the wall. Both methods read all
 * particles into an array, edit those copies and write them back with SetParticles, so nothing
 * changes until that final call.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class LabRongQi : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void PSXiuZheng_RS_Smoke(ParticleSystem ps)
    {
        if (!ps.isPlaying)
        {
            return;
        }
        // A new array sized by particleCount is filled by GetParticles; only the first count
        // entries are processed and written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);
        for (int i = 0; i < count; i++)
        {
            float chaZhi;
            // A null container leaves the particle unchanged; a negative chaZhi removes it by
            // zeroing its lifetime and moving it to y = 1000 in world space.
            LabObjectChem labObj = WorldPositionInWitchRongQiByHRStep(null, particles[i].position, out chaZhi);
            if (labObj == null)
            {
                continue;
            }
            if (chaZhi < 0)
            {
                particles[i].remainingLifetime = 0;
                particles[i].position = new Vector3(0, 1000, 0);
                continue;
            }
            // All checks below run in the container object's local space, where y is the height
            // measured against HRStep column 0.
            Vector3 iLocalPos = labObj.gmeObj.transform.InverseTransformPoint(particles[i].position);
            float localX = iLocalPos.x;
            float localY = iLocalPos.y;
            float localZ = iLocalPos.z;
            // r is half the current size, used as the particle's radius so that its edge, not its
            // centre, meets the walls.
            float r = particles[i].GetCurrentSize(ps) / 2;
            // Particles below the first row's height or above the last row's height get no
            // correction at all.
            if (localY < labObj.labRongQi.HRStep[0, 0])
            {
                continue;
            }
            if (localY > labObj.labRongQi.HRStep[labObj.labRongQi.HRCount - 1, 0])
            {
                continue;
            }
            // Within r of the floor the particle is lifted so its edge rests on it, and its
            // vertical velocity is flipped with every component halved, giving a damped bounce.
            // Example: floor 0, r 0.005, localY 0.002 gives a new localY of 0.005.
            if (localY < labObj.labRongQi.HRStep[0, 0] + r)
            {
                particles[i].position = labObj.gmeObj.transform.TransformPoint(localX, labObj.labRongQi.HRStep[0, 0] + r, localZ);
                particles[i].velocity = new Vector3(particles[i].velocity.x * 0.5f, -particles[i].velocity.y * 0.5f, particles[i].velocity.z * 0.5f);
            }
            else if (localY >= labObj.labRongQi.HRStep[labObj.labRongQi.HRCount - 1, 0] - r && labObj.chemContainer.isMiFeng)
            {
                // The top acts as a ceiling only when the container is sealed (isMiFeng);
                // otherwise particles near the top get no bounce.
                particles[i].position = labObj.gmeObj.transform.TransformPoint(new Vector3(localX, labObj.labRongQi.HRStep[labObj.labRongQi.HRCount - 1, 0] - r, localZ));
                particles[i].velocity = new Vector3(particles[i].velocity.x * 0.5f, -particles[i].velocity.y * 0.5f, particles[i].velocity.z * 0.5f);
            }
            // Horizontal distance from the container's axis and its angle in the x-z plane, used
            // to push the particle back along the same direction.
            float rdToCenter = Mathf.Sqrt(localX * localX + localZ * localZ);
            float rad = Math3D.XYToRad(localX, localZ);
            for (int j = 0; j < labObj.labRongQi.HRCount - 1; j++)
            {
                // Finds the segment holding localY; with rows ascending in height, at most one
                // segment matches.
                if (localY >= labObj.labRongQi.HRStep[j, 0] && localY < labObj.labRongQi.HRStep[j + 1, 0])
                {
                    // Linear interpolation of the wall radius between the two rows. Example: rows
                    // (0, 0.02) and (0.1, 0.04) at localY 0.05 give 0.02 + 0.5 * 0.02 = 0.03; with
                    // r 0.005, maxDis becomes 0.025.
                    float maxDis = labObj.labRongQi.HRStep[j, 1] + (1 - (labObj.labRongQi.HRStep[j + 1, 0] - localY) / (labObj.labRongQi.HRStep[j + 1, 0] - labObj.labRongQi.HRStep[j, 0])) * (labObj.labRongQi.HRStep[j + 1, 1] - labObj.labRongQi.HRStep[j, 1]);
                    maxDis -= r;
                    // A centre beyond the wall radius itself is left alone; continue moves on to
                    // segments that cannot match, so the particle is not corrected.
                    if (rdToCenter > maxDis + r)
                    {
                        continue;
                    }
                    // Only particles whose edge overlaps the wall are pulled in, to 98% of maxDis.
                    // Horizontal velocity is reversed and halved, and a small downward term is
                    // added. Continuing the example, a distance of 0.028 is moved to 0.0245.
                    if (rdToCenter > maxDis)
                    {
                        maxDis *= 0.98f;
                        particles[i].position = labObj.gmeObj.transform.TransformPoint(new Vector3(maxDis * Mathf.Cos(rad), localY, maxDis * Mathf.Sin(rad)));
                        particles[i].velocity = new Vector3(-particles[i].velocity.x * 0.5f, particles[i].velocity.y * 0.5f - 0.01f, -particles[i].velocity.z * 0.5f);
                    }
                    break;
                }
            }
        }
        // Writes back the edited copies; without this call none of the changes above take effect.
        ps.SetParticles(particles, count);
    }

    //PSXiuZheng 的修正类型（iType）
    public static class XiuZhengType { public const int xieShou = 0, chenDian = 1; }

    /// <summary>
    /// iType picks the handling: 0 is xieShou, 1 is chenDian, and 2 is a literal with its own
    /// rules.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void PSXiuZheng(ParticleSystem ps, LabObjectChem labObj, Vector3 localPosition, int iType)
    {
        if (ps == null)
        {
            return;
        }
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);
        // Tilt angle of the surface plane in radians, taken from forceDeg when isForceDeg is set
        // and from oldTalmeRelDeg otherwise.
        float talmeRelRad;
        if (labObj.labRongQi.isForceDeg)
        {
            talmeRelRad = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
        }
        else
        {
            talmeRelRad = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        }
        for (int i = 0; i < count; i++)
        {
            // The system's local z plus localPosition.y is the container height, and local x plus
            // localPosition.x is the container's x; local y is used directly as the second
            // horizontal axis, with no offset.
            float y = particles[i].position.z + localPosition.y;
            float x = particles[i].position.x + localPosition.x;
            float size = particles[i].GetCurrentSize(ps);

            float relRad;
            float rdToCenter;
            // A particle larger than liquidHeight has its startSize cut by 20% on each call, so a
            // size that stays too large shrinks geometrically over successive calls.
            if (size > labObj.labRongQi.liquidHeight)
            {
                particles[i].startSize *= 0.8f;
            }
            if (iType == XiuZhengType.xieShou)
            {
                // A particle whose bottom edge is below height zero is moved onto the local axis
                // at z = size.
                if (y - size < 0)
                {
                    particles[i].position = new Vector3(0, 0, size);
                }
                // cutPlane is the cut-plane point projected on the tilt's normal (sin, cos). The
                // same projection of (x, y) then measures a particle against the surface. With no
                // tilt, this reduces to comparing y with cutPlanePosition.y.
                float cutPlane = labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad);
                // The surface is a plane tilted by talmeRelRad through cutPlanePosition; explosion
                // particles above it die at once instead of being pushed back.
                if (x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) > -size / 2 + cutPlane)
                {
                    particles[i].remainingLifetime = 0;
                    continue;
                }
                // rdToCenter is the squared distance from the axis here, so it is compared with
                // maxDis squared and no square root is taken.
                rdToCenter = x * x + particles[i].position.y * particles[i].position.y;
                relRad = Math3D.XYToRad(x, particles[i].position.y);
                for (int m = 0; m < labObj.labRongQi.HRCount - 1; m++)
                {
                    if (y >= labObj.labRongQi.HRStep[m, 0] && y < labObj.labRongQi.HRStep[m + 1, 0])
                    {
                        // Wall radius interpolated as in PSXiuZheng_RS_Smoke, minus the full size
                        // rather than half of it.
                        float maxDis = labObj.labRongQi.HRStep[m, 1] + (1 - (labObj.labRongQi.HRStep[m + 1, 0] - y) / (labObj.labRongQi.HRStep[m + 1, 0] - labObj.labRongQi.HRStep[m, 0])) * (labObj.labRongQi.HRStep[m + 1, 1] - labObj.labRongQi.HRStep[m, 1]) - size;
                        if (rdToCenter > maxDis * maxDis)
                        {
                            // The clamped point is written back in particle-system space:
                            // localPosition.x is subtracted again and z is kept.
                            particles[i].position = new Vector3(maxDis * Mathf.Cos(relRad) - localPosition.x, maxDis * Mathf.Sin(relRad), particles[i].position.z);
                        }
                        break;
                    }
                }
            }
            else if (iType == XiuZhengType.chenDian)
            {
                // While emitCountChenDianA is positive, each particle gets an outward horizontal
                // velocity along its local angle and a fixed sinking z speed. Speed falls with |z|
                // and with the count. Example: z = 0.01 and a count of 2 give a divisor of (1 + 2)
                // * 2 = 6, so the speed is at most 0.004 / 6, about 0.00067.
                if (labObj.labRongQi.emitCountChenDianA > 0)
                {
                    float emitRad = Math3D.XYToRad(particles[i].position.x, particles[i].position.y);
                    float emitFactor = (1 + Mathf.Abs(particles[i].position.z) * 200) * labObj.labRongQi.emitCountChenDianA;
                    float speed = 0.002f * (Random.value * 2) / emitFactor;
                    particles[i].velocity = new Vector3(speed * Mathf.Cos(emitRad), speed * Mathf.Sin(emitRad), -0.0002f);
                }
                else if (Mathf.Abs(particles[i].velocity.x) < 0.0001f && particles[i].velocity.z < 0.0002f)
                {
                    // Nearly still particles, with a tiny x speed and a z speed under 0.0002, just
                    // sink at the fixed rate.
                    particles[i].velocity = new Vector3(0, 0, -0.0002f);
                }
                else
                {
                    // Otherwise the new x and y components are the old x and z components each
                    // divided by 1.2, and z is reset to the sink rate.
                    particles[i].velocity = new Vector3(particles[i].velocity.x / 1.2f, particles[i].velocity.z / 1.2f, -0.0002f);
                }
                //沉淀现象结束时所在点位的衰减
                if (particles[i].remainingLifetime <= 1.2f && particles[i].remainingLifetime > 0.8f)
                {
                    // Lifetimes in (0.8, 1.2] are snapped to 1 so they fall in the >= 0.98 window
                    // checked next.
                    particles[i].remainingLifetime = 1;
                }
                // Each reduce slot with a positive count claims particles of its colour one by
                // one, setting their lifetime to psLeftTime and decrementing its count. A slot
                // therefore affects at most its count of particles, and one particle can be
                // claimed by several slots of the same colour.
                if (particles[i].remainingLifetime >= 0.98f)
                {
                    for (int m = 0; m < labObj.labRongQi.psReduceCountA; m++)
                    {
                        if (labObj.labRongQi.psReducePSCountA[m] > 0)
                        {
                            if (particles[i].startColor == labObj.labRongQi.psReducePSColorA[m])
                            {
                                particles[i].remainingLifetime = labObj.chemContainer.psLeftTime;
                                labObj.labRongQi.psReducePSCountA[m]--;
                            }
                        }
                    }
                }
                // A particle whose top edge lies above the tilted plane is moved back along the
                // normal by the overshoot. Example with no tilt, cutPlane 0.08, y 0.079 and size
                // 0.004: over is 0.001 and y becomes 0.078, leaving the top edge on the plane.
                float cutPlane = labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad);
                if (x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) + size / 2 > cutPlane)
                {
                    float over = x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) + size / 2 - cutPlane;
                    y -= over * Mathf.Cos(talmeRelRad);
                    x -= over * Mathf.Sin(talmeRelRad);
                    // x and y are updated as well, so the floor and wall checks below use the
                    // corrected point.
                    particles[i].position = new Vector3(x - localPosition.x, particles[i].position.y, y - localPosition.y);
                }
                // The floor check runs after the surface clamp, so when both apply the particle
                // ends resting on the floor.
                if (y - size / 2 < labObj.labRongQi.HRStep[0, 0])
                {
                    y = labObj.labRongQi.HRStep[0, 0] + size / 2;
                    particles[i].position = new Vector3(particles[i].position.x, particles[i].position.y, y - localPosition.y);
                }
                rdToCenter = x * x + particles[i].position.y * particles[i].position.y;
                relRad = Math3D.XYToRad(x, particles[i].position.y);
                for (int m = 0; m < labObj.labRongQi.HRCount - 1; m++)
                {
                    if (y >= labObj.labRongQi.HRStep[m, 0] && y < labObj.labRongQi.HRStep[m + 1, 0])
                    {
                        float stepR = labObj.labRongQi.HRStep[m, 1] + (1 - (labObj.labRongQi.HRStep[m + 1, 0] - y) / (labObj.labRongQi.HRStep[m + 1, 0] - labObj.labRongQi.HRStep[m, 0])) * (labObj.labRongQi.HRStep[m + 1, 1] - labObj.labRongQi.HRStep[m, 1]);
                        // A particle nearly as wide as the wall radius has its startSize set to a
                        // fifth of that radius.
                        if (size > stepR * 0.95f)
                        {
                            particles[i].startSize = stepR * 0.2f;
                        }
                        // Type 1 keeps the whole size clear of the wall; type 2 below keeps only
                        // half of it.
                        float maxDis = stepR - size;
                        if (rdToCenter > maxDis * maxDis)
                        {
                            particles[i].position = new Vector3(maxDis * Mathf.Cos(relRad) - localPosition.x, maxDis * Mathf.Sin(relRad), particles[i].position.z);
                        }
                        break;
                    }
                }
            }
            else if (iType == 2)
            {
                // Type 2 always sinks at a far slower fixed rate and has no emission or damping
                // branches. Its lifetime and colour handling follows chenDian but uses the B
                // tables.
                particles[i].velocity = new Vector3(0, 0, -0.00001f);
                if (particles[i].remainingLifetime <= 1.2f && particles[i].remainingLifetime > 0.8f)
                {
                    particles[i].remainingLifetime = 1;
                }
                if (particles[i].remainingLifetime >= 0.98f)
                {
                    for (int m = 0; m < labObj.labRongQi.psReduceCountB; m++)
                    {
                        if (labObj.labRongQi.psReducePSCountB[m] > 0)
                        {
                            if (particles[i].startColor == labObj.labRongQi.psReducePSColorB[m])
                            {
                                particles[i].remainingLifetime = labObj.chemContainer.psLeftTime;
                                labObj.labRongQi.psReducePSCountB[m]--;
                            }
                        }
                    }
                }
                float cutPlane = labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad);
                if (x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) + size / 2 > cutPlane)
                {
                    float over = x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) + size / 2 - cutPlane;
                    y -= over * Mathf.Cos(talmeRelRad);
                    x -= over * Mathf.Sin(talmeRelRad);
                    particles[i].position = new Vector3(x - localPosition.x, particles[i].position.y, y - localPosition.y);
                }
                if (y - size / 2 < labObj.labRongQi.HRStep[0, 0])
                {
                    y = labObj.labRongQi.HRStep[0, 0] + size / 2;
                    particles[i].position = new Vector3(particles[i].position.x, particles[i].position.y, y - localPosition.y);
                }
                rdToCenter = x * x + particles[i].position.y * particles[i].position.y;
                relRad = Math3D.XYToRad(x, particles[i].position.y);
                for (int m = 0; m < labObj.labRongQi.HRCount - 1; m++)
                {
                    if (y >= labObj.labRongQi.HRStep[m, 0] && y < labObj.labRongQi.HRStep[m + 1, 0])
                    {
                        float stepR = labObj.labRongQi.HRStep[m, 1] + (1 - (labObj.labRongQi.HRStep[m + 1, 0] - y) / (labObj.labRongQi.HRStep[m + 1, 0] - labObj.labRongQi.HRStep[m, 0])) * (labObj.labRongQi.HRStep[m + 1, 1] - labObj.labRongQi.HRStep[m, 1]);
                        if (size > stepR * 0.95f)
                        {
                            particles[i].startSize = stepR * 0.2f;
                        }
                        float maxDis = stepR - size / 2;
                        if (rdToCenter > maxDis * maxDis)
                        {
                            particles[i].position = new Vector3(maxDis * Mathf.Cos(relRad) - localPosition.x, maxDis * Mathf.Sin(relRad), particles[i].position.z);
                        }
                        break;
                    }
                }
            }
        }
        ps.SetParticles(particles, count);
        // After a chenDian or type 2 pass, psLeftTime is reset to 0.78. While it stays 0.78,
        // particles given that lifetime are below 0.98 and outside (0.8, 1.2], so later passes do
        // not claim them again.
        if (iType == XiuZhengType.chenDian || iType == 2)
        {
            labObj.chemContainer.psLeftTime = 0.78f;
        }
    }
}
