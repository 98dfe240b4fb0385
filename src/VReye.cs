using UnityEngine;

public partial class VReye : MonoBehaviour
{
	public GameObject Vrcamera;
	public GameObject BiaoDian;
	public GameObject TipText;
	public LayerMask HitLayer;
	Vector3 Dir;
	// Start is called before the first frame update
	void Start()
	{
		FindEye();
	}

	// Update is called once per frame
	void Update()
	{
		// Only one of the two turns per frame, BiaoDian first.
		if (BiaoDian.activeSelf || TipText.activeSelf)
		{
			// Drops the vertical part so the marker turns only about the vertical axis.
			Dir = new Vector3(transform.forward.x, 0, transform.forward.z);
			if (BiaoDian.activeSelf)
			{
				BiaoDian.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Dir);
			}
			else
			{
				TipText.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Dir);
			}
		}

	}

	void FindEye()
	{
		// The eye camera renders only the layers in HitLayer.
		Vrcamera.GetComponent<Camera>().cullingMask = (int)HitLayer;
	}
}
