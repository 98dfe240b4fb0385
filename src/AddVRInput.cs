/*
 * On Start, also in edit mode, adds an InputFieldMagnger to each active InputField on this object
 * or beneath it, then logs that it finished.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class AddVRInput : MonoBehaviour {

	private GameObject t;

	// Use this for initialization
	void Start () {
		
		t = gameObject;
		InputField[] renders;
		int index;
		renders = t.GetComponentsInChildren<InputField>();
		for (index = 0;; index++) {
			if (index >= renders.Length) {
				print (gameObject.name + "处理完毕!");
				break;
			}
			renders [index].gameObject.AddComponent<InputFieldMagnger>();
		}
	}
}
