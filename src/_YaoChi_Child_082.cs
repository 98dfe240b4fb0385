/*
 * Child trigger that stores on the parent chm_YaoChi_S_082 the root of another lab object it
 * touches, skipping colliders named "insertion" and the parent itself, and clears it when that
 * root leaves.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class _YaoChi_Child_082 : MonoBehaviour
{

	chm_YaoChi_S_082 yaochi;
	
	void  Start ()
	{
		yaochi = transform.parent.GetComponent<chm_YaoChi_S_082> ();
	}
	
	void  Update ()
	{
	
	}
	
	
	void  OnTriggerEnter (Collider other)
	{
		// Only the first contact is kept until it exits.
		if (yaochi.CollideByYaoChi == null) {
			if (other.gameObject.name == "insertion") {
				return;
			}
			LabObjectChem labObjChemI = Lab3D.FindLabObjectByGameObject (Lab3D.GetRootGameObjectFormChild (other.gameObject, 1)) as LabObjectChem;
			if (labObjChemI != null) {
				if (labObjChemI.gmeObj != this.transform.parent.gameObject) {
					yaochi.CollideByYaoChi = Lab3D.GetRootGameObjectFormChild (other.gameObject, 1);
				}
			}
		}

	}

	void  OnTriggerExit (Collider other)
	{
		// Other exits leave the stored contact in place.
		if (yaochi.CollideByYaoChi == Lab3D.GetRootGameObjectFormChild (other.gameObject, 1)) {
			yaochi.CollideByYaoChi = null;
		}

	} 
}
