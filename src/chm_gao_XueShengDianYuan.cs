/*
 * Drives an on/off toggle from a switch child and shows the state on a light child. Both children
 * are found by name in Start, which sets the light black and tilts the switch to +20. Each Update
 * first tries to toggle, then refreshes the light color and switch angle from isON.
 */
using UnityEngine;

public partial class chm_gao_XueShengDianYuan : MonoBehaviour {

	GameObject DianYuanDeng;
	Material materialDeng;

	GameObject KaiGuan;

	/// <summary>
	/// Cleared after each toggle and set again only when the mouse state is None, so holding the
	/// mouse down toggles only once per press.
	/// </summary>
	bool CanbeUse;

    [HideInInspector]
    public bool isON;

	void Start(){

		DianYuanDeng = this.gameObject.transform.Find (ADFV ("09270325004400152510031618063C0B08190B041A17050C17", "791f6272b9c84f3bb40eab622d039498")).gameObject;
		materialDeng = DianYuanDeng.GetComponent<MeshRenderer> ().material;  

		KaiGuan = this.gameObject.transform.Find (ADFV ("19161959031A011E17111C19123D1119081C1A0F181E001B0A33130C000F", "3ef1b07acda14032be8c311fb2186461")).gameObject;

		DianYuanDeng.GetComponent<MeshRenderer> ().material.color = new Color(0, 0, 0);

		KaiGuan.transform.eulerAngles = new Vector3(0, -90f, 20f);
		 
	}

	void Update () {

		Use();

		if (Lab3D.mouseState == MouseState.None) {

			if (KaiGuan.layer == LayerMask.NameToLayer (ADFV ("341E0B0F17101E0E0B271611131A180C", "b03556ba3af7481dbb1c8ee91bc340ad"))) {
				// Once the mouse is released, the switch moves from the first named layer to a
				// second one, so Use cannot fire again until it is back on the first.
				KaiGuan.layer = LayerMask.NameToLayer (ADFV ("341E0B0F17101E0E0B1902101D050B0608011A", "b03556ba3af7481dbb1c8ee91bc340ad"));
			}

			CanbeUse = true;
		}

		if (isON) {
			materialDeng.color = new Color (0, 1, 0);
			KaiGuan.transform.eulerAngles = new Vector3 (0, -90f, -20f);
		} else {
			materialDeng.color = new Color (0, 0, 0);
			KaiGuan.transform.eulerAngles = new Vector3 (0, -90f, 20f);
		}
	}

	void Use(){

		if (!CanbeUse) {
			return;
		}

		if (KaiGuan.layer != LayerMask.NameToLayer (ADFV ("341E0B0F17101E0E0B271611131A180C", "b03556ba3af7481dbb1c8ee91bc340ad"))) {
			return;
		}

		if (Lab3D.mouseState != MouseState.MouseDown) {
			return;
		}

		CanbeUse = false;
		// A toggle needs all three checks above to pass in the same frame.
		isON = !isON;
	}

	private string ADFV(string data, string key) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(data + key); }
}
