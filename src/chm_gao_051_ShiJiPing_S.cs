/*
 * Turns a bottle object into a chemistry container for the lab scene and keeps it and a paired
 * layer object in step. Awake reads the object's name prefix to pick a size variant, renames the
 * object, builds a LabObjectChem with desktop limits, link rules, a tcbox and a six-entry menu,
 * and registers it in Lab3D.labObjs. Start finds the paired object in that list, fills the
 * labRongQi profile, volume and tilt tables, wires the particle systems and runs one Update. Each
 * Update copies water and CaCO3 changes into the paired container, redraws and cuts the liquid
 * mesh, recomputes mass and physics state, and refreshes link positions. Awake must run before
 * Start, because Start reads labObj, mlType and the scale factors that Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_051_ShiJiPing_S : MonoBehaviour {

	/// <summary>
	/// The object this script is attached to; Awake renames it, and the drag checks read its layer.
	/// </summary>
	private GameObject gmeObjMain;

      
	private GameObject gmeBody;
   
	/// <summary>
	/// Child whose world position is copied into linkByPropertys[0] on every link refresh, so the
	/// link point follows the bottle.
	/// </summary>
	private GameObject linkByCenter;

    private GameObject gmeTextNoraml;//全局名字显示

    private GameObject gmePointText;

    /// <summary>
    /// Found as the child whose name starts with "body"; its MeshFilter and material are cached in
    /// mesh and liquidMaterial.
    /// </summary>
    private GameObject gmeLiquidMesh;//液体的网格

    /// <summary>
    /// Body x scale divided by 1.3, so a body scaled 1.3 gives 1 and the HRStep radii are used as
    /// written.
    /// </summary>
    private float initMeshScale ;
    
    
    /// <summary>
    /// Same formula as initMeshScale; it scales the HVStep heights, the pour point and the tube
    /// axis.
    /// </summary>
    private float initOtherScale;


    private GameObject gmeGasMesh;//气体的网格

    private GameObject gmeSolidMesh;//固体的网格

    private GameObject gmeSolidMeshFenMo;

    /// <summary>
    /// Slots 0 to 9 are filled from children named "keli0" to "keli9"; a slot stays null when its
    /// child is missing. The whole array goes to DrawAll by reference.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;

    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;

    /// <summary>
    /// Size code from "1x" to "8x"; Start drops the trailing "x" and parses the digit as a volume
    /// multiplier.
    /// </summary>
    private string mlType;

    /// <summary>
    /// Margin taken off the desktop bounds on x and z, so the bottle cannot pass the table edge. It
    /// is 0.02 for sizes a to d, 0.03 for e and f, and 0.04 for g and h.
    /// </summary>
    private float halfR;

    public float changeColorTime;
    /// <summary>
    /// Public, so it is set from outside this script. Start matches it against Lab3D.labObjs to get
    /// labFenCengShape and the material of its "body" child.
    /// </summary>
    public GameObject gmeFenCengShape;
    private LabObjectChem labFenCengShape;



    /// <summary>
    /// H2O volume already copied into labFenCengShape; Update sends only the difference from this
    /// value.
    /// </summary>
    private float vFenCeng;

    /// <summary>
    /// CaCO3 amount already copied into labFenCengShape, tracked the same way as vFenCeng.
    /// </summary>
    private float molCaCO3FenCeng;

    /// <summary>
    /// MeshFilter of the liquid mesh; Update replaces its mesh with cut copies.
    /// </summary>
    private MeshFilter mesh;

    private Material liquidMaterial;

    /// <summary>
    /// Material of the paired object's "body" child. LateUpdate recolours it along with
    /// liquidMaterial.
    /// </summary>
    private Material fenCengMaterial;

    private float startTime;

	// Use this for initialization
	void Awake () {
        // When a scene is being loaded, the first child whose name contains "_shape" is removed
        // from the lab object list and destroyed. The loop stops at that first match, so only one
        // such child is removed.
        if (Lab3D.isLoading)
        {
            foreach (Transform tf in transform)
            {
                if ((tf.gameObject.name.IndexOf("_shapeChange") != -1) || (tf.gameObject.name.IndexOf("_shape") != -1))
                {
                    Lab3D.labObjs.Remove(Lab3D.FindLabObjectByGameObject(tf.gameObject));
                    DestroyImmediate(tf.gameObject);
                    break;
                }
            }
        }

        // The child lookups and the rename below assume the name still carries its prefab prefix.
        gmeObjMain = gameObject;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "(球)");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "ps_qipao_a");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "ps_qipao_b");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "ps_chendian_a");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "ps_chendian_b");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "linkByCenter");

        // The a/b chain renames the object before the c–h chain runs. The second chain then tests
        // the new "ShiJiPing_" name and matches nothing. If no prefix matches at all, the name,
        // the counter and mlType stay unchanged.
        if (gmeObjMain.name.StartsWith("bottle_a"))
        {
            mlType = "1x";
            // Post-increment: with ObjNameNO at 7, the name becomes "ShiJiPing_a7" and the counter
            // moves to 8.
            gmeObjMain.name = "ShiJiPing_a" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("bottle_b"))
        {
            mlType = "2x";
            gmeObjMain.name = "ShiJiPing_b" + Lab3D.ObjNameNO++;
        }

        if (gmeObjMain.name.StartsWith("bottle_c"))
        {
            mlType = "3x";
            gmeObjMain.name = "ShiJiPing_c" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("bottle_d"))
        {
            mlType = "4x";
            gmeObjMain.name = "ShiJiPing_d" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("bottle_e"))
        {
            mlType = "5x";
            gmeObjMain.name = "ShiJiPing_e" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("bottle_f"))
        {
            mlType = "6x";
            gmeObjMain.name = "ShiJiPing_f" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("bottle_g"))
        {
            mlType = "7x";
            gmeObjMain.name = "ShiJiPing_g" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("bottle_h"))
        {
            mlType = "8x";
            gmeObjMain.name = "ShiJiPing_h" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "body");
        mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
        liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gas");

        if (gmeBody == null)
        {
            Debug.Log(gameObject.name);
        }

        // With a body x scale of 2.6, initMeshScale is 2, and every HRStep entry doubles.
        initMeshScale = gmeBody.transform.localScale.x / 1.3f;

        initOtherScale = gmeBody.transform.localScale.x / 1.3f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "fenmo");

        for (int g = 0; g < 10; g++)
        {
            gmeSolidMeshKeLi[g] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "keli" + g);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // Uses ObjNameNO - 1 because the rename already advanced the counter. In the example
        // above, showName is "ShiJiPing7".
        labObj.showName = "ShiJiPing" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // Picks the collider prefab name, type tag and halfR for each size code. If mlType is
        // unset, the switch falls to default and only logs an error.
        switch (mlType)
        {
            case "1x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_a";
                labObj.type = "type_a";
                halfR = 0.02f;
                break;
            case "2x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_b";
                labObj.type = "type_b";
                halfR = 0.02f;
                break;
            case "3x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_c";
                labObj.type = "type_c";
                halfR = 0.02f;
                break;
            case "4x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_d";
                labObj.type = "type_d";
                halfR = 0.02f;
                break;
            case "5x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_e";
                labObj.type = "type_e";
                halfR = 0.03f;
                break;
            case "6x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_f";
                labObj.type = "type_f";
                halfR = 0.03f;
                break;
            case "7x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_g";
                labObj.type = "type_g";
                halfR = 0.04f;
                break;
            case "8x":
                labObj.prefabName = "chm_gao_051_ShiJiPing_col_h";
                labObj.type = "type_h";
                halfR = 0.04f;
                break;
            default:
                Debug.LogError("3DLab:" + "OmH13DInit" + ": script and prefab does not match;");
                break;
        }

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // Reads the mass from the Rigidbody here. Update later rebuilds labObj.mass from this base
        // plus the container contents.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // With halfR 0.02 and a desktop x range of -1 to 1, the allowed x range is -0.98 to 0.98;
        // y keeps the full desktop range.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // X and Y rotation are fixed and Z is free, with zero as the lower bound for all three
        // axes.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // A single link point that accepts at most one link. Its type and local box depend on the
        // size pair: ±0.02 with y from -0.08 to 0.02 for a/b and c/d, ±0.03 for e/f, and ±0.04 for
        // g/h.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "linkByCenter";
        linkByProperty.maxLinkCount = 1;

        if (mlType == "1x" || mlType == "2x")
        {
            linkByProperty.linkType = "link_a";
            linkByProperty.rangeMin.x = -0.02f;
            linkByProperty.rangeMax.x = 0.02f;
            linkByProperty.rangeMin.y = -0.08f;
            linkByProperty.rangeMax.y = 0.02f;
            linkByProperty.rangeMin.z = -0.02f;
            linkByProperty.rangeMax.z = 0.02f;
        }
        else if (mlType == "3x" || mlType == "4x")
        {
            linkByProperty.linkType = "link_b";
            linkByProperty.rangeMin.x = -0.02f;
            linkByProperty.rangeMax.x = 0.02f;
            linkByProperty.rangeMin.y = -0.08f;
            linkByProperty.rangeMax.y = 0.02f;
            linkByProperty.rangeMin.z = -0.02f;
            linkByProperty.rangeMax.z = 0.02f;
        }
        else if (mlType == "5x" || mlType == "6x")
        {
            linkByProperty.linkType = "link_c";
            linkByProperty.rangeMin.x = -0.03f;
            linkByProperty.rangeMax.x = 0.03f;
            linkByProperty.rangeMin.y = -0.1f;
            linkByProperty.rangeMax.y = 0.03f;
            linkByProperty.rangeMin.z = -0.03f;
            linkByProperty.rangeMax.z = 0.03f;
        }
        else if (mlType == "7x" || mlType == "8x")
        {
            linkByProperty.linkType = "link_d";
            linkByProperty.rangeMin.x = -0.04f;
            linkByProperty.rangeMax.x = 0.04f;
            linkByProperty.rangeMin.y = -0.12f;
            linkByProperty.rangeMax.y = 0.03f;
            linkByProperty.rangeMin.z = -0.04f;
            linkByProperty.rangeMax.z = 0.04f;
        }

        labObj.linkByPropertys.Add(linkByProperty);

        // Four linkTo entries share the "tcbox" name. linkTo_a sets DingDian on all three axes,
        // linkTo_b adds ryRevType 1 with ry 0.02, and linkTo_c and linkTo_d set only y.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "linkTo_a";
        linkToProperty.linkNameSW = "tcbox";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "linkTo_b";
        linkToProperty.linkNameSW = "tcbox";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ryRevType = 1;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.ry = 0.02f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "linkTo_c";
        linkToProperty.linkNameSW = "tcbox";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "linkTo_d";
        linkToProperty.linkNameSW = "tcbox";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        // Called after the linkTo entries exist, with the same "tcbox" name they refer to.
        Lab3D.AddTCBoxA(labObj, "tcbox");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // Menu offset grows with the body scale, so 30 units at scale 1 and 60 at scale 2.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale  , 30 * initMeshScale  , 0);
        labObj.labMenu.iCount = 6;
        labObj.labMenu.strMenu = new string[6];
        // Entries 0 and 1 start as MENU_STATE_ENABLE and the rest start as state 2. Update may
        // later switch entries 0 and 1 to 0.
        labObj.labMenu.iMenuState = new int[6];
        labObj.labMenu.strMenu[0] = "显微化";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "红外化";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "生成马赫图";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "生成分子式";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "化学性质";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "×";
        labObj.labMenu.iMenuState[5] = 2;

        labObj.settingDialogName = "settingDialog";

        // Registration comes last, so other scripts' Start methods can find this object in
        // Lab3D.labObjs.
        Lab3D.labObjs.Add(labObj);
	}

     
    void Start () {
		// Scans every registered object for the one whose gmeObj is gmeFenCengShape. Without a
		// match, labFenCengShape and fenCengMaterial stay null, and Update and LateUpdate use
		// both.
		foreach(LabObject labObj1 in Lab3D.labObjs)
		{
            if (labObj1.gmeObj == gmeFenCengShape)
			{
                labFenCengShape = labObj1 as LabObjectChem;

                fenCengMaterial = Lab3D.GetChildGameObjectStartsWith(gmeFenCengShape , "body").GetComponent<MeshRenderer>().material;
			}
		}

        // Outside loading, the first "_shape" child is moved to this object's parent and its lab
        // object records this object's name as parentName. This is the counterpart of the destroy
        // step in Awake.
        if (!Lab3D.isLoading)
        {
            foreach (Transform chamdTransform in transform)
            {
                if ((chamdTransform.gameObject.name.IndexOf("_shapeChange") != -1) || (chamdTransform.gameObject.name.IndexOf("_shape") != -1))
                {
                    chamdTransform.SetParent(gameObject.transform.parent);

                    Lab3D.FindLabObjectByGameObject(chamdTransform.gameObject).parentName = labObj.name;
                    break;
                }
            }
        }

        // Eighteen height/radius pairs with a 6-unit degStep. Heights rise from 0.002 to 0.0773,
        // and the radius peaks at 0.0189 before narrowing to 0.0068, all multiplied by
        // initMeshScale.
        labObj.labRongQi.HRCount = 18;
        labObj.labRongQi.degStep = 6;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0145f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0153f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0156f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.02f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.01715f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.031f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0178f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.0484f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.0189f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0544f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0189f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.056f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.0186f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0575f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0179f * initMeshScale;
        labObj.labRongQi.HRStep[9, 0] = 0.058f * initMeshScale;
        labObj.labRongQi.HRStep[9, 1] = 0.0172f * initMeshScale;
        labObj.labRongQi.HRStep[10, 0] = 0.0585f * initMeshScale;
        labObj.labRongQi.HRStep[10, 1] = 0.0161f * initMeshScale;
        labObj.labRongQi.HRStep[11, 0] = 0.059f * initMeshScale;
        labObj.labRongQi.HRStep[11, 1] = 0.0154f * initMeshScale;
        labObj.labRongQi.HRStep[12, 0] = 0.06f * initMeshScale;
        labObj.labRongQi.HRStep[12, 1] = 0.0123f * initMeshScale;
        labObj.labRongQi.HRStep[13, 0] = 0.061f * initMeshScale;
        labObj.labRongQi.HRStep[13, 1] = 0.0093f * initMeshScale;
        labObj.labRongQi.HRStep[14, 0] = 0.062f * initMeshScale;
        labObj.labRongQi.HRStep[14, 1] = 0.0077f * initMeshScale;
        labObj.labRongQi.HRStep[15, 0] = 0.063f * initMeshScale;
        labObj.labRongQi.HRStep[15, 1] = 0.0068f * initMeshScale;
        labObj.labRongQi.HRStep[16, 0] = 0.0717f * initMeshScale;
        labObj.labRongQi.HRStep[16, 1] = 0.0069f * initMeshScale;
        labObj.labRongQi.HRStep[17, 0] = 0.0773f * initMeshScale;
        labObj.labRongQi.HRStep[17, 1] = 0.0089f * initMeshScale;

        // Builds labRongQi.initMesh from the filled table; Update later cuts the liquid mesh
        // starting from that mesh.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Three height/volume rows. The volume column is scaled by the size digit, so for "3x" row
        // 1 is 60*3/60 = 3 and row 2 is 62*3/60 = 3.1.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0582f * initOtherScale;
        // mlType.Substring(0, Length - 1) strips the trailing "x", so "8x" parses to 8.
        labObj.labRongQi.HVStep[1, 1] = 60f * float.Parse(mlType.Substring(0, mlType.Length - 1)) / 60f;
        labObj.labRongQi.HVStep[2, 0] = 0.07719f * initOtherScale;
        labObj.labRongQi.HVStep[2, 1] = 62f * float.Parse(mlType.Substring(0, mlType.Length - 1)) / 60f;

        // Two tilt rows with three values each; the second value of row 1 uses the same 62*n/60
        // volume as the top HVStep row.
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

        labObj.labRongQi.QDStep[0, 0] = 105;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 30;
        labObj.labRongQi.QDStep[1, 1] = 62f * float.Parse(mlType.Substring(0, mlType.Length - 1)) / 60f;
        labObj.labRongQi.QDStep[1, 2] = 0;

        // Three rows of angle and offset that are symmetric around zero: -105 pairs with 0.013 and
        // 105 pairs with -0.013.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

        labObj.labRongQi.QDSolidStep[0, 0] = -105;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.013f;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 105;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.013f;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.01f * initOtherScale, 0.07719f * initOtherScale);

        labObj.labRongQi.yBottomQD = 0.002f;

        // At scale 1 this is 0.07719 + 0.05 = 0.12719.
        labObj.labRongQi.maxHeightQD = 0.07719f * initOtherScale  + 0.05f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.07719f * initOtherScale ,0);
        labObj.labRongQi.daoGuanAxisR = 0.005f * initOtherScale;

        // The maximum volume comes from the last HVStep row times 1e-6, so "3x" gives 3.1e-6.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // Each particle system is cached with its emission and shape modules and then stopped, so
        // it emits only when the labRongQi draw calls start it.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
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

        // Restores the pose recorded in Awake. Rotation is reset to identity and then turned by
        // eulerAngles0, so any movement between Awake and Start is undone.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Link points are synced before the first Update, and that Update is run directly so the
        // object is drawn in its final state from the first frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
	}

    void LateUpdate () {
        // When both "reagent" and "H2O" are present, fixed semi-transparent colours are set on
        // this liquid and on the paired object's liquid every frame.
        if (labObj.chemContainer.GetYPIndex("reagent") != -1 && labObj.chemContainer.GetYPIndex("H2O") != -1)
        {
            liquidMaterial.color = new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f);
            fenCengMaterial.color = new Color(0.6392157f, 0.1254902f, 0.6392157f, 0.49411765f);
        }

        // Each particle system is corrected with its child's local position. The solid and liquid
        // bubble systems use mode 0, and the type A sediment system uses mode 1.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }

	// Update is called once per frame
	void Update () {
        // While active, the paired object is held at its parent's origin with no local rotation.
        if (gmeFenCengShape.activeSelf)
        {
            gmeFenCengShape.transform.localPosition = Vector3.zero;
            gmeFenCengShape.transform.localEulerAngles = Vector3.zero;
        }

        // Only a change in H2O volume triggers a sync, and only the difference is sent. Going from
        // 0 to 5 ml adds 5, then going to 3 ml adds -2. A CaCO3 change is copied only inside this
        // branch, so it waits until the H2O volume also changes.
        if (labObj.chemContainer.GetYPIndex("H2O") != -1 && vFenCeng != labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("H2O")])
        {
            labFenCengShape.chemContainer.AddYP_By_ml("H2O", labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("H2O")] - vFenCeng);

            if (labObj.chemContainer.GetYPIndex("CaCO3") != -1)
            {
                labFenCengShape.chemContainer.AddYP(   "CaCO3", labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("CaCO3")] - molCaCO3FenCeng);
                molCaCO3FenCeng = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("CaCO3")];
            }

            vFenCeng = labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("H2O")];
        }

        // isMiFeng is true exactly while something is linked onto this object, and it is
        // recomputed every frame.
        labObj.chemContainer.isMiFeng = false;
        if (labObj.linkedBys.Count > 0)
        {
            labObj.chemContainer.isMiFeng = true;
        }

        // Only runs when the menu is under automatic control, and it skips any entry marked Hide.
        // Entry 0 is switched to 0 by isMiFeng, isTalmeRel, isDaoZhi or any link; entry 1 is
        // switched to 0 unless isDaoZhi or isTalmeRel is set.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        // After the sync above, vFenCeng equals the H2O volume, so the cuts run only when the
        // total liquid volume differs from it. The first cut starts from initMesh at this object's
        // plane. The second cuts that result in the opposite direction at the paired object's
        // plane.
        if (vFenCeng != labObj.chemContainer.all_yeti_tiji)
        {
            mesh.mesh = LabMesh.CreatCutMesh(1, 0f, labObj.labRongQi.cutPlanePosition, labObj.labRongQi.initMesh, mesh.mesh); 
            mesh.mesh = LabMesh.CreatCutMesh(-1,0f, labFenCengShape.labRongQi.cutPlanePosition, mesh.mesh, mesh.mesh);
        }

        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is the Rigidbody mass plus all_zhi_liang * 0.001 minus all_fuli. For example, 0.2
        // plus 50 * 0.001 gives 0.25 before all_fuli is subtracted. The masses of linked objects
        // are then added.
        labObj.mass = 0f;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            if (Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) == null)
            {
                continue;
            }
            LabObject linkByObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked object being dragged with the mouse down is left out, as is a link whose
            // guid no longer resolves.
            if (Lab3D.mouseState == MouseState.MouseDown && linkByObj.gmeObj.layer == LayerMask.NameToLayer("VpDraggableItem"))
            {
                continue;
            }
            labObj.mass += linkByObj.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While this object is dragged or in the isTalmeRel state, gravity is turned off, the body
        // is put to sleep and its velocity is zeroed.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("VpDraggableItem") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }

            if (Lab3D.isMouseCtrlButton == false && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            // Keeps only the vertical velocity, so the bottle can fall but any horizontal drift is
            // cleared every frame.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("VpDraggableItem"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // During isTalmeRel or isZhenDang, every linkBy point and every linkTo entry except type
        // "begin" is disabled. Otherwise all of them are re-enabled.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty tutongbing in labObj.linkByPropertys)
            {
                tutongbing.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty tutongbingTo in labObj.linkToPropertys)
            {
                if (tutongbingTo.linkType != "begin")
                {
                    tutongbingTo.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty tutongbing in labObj.linkByPropertys)
            {
                tutongbing.isEnable =true;
            }
            foreach (Lab3D.LinkToProperty tutongbingTo in labObj.linkToPropertys)
            {
                tutongbingTo.isEnable = true;
            }
        }

        // Link points are refreshed before link resolution and position fixing, and again
        // afterwards, so they match the corrected transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

	public void UpdateLinkByPropertys()
	{
		// Assumes exactly one linkBy property, as added in Awake.
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}


	public void UpdateLinkToPropertys()
	{
		// Every linkTo entry takes the object's own world position.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Does nothing while the object is dragged, so the mouse keeps control of it.
		if (gmeObjMain.layer == LayerMask.NameToLayer("VpDraggableItem") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
		{
			if (linkTo.linkType != "begin")
			{
				// A non-"begin" link makes the body kinematic and places it at the linked point
				// plus the stored offset.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
				continue;
			}

			// A "begin" link is applied only while the object is on the drag layer or has exactly
			// one link, and only if the linked object still exists.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("VpDraggableItem") && labObj.linkedTos.Count != 1)
			{
				continue;
			}

			if (Lab3D.FindLabObjectByGuid(linkTo.guid)==null)
			{
				continue;
			}

			GameObject gameObjLinkBy = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;

			// Only z is taken from the linked object; x and y stay where the bottle already is.
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gameObjLinkBy.transform.position.z);
		}

	}

}
