/*
 * Registers its game object as a lab container with the shared Lab3D registry and runs it every
 * frame. Awake picks one of four size variants from the object's name prefix and renames the
 * object using a global counter. It then builds the LabObjectChem record: the slide control,
 * position limits, link slots and a nine-entry menu. Start relies on the mlType and initMeshScale
 * set in Awake to fill the labRongQi profile tables, attach the particle systems and restore the
 * saved pose. Update recomputes the sealed flag, menu states, forced inversion, mass and rigidbody
 * mode, redraws the contents and re-syncs links. LateUpdate carries world particles along when the
 * container moves and stores the slide offset in floatDates[0].
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;

public class _JiQiPing_S : MonoBehaviour
{
  private GameObject gmeObjMain;
  private GameObject gmeCubeBoLiPian;
  private GameObject linkByCenter;
  private BoLiPianInJiQiPing_S script_BoLiPianInJiQiPing_S;
  /// <summary>
  /// Marker objects spawned by Update to show the Fe3O4 amount. The list is capped at 100 entries
  /// and changes by at most one entry per frame.
  /// </summary>
  private List<GameObject> gmeFe3O4s = new List<GameObject>();
  /// <summary>
  /// The Fe3O4 mol amount at the last marker add or remove. Update compares the current amount
  /// against it using a 5E-05 threshold.
  /// </summary>
  private float fFe3O4;
  private GameObject gmeBody;
  private GameObject gmeLiquidMesh;
  /// <summary>
  /// The body's local x scale divided by 0.95, so a body scaled 0.95 gives 1 and one scaled 1.9
  /// gives 2. Start multiplies the profile heights by it, and the menu position uses it too.
  /// </summary>
  private float initMeshScale;
  /// <summary>
  /// Computed the same way as initMeshScale, so both always hold the same number; Start uses this
  /// one for the remaining dimensions.
  /// </summary>
  private float initOtherScale;
  private GameObject gmeGasMesh;
  private GameObject gmeSolidMesh;
  private GameObject gmeSolidMeshFenMo;
  private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
  private GameObject gmePSQiPaoTypeA;
  private GameObject gmePSQiPaoTypeB;
  public ParticleSystem psParticleSteam;
  private GameObject gmePSChenDianTypeA;
  private GameObject gmePSChenDianTypeB;
  private LabObjectChem labObj;
  /// <summary>
  /// Set in Awake to "60", "1", "2" or "5" from the name prefix. Start parses it as a float for the
  /// volume columns.
  /// </summary>
  private string mlType;
  /// <summary>
  /// Inset from the desktop bounds on x and z, chosen per variant in Awake.
  /// </summary>
  private float halfR;

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void Awake()
  {
    this.gmeObjMain = this.gameObject;
    this.gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "gmeBody");
    this.gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_QiPao_A");
    this.gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_QiPao_B");
    this.gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_ChenDian_A");
    this.gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_ChenDian_B");
    this.gmeFe3O4s.Clear();
    this.linkByCenter = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "linkByCenter");

    // Each branch appends the post-incremented global counter to the prefix. For example, a
    // counter at 7 gives "_ShiJi_Liti7" and leaves the counter at 8. If no prefix matches, the
    // name and counter are unchanged and mlType stays null.
    if (this.gmeObjMain.name.StartsWith("_ShiJi_ChengGeSanJiao"))
    {
      this.mlType = "60";
      this.gmeObjMain.name = "_ShiJi_ChengGeSanJiao" + Lab3D.ObjNameNO++;
    }
    else if (this.gmeObjMain.name.StartsWith("_ShiJi_BiaoJi"))
    {
      this.mlType = "1";
      this.gmeObjMain.name = "_ShiJi_BiaoJi" + Lab3D.ObjNameNO++;
    }
    else if (this.gmeObjMain.name.StartsWith("_ShiJi_Qiuzi"))
    {
      this.mlType = "2";
      this.gmeObjMain.name = "_ShiJi_Qiuzi" + Lab3D.ObjNameNO++;
    }
    else if (this.gmeObjMain.name.StartsWith("_ShiJi_Liti"))
    {
      this.mlType = "5";
      this.gmeObjMain.name = "_ShiJi_Liti" + Lab3D.ObjNameNO++;
    }

    this.gmeCubeBoLiPian = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "gmeCubeBoLiPian");
    this.script_BoLiPianInJiQiPing_S = this.gmeCubeBoLiPian.GetComponent<BoLiPianInJiQiPing_S>();
    this.gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "_YeTi01");
    this.gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "_QiTi01");
    // Example: a body whose x scale is 0.95 gives exactly 1.0, so the raw profile numbers in Start
    // are used unchanged.
    this.initMeshScale = this.gmeBody.transform.localScale.x / 0.95f;
    this.initOtherScale = this.gmeBody.transform.localScale.x / 0.95f;
    this.gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "_SolidMesh");
    this.gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "_SolidMeshFenMo");
    // Looks up children named "_SolidMeshKeLi0" through "_SolidMeshKeLi9" to fill the ten slots.
    for (int index = 0; index < 10; ++index)
      this.gmeSolidMeshKeLi[index] = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "_SolidMeshKeLi" + index);

    // Registers the slide child with Lab3D.tranCtrls. It gets a start point and a horizontal
    // segment at the variant's mouth height, and the segment is symmetric about x = 0. For
    // example, "60" spans x from -0.039 to 0.039 at y 0.0793, while "5" spans ±0.076 at y 0.1593.
    Lab3D.TranslateControl translateControl = new Lab3D.TranslateControl();
    translateControl.gameObject = this.gmeCubeBoLiPian;
    translateControl.type = 3;
    translateControl.isCheckMinMax = false;
    if (this.mlType == "60")
    {
      translateControl.position = new Vector3(0.0f, 0.0793f, 0.0f);
      translateControl.lineBegin = new Vector3(-0.039f, 0.0793f, 0.0f);
      translateControl.lineEnd = new Vector3(0.039f, 0.0793f, 0.0f);
    }
    else if (this.mlType == "1")
    {
      translateControl.position = new Vector3(0.0f, 0.1009f, 0.0f);
      translateControl.lineBegin = new Vector3(-0.048f, 0.1009f, 0.0f);
      translateControl.lineEnd = new Vector3(0.048f, 0.1009f, 0.0f);
    }
    else if (this.mlType == "2")
    {
      translateControl.position = new Vector3(0.0f, 0.1267f, 0.0f);
      translateControl.lineBegin = new Vector3(-0.059f, 0.1267f, 0.0f);
      translateControl.lineEnd = new Vector3(0.059f, 0.1267f, 0.0f);
    }
    else if (this.mlType == "5")
    {
      translateControl.position = new Vector3(0.0f, 0.1593f, 0.0f);
      translateControl.lineBegin = new Vector3(-0.076f, 0.1593f, 0.0f);
      translateControl.lineEnd = new Vector3(0.076f, 0.1593f, 0.0f);
    }
    translateControl.rotate = Vector3.zero;
    Lab3D.tranCtrls.Add(translateControl);

    this.labObj = new LabObjectChem();
    this.labObj.gmeObj = this.gmeObjMain;
    this.labObj.name = this.gmeObjMain.name;
    // ObjNameNO was already incremented above, so subtracting 1 recovers the number just put into
    // the object's name.
    this.labObj.showName = "集气瓶" + (Lab3D.ObjNameNO - 1);
    this.labObj.parentName = "";
    // The same four-way choice as above sets the prefab and type names and halfR. With an
    // unmatched name, only the error is logged and halfR keeps its default of 0.
    if (this.mlType == "60")
    {
      this.labObj.prefabName = "_ShiJi_ChengGeSanJiao";
      this.labObj.type = "_ShiJi_ChengGeSanJiao";
      this.halfR = 0.02f;
    }
    else if (this.mlType == "1")
    {
      this.labObj.prefabName = "_ShiJi_BiaoJi";
      this.labObj.type = "_ShiJi_BiaoJi";
      this.halfR = 0.025f;
    }
    else if (this.mlType == "2")
    {
      this.labObj.prefabName = "_ShiJi_Qiuzi";
      this.labObj.type = "_ShiJi_Qiuzi";
      this.halfR = 0.03f;
    }
    else if (this.mlType == "5")
    {
      this.labObj.prefabName = "_ShiJi_Liti";
      this.labObj.type = "_ShiJi_Liti";
      this.halfR = 0.04f;
    }
    else
    {
      Debug.LogError("读取错误，请以后再试，助手会子自动纠正[一千二百九十四]，请放心！");
    }

    // The pose captured here is the one Start reapplies, after the counter-based rename but before
    // any movement.
    this.labObj.position0 = this.transform.position;
    this.labObj.eulerAngles0 = this.transform.eulerAngles;
    this.labObj.scale0 = this.transform.localScale;
    this.labObj.isCastShadows = true;
    this.labObj.isRigidbody = true;
    this.labObj.isUseGravity = true;
    this.labObj.isKinematic = false;
    // Reads the mass from the object's Rigidbody, so the prefab must carry one at this point.
    this.labObj.mass = this.labObj.gmeObj.GetComponent<Rigidbody>().mass;
    this.labObj.isSeparateXZ = true;
    this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
    this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
    this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
    // The x and z limits are pulled in from the desktop bounds by halfR on each side, while y uses
    // the desktop bounds as they are. For example, if desktopMin.x were -0.5, variant "5" would
    // get -0.46.
    this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + this.halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + this.halfR);
    this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - this.halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - this.halfR);
    // Euler x and y are marked fixed and z is unlimited, with the minimum angles at zero.
    this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
    this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
    this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
    this.labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

    // A single link-by slot keyed to the "linkByCenter" child accepts at most one link, within
    // ±0.03 on x and z and ±0.05 on y. UpdateLinkByPropertys keeps its position on that child.
    Lab3D.LinkByProperty linkByProperty1 = new Lab3D.LinkByProperty();
    linkByProperty1.linkType = "Joint1Dis";
    linkByProperty1.linkNameSW = "linkByCenter";
    linkByProperty1.maxLinkCount = 1;
    linkByProperty1.rangeMin.x = -0.03f;
    linkByProperty1.rangeMax.x = 0.03f;
    linkByProperty1.rangeMin.y = -0.05f;
    linkByProperty1.rangeMax.y = 0.05f;
    linkByProperty1.rangeMin.z = -0.03f;
    linkByProperty1.rangeMax.z = 0.03f;
    this.labObj.linkByPropertys.Add(linkByProperty1);

    // Four link-to entries all target "_ShiJi_Fangzheng". UpdateLinkToPropertys refreshes their
    // positions to the object's pivot, and Update disables every entry whose type is not "None"
    // while the container is inverted.
    Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
    linkToProperty.linkType = "MoveOnXYsmall";
    linkToProperty.linkNameSW = "_ShiJi_Fangzheng";
    linkToProperty.position = new Vector3(0.0f, 0.0f, 0.0f);
    linkToProperty.xRevType = Lab3D.RevType.DingDian;
    linkToProperty.rangeMin.x = 0.0f;
    linkToProperty.yRevType = Lab3D.RevType.DingDian;
    linkToProperty.rangeMin.y = 0.0f;
    linkToProperty.zRevType = Lab3D.RevType.DingDian;
    linkToProperty.rangeMin.z = 0.0f;
    this.labObj.linkToPropertys.Add(linkToProperty);

    linkToProperty = new Lab3D.LinkToProperty();
    linkToProperty.linkType = "RotateOnZ";
    linkToProperty.linkNameSW = "_ShiJi_Fangzheng";
    linkToProperty.position = new Vector3(0.0f, 0.0f, 0.0f);
    linkToProperty.yRevType = Lab3D.RevType.DingDian;
    linkToProperty.ryRevType = 1;
    linkToProperty.rangeMin.y = 0.0f;
    // The two smaller variants get an ry of 0.02, and "2" and "5" get 0.01.
    if (this.mlType == "60" || this.mlType == "1")
      linkToProperty.ry = 0.02f;
    else
      linkToProperty.ry = 0.01f;
    this.labObj.linkToPropertys.Add(linkToProperty);

    linkToProperty = new Lab3D.LinkToProperty();
    linkToProperty.linkType = "MoveOnY";
    linkToProperty.linkNameSW = "_ShiJi_Fangzheng";
    linkToProperty.position = new Vector3(0.0f, 0.0f, 0.0f);
    linkToProperty.yRevType = Lab3D.RevType.DingDian;
    linkToProperty.rangeMin.y = 0.0f;
    this.labObj.linkToPropertys.Add(linkToProperty);

    linkToProperty = new Lab3D.LinkToProperty();
    linkToProperty.linkType = "LimitMoveOnY";
    linkToProperty.linkNameSW = "_ShiJi_Fangzheng";
    linkToProperty.position = new Vector3(0.0f, 0.0f, 0.0f);
    linkToProperty.yRevType = Lab3D.RevType.DingDian;
    linkToProperty.rangeMin.y = 0.0f;
    this.labObj.linkToPropertys.Add(linkToProperty);

    Lab3D.AddTCBoxA(this.labObj, "_ShiJi_Fangzheng");

    this.labObj.isMenuEnable = true;
    this.labObj.labMenu = new LabMenu();
    // The menu offset scales with initMeshScale, so a scale of 1 gives (30, 30, 0).
    this.labObj.labMenu.menuPosition = new Vector3(30f * this.initMeshScale, 30f * this.initMeshScale, 0.0f);
    // Entries 0–3 start in the enabled state and entries 4–8 start in state 2. Update's automatic
    // control only rewrites entries 1, 2 and 3.
    this.labObj.labMenu.iCount = 9;
    this.labObj.labMenu.strMenu = new string[9];
    this.labObj.labMenu.iMenuState = new int[9];
    this.labObj.labMenu.isShowing = false;
    this.labObj.labMenu.strMenu[0] = "固液气体切换";
    this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
    this.labObj.labMenu.strMenu[1] = "性质对比";
    this.labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
    this.labObj.labMenu.strMenu[2] = "调取数据";
    this.labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
    this.labObj.labMenu.strMenu[3] = "倾倒液体";
    this.labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
    this.labObj.labMenu.strMenu[4] = "开始滴液";
    this.labObj.labMenu.iMenuState[4] = 2;
    this.labObj.labMenu.strMenu[5] = "停止滴液";
    this.labObj.labMenu.iMenuState[5] = 2;
    this.labObj.labMenu.strMenu[6] = "启动搅拌";
    this.labObj.labMenu.iMenuState[6] = 2;
    this.labObj.labMenu.strMenu[7] = "倾倒气体";
    this.labObj.labMenu.iMenuState[7] = 2;
    this.labObj.labMenu.strMenu[8] = "调整间距";
    this.labObj.labMenu.iMenuState[8] = 2;
    this.labObj.settingDialogName = "_JiQiPing_Setting";

    // Once registered, the record is visible to the Lab3D lookups. The slide script gets a
    // back-reference only if the component was found.
    Lab3D.labObjs.Add(this.labObj);
    if (this.script_BoLiPianInJiQiPing_S != null)
      this.script_BoLiPianInJiQiPing_S.labObjParent = this.labObj;
    // floatDates[0] holds the slide's local x. It starts at 0 so Start can read it, and LateUpdate
    // rewrites it every frame.
    this.labObj.floatDates.Add(0.0f);
    this.labObj.chemContainer.isDissolving = true;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void Start()
  {
    // The steam starts stopped. Each Update either keeps it stopped while sealed or hands it to
    // DrawZhengQi.
    this.psParticleSteam.Stop();
    // Only x is restored from floatDates[0]; the slide keeps its prefab y and z.
    this.gmeCubeBoLiPian.transform.localPosition = new Vector3(this.labObj.floatDates[0], this.gmeCubeBoLiPian.transform.localPosition.y, this.gmeCubeBoLiPian.transform.localPosition.z);

    // Nine profile rows of two values each, all scaled by initMeshScale. The first column rises
    // from 0.002 to 0.0778 and the second stays between 0.0125 and 0.0198. The table must be
    // filled before CreatInitMesh, which builds from it.
    this.labObj.labRongQi.HRCount = 9;
    this.labObj.labRongQi.degStep = 6f;
    this.labObj.labRongQi.HRStep = new float[this.labObj.labRongQi.HRCount, 2];
    this.labObj.labRongQi.HRStep[0, 0] = 0.002f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[0, 1] = 0.018f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[1, 0] = 0.003f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[1, 1] = 0.0192f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[2, 0] = 0.004f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[2, 1] = 0.0195f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[3, 0] = 0.0443f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[3, 1] = 0.0198f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[4, 0] = 0.058f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[4, 1] = 0.0194f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[5, 0] = 0.0585f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[5, 1] = 0.019f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[6, 0] = 0.0629f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[6, 1] = 0.0132f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[7, 0] = 0.0646f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[7, 1] = 0.0125f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[8, 0] = 0.0778f * this.initMeshScale;
    this.labObj.labRongQi.HRStep[8, 1] = 0.0144f * this.initMeshScale;
    this.labObj.labRongQi.CreatInitMesh(true, true, true);

    // The first column repeats heights 0.002, 0.06 and 0.0775, and the second column holds volumes
    // 0, mlType and 7/6 of mlType. The top height 0.0775 is reused below for talmeRelPoint.y,
    // maxHeightQD and daoGuanAxisMax.
    this.labObj.labRongQi.HVCount = 3;
    this.labObj.labRongQi.HVStep = new float[this.labObj.labRongQi.HVCount, 2];
    this.labObj.labRongQi.HVStep[0, 0] = 0.002f * this.initMeshScale;
    this.labObj.labRongQi.HVStep[0, 1] = 0.0f;
    this.labObj.labRongQi.HVStep[1, 0] = 0.06f * this.initOtherScale;
    // Because 60f * x / 60f reduces to x, and 70f * x / 60f to 7x/6, the volume column is the
    // mlType number scaled. For example, mlType "2" gives 2 and about 2.333.
    this.labObj.labRongQi.HVStep[1, 1] = 60f * float.Parse(this.mlType) / 60f;
    this.labObj.labRongQi.HVStep[2, 0] = 0.0775f * this.initOtherScale;
    this.labObj.labRongQi.HVStep[2, 1] = 70f * float.Parse(this.mlType) / 60f;

    // The second row pairs 28 with the same top volume used in HVStep's last row.
    this.labObj.labRongQi.QDCount = 2;
    this.labObj.labRongQi.QDStep = new float[this.labObj.labRongQi.QDCount, 3];
    this.labObj.labRongQi.QDStep[0, 0] = 90f;
    this.labObj.labRongQi.QDStep[0, 1] = 0.0f;
    this.labObj.labRongQi.QDStep[0, 2] = 0.0f;
    this.labObj.labRongQi.QDStep[1, 0] = 28f;
    this.labObj.labRongQi.QDStep[1, 1] = 70f * float.Parse(this.mlType) / 60f;
    this.labObj.labRongQi.QDStep[1, 2] = 0.0f;

    // Three rows that are symmetric about zero: -90 pairs with +0.018, 0 with 0, and 90 with
    // -0.018, each offset scaled by initOtherScale.
    this.labObj.labRongQi.QDSolidCount = 3;
    this.labObj.labRongQi.QDSolidStep = new float[this.labObj.labRongQi.QDSolidCount, 2];
    this.labObj.labRongQi.QDSolidStep[0, 0] = -90f;
    this.labObj.labRongQi.QDSolidStep[0, 1] = 0.018f * this.initOtherScale;
    this.labObj.labRongQi.QDSolidStep[1, 0] = 0.0f;
    this.labObj.labRongQi.QDSolidStep[1, 1] = 0.0f;
    this.labObj.labRongQi.QDSolidStep[2, 0] = 90f;
    this.labObj.labRongQi.QDSolidStep[2, 1] = -0.018f * this.initOtherScale;

    // The Vector2-to-Vector3 cast leaves z at 0. Update uses half of this y to place the pivot
    // when inverting.
    this.labObj.labRongQi.talmeRelPoint = (Vector3) new Vector2(-0.0159f * this.initOtherScale, 0.0775f * this.initOtherScale);
    this.labObj.labRongQi.yBottomQD = 0.002f;
    // The 0.05 margin is added after scaling, so it does not grow with the body.
    this.labObj.labRongQi.maxHeightQD = 0.0775f * this.initOtherScale + 0.05f;
    this.labObj.labRongQi.daoGuanAxisMin = new Vector3(0.0f, 0.002f * this.initMeshScale, 0.0f);
    this.labObj.labRongQi.daoGuanAxisMax = new Vector3(0.0f, 0.0775f * this.initOtherScale, 0.0f);
    this.labObj.labRongQi.daoGuanAxisR = 0.01f * this.initOtherScale;
    // Takes the last HVStep volume times 1E-06. For example, "60" gives 70·60/60 = 70 and so
    // 7E-05. initGasDX runs after this, once fMaxV is set.
    this.labObj.chemContainer.fMaxV = this.labObj.labRongQi.HVStep[this.labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
    LabRongQi.initGasDX(this.labObj.chemContainer);

    this.labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0.0f, 0.005f, 0.0f);
    this.labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0.0f, 0.005f, 0.0f);
    this.labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0.0f, 0.05f, 0.0f);
    this.labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0.0f, 0.05f, 0.0f);

    // For each of the four particle children, the emission and shape module handles are cached on
    // labRongQi and the system is stopped until the Draw calls in Update start it.
    this.labObj.labRongQi.psSolidQiPao = this.gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
    this.labObj.labRongQi.emSolidQiPao = this.labObj.labRongQi.psSolidQiPao.emission;
    this.labObj.labRongQi.shapeSolidQiPao = this.labObj.labRongQi.psSolidQiPao.shape;
    this.labObj.labRongQi.psSolidQiPao.Stop();
    this.labObj.labRongQi.psLiquidQiPao = this.gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
    this.labObj.labRongQi.emLiquidQiPao = this.labObj.labRongQi.psLiquidQiPao.emission;
    this.labObj.labRongQi.shapeLiquidQiPao = this.labObj.labRongQi.psLiquidQiPao.shape;
    this.labObj.labRongQi.psLiquidQiPao.Stop();
    this.labObj.labRongQi.psChenDianTypeA = this.gmePSChenDianTypeA.GetComponent<ParticleSystem>();
    this.labObj.labRongQi.emChenDianTypeA = this.labObj.labRongQi.psChenDianTypeA.emission;
    this.labObj.labRongQi.shapeChenDianTypeA = this.labObj.labRongQi.psChenDianTypeA.shape;
    this.labObj.labRongQi.psChenDianTypeA.Stop();
    this.labObj.labRongQi.psChenDianTypeB = this.gmePSChenDianTypeB.GetComponent<ParticleSystem>();
    this.labObj.labRongQi.emChenDianTypeB = this.labObj.labRongQi.psChenDianTypeB.emission;
    this.labObj.labRongQi.shapeChenDianTypeB = this.labObj.labRongQi.psChenDianTypeB.shape;
    this.labObj.labRongQi.psChenDianTypeB.Stop();

    // Resetting to identity and then calling Rotate with the saved Euler angles reproduces the
    // saved orientation from a known start.
    this.labObj.gmeObj.transform.position = this.labObj.position0;
    this.labObj.gmeObj.transform.rotation = Quaternion.identity;
    this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
    this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
    if (this.labObj.isRigidbody)
    {
      this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
      this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
    }
    // The link positions are refreshed and the current pose is recorded, so LateUpdate's first
    // comparison sees no movement. Update is then called directly to draw the contents now, and
    // Unity also calls Update after Start, so the first frame runs it twice.
    Lab3D.FixPosition(this.labObj);
    Lab3D.FixVelocity(this.labObj);
    this.UpdateLinkByPropertys();
    this.UpdateLinkToPropertys();
    this.labObj.oldPosition = this.transform.position;
    this.labObj.oldEulerAngles = this.transform.eulerAngles;
    this.Update();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void LateUpdate()
  {
    // The last argument is 0 for both bubble systems, 1 for the first precipitate system and 2 for
    // the second.
    LabRongQi.PSXiuZheng(this.labObj.labRongQi.psSolidQiPao, this.labObj, this.gmePSQiPaoTypeA.transform.localPosition, 0);
    LabRongQi.PSXiuZheng(this.labObj.labRongQi.psLiquidQiPao, this.labObj, this.gmePSQiPaoTypeB.transform.localPosition, 0);
    LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeA, this.labObj, this.gmePSChenDianTypeA.transform.localPosition, 1);
    LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeB, this.labObj, this.gmePSChenDianTypeB.transform.localPosition, 2);
    // Keeps the saved slide offset in step with any movement of the slide this frame.
    this.labObj.floatDates[0] = this.gmeCubeBoLiPian.transform.localPosition.x;

    // Runs only when the container moved or rotated since the last frame. Particles that were
    // inside it at the old pose keep their local coordinates under the new pose. Example: a shift
    // of +0.1 on x carries a particle from world (1, 0.01, 0) to (1.1, 0.01, 0).
    if (this.labObj.oldPosition != this.gameObject.transform.position || this.labObj.oldEulerAngles != this.gameObject.transform.eulerAngles)
    {
      Vector3 position = this.gameObject.transform.position;
      Vector3 eulerAngles = this.gameObject.transform.eulerAngles;
      foreach (ParticleSystem psWorld in Lab3D.psWorlds)
      {
        // The array is sized to particleCount, and only the count that GetParticles actually
        // copied is read and written back.
        ParticleSystem.Particle[] particleArray = new ParticleSystem.Particle[psWorld.particleCount];
        int count = psWorld.GetParticles(particleArray);
        for (int index = 0; index < count; ++index)
        {
          // The transform is put back to the old pose before the lookup and InverseTransformPoint,
          // so the local point is measured where the particle was captured. It is switched to the
          // new pose before TransformPoint.
          this.gameObject.transform.position = this.labObj.oldPosition;
          this.gameObject.transform.eulerAngles = this.labObj.oldEulerAngles;
          float tiJiRate;
          if ((object) LabRongQi.WorldPositionInWitchRongQiByHRStep(null, particleArray[index].position, out tiJiRate) != (object) this.labObj)
            continue;
          Vector3 pt = this.transform.InverseTransformPoint(particleArray[index].position);
          this.gameObject.transform.position = position;
          this.gameObject.transform.eulerAngles = eulerAngles;
          particleArray[index].position = this.transform.TransformPoint(pt);
        }
        psWorld.SetParticles(particleArray, count);
      }
      // A skipped particle leaves the transform at the old pose, so the new pose is reapplied once
      // after all systems are processed.
      this.gameObject.transform.position = position;
      this.gameObject.transform.eulerAngles = eulerAngles;
    }

    this.labObj.oldPosition = this.gameObject.transform.position;
    this.labObj.oldEulerAngles = this.gameObject.transform.eulerAngles;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void Update()
  {
    // Markers follow the Fe3O4 amount one step per frame. Example: with fFe3O4 at 0 and the amount
    // at 0.0002, one marker is added and fFe3O4 becomes 0.0002. A later jump from 0 to 0.01 still
    // adds only one marker, because the baseline moves to the new amount.
    float fe3o4Mol = 0.0f;
    if (this.labObj.chemContainer.GetYPIndex("Fe3O4") == -1)
    {
      for (int index = 0; index < this.gmeFe3O4s.Count; ++index)
        UnityEngine.Object.Destroy(this.gmeFe3O4s[index]);
      this.gmeFe3O4s.Clear();
    }
    else
    {
      fe3o4Mol = this.labObj.chemContainer.yp_mol[this.labObj.chemContainer.GetYPIndex("Fe3O4")];
      // While 100 markers exist, neither branch runs, so markers then go away only through the
      // full clears.
      if (this.gmeFe3O4s.Count < 100)
      {
        if (fe3o4Mol - this.fFe3O4 > 5E-05f)
        {
          GameObject particle = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("prefabs/LiZi"), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
          particle.name = "Fe3O4";
          particle.transform.parent = this.gameObject.transform;
          // Places the marker near the bottom at 0.003·scale, within ±0.016·scale on x and z, with
          // a uniform size between 0.5 and 1.5.
          particle.transform.localPosition = new Vector3(UnityEngine.Random.Range(0.0f, this.initMeshScale) * 0.016f * Mathf.Cos(UnityEngine.Random.Range(0.0f, 6.28318548f)), 0.003f * this.initMeshScale, UnityEngine.Random.Range(0.0f, this.initMeshScale) * 0.016f * Mathf.Sin(UnityEngine.Random.Range(0.0f, 6.28318548f)));
          float size = UnityEngine.Random.Range(0.5f, 1.5f);
          particle.transform.localScale = new Vector3(size, size, size);
          this.fFe3O4 = fe3o4Mol;
          this.gmeFe3O4s.Add(particle);
        }
        else if (this.fFe3O4 - fe3o4Mol > 5E-05f)
        {
          if (this.gmeFe3O4s.Count > 0)
          {
            UnityEngine.Object.Destroy(this.gmeFe3O4s[this.gmeFe3O4s.Count - 1]);
            this.gmeFe3O4s.RemoveAt(this.gmeFe3O4s.Count - 1);
          }
          this.fFe3O4 = fe3o4Mol;
        }
      }
      // Below 1E-05 mol, all markers are removed even though the Fe3O4 entry still exists.
      if (fe3o4Mol < 1E-05f)
      {
        for (int index = 0; index < this.gmeFe3O4s.Count; ++index)
          UnityEngine.Object.Destroy(this.gmeFe3O4s[index]);
        this.gmeFe3O4s.Clear();
      }
    }

    // The sealed flag is rebuilt every frame. It can be set true only by a matching object linked
    // at the mouth, or by the slide covering the mouth.
    this.labObj.chemContainer.isMiFeng = false;
    // While something is linked, the slide is re-enabled here and disabled again further down in
    // the same frame. Each change calls UpdatePlayerAndPlayerControl.
    if (!this.gmeCubeBoLiPian.activeSelf)
    {
      this.gmeCubeBoLiPian.SetActive(true);
      Lab3D.UpdatePlayerAndPlayerControl();
    }

    // Only a linked object within 0.001 of linkByCenter counts, and the first one with a known
    // prefix decides the result and ends the loop. "_ZhiJiaoration" always seals. The other three
    // prefixes seal only with more than 0, 1 or 2 objects linked to them, respectively. Close
    // objects with other names are passed over.
    for (int index = 0; index < this.labObj.linkedBys.Count; ++index)
    {
      LabObject linkedByLabObject = Lab3D.FindLabObjectByGuid(this.labObj.linkedBys[index].linkByGuid);
      if (!(Vector3.Distance(linkedByLabObject.gmeObj.transform.position, this.linkByCenter.transform.position) < 0.001))
        continue;
      if (linkedByLabObject.name.StartsWith("_ZhiJiaoration"))
      {
        this.labObj.chemContainer.isMiFeng = true;
        break;
      }
      if (linkedByLabObject.name.StartsWith("_ShiJi_Shuiping"))
      {
        if (linkedByLabObject.linkedBys.Count > 0)
          this.labObj.chemContainer.isMiFeng = true;
        break;
      }
      if (linkedByLabObject.name.StartsWith("_Tiji01"))
      {
        if (linkedByLabObject.linkedBys.Count > 1)
          this.labObj.chemContainer.isMiFeng = true;
        break;
      }
      if (linkedByLabObject.name.StartsWith("_ShiJi_DaoGuan"))
      {
        if (linkedByLabObject.linkedBys.Count > 2)
          this.labObj.chemContainer.isMiFeng = true;
        break;
      }
    }

    if (this.labObj.linkedBys.Count > 0 && this.gmeCubeBoLiPian.activeSelf)
    {
      this.gmeCubeBoLiPian.SetActive(false);
      Lab3D.UpdatePlayerAndPlayerControl();
    }

    // The slide seals when it is active, its renderer is on and its local x is within ±0.01. For
    // example, 0.005 seals and 0.03 leaves the mouth open.
    if (this.gmeCubeBoLiPian.activeSelf && this.gmeCubeBoLiPian.transform.localPosition.x >= -0.01f && this.gmeCubeBoLiPian.transform.localPosition.x <= 0.01f && this.gmeCubeBoLiPian.GetComponent<MeshRenderer>().enabled)
      this.labObj.chemContainer.isMiFeng = true;

    // Each of entries 1–3 that is not hidden is reset to enabled and then set to 0 on a condition.
    // Entry 1 gets 0 while isTalmeRel or isDaoZhi. Entry 2 gets 0 unless isDaoZhi or isTalmeRel.
    // Entry 3 gets 0 while isDaoZhi.
    if (this.labObj.isMenuEnable && this.labObj.isMenuAutoControl)
    {
      if (this.labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
      {
        this.labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        if (this.labObj.labRongQi.isTalmeRel)
          this.labObj.labMenu.iMenuState[1] = 0;
      }
      if (this.labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
      {
        this.labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        if (!this.labObj.labRongQi.isDaoZhi && !this.labObj.labRongQi.isTalmeRel)
          this.labObj.labMenu.iMenuState[2] = 0;
      }
      if (this.labObj.labMenu.iMenuState[3] != (int)EnumMenuState.Hide)
      {
        this.labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
        if (this.labObj.labRongQi.isDaoZhi)
        {
          if (this.labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            this.labObj.labMenu.iMenuState[1] = 0;
          this.labObj.labMenu.iMenuState[3] = 0;
        }
      }
    }

    // Forces the container upside down about a pivot at half the mouth height minus 0.0006; at
    // scale 1 that is 0.03815. The first RotateAround undoes the z tilt while keeping that world
    // point fixed. The rotation is then reset and the object is turned 180° about the same point.
    // If the slide ends below world y 0.0065, the object is lifted by 0.0065.
    if (!this.labObj.labRongQi.isTalmeRel && this.labObj.labRongQi.isDaoZhi)
    {
      this.labObj.labRongQi.isForceDeg = true;
      this.labObj.labRongQi.forceDeg = 180f;
      Vector3 pivotLocal = new Vector3(0.0f, this.labObj.labRongQi.talmeRelPoint.y / 2f - 0.0006f, 0.0f);
      Vector3 point = this.gameObject.transform.TransformPoint(pivotLocal);
      this.labObj.gmeObj.transform.RotateAround(point, Vector3.forward, -this.labObj.gmeObj.transform.eulerAngles.z);
      this.labObj.gmeObj.transform.rotation = Quaternion.identity;
      this.labObj.gmeObj.transform.RotateAround(point, Vector3.forward, this.labObj.labRongQi.forceDeg);
      if (this.gmeCubeBoLiPian.transform.position.y < 0.0065f)
        this.labObj.gmeObj.transform.position += new Vector3(0.0f, 0.0065f, 0.0f);
    }

    // While inverted, gas entries are cleared every frame. Liquid entries are cleared too unless
    // the container is sealed or isDaoZhiAndInWater is set. ClearYP zeroes an entry without
    // removing it, so the index loop stays valid.
    if (this.labObj.labRongQi.isDaoZhi)
    {
      for (int index = 0; index < this.labObj.chemContainer.yp.Count; ++index)
      {
        if (this.labObj.chemContainer.yp[index].wutai.StartsWith("qiti"))
          this.ClearYP(index);
        if (this.labObj.chemContainer.isMiFeng || this.labObj.labRongQi.isDaoZhiAndInWater)
          continue;
        string wutai = this.labObj.chemContainer.yp[index].wutai;
        if (wutai.StartsWith("yeti"))
          this.ClearYP(index);
      }
      foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
      {
        if (linkToProperty.linkType != "None")
          linkToProperty.isEnable = false;
      }
    }
    else
    {
      // Upright, every link-to entry is enabled again, including those of type "None".
      foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
        linkToProperty.isEnable = true;
    }

    // The mesh and particle fields are passed by ref, so these calls may replace the objects they
    // hold.
    this.labObj.labRongQi.DrawAll(this.labObj, ref this.gmeLiquidMesh, ref this.gmeGasMesh, ref this.gmeSolidMeshFenMo, ref this.gmeSolidMeshKeLi);
    this.labObj.labRongQi.DrawQiPao(this.labObj, ref this.gmePSQiPaoTypeA, ref this.gmePSQiPaoTypeB);
    this.labObj.labRongQi.DrawChenDian(this.labObj, ref this.gmePSChenDianTypeA, ref this.gmePSChenDianTypeB);
    if (this.labObj.chemContainer.isMiFeng)
      this.psParticleSteam.Stop();
    else
      this.labObj.labRongQi.DrawZhengQi(this.psParticleSteam);
    this.labObj.labRongQi.DealTalmeRel(this.labObj, 0.0f);
    this.labObj.labRongQi.DealYiChu(this.labObj);

    // The record's mass is the rigidbody mass plus all_zhi_liang·0.001 minus all_fuli, plus linked
    // objects that are not being dragged. For example, 0.2 + 50·0.001 − 0.01 = 0.24 before linked
    // objects are added. The Rigidbody's own mass is not changed.
    this.labObj.mass = 0.0f;
    Rigidbody rigidbody = this.labObj.gmeObj.GetComponent<Rigidbody>();
    if (rigidbody != null)
      this.labObj.mass = rigidbody.mass;
    this.labObj.mass += this.labObj.chemContainer.all_zhi_liang * 0.001f - this.labObj.chemContainer.all_fuli;
    foreach (Lab3D.LinkedBy linkedBy in this.labObj.linkedBys)
    {
      LabObject linkedByLabObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
      if (Lab3D.mouseState == MouseState.MouseDown && linkedByLabObject.gmeObj.layer == LayerMask.NameToLayer("Default"))
        continue;
      this.labObj.mass += linkedByLabObject.mass;
    }

    // A dragged, isTalmeRel or inverted container has gravity off, is put to sleep and has its
    // velocity zeroed. Otherwise its saved flags are restored and only the vertical velocity is
    // kept, which cancels horizontal drift every frame.
    bool isHeld = (this.gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown) || this.labObj.labRongQi.isTalmeRel || this.labObj.labRongQi.isDaoZhi;
    if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
    {
      if (isHeld)
      {
        this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
        this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
        this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
        this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);
      }
      else
      {
        this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
        this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
        this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
        this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
      }
    }

    if (Lab3D.isAlwaysShowShadow || this.gmeObjMain.layer == LayerMask.NameToLayer("Default"))
      this.gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
    else
      this.gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;

    // Link positions are refreshed before UpdateLinkTos and the link-driven move, then clamped by
    // FixPosition and FixVelocity. They are refreshed again so the positions stored for other
    // objects match the final pose.
    this.UpdateLinkByPropertys();
    this.UpdateLinkToPropertys();
    Lab3D.UpdateLinkTos(this.labObj);
    this.UpdateTransFormForLink();
    Lab3D.FixPosition(this.labObj);
    Lab3D.FixVelocity(this.labObj);
    this.UpdateLinkByPropertys();
    this.UpdateLinkToPropertys();
  }

  /// <summary>
  /// Zeroes every per-entry amount at the index, blanks its two strings and resets iType to 0. The
  /// entry stays in the lists, so indices used elsewhere keep their meaning.
  /// </summary>
  private void ClearYP(int index)
  {
    this.labObj.chemContainer.yp_zhiliang[index] = 0.0f;
    this.labObj.chemContainer.yp_tiji[index] = 0.0f;
    this.labObj.chemContainer.yp_mol[index] = 0.0f;
    this.labObj.chemContainer.yp_zhiliang_bl[index] = "";
    this.labObj.chemContainer.yp_mol_bl[index] = "";
    this.labObj.chemContainer.iType[index] = 0;
    this.labObj.chemContainer.chendian_mol[index] = 0.0f;
    this.labObj.chemContainer.chendian_mol_add[index] = 0.0f;
    this.labObj.chemContainer.chendian_mol_reduce[index] = 0.0f;
  }

  /// <summary>
  /// Copies the world position of the linkByCenter child into the only link-by slot. If the child
  /// is missing, the slot keeps its last position.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void UpdateLinkByPropertys()
  {
    if (this.linkByCenter != null)
      this.labObj.linkByPropertys[0].position = this.linkByCenter.transform.position;
  }

  /// <summary>
  /// Every link-to entry is placed at the object's pivot position, because all four were created
  /// with a zero offset.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void UpdateLinkToPropertys()
  {
    foreach (Lab3D.LinkToProperty linkTo in this.labObj.linkToPropertys)
      linkTo.position = this.labObj.gmeObj.transform.position;
  }

  /// <summary>
  /// Does nothing while the object is being dragged. For a link whose type is not "None", the
  /// object is made kinematic and placed at the partner's link-by position plus the stored offset,
  /// so a later entry overrides an earlier one. The earlier rigidbody block in Update resets
  /// isKinematic each frame, so this reapplies it every frame while linked. A "None" link, handled
  /// only on the Default layer or when it is the sole link, copies just the partner's z and keeps x
  /// and y.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void UpdateTransFormForLink()
  {
    if (this.gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
      return;
    foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
    {
      if (linkedTo.linkType != "None")
      {
        this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
        this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
        continue;
      }
      if (this.labObj.gmeObj.layer != LayerMask.NameToLayer("Default") && this.labObj.linkedTos.Count != 1)
        continue;
      if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
        continue;
      GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
      this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
    }
  }
}
