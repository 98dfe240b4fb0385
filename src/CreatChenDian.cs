/*
 * Spawns the assigned prefab when this object's trigger meets a collider whose name starts with
 * "Experiment", placing it midway between both objects, then destroys both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public class CreatChenDian : MonoBehaviour
{
    public GameObject gmePrefabBaSO4;
    private GameObject gmeBaSO4;
    private float timer;

    void OnTriggerEnter(Collider other)
    {
        if (!other.name.StartsWith("Experiment"))
        {
            return;
        }

        // Unity defers Destroy until the frame ends, so a second trigger in the same step could
        // otherwise spawn a duplicate.
        if (gmeBaSO4 != null)
        {
            return;
        }

        gmeBaSO4 = GameObject.Instantiate(gmePrefabBaSO4, (transform.position + other.transform.position) / 2, Quaternion.identity);

        Destroy(other.gameObject);

        Destroy(gameObject);
    }

}
