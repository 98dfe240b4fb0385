  /*
   * A Unity test-tube component that sets up a lab-object record for the tube, then drives its
   * liquid, gas, solid, bubble, sediment and steam visuals and how it links to other apparatus.
   * Awake reads the size from the object's name prefix and fills the record, link rules and menu.
   * Start builds the shape and volume tables that the shared vessel helper uses, and then runs one
   * Update. Each Update reads layer volumes for CCl4, H2O and C7H8, keeps the tilt pinned to the
   * angle held in intDates[0], runs the shake animation, turns link rules on or off and snaps the
   * tube to whatever holds it. LateUpdate recolours the layer materials after that.
   */
  using System;
  using UnityEngine;
  using System.Runtime.CompilerServices;
  public partial class chm_gao_127_ShiGuan_S : MonoBehaviour {
    /// <summary>
    /// The scale of the body child is the base for both mesh scale factors, and its renderer is the
    /// one whose shadow casting is switched on and off each frame.
    /// </summary>
    GameObject gmeBody;
    GameObject linkToCenter;
    GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Temporary root object created from the ShakeRoot prefab while shaking. The tube is parented
    /// to it so that rotating the root swings the tube around a point above it.
    /// </summary>
    GameObject gmeShake;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratio of the body's local scale to a reference of 0.024 on x and 0.02146 on y. Every radius
    /// and height in the Start tables is multiplied by these, so a body at exactly those scales
    /// gives factors of 1.
    /// </summary>
    float initMeshScaleX;
    float initMeshScaleY;
    /// <summary>
    /// fml divided by 98.125, the 100ml capacity. For the 10ml tube this is 6.28 / 98.125 ≈ 0.064,
    /// and it scales every tabulated volume.
    /// </summary>
    float initmlScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten granule meshes, looked up by the names SolidMeshKeLi0 to SolidMeshKeLi9.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;
    LabObjectChem labObj;
    /// <summary>
    /// Size label chosen in Awake from the name prefix. It selects the switch case, and its first
    /// two characters give the shake pivot height.
    /// </summary>
    string mlType;
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Capacity used for the volume scaling. It stays 0 if no name prefix matched.
    /// </summary>
    float fml;
    /// <summary>
    /// Horizontal margin that keeps the tube's centre this far inside the desktop bounds on x and
    /// z.
    /// </summary>
    float halfR;
    /// <summary>
    /// Time the current shake began. It times both the shake and the colour fade in LateUpdate.
    /// </summary>
    float startTimeZD;
    bool isShaking;
    /// <summary>
    /// labRongQi.liquidV as it was at the last layer-mesh rebuild. The meshes are rebuilt only when
    /// the live value moves more than 0.01 away from this.
    /// </summary>
    float liquidV;
    /// <summary>
    /// Layer volumes read from yp_tiji. v_H2O is cumulative and includes v_CCl4, so it marks the
    /// top of the second layer and not its thickness.
    /// </summary>
    float v_CCl4;
    float v_H2O;
    float v_C7H8;
    /// <summary>
    /// Cached indices into yp_tiji. -1 means not found yet, and Update keeps looking until the
    /// substance appears.
    /// </summary>
    int indexCCl4 = -1;
    int indexH2O = -1;
    int indexC7H8 = -1;
    MeshFilter mesh;
    /// <summary>
    /// Three copies of the liquid mesh, one per layer. FenCeng1 is drawn for CCl4, FenCeng2 for H2O
    /// and FenCeng3 for C7H8.
    /// </summary>
    GameObject gmeFenCeng1;
    GameObject gmeFenCeng2;
    GameObject gmeFenCeng3;
    MeshFilter meshFengCeng1;
    MeshFilter meshFengCeng2;
    MeshFilter meshFengCeng3;
    /// <summary>
    /// Per-renderer material instances taken from the layer copies, so recolouring one layer leaves
    /// the others and the prefab alone.
    /// </summary>
    Material mat_H2O;
    Material mat_C7H8;
    Material mat_CCl4;
    /// <summary>
    /// Latched true the first time a shake is seen while H2O and C7H8 are both present, so the H2O
    /// colour keeps fading after the shake ends.
    /// </summary>
    bool isShaked;
    /// <summary>
    /// Finds the child objects, works out the tube size, creates the three layer meshes, and fills
    /// labObj with physics limits, link rules and a ten-entry menu before it is added to
    /// Lab3D.labObjs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake() {
      gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "Body");
      gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "QiPaoTypeA");
      gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "QiPaoTypeB");
      gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "ChenDianTypeA");
      gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "ChenDianTypeB");
      linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToCenter");
      linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkByCenterShiGuanKou");
      // The prefix fixes size and capacity. The object is renamed with the global counter, so each
      // instance gets a unique name such as ShiGuan10ml7, and the counter is advanced.
      if (gameObject.name.StartsWith("ShiGuan10ml")) {
        mlType = "10ml";
        fml = 6.28f;
        gameObject.name = "ShiGuan10ml" + Lab3D.ObjNameNO++;
      } else if (gameObject.name.StartsWith("ShiGuan15ml"))
      {
        mlType = "15ml";
        fml = 10.85f;
        gameObject.name = "ShiGuan15ml" + Lab3D.ObjNameNO++;
      } else if (gameObject.name.StartsWith("ShiGuan20ml"))
      {
        mlType = "20ml";
        fml = 21.2f;
        gameObject.name = "ShiGuan20ml" + Lab3D.ObjNameNO++;
      } else if (gameObject.name.StartsWith("ShiGuan30ml"))
      {
        mlType = "30ml";
        fml = 36.6f;
        gameObject.name = "ShiGuan30ml" + Lab3D.ObjNameNO++;
      } else if (gameObject.name.StartsWith("ShiGuan50ml"))
      {
        mlType = "50ml";
        fml = 50.24f;
        gameObject.name = "ShiGuan50ml" + Lab3D.ObjNameNO++;
      } else if (gameObject.name.StartsWith("ShiGuan100ml"))
      {
        mlType = "100ml";
        fml = 98.125f;
        gameObject.name = "ShiGuan100ml" + Lab3D.ObjNameNO++;
      }
      gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiquidMesh");
      mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
      // Each layer copy is placed at the liquid mesh's position under the same parent, so the
      // copies share its local frame.
      gmeFenCeng1 = Instantiate(gmeLiquidMesh, gmeLiquidMesh.transform.position, Quaternion.identity, gmeLiquidMesh.transform.parent);
      gmeFenCeng1.name = "FenCeng1";
      meshFengCeng1 = gmeFenCeng1.GetComponent<MeshFilter>();
      gmeFenCeng2 = Instantiate(gmeLiquidMesh, gmeLiquidMesh.transform.position, Quaternion.identity, gmeLiquidMesh.transform.parent);
      meshFengCeng2 = gmeFenCeng2.GetComponent<MeshFilter>();
      gmeFenCeng2.name = "FenCeng2";
      gmeFenCeng3 = Instantiate(gmeLiquidMesh, gmeLiquidMesh.transform.position, Quaternion.identity, gmeLiquidMesh.transform.parent);
      meshFengCeng3 = gmeFenCeng3.GetComponent<MeshFilter>();
      gmeFenCeng3.name = "FenCeng3";
      // The original liquid mesh is hidden and only the layer copies show, but the original is
      // still passed by reference to DrawAll in Update.
      gmeLiquidMesh.SetActive(false);
      mat_CCl4 = gmeFenCeng1.GetComponent<MeshRenderer>().material;
      mat_H2O = gmeFenCeng2.GetComponent<MeshRenderer>().material;
      mat_C7H8 = gmeFenCeng3.GetComponent<MeshRenderer>().material;
      gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "GasMesh");
      // For example, a body x scale of 0.048 gives initMeshScaleX = 2, which doubles every radius
      // in the Start tables.
      initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
      initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
      initmlScale = fml / 98.125f;
      gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh");
      gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMeshFenMo");
      // Ten granule slots. The loop count must match the array size given here.
      gmeSolidMeshKeLi = new GameObject[10];
      for (int i = 0; i < 10; i++) {
        gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMeshKeLi" + i);
      }
      labObj = new LabObjectChem();
      labObj.gmeObj = gameObject;
      labObj.name = gameObject.name;
      // ObjNameNO was already advanced in the rename above, so subtracting 1 gives the same number
      // as the object name.
      labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
      labObj.parentName = "";
      labObj.chemContainer.labObj = labObj;
      // Half-range of vertical sliding allowed on the holder links. It grows with the tube size,
      // from 0.04 for 10ml to 0.1 for 100ml.
      float rangeY = 0;
      switch (mlType) {
        case "10ml":
          labObj.prefabName = "ShiGuan10ml";
          labObj.type = "shiguan10";
          halfR = 0.03f;
          rangeY = 0.04f;
          break;
        case "15ml":
          labObj.prefabName = "ShiGuan15ml";
          labObj.type = "shiguan15";
          halfR = 0.03f;
          rangeY = 0.048f;
          break;
        case "20ml":
          labObj.prefabName = "ShiGuan20ml";
          labObj.type = "shiguan20";
          halfR = 0.03f;
          rangeY = 0.06f;
          break;
        case "30ml":
          labObj.prefabName = "ShiGuan30ml";
          labObj.type = "shiguan30";
          halfR = 0.03f;
          rangeY = 0.072f;
          break;
        case "50ml":
          labObj.prefabName = "ShiGuan50ml";
          labObj.type = "shiguan50";
          halfR = 0.03f;
          rangeY = 0.08f;
          break;
        case "100ml":
          labObj.prefabName = "ShiGuan100ml";
          labObj.type = "shiguan100";
          halfR = 0.03f;
          rangeY = 0.1f;
          break;
        // An unmatched name leaves mlType null and rangeY 0. prefabName and type then stay unset,
        // and the holder links keep their default vertical range.
        default:
          Debug.LogError("Unknown test tube type");
          break;
      }
      labObj.position0 = transform.position;
      labObj.eulerAngles0 = transform.eulerAngles;
      labObj.scale0 = transform.localScale;
      labObj.isCastShadows = true;
      labObj.isRigidbody = true;
      labObj.isUseGravity = false;
      labObj.isKinematic = false;
      // The mass comes from the Rigidbody when one is present and is 1 otherwise.
      Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
      if (body != null) {
        labObj.mass = body.mass;
      } else {
        labObj.mass = 1;
      }
      labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
      labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
      labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
      // Position limits are the desktop box shrunk by halfR on x and z. The y limits are the
      // desk's own.
      labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
      labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
      // Rotation is fixed on x and y and free on z, so the tube can only tilt in the screen plane.
      // Linear and angular velocity limits are all fixed at zero.
      labObj.limitEXType = ConstLimit.LIMIT_FIXED;
      labObj.limitEYType = ConstLimit.LIMIT_FIXED;
      labObj.limitEZType = ConstLimit.LIMIT_NONE;
      labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
      labObj.limitVXType = ConstLimit.LIMIT_FIXED;
      labObj.limitVYType = ConstLimit.LIMIT_FIXED;
      labObj.limitVZType = ConstLimit.LIMIT_FIXED;
      labObj.limitMinVelocity = Vector3.zero;
      labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
      labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
      labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
      labObj.limitMinAngleVelocity = Vector3.zero;

      // Two link-by rules share the mouth point LinkByCenterShiGuanKou. Each accepts one partner
      // inside a box 0.04 wide on x and z that runs from 0.05 below to 0.03 above the mouth.
      Lab3D.LinkByProperty b = new Lab3D.LinkByProperty();
      b.linkType = "shiguanKou";
      b.linkNameSW = "LinkByCenterShiGuanKou";
      b.maxLinkCount = 1;
      b.rangeMin.x = -0.02f;
      b.rangeMax.x = 0.02f;
      b.rangeMin.y = -0.05f;
      b.rangeMax.y = 0.03f;
      b.rangeMin.z = -0.02f;
      b.rangeMax.z = 0.02f;
      labObj.linkByPropertys.Add(b);
      b = new Lab3D.LinkByProperty();
      b.linkType = "shiguanKouB";
      b.linkNameSW = "LinkByCenterShiGuanKou";
      b.maxLinkCount = 1;
      b.rangeMin.x = -0.02f;
      b.rangeMax.x = 0.02f;
      b.rangeMin.y = -0.05f;
      b.rangeMax.y = 0.03f;
      b.rangeMin.z = -0.02f;
      b.rangeMax.z = 0.02f;
      labObj.linkByPropertys.Add(b);

      // Holder rules on LinkToCenter. The tube can slide along y within ±rangeY, and both the
      // working and underscore-prefixed range copies are set.
      Lab3D.LinkToProperty c = new Lab3D.LinkToProperty();
      c.linkType = "shiguanJia";
      c.linkNameSW = "LinkToCenter";
      c.position = gameObject.transform.position;
      c.yRevType = Lab3D.RevType.HuaDong;
      // The range is written only for a known size, since rangeY is 0 otherwise.
      if (rangeY > 0) {
        c.rangeMin.y = -rangeY;
        c.rangeMax.y = rangeY;
        c._rangeMin.y = -rangeY;
        c._rangeMax.y = rangeY;
      }
      c.ryRevType = 1;
      c.ry = 0;
      c.isCheckByColliderTrigger = true;
      labObj.linkToPropertys.Add(c);
      c = new Lab3D.LinkToProperty();
      c.linkType = "shiguanJiaB";
      c.linkNameSW = "LinkToCenter";
      c.position = gameObject.transform.position;
      c.yRevType = Lab3D.RevType.HuaDong;
      if (rangeY > 0) {
        c.rangeMin.y = -rangeY;
        c.rangeMax.y = rangeY;
        c._rangeMin.y = -rangeY;
        c._rangeMax.y = rangeY;
      }
      c.ryRevType = 1;
      c.ry = 0;
      c.isCheckByColliderTrigger = true;
      labObj.linkToPropertys.Add(c);
      // Third link-to rule, held at a fixed point at the object origin with a zero range. It is
      // not checked by trigger.
      c = new Lab3D.LinkToProperty();
      c.linkType = "shiguanDi";
      c.linkNameSW = "LinkToBottom";
      c.position = gameObject.transform.position;
      c.xRevType = Lab3D.RevType.DingDian;
      c.yRevType = Lab3D.RevType.DingDian;
      c.zRevType = Lab3D.RevType.DingDian;
      c.rangeMin = new Vector3(0, 0, 0);
      c.isCheckByColliderTrigger = false;
      labObj.linkToPropertys.Add(c);
      // Presumably adds the trigger box for the LinkToCenter point, which the trigger-checked
      // holder rules rely on.
      Lab3D.AddTCBoxA(labObj, "LinkToCenter");
      // intDates[0] holds the target tilt in degrees. Update handles 0, -45, -95 and 180, and it
      // starts upright at 0.
      labObj.intDates.Add(0);
      labObj.isMenuEnable = true;

      // Ten entries. Only entry 2 starts enabled and the rest start hidden, and Update adjusts
      // only entries that are not hidden.
      labObj.labMenu = new LabMenu();
      labObj.labMenu.menuPosition = new Vector3(initMeshScaleX * 30, initMeshScaleX * 30, 0);
      labObj.labMenu.iCount = 10;
      labObj.labMenu.strMenu = new string[10];
      labObj.labMenu.iMenuState = new int[10];
      labObj.labMenu.strMenu[0] = "静止";
      labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[1] = "停止倒置";
      labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[2] = "导质";
      labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
      labObj.labMenu.strMenu[3] = "倒置";
      labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[4] = "真空倒置";
      labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[5] = "震荡";
      labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[6] = "检查气密性";
      labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[7] = "插入多个一次性注射器";
      labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[8] = "移去多个一次性注射器";
      labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
      labObj.labMenu.strMenu[9] = "自由倒置";
      labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;
      labObj.settingDialogName = "whu_huaxue_shiguan";
      Lab3D.labObjs.Add(labObj);
    }
    /// <summary>
    /// Fills the vessel tables that depend on the scale factors computed in Awake, wires the
    /// particle systems and restores the initial transform, then runs Update once so the meshes
    /// exist before the first frame.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start() {
      psParticleSteam.Stop();
      // Radius profile. Each row pairs a height (scaled by y) with a radius (scaled by x),
      // widening over the rounded bottom up to the 0.0113 wall from about 0.01 high to the top at
      // 0.1991.
      labObj.labRongQi.HRCount = 10;
      labObj.labRongQi.degStep = 3;
      labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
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
      // The vessel mesh is built from HRStep, so this call must come after the profile is filled.
      labObj.labRongQi.CreatInitMesh(true, true, true);
      // Height-to-volume table with two rows, used by GetHeight. With unit scales on the 100ml
      // tube, height 0.001 holds 0 and height 0.198 holds 98.
      labObj.labRongQi.HVCount = 2;
      labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
      labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
      labObj.labRongQi.HVStep[0, 1] = 0;
      labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
      labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;
      // Pouring table. Each row pairs a tilt angle with a scaled volume, from 90° with 0 down to
      // 30° with 98·initmlScale.
      labObj.labRongQi.QDCount = 6;
      labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
      labObj.labRongQi.QDStep[0, 0] = 90;
      labObj.labRongQi.QDStep[0, 1] = 0;
      labObj.labRongQi.QDStep[0, 2] = 0;
      labObj.labRongQi.QDStep[1, 0] = 85;
      labObj.labRongQi.QDStep[1, 1] = 30 * initmlScale;
      labObj.labRongQi.QDStep[1, 2] = 0;
      labObj.labRongQi.QDStep[2, 0] = 80;
      labObj.labRongQi.QDStep[2, 1] = 60 * initmlScale;
      labObj.labRongQi.QDStep[2, 2] = 0;
      labObj.labRongQi.QDStep[3, 0] = 75;
      labObj.labRongQi.QDStep[3, 1] = 80 * initmlScale;
      labObj.labRongQi.QDStep[3, 2] = 0;
      labObj.labRongQi.QDStep[4, 0] = 70;
      labObj.labRongQi.QDStep[4, 1] = 90 * initmlScale;
      labObj.labRongQi.QDStep[4, 2] = 0;
      labObj.labRongQi.QDStep[5, 0] = 30;
      labObj.labRongQi.QDStep[5, 1] = 98 * initmlScale;
      labObj.labRongQi.QDStep[5, 2] = 0;
      // Solid pour table. It is symmetric around 0° with ±95.1° paired with ∓0.0115 times the x
      // scale.
      labObj.labRongQi.QDSolidCount = 3;
      labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
      labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
      labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
      labObj.labRongQi.QDSolidStep[1, 0] = 0;
      labObj.labRongQi.QDSolidStep[1, 1] = 0;
      labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
      labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;
      // Reference point at the rim radius and top height. Update also uses half its y as the pivot
      // height for forced rotations.
      labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
      labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
      labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
      labObj.labRongQi.SQXb2 = 0.2f;
      labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
      labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
      labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
      // Container capacity is the top volume in HVStep times 1e-6. For 100ml that is 98 × 1e-6 =
      // 9.8e-5, and for 10ml it is about 6.27e-6.
      labObj.chemContainer.fMaxV = (labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1]) * 1e-6f;
      // Called after fMaxV is set, since it receives the container whose capacity was just fixed.
      LabRongQi.initGasDX(labObj.chemContainer);
      labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
      labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
      labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
      labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);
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
      labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
      labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
      labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
      labObj.labRongQi.psChenDianTypeB.Stop();
      // Restores the position, rotation and scale captured in Awake. The rotation is applied as a
      // Rotate from identity by the stored Euler angles.
      labObj.gmeObj.transform.position = labObj.position0;
      labObj.gmeObj.transform.rotation = Quaternion.identity;
      labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
      labObj.gmeObj.transform.localScale = labObj.scale0;
      if (labObj.isRigidbody) {
        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
      }
      // Clamps to the position and velocity limits set in Awake before the link points are
      // refreshed.
      Lab3D.FixPosition(labObj);
      Lab3D.FixVelocity(labObj);
      UpdateLinkByPropertys();
      UpdateLinkToPropertys();
      // One Update pass here builds the meshes and link positions before the first rendered frame.
      Update();
    }
    /// <summary>
    /// Colliders on the cars layer are recorded as candidate link partners. Entering twice adds the
    /// object twice.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerEnter(Collider other) {
      if (other.gameObject.layer == LayerMask.NameToLayer("cars")) {
        labObj.gmeLinkByColliders.Add(other.gameObject);
      }
    }
    /// <summary>
    /// Removes only the first matching entry, so one exit clears one earlier enter.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerExit(Collider other) {
      if (other.gameObject.layer != LayerMask.NameToLayer("cars"))
        return;
      for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++) {
        if (labObj.gmeLinkByColliders[i] == other.gameObject) {
          labObj.gmeLinkByColliders.RemoveAt(i);
          return;
        }
      }
    }
    /// <summary>
    /// Runs after Update and sets the layer colours from which substances are present, then
    /// corrects the four particle systems. The last argument is 0 for both bubble systems and 1 or
    /// 2 for the sediment systems.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate() {
      // The CCl4 colour is only set while CCl4 is present. Otherwise the material keeps whatever
      // colour it last had.
      if (labObj.chemContainer.GetYPIndex("CCl4") != -1) {
        mat_CCl4.color = new Color(185f / 255f, 170f / 255f, 140f / 255f, 100f / 255f);
      }
      // Without C7H8 the H2O layer always gets the dark colour and the shake latch is not
      // consulted.
      if (labObj.chemContainer.GetYPIndex("C7H8") == -1) {
        mat_H2O.color = new Color(72f / 255f, 13f / 255f, 73f / 255f, 0.666666687f);
      } else {
        if (labObj.chemContainer.GetYPIndex("H2O") != -1) {
          // With H2O and C7H8 both present, a shake sets the latch for good.
          if (labObj.labRongQi.isZhenDang) {
            isShaked = true;
          }
          if (isShaked) {
            // Color.Lerp clamps t to 0..1, so the colour reaches the pale target once lifeTimeZD
            // has passed after startTimeZD. Each frame also lerps from the current colour, which
            // speeds up the approach.
            mat_H2O.color = Color.Lerp(mat_H2O.color, new Color(178f / 255f, 198f / 255f, 204f / 255f, 0.2f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
          } else {
            mat_H2O.color = new Color(72f / 255f, 13f / 255f, 73f / 255f, 0.666666687f);
          }
        }
        mat_C7H8.color = new Color(100f / 255f, 40f / 255f, 0f, 200f / 255f);
      }
      LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
      LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
      LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
      LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
    /// <summary>
    /// Per-frame driver. It works out the layer volumes, seal state and menu states, enforces the
    /// tilt, redraws the contents, handles dragging, shadows and shaking, and finally refreshes the
    /// links and clamps the position. The order matters: links are refreshed both before and after
    /// the snap to partners and the limit clamp.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update() {
      // An index is looked up until it is found, and the volume is read only on later frames. So
      // each volume lags one frame behind the first appearance of its substance.
      if (indexCCl4 == -1) {
        indexCCl4 = labObj.chemContainer.GetYPIndex("CCl4");
      } else {
        v_CCl4 = labObj.chemContainer.yp_tiji[indexCCl4];
      }
      if (indexH2O == -1) {
        indexH2O = labObj.chemContainer.GetYPIndex("H2O");
      } else {
        // Cumulative top of the H2O layer. For example, 2 CCl4 and 3 H2O give v_H2O = 5.
        v_H2O = labObj.chemContainer.yp_tiji[indexH2O] + v_CCl4;
      }
      if (indexC7H8 == -1) {
        indexC7H8 = labObj.chemContainer.GetYPIndex("C7H8");
      } else {
        v_C7H8 = labObj.chemContainer.yp_tiji[indexC7H8];
      }

      // The seal flag is rebuilt every frame. It is true only when the first object linked by that
      // is named jiaguan…, itself has links and sits within 1 mm of the tube mouth.
      labObj.chemContainer.isMiFeng = false;
      for (int a = 0; a < labObj.linkedBys.Count; a++) {
        LabObject btmp = Lab3D.FindLabObjectByGuid(labObj.linkedBys[a].linkByGuid);
        // The loop stops at the first jiaguan partner whatever its distance, so later partners are
        // never examined.
        if (btmp.name.StartsWith("jiaguan") && btmp.linkedBys.Count > 0) {
          if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, btmp.gmeObj.transform.position) < 0.001f) {
            labObj.chemContainer.isMiFeng = true;
          }
          break;
        }
      }
      // At -45 or -95 the first holder rule is disabled. Link enabling near the end of Update
      // repeats this rule.
      if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180) {
        labObj.linkToPropertys[0].isEnable = false;
      }

      // Automatic menu control. A visible entry is reset to enabled each frame and then set to 0
      // by any blocking condition, so the last matching check leaves it at 0.
      if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
        if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) {
          labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
          if (labObj.chemContainer.isMiFeng)
            labObj.labMenu.iMenuState[0] = 0;
          if (labObj.labRongQi.isTalmeRel)
            labObj.labMenu.iMenuState[0] = 0;
          if (labObj.labRongQi.isDaoZhi)
            labObj.labMenu.iMenuState[0] = 0;
          if (labObj.linkedBys.Count > 0)
            labObj.labMenu.iMenuState[0] = 0;
          if (labObj.linkedTos.Count > 1)
            labObj.labMenu.iMenuState[0] = 0;
          if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "fixed")
            labObj.labMenu.iMenuState[0] = 0;
        }
        // Entries 5 and 6 are reset to 2 and blocked by tilt (0 blocks entry 5 and -45 blocks
        // entry 6) or by being held by more than one object.
        if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide) {
          labObj.labMenu.iMenuState[5] = 2;
          if (labObj.intDates[0] == 0)
            labObj.labMenu.iMenuState[5] = 0;
          if (labObj.linkedTos.Count > 1)
            labObj.labMenu.iMenuState[5] = 0;
          if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "fixed")
            labObj.labMenu.iMenuState[5] = 0;
        }
        if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide) {
          labObj.labMenu.iMenuState[6] = 2;
          if (labObj.intDates[0] == -45)
            labObj.labMenu.iMenuState[6] = 0;
          if (labObj.linkedTos.Count > 1)
            labObj.labMenu.iMenuState[6] = 0;
          if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "fixed")
            labObj.labMenu.iMenuState[6] = 0;
        }
        // Entry 1 is enabled only while inverted or in the rim-related state.
        if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
          labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
          if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
            labObj.labMenu.iMenuState[1] = 0;
        }
        // Entry 2 is blocked when held by more than one object or by a single link that is not
        // fixed.
        if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide) {
          labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
          if (labObj.linkedTos.Count > 1)
            labObj.labMenu.iMenuState[2] = 0;
          if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "fixed")
            labObj.labMenu.iMenuState[2] = 0;
        }
      }

      // In the rim state the tilt is forced to 180 but isForceDeg is cleared. Otherwise the tilt
      // is enforced only while not shaking.
      if (labObj.labRongQi.isTalmeRel) {
        labObj.labRongQi.isForceDeg = false;
        labObj.labRongQi.forceDeg = 180;
      } else if (!labObj.labRongQi.isZhenDang) {
        // Rotation is forced only when intDates[0] is one of the four handled angles and forceDeg
        // is more than 1° away from it. A value that is already applied does not rotate the tube
        // again each frame.
        if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0) > 1)
          || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - (-45)) > 1)
          || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - (-95)) > 1)
          || (labObj.intDates[0] == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180) > 1)) {
          labObj.labRongQi.isForceDeg = true;
          labObj.labRongQi.forceDeg = labObj.intDates[0];
          // The pivot is half way up the tube in local space. The current z tilt is undone around
          // it and the rotation is reset to identity before the new tilt is applied, so the result
          // is absolute and not added to the old tilt.
          Vector3 center = gameObject.transform.TransformPoint(new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0));
          labObj.gmeObj.transform.RotateAround(center, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
          labObj.gmeObj.transform.rotation = Quaternion.identity;
          labObj.gmeObj.transform.RotateAround(center, Vector3.forward, labObj.intDates[0]);
        }
      }

      // At -95 with nothing linked into the mouth, the liquid is cleared every frame.
      if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0) {
        labObj.chemContainer.ClearLiquid();
      }
      // The vessel helper draws liquid, gas, powder and granules and updates labRongQi.liquidV,
      // which the layer rebuild below compares against.
      labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
      if (Mathf.Abs(liquidV - labObj.labRongQi.liquidV) > 0.01f) {
        if (v_CCl4 > 0) {
          // Layer 1 is the initial mesh cut at the CCl4 height.
          LabMesh.CreatCutMesh(1, 0, new Vector3(0, GetHeight(v_CCl4), 0), labObj.labRongQi.initMesh, meshFengCeng1.mesh);
        }
        if (v_H2O > 0) {
          // Layer 2 is the initial mesh cut at the cumulative H2O height, and the result is then
          // cut again from the other side at the CCl4 height, which leaves the band between them.
          LabMesh.CreatCutMesh(1, 0, new Vector3(0, GetHeight(v_H2O), 0), labObj.labRongQi.initMesh, meshFengCeng2.mesh);
          LabMesh.CreatCutMesh(-1, 0, new Vector3(0, GetHeight(v_CCl4), 0), meshFengCeng2.mesh, meshFengCeng2.mesh);
        }
        if (v_C7H8 > 0) {
          // Layer 3 runs from the total liquid height down to the top of H2O, or down to the top
          // of CCl4 when there is no H2O.
          LabMesh.CreatCutMesh(1, 0, new Vector3(0, GetHeight(labObj.labRongQi.liquidV), 0), labObj.labRongQi.initMesh, meshFengCeng3.mesh);
          if (v_H2O > 0) {
            LabMesh.CreatCutMesh(-1, 0, new Vector3(0, GetHeight(v_H2O), 0), meshFengCeng3.mesh, meshFengCeng3.mesh);
          } else {
            LabMesh.CreatCutMesh(-1, 0, new Vector3(0, GetHeight(v_CCl4), 0), meshFengCeng3.mesh, meshFengCeng3.mesh);
          }
        }
        liquidV = labObj.labRongQi.liquidV;
      }
      // Bubbles and sediment are drawn every frame. Steam is stopped while sealed and otherwise
      // left to DrawZhengQi.
      labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
      labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
      if (labObj.chemContainer.isMiFeng) {
        psParticleSteam.Stop();
      } else {
        labObj.labRongQi.DrawZhengQi(psParticleSteam);
      }
      labObj.labRongQi.DealTalmeRel(labObj, 0);
      labObj.labRongQi.DealYiChu(labObj);

      // While the tube is picked and the mouse is down, gravity is off and the body sleeps with
      // zero velocity, so dragging controls it alone.
      if (gameObject.layer == LayerMask.NameToLayer("pick") && Lab3D.mouseState == MouseState.MouseDown) {
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
          labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
          labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
          labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
          labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
      } else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
        // When it is not being dragged, gravity and kinematic settings come back from labObj and
        // horizontal velocity is cancelled. Only vertical motion is kept.
        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
        labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
      }
      // Shadows are cast when the global flag is set or while the tube is picked, and are off
      // otherwise.
      if (Lab3D.isAlwaysShowShadow) {
        gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
      } else if (gameObject.layer == LayerMask.NameToLayer("pick")) {
        gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
      } else {
        gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
      }

      // A shake starts only when nothing is linked into the tube and it is either free or held by
      // a single fixed link. Otherwise the request is dropped.
      if (labObj.labRongQi.isZhenDang && !isShaking) {
        if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "fixed"))) {
          backupPosition = gameObject.transform.position;
          backupeulerAngles = gameObject.transform.eulerAngles;
          // The pivot is raised by the first two characters of mlType times 0.0075. Both "10ml"
          // and "100ml" give 10 × 0.0075 = 0.075, and "50ml" gives 0.375.
          Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
          gmeShake = Instantiate(Resources.Load("Prefabs/ShakeRoot"), shakePosition, Quaternion.identity) as GameObject;
          // Parenting to the shake root makes rotating the root swing the tube around the raised
          // pivot.
          gameObject.transform.parent = gmeShake.transform;
          isShaking = true;
          startTimeZD = Time.time;
        } else {
          labObj.labRongQi.isZhenDang = false;
          isShaking = false;
        }
      }
      if (isShaking) {
        // When lifeTimeZD runs out, the saved position and angles are restored, the root is
        // destroyed and the shake flag is cleared.
        if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD) {
          isShaking = false;
          gameObject.transform.position = backupPosition;
          gameObject.transform.eulerAngles = backupeulerAngles;
          Destroy(gmeShake);
          labObj.labRongQi.isZhenDang = false;
        } else {
          gameObject.transform.parent = gmeShake.transform;
          // The angle ping-pongs between minRadZD and maxRadZD at speedZD degrees per second. It
          // overshoots by one frame's step before reversing, and a value above 180 is negated
          // first.
          if (labObj.labRongQi.boolZD) {
            if (labObj.labRongQi.currentRadZD > 180) {
              labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }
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
          // The root is rotated, then the tube's local tilt is zeroed and it is unparented each
          // frame. It is re-parented at the start of the next shake frame.
          gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
          gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
          gameObject.transform.parent = null;
        }
      }

      // While in the rim state, shaking, or at -45, every link-by rule and every link-to rule that
      // is not fixed is turned off. Otherwise all are turned on again, with the first holder rule
      // still off at -45 or -95.
      if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates[0] == -45) {
        foreach (Lab3D.LinkByProperty i in labObj.linkByPropertys) {
          i.isEnable = false;
        }
        foreach (Lab3D.LinkToProperty i in labObj.linkToPropertys) {
          if (i.linkType != "fixed") {
            i.isEnable = false;
          }
        }
      } else {
        foreach (Lab3D.LinkByProperty i in labObj.linkByPropertys) {
          i.isEnable = true;
        }
        foreach (Lab3D.LinkToProperty i in labObj.linkToPropertys) {
          i.isEnable = true;
        }
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180) {
          labObj.linkToPropertys[0].isEnable = false;
        }
      }
      // Link points are refreshed, then the links are evaluated and the tube is snapped to its
      // partners and clamped, and the points are refreshed again. This keeps them matching the
      // final transform for other objects in the same frame.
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
    /// Copies the world position of the mouth child into both link-by rules, which share that
    /// point.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys() {
      if (linkByCenterShiGuanKou != null) {
        labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
      } else {
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
      }
    }
    /// <summary>
    /// Four link-to points are refreshed. Index 2, the bottom rule, uses the object origin and the
    /// others use LinkToCenter.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys() {
      labObj.linkToPropertys[0].position = linkToCenter.transform.position;
      labObj.linkToPropertys[1].position = linkToCenter.transform.position;
      labObj.linkToPropertys[2].position = gameObject.transform.position;
      labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }
    /// <summary>
    /// Moves the tube onto the objects it is linked to, unless it is being dragged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink() {
      if (gameObject.layer == LayerMask.NameToLayer("pick")) {
        if (Lab3D.mouseState == MouseState.MouseDown) {
          return;
        }
      }
      foreach (Lab3D.LinkedTo i in labObj.linkedTos) {
        if (i.linkType != "fixed") {
          // Any link that is not fixed makes the body kinematic, so physics does not pull it off
          // its holder.
          labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
          if (i.linkType == "shiguanDi") {
            labObj.gmeObj.transform.position = i.linkByProperty.position + i.relativePosition;
          } else {
            // For holder links the world offset of LinkToCenter is subtracted, so that child point
            // and not the origin lands on the partner's point plus the relative offset.
            labObj.gmeObj.transform.position = i.linkByProperty.position + i.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
          }
        } else {
          // A fixed link is followed only while picked or when it is the only link. A partner that
          // cannot be found is skipped.
          if (labObj.gmeObj.layer != LayerMask.NameToLayer("pick") && labObj.linkedTos.Count != 1)
            continue;
          if (Lab3D.FindLabObjectByGuid(i.guid) == null)
            continue;
          GameObject ltmp = Lab3D.FindLabObjectByGuid(i.guid).gmeObj;
          // Only z is copied from the fixed partner, keeping the tube in its plane while x and y
          // stay free.
          labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, ltmp.transform.position.z);
        }
      }
    }
    /// <summary>
    /// Converts a volume into a liquid height by linear interpolation over HVStep. Below the first
    /// tabulated volume it returns 0, and at or above the last it returns the top height. With the
    /// 100ml table at unit scale, 49 gives 0.001 + (1 − 49/98) × 0.197 ≈ 0.0995.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    float GetHeight(float liquidV) {
      float height = 0;
      if (liquidV >= labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1]) {
        height = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 0];
      } else {
        for (int i = 0; i < labObj.labRongQi.HVCount - 1; i++) {
          if (liquidV >= (labObj.labRongQi.HVStep[i, 1])) {
            if (liquidV < (labObj.labRongQi.HVStep[i + 1, 1])) {
              // The fraction of the way from row i to row i+1 is written as 1 minus the remaining
              // share, and it is applied to the height difference between the rows.
              height = labObj.labRongQi.HVStep[i, 0] + (1 - (labObj.labRongQi.HVStep[i + 1, 1] - liquidV) / (labObj.labRongQi.HVStep[i + 1, 1] - labObj.labRongQi.HVStep[i, 1])) * (labObj.labRongQi.HVStep[i + 1, 0] - labObj.labRongQi.HVStep[i, 0]);
              break;
            }
          }
        }
      }
      return height;
    }
  }
