/*
 * Registers a laboratory container with Lab3D and keeps its meshes and physics in step each frame.
 * Awake finds the child mesh objects and builds the LabObjectChem with the starting transform, so
 * it must run before Start, which uses labObj. Start fills the labRongQi tables, builds the
 * initial mesh and derives chemContainer.fMaxV from the last HVStep row, then calls Update once so
 * drawing and position fixes happen before the first frame. Each Update redraws, runs DealTalmeRel
 * and DealYiChu, then sets the Rigidbody by layer and mouse state. UpdateTransFormForLink moves
 * the object to follow its links.
 */
using UnityEngine;

public class UXGTalmeRelMesh : MonoBehaviour
{
	private GameObject gmeLiquidMesh;

	private float initMeshScaleX = 1f;

	private float initMeshScaleY = 1f;

	private float initmlScale = 1f;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

	private LabObjectChem labObj;

	private void Awake()
	{
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "gmeLiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "gmeGasMesh");
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "gmeSolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "gmeSolidMeshFenMo");
		// Fills all ten slots of gmeSolidMeshKeLi, whose length is also 10; the array goes by ref
		// to DrawAll every frame.
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "gmeSolid" + i);
		}
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		// The label number is one below Lab3D.ObjNameNO; if ObjNameNO is 5, the suffix is 4.
		labObj.showName = "编号" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.intDates.Add(0);
		// Adding to Lab3D.labObjs is the only registration step here; the object is added once, in
		// Awake.
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3f;
		// The table is sized from HRCount, so the count and the row count stay equal; changing one
		// means changing both.
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		// Each row is a height scaled by initMeshScaleY and a width scaled by initMeshScaleX;
		// heights rise row by row and the last row reaches the 0.1991 used for talmeRelPoint.
		labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScaleY;
		labObj.labRongQi.HRStep[0, 1] = 0.0031f * initMeshScaleX;
		labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScaleY;
		labObj.labRongQi.HRStep[1, 1] = 0.0062f * initMeshScaleX;
		labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScaleY;
		labObj.labRongQi.HRStep[2, 1] = 0.0075f * initMeshScaleX;
		labObj.labRongQi.HRStep[3, 0] = 0.005f * initMeshScaleY;
		labObj.labRongQi.HRStep[3, 1] = 0.0085f * initMeshScaleX;
		labObj.labRongQi.HRStep[4, 0] = 0.006f * initMeshScaleY;
		labObj.labRongQi.HRStep[4, 1] = 0.00935f * initMeshScaleX;
		labObj.labRongQi.HRStep[5, 0] = 0.007f * initMeshScaleY;
		labObj.labRongQi.HRStep[5, 1] = 0.01f * initMeshScaleX;
		labObj.labRongQi.HRStep[6, 0] = 0.008f * initMeshScaleY;
		labObj.labRongQi.HRStep[6, 1] = 0.0106f * initMeshScaleX;
		labObj.labRongQi.HRStep[7, 0] = 0.009f * initMeshScaleY;
		labObj.labRongQi.HRStep[7, 1] = 0.0111f * initMeshScaleX;
		labObj.labRongQi.HRStep[8, 0] = 0.01f * initMeshScaleY;
		labObj.labRongQi.HRStep[8, 1] = 0.0113f * initMeshScaleX;
		labObj.labRongQi.HRStep[9, 0] = 0.1991f * initMeshScaleY;
		labObj.labRongQi.HRStep[9, 1] = 0.0113f * initMeshScaleX;
		// Runs after HRStep is filled and before the HV, QD and other tables below are set.
		labObj.labRongQi.CreatInitMesh(isAroud: true, isTop: true, isBottom: true);
		labObj.labRongQi.HVCount = 2;
		// The second column of the last row feeds chemContainer.fMaxV at the end of Start.
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;
		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		// The first column falls row by row (90, 85, 80, 75, 70, 30) while the second rises (0 to
		// 98, times initmlScale); the third is zero in every row.
		labObj.labRongQi.QDStep[0, 0] = 90f;
		labObj.labRongQi.QDStep[0, 1] = 0f;
		labObj.labRongQi.QDStep[0, 2] = 0f;
		labObj.labRongQi.QDStep[1, 0] = 85f;
		labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
		labObj.labRongQi.QDStep[1, 2] = 0f;
		labObj.labRongQi.QDStep[2, 0] = 80f;
		labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
		labObj.labRongQi.QDStep[2, 2] = 0f;
		labObj.labRongQi.QDStep[3, 0] = 75f;
		labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
		labObj.labRongQi.QDStep[3, 2] = 0f;
		labObj.labRongQi.QDStep[4, 0] = 70f;
		labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
		labObj.labRongQi.QDStep[4, 2] = 0f;
		labObj.labRongQi.QDStep[5, 0] = 30f;
		labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
		labObj.labRongQi.QDStep[5, 2] = 0f;
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		// The first and last rows mirror each other in sign, around a middle row of zeros.
		labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;
		// The y matches the top HRStep height (0.1991), and the x magnitude equals HRStep[7, 1].
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleX;
		labObj.labRongQi.SQXb2 = 0.2f;
		// The axis starts at yBottomQD (0.002) and ends at 0.1988, just below the 0.1991 top.
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		// With initmlScale at 1, this gives 98 * 1E-06 = 9.8E-05.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
		LabRongQi.initGasDX(labObj.chemContainer);
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		Update();
	}

	private void Update()
	{
		// Cleared at the start of every frame before any drawing or checks.
		labObj.chemContainer.isMiFeng = false;
		// The mesh fields are passed by ref, so DrawAll can replace the objects these fields hold.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);
		// While on the IgnoreRaycast layer with the mouse down, the body is held still: no
		// gravity, zero velocity, put to sleep.
		if (base.gameObject.layer == LayerMask.NameToLayer("IgnoreRaycast") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			// Otherwise the flags come back from labObj, and only the vertical velocity is kept; x
			// and z are zeroed each frame.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		Lab3D.UpdateLinkTos(labObj);
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
	}

	public void UpdateTransFormForLink()
	{
		// The same layer and mouse test as in Update: in that state links do not move the object.
		if (base.gameObject.layer == LayerMask.NameToLayer("IgnoreRaycast") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "linked")
			{
				// Any link type other than "linked" pins the object, making it kinematic at the
				// link position plus the stored offset.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			// A "linked" entry is applied only when the object is on IgnoreRaycast or has exactly
			// one link.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("IgnoreRaycast") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
			{
				continue;
			}
			GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			// Only z is taken from the linked object; at (1, 2, 3) with the partner at (5, 6, 7),
			// the result is (1, 2, 7).
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
		}
	}
}
