/*
 * Pushes the attached Rigidbody in a random direction once at Start and again every half second,
 * scaled by speed, giving wandering motion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public class ZiYouLiZiMove_008 : MonoBehaviour
{
    private Rigidbody rigidbody;
    private float speed;
    private float timer;

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        // Each axis is drawn from -1 to 1, so the push is at most about 1.73 times speed.
        rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * speed);
    }
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > 0.5f)
        {
            rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-0.9f, 0.9f), UnityEngine.Random.Range(-0.9f, 0.9f), UnityEngine.Random.Range(-0.9f, 0.9f)) * speed);

            // Resetting to zero rather than subtracting 0.5 drops the overshoot, so pushes come
            // slightly more than half a second apart.
            timer = 0;
        }
    }
}
