/*
 * Recolors a child particle system from which solute the object's container holds. Start finds
 * this object's LabObjectChem and the ParticleSystem on a named child. Each frame Update checks
 * the first solute, whose entry it sets to 240,240,240 while its particles fade from white to
 * grey-green; failing that, it checks a second solute, whose particles are held at dark red.
 */
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class chm_gao_022_ChangeColor : MonoBehaviour
{
    public float changeColorTime;//颜色改变时间
    LabObjectChem labobj;//容器1的
    ParticleSystem ps;//容器1的
    /// <summary>
    /// Adds Time.deltaTime only while the first solute is present, and is never reset.
    /// </summary>
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        labobj = Lab3D.FindLabObjectByGameObject(gameObject) as LabObjectChem;
        ps = Lab3D.GetChildGameObjectByName(gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796)).GetComponent<ParticleSystem>();

    }

    // Update is called once per frame
    void Update()
    {
        if (labobj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112382)) != -1)
        {
            labobj.chemContainer.yp[labobj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112382))].color_R = 240;
            labobj.chemContainer.yp[labobj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112382))].color_G = 240;
            labobj.chemContainer.yp[labobj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112382))].color_B = 240;
            ChangeColor(ps, Color.white, new Color(41f / 255f, 58f / 255f, 54f / 255f), changeColorTime);
            timer += Time.deltaTime;
            // After 10 seconds both calls run every frame, and this one's colors overwrite the
            // earlier call's.
            if (timer > 10)
            {
                ChangeColor(ps, new Color(41f / 255f, 58f / 255f, 54f / 255f), new Color(56f / 255f, 1f / 255f, 0f), 20f);
            }
        }
        else if (labobj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(108846)) != -1)
        {
            // A and B are equal, so each particle is dark red whatever its age.
            ChangeColor(ps, new Color(56f / 255f, 1f / 255f, 0f), new Color(56f / 255f, 1f / 255f, 0f), 0.1f);
        }
    }

    private void ChangeColor(ParticleSystem ps, Color A, Color B, float timer)
    {
        if (ps.isPlaying)
        {
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
            int length = ps.GetParticles(particles);
            for (int i = 0; i < length; i++)
            {
                // t is age over the fade time: a particle with startLifetime 5 and
                // remainingLifetime 3 under a fade time of 4 has aged 2, so t is 0.5, halfway from
                // A to B. Color.Lerp clamps t to 0..1, so older particles stay at B.
                particles[i].startColor = Color.Lerp(A, B, (particles[i].startLifetime - particles[i].remainingLifetime) / timer);
            }
            ps.SetParticles(particles, length);
        }
    }
}
