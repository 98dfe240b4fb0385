/*
 * Times a burn effect: smoke stops after 4 seconds, the flare at 9, and the flare's tint dims
 * meanwhile; height is clamped at zero. While unparented, a suitable collision attaches the object
 * to an "Item" object.
 */
using UnityEngine;

public class chm_gao_058_rschanwu : MonoBehaviour
{
    public ParticleSystem flare;
    public ParticleSystem smoke;

    public Material partsysmat;

    float timeForJiShi;
    Color startColor;
    Material mat;
    void Start()
    {
        // The original tint is kept so the dimming scales from it instead of compounding.
        startColor = flare.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.GetColor("_TintColor");
        mat=flare.GetComponent<ParticleSystem>().GetComponent<Renderer>().material;
    }
    void Update()
    {
        if(transform.position.y<0)
        {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }

        if (timeForJiShi>4)
        {
            smoke.Stop();
        }
        // The timer stops advancing once past 9, so it holds there.
        if(timeForJiShi<9)
        {
            timeForJiShi += Time.deltaTime;
        }
        else
        {
            flare.Stop();
        }
        if (timeForJiShi < 12)
        {
            // At 4 seconds the factor is 1.4 - 0.4 = 1.0; at 9 it is 0.5.
            mat.SetColor("_TintColor", startColor * (1.4f - timeForJiShi * 0.1f));
        }
        else
        {
            flare.transform.position += Vector3.up * 0.0001f * Time.deltaTime;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if(transform.parent == null)
        {
            GameObject Object = Lab3D.GetRootGameObjectFormChild(other.gameObject);

            if (Object.name.StartsWith("Item") && Mathf.Abs(Object.transform.position.x - transform.position.x) < 0.045f)
            {
                transform.SetParent(Object.transform);
                // Kinematic so physics no longer moves it off the parent.
                transform.GetComponent<Rigidbody>().isKinematic = true;

                transform.localPosition = new Vector3(transform.localPosition.x,0.0316f, 0);
            }
        }
    }
}
