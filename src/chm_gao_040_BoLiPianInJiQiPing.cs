/*
 * Tracks whether a container is sealed as this piece enters or leaves an object named with
 * "PeiYangMinJiGui". Entry hides the mesh, clears isMiFeng and sets isDaoZhiAndInWater, but only
 * while labRongQi.isDaoZhi is true. Exit undoes all of this unconditionally.
 */
using UnityEngine;

public class chm_gao_040_BoLiPianInJiQiPing : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before any trigger fires, since both handlers dereference its labRongQi and
    /// chemContainer.
    /// </summary>
    public LabObjectChem labObjParent;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
    void OnTriggerEnter(Collider other)
    {
        if (labObjParent.labRongQi.isDaoZhi && other.gameObject.name.StartsWith("PeiYangMinJiGui"))
        {
            this.gameObject.GetComponent<MeshRenderer>().enabled = false;
            // Only local x is reset to zero; y and z are kept.
            this.gameObject.transform.localPosition = new Vector3(0f, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
            labObjParent.chemContainer.isMiFeng = false;
            labObjParent.labRongQi.isDaoZhiAndInWater = true;
        }
    }
    void OnTriggerStay(Collider other)
    {

    }
    void OnTriggerExit(Collider other)
    {
        // No isDaoZhi check here, so leaving restores the mesh and isMiFeng even if the entry
        // branch never ran.
        if (other.gameObject.name.StartsWith("PeiYangMinJiGui"))
        {
            this.gameObject.transform.localPosition = new Vector3(0f, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
            this.gameObject.GetComponent<MeshRenderer>().enabled = true;
            labObjParent.chemContainer.isMiFeng = true;
            labObjParent.labRongQi.isDaoZhiAndInWater = false;
        }
    }



}
