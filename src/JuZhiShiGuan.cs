/*
 * Registers a tube-like lab object with Lab3D and keeps its model, links, menu and motion in step
 * with a shared LabObjectChem record. Awake looks up child objects by name prefix and builds that
 * record: desktop-bounded position limits, fixed velocities, link-by and link-to entries, and an
 * 11-entry menu, then adds it to Lab3D.labObjs. Start fills the labRongQi shape, volume and tilt
 * tables, scaled by initMeshScaleX/Y and initmlScale, hands over the stopped particle systems,
 * restores the starting pose and runs Update once. Each frame Update works out sealing from nearby
 * linked objects, recomputes menu states, applies the tilt held in intDates[0], redraws through
 * labRongQi, drives the shake animation and snaps the object to whatever it is linked to. The list
 * indices written by UpdateLinkByPropertys and UpdateLinkToPropertys depend on the order in which
 * Awake adds the entries.
 */
using System;
using UnityEngine;

public partial class JuZhiShiGuan : MonoBehaviour
	{
		/// <summary>
		/// Renderer whose shadow casting Update switches each frame.
		/// </summary>
		GameObject gmeBody;
		/// <summary>
		/// Its world position feeds link-to entries 0, 1 and 4, and its local offset is subtracted
		/// when snapping to a generic link target, so that this point rather than the origin lands
		/// on the target.
		/// </summary>
		GameObject linkToCenter;

		/// <summary>
		/// Position source for link-by entry 2 (DaoGuanLink1).
		/// </summary>
		GameObject linkByCenterDaoGuanLink1;
		/// <summary>
		/// Its renderer is shown only while something is linked through "linkByCenterDaoGuanLink1".
		/// </summary>
		GameObject Cylinder;
		/// <summary>
		/// Position source for link-by entries 0 and 1, and the point that seal objects must sit
		/// within 0.001 of for the container to count as sealed.
		/// </summary>
		GameObject linkByCenterShiGuanKou;

		/// <summary>
		/// Position of link-to entry 3 ("point"); its local offset is subtracted when snapping to a
		/// "point" link.
		/// </summary>
		GameObject hitPoint;

		/// <summary>
		/// Pivot instance spawned from Resources while shaking; this object is swung around it and
		/// it is destroyed when the shake ends.
		/// </summary>
		GameObject gmeShake;

		/// <summary>
		/// Passed by ref to labRongQi.DrawAll together with the gas and solid meshes.
		/// </summary>
		GameObject gmeLiquidMesh;
		/// <summary>
		/// Every horizontal table value in Start is multiplied by this, and vertical ones by
		/// initMeshScaleY.
		/// </summary>
		float initMeshScaleX;
		float initMeshScaleY;
		/// <summary>
		/// Set in Awake as 50.24 / 98.125 = 0.512; volume entries in Start use it, e.g. 98 * 0.512
		/// = 50.176.
		/// </summary>
		float initmlScale;//初始mass比

		GameObject gmeGasMesh;
		GameObject gmeSolidMesh;
		GameObject gmeSolidMeshFenMo;
		/// <summary>
		/// Filled in Awake from children "solidMeshKeLi0" to "solidMeshKeLi9".
		/// </summary>
		GameObject[] gmeSolidMeshKeLi = new GameObject[10];

		GameObject gmePSQiPaoTypeA;
		GameObject gmePSQiPaoTypeB;
		/// <summary>
		/// Public, so Unity can serialize it; Start calls Stop on it directly, so it has to be
		/// assigned before Start runs.
		/// </summary>
		public ParticleSystem psParticleSteam;
		GameObject gmePSChenDianTypeA;
		GameObject gmePSChenDianTypeB;

		/// <summary>
		/// The record shared with Lab3D; per-frame state such as links, menu states and tilt is
		/// read from and written to it.
		/// </summary>
		LabObjectChem labObj;

		/// <summary>
		/// Update parses its first two characters as a number for the shake pivot height: "98"
		/// gives 98 * 0.0075 = 0.735 above the object.
		/// </summary>
		string mlType;
		float fml;//液体体积fml
		/// <summary>
		/// Half-width kept clear of the desktop edges in x and z.
		/// </summary>
		float halfR;

		/// <summary>
		/// Time.time when the current shake began; compared against labRongQi.lifeTimeZD.
		/// </summary>
		float startTimeZD;

		void Awake ()
		{
			// Start and Update use these lookups without null checks, so the prefab needs children
			// with these prefixes.
			gmeBody = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "body");

			gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "psSolidQiPao");
			gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "psLiquidQiPao");
			gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "psChenDianTypeA");
			gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "psChenDianTypeB");

			linkToCenter = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "linkToCenter");
			linkByCenterDaoGuanLink1 = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "linkByCenterDaoGuanLink1");

			Cylinder = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "Cylinder");
			linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "linkByCenterShiGuanKou");
			hitPoint = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "hitPoint");

			// Must be set before initmlScale is derived below.
			mlType = "98";
			fml = 50.24f;

			// Reads and then increments the shared counter, which is why showName uses ObjNameNO -
			// 1: a counter of 5 gives "labObj5" and leaves 6 behind.
			gameObject.name = "labObj" + Lab3D.ObjNameNO++;

			gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "liquidMesh");
			gmeGasMesh = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "gasMesh");

			// Set here, not in Start, because the menu position below already uses initMeshScaleX
			// (30 * 0.76 = 22.8).
			initMeshScaleX = 0.76f;
			initMeshScaleY = 0.66f;

			initmlScale = fml / 98.125f;

			gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "solidMesh");

			gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "solidMeshFenMo");

			for (int i = 0; i < 10; i++)
				gmeSolidMeshKeLi [i] = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "solidMeshKeLi" + i);

			///////////////////////////////////////////////////////////////////////
			labObj = new LabObjectChem ();
			labObj.gmeObj = this.gameObject;

			labObj.name = gameObject.name;
			labObj.showName = "瓶盖" + (Lab3D.ObjNameNO - 1);
			labObj.parentName = "";
			// Back-reference so the chemistry container can reach its owning record.
			labObj.chemContainer.labObj = labObj;
			labObj.prefabName = "";
			labObj.type = "3";

			halfR = 0.03f;

			///////////////////////////////////////////////////////////////////////
			labObj.position0 = transform.position;
			labObj.eulerAngles0 = transform.eulerAngles;
			labObj.scale0 = transform.localScale;

			// Start and the non-drag branch of Update apply isUseGravity and isKinematic to the
			// Rigidbody.
			labObj.isCastShadows = true;
			labObj.isRigidbody = true;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;

			// Mass falls back to 1 when the object has no Rigidbody.
			Rigidbody rgb = labObj.gmeObj.GetComponent<Rigidbody> ();
			if (rgb != null) {
				labObj.mass = rgb.mass;
			} else {
				labObj.mass = 1f;
			}

			labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

			// Desktop bounds pulled in by halfR in x and z only: with desktopMin.x = 0 the lowest
			// allowed x is 0.03; y keeps the full range.
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
			labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

			// X and Y angles are fixed at limitMinEulerAngles (zero) while Z stays free; the tilt
			// code in Update rotates only around Vector3.forward.
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitEYType = ConstLimit.LIMIT_FIXED;
			labObj.limitEZType = ConstLimit.LIMIT_NONE;
			labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);

			// All linear and angular velocity components are marked fixed at zero.
			labObj.limitVXType = ConstLimit.LIMIT_FIXED;
			labObj.limitVYType = ConstLimit.LIMIT_FIXED;//两个轴1为冻结,,1为冻结,default none
			labObj.limitVZType = ConstLimit.LIMIT_FIXED;//两个轴1为冻结,,1为冻结,default none
			labObj.limitMinVelocity = Vector3.zero;

			labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
			labObj.limitAVYType = ConstLimit.LIMIT_FIXED;//两个轴1为冻结,,1为冻结,default none
			labObj.limitAVZType = ConstLimit.LIMIT_FIXED;//两个轴1为冻结,,1为冻结,default none
			labObj.limitMinAngleVelocity = Vector3.zero;

			///////////////////////////////////////////////////////////////////////
			labObj.linkByPropertys.Add (new Lab3D.LinkByProperty (){ linkType = "StirringRod", linkNameSW = "linkByCenterShiGuanKou", maxLinkCount = 1, rangeMin = new Vector3 (-0.02f, -0.05f, -0.02f), rangeMax = new Vector3 (0.02f, 0.03f, 0.02f) });

			// Entries keep their insertion order: UpdateLinkByPropertys writes indices 0 and 1
			// from linkByCenterShiGuanKou and index 2 from linkByCenterDaoGuanLink1, so reordering
			// shifts which point each entry follows.
			labObj.linkByPropertys.Add (new Lab3D.LinkByProperty (){ linkType = "yinyu2", linkNameSW = "linkByCenterShiGuanKou", maxLinkCount = 1, rangeMin = new Vector3 (-0.02f, -0.05f, -0.02f), rangeMax = new Vector3 (0.02f, 0.03f, 0.02f) });

			// Tolerance is ±0.01 in x and y but only ±0.0001 in z.
			labObj.linkByPropertys.Add (new Lab3D.LinkByProperty (){ linkType = "DaoGuanLink1", linkNameSW = "linkByCenterDaoGuanLink1", maxLinkCount = 1, rangeMin = new Vector3 (-0.01f, -0.01f, -0.0001f), rangeMax = new Vector3 (0.01f, 0.01f, 0.0001f) });

			// Link-to index 0, the entry Update disables whenever intDates[0] is neither 0 nor
			// 180; it is checked through the trigger colliders that fill gmeLinkByColliders.
			Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty (){ linkType = "JuZhi", linkNameSW = "linkToCenter", position = base.gameObject.transform.position, yRevType = 2 };
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.08f;
			linkToProperty._rangeMin.y = -0.08f;
			linkToProperty._rangeMax.y = 0.08f;
			linkToProperty.ryRevType = 1;
			linkToProperty.ry = 0;
			linkToProperty.isCheckByColliderTrigger = true;
			labObj.linkToPropertys.Add (linkToProperty);

			// Index 1, same ranges and rotation settings as index 0 but a different link type.
			linkToProperty = new Lab3D.LinkToProperty (){ linkType = "zhairuxiaoshiguang", linkNameSW = "linkToCenter", position = base.gameObject.transform.position, yRevType = 2 };
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.08f;
			linkToProperty._rangeMin.y = -0.08f;
			linkToProperty._rangeMax.y = 0.08f;
			linkToProperty.ryRevType = 1;
			linkToProperty.ry = 0;
			linkToProperty.isCheckByColliderTrigger = true;
			labObj.linkToPropertys.Add (linkToProperty);

			// Index 2; when linked, UpdateTransFormForLink puts the object at the target plus the
			// relative offset and resets intDates[0] to 0.
			labObj.linkToPropertys.Add (new Lab3D.LinkToProperty (){ linkType = "Cylinder", linkNameSW = "1JuZhi", position = base.gameObject.transform.position, xRevType = Lab3D.RevType.DingDian, yRevType = Lab3D.RevType.DingDian, zRevType = Lab3D.RevType.DingDian, rangeMin = new Vector3 (0, 0, 0), isCheckByColliderTrigger = false });

			// Index 3, positioned from hitPoint each frame.
			labObj.linkToPropertys.Add (new Lab3D.LinkToProperty (){ linkType = "point", linkNameSW = "1JuZhi", position = base.gameObject.transform.position, xRevType = Lab3D.RevType.DingDian, yRevType = Lab3D.RevType.DingDian, zRevType = Lab3D.RevType.DingDian, rangeMin = new Vector3 (0, 0, 0), isCheckByColliderTrigger = true });

			// Four link-to entries are added above, yet UpdateLinkToPropertys writes index 4 from
			// linkToCenter, so the list needs a fifth entry by the time Start runs.
			Lab3D.AddTCBoxA (labObj, "linkToCenter");

			// Update treats this value as a tilt in degrees, comparing it with 0, 180, -45, -90
			// and -95 and rotating the object by it.
			labObj.intDates.Add (0);//data[0] must be 0

			///////////////////////////////////////////////////////////////////////
			labObj.isMenuEnable = true;
			// Update's auto-control rewrites only entries 0, 1, 2, 5, 6 and 7; entries 3, 4, 8, 9
			// and 10 keep the states set here.
			labObj.labMenu = new LabMenu ();
			labObj.labMenu.menuPosition = new Vector3 (30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
			labObj.labMenu.iCount = 11;
			labObj.labMenu.strMenu = new string[11];
			labObj.labMenu.iMenuState = new int[11];
			labObj.labMenu.strMenu [0] = "搅拌棒设置";
			labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
			labObj.labMenu.strMenu [1] = "倒管设置";
			labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
			labObj.labMenu.strMenu [2] = "直接进液";
			labObj.labMenu.iMenuState [2] = LabMenu.MENU_STATE_ENABLE;
			labObj.labMenu.strMenu [3] = "直接进气";
			labObj.labMenu.iMenuState [3] = 2;
			labObj.labMenu.strMenu [4] = "导管开关";
			labObj.labMenu.iMenuState [4] = 2;
			labObj.labMenu.strMenu [5] = "自动开关";
			labObj.labMenu.iMenuState [5] = 2;
			labObj.labMenu.strMenu [6] = "气泡";
			labObj.labMenu.iMenuState [6] = 2;
			labObj.labMenu.strMenu [7] = "长管水控";
			labObj.labMenu.iMenuState [7] = 2;
			labObj.labMenu.strMenu [8] = "磁力搅拌";
			labObj.labMenu.iMenuState [8] = 2;
			labObj.labMenu.strMenu [9] = "设置";
			labObj.labMenu.iMenuState [9] = 2;
			labObj.labMenu.strMenu [10] = "震挡";
			labObj.labMenu.iMenuState [10] = 2;

			labObj.settingDialogName = "GridCustomDialog";

			// Registered only after every field above is filled.
			Lab3D.labObjs.Add (labObj);
		}

		void Start ()
		{
			// Steam restarts only through labRongQi.DrawZhengQi in Update, and only while the
			// container is not sealed.
			psParticleSteam.Stop ();

			// Ten rows, each a Y-scaled value in column 0 and an X-scaled value in column 1,
			// filled before CreatInitMesh is called; the last row jumps to 0.205 * 0.66 = 0.1353
			// with 0.0113 * 0.76 = 0.008588.
			labObj.labRongQi.HRCount = 10;
			labObj.labRongQi.degStep = 3f;

			labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
			labObj.labRongQi.HRStep [0, 0] = 0.002f * initMeshScaleY;
			labObj.labRongQi.HRStep [0, 1] = 0.0031f * initMeshScaleX;
			labObj.labRongQi.HRStep [1, 0] = 0.003f * initMeshScaleY;
			labObj.labRongQi.HRStep [1, 1] = 0.0062f * initMeshScaleX;
			labObj.labRongQi.HRStep [2, 0] = 0.004f * initMeshScaleY;
			labObj.labRongQi.HRStep [2, 1] = 0.0075f * initMeshScaleX;
			labObj.labRongQi.HRStep [3, 0] = 0.005f * initMeshScaleY;
			labObj.labRongQi.HRStep [3, 1] = 0.0085f * initMeshScaleX;
			labObj.labRongQi.HRStep [4, 0] = 0.006f * initMeshScaleY;
			labObj.labRongQi.HRStep [4, 1] = 0.00935f * initMeshScaleX;
			labObj.labRongQi.HRStep [5, 0] = 0.007f * initMeshScaleY;
			labObj.labRongQi.HRStep [5, 1] = 0.01f * initMeshScaleX;
			labObj.labRongQi.HRStep [6, 0] = 0.008f * initMeshScaleY;
			labObj.labRongQi.HRStep [6, 1] = 0.0106f * initMeshScaleX;
			labObj.labRongQi.HRStep [7, 0] = 0.009f * initMeshScaleY;
			labObj.labRongQi.HRStep [7, 1] = 0.0111f * initMeshScaleX;
			labObj.labRongQi.HRStep [8, 0] = 0.01f * initMeshScaleY;
			labObj.labRongQi.HRStep [8, 1] = 0.0113f * initMeshScaleX;
			labObj.labRongQi.HRStep [9, 0] = 0.205f * initMeshScaleY;
			labObj.labRongQi.HRStep [9, 1] = 0.0113f * initMeshScaleX;

			labObj.labRongQi.CreatInitMesh (true, true, true);

			// Two rows mapping a Y-scaled value to a volume: 0 at 0.001 * 0.66 and 98 * 0.512 =
			// 50.176 at 0.198 * 0.66 = 0.13068.
			labObj.labRongQi.HVCount = 2;

			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			labObj.labRongQi.HVStep [0, 0] = 0.001f * initMeshScaleY;
			labObj.labRongQi.HVStep [0, 1] = 0;
			labObj.labRongQi.HVStep [1, 0] = 0.198f * initMeshScaleY;
			labObj.labRongQi.HVStep [1, 1] = 98f * initmlScale;

			// Six rows: column 0 falls from 90 to 30 while column 1 rises from 0 to 50.176 in
			// initmlScale-scaled volume; column 2 is always 0.
			labObj.labRongQi.QDCount = 6;

			labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
			labObj.labRongQi.QDStep [0, 0] = 90f;
			labObj.labRongQi.QDStep [0, 1] = 0;
			labObj.labRongQi.QDStep [0, 2] = 0;

			labObj.labRongQi.QDStep [1, 0] = 85f;
			labObj.labRongQi.QDStep [1, 1] = 30f * initmlScale;
			labObj.labRongQi.QDStep [1, 2] = 0;

			labObj.labRongQi.QDStep [2, 0] = 80f;
			labObj.labRongQi.QDStep [2, 1] = 60f * initmlScale;
			labObj.labRongQi.QDStep [2, 2] = 0;

			labObj.labRongQi.QDStep [3, 0] = 75f;
			labObj.labRongQi.QDStep [3, 1] = 80f * initmlScale;
			labObj.labRongQi.QDStep [3, 2] = 0;

			labObj.labRongQi.QDStep [4, 0] = 70f;
			labObj.labRongQi.QDStep [4, 1] = 90f * initmlScale;
			labObj.labRongQi.QDStep [4, 2] = 0;

			labObj.labRongQi.QDStep [5, 0] = 30f;
			labObj.labRongQi.QDStep [5, 1] = 98f * initmlScale;
			labObj.labRongQi.QDStep [5, 2] = 0;

			// Symmetric rows at -95.1, 0 and 95.1 with X-scaled offsets of opposite sign.
			labObj.labRongQi.QDSolidCount = 3;

			labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
			labObj.labRongQi.QDSolidStep [0, 0] = -95.1f;
			labObj.labRongQi.QDSolidStep [0, 1] = 0.0115f * initMeshScaleX;
			labObj.labRongQi.QDSolidStep [1, 0] = 0;
			labObj.labRongQi.QDSolidStep [1, 1] = 0;
			labObj.labRongQi.QDSolidStep [2, 0] = 95.1f;
			labObj.labRongQi.QDSolidStep [2, 1] = -0.0115f * initMeshScaleX;

			// Update rotates around a point at half this y: 0.1991 * 0.66 / 2 ≈ 0.0657 above the
			// local origin.
			labObj.labRongQi.talmeRelPoint = new Vector2 (-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
			labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;

			labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;

			labObj.labRongQi.SQXb2 = 0.2f;

			labObj.labRongQi.daoGuanAxisMin = new Vector3 (0, 0.002f * initMeshScaleY, 0);
			labObj.labRongQi.daoGuanAxisMax = new Vector3 (0, 0.1988f * initMeshScaleY, 0);
			labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

			// Uses the last HVStep row, so it must follow that table: 50.176 * 0.000001 * 10 =
			// 0.00050176.
			labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep [labObj.labRongQi.HVCount - 1, 1] * 0.000001f * 10;//压强为大气压*fMaxV

			//当为气体通下管时，若网格劈开，useDX和DXStep要手动添加进去
			LabRongQi.initGasDX (labObj.chemContainer);

			///////////////////////////////////////////////////////////////////////
			labObj.labRongQi.psSolidQiPaoPosition = new Vector3 (0, 0.001f, 0);
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3 (0, 0.001f, 0);
			labObj.labRongQi.psChenDianTypeAPosition = new Vector3 (0f, 0.01f, 0f);
			labObj.labRongQi.psChenDianTypeBPosition = new Vector3 (0f, 0.01f, 0f);

			///////////////////////////////////////////////////////////////////////
			labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem> ();
			labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;

			labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
			labObj.labRongQi.psSolidQiPao.Stop ();

			///////////////////////////////////////////////////////////////////////
			labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem> ();
			labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;

			labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
			labObj.labRongQi.psLiquidQiPao.Stop ();

			///////////////////////////////////////////////////////////////////////
			labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem> ();
			labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;

			labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
			labObj.labRongQi.psChenDianTypeA.Stop ();

			///////////////////////////////////////////////////////////////////////
			labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem> ();
			labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;

			labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
			labObj.labRongQi.psChenDianTypeB.Stop ();

			///////////////////////////////////////////////////////////////////////
			labObj.gmeObj.transform.position = labObj.position0;
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
			labObj.gmeObj.transform.localScale = labObj.scale0;

			// isRigidbody is set true in Awake, and this branch calls GetComponent without a null
			// check, so the object needs a Rigidbody.
			if (labObj.isRigidbody) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
			}

			// Clamps, refreshes link positions and then runs one Update so the meshes and link
			// data are ready before the first frame.
			Lab3D.FixPosition (labObj);
			Lab3D.FixVelocity (labObj);

			UpdateLinkByPropertys ();
			UpdateLinkToPropertys ();

			Update ();
		}

		/// <summary>
		/// Only objects on LabObjectLayer are tracked; entering twice adds two entries, and each
		/// exit below removes just one.
		/// </summary>
		void OnTriggerEnter (Collider other)
		{
			if ((other.gameObject.layer == LayerMask.NameToLayer ("LabObjectLayer"))) {
				labObj.gmeLinkByColliders.Add (other.gameObject);
			}
		}

		void OnTriggerExit (Collider other)
		{
			if (other.gameObject.layer == LayerMask.NameToLayer ("LabObjectLayer")) {
				for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++) {
					if (labObj.gmeLinkByColliders [i] == other.gameObject) {
						labObj.gmeLinkByColliders.RemoveAt (i);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Runs after Update each frame, passing each particle object's local position and a mode
		/// of 0 for both bubble systems, 1 for ChenDianTypeA and 2 for ChenDianTypeB.
		/// </summary>
		private void LateUpdate ()
		{
			LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
			LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);

			LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
			LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
		}

		// Update is called once per frame
		void Update ()
		{
			// Recomputed every frame from linked objects. A "SealCover" with its own links ends
			// the scan and seals only within 0.001 of the mouth point. Otherwise, at that
			// distance, SealTypeA always seals, while B, C and D need more than 0, 1 or 2 of their
			// own links; e.g. SealTypeC with one link stops the scan unsealed.
			labObj.chemContainer.isMiFeng = false;
			for (int i = 0; i < labObj.linkedBys.Count; i++) {
				// Dereferenced without a null check, so every linkByGuid has to resolve to a
				// registered object.
				LabObject linkedBy = Lab3D.FindLabObjectByGuid (labObj.linkedBys [i].linkByGuid);

				if (linkedBy.name.StartsWith ("SealCover") && linkedBy.linkedBys.Count > 0) {
					if (Vector3.Distance (linkByCenterShiGuanKou.transform.position, linkedBy.gmeObj.transform.position) < 0.001f)
						labObj.chemContainer.isMiFeng = true;
					break;
				}

				if (Vector3.Distance (linkedBy.gmeObj.transform.position, linkByCenterShiGuanKou.transform.position) < 0.001) {
					if (linkedBy.name.StartsWith ("SealTypeA")) {
						labObj.chemContainer.isMiFeng = true;
						break;
					}
					if (linkedBy.name.StartsWith ("SealTypeB")) {
						if (linkedBy.linkedBys.Count > 0)
							labObj.chemContainer.isMiFeng = true;
						break;
					}
					if (linkedBy.name.StartsWith ("SealTypeC")) {
						if (linkedBy.linkedBys.Count > 1)
							labObj.chemContainer.isMiFeng = true;
						break;
					}
					if (linkedBy.name.StartsWith ("SealTypeD")) {
						if (linkedBy.linkedBys.Count > 2)
							labObj.chemContainer.isMiFeng = true;
						break;
					}
				}
			}

			// At any tilt other than 0 or 180, the first link-to point (JuZhi) is disabled. The
			// loop further down that re-enables every point disables it again.
			if (labObj.intDates [0] != 0 && labObj.intDates [0] != 180)
				labObj.linkToPropertys [0].isEnable = false;

			// Entries already in the Hide state are left alone. Entries 0 and 2 are enabled only
			// while links are absent or there is a single "Joint"; entry 0 also requires no seal,
			// isTalmeRel, isDaoZhi or linked-bys. Entries 5, 6 and 7 drop to 0 when intDates[0] is
			// already 0, -45 or -90. Entry 1 requires isDaoZhi or isTalmeRel.
			if (labObj.isMenuEnable) {
				if (labObj.isMenuAutoControl) {
					if (labObj.labMenu.iMenuState [0] != (int)EnumMenuState.Hide) {
						labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
						if (labObj.chemContainer.isMiFeng)
							labObj.labMenu.iMenuState [0] = 0;
						if (labObj.labRongQi.isTalmeRel)
							labObj.labMenu.iMenuState [0] = 0;
						if (labObj.labRongQi.isDaoZhi)
							labObj.labMenu.iMenuState [0] = 0;
						if (labObj.linkedBys.Count > 0)
							labObj.labMenu.iMenuState [0] = 0;
						if (labObj.linkedTos.Count > 1)
							labObj.labMenu.iMenuState [0] = 0;
						if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "Joint")
							labObj.labMenu.iMenuState [0] = 0;
					}

					if (labObj.labMenu.iMenuState [5] != (int)EnumMenuState.Hide) {
						labObj.labMenu.iMenuState [5] = 2;
						if (labObj.intDates [0] == 0)
							labObj.labMenu.iMenuState [5] = 0;
						if (labObj.linkedTos.Count > 1)
							labObj.labMenu.iMenuState [5] = 0;
						if (labObj.linkedTos.Count == 2 && labObj.linkedTos [0].linkType != "Joint")
							labObj.labMenu.iMenuState [5] = 0;
					}

					if (labObj.labMenu.iMenuState [6] != (int)EnumMenuState.Hide) {
						labObj.labMenu.iMenuState [6] = 2;
						if (labObj.intDates [0] == -45)
							labObj.labMenu.iMenuState [6] = 0;
						if (labObj.linkedTos.Count > 1)
							labObj.labMenu.iMenuState [6] = 0;
						if (labObj.linkedTos.Count == 2 && labObj.linkedTos [0].linkType != "Joint")
							labObj.labMenu.iMenuState [6] = 0;
					}

					if (labObj.labMenu.iMenuState [7] != (int)EnumMenuState.Hide) {
						labObj.labMenu.iMenuState [7] = 2;
						if (labObj.intDates [0] == -90)
							labObj.labMenu.iMenuState [7] = 0;
						if (labObj.linkedTos.Count > 1)
							labObj.labMenu.iMenuState [7] = 0;
						if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "Joint")
							labObj.labMenu.iMenuState [7] = 0;
					}

					if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide) {
						labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
						if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
							labObj.labMenu.iMenuState [1] = 0;
					}

					if (labObj.labMenu.iMenuState [2] != (int)EnumMenuState.Hide) {
						labObj.labMenu.iMenuState [2] = LabMenu.MENU_STATE_ENABLE;
						if (labObj.linkedTos.Count > 1)
							labObj.labMenu.iMenuState [2] = 0;
						if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "Joint")
							labObj.labMenu.iMenuState [2] = 0;
					}
				}
			}

			// During isTalmeRel, forceDeg is pinned at 180. Otherwise, when not shaking, a target
			// of 0, -45 or -95 that is more than 1 degree away from forceDeg triggers one
			// realignment; since forceDeg is then set to the target, later frames skip it. For
			// example, a target of -45 with forceDeg 0 rotates once.
			if (labObj.labRongQi.isTalmeRel) {
				labObj.labRongQi.isForceDeg = false;
				labObj.labRongQi.forceDeg = 180f;
			} else if (!labObj.labRongQi.isZhenDang
			           && ((labObj.intDates [0] == 0 && Mathf.Abs (labObj.labRongQi.forceDeg - 0f) > 1f)
			           || (labObj.intDates [0] == -45 && Mathf.Abs (labObj.labRongQi.forceDeg - -45f) > 1f)
			           || (labObj.intDates [0] == -95 && Mathf.Abs (labObj.labRongQi.forceDeg - -95f) > 1f))) {
				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates [0];

				// Undoes the current Z tilt around the pivot, clears all rotation, then tilts by
				// the target, so X and Y angles end at zero.
				Vector3 rotatePoint = gameObject.transform.TransformPoint (new Vector3 (0.0f, labObj.labRongQi.talmeRelPoint.y / 2, 0.0f));
				labObj.gmeObj.transform.RotateAround (rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
				labObj.gmeObj.transform.RotateAround (rotatePoint, Vector3.forward, labObj.intDates [0]);
			}

			// At -95 with nothing linked and no isTalmeRel, the liquid is cleared on every frame
			// that this state lasts.
			if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
				labObj.chemContainer.ClearLiquid ();

			labObj.labRongQi.DrawAll (labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
			labObj.labRongQi.DrawQiPao (labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
			labObj.labRongQi.DrawChenDian (labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

			if (labObj.chemContainer.isMiFeng) {
				psParticleSteam.Stop ();
			} else {
				labObj.labRongQi.DrawZhengQi (psParticleSteam);
			}

			labObj.labRongQi.DealTalmeRel (labObj, 0f);
			labObj.labRongQi.DealYiChu (labObj);

			// While the object is being dragged (RB layer with the mouse down) it is held
			// weightless, asleep and still. Otherwise the stored flags come back and only vertical
			// velocity is kept.
			Rigidbody rgb = labObj.gmeObj.GetComponent<Rigidbody> ();
			if (gameObject.layer == LayerMask.NameToLayer ("LabObjectRBLayer") && Lab3D.mouseState == MouseState.MouseDown) {
				if (rgb != null) {
					rgb.useGravity = false;
					rgb.isKinematic = false;
					rgb.Sleep ();
					rgb.velocity = new Vector3 (0, 0, 0);
				}
			} else if (rgb != null) {
				rgb.useGravity = labObj.isUseGravity;
				rgb.isKinematic = labObj.isKinematic;
				rgb.WakeUp ();
				rgb.velocity = new Vector3 (0, rgb.velocity.y, 0);
			}

			if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer ("LabObjectRBLayer")) {
				gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			} else {
				gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}

			if (Lab3D.FindLinkedByByLinkNameSW (labObj, "linkByCenterDaoGuanLink1") != null)
				Cylinder.GetComponent<Renderer> ().enabled = true;
			else
				Cylinder.GetComponent<Renderer> ().enabled = false;

			// A shake request starts only when nothing is linked-by and links are absent or a
			// single "Joint"; otherwise the request is dropped. The pose is saved and the pivot is
			// spawned 0.735 above the object.
			if (labObj.labRongQi.isZhenDang && !isShaking) {
				if (labObj.linkedBys.Count == 0
				    && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType == "Joint"))) {
					backupPosition = gameObject.transform.position;
					backupeulerAngles = gameObject.transform.eulerAngles;
					Vector3 newPosition = gameObject.transform.position + new Vector3 (0, (float.Parse (mlType.Substring (0, 2))) * 0.0075f, 0);

					gmeShake = Instantiate (Resources.Load ("YJS/GuanShao/ShiGuanLian"), newPosition, Quaternion.identity) as GameObject;

					gameObject.transform.parent = gmeShake.transform;
					isShaking = true;
					startTimeZD = Time.time;
				} else {
					labObj.labRongQi.isZhenDang = false;
					isShaking = false;
				}
			}

			// After lifeTimeZD seconds the saved pose is restored and the pivot destroyed. Until
			// then currentRadZD moves at speedZD per second toward maxRadZD or minRadZD, reversing
			// via boolZD, and values above 180 are negated.
			if (isShaking) {
				if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD) {
					isShaking = false;
					gameObject.transform.position = backupPosition;
					gameObject.transform.eulerAngles = backupeulerAngles;
					Destroy (gmeShake);
					labObj.labRongQi.isZhenDang = false;
				} else {
					// The object is parented to the pivot, the pivot is rotated, and the object is
					// unparented again; because setting parent keeps the world pose, the object
					// keeps the swung position.
					gameObject.transform.parent = gmeShake.transform;

					if (labObj.labRongQi.boolZD) {
						if (labObj.labRongQi.currentRadZD > 180)
							labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;

						if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD) {
							labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
						} else {
							labObj.labRongQi.boolZD = false;
							labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
						}
					} else {
						if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD) {
							labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
						} else {
							labObj.labRongQi.boolZD = true;
							labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
						}
					}
					gmeShake.transform.eulerAngles = new Vector3 (0, 0, labObj.labRongQi.currentRadZD);

					gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
					this.gameObject.transform.parent = null;
				}
			}

			// While isTalmeRel or shaking, every link-by and every non-"Joint" link-to is switched
			// off. Otherwise all are switched back on, with index 0 again excluded when tilted.
			if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang) {
				foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
					lbp.isEnable = false;

				foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
					if (ltp.linkType != "Joint")
						ltp.isEnable = false;
				}
			} else {
				foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
					lbp.isEnable = true;

				foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
					ltp.isEnable = true;
				if (labObj.intDates [0] != 0 && labObj.intDates [0] != 180)
					labObj.linkToPropertys [0].isEnable = false;
			}

			// Positions are refreshed before UpdateLinkTos and snapping, then refreshed again so
			// the stored points match the final transform.
			UpdateLinkByPropertys ();
			UpdateLinkToPropertys ();
			Lab3D.UpdateLinkTos (labObj);

			UpdateTransFormForLink ();

			Lab3D.FixPosition (labObj);
			Lab3D.FixVelocity (labObj);

			UpdateLinkByPropertys ();
			UpdateLinkToPropertys ();
		}

		/// <summary>
		/// Indices must match Awake's insertion order: 0 and 1 follow the mouth point and 2 the
		/// DaoGuanLink1 point.
		/// </summary>
		public void UpdateLinkByPropertys ()
		{
			if (linkByCenterShiGuanKou != null)
				labObj.linkByPropertys [0].position = linkByCenterShiGuanKou.transform.position;
			labObj.linkByPropertys [1].position = linkByCenterShiGuanKou.transform.position;
			labObj.linkByPropertys [2].position = linkByCenterDaoGuanLink1.transform.position;
		}

		/// <summary>
		/// Index 2 follows the object origin, 3 follows hitPoint, and 0, 1 and 4 follow
		/// linkToCenter.
		/// </summary>
		public void UpdateLinkToPropertys ()
		{
			labObj.linkToPropertys [0].position = linkToCenter.transform.position;
			labObj.linkToPropertys [1].position = linkToCenter.transform.position;
			labObj.linkToPropertys [2].position = base.gameObject.transform.position;
			labObj.linkToPropertys [3].position = hitPoint.transform.position;
			labObj.linkToPropertys [4].position = linkToCenter.transform.position;
		}

		/// <summary>
		/// Skipped while the object is being dragged. Each non-"Joint" link turns the Rigidbody
		/// kinematic and overwrites the position, so with several links the last one decides. A
		/// "Joint" link only copies the linked object's z, and only on the RB layer or when it is
		/// the sole link.
		/// </summary>
		public void UpdateTransFormForLink ()
		{
			if (Lab3D.mouseState != MouseState.MouseDown || gameObject.layer != LayerMask.NameToLayer ("LabObjectRBLayer")) {
				foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {

					if (linkedTo.linkType != "Joint") {
						labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;

						if (linkedTo.linkType == "Cylinder") {
							labObj.intDates [0] = 0;
							labObj.labRongQi.isReDrawAll = true;
							labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
						} else if (linkedTo.linkType == "point") {
							// Subtracting hitPoint's world offset puts hitPoint, not the origin,
							// on the target; the target's angles are copied only when their Z
							// differs by more than 1 degree.
							labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - base.gameObject.transform.TransformVector (hitPoint.transform.localPosition);

							Vector3 str = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj.transform.eulerAngles;

							if (Mathf.Abs (str.z - transform.eulerAngles.z) > 1) {
								labObj.gmeObj.transform.eulerAngles = str;
							}
						} else {
							labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - base.gameObject.transform.TransformVector (linkToCenter.transform.localPosition);
						}
					} else if (labObj.gmeObj.layer == LayerMask.NameToLayer ("LabObjectRBLayer") || labObj.linkedTos.Count == 1) {
						LabObject linkedObj = Lab3D.FindLabObjectByGuid (linkedTo.guid);
						if (linkedObj != null) {
							labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.gmeObj.transform.position.z);
						}
					}
				}
			}
		}

		/// <summary>
		/// Set when a shake starts and cleared when lifeTimeZD elapses; the two backups hold the
		/// pose restored at that moment.
		/// </summary>
		bool isShaking;
		Vector3 backupPosition;
		Vector3 backupeulerAngles;
	}
