/*
 * Moves liquid and bubbles between lab containers each frame. QiPaoXiuZhengFreeObject keeps bubble
 * particles inside a container: it spreads them outward, kills those that rise past the tilted
 * liquid surface, and pushes them back inside the bottom and the wall profile. DealLouDouShuChu
 * casts a ray straight down from a point above a source container to find an upright container
 * below. It compares the liquid-column pressure on each side, then shows a stream and moves liquid
 * forward, or moves it backward when the outlet is submerged. The wall profile for both is the
 * HRStep table: rows of height (column 0) and radius (column 1), HRCount rows long, sorted by
 * height.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class LabRongQi : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void QiPaoXiuZhengFreeObject(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        Vector3 center = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        // The array is sized from particleCount, but only the count returned by GetParticles is
        // processed and written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);
        float rad = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

        for (int index = 0; index < count; index++)
        {
            Vector3 local = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[index].position);
            float y = local.y;
            float x = local.x;
            float z = local.z;
            float offset = 0.0025f;

            // Spread the bubble slowly away from the emitter.
            float dx = x - center.x;
            float dz = z - center.z;
            // Polar coordinates around the emitter in the container's x-z plane. Each frame the
            // radius grows by 0.01·deltaTime, so at 60 fps a bubble drifts about 0.00017 outward
            // per frame.
            float spread = Mathf.Sqrt(dx * dx + dz * dz);
            float spreadAngle = Math3D.XYToRad(dx, dz);
            spread += 0.01f * Time.deltaTime;
            x = center.x + spread * Mathf.Cos(spreadAngle);
            z = center.z + spread * Mathf.Sin(spreadAngle);

            bool isDone = false;
            // Signed distance along the tilted surface normal (rotated by oldTalmeRelDeg about z);
            // a particle past the cut plane, less the offset margin, is above the liquid.
            if (x * Mathf.Sin(rad) + y * Mathf.Cos(rad)
                > -offset + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(rad)
                    + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(rad))
            {
                // Above the liquid surface: kill the bubble.
                particles[index].position = new Vector3(0f, 1e+30f, 0f);
                // A zero remaining lifetime removes the particle. Moving it far away keeps it from
                // showing at its old spot in the meantime.
                particles[index].remainingLifetime = 0f;
                isDone = true;
            }
            else if (y < otherLabobj.labRongQi.HRStep[0, 0] + offset)
            {
                // Below the bottom: put it back onto the bottom.
                float distance = Mathf.Sqrt(x * x + z * z);
                float angle = Math3D.XYToRad(x, z);
                // The bottom ring's radius, less the margin, is the furthest out a bubble may sit
                // on the floor.
                float radius = otherLabobj.labRongQi.HRStep[0, 1] - offset;
                Vector3 position;
                if (distance > radius)
                {
                    position = new Vector3(
                        radius * Mathf.Cos(angle),
                        otherLabobj.labRongQi.HRStep[0, 0] + offset,
                        radius * Mathf.Sin(angle)
                    );
                }
                else
                {
                    position = new Vector3(x, otherLabobj.labRongQi.HRStep[0, 0] + offset, z);
                }
                particles[index].position = otherLabobj.gmeObj.transform.TransformPoint(position);
                // Zeroing vertical velocity stops a clamped bubble from sinking straight back
                // through the floor.
                particles[index].velocity = new Vector3(
                    particles[index].velocity.x,
                    0f,
                    particles[index].velocity.z
                );
                isDone = true;
            }
            else
            {
                // Keep it inside the wall of the matching height step.
                float distance = Mathf.Sqrt(x * x + z * z);
                float angle = Math3D.XYToRad(x, z);
                for (int step = 0; step < otherLabobj.labRongQi.HRCount - 1; step++)
                {
                    // Only the first band containing y is used. If y is above the last listed
                    // height, no band matches and the bubble keeps its spread position.
                    if (y >= otherLabobj.labRongQi.HRStep[step, 0] && y < otherLabobj.labRongQi.HRStep[step + 1, 0])
                    {
                        // Linear interpolation of wall radius by height, less the margin. With
                        // heights 0 and 0.1, radii 0.03 and 0.05, and y = 0.05, the fraction is
                        // 0.5, so the radius is 0.04 − 0.0025 = 0.0375.
                        float radius = otherLabobj.labRongQi.HRStep[step, 1]
                            + (1f - (otherLabobj.labRongQi.HRStep[step + 1, 0] - y)
                                / (otherLabobj.labRongQi.HRStep[step + 1, 0] - otherLabobj.labRongQi.HRStep[step, 0]))
                            * (otherLabobj.labRongQi.HRStep[step + 1, 1] - otherLabobj.labRongQi.HRStep[step, 1])
                            - offset;
                        if (distance > radius)
                        {
                            // A clamped bubble loses this frame's outward spread and is placed on
                            // the wall at its current angle.
                            particles[index].position = otherLabobj.gmeObj.transform.TransformPoint(
                                new Vector3(radius * Mathf.Cos(angle), y, radius * Mathf.Sin(angle))
                            );
                            isDone = true;
                        }
                        break;
                    }
                }
            }

            if (!isDone)
            {
                // Bubbles that were not clamped take the spread x and z, with y unchanged.
                particles[index].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
        }

        ps.SetParticles(particles, count);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int DealLouDouShuChu(LabObjectChem labObj, float fixedHeight, int iType = 1)
    {
        if (labObj.gmeLiuShui == null)
        {
            // The stream object is created once per source, starts hidden, and is reused on later
            // calls.
            labObj.gmeLiuShui = Instantiate(
                Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73832)),
                new Vector3(0f, 0f, 0f),
                Quaternion.identity
            ) as GameObject;
            labObj.gmeLiuShui.SetActive(false);
        }

        // Pouring only happens when iPlayStation is 1 and the source is not flagged as tilted.
        if (Lab3D.iPlayStation != 1 || labObj.labRongQi.isTalmeRel)
        {
            labObj.gmeLiuShui.SetActive(false);
            return 0;
        }

        Vector3 outlet = labObj.gmeObj.transform.position + new Vector3(0f, fixedHeight, 0f);
        Ray ray = new Ray(outlet, Vector3.down);
        // The downward ray reaches at most 0.5 and hits only the one named layer.
        int layerMask = 1 << LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit, 0.5f, layerMask))
        {
            labObj.gmeLiuShui.SetActive(false);
            return 0;
        }

        GameObject target = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
        // The hit root is compared by name, so hitting any object named like the source stops the
        // flow.
        if (!(target.name != labObj.name))
        {
            labObj.gmeLiuShui.SetActive(false);
            return 0;
        }

        LabObjectChem targetObj = Lab3D.FindLabObjectByGameObject(target) as LabObjectChem;
        // DeltaAngle wraps angles, so a z rotation of 359.5° counts as −0.5° and passes the 1°
        // upright check.
        if (targetObj == null || targetObj.labRongQi.isTalmeRel || !(Mathf.Abs(Mathf.DeltaAngle(0f, target.transform.eulerAngles.z)) < 1f))
        {
            labObj.gmeLiuShui.SetActive(false);
            return 0;
        }

        // The outlet must be less than maxHeightQD above the target's bottom.
        float targetBottom = target.transform.TransformPoint(0f, targetObj.labRongQi.yBottomQD, 0f).y;
        if (!(outlet.y - targetBottom < targetObj.labRongQi.maxHeightQD))
        {
            labObj.gmeLiuShui.SetActive(false);
            return 0;
        }

        // Height of the source's liquid surface above the outlet in world units, never negative.
        float columnHeight = Mathf.Max(0f, labObj.labRongQi.liquidHeight + labObj.labRongQi.fRongQi_y
            + labObj.gmeObj.transform.position.y - outlet.y);
        float targetSurface = targetObj.labRongQi.liquidHeight + targetObj.labRongQi.fRongQi_y
            + targetObj.gmeObj.transform.position.y;

        float liquidColumn;
        bool isImmersed;
        if (outlet.y > targetSurface)
        {
            liquidColumn = columnHeight;
            isImmersed = false;
        }
        else
        {
            // Target liquid above the outlet pushes back. A 0.05 column with the target surface
            // 0.02 above the outlet leaves 0.03.
            liquidColumn = columnHeight - (targetSurface - outlet.y);
            isImmersed = true;
            if (liquidColumn < 0f)
            {
                liquidColumn = 0f;
            }
        }

        float pressureIn;
        if (!labObj.chemContainer.isMiFeng)
        {
            // 9800 Pa per metre is water's density times g. An unsealed source adds atmospheric
            // pressure; a sealed one (isMiFeng) adds its own gas pressure.
            pressureIn = 9800f * liquidColumn + Lab3D.standardAP;
        }
        else
        {
            pressureIn = 9800f * liquidColumn + labObj.chemContainer.fPa;
        }

        float pressureOut = Lab3D.standardAP;
        if (targetObj.chemContainer.isMiFeng)
        {
            pressureOut = targetObj.chemContainer.fPa;
        }

        if (Lab3D.currentSceneName == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72990))
        {
            // In the one named scene, inlet pressure is forced high so flow always goes downward.
            pressureIn = 1e+10f;
        }

        if (pressureIn >= pressureOut)
        {
            if (iType == 0)
            {
                return 1;
            }

            // Volume moved this frame scales with deltaTime and the source's speed factor.
            float flow = Time.deltaTime * labObj.labRongQi.speedXiShuQD;

            // Once the source holds almost no liquid, the stream is hidden and the gas branch
            // below may run.
            if (labObj.labRongQi.liquidV < 1e-05)
            {
                labObj.gmeLiuShui.SetActive(false);
                SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820), labObj.chemContainer, targetObj.chemContainer, flow);
                targetObj.labRongQi.isNeedInitSolid = true;

                if (targetObj.chemContainer.fPa < labObj.chemContainer.fPa)
                {
                    // Free gas space in the source: capacity minus solid and liquid volume, the
                    // latter scaled by 1e-6 to fMaxV's units.
                    float gasSpace = labObj.chemContainer.fMaxV
                        - (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji) * 1e-06f;
                    // Ideal-gas volume of the source gas at the mean of the two pressures (nRT
                    // divided by half their sum).
                    float balancedV = labObj.chemContainer.all_qiti_mol * Lab3D.standardR * labObj.chemContainer.wenduK
                        / (labObj.chemContainer.fPa + targetObj.chemContainer.fPa) * 2f;
                    // The share of that volume exceeding the free space. For example, 2e-4 against
                    // 1.5e-4 gives 0.25.
                    float ratio = (balancedV - gasSpace) / balancedV;
                    // That share of moles is converted to a volume at standard temperature and
                    // pressure, scaled by 1e6.
                    float gasAmount = labObj.chemContainer.all_qiti_mol * ratio * Lab3D.standardR * Lab3D.standardT
                        / Lab3D.standardAP * 1e+06f;

                    if (targetObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34826)))
                    {
                        gasAmount *= targetObj.fSwitch2;
                    }

                    // The transferred amount also accumulates in floatDates[0].
                    labObj.floatDates[0] += gasAmount;
                    SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64850), labObj.chemContainer, targetObj.chemContainer, gasAmount);
                }
                return 1;
            }

            float surfaceHeight = targetObj.labRongQi.cutPlanePosition.y;
            // The landing search starts at the target's cut-plane height, raised to the bottom if
            // lower.
            if (surfaceHeight < targetObj.labRongQi.HRStep[0, 0])
            {
                surfaceHeight = targetObj.labRongQi.HRStep[0, 0];
            }
            float offsetX = outlet.x - targetObj.gmeObj.transform.position.x;
            float wallRadius = 0f;
            int step = 0;
            // The target surface is raised in 0.001 steps until the wall radius there covers the
            // outlet's x offset or the top band is passed. step is not reset, so each search
            // resumes from the last band.
            while (true)
            {
                for (; step < targetObj.labRongQi.HRCount - 1; step++)
                {
                    if (surfaceHeight >= targetObj.labRongQi.HRStep[step, 0] && surfaceHeight <= targetObj.labRongQi.HRStep[step + 1, 0])
                    {
                        wallRadius = targetObj.labRongQi.HRStep[step, 1]
                            + (1f - (targetObj.labRongQi.HRStep[step + 1, 0] - surfaceHeight)
                                / (targetObj.labRongQi.HRStep[step + 1, 0] - targetObj.labRongQi.HRStep[step, 0]))
                            * (targetObj.labRongQi.HRStep[step + 1, 1] - targetObj.labRongQi.HRStep[step, 1]);
                        break;
                    }
                }
                if (!(Mathf.Abs(offsetX) > wallRadius) || step >= targetObj.labRongQi.HRCount - 1)
                {
                    break;
                }
                surfaceHeight += 0.001f;
            }

            Vector3 landing = targetObj.gmeObj.transform.TransformPoint(
                new Vector3(targetObj.labRongQi.cutPlanePosition.x, surfaceHeight, targetObj.labRongQi.cutPlanePosition.z)
                    + new Vector3(0f, targetObj.labRongQi.yRongQi, 0f)
            );

            // The stream is centred halfway between outlet and landing point. Its y scale is half
            // the drop.
            labObj.gmeLiuShui.transform.position = new Vector3(outlet.x, (outlet.y + landing.y) / 2f, outlet.z);

            // Width follows the speed factor, clamped to 0.001–0.005. Speed 4 gives 0.002; speed
            // 20 would give 0.01 and is capped.
            float streamWidth = labObj.labRongQi.speedXiShuQD / 10f * 0.005f;
            if (streamWidth < 0.001f)
            {
                streamWidth = 0.001f;
            }
            if (streamWidth > 0.005f)
            {
                streamWidth = 0.005f;
            }
            labObj.gmeLiuShui.transform.localScale = new Vector3(streamWidth, (outlet.y - landing.y) / 2f, streamWidth);
            // Reading material gives this renderer its own material instance, so the colour does
            // not affect other streams.
            labObj.gmeLiuShui.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;

            if (!labObj.gmeLiuShui.activeSelf)
            {
                labObj.gmeLiuShui.SetActive(true);
            }

            SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labObj.chemContainer, targetObj.chemContainer, flow);
            return 1;
        }

        if (iType == 0)
        {
            return -1;
        }

        // Backflow needs a submerged outlet and target pressure more than 100 Pa above the inlet.
        if (!isImmersed || !(pressureIn + 100f < targetObj.chemContainer.fPa))
        {
            labObj.gmeLiuShui.SetActive(false);
            return 0;
        }

        float backFlow = Time.deltaTime * targetObj.labRongQi.speedXiShuQD;
        // Backflow per frame is capped at a quarter of the source's remaining room. With fMaxV·1e6
        // = 100 and liquidV = 60, the cap is (100 − 60.1)/4 ≈ 9.98.
        if (backFlow > (labObj.chemContainer.fMaxV * 1e+06f - (labObj.chemContainer.liquidV + 0.1f)) / 4f)
        {
            backFlow = (labObj.chemContainer.fMaxV * 1e+06f - (labObj.chemContainer.liquidV + 0.1f)) / 4f;
        }
        if (backFlow < 0f)
        {
            backFlow = 0f;
        }

        // The arguments are reversed here, so the transfer runs from the target back into the
        // source.
        SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), targetObj.chemContainer, labObj.chemContainer, backFlow);
        labObj.gmeLiuShui.SetActive(false);
        return -1;
    }
}
