/*
 * Places a salt-solution label in a Unity lab scene and applies it to one of two containers, A or
 * B, once that container holds the matching concentration. Awake registers a movable lab object
 * kept inside the desktop bounds and caches the ShapeBody and QuMian children of A and B. Start
 * loads two textures and finds the chemistry objects whose game objects are A and B. Each frame
 * the label follows any position link. While a collider stays in its trigger, it computes the NaCl
 * mass fraction, shows that container's QuMian with the matching texture and hides its own sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class chm_chu_BiaoQian : MonoBehaviour {
	private LabObject labObj;
	public GameObject A;
	public GameObject B;
	private LabObjectChem LabA;
	private LabObjectChem LabB;
	private GameObject QuMianA;
	private GameObject QuMianB;
	private Texture NaCl_3;
	private Texture NaCl_6;
	private GameObject AShapeBody;
	private GameObject BShapeBody;

	// Use this for initialization
	void Awake () {
		labObj = new LabObject ();
		labObj.parentName = "";//父对象名称
		labObj.position0 = this.transform.position;//初始位置
		labObj.eulerAngles0 = this.transform.eulerAngles;//初始旋转
		labObj.scale0 = this.transform.localScale;//初始缩放

		labObj.isRigidbody = false;//是否强制启用刚体(强制启用刚体时只规定是非运动的、重力为零、阻力为无限大，否则由程序分析判断是否启用刚体)
		labObj.isKinematic = false;//是否为运动物体
		labObj.isUseGravity = false;//是否启用重力
		labObj.isCastShadows = true;//是否产生阴影

		if (labObj.isUseGravity) {
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitEYType = ConstLimit.LIMIT_FIXED;
			labObj.limitEZType = ConstLimit.LIMIT_NONE;
			labObj.limitMinEulerAngles = new Vector3 (90, 0, 0);
		}

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Keeps the label 0.005 inside the desktop edges on x and z and 0.006 above the desktop's
		// lowest y; the top y is the desktop maximum itself.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.005f, 
			Lab3D.labScene.desktopMin.y + 0.006f, 
			Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0.005f, 
			Lab3D.labScene.desktopMax.y, 
			Lab3D.labScene.desktopMax.z - 0.005f);

		labObj.gmeObj = this.gameObject;
		// The display name is "BiaoQian" followed by the current Lab3D.ObjNameNO value.
		labObj.showName = "BiaoQian" + Lab3D.ObjNameNO;
		labObj.name = this.gameObject.name;

		Lab3D.labObjs.Add (labObj);

		Lab3D.AddTCBoxA (labObj, "BiaoQian");

		AShapeBody = Lab3D.GetChildGameObjectByName (A, "ShapeBody");
		BShapeBody = Lab3D.GetChildGameObjectByName (B, "ShapeBody");

		QuMianA = Lab3D.GetChildGameObjectStartsWith (A, "QuMian");
		QuMianB = Lab3D.GetChildGameObjectStartsWith (B, "QuMian");
	}

	// Use this for initialization
	void Start () {
		NaCl_3 = Resources.Load("chem/seasoning/NaCl_3") as Texture;
		NaCl_6 = Resources.Load("chem/seasoning/NaCl_6") as Texture;

		// LabA and LabB stay null if no registered object uses A or B, or if that object is not a
		// LabObjectChem.
		foreach(LabObject labObj in Lab3D.labObjs)
		{
			if(labObj.gmeObj == A)
			{
				LabA = labObj as LabObjectChem;
			}else if(labObj.gmeObj == B)
			{
				LabB = labObj as LabObjectChem;
			}
		}
		UpdateTransFormForLink ();
	}

	void Update () {
		UpdateTransFormForLink ();
	}

	void OnTriggerStay(Collider other)
	{
		// These stay zero for a container the colliding object does not belong to, which makes its
		// fraction 0/0 = NaN; every comparison with NaN is false, so that container is left
		// unchanged.
		float maySaltA = 0;//A中盐的质量
		float maySaltB = 0;//B中盐的质量
		float solutionA = 0;//A中溶剂的质量
		float solutionB = 0;//B中溶剂的质量

		if (other.transform.parent != null) {
			if (other.transform.parent.name == A.name) {
				for (int indexA = 0; indexA < LabA.chemContainer.yp.Count; indexA++) {
					// If the container lists NaCl more than once, the last entry's mass is used.
					if (LabA.chemContainer.yp [indexA].symbol == "NaCl") {
						maySaltA = LabA.chemContainer.yp_zhiliang [indexA]; //A含盐的质量
					}
					if (LabA.chemContainer.yp [indexA].symbol == "H2O") {
						solutionA = LabA.chemContainer.yp_zhiliang [indexA];
					}
				}
			}
			if (other.transform.parent.name == B.name) {
				for (int indexB = 0; indexB < LabB.chemContainer.yp.Count; indexB++) {
					if (LabB.chemContainer.yp [indexB].symbol == "NaCl") {
						maySaltB = LabB.chemContainer.yp_zhiliang [indexB]; //B含盐的质量
					}
					if (LabB.chemContainer.yp [indexB].symbol == "H2O") {
						solutionB = LabB.chemContainer.yp_zhiliang [indexB];
					}
				}
			}
		}

		// Mass fraction is salt / (salt + water); for example 3 g NaCl in 97 g H2O gives 3/100 =
		// 0.03.
		float AsaltFraction = maySaltA / (maySaltA + solutionA);//A中盐的质量分数
		float BsaltFraction = maySaltB / (maySaltB + solutionB);//B中盐的质量分数

		// The 3% case allows ±0.001 (0.029 to 0.031), while the 6% case allows ±0.01 (0.05 to
		// 0.07), so the two ranges never overlap.
		if (Mathf.Abs (AsaltFraction - 0.03f) <= 0.001f) {
			// Only the label named BiaoQian1 accepts a 3% solution; a label with another name does
			// nothing for that fraction.
			if (this.gameObject.name == "BiaoQian1") {
				QuMianA.SetActive (true);
				((Renderer)QuMianA.GetComponent (typeof(MeshRenderer))).material.SetTexture ("_MainTex", NaCl_3);
				this.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
			}
		} else if (Mathf.Abs (AsaltFraction - 0.06f) <= 0.01f) {
			if (this.gameObject.name == "BiaoQian2") {
				QuMianA.SetActive (true);
				((Renderer)QuMianA.GetComponent (typeof(MeshRenderer))).material.SetTexture ("_MainTex", NaCl_6);
				this.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
			}
		}

		if (Mathf.Abs (BsaltFraction - 0.03f) <= 0.001f) {
			if (this.gameObject.name == "BiaoQian1") {
				QuMianB.SetActive (true);
				((Renderer)QuMianB.GetComponent (typeof(MeshRenderer))).material.SetTexture ("_MainTex", NaCl_3);
				this.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
			}
		} else if (Mathf.Abs (BsaltFraction - 0.06f) <= 0.01f) {
			if (this.gameObject.name == "BiaoQian2") {
				QuMianB.SetActive (true);
				((Renderer)QuMianB.GetComponent (typeof(MeshRenderer))).material.SetTexture ("_MainTex", NaCl_6);
				this.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
			}
		}
	}

	public void UpdateTransFormForLink(){
		// Link following only happens while the label is on the dynamic-object layer.
		if (this.gameObject.layer == LayerMask.NameToLayer (GD.DynamicObjectLayer)) {
			foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
				// For a position-and-rotation link, the label becomes kinematic and is placed at
				// the linked transform plus the stored offset.
				if (linkedTo.linkType == GD.LinkTypePositionAndRotation) {
					labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
					// The z coordinate is then replaced by the z of the linked object looked up by
					// its guid.
					labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x,
						labObj.gmeObj.transform.position.y, 
						Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj.transform.position.z);
					continue;
				}
				// For any other link type whose target still exists, the minimum Euler angle limit
				// is reset to zero.
				if (Lab3D.FindLabObjectByGuid (linkedTo.guid) != null) {
					labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);
					continue;
				}
			}
		}
	}
}
