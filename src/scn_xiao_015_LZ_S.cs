/*
 * Plays a two-phase rotation animation on three child cylinders, found by name in Start, once the
 * object's layer becomes UserObject, then deactivates the object. Update runs a small state
 * machine in step: -1 idle, 0 turns Cylinder005 and Cylinder007, 1 turns Cylinder007 and
 * Cylinder006, 2 hands off to the waitting coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class scn_xiao_015_LZ_S : MonoBehaviour
{
    private GameObject Cylinder005;
    private GameObject Cylinder007;
    private GameObject Cylinder006;
    /// <summary>
    /// Degrees turned in the current phase, growing 300 per second, so each 180-degree phase lasts
    /// about 0.6 s.
    /// </summary>
    private float angel;
    private int step;
    private bool done;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        Cylinder005 = Lab3D.GetChildGameObjectByName(base.gameObject, "Cylinder005");
        Cylinder007 = Lab3D.GetChildGameObjectByName(base.gameObject, "Cylinder007");
        Cylinder006 = Lab3D.GetChildGameObjectByName(base.gameObject, "Cylinder006");
        this.angel = 0f;
        this.step = -1;
        this.done = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        if (base.transform.gameObject.layer == LayerMask.NameToLayer("UserObject"))
        {
            // Latches the trigger so the animation starts once, although the layer stays
            // UserObject.
            if (!this.done)
            {
                this.step = 0;
                this.done = true;
            }
        }
        if (this.step == 0)
        {
            this.angel += 300f * Time.deltaTime;
            this.Cylinder005.transform.localRotation = Quaternion.Euler(-90f + this.angel, -90f, 90f);
            this.Cylinder007.transform.localRotation = Quaternion.Euler(-90f + this.angel, -90f, -90f);
            if (180f <= this.angel)
            {
                this.step = 1;
                this.angel = 0f;
            }
        }
        // Not an else branch, so the frame ending phase 0 also advances phase 1.
        if (1 == this.step)
        {
            this.angel += 300f * Time.deltaTime;
            this.Cylinder007.transform.localRotation = Quaternion.Euler(90f + this.angel, 0f, 0f);
            this.Cylinder006.transform.localRotation = Quaternion.Euler(270f - this.angel, -180f, 0f);
            if (180f <= this.angel)
            {
                this.step = 2;
                // Step 2 matches neither branch, so the coroutine starts only once.
                this.angel = -1f;
                base.StartCoroutine(this.waitting());
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator waitting()
    {
        float time = 0.3f;
        // Yields each frame until about 0.3 s has elapsed.
        while (time >= 0f)
        {
            yield return 0;
            time -= Time.deltaTime;
        }
        base.gameObject.SetActive(false);
    }
}
