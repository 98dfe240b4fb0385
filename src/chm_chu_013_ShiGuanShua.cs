/*
 * Moves the brush object into gmeShiGuan and scrubs its two wuzi meshes clear. Entering
 * gmeShiGuan's trigger, unless the mouse is down while gmeShiGuan is on the ShiGuanShua layer,
 * starts a move to the to1 child and a rotation on the next Update. While inside, the object
 * bounces between to1 and to2 until both wuzi alphas reach 0, and each frame it sits at to2 the
 * alphas drop by 0.02. State goes from 1 to 2 when the rotation reaches (0,0,180).
 */
using UnityEngine;

public class chm_chu_013_ShiGuanShua : MonoBehaviour {
    private GameObject gmeWuZi1;
    private GameObject gmeWuZi2;
    public GameObject gmeShiGuan;
    private GameObject From;
    private GameObject To1;
    private GameObject To2;

    private bool _RotateTo;
    /// <summary>
    /// State is 1 after entering the trigger and 2 once the object is aligned over from.
    /// </summary>
    private int State;

    // Use this for initialization
    void Start () {
        gmeWuZi1 = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "wuzi1");
        gmeWuZi2 = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "wuzi2");
        From = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "from");
        To1 = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "to1");
        To2 = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "to2");
    }
	
	// Update is called once per frame
	void Update () {
        // The rotation is started here rather than in OnTriggerEnter; its target z is gmeShiGuan's
        // z angle minus 180, reached over 0.3 seconds.
        if (_RotateTo)
        {
            _RotateTo = false;
            iTween.RotateTo(base.gameObject, new Vector3(0, 0, gmeShiGuan.transform.localEulerAngles.z - 180), 0.3f);
        }
        // Unity's Vector3 == compares within a small tolerance, so this holds once the object has
        // reached to2; from 0.35 the 0.02 steps empty wuzi1 in about 18 such frames.
        if (base.transform.position == To2.transform.position)
        {
            float alpha = gmeWuZi1.GetComponent<MeshRenderer>().material.GetColor("_Color").a - 0.02f;
            if (alpha <= 0)
            {
                alpha = 0;
            }
            gmeWuZi1.GetComponent<MeshRenderer>().material.SetColor("_Color", new Vector4(1, 1, 1, alpha));

            float alpha2 = gmeWuZi2.GetComponent<MeshRenderer>().material.GetColor("_Color").a - 0.02f;
            if (alpha <= 0)
            {
                alpha2 = 0;
            }
            gmeWuZi2.GetComponent<MeshRenderer>().material.SetColor("_Color", new Vector4(1, 1, 1, alpha2));
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name == gmeShiGuan.name)
        {
            if (gmeShiGuan.layer == LayerMask.NameToLayer("ShiGuanShua"))
            {
                if (Lab3D.mouseState == MouseState.MouseDown)
                {
                    return;
                }
            }
            _RotateTo = true;
            State = 1;
            iTween.MoveTo(base.gameObject, To1.transform.position, 1f);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.name == gmeShiGuan.name)
        {
            if (gmeShiGuan.layer == LayerMask.NameToLayer("ShiGuanShua"))
            {
                if (Lab3D.mouseState == MouseState.MouseDown)
                {
                    return;
                }
            }
            // The capsule collider on gmeShiGuan is made a trigger while the brush is inside it.
            other.GetComponent<CapsuleCollider>().isTrigger = true;
            // The scrubbing stops only when both alphas are exactly 0, which the clamping in
            // Update produces.
            bool cleaned = gmeWuZi1.GetComponent<MeshRenderer>().material.GetColor("_Color").a == 0
                && gmeWuZi2.GetComponent<MeshRenderer>().material.GetColor("_Color").a == 0;
            if (!cleaned)
            {
                // Alternating 0.1 second moves between to1 and to2 make the scrubbing motion; a
                // new tween starts only when the object sits at one end.
                if (base.transform.position == To1.transform.position)
                {
                    iTween.MoveTo(base.gameObject, To2.transform.position, 0.1f);
                }
                if (base.transform.position == To2.transform.position)
                {
                    iTween.MoveTo(base.gameObject, To1.transform.position, 0.1f);
                }
            }
            if (State == 1)
            {
                // Once the rotation reaches (0,0,180), x and z snap to from while y is kept, and
                // State becomes 2 so this runs only once.
                if (base.transform.localEulerAngles == new Vector3(0, 0, 180))
                {
                    base.transform.position = new Vector3(From.transform.position.x, base.transform.position.y, From.transform.position.z);
                    State = 2;
                }
            }
        }
    }
    /// <summary>
    /// Leaving the trigger does nothing, so tweens already running carry on.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
    }
}
