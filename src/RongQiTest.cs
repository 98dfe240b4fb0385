/*
 * Sets up a container object in the lab scene. Awake names it, builds a LabObjectChem record
 * holding its starting transform, physics flags and mass, and adds that record to Lab3D.labObjs.
 * Start fills the record's labRongQi tables with scaled constants, calls CreatInitMesh, derives
 * fMaxV from the last HVStep row, restores the saved transform and applies the rigidbody flags.
 * Update runs the Lab3D link and fix calls each frame. Start depends on labObj and the scale
 * fields that Awake sets.
 */
using UnityEngine;
#pragma warning disable CS0168 // The variable 'e' is declared but never used

public class RongQiTest : MonoBehaviour {
	private GameObject gmeBody;
	private GameObject gmeShake;
	/// <summary>
	/// initMeshScaleX and initMeshScaleY multiply every geometric table entry in Start. Awake sets
	/// both to 0.5.
	/// </summary>
	private float initMeshScaleX;
	private float initMeshScaleY;
	/// <summary>
	/// The ratio of fml to 98.125. With fml at 98.125 this is 1, so the volume entries keep their
	/// listed values.
	/// </summary>
	private float initmlScale;

	LabObjectChem labObj;
	string mlType;
	float fml;
	float halfR;
	// Use this for initialization

	void Awake()
	{
		Rigidbody rdBody;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject,"body");
		mlType = "RongQi";
		fml =  98.125f;
		// The post-increment puts the current counter in the name and then advances it, so
		// showName below subtracts one to show the same number.
		this.gameObject.name = "容器" + Lab3D.ObjNameNO++;
		initMeshScaleX = 0.5f;
		initMeshScaleY = 0.5f;
		initmlScale = fml/ 98.125f;

		labObj = new LabObjectChem();
		labObj.gmeObj = this.gameObject;
		labObj.name = this.gameObject.name;
		labObj.showName = "容器" + (Lab3D.ObjNameNO-1);
        labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;
        labObj.prefabName = "";
        labObj.type = "RongQi";
		halfR = 0.03f;

		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true; 
		labObj.isRigidbody = true;   
		labObj.isUseGravity = false; 
		labObj.isKinematic = false; 

		// The mass comes from the Rigidbody when one is attached and falls back to 1 otherwise.
		rdBody = labObj.gmeObj.GetComponent<Rigidbody>();
		if(rdBody!=null)
		{
			labObj.mass = rdBody.mass;
		}
		else
		{
			labObj.mass = 1;
		}
		Lab3D.labObjs.Add(labObj);
	}

	void Start () 
	{
		// The array size comes from HRCount, so the count must be set before the allocation. In
		// each row the first column is scaled by Y and the second by X, so row 9 gives 0.1991*0.5
		// = 0.09955 and 0.0113*0.5 = 0.00565.
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

		labObj.labRongQi.HRStep[0, 0] = 0.002f*initMeshScaleY;
		labObj.labRongQi.HRStep[0, 1] = 0.0031f*initMeshScaleX;
		labObj.labRongQi.HRStep[1, 0] = 0.003f*initMeshScaleY;
		labObj.labRongQi.HRStep[1, 1] = 0.0062f*initMeshScaleX;
		labObj.labRongQi.HRStep[2, 0] = 0.004f*initMeshScaleY;
		labObj.labRongQi.HRStep[2, 1] = 0.0075f*initMeshScaleX;
		labObj.labRongQi.HRStep[3, 0] = 0.005f*initMeshScaleY;
		labObj.labRongQi.HRStep[3, 1] = 0.0085f*initMeshScaleX;
		labObj.labRongQi.HRStep[4, 0] = 0.006f*initMeshScaleY;
		labObj.labRongQi.HRStep[4, 1] = 0.00935f*initMeshScaleX;
		labObj.labRongQi.HRStep[5, 0] = 0.007f*initMeshScaleY;
		labObj.labRongQi.HRStep[5, 1] = 0.01f*initMeshScaleX;
		labObj.labRongQi.HRStep[6, 0] = 0.008f*initMeshScaleY;
		labObj.labRongQi.HRStep[6, 1] = 0.0106f*initMeshScaleX;
		labObj.labRongQi.HRStep[7, 0] = 0.009f*initMeshScaleY;
		labObj.labRongQi.HRStep[7, 1] = 0.0111f*initMeshScaleX;
		labObj.labRongQi.HRStep[8, 0] = 0.01f*initMeshScaleY;
		labObj.labRongQi.HRStep[8, 1] = 0.0113f*initMeshScaleX;
		labObj.labRongQi.HRStep[9, 0] = 0.1991f*initMeshScaleY;
		labObj.labRongQi.HRStep[9, 1] = 0.0113f*initMeshScaleX;

		// CreatInitMesh is called only after all ten HRStep rows have been written.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.001f*initMeshScaleY;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.198f*initMeshScaleY;
		// The last HVStep row holds 98*initmlScale, and fMaxV below reads this row through
		// HVCount-1.
		labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;

		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount,3];

		// The first column descends from 90 to 30. The second rises from 0 to 98 scaled by
		// initmlScale. The third is 0 in every row.
		labObj.labRongQi.QDStep[0, 0] = 90f;
		labObj.labRongQi.QDStep[0, 1] = 0f;
		labObj.labRongQi.QDStep[0, 2] = 0f;
		labObj.labRongQi.QDStep[1, 0] = 85f;
		labObj.labRongQi.QDStep[1, 1] = 30f*initmlScale;
		labObj.labRongQi.QDStep[1, 2] = 0f;
		labObj.labRongQi.QDStep[2, 0] = 80f;
		labObj.labRongQi.QDStep[2, 1] = 60f*initmlScale;
		labObj.labRongQi.QDStep[2, 2] = 0f;
		labObj.labRongQi.QDStep[3, 0] = 75f;
		labObj.labRongQi.QDStep[3, 1] = 80f*initmlScale;
		labObj.labRongQi.QDStep[3, 2] = 0f;
		labObj.labRongQi.QDStep[4, 0] = 70f;
		labObj.labRongQi.QDStep[4, 1] = 90f*initmlScale;
		labObj.labRongQi.QDStep[4, 2] = 0f;
		labObj.labRongQi.QDStep[5, 0] = 30f;
		labObj.labRongQi.QDStep[5, 1] = 98f*initmlScale;
		labObj.labRongQi.QDStep[5, 2] = 0f;

		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

		// The outer rows mirror each other: ±95.1 in the first column and ∓0.0115*0.5 = ∓0.00575
		// in the second, around a zero middle row.
		labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f*initMeshScaleX;
		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f*initMeshScaleX;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f*initMeshScaleX,0.1991f*initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f*initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f*initMeshScaleX;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f*initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f* initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f*initMeshScaleX;

		// With initmlScale at 1 this gives 98*1e-6 = 9.8e-5.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1,1] * 1e-6f;

		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity first makes Rotate apply eulerAngles0 from scratch instead of
		// adding it to the current rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		// Awake set both flags to false, so gravity is off and the body stays non-kinematic.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

			// Calling Update directly runs one full link and fix pass inside Start, before the
			// first frame.
			Update();


	}



	void Update () 
	{


			// The link-property methods run both before and after the Lab3D link update and the
			// position and velocity fixes.
			UpdateLinkByPropertys();
			UpdateLinkToPropertys();
			Lab3D.UpdateLinkTos(labObj);
			UpdateTransFormForLink();
			Lab3D.FixPosition(labObj);
			Lab3D.FixVelocity(labObj);
			UpdateLinkByPropertys();
			UpdateLinkToPropertys();


			
	}

	/// <summary>
	/// This method and the other two link methods below have empty bodies here, so their calls in
	/// Start and Update do nothing.
	/// </summary>
	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
	}



	public void UpdateTransFormForLink()
	{
	}




}
