/*
 * Hides the body child and shows a second child once this object has more than three children,
 * then moves a child named "Grenade_01 (5)" under that second child. It then raises the second
 * child each frame and destroys the whole object once the child passes a height of 0.12.
 */
using UnityEngine;

public class _ShaBuGuoLv_S : MonoBehaviour
{
    private GameObject gmeBody;

    private GameObject gmeBodyShouJin;

    private GameObject canZha;

    private bool isJiYa;

    private float timeJiShi;

    private void Awake()
    {
        gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "body");
        gmeBodyShouJin = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "shoujin");
    }

    private void Update()
    {
        // The child count above three is the trigger, and isJiYa keeps this branch from running
        // again after the swap.
        if (base.transform.childCount > 3 && !isJiYa)
        {
            if (canZha == null)
            {
                canZha = base.transform.Find("Grenade_01 (5)").gameObject;
            }
            if (canZha != null)
            {
                timeJiShi += Time.deltaTime;
                // The branch must have run for over one second in total before the swap; timeJiShi
                // only ever grows, so time adds up across every frame this branch runs.
                if (timeJiShi > 1f)
                {
                    canZha.transform.SetParent(gmeBodyShouJin.transform);
                    canZha.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
                    gmeBodyShouJin.SetActive(value: true);
                    gmeBody.SetActive(value: false);
                    isJiYa = true;
                }
            }
        }
        if (isJiYa)
        {
            // The rise is per frame, not per second, so each 0.12 of height takes 300 frames.
            gmeBodyShouJin.transform.localPosition += new Vector3(0f, 0.0004f, 0f);
            if (gmeBodyShouJin.transform.localPosition.y > 0.12f)
            {
                Object.Destroy(base.gameObject);
            }
        }
    }
}
