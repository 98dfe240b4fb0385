/*
 * Builds and runs one vessel object whose liquid, gas, solid, bubble and precipitate contents are
 * drawn by labObj.labRongQi. Awake names the instance from its name prefix, picks a size type and
 * edge inset, and registers a LabObjectChem with physics limits, link properties and a six-entry
 * menu in Lab3D.labObjs. Start fills the radius, volume and tilt tables scaled to the body's size,
 * wires three particle systems and resets the transform. Each frame Update forwards one
 * substance's volume to the companion gmeFenCengShape, redraws contents, recomputes mass, switches
 * physics and shadows, and re-places links. Update uses labFenCengShape, found in Start, without a
 * null check.
 */
using UnityEngine;
using System.Collections.Generic;


public class chm_gao_038_ShiJiPing_S : MonoBehaviour {
	
	#region 局部变量

	/// <summary>
	/// The object this script sits on; Awake renames it and Update reads its layer to detect
	/// dragging.
	/// </summary>
	GameObject gmeObjMain;
	GameObject gmeBody;
	/// <summary>
	/// Child whose world position becomes the single LinkByProperty's position each time
	/// UpdateLinkByPropertys runs.
	/// </summary>
	GameObject linkByCenter;

	GameObject gmeTextNoraml;
	GameObject gmePointText;

	GameObject gmeLiquidMesh;
	/// <summary>
	/// Body local x scale divided by 1.3, so a body at scale 1.3 gives 1 and every table value in
	/// Start is used as written; at scale 2.6 every height and radius doubles.
	/// </summary>
	float initMeshScale;
	/// <summary>
	/// Same value as initMeshScale, applied to the upper volume steps, the tilt reference point and
	/// the axis limits.
	/// </summary>
	float initOtherScale;
	
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh;
	GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten children found by a looked-up prefix with the digits 0 to 9 appended, handed by ref to
	/// DrawAll.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi;

	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	LabObjectChem labObj;
	/// <summary>
	/// Set in Awake from the name prefix; Start parses everything but its last character as a
	/// float, so it must be a number followed by one character.
	/// </summary>
	string mlType;
	/// <summary>
	/// Inset on x and z from the desktop edges when position limits are built: 0.02, 0.03 or 0.04
	/// depending on mlType.
	/// </summary>
	float halfR;
	public float changeColorTime;

	//分层实验器材特殊
	public GameObject gmeFenCengShape;
	LabObjectChem labFenCengShape;
	/// <summary>
	/// Volume of the tracked substance already forwarded to the companion; Update sends only the
	/// difference and compares it with the total liquid volume before cutting the mesh.
	/// </summary>
	float vFenCeng;
	/// <summary>
	/// MeshFilter of the liquid child; Update replaces its mesh with cut meshes.
	/// </summary>
	MeshFilter mesh;
	Material liquidMaterial;
	Material fenCengMaterial;
	float startTime;
    #endregion

    #region 对象初始化
    void Awake() {
		// While loading, the first direct child whose name contains either looked-up substring is
		// removed from the registry and destroyed; Start does the opposite outside loading and
		// reparents that child instead.
		if (Lab3D.isLoading) {
			foreach (Transform tf in base.transform) {
				if (tf.gameObject.name.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30682)) != -1
					|| tf.gameObject.name.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51520)) != -1) {
					Lab3D.labObjs.Remove (Lab3D.FindLabObjectByGameObject (tf.gameObject));
					// The break leaves the loop right after the destroy, so iteration does not
					// continue over the changed child list.
					UnityEngine.Object.DestroyImmediate (tf.gameObject);
					break;
				}
			}
		}

        gmeObjMain = base.gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith (base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33102));
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith (base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith (base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith (base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith (base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));
		linkByCenter = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042));
		
		// Two separate chains: this pair runs first, and the chain at the next if tests the name
		// as this pair may have renamed it. Each match post-increments Lab3D.ObjNameNO, so the
		// instance takes the current counter value. If no prefix matches, mlType stays null and
		// the error branch below logs.
		if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51548))){
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51582);
			// Example: with ObjNameNO at 7 the name gets 7 and the counter becomes 8, which is why
			// showName below uses ObjNameNO - 1 to show the same 7.
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51592) + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51626))){
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51660);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51670) + Lab3D.ObjNameNO++;
		}
		// Independent of the chain above, tested against the current name.
		if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51704))) {
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51738);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51748) + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51782))) {
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51816);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51826) + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51860))) {
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51896);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51908) + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51944))) {
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51980);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51992) + Lab3D.ObjNameNO++;
		} else if(gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52028))) {
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52064);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52076) + Lab3D.ObjNameNO++;
		} else if(gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52112))) {
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52148);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52160) + Lab3D.ObjNameNO++;
        }

		// The liquid child must exist, since its MeshFilter and MeshRenderer are read right away.
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
		liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		// Only logs the name; the next lines still read gmeBody's scale.
		if (gmeBody == null) {
			Debug.Log(base.gameObject.name);
		}
		initMeshScale = gmeBody.transform.localScale.x / 1.3f;
		initOtherScale = gmeBody.transform.localScale.x / 1.3f;

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		gmeSolidMeshKeLi = new GameObject[10];
		for(int i = 0; i < 10; i++) {
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
		}

        // Registry record for this object; every later step fills it, and it is added to
        // Lab3D.labObjs only at the end of Awake.
        labObj = new LabObjectChem();

		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;//游戏中的唯一标识
		labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52196) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		// Back-reference from the chemistry container to its owning record.
		labObj.chemContainer.labObj = labObj;

		// Maps each mlType back to a prefab name, a type string and halfR; the comparisons reuse
		// the same looked-up strings assigned to mlType above, so a type outside these eight
		// reaches the error log.
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51582)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52206);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31018);
			halfR = 0.02f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51660)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52290);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31050);
			halfR = 0.02f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51738)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52374);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52458);
			halfR = 0.02f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51816)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52490);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52574);
			halfR = 0.02f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51896)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52606);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52692);
			halfR = 0.03f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51980)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52726);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52812);
			halfR = 0.03f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52064)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52846);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52932);
			halfR = 0.04f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52148)) {
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52966);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(53052);
			halfR = 0.04f;
		} else {
			Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(53086));
		}

		// Stores the placed transform so Start can reset the object to exactly this state.
		labObj.position0 =  base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		// Reads the Rigidbody directly, so the object must have one here, unlike Update, which
		// checks for null.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Only x and z are inset by halfR; y uses the desktop bounds as is. Example: desktopMin.x
		// = -0.5 with halfR 0.03 gives a minimum x of -0.47.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// Rotation about x and y is fixed, with z free; the minimum Euler angles are all zero.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

		//关联
		Lab3D.LinkByProperty lbp = new Lab3D.LinkByProperty();
		// One attachment point for at most one link, named with the same looked-up string used to
		// find linkByCenter. Its box reaches further below (-0.08 to -0.12) than above (0.02 to
		// 0.03) and widens with the size pairs; an mlType outside the four pairs leaves linkType
		// and ranges at their defaults.
		lbp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042);
		lbp.maxLinkCount = 1;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51582) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51660)) {
			lbp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(53110);
			lbp.rangeMin.x = -0.02f;
			lbp.rangeMax.x = 0.02f;
			lbp.rangeMin.y = -0.08f;
			lbp.rangeMax.y = 0.02f;
			lbp.rangeMin.z = -0.02f;
			lbp.rangeMax.z = 0.02f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51738) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51816)) {
			lbp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(53136);
			lbp.rangeMin.x = -0.02f;
			lbp.rangeMax.x = 0.02f;
			lbp.rangeMin.y = -0.08f;
			lbp.rangeMax.y = 0.02f;
			lbp.rangeMin.z = -0.02f;
			lbp.rangeMax.z = 0.02f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51896) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51980)) {
			lbp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(53162);
			lbp.rangeMin.x = -0.03f;
			lbp.rangeMax.x = 0.03f;
			lbp.rangeMin.y = -0.1f;
			lbp.rangeMax.y = 0.03f;
			lbp.rangeMin.z = -0.03f;
			lbp.rangeMax.z = 0.03f;
		} else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52064) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(52148)) {
			lbp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(53190);
			lbp.rangeMin.x = -0.04f;
			lbp.rangeMax.x = 0.04f;
			lbp.rangeMin.y = -0.12f;
			lbp.rangeMax.y = 0.03f;
			lbp.rangeMin.z = -0.04f;
			lbp.rangeMax.z = 0.04f;
		}
		labObj.linkByPropertys.Add (lbp);

		// Four LinkToProperty entries, all with the same linkNameSW as the AddTCBoxA call below.
		// The first fixes x, y and z; the second fixes y with ryRevType 1 and ry 0.02; the last
		// two fix only y. UpdateLinkToPropertys moves every one of them to the object's origin.
		Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648);
		ltp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31290);
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.xRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.x = 0f;
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.y = 0f;
		ltp.zRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.z = 0f;
		labObj.linkToPropertys.Add (ltp);

		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
		ltp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31290);
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.ryRevType = 1;
		ltp.rangeMin.y = 0f;
		ltp.ry = 0.02f;
		labObj.linkToPropertys.Add (ltp);

		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610);
		ltp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31290);
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.y = 0f;
		labObj.linkToPropertys.Add (ltp);

		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19632);
		ltp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31290);
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.y = 0f;
		labObj.linkToPropertys.Add (ltp);

		Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31290));

		// Six entries: 0 and 1 start enabled and are the only ones Update switches; entries 2 to 5
		// are set to state 2 here and left alone.
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30.0f*initMeshScale, 30.0f*initMeshScale, 0.0f);
		labObj.labMenu.iCount = 6;
		labObj.labMenu.strMenu=new string[6];
		labObj.labMenu.iMenuState=new int[6];
		labObj.labMenu.strMenu[0]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
		labObj.labMenu.iMenuState[0]=LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264);
		labObj.labMenu.iMenuState[1]=LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
		labObj.labMenu.iMenuState[2]=2;
		labObj.labMenu.strMenu[3]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
		labObj.labMenu.iMenuState[3]=2;
		labObj.labMenu.strMenu[4]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
		labObj.labMenu.iMenuState[4]=2;
		labObj.labMenu.strMenu[5]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
		labObj.labMenu.iMenuState[5]=2;

		labObj.settingDialogName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);

		// Registered last, so a search of labObjs only finds this record once it is fully built.
		Lab3D.labObjs.Add (labObj);
	}

    #endregion

	#region 对象初始化后
	void Start() {
		// Finds the companion's record and its liquid material; if gmeFenCengShape is not
		// registered, labFenCengShape stays null.
		foreach (LabObject lo in Lab3D.labObjs) {
			if (lo.gmeObj == gmeFenCengShape) {
				labFenCengShape = lo as LabObjectChem;
				fenCengMaterial = Lab3D.GetChildGameObjectStartsWith (gmeFenCengShape, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<MeshRenderer> ().material;
			}
		}

		// Outside loading, the first child matching the same two substrings as in Awake is moved
		// up to this object's parent, and its registry record gets parentName = labObj.name, so
		// the link survives in the registry while the transforms are separate.
		if (!Lab3D.isLoading) {
			foreach (Transform tf in base.transform) {
				if (tf.gameObject.name.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30682)) != -1
					|| tf.gameObject.name.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51520)) != -1) {
					tf.SetParent (base.gameObject.transform.parent);
					Lab3D.FindLabObjectByGameObject (tf.gameObject).parentName = labObj.name;
					break;
				}
			}
		}

		#region 区分物体
		int g;
		// 18 rows of [height, radius], scaled by initMeshScale. Heights rise from 0.002 to 0.0773;
		// the radius widens to 0.0189 around 0.048 to 0.054, narrows to 0.0068 at 0.063, then
		// flares to 0.0089 at the top. CreatInitMesh is called only after all 18 rows are set.
		labObj.labRongQi.HRCount = 18;
		g = 0;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[g, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0145f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.003f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0153f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.004f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0156f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.02f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.01715f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.031f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0178f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.0484f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0189f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.0544f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0189f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.056f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0186f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.0575f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0179f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.058f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0172f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.0585f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0161f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.059f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0154f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.06f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0123f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.061f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0093f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.062f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0077f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.063f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0068f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.0717f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0069f * initMeshScale;
		g++;
		labObj.labRongQi.HRStep[g, 0] = 0.0773f * initMeshScale;
		labObj.labRongQi.HRStep[g, 1] = 0.0089f * initMeshScale;
		g++;
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// Three [height, volume] rows: 0 at the bottom, N at 0.0582 and 62N/60 at 0.07719, with N
		// parsed from mlType without its last character. Example: N = 50 gives 50 and about 51.67;
		// 60f*N/60f simply equals N.
		labObj.labRongQi.HVCount = 3;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		g = 0;
		labObj.labRongQi.HVStep[g, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HVStep[g, 1] = 0f;
		g++;
		labObj.labRongQi.HVStep[g, 0] = 0.0582f * initOtherScale;
		labObj.labRongQi.HVStep[g, 1] = 60f*float.Parse(mlType.Substring(0, mlType.Length-1))/60f;
		g++;
		labObj.labRongQi.HVStep[g, 0] = 0.07719f * initOtherScale;
		labObj.labRongQi.HVStep[g, 1] = 62f*float.Parse(mlType.Substring(0, mlType.Length-1))/60f;
		g++;

		// The second row's middle value is the same 62N/60 top volume as the last HVStep row.
		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		g = 0;
		labObj.labRongQi.QDStep[g, 0] = 105f;
		labObj.labRongQi.QDStep[g, 1] = 0f;
		labObj.labRongQi.QDStep[g, 2] = 0f;
		g++;
		labObj.labRongQi.QDStep[g, 0] = 30f;
		labObj.labRongQi.QDStep[g, 1] = 62f*float.Parse(mlType.Substring(0, mlType.Length-1))/60f;
		labObj.labRongQi.QDStep[g, 2] = 0f;

		// Symmetric rows: -105 maps to 0.013, 0 to 0, and 105 to -0.013.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		g = 0;
		labObj.labRongQi.QDSolidStep[g, 0] = -105f;
		labObj.labRongQi.QDSolidStep[g, 1] = 0.013f;
		g++;
		labObj.labRongQi.QDSolidStep[g, 0] = 0f;
		labObj.labRongQi.QDSolidStep[g, 1] = 0f;
		g++;
		labObj.labRongQi.QDSolidStep[g, 0] = 105f;
		labObj.labRongQi.QDSolidStep[g, 1] = -0.013f;

		// The y of the tilt point and of the axis maximum match the top volume height 0.07719,
		// scaled; maxHeightQD adds an unscaled 0.05 on top.
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.01f * initOtherScale, 0.07719f * initOtherScale);
		labObj.labRongQi.yBottomQD = 0.002f;
		labObj.labRongQi.maxHeightQD = 0.07719f * initOtherScale + 0.05f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.07719f * initOtherScale, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.005f * initOtherScale;
		// Top volume times 1e-6; with N = 50 this gives about 5.167e-5. It is set before
		// initGasDX, which receives the container.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount-1, 1]*1e-6f;
		LabRongQi.initGasDX(labObj.chemContainer);
		#endregion

		// Each particle system's emission and shape modules are cached and the system is stopped
		// until DrawQiPao or DrawChenDian uses it.
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();

		// Rotation is cleared to identity before Rotate, so the stored Euler angles apply from
		// scratch rather than on top of the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		// Calls Update once directly, so links, meshes and physics are set in the same frame Start
		// runs.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Update ();
    }

	#endregion

	#region 对象更新
	/// <summary>
	/// Runs after Update each frame and corrects the three particle systems against their
	/// children's local positions; precipitate passes 1 and the bubbles pass 0.
	/// </summary>
	void LateUpdate(){
		LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }

	void Update() {
		// While active, the companion is pinned to zero local position and rotation under its
		// parent.
		if (gmeFenCengShape.activeSelf) {
			gmeFenCengShape.transform.localPosition = Vector3.zero;
			gmeFenCengShape.transform.localEulerAngles = Vector3.zero;
		}

		// When the tracked substance is present and its volume differs from vFenCeng, the
		// companion receives the difference. Example: vFenCeng 2 and volume 5 add 3 ml; a later
		// drop to 4 adds -1. vFenCeng then stores the new volume.
		if (labObj.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670)) != -1
			&& vFenCeng != labObj.chemContainer.yp_tiji [labObj.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))]) {
			labFenCengShape.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670),labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))]-vFenCeng);
			vFenCeng = labObj.chemContainer.yp_tiji [labObj.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))];
		}

		// Reset each frame, so isMiFeng is true exactly while linkedBys is non-empty.
		labObj.chemContainer.isMiFeng = false;
		if (labObj.linkedBys.Count > 0) {
			labObj.chemContainer.isMiFeng = true;
		}

		// Hidden entries are left alone. Entry 0 is enabled unless the object is sealed, in a tilt
		// relation, in the DaoZhi state, or linked by something; entry 1 is enabled only in the
		// DaoZhi state or a tilt relation.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedBys.Count > 0) {
					labObj.labMenu.iMenuState[0] = 0;
				}
			}
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}

		// When the tracked volume differs from the total liquid and there is no tilt relation, the
		// liquid mesh is cut twice with opposite side arguments: first labRongQi.initMesh at this
		// object's cut plane, then that result at the companion's cut plane. If all liquid is the
		// tracked substance, the mesh from DrawAll stays as drawn.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		if (vFenCeng != labObj.chemContainer.all_yeti_tiji && !labObj.labRongQi.isTalmeRel) {
			mesh.mesh= LabMesh.CreatCutMesh (1, 0f, labObj.labRongQi.cutPlanePosition, labObj.labRongQi.initMesh, mesh.mesh);
			mesh.mesh= LabMesh.CreatCutMesh (-1, 0f, labFenCengShape.labRongQi.cutPlanePosition, mesh.mesh, mesh.mesh);
		}
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
		labObj.labRongQi.DealTalmeRel (labObj,0f);
		labObj.labRongQi.DealYiChu (labObj);

		// Mass is the Rigidbody mass, plus all_zhi_liang * 0.001, minus all_fuli, plus each
		// linked-by object's mass. Example: 0.1 + 50 * 0.001 - 0.01 gives 0.14 before linked
		// objects.
		labObj.mass = 0f;
		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rb != null) {
			labObj.mass = rb.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy lb in labObj.linkedBys) {
			LabObject tlo=Lab3D.FindLabObjectByGuid(lb.linkByGuid);
			// A linked object is left out of the mass while the mouse is down and it sits on the
			// looked-up layer.
			if(tlo!=null&&(Lab3D.mouseState != MouseState.MouseDown || tlo.gmeObj.layer!=LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))){
				labObj.mass += tlo.mass;
			}
		}

		if (gmeTextNoraml != null) {
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint (gmePointText.transform.position);
		}

		// While dragged on the looked-up layer, or in a tilt relation, the body is held still:
		// gravity off, asleep and at zero velocity, and the label is destroyed unless the ctrl
		// flag is set. Otherwise the stored gravity and kinematic flags return and horizontal
		// velocity is cleared while the vertical part is kept.
		if ((gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
			|| labObj.labRongQi.isTalmeRel) {
			if(labObj.gmeObj.GetComponent<Rigidbody>()!=null){
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
			if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null) {
				Destroy (gmeTextNoraml);
			}
		} else if(labObj.gmeObj.GetComponent<Rigidbody>()!=null){
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}

		// Shadows are on when always-show is set or the object is on the looked-up layer, and off
		// otherwise.
		if(Lab3D.isAlwaysShowShadow){
			gmeBody.GetComponent<Renderer>().shadowCastingMode = 
				UnityEngine.Rendering.ShadowCastingMode.On;
		}else if(gmeObjMain.layer==LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))){
			gmeBody.GetComponent<Renderer>().shadowCastingMode = 
				UnityEngine.Rendering.ShadowCastingMode.On;
		}else{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = 
				UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		// During a tilt relation or isZhenDang, every LinkByProperty and every LinkToProperty
		// except one looked-up link type is disabled; otherwise all are re-enabled.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang) {
			foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys) {
				lbp.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
				if (ltp.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)) {
					ltp.isEnable = false;
				}
			}
		} else {
			foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys) {
				lbp.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
				ltp.isEnable = true;
			}
		}

		// Positions are refreshed, links are updated and snapped, then position and velocity are
		// clamped; the final refresh makes the link positions match the clamped transform.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}
	#endregion

	#region 再次更新
	/// <summary>
	/// Updates the link by properties.
	/// </summary>
	public void UpdateLinkByPropertys() {
		// Only index 0 exists, since Awake adds exactly one LinkByProperty.
		labObj.linkByPropertys [0].position = linkByCenter.transform.position;
	}
	/// <summary>
	/// Every LinkToProperty is placed at the object's origin, while the LinkByProperty follows
	/// linkByCenter.
	/// </summary>
	public void UpdateLinkToPropertys() {
		foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
			ltp.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// 用于更新当前对象与其他对象的关系
	/// </summary>
	public void UpdateTransFormForLink() {
		// Skips all snapping while this object is being dragged.
		if (gmeObjMain.layer == LayerMask.NameToLayer (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		
		foreach (Lab3D.LinkedTo lt in labObj.linkedTos) {
			GameObject gmeLinedObj=null;
			// Any link type other than the looked-up one makes the body kinematic and places it at
			// the partner's LinkByProperty position plus relativePosition.
			if (lt.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)) {
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
				continue;
			}
			// For the looked-up type, the code goes on only when the object is on the dragged
			// layer or has exactly one link, and only if the partner is still registered; only z
			// is then aligned to the partner's z, with x and y kept.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1) {
				continue;
			}
			if (Lab3D.FindLabObjectByGuid (lt.guid) == null) {
				continue;
			}
			gmeLinedObj = Lab3D.FindLabObjectByGuid (lt.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinedObj.transform.position.z);
		}
	}
	#endregion
}
