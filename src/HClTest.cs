/*
 * Simulates hydrochloric-acid fumes: when a glass-rod object named "SMBLB" is held in this smoke
 * trigger, the rod's own smoke plays and its "盐酸" amount drains, and test papers in the trigger
 * gain "H+" and get flagged. Update decides when this may start by setting canPlay. The enter,
 * stay and exit handlers cache the rod, its particle system and the paper for later frames.
 */
using UnityEngine;

public class HClTest : MonoBehaviour
{
    public ParticleSystem psSmoke;

    ParticleSystem psSmoke_BLB;

    GameObject gmeBoLiBang;
    LabObjectChem labBoLiBang;
    LabObjectChem labTestPaper;
    /// <summary>
    /// Once canPlay is set it is never cleared here, so it stays open for the component's lifetime.
    /// </summary>
    float timer = 0;
    bool canPlay = false;

    // Update is called once per frame
    void Update()
    {
        if (!psSmoke.transform.parent.name.StartsWith("SM"))
        {
            canPlay = true;
            return;
        }

        if (!psSmoke.isPlaying)
        {
            timer = 0;
            return;
        }

        timer += Time.deltaTime;
        // Example: at 0.02 s per frame, about 176 playing frames in a row are needed; any frame
        // where psSmoke is not playing resets the count to 0.
        if (timer > 3.5f)
        {
            canPlay = true;
            return;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "SMBLB")
        {
            gmeBoLiBang = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
            labBoLiBang = Lab3D.FindLabObjectByGameObject(gmeBoLiBang) as LabObjectChem;
            psSmoke_BLB = Lab3D.GetChildGameObjectByName(gmeBoLiBang, "SMBLB").GetComponent<ParticleSystem>();
            // Tilts the rod's second child while it is inside; OnTriggerExit sets it back to (-90,
            // -90, 90).
            gmeBoLiBang.transform.GetChild(1).eulerAngles = new Vector3(-120, -90, 90);
        }
        else
        {
            if (other.name.StartsWith("Test"))
            {
                labTestPaper = Lab3D.FindLabObjectByGameObject(other.gameObject) as LabObjectChem;
            }
            return;
        }

        if (!psSmoke.isPlaying)
            return;

        // GetYPIndex gives -1 when the entry is missing, so yp_mol is not indexed with it.
        if (labBoLiBang.chemContainer.GetYPIndex("盐酸") == -1)
        { return; }

        if (labBoLiBang.chemContainer.yp_mol[labBoLiBang.chemContainer.GetYPIndex("盐酸")] > 0 && !psSmoke_BLB.isPlaying && canPlay)
        {
            psSmoke_BLB.Play();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (!canPlay)
            return;

        if (other.name == "SMBLB")
        {
            if (psSmoke_BLB == null)
                return;

            if (labBoLiBang.chemContainer.GetYPIndex("盐酸") == -1)
            {
                if (psSmoke_BLB.isPlaying)
                    psSmoke_BLB.Stop();
                return;
            }

            if (labBoLiBang.chemContainer.yp_mol[labBoLiBang.chemContainer.GetYPIndex("盐酸")] >0 && psSmoke_BLB.isPlaying)
            {
                // Drains 0.0002 per second, e.g. 0.000004 in a 0.02 s frame, until the amount
                // reaches zero and the branch below stops the smoke.
                labBoLiBang.chemContainer.AddYP("盐酸", -0.0002f* Time.deltaTime);
            }
            else
            {
                if (psSmoke_BLB.isPlaying)
                    psSmoke_BLB.Stop();
            }
            return;
        }

        if (!other.name.StartsWith("Test"))
            return;

        if (!psSmoke.isPlaying)
            return;

        // A frame with no cached paper only looks it up, so marking starts on the next frame.
        if (labTestPaper == null)
        {
            labTestPaper = Lab3D.FindLabObjectByGameObject(other.gameObject) as LabObjectChem;
            return;
        }

        if (labTestPaper.chemContainer.GetYPIndex("H+") != -1)
        {
            labTestPaper.chemContainer.AddYP("H+", 0.001f* Time.deltaTime);
        }

        // Set on every qualifying frame, even when the paper has no "H+" entry.
        labTestPaper.intDates[0] = 1;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "SMBLB")
        {
            if (gmeBoLiBang != null)
                gmeBoLiBang.transform.GetChild(1).eulerAngles = new Vector3(-90, -90, 90);
            else
                gmeBoLiBang = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);

            if (psSmoke_BLB != null)
                if (psSmoke_BLB.isPlaying)
                    psSmoke_BLB.Stop();
        }        
    }

}
