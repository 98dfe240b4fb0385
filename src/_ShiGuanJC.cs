using System; // DateTime
using System.Collections; // Coroutine
using System.Collections.Generic; // List<T>
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tracks whether this object is inside a collider named exactly "Fire".
/// </summary>
public class _ShiGuanJC : MonoBehaviour {
    public bool InFire;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter(Collider other) {
         // Matching is by name, so renaming the flame object stops InFire from ever being set.
         if (other.name == "Fire" ) {
             InFire = true;
         }
     }
     private void OnTriggerExit(Collider other)
     {
         // Exit clears the flag, so InFire is true only while the overlap lasts.
         if (other.name == "Fire" ) {
             InFire = false;
         }
     }
}
