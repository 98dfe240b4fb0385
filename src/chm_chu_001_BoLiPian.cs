/*
 * Fades this glass piece in while steam touches it and the linked container's wendu is above 99,
 * and fades it out otherwise.
 */
using UnityEngine;

public class chm_chu_001_BoLiPian : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public LabObjectChem labShiGuan;
    private bool isShuiQi;
    public float alpha;
    void Start()
    {
        // If several lab objects use gmeShiGuan, the last one wins. If none matches, labShiGuan
        // keeps its Inspector value.
        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeShiGuan)
            {
                labShiGuan = lab as LabObjectChem;
            }
        }

        GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, alpha);
    }

    void Update()
    {
        if (isShuiQi && labShiGuan.chemContainer.wendu > 99)
        {
            // Alpha rises by 0.03 per second up to 45/255, about 0.18, which takes about 6 s from
            // clear. The fall below is ten times slower, about 59 s down from the cap.
            alpha += 0.03f * Time.deltaTime;
            if (alpha >= (45.0f / 255))
            {
                alpha = 45.0f / 255;
            }
        }
        else
        {
            alpha -= 0.003f * Time.deltaTime;
            if (alpha < 0)
            {
                alpha = 0;
            }
        }

        GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, alpha);
        // The flag is cleared every frame, so only trigger contacts reported since the last Update
        // keep the fade going.
        isShuiQi = false;

        // While the piece is on LabDrag1 and the mouse is down, its local rotation is pinned to a
        // fixed tilt every frame.
        if (gameObject.layer == LayerMask.NameToLayer("LabDrag1"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                transform.localEulerAngles = new Vector3(0, 0, 314.2393f);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name.StartsWith("wu1111"))
        {
            isShuiQi = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.StartsWith("wu1111"))
        {
            isShuiQi = false;
        }
    }
}
