using UnityEngine;
/// <summary>
/// Runs in the editor too, but Start is empty.
/// </summary>
[ExecuteInEditMode]
public class AddAll : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
