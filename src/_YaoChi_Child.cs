using UnityEngine;

/// <summary>
/// Trigger on a dish child that tells its parent chm_YaoChi_S which apparatus touches it.
/// </summary>
public class _YaoChi_Child : MonoBehaviour {
	// Use this for initialization
	
	chm_YaoChi_S yaochi;
	
	void Start () {
		yaochi=transform.parent.GetComponent<chm_YaoChi_S>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	void OnTriggerEnter(Collider other){
		// Only one apparatus is recorded at a time; the first to enter stays until it exits.
		if(yaochi.CollideByYaoChi==null){
			if(other.gameObject.name =="TubeOutEnd")
				return;
			LabObjectChem labO2=Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(other.gameObject,1)) as LabObjectChem;
			if(labO2!=null && labO2.gmeObj!=transform.parent.gameObject)
			if(labO2.name.StartsWith("ZhuoGao")){
				// A ZhuoGao object counts only while its isTalmeRel flag is false.
				if(!labO2.labRongQi.isTalmeRel){

					yaochi.CollideByYaoChi=Lab3D.GetRootGameObjectFormChild(other.gameObject,1);
				}
			}else{

					yaochi.CollideByYaoChi=Lab3D.GetRootGameObjectFormChild(other.gameObject,1);

			}
		}
		
	}
	
	void OnTriggerExit(Collider other){
		if(yaochi.CollideByYaoChi!=null){

			// Cleared only when the recorded object leaves, so exits by other objects are ignored.
			if(yaochi.CollideByYaoChi==Lab3D.GetRootGameObjectFormChild(other.gameObject,1)){

				yaochi.CollideByYaoChi=null;
			}

		}

		
	}
	 
}
