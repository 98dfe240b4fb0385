/*
 * On Start, also in edit mode, sets the local Z position of this object and every active
 * descendant Transform to zero, keeping X and Y, then logs completion.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Change_PosZ : MonoBehaviour {

	private GameObject t;

	// Use this for initialization
	void Start () {
	
		t = gameObject;
		Transform[] renders;
		int index;
		renders = t.GetComponentsInChildren<Transform>();
		for (index = 0;index<=renders.Length; index++) {
			if (index >= renders.Length) {
				print (gameObject.name + "处理完毕!");
				break;
			}
			Transform render = renders [index];
			render.transform.localPosition = new Vector3(render.transform.localPosition.x,render.transform.localPosition.y,0f);
		}
	}
}
