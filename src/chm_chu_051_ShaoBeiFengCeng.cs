/*
 * Drives one chemistry container object in the lab scene: Awake reads the object's name prefix to
 * pick one of five size variants, renames the object from the shared Lab3D.ObjNameNO counter, and
 * builds a LabObjectChem with movement limits, six link entries and a seven-entry menu before
 * adding it to Lab3D.labObjs. Start, which Unity calls after Awake, fills the labRongQi lookup
 * tables, caches the particle systems, reapplies the saved transform and runs Update once. Each
 * Update redraws the contents, rebuilds the mass, switches physics while the object is dragged and
 * re-solves links. LateUpdate then corrects the four particle systems.
 */
using System;

using UnityEngine;

public class chm_chu_051_ShaoBeiFengCeng : MonoBehaviour
{
  private GameObject gmeObjMain;
  private GameObject gmeBody;
  private GameObject gmeScreen2DCenter;
  /// <summary>
  /// Starts null and is not assigned in this class; when set, Update keeps it at the screen point
  /// of gmePointText and destroys it while the object is dragged.
  /// </summary>
  private GameObject gmeTextNoraml = null;
  private GameObject gmePointText;
  /// <summary>
  /// Body x scale divided by 0.3, used to scale the mesh tables in Start; a body x scale of 0.3
  /// gives 1 and 0.6 gives 2.
  /// </summary>
  private float initMeshScale;
  /// <summary>
  /// Body x scale divided by 0.513, used for the opening-height, link-axis and offset values; a
  /// body x scale of 0.513 gives 1.
  /// </summary>
  private float initOtherScale;
  private GameObject gmeTalmeRelPoint;
  private GameObject gmeLiquidMesh;
  private GameObject gmeGasMesh;
  private GameObject gmeSolidMesh;
  private GameObject gmeSolidMeshFenMo;
  /// <summary>
  /// Ten slots, filled in Awake from the children whose names start with the prefix plus the index
  /// 0 to 9.
  /// </summary>
  private GameObject[] gmeSolidMeshKeLi;
  private GameObject gmePSQiPaoTypeA;
  private GameObject gmePSQiPaoTypeB;
  /// <summary>
  /// Public and not looked up in Awake, so it must be assigned from outside before Start stops it.
  /// </summary>
  public ParticleSystem psParticleSteam;
  private GameObject gmePSChenDianTypeA;
  private GameObject gmePSChenDianTypeB;

  private LabObjectChem labObj;

  /// <summary>
  /// Size code "100", "150", "200", "250" or "500" taken from the name prefix; it stays null when
  /// no prefix matches, and Start parses it as a number.
  /// </summary>
  private string mlType;
  /// <summary>
  /// Inset applied to the desktop x and z bounds so the body stays inside them; it stays 0 when no
  /// size matches.
  /// </summary>
  private float halfR;
  void Awake()
  {
    {
      gmeObjMain = gameObject;
      gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "少杯封三层");
      gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "屏幕2DCenter");
      gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_QiPao_TypeA");
      gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_QiPao_TypeB");
      gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDian_TypeA");
      gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDian_TypeB");
      gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "备用物理测量值展示点");
      // Each prefix maps to one size code, and the object is renamed to that prefix plus the
      // counter, which is then incremented: with the counter at 7, a "YeTi_" object becomes
      // "YeTi_7" and the counter moves to 8. With no matching prefix, the name and mlType stay as
      // they were.
      if (gmeObjMain.name.StartsWith("KaZhong "))
      {
        mlType = "100";
        gmeObjMain.name = "KaZhong " + Lab3D.ObjNameNO++;
      }
      else
      if (gmeObjMain.name.StartsWith("GuanTongZuo_"))
      {
        mlType = "150";
        gmeObjMain.name = "GuanTongZuo_" + Lab3D.ObjNameNO++;
      }
      else
      if (gmeObjMain.name.StartsWith("GuanTongYou_"))
      {
        mlType = "200";
        gmeObjMain.name = "GuanTongYou_" + Lab3D.ObjNameNO++;
      }
      else
      if (gmeObjMain.name.StartsWith("YeTi_"))
      {
        mlType = "250";
        gmeObjMain.name = "YeTi_" + Lab3D.ObjNameNO++;
      }
      else
      if (gmeObjMain.name.StartsWith("LingTaiZuo_"))
      {
        mlType = "500";
        gmeObjMain.name = "LingTaiZuo_" + Lab3D.ObjNameNO++;
      }
      // Both ratios must be computed before Start, which multiplies its table values by them.
      initMeshScale = gmeBody.transform.localScale.x / 0.3f;
      initOtherScale = gmeBody.transform.localScale.x / 0.513f;
      gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "液体Mesh");
      gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "气体Mesh");
      gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "固体Mesh");
      gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "固体Mesh_粉末");
      gmeSolidMeshKeLi = new GameObject[10];
      for (int i = 0; i < 10; i++)
      {
        gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "固体Mesh_可立块" + i);
      }
      labObj = new LabObjectChem();
      labObj.gmeObj = gmeObjMain;
      labObj.name = gmeObjMain.name;
      // After the post-increment above, ObjNameNO - 1 is the number just given to the object's
      // name, so the shown name and the object name share a number.
      labObj.showName = "少杯封三层" + (Lab3D.ObjNameNO - 1);
      labObj.parentName = "";
      // Back-reference so that code holding the chemContainer can reach its owning object.
      labObj.chemContainer.labObj = labObj;
      // Each size gets its own prefab name, and halfR grows with the size from 0.025 up to 0.0425.
      // An unmatched size only logs an error and leaves prefabName unset and halfR at 0.
      if (mlType == "100")
      {
        labObj.prefabName = "Prefab_ShaoBei_0";
        labObj.type = "固体";
        halfR = 0.025f;
      }
      else
      if (mlType == "150")
      {
        labObj.prefabName = "Prefab_ShaoBei_1";
        labObj.type = "固体";
        halfR = 0.03f;
      }
      else
      if (mlType == "200")
      {
        labObj.prefabName = "Prefab_ShaoBei_2";
        labObj.type = "固体";
        halfR = 0.0325f;
      }
      else
      if (mlType == "250")
      {
        labObj.prefabName = "Prefab_ShaoBei_3";
        labObj.type = "固体";
        halfR = 0.035f;
      }
      else
      if (mlType == "500")
      {
        labObj.prefabName = "Prefab_ShaoBei_4";
        labObj.type = "固体";
        halfR = 0.0425f;
      }
      else
      {
        Debug.LogError("预定义对象无效！");
      }
      // Snapshot of the transform that Start writes back onto the object.
      labObj.position0 = transform.position;
      labObj.eulerAngles0 = transform.eulerAngles;
      labObj.scale0 = transform.localScale;
      labObj.isCastShadows = true;
      labObj.isSeparateXZ = true;
      // The rigidbody flags are recorded so Update can restore them after a drag ends. Without a
      // rigidbody, gravity and kinematic are off and the mass defaults to 1.
      Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
      if (rigidbody != null)
      {
        labObj.isRigidbody = true;
        labObj.isUseGravity = rigidbody.useGravity;
        labObj.isKinematic = rigidbody.isKinematic;
        labObj.mass = rigidbody.mass;
      }
      else
      {
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 1;
      }
      labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
      labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
      labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
      // Only x and z are inset by halfR, not y. For example, halfR 0.035 with desktopMax.x at 0.8
      // gives a maximum x of 0.765.
      labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
      labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
      // Rotation about x and y is fixed at the zero minimum, and z rotation is left free.
      labObj.limitEXType = ConstLimit.LIMIT_FIXED;
      labObj.limitEYType = ConstLimit.LIMIT_FIXED;
      labObj.limitEZType = ConstLimit.LIMIT_NONE;
      labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
      // Horizontal velocity is fixed to zero and vertical velocity may range from -10 to 0, so
      // only downward motion is allowed once FixVelocity applies these limits.
      labObj.limitVXType = ConstLimit.LIMIT_FIXED;
      labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
      labObj.limitVZType = ConstLimit.LIMIT_FIXED;
      labObj.limitMinVelocity = new Vector3(0, -10, 0);
      labObj.limitMaxVelocity = new Vector3(0, 0, 0);

      // Six link entries all carry the same link name and a zero position. UpdateLinkToPropertys
      // overwrites their positions with the object's world position every frame.
      Lab3D.LinkToProperty linkToProperty;
      linkToProperty = new Lab3D.LinkToProperty();
      linkToProperty.linkType = "LinkType_0";
      linkToProperty.linkNameSW = "少杯封三层";
      linkToProperty.position = new Vector3(0, 0, 0);
      linkToProperty.xRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.x = 0;
      linkToProperty.yRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.y = 0;
      linkToProperty.zRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.z = 0;
      labObj.linkToPropertys.Add(linkToProperty);

      // This entry sets only the y settings plus ry, and ry is 0.02 for size "100" and 0.01 for
      // every other size.
      linkToProperty = new Lab3D.LinkToProperty();
      linkToProperty.linkType = "LinkType_1";
      linkToProperty.linkNameSW = "少杯封三层";
      linkToProperty.position = new Vector3(0, 0, 0);
      linkToProperty.yRevType = Lab3D.RevType.DingDian;
      linkToProperty.ryRevType = 1;
      linkToProperty.rangeMin.y = 0;
      if (mlType == "100")
      {
        linkToProperty.ry = 0.02f;
      }
      else
      {
        linkToProperty.ry = 0.01f;
      }
      labObj.linkToPropertys.Add(linkToProperty);

      linkToProperty = new Lab3D.LinkToProperty();
      linkToProperty.linkType = "LinkType_2";
      linkToProperty.linkNameSW = "少杯封三层";
      linkToProperty.position = new Vector3(0, 0, 0);
      linkToProperty.yRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.y = 0;
      labObj.linkToPropertys.Add(linkToProperty);

      linkToProperty = new Lab3D.LinkToProperty();
      linkToProperty.linkType = "LinkType_3";
      linkToProperty.linkNameSW = "少杯封三层";
      linkToProperty.position = new Vector3(0, 0, 0);
      linkToProperty.xRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.x = 0;
      linkToProperty.yRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.y = 0;
      linkToProperty.zRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.z = 0;
      labObj.linkToPropertys.Add(linkToProperty);

      linkToProperty = new Lab3D.LinkToProperty();
      linkToProperty.linkType = "LinkType_4";
      linkToProperty.linkNameSW = "少杯封三层";
      linkToProperty.position = new Vector3(0, 0, 0);
      linkToProperty.xRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.x = 0;
      linkToProperty.yRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.y = 0;
      linkToProperty.zRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.z = 0;
      labObj.linkToPropertys.Add(linkToProperty);

      linkToProperty = new Lab3D.LinkToProperty();
      linkToProperty.linkType = "LinkType_5";
      linkToProperty.linkNameSW = "少杯封三层";
      linkToProperty.position = new Vector3(0, 0, 0);
      linkToProperty.yRevType = Lab3D.RevType.DingDian;
      linkToProperty.rangeMin.y = 0;
      labObj.linkToPropertys.Add(linkToProperty);

      Lab3D.AddTCBoxA(labObj, "少杯封三层");
      labObj.isMenuEnable = true;
      // Labels and states are parallel arrays indexed 0 to 6. Entries 0 and 1 start enabled, and
      // these are the only ones Update re-evaluates; entries 2 to 6 start at state 2 and are not
      // changed in this class.
      labObj.labMenu = new LabMenu();
      labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
      labObj.labMenu.iCount = 7;
      labObj.labMenu.strMenu = new string[7];
      labObj.labMenu.iMenuState = new int[7];
      labObj.labMenu.strMenu[0] = "东道";
      labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
      labObj.labMenu.strMenu[1] = "东道+西道";
      labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
      labObj.labMenu.strMenu[2] = "全道";
      labObj.labMenu.iMenuState[2] = 2;
      labObj.labMenu.strMenu[3] = "停止出气";
      labObj.labMenu.iMenuState[3] = 2;
      labObj.labMenu.strMenu[4] = "关闭菜单栏";
      labObj.labMenu.iMenuState[4] = 2;
      labObj.labMenu.strMenu[5] = "打开设置对话框";
      labObj.labMenu.iMenuState[5] = 2;
      labObj.labMenu.strMenu[6] = "还原";
      labObj.labMenu.iMenuState[6] = 2;
      labObj.settingDialogName = "Prefab_Setting_Type_0";
      Lab3D.labObjs.Add(labObj);
    }
  }

  void Start()
  {
    {
      psParticleSteam.Stop();
      // Nine rows of two values, each scaled by initMeshScale, with the first column rising from
      // 0.002 to 0.0688. With initMeshScale 1, the last row is (0.0688, 0.0267).
      labObj.labRongQi.HRCount = 9;
      labObj.labRongQi.degStep = 3;
      labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
      labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
      labObj.labRongQi.HRStep[0, 1] = 0.0159f * initMeshScale;
      labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScale;
      labObj.labRongQi.HRStep[1, 1] = 0.0195f * initMeshScale;
      labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScale;
      labObj.labRongQi.HRStep[2, 1] = 0.0213f * initMeshScale;
      labObj.labRongQi.HRStep[3, 0] = 0.006f * initMeshScale;
      labObj.labRongQi.HRStep[3, 1] = 0.0229f * initMeshScale;
      labObj.labRongQi.HRStep[4, 0] = 0.008f * initMeshScale;
      labObj.labRongQi.HRStep[4, 1] = 0.0236f * initMeshScale;
      labObj.labRongQi.HRStep[5, 0] = 0.01f * initMeshScale;
      labObj.labRongQi.HRStep[5, 1] = 0.024f * initMeshScale;
      labObj.labRongQi.HRStep[6, 0] = 0.056f * initMeshScale;
      labObj.labRongQi.HRStep[6, 1] = 0.0249f * initMeshScale;
      labObj.labRongQi.HRStep[7, 0] = 0.064f * initMeshScale;
      labObj.labRongQi.HRStep[7, 1] = 0.026f * initMeshScale;
      labObj.labRongQi.HRStep[8, 0] = 0.0688f * initMeshScale;
      labObj.labRongQi.HRStep[8, 1] = 0.0267f * initMeshScale;
      // The table and its row count are set before this call, and the same scale factor is passed
      // in.
      labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);
      labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);
      // Three rows pairing the angles -90, 0 and 90 with the offsets +0.04, 0 and -0.04, so the
      // table is symmetric around zero.
      labObj.labRongQi.QDSolidCount = 3;
      labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
      labObj.labRongQi.QDSolidStep[0, 0] = -90;
      labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
      labObj.labRongQi.QDSolidStep[1, 0] = 0;
      labObj.labRongQi.QDSolidStep[1, 1] = 0;
      labObj.labRongQi.QDSolidStep[2, 0] = 90;
      labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;
      labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
      // The 0.05 margin is added unscaled, so with initOtherScale 1 the result is 0.1672.
      labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;
      labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
      labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
      labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;
      // Each size gets its own height table. The first row is always 0.002 times initMeshScale
      // paired with 0, and the second column rises to a top value of 650, 310, 250, 185 or 125
      // depending on the size. For the four smaller sizes, the last height is scaled by the same
      // body-x/0.513 ratio as initOtherScale, while the "500" table uses 0.1172 unscaled.
      if (mlType == "500")
      {
        labObj.labRongQi.HVCount = 7;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0262f;
        labObj.labRongQi.HVStep[1, 1] = 100;
        labObj.labRongQi.HVStep[2, 0] = 0.04419f;
        labObj.labRongQi.HVStep[2, 1] = 200;
        labObj.labRongQi.HVStep[3, 0] = 0.0622f;
        labObj.labRongQi.HVStep[3, 1] = 300;
        labObj.labRongQi.HVStep[4, 0] = 0.0802f;
        labObj.labRongQi.HVStep[4, 1] = 400;
        labObj.labRongQi.HVStep[5, 0] = 0.0982f;
        labObj.labRongQi.HVStep[5, 1] = 500;
        labObj.labRongQi.HVStep[6, 0] = 0.1172f;
        labObj.labRongQi.HVStep[6, 1] = 650;
      }
      else
      if (mlType == "250")
      {
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0216f;
        labObj.labRongQi.HVStep[1, 1] = 50;
        labObj.labRongQi.HVStep[2, 0] = 0.0789f;
        labObj.labRongQi.HVStep[2, 1] = 250;
        labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
        labObj.labRongQi.HVStep[3, 1] = 310;
      }
      else
      if (mlType == "200")
      {
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.01937f;
        labObj.labRongQi.HVStep[1, 1] = 40;
        labObj.labRongQi.HVStep[2, 0] = 0.0724f;
        labObj.labRongQi.HVStep[2, 1] = 200;
        labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
        labObj.labRongQi.HVStep[3, 1] = 250;
      }
      else
      if (mlType == "150")
      {
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.01882f;
        labObj.labRongQi.HVStep[1, 1] = 30;
        labObj.labRongQi.HVStep[2, 0] = 0.06692f;
        labObj.labRongQi.HVStep[2, 1] = 150;
        labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
        labObj.labRongQi.HVStep[3, 1] = 185;
      }
      else
      if (mlType == "100")
      {
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.01475f;
        labObj.labRongQi.HVStep[1, 1] = 20;
        labObj.labRongQi.HVStep[2, 0] = 0.05693f;
        labObj.labRongQi.HVStep[2, 1] = 100;
        labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
        labObj.labRongQi.HVStep[3, 1] = 125;
      }
      else
      {
        Debug.LogError("预定义对象无效！");
      }
      // Eight rows with the angle falling from 90 to 15. The second column is scaled by size/500
      // and the third column is 0. For size "250", row 1 gives 20*250/500 = 10 and row 7 gives
      // 650*250/500 = 325.
      labObj.labRongQi.QDCount = 8;
      labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
      labObj.labRongQi.QDStep[0, 0] = 90;
      labObj.labRongQi.QDStep[0, 1] = 0;
      labObj.labRongQi.QDStep[0, 2] = 0;
      labObj.labRongQi.QDStep[1, 0] = 70;
      labObj.labRongQi.QDStep[1, 1] = 20 * float.Parse(mlType) / 500;
      labObj.labRongQi.QDStep[1, 2] = 0;
      labObj.labRongQi.QDStep[2, 0] = 60;
      labObj.labRongQi.QDStep[2, 1] = 100 * float.Parse(mlType) / 500;
      labObj.labRongQi.QDStep[2, 2] = 0;
      labObj.labRongQi.QDStep[3, 0] = 50;
      labObj.labRongQi.QDStep[3, 1] = 250 * float.Parse(mlType) / 500;
      labObj.labRongQi.QDStep[3, 2] = 0;
      labObj.labRongQi.QDStep[4, 0] = 40;
      labObj.labRongQi.QDStep[4, 1] = 350 * float.Parse(mlType) / 500;
      labObj.labRongQi.QDStep[4, 2] = 0;
      labObj.labRongQi.QDStep[5, 0] = 30;
      labObj.labRongQi.QDStep[5, 1] = 400 * float.Parse(mlType) / 500;
      labObj.labRongQi.QDStep[5, 2] = 0;
      labObj.labRongQi.QDStep[6, 0] = 20;
      labObj.labRongQi.QDStep[6, 1] = 500 * float.Parse(mlType) / 500;
      labObj.labRongQi.QDStep[6, 2] = 0;
      labObj.labRongQi.QDStep[7, 0] = 15;
      labObj.labRongQi.QDStep[7, 1] = 650 * float.Parse(mlType) / 500;
      labObj.labRongQi.QDStep[7, 2] = 0;
      // The top value of the height table is multiplied by 0.000001, so for size "500" this gives
      // 650 * 0.000001 = 0.00065. This line must follow the HVStep setup, and initGasDX runs only
      // after fMaxV is known.
      labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
      LabRongQi.initGasDX(labObj.chemContainer);
      labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
      labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
      labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
      labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);
      // Each of the four child particle systems is cached along with its emission and shape
      // modules and then stopped, so nothing emits until the draw calls start it.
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
      // The Awake snapshot is reapplied: rotation is reset to identity and then rotated by the
      // saved Euler angles, and the saved rigidbody flags are restored.
      labObj.gmeObj.transform.position = labObj.position0;
      labObj.gmeObj.transform.rotation = Quaternion.identity;
      labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
      labObj.gmeObj.transform.localScale = labObj.scale0;
      if (labObj.isRigidbody)
      {
        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
      }
      // The position is clamped and the links are refreshed, then Update is called directly so the
      // contents are drawn before the first regular frame.
      Lab3D.FixPosition(labObj);
      Lab3D.FixVelocity(labObj);
      UpdateLinkByPropertys();
      UpdateLinkToPropertys();
      Update();
    }
  }
  void LateUpdate()
  {
    {
      // Runs after Update has drawn the contents. The last argument is 0 for both bubble systems
      // and 1 or 2 for the two precipitate systems.
      LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
      LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
      LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
      LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
  }
  void Update()
  {
    {
      // Cleared at the start of every frame, before the menu checks and the steam check read it.
      labObj.chemContainer.isMiFeng = false;
      // The menu states change only when the menu is enabled and under automatic control, and
      // hidden entries are left untouched.
      if (labObj.isMenuEnable && labObj.isMenuAutoControl)
      {
        // Entry 0 is re-enabled each frame and then set to 0 if any one of the checks below holds,
        // including when at least one other object is linked to this one.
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
        // Entry 1 is set to 0 unless isDaoZhi or isTalmeRel holds.
        if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
        {
          labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
          if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
          {
            labObj.labMenu.iMenuState[1] = 0;
          }
        }
      }
      // The contents are drawn first, then bubbles and precipitate; steam is drawn only when
      // isMiFeng is false. The mesh references are passed by ref.
      labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
      labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
      labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
      if (!labObj.chemContainer.isMiFeng)
      {
        labObj.labRongQi.DrawZhengQi(psParticleSteam);
      }
      labObj.labRongQi.DealTalmeRel(labObj, 0);
      labObj.labRongQi.DealYiChu(labObj);
      // The mass is rebuilt from zero each frame so it does not accumulate. For example, rigidbody
      // mass 0.2 with all_zhi_liang 50 and all_fuli 0.01 gives 0.2 + 0.05 - 0.01 = 0.24.
      labObj.mass = 0;
      Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
      if (rigidbody != null)
      {
        labObj.mass = rigidbody.mass;
      }
      labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
      // The mass of each object linked to this one is added, except that while the mouse is down,
      // a linker on the CTRL layer is skipped.
      foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
      {
        LabObject labObjBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
        if (Lab3D.mouseState == MouseState.MouseDown)
        {
          if (labObjBy.gmeObj.layer == LayerMask.NameToLayer("CTRL"))
          {
            continue;
          }
        }
        labObj.mass += labObjBy.mass;
      }
      // Keeps the label at the screen position of the measurement point.
      if (gmeTextNoraml != null)
      {
        gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
      }
      // While the object is dragged on the CTRL layer or isTalmeRel holds, it stays put: gravity
      // is off, the body sleeps and its velocity is zeroed. The label is destroyed unless
      // isMouseCtrlButton is set.
      if ((gmeObjMain.layer == LayerMask.NameToLayer("CTRL") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
      {
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
          labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
          labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
          labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
          labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        if (!Lab3D.isMouseCtrlButton)
        {
          if (gmeTextNoraml != null)
          {
            Destroy(gmeTextNoraml);
          }
        }
      }
      else
      if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
      {
        // Otherwise, the Awake flags are restored and the body is woken, keeping only vertical
        // speed; a velocity of (0.3, -1.2, 0.1) becomes (0, -1.2, 0).
        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
        labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
      }
      // Shadows are cast when Lab3D.isAlwaysShowShadow is set or the object is on the CTRL layer,
      // and are switched off otherwise.
      if (Lab3D.isAlwaysShowShadow)
      {
        gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
      }
      else
      if (gmeObjMain.layer == LayerMask.NameToLayer("CTRL"))
      {
        gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
      }
      else
      {
        gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
      }
      // The link positions are published, Lab3D.UpdateLinkTos runs, and then this object is moved
      // to follow what it is linked to.
      UpdateLinkByPropertys();
      UpdateLinkToPropertys();
      Lab3D.UpdateLinkTos(labObj);
      UpdateTransFormForLink();
      // The object is clamped after the link move, then the link positions are republished so that
      // linked objects read the clamped position.
      Lab3D.FixPosition(labObj);
      Lab3D.FixVelocity(labObj);
      UpdateLinkByPropertys();
      UpdateLinkToPropertys();
      // Gives the menu the current world position of the screen-center child.
      labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
  }
  /// <summary>
  /// Empty; it is called once in Start and twice per Update.
  /// </summary>
  public void UpdateLinkByPropertys()
  {
  }
  public void UpdateLinkToPropertys()
  {
    // Copies the current world position into every link entry; an object at (1, 0.8, 2) gives all
    // six entries position (1, 0.8, 2).
    foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
    {
      linkToProperty.position = labObj.gmeObj.transform.position;
    }
  }
  public void UpdateTransFormForLink()
  {
    // While the object is being dragged, link constraints are skipped so the drag controls the
    // position.
    if (gmeObjMain.layer == LayerMask.NameToLayer("CTRL") && Lab3D.mouseState == MouseState.MouseDown)
    {
      return;
    }
    {
      foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
      {
        // For any link type other than "固定", the body becomes kinematic and is placed at the
        // linker's property position plus relativePosition. With several such links, the last one
        // in the list wins.
        if (linkedTo.linkType != "固定")
        {
          labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
          labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
        }
        else
        if (labObj.gmeObj.layer == LayerMask.NameToLayer("CTRL") || labObj.linkedTos.Count == 1)
        {
          // A "固定" link is applied only on the CTRL layer or when it is the sole link, and it is
          // skipped if the linked object can no longer be found.
          if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
          {
            continue;
          }
          GameObject gmeLinkByObj;
          gmeLinkByObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
          // Keeps the object's own x and y and takes only z from the linked object.
          labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkByObj.transform.position.z);
        }
      }
      // Refreshes the menu anchor after the object may have moved.
      labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
  }
}
