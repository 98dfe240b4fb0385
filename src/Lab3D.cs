/*
 * Holds the lab simulator's shared static state and the routines that tie lab objects together.
 * Objects live in labObjs and are found by GameObject, name, name prefix or guid. AddLinkTos pairs
 * a LinkToProperty with a partner's LinkByProperty, writing a LinkedTo on the linker and a mirror
 * LinkedBy on the partner. FixLinkTosPosition turns each new link into a stored offset, and the
 * Remove methods drop both halves together. UpdateLinkTos runs that cycle according to mouseState,
 * while FixPosition, FixVelocity and SeparateGmeObjXZ keep objects inside their limits and apart;
 * Init and Init1 clear the shared lists and flags.
 */
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/*
 * 实验室类
 */
public static partial class Lab3D
{
	public static string defineOS = "PC";
	//模型显式方式
	public static string showModel = "";
	public static class ShowModel
	{
		public const string WebGL = "WebGL";
	}
	//是3D环境
	public static bool is3DEnabled = false;
	public static bool isVREnabled = false;
	public static bool nonVR = true;
	//当前实验室模型
	public static string LabModel = "";
	//类型QuadBuffer/SplitV
	public static string typeOf3D = "QuadBuffer";
	//宽3D
	public static float widthOf3D = 1280f;
	//高3D
	public static float heightOf3D = 800f;
	//左右眼
	public static int ChangeLR = 1;
	public static float EyeDis = 0.024f;
	public static bool isReSized = false;
	//窗体放大系数
	public static float PanelFormScale = 1.5f;
	//窗体放大系数
	public static float PanelFormScaleBase = 1.75f;
	//最初的分辨率
	public static float initResolutionWidth = 0;
	public static float initResolutionHeight = 0;
	public static int initWindowsPosX = 0;
	public static int initWindowsPoxY = 0;
	//系统设置
	public static LabSetting labSetting = new LabSetting();
	//桔色
	public static Color colorOrange = new Color(0.9529412f, 0.56078434f, 0.21960784f, 1);
    public static Color colorOrangeButton = new Color(1.0f, 0.64705884f, 0.29411766f, 1);
    //桔黄色
	public static Color colorOrangeHighLight = new Color(0.9764706f, 0.78039217f, 0.6098039f, 1);
	//高亮颜色
	public static Color colorHighLighting = new Color(1, 1, 1, 0.5f);
	//"RRGGBB" or "RRGGBBAA" to a color
	public static Color HTMLStringToColor(string hex)
	{
		// Strips a leading '#' and parses the rest as hex; with six or fewer digits the value is
		// shifted left one byte and 0xFF is ORed in as opaque alpha. E.g. "#FF8000" becomes
		// 0xFF8000FF, which the shifts split into r 255, g 128, b 0, a 255, while an eight-digit
		// string keeps its own alpha byte. Text that is not hex makes Convert.ToUInt32 throw
		// FormatException.
		uint v = System.Convert.ToUInt32(hex.TrimStart('#'), 16);
		if (hex.TrimStart('#').Length <= 6) v = (v << 8) | 0xFF;
		return new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
	}
	public static AssetBundle astCommon;
	public static AssetBundle astPhy_Chu_Notes;
	public static AssetBundle astPhy_Gao_Notes;
	public static AssetBundle astChm_Chu_Notes;
	public static AssetBundle astChm_Gao_Notes;
	public static string ResPath_Objects = "Objects/";
	public const string prefixObjPath = "prefixObjPath";
	public const string sep = "sep";
	public static string ResPath_Components = "Prefabs/Channel_AR_VR/";
	public static string ResPath_ChemLabButtons = "Assets_CL/Prefabs/CL_JieMian/";
	public static string ResPath_ChemLabObjects = "Assets_CL/Prefabs/CL_Objects_FangTi/";
	//当前场景
	public static string currentSceneName = "";
	public const string scene_Catch = "scene_Catch";
	//当前活动场景的名字
	public static string thisSceneName => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	public const string labSceneZhenDuan2 = "labSceneZhenDuan2";
	//当前场景的标题名
	public static string currentSceneTitleName = "非实验室场景";
	//当前场景的注释名
	public static string currentSceneNotesName = "";
	//当前场景类型
	public static string currentSceneType = "Non";
	//有实验室介绍
	public static bool hasMyLabIntroduce = false;
	public static bool isXiaoke = false;
	public static string strTitleNameDatas = "";
	public static string titleNamePY = "";
	public static bool isCanvasHomeTongBu = true;
	//正在读取模型
	public static bool isLoading = false;
	public static string str_Application_persistentDataPath = "";
	//Object num
	public static int ObjNameNO = 0;
	//物体的默认名字前缀和显示名
	public const string kObjectName = "LabObject_";
	public static string showName = "实验室对象";
	//QJX num
	public static int QJXBtnNO = 0;
	//模型集合
	public static List<LabObject> labObjs = new List<LabObject>();
	public static List<LabObject>.Enumerator FindEnumerator;
	//控制框集合
	public static List<TranslateControl> tranCtrls = new List<TranslateControl>();
	//平移控制类型：1 平面内移动（限制在min/max内） 2 沿线段移动
	public const int UIAxisY = 1, UIAxisX = 2;
	//鼠标的x
	public static float mouseX;
	//鼠标的y
	public static float mouseY;
	//鼠标的state 0释放 1按下
	public static int mouseState;
	public const int MouseStateClick = 1;
	public const int MenuStateOn = 1;
	//mouseState 的名字：0 空闲 1 左键按住（拿起、拖动、编辑） 2 右键按住 3 右键松开
	public const int STATE_GRAP = 1;
	/// <summary>
	/// Several names share each value: MouseDown, MouseHold, SelectGmeObj, EditStart and 用户控制 are
	/// all 1, and MouseNone, Off and MouseUp are all 0, so a test against one name also matches the
	/// others.
	/// </summary>
	public static class MouseState { public const int MouseNone = 0, Off = 0, MouseUp = 0, MouseDown = 1, MouseHold = 1, SelectGmeObj = 1, EditStart = 1, 用户控制 = 1; }
	//限位类型：0无限制 1常量 2区域
	public static class LimitType { public const int none = 0, UnLimited = 0, Limited = 2, desk = 2; }
	/// <summary>
	/// Supplies the value 1 that LimitType leaves out; limitTypeLarger shares 2 with
	/// LimitType.Limited and LimitType.desk.
	/// </summary>
	public const int limitTypeEqual = 1;
	public const int limitTypeLarger = 2;
	//拖动中的物体所在的层
	public const string SHOW_LAYER = "Ignore Raycast";
	public static string[] layerName = { "layerName0", "layerName1", "layerName2", "layerName3", "layerName4", "layerName5", "layerName6", "layerName7", "layerName8" };
	public const string HideLayerName = "HideLayerName";
	public const string moniCHLayerIgnoreRaycastName = "moniCHLayerIgnoreRaycastName";
	//连接类型
	public const string typeObj = "Obj", typeTG = "TG", typeJD = "JD", LinkType_Position = "position";
	public const string type_Object = "type_Object";
	public const string prefab_ChangJingDaoJv = "prefab_ChangJingDaoJv";
	public const string typeGongGeTXPiSai = "typeGongGeTXPiSai";
	public const string LinkedTypePipe = "LinkedTypePipe";
	public const string linkTypeTCBox = "linkTypeTCBox";
	public const string linkTypeFree = "linkTypeFree";
	public static class EnumLinkType { public const string staticLink = "static"; }
	public const string TYPE_LINK_ALONE = "TYPE_LINK_ALONE";
	public const string TYPE_EndPoint = "TYPE_EndPoint";
	public const string TYPE_PickPoint = "TYPE_PickPoint";
	public const string RUN_LINKTO = "RUN_LINKTO";
	public static class sw { public const string DEG = "DEG", JIN_YAO = "JIN_YAO", ZHENG_JI_SHEN_CHUAN_SHENG = "ZHENG_JI_SHEN_CHUAN_SHENG", FU_JI_SHEN_CHUAN_SHENG = "FU_JI_SHEN_CHUAN_SHENG"; }
	public static class staticPNames { public const string chm_YaoChi_S = "chm_YaoChi_S", MenuTriggerDown = "MenuTriggerDown", objLinkPoint = "objLinkPoint"; }
	public static class names { public const string objName = "objName"; }
	public const string Lab1DLUOSiTongMLTaoShu = "Lab1DLUOSiTongMLTaoShu", Lab1DLUOSiTongMLXiangPiSai3ZLabel = "Lab1DLUOSiTongMLXiangPiSai3ZLabel", Lab1DLUOSiTongMLXiangPiSaiZLabel = "Lab1DLUOSiTongMLXiangPiSaiZLabel", Lab1DLUOSiTongMLYeXinDSPXSaiZLabel = "Lab1DLUOSiTongMLYeXinDSPXSaiZLabel";
	public const string LabLinkByCenter1 = "LabLinkByCenter1", LabLinkByCenter2 = "LabLinkByCenter2", LabLinkByCenter3 = "LabLinkByCenter3", LabNoName = "LabNoName", LabShape = "LabShape", LabTZXiangPiSai2 = "LabTZXiangPiSai2", LabTZXiangPiSai2Prefab = "LabTZXiangPiSai2Prefab", LabXPSCenter1 = "LabXPSCenter1", LabXPSCenter2 = "LabXPSCenter2", LabXPSCenter3 = "LabXPSCenter3", LabXPSIsLink = "LabXPSIsLink", LabXPSLinkTo = "LabXPSLinkTo", LabXPSScene = "LabXPSScene", LabXXXX = "LabXXXX", LabXiangPiSai1 = "LabXiangPiSai1", LabXiangPiSai2 = "LabXiangPiSai2", LabXiangPiSai3 = "LabXiangPiSai3", LabXiangPiSai1Prefab = "LabXiangPiSai1Prefab", LabXiangPiSai2Prefab = "LabXiangPiSai2Prefab", LabXiangPiSai3Prefab = "LabXiangPiSai3Prefab", Layer3DWorld = "Layer3DWorld";
	public const string LabTypeTZXiangPiSai2 = "LabTypeTZXiangPiSai2", LabTypeXiangPiSai1 = "LabTypeXiangPiSai1", LabTypeXiangPiSai2 = "LabTypeXiangPiSai2", LabTypeXiangPiSai3 = "LabTypeXiangPiSai3";
	public const string LabXPSLinkTarget1 = "LabXPSLinkTarget1", LabXPSLinkTarget2 = "LabXPSLinkTarget2", LabXPSLinkTarget3 = "LabXPSLinkTarget3", LabXPSLinkTarget4 = "LabXPSLinkTarget4", LabXPSLinkTarget5 = "LabXPSLinkTarget5", LabXPSLinkTarget6 = "LabXPSLinkTarget6", LabXPSLinkTarget7 = "LabXPSLinkTarget7", LabXPSLinkTarget8 = "LabXPSLinkTarget8", LabXPSLinkTarget9 = "LabXPSLinkTarget9", LabXPSLinkTarget10 = "LabXPSLinkTarget10", LabXPSLinkTarget11 = "LabXPSLinkTarget11", LabXPSLinkTarget12 = "LabXPSLinkTarget12", LabXPSLinkTarget13 = "LabXPSLinkTarget13", LabXPSLinkTarget14 = "LabXPSLinkTarget14", LabXPSLinkTarget15 = "LabXPSLinkTarget15", LabXPSLinkTarget16 = "LabXPSLinkTarget16", LabXPSLinkTarget17 = "LabXPSLinkTarget17", LabXPSLinkTarget18 = "LabXPSLinkTarget18", LabXPSLinkTarget19 = "LabXPSLinkTarget19", LabXPSLinkTarget20 = "LabXPSLinkTarget20", LabXPSLinkTarget21 = "LabXPSLinkTarget21", LabXPSLinkTarget22 = "LabXPSLinkTarget22", LabXPSLinkTarget23 = "LabXPSLinkTarget23";
	//物体菜单的第一项
	public const string LabObjMenu = "删除";
	//容器操作时的鼠标状态（与 mouseState 对应）
	public enum RONGQI_STATE { MOUSE_UP = 0, MOUSE_DOWN = 1 }
	public const string LANG_COM_AUTO_CONTROL = "LANG_COM_AUTO_CONTROL", LANG_COM_SETTINGS = "LANG_COM_SETTINGS", LANG_COM_ZOOM_IN = "LANG_COM_ZOOM_IN", LANG_COM_DELETE = "LANG_COM_DELETE", LANG_BASE_SETTING = "LANG_BASE_SETTING";
	//是否选中物体
	public static bool isMouseSelected = false;
	/// <summary>
	/// Cleared by Init but left as it is by Init1.
	/// </summary>
	public static bool isCameraInit = false;
	public static bool isMouseCtrlButton = false;
	/// <summary>
	/// Counts ScreenOperater calls; that method does nothing until the count reaches Screen.width /
	/// 50, and both Init and Init1 put it back to 0.
	/// </summary>
	public static int iValidCount = 0;
	public static int iPlayStation = 0;
	public static int iEditStation = 1;
	public static bool isFreeze = false;
	public static string lastSelectedGmeObjName;
	public static bool isPanelControlDown = false;
	public static GameObject gmePanelControlDown = null;
	public static bool isShowingDialog = false;
	public static int iShowModalLevel = 0;
	public static int frameCount = 0;
	public static float[] randomValue = new float[3000];
	public static bool isUnlocked = false;
	public static bool isNetPassed = false;
	//调控点
	public static bool isCameraLocked = false;
	//调控点
	public static float f_Touch2_SuoFang = 0.03f;
	//调控点
	public static float f_Touch2_SuoFang_O = 0.5f;
	//调控点
	public static float cameraZ = 0.1f;
	//右键菜单的物体
	public static LabObject menuLabObject = null;
	//右键菜单
	public static bool isMenuEnable = true;
	//右键菜单
	public static bool isHasPanelShowSelected = false;
	public static float timeOld;
	public static float timeNew;
	public static float timeStep;
	public static string strDebug = "";
	public static string str3DText = "MineVik_3D_Ray";
	public static bool isAlwaysShowShadow = true;
	/// <summary>
	/// Shared scene settings; UpdateShiYanTypeA writes its lookAtPositionNow1 when the title check
	/// does not find its text.
	/// </summary>
	public static LabScene labScene = new LabScene();
	public static LabQJX labQJX = new LabQJX();
	//Editor
	public static List<GameObject> Players = new List<GameObject>();
	public static List<GameObject> PlayerControllers = new List<GameObject>();

	//user
	public static string strDeviceOS = "";
	public static string strDeviceID = "";
	public static string strUserSn = "";
	public static string strUserEmail = "";
	public static string strUserName = "";

	public static string strUserUnitName = "";
	public static string strUserType;
	public static int intUserSnType;
	//loading message
	public static string strLoadingMessage = "";

	public static string strEncryptType = "";
	public static string strUserInfo = "";
	public static string strVersionDate = "";
	public static string strNowFileVersion = "";
	public static string strOEM = "";
	//pin码
	public static int[] pInt = new int[10];
	public static int[] keyHandles = new int[8];
	public static int[] keyNumber = new int[8];
	public static bool isDogFound = false;
	public static bool isDogOpened = false;
	public static bool isDogCommon = false;
	public static bool isDogSpecial = false;
	public static byte[] p03DBytes = new byte[16];
	public static int iDllSize = 0;
	public static string strDllPath = "";


	public static int iCheckYearA = 100;
	public static int iCheckYearB = 17;
	/// <summary>
	/// labDateTime, iYear and iMonth are refreshed together from the local clock on each
	/// UpdatePlayerAndPlayerControl call, which DeleteLabObject also makes.
	/// </summary>
	public static System.DateTime labDateTime;
	public static int iYear;
	public static int iMonth;

	/// <summary>
	/// Standard pressure in pascals, 0 °C in kelvin, molar volume in litres per mole and the gas
	/// constant in J/(mol·K); they agree with pV = nRT, since 101325 × 0.022414 ≈ 2271.1 and
	/// 8.314474 × 273.15 ≈ 2271.1, so one standard molar volume holds about 1 mol.
	/// </summary>
	public static float standardAP = 101325f;
	public static float standardT = 273.15f;
	public static float standardV = 22.414f;
	public static float standardR = 8.314474f;
	/// <summary>
	/// 293.15 K, that is 20 °C above the 273.15 K of standardT.
	/// </summary>
	public static float environmentT = 293.15f;
	public static string environmentQiTi = "Air – 空气";
	//药品名
	public const string YP_H2O = "H2O", YP_HCl = "HCl", YP_BaCl2_2H2O = "BaCl2·2H2O", YP_Ba = "Ba", YP_Na2SO4 = "Na2SO4", YP_BaSO4 = "BaSO4";
	public static class CEnvironmentQiTi
	{
		public const string Air = "Air – 空气";
		public const string Water = "Water – 水";
	}
	public const string ENVIRONMENT_CHEMY = "ENVIRONMENT_CHEMY";
	public static class EnvironmentQiTi
	{
		/// <summary>
		/// KongQi and Air both alias CEnvironmentQiTi.Air, so either compares equal to
		/// environmentQiTi after Init or Init1, which reset it to that same text.
		/// </summary>
		public const string KongQi = CEnvironmentQiTi.Air, Air = CEnvironmentQiTi.Air, Water = CEnvironmentQiTi.Water;
		public const string Full = "Full", TaiQi = "TaiQi", hidden = "hidden";
	}
	//药品名
	public static string dH2O = "H2O", dO2 = "O2", dMgOs = "MgO", dFuChenDian = "FuChenDian", dJiXingPongTuan = "JiXingPongTuan", DefaultFreeCount = "DefaultFreeCount";
	//连接类型
	public static class CLinkType
	{
		public const string Lianjie = "连接";
		public const string DaoGuanShang = "导管上";
		public const string DaoGuanXia = "导管下";
	}
	//连接方式：LinkXAndZ 只跟随被连接物体的 z
	public const string LinkX = "LinkX", LinkXAndZ = "LinkXAndZ";
	/// <summary>
	/// Entry 0 is the plain "Link" name; entries 1 and 2 reuse the LinkX and LinkXAndZ constants,
	/// so comparisons against the array and against the constants stay in step.
	/// </summary>
	public static string[] sLinkTypes = { "Link", LinkX, LinkXAndZ };
	//器件箱子面板
	public const string QIJIANXIANGHXRQ = "HXRQ", QIJIANXIANGFZQC = "FZQC", QIJIANXIANGZHZZ = "ZHZZ", QIJIANXIANGYAOPIN = "YAOPIN", QIJIANXIANGSHIJI = "SHIJI";
	public enum LimitVelocityType { FixToZero = 1 }
	public enum LimitPositionType { FixToValue = 1 }
	public enum LimitEulerAngleType { None = 0, FixToZero = 1 }
	//连接的变换类型：0无变换 1定点 2滑动
	public static class RevType
	{
		/// <summary>
		/// FixLinkTosPosition reads these per axis: DingDian sets the axis to the partner's point
		/// plus rangeMin, HuaDong clamps the offset into rangeMin..rangeMax, and any other value, 0
		/// included, leaves the axis as it is.
		/// </summary>
		public const int DingDian = 1, HuaDong = 2;
	}
	public static string LinkType_YS = "LinkType_YS", LinkType_TS = "LinkType_TS";
	public static class LinkToType
	{
		public const string MouseDown = "MouseDown";
	}
	public static class LabObjectType
	{
		public const string StaticObject = "StaticObject";
	}
	// The balance's link types: the desk box it only takes z from, as the trough and the beakers test it (2940), and the
	// one its pans take, which the vessels declare to be set on it (19002; chm_chu_030_S weighs a flask linked by it).
	public static string ColliderType2DBox = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940);
	public static string ColliderTypeCapsule = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
	public static string PingMoType = "PingMoType";
	//挂接盒与连接方式名
	public static string LABNAME_TCBOX_A = "TCBoxA", LABTYPE_TCBOX_A = "TCBoxA";
	public static string ObjectProperty_Node = "Node", ObjectProperty_Shell = "Shell";
	public const string gmae_In = "gmae_In";
	public const string gmae_Smoke = "gmae_Smoke";
	public const string gmae_HuoChaiTou = "gmae_HuoChaiTou";
	public const string gmae_Links = "gmae_Links";
	public const string propertyColor = "_Color";
	//仪器菜单项名
	public static string strType = "Type", strMo = "Mo", strChongXiang = "ChongXiang", strDaoZhi = "DaoZhi", strRongLiangKeDu = "RongLiangKeDu", strYiChu = "YiChu", strTalmeRel = "TalmeRel", strFeiQing = "FeiQing", strYiLiao = "YiLiao", strFanZhuan = "FanZhuan";
	public static string flagEditor = "Editor";
	public static string flagPosition = "Position";
	//层名
	public static string IgnoreRaycast = "Ignore Raycast";
	public static string RayAfterSphereCast = "RayAfterSphereCast";
	public static string kTableLayerName = "Desktop";
	public static string UILayerName = "UI";
	//导管滴液速度系数
	public static float ZYPSpeed = 1f;
	/// <summary>
	/// .NET custom format: one required integer digit and up to six optional decimals, so 1.5000
	/// prints "1.5", 2 prints "2" and 0.1234567 prints "0.123457".
	/// </summary>
	public static string strNumberRule = "0.######";

	public static List<ParticleSystem> psWorlds = new List<ParticleSystem>();

	//所有语言
	public static Dictionary<string, string> languagesDic = new Dictionary<string, string>();
	//场景数据文字（药品名等）
	public static Dictionary<string, string> _StringDatasDic = new Dictionary<string, string>();
	//按编号取隐藏文字
	public sealed class consChinese_s { public static readonly consChinese_s _instance = new consChinese_s(); public readonly EncodedStrings chinese = EncodedStrings.Default; }
	//语言版本
	public static int languageClass = 0;
	//当前语言 
	public static string languageStr = "";
	//提示框的标题、温度单位、药剂名
	public static string tipsName = "提示", unitWenDu = "℃", yaoJiName = "药剂";
	public static string languageSYJJStr;
	public static string languageSYMDStr;
	public static string languageSYYLStr;
	public static string languageSYQCStr;
	public static string languageSYBZStr;
	public static string languageSYJLStr;
	public static string languageSYJJJudgeStr;
	public static string languageSYMDJudgeStr;
	public static string languageSYQCJudgeStr;
	public static string languageSYBZJudgeStr;
	public static string languageSYJLJudgeStr;
	public static string languageSYYLJudgeStr;
	//实验目的中的符号标记及其替换文字
	public static string languageSYSJDFuHao = "[FuHao]";
	public static string languageSYSJDFuHaoReplace = "    ";


	/// <summary>
	/// 初始化
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static void Init1()
	{
		// Resets input, selection and the four shared lists while keeping the scene descriptors,
		// QJXBtnNO, isUnlocked and isCameraInit; unlike Init it leaves isMouseCtrlButton true. The
		// lists are cleared in place rather than replaced, so references held elsewhere see them
		// empty.
		mouseState = MouseState.MouseNone;
		isMouseCtrlButton = true;
		isMouseSelected = false;
		lastSelectedGmeObjName = "";
		isPanelControlDown = false;
		gmePanelControlDown = null;
		isShowingDialog = false;
		iValidCount = 0;
		ObjNameNO = 0;
		menuLabObject = null;
		isFreeze = false;
		environmentQiTi = "Air – 空气";
		tranCtrls.Clear ();
		labObjs.Clear ();
		Players.Clear ();
		PlayerControllers.Clear ();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void Init()
	{
		// Full reset: everything Init1 clears plus the scene names, title data, QJXBtnNO,
		// isUnlocked and isCameraInit. currentSceneNotesName becomes "Notes_FangTi" rather than
		// its initial empty string, and isMouseCtrlButton ends false here but true after Init1, so
		// the order of the two calls decides its value.
		currentSceneName = "";
		currentSceneTitleName = "非实验室场景";
		currentSceneNotesName = "Notes_FangTi";
		currentSceneType = "Non";
		strTitleNameDatas = "";
		titleNamePY = "";
		isCameraInit = false;
		isMouseCtrlButton = false;
		iValidCount = 0;
		mouseState = MouseState.MouseNone;
		isMouseSelected = false;
		lastSelectedGmeObjName = "";
		isPanelControlDown = false;
		gmePanelControlDown = null;
		isShowingDialog = false;
		ObjNameNO = 0;
		QJXBtnNO = 0;
		menuLabObject = null;
		isUnlocked = false;
		isFreeze = false;
		environmentQiTi = "Air – 空气";
		tranCtrls.Clear ();
		labObjs.Clear ();
		Players.Clear ();
		PlayerControllers.Clear ();
	}

	/// <summary>
	/// 根据gmeObj 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static TranslateControl FindTCByGameObject(GameObject gme)
	{
		// Linear scan by Unity object identity; returns the first control bound to gme, or null
		// when none is.
		foreach (TranslateControl tc in tranCtrls)
		{
			if (tc.gameObject == gme)
			{
				return tc;	
			}
		}
		return null;
	}

	/// <summary>
	/// 根据gmeObj 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LabObject FindLabObjectByGameObject(GameObject tmpGme)
	{
		// First match in labObjs order wins; null when tmpGme belongs to no registered object,
		// which AddLinkTos checks before using the result.
		foreach(LabObject item in labObjs)
		{
			if(item.gmeObj == tmpGme)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// 根据name 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LabObject FindLabObjectByName(string name)
	{
		// Exact, case-sensitive comparison; if two objects share a name, the one earlier in
		// labObjs is returned.
		foreach (LabObject item in labObjs)
		{
			if (item.name == name)
			{
				return item;
			}
		}
		return null;
	}
	/// <summary>
	/// 根据name 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LabObject FindLabObjectByNameSW(string nameSW)
	{
		// Prefix match in list order: with "Beaker10" stored before "Beaker1", asking for
		// "Beaker1" returns "Beaker10". An empty prefix matches the first object in the list.
		foreach (LabObject item in labObjs)
		{
			if (item.name.StartsWith(nameSW))
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// 根据guid 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LabObject FindLabObjectByGuid(string guid)
	{
		// Guids are the link keys: every LinkedTo.guid and LinkedBy.linkByGuid is resolved through
		// here, so a null result means the partner is no longer in labObjs.
		foreach (LabObject item in labObjs)
		{
			if (item.guid == guid)
			{
				return item;
			}
		}
		return null;
	}


	/// <summary>
	/// 查询任何gmeobject的根节点
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static GameObject GetRootGameObjectFormChild(GameObject child, int type = 1)
	{
		// Type 1 climbs to the scene root; type 2 also stops at the first ancestor, or child
		// itself, tagged Key_PlayerControl; any other type returns null. The root test comes
		// first, so a top-level object is returned under either type whatever its tag.
		if (type == 2)
		{
			if (child.transform.parent == null)
			{
				return child;
			}
			if (child.tag == "Key_PlayerControl")
			{
				return child;
			}
			return GetRootGameObjectFormChild(child.transform.parent.gameObject, type);
		}
		if (type == 1)
		{
			if (child.transform.parent == null)
			{
				return child;
			}
			return GetRootGameObjectFormChild(child.transform.parent.gameObject, type);
		}
		return null;
	}

	/// <summary>
	/// 根据name 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static GameObject GetChildGameObjectStartsWith(GameObject fatherGmeObj, string startsWith)
	{
		// Depth-first, pre-order: each child is tested and then its whole subtree searched before
		// the next sibling, so a matching grandchild under the first child wins over a matching
		// second child. fatherGmeObj itself is never tested, and the result is null when nothing
		// matches.
		GameObject gmeChild = null;
		GameObject gmeResult = null;
		foreach (Transform child in fatherGmeObj.transform)
		{
			if (child.gameObject.name.StartsWith(startsWith))
			{
				gmeResult = child.gameObject;
				break;
			}
			gmeChild = GetChildGameObjectStartsWith(child.gameObject, startsWith);
			if (gmeChild != null)
			{
				gmeResult = gmeChild;
				break;
			}
		}
		return gmeResult;
	}

	/// <summary>
	/// 根据name 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LinkedBy FindLinkedByByLinkNameSW(LabObject labObj, string linkNameSW)
	{
		// Matches linkNameSW only, not linkType; the first LinkedBy with that name is returned.
		foreach (LinkedBy linkedBy in labObj.linkedBys)
		{
			if (linkedBy.linkNameSW == linkNameSW)
			{
				return linkedBy;
			}
		}
		return null;
	}

	/// <summary>
	/// 根据name 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LinkedTo FindLinkedToByType(LabObject labObj, string linkType)
	{
		// Returns the first LinkedTo of the type; an object can hold several links of one type,
		// and the later ones are not reachable through this call.
		foreach (LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType == linkType)
			{
				return linkedTo;
			}
		}
		return null;
	}

	/// <summary>
	/// 根据name 查询
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LinkByProperty FindLinkByPropertyBylinkNameSW(LabObject labObj, string linkNameSW)
	{
		// Matches linkNameSW only and returns the first declared property with it, or null.
		foreach (LinkByProperty linkByProperty in labObj.linkByPropertys)
		{
			if (linkByProperty.linkNameSW == linkNameSW)
			{
				return linkByProperty;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads linkedTo.linkToProperty.linkNameSW, so every LinkedTo must already carry its property,
	/// for example after UpdateLinkedProperty on loaded data.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LinkedTo FindLinkedToByLinkToPropertyLinkNameSW(LabObject labObj, string linkNameSW)
	{
		foreach (LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkToProperty.linkNameSW == linkNameSW)
			{
				return linkedTo;
			}
		}
		return null;
	}

	/// <summary>
	/// Declaration order in linkToPropertys decides between properties that share a linkType.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LinkToProperty FindLinkedToPropertyByType(LabObject labObj, string linkType)
	{
		foreach (LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			if (linkToProperty.linkType == linkType)
			{
				return linkToProperty;
			}
		}
		return null;
	}

	/// <summary>
	/// Restores the two property references a LinkedTo does not keep when saved, since
	/// LinkedTo.Save writes only names, guid, offsets and isNew. The own-side property is matched
	/// on linkType alone, first match wins; the partner-side one must match both linkType and
	/// linkNameSW. When nothing matches, the reference already held is left unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static void UpdateLinkedProperty(LabObject labObj)
	{
		LabObject tmpLabObj;
		foreach(LinkedTo linkedTo in labObj.linkedTos)
		{
			foreach(LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if(linkedTo.linkType == linkToProperty.linkType)
				{
					linkedTo.linkToProperty = linkToProperty;
					break;
				}
			}	
			// A link whose partner is gone (FindLabObjectByGuid returns null) keeps its old linkByProperty.
			tmpLabObj = FindLabObjectByGuid(linkedTo.guid);
			if(tmpLabObj == null)
			{
				continue;
			}
			foreach(LinkByProperty linkByProperty in tmpLabObj.linkByPropertys)
			{
				if((linkedTo.linkType == linkByProperty.linkType) && (linkedTo.linkNameSW == linkByProperty.linkNameSW))
				{
					linkedTo.linkByProperty = linkByProperty;
					break;
				}	
			}	
		}
	}

	//延迟处理
	[MethodImpl(MethodImplOptions.NoInlining)]public static void LateFixedPositionForLink(LabObject labObj)
	{
		// Depth-first: each partner not yet flagged is first brought up to date through its own
		// links, flagged, and sent UpdatePosition, and labObj is then sent UpdatePosition once per
		// link, so an object with three links gets three messages. Only partners are flagged and
		// nothing here clears isUpdatedLinkTosPosition. SendMessage defaults to RequireReceiver,
		// so an object without an UpdatePosition method logs an error.
		LabObject tmpLabObj;
		foreach(LinkedTo linkedTo in labObj.linkedTos)
		{
			tmpLabObj = Lab3D.FindLabObjectByGuid(linkedTo.guid);
			if((tmpLabObj != null) && (tmpLabObj.isUpdatedLinkTosPosition == false))
			{
				LateFixedPositionForLink(tmpLabObj);
				tmpLabObj.isUpdatedLinkTosPosition = true;
				tmpLabObj.gmeObj.SendMessage("UpdatePosition");
			}
			labObj.gmeObj.SendMessage("UpdatePosition");
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void UpdateLinkTos(LabObject labObj)
	{
		// With the mouse down, only an object on the Ignore Raycast layer or selected for player
		// control, and already holding links, is relinked: every link, strong ones included, is
		// dropped, searched again and given a new offset. With the mouse up, new links are only
		// added beside the existing ones. Any other mouseState value does nothing.
		if(mouseState == MouseState.MouseDown)
		{
			if((labObj.gmeObj.layer != LayerMask.NameToLayer("Ignore Raycast")) && (labObj.isPlayerControlSelected == false))
			{
				return;
			}
			if(labObj.linkedTos.Count == 0)
			{
				return;
			}
			// Strong links are dropped too; a surviving link would make AddLinkTos skip its
			// property and, through its one-link gate, every non-BuJian property.
			RemoveLinkTos(labObj, true);
			AddLinkTos(labObj);
			FixLinkTosPosition(labObj);
		}
		else if(mouseState == MouseState.MouseNone)
		{
			AddLinkTos(labObj);
			FixLinkTosPosition(labObj);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void RemoveLinkTosByLinkToProperty(LabObject labObj, LinkToProperty linkToProperty)
	{
		// Deletes every link made through the given property, matched by reference, along with the
		// partner's mirror LinkedBy that names labObj's guid and this property's linkNameSW (first
		// such entry only). Unlike RemoveLinkTos it leaves the Rigidbody alone.
		int iTotal;
		LinkedTo linkedTo;
		if(labObj.linkedTos.Count <= 0)
		{
			return;
		}
		iTotal = labObj.linkedTos.Count;
		for(int i = 0; i < iTotal; i++)
		{
			linkedTo = labObj.linkedTos[i];
			if(linkedTo.linkToProperty != linkToProperty)
			{
				continue;
			}
			LabObject tmpLabObj = FindLabObjectByGuid(linkedTo.guid);
			if(tmpLabObj != null)
			{
				foreach(LinkedBy linkedBy in tmpLabObj.linkedBys)
				{
					if(linkedBy.linkByGuid != labObj.guid)
					{
						continue;
					}
					if(linkedBy.linkByNameSW != linkedTo.linkToProperty.linkNameSW)
					{
						continue;
					}
					tmpLabObj.linkedBys.Remove(linkedBy);
					break;
				}
			}
			// Removing shifts the next entry into slot i, so i and iTotal both step back; with
			// three links where the first matches, index 0 is checked again and the loop ends
			// after two more checks.
			labObj.linkedTos.Remove(linkedTo);
			i--;
			iTotal--;
		}		
	}

	/// <summary>
	/// Drops links as RemoveLinkTosByLinkToProperty does but selects by strength: with
	/// isClearStrong false, links whose property isStrong stay. Each removed LinkedTo takes the
	/// first partner LinkedBy naming labObj's guid and this property's linkNameSW. After the loop a
	/// Rigidbody, if present, gets isKinematic back from labObj.isKinematic; an empty linkedTos
	/// returns early and the Rigidbody is not touched.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static void RemoveLinkTos(LabObject labObj, bool isClearStrong)
	{
		int iTotal;
		LinkedTo linkedTo;
		if(labObj.linkedTos.Count <= 0)
		{
			return;
		}
		iTotal = labObj.linkedTos.Count;
		for(int i = 0; i < iTotal; i++)
		{
			linkedTo = labObj.linkedTos[i];
			// Reads linkToProperty.isStrong, so each link must carry its property object before
			// this runs.
			if((linkedTo.linkToProperty.isStrong == true)&&(isClearStrong == false)) 
			{
				continue;
			}
			LabObject tmpLabObj = FindLabObjectByGuid(linkedTo.guid);
			if(tmpLabObj != null)
			{
				foreach(LinkedBy linkedBy in tmpLabObj.linkedBys)
				{
					if(linkedBy.linkByGuid != labObj.guid)
					{
						continue;
					}
					if(linkedBy.linkByNameSW != linkedTo.linkToProperty.linkNameSW)
					{
						continue;
					}
					tmpLabObj.linkedBys.Remove(linkedBy);
					break;
				}
			}
			labObj.linkedTos.Remove(linkedTo);
			i--;
			iTotal--;
		}
		if(labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void RemoveAllLinkeds()
	{
		// Clears both halves on every registered object without touching Rigidbodies or positions;
		// the declared properties remain, so a later AddLinkTos can rebuild the links.
		foreach(LabObject labObj in labObjs)
		{
			labObj.linkedBys.Clear();
			labObj.linkedTos.Clear();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static string AddLinkTos(LabObject labObj)
	{
		// Returns "" on every path, so the string carries no result; an object declaring no
		// LinkToProperty gets no links.
		if(labObj.linkToPropertys.Count == 0)
		{
			return "";
		}
		foreach(LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			bool isLinkTosIsCheck;
			bool isLinkedToCanLinkBuJian;
			isLinkTosIsCheck = false;
			isLinkedToCanLinkBuJian = false;
			// Unless the name starts with Panel_Tools_TC1, an object that already holds links
			// searches only with BuJian properties. A single BuJian link does not count: one
			// BuJian link leaves all properties open, while one other link, or two or more links
			// of which one is BuJian, close all but BuJian. Links formed earlier in this loop
			// count too, so a non-BuJian link made by one property closes later non-BuJian
			// properties in the same call.
			if(!labObj.name.StartsWith("Panel_Tools_TC1"))
			{
				foreach(LinkedTo linkedTo in labObj.linkedTos)
				{
					if(linkedTo.linkType == "BuJian")
					{
						isLinkedToCanLinkBuJian = true;
						break;
					}
				}
				if(
					(labObj.linkedTos.Count > 0 && isLinkedToCanLinkBuJian == false) ||
					(labObj.linkedTos.Count > 1 && isLinkedToCanLinkBuJian == true)
				)
				{
					isLinkTosIsCheck = true;
				}
				if(isLinkTosIsCheck && linkToProperty.linkType != "BuJian")
				{
					continue;
				}
			}
			// A property already used by any link is not searched again, which keeps repeated
			// calls from adding the same link twice.
			isLinkTosIsCheck = false;
			foreach(LinkedTo linkedTo in labObj.linkedTos)
			{
				if(linkedTo.linkToProperty == linkToProperty)
				{
					isLinkTosIsCheck = true;
					break;
				}
			}
			if(isLinkTosIsCheck == false)
			{
				// Trigger search: each collider in gmeLinkByColliders whose name contains
				// "LinkByCollider_" + linkType + "#", e.g. "LinkByCollider_BuJian#", leads to the
				// object owning its root transform. That object's first enabled LinkByProperty of
				// the same type with a free slot takes the link, and each matching collider can
				// add one link.
				if(linkToProperty.isCheckByColliderTrigger)
				{
					for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
					{
						if (labObj.gmeLinkByColliders[i].name.IndexOf("LinkByCollider_" + linkToProperty.linkType + "#") != -1)
						{
							LabObject labObjHit = FindLabObjectByGameObject(GetRootGameObjectFormChild(labObj.gmeLinkByColliders[i], 1));
							if (labObjHit != null)
							{
								foreach (LinkByProperty linkByProperty in labObjHit.linkByPropertys)
								{
									if (linkToProperty.linkType == linkByProperty.linkType && linkByProperty.isEnable && linkToProperty.isEnable)
									{
										// Occupancy is the number of LinkedBy entries with the
										// same type and name, so a maxLinkCount of 0 accepts
										// nothing and 1 accepts a single linker.
										int iTotal = 0;
										foreach (LinkedBy linkedBy in labObjHit.linkedBys)
										{
											if (linkByProperty.linkType == linkedBy.linkType && linkByProperty.linkNameSW == linkedBy.linkNameSW)
											{
												iTotal++;
											}
										}
										if (iTotal < linkByProperty.maxLinkCount)
										{
											// Both halves are written together: the LinkedTo on
											// the linker is marked isNew so FixLinkTosPosition
											// computes its offset, and the LinkedBy on the partner
											// names the linker's guid and property name, the keys
											// the Remove methods match on.
											LinkedTo linkedTo = new LinkedTo();
											linkedTo.linkType = linkByProperty.linkType;
											linkedTo.guid = labObjHit.guid;
											linkedTo.linkNameSW = linkByProperty.linkNameSW;
											linkedTo.linkByProperty = linkByProperty;
											linkedTo.linkToProperty = linkToProperty;
											linkedTo.isNew = true;
											labObj.linkedTos.Add(linkedTo);

											LinkedBy linkedBy = new LinkedBy();
											linkedBy.linkType = linkedTo.linkType;
											linkedBy.linkNameSW = linkedTo.linkNameSW;
											linkedBy.linkByNameSW = linkToProperty.linkNameSW;
											linkedBy.linkByGuid = labObj.guid;
											labObjHit.linkedBys.Add(linkedBy);
											break;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// Position search over every other object: a LinkByProperty qualifies when the
					// types match, both sides are enabled, it has a free slot and the linker's
					// point lies strictly inside its window on all three axes.
					foreach (LabObject labObjTarget in labObjs)
					{
						if (labObjTarget.guid != labObj.guid)
						{
							foreach (LinkByProperty linkByProperty in labObjTarget.linkByPropertys)
							{
								if (linkToProperty.linkType == linkByProperty.linkType && linkByProperty.isEnable && linkToProperty.isEnable)
								{
									int iTotal = 0;
									foreach (LinkedBy linkedBy in labObjTarget.linkedBys)
									{
										if (linkByProperty.linkType == linkedBy.linkType && linkByProperty.linkNameSW == linkedBy.linkNameSW)
										{
											iTotal++;
										}
									}
									if (iTotal < linkByProperty.maxLinkCount)
									{
										// On each axis the window is the partner's position plus
										// its range, widened by the linker's _range; e.g. x 1.0
										// with rangeMin.x −0.1, rangeMax.x 0.1, _rangeMin.x −0.05
										// and _rangeMax.x 0.05 accepts 0.85 < x < 1.15, and
										// exactly 1.15 is rejected.
										if (linkToProperty.position.x > linkByProperty.position.x + linkByProperty.rangeMin.x + linkToProperty._rangeMin.x &&
											linkToProperty.position.x < linkByProperty.position.x + linkByProperty.rangeMax.x + linkToProperty._rangeMax.x &&
											linkToProperty.position.y > linkByProperty.position.y + linkByProperty.rangeMin.y + linkToProperty._rangeMin.y &&
											linkToProperty.position.y < linkByProperty.position.y + linkByProperty.rangeMax.y + linkToProperty._rangeMax.y &&
											linkToProperty.position.z > linkByProperty.position.z + linkByProperty.rangeMin.z + linkToProperty._rangeMin.z &&
											linkToProperty.position.z < linkByProperty.position.z + linkByProperty.rangeMax.z + linkToProperty._rangeMax.z)
										{
											LinkedTo linkedTo = new LinkedTo();
											linkedTo.linkType = linkByProperty.linkType;
											linkedTo.guid = labObjTarget.guid;
											linkedTo.linkNameSW = linkByProperty.linkNameSW;
											linkedTo.linkByProperty = linkByProperty;
											linkedTo.linkToProperty = linkToProperty;
											linkedTo.isNew = true;
											labObj.linkedTos.Add(linkedTo);

											LinkedBy linkedBy = new LinkedBy();
											linkedBy.linkType = linkedTo.linkType;
											linkedBy.linkNameSW = linkedTo.linkNameSW;
											linkedBy.linkByNameSW = linkToProperty.linkNameSW;
											linkedBy.linkByGuid = labObj.guid;
											labObjTarget.linkedBys.Add(linkedBy);
											// Stops at the first fitting property of this target
											// but goes on to later targets, so one property can
											// link to several objects in one pass.
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return "";
	}

	//调整位置
	[MethodImpl(MethodImplOptions.NoInlining)]public static void FixLinkTosPosition(LabObject labObj)
	{
		// Turns each new link into a stored offset: the linker's point and the partner's point are
		// moved into labObj's local space, the linker's point is set or clamped per axis by
		// xRevType, yRevType and zRevType, optionally pulled onto a circle of radius ry in the
		// local x-z plane, and then taken back to world space. Links with isNew false are skipped,
		// so each offset is computed once.
		LinkToProperty linkToProperty;
		LinkByProperty linkByProperty;
		foreach(LinkedTo linkedTo in labObj.linkedTos)
		{
			if(linkedTo.isNew == false)
			{
				continue;
			}
			linkToProperty = linkedTo.linkToProperty;
			linkByProperty = linkedTo.linkByProperty;
			Vector3 vect3CheckPoint = labObj.gmeObj.transform.InverseTransformPoint(linkToProperty.position);
			Vector3 vect3Origin = vect3CheckPoint;
			//偏移量
			Vector3 vect3XZ = labObj.gmeObj.transform.InverseTransformPoint(linkByProperty.position);

			if(linkToProperty.xRevType == RevType.DingDian)
			{
				// DingDian ignores where the point was: x becomes the partner's x plus rangeMin.x,
				// and rangeMax.x plays no part.
				vect3CheckPoint = new Vector3(vect3XZ.x + linkToProperty.rangeMin.x, vect3CheckPoint.y, vect3CheckPoint.z);
			}
			else if(linkToProperty.xRevType == RevType.HuaDong)
			{
				// HuaDong clamps the offset from the partner: with local x 0.5, partner x 0.2 and
				// range −0.1..0.2, the offset 0.3 exceeds 0.2, so x becomes 0.4; an offset inside
				// the range is left alone.
				if(vect3CheckPoint.x - vect3XZ.x < linkToProperty.rangeMin.x)
				{
					vect3CheckPoint = new Vector3(vect3XZ.x + linkToProperty.rangeMin.x, vect3CheckPoint.y, vect3CheckPoint.z);
				}
				else if(vect3CheckPoint.x - vect3XZ.x > linkToProperty.rangeMax.x)
				{
					vect3CheckPoint = new Vector3(vect3XZ.x + linkToProperty.rangeMax.x, vect3CheckPoint.y, vect3CheckPoint.z);
				}
			}
			if(linkToProperty.yRevType == RevType.DingDian)
			{
				vect3CheckPoint = new Vector3(vect3CheckPoint.x, vect3XZ.y + linkToProperty.rangeMin.y, vect3CheckPoint.z);
			}
			else if(linkToProperty.yRevType == RevType.HuaDong)
			{
				if(vect3CheckPoint.y - vect3XZ.y < linkToProperty.rangeMin.y)
				{
					vect3CheckPoint = new Vector3(vect3CheckPoint.x, vect3XZ.y + linkToProperty.rangeMin.y, vect3CheckPoint.z);
				}
				else if(vect3CheckPoint.y - vect3XZ.y > linkToProperty.rangeMax.y)
				{
					vect3CheckPoint = new Vector3(vect3CheckPoint.x, vect3XZ.y + linkToProperty.rangeMax.y, vect3CheckPoint.z);
				}
			}
			if(linkToProperty.zRevType == RevType.DingDian)
			{
				vect3CheckPoint = new Vector3(vect3CheckPoint.x, vect3CheckPoint.y, vect3XZ.z + linkToProperty.rangeMin.z);
			}
			else if(linkToProperty.zRevType == RevType.HuaDong)
			{
				if(vect3CheckPoint.z - vect3XZ.z < linkToProperty.rangeMin.z)
				{
					vect3CheckPoint = new Vector3(vect3CheckPoint.x, vect3CheckPoint.y, vect3XZ.z + linkToProperty.rangeMin.z);
				}
				else if(vect3CheckPoint.z - vect3XZ.z > linkToProperty.rangeMax.z)
				{
					vect3CheckPoint = new Vector3(vect3CheckPoint.x, vect3CheckPoint.y, vect3XZ.z + linkToProperty.rangeMax.z);
				}
			}
			// With ryRevType 1 the radius is measured from the unclamped point, and when its x-z
			// distance from the partner exceeds ry the point is moved to distance ry along the
			// same heading, replacing any x and z set above while y keeps its adjusted value. E.g.
			// an offset of (3, 4) gives r = 5, so an ry of 2.5 moves the point and an ry of 6
			// leaves it.
			if(linkToProperty.ryRevType == 1)
			{
				float fx = vect3Origin.x;
				float fy = vect3Origin.z;

				float px = vect3XZ.x;
				float py = vect3XZ.z;
				
				float r = Mathf.Sqrt((fx - px)*(fx - px) + (fy - py)*(fy - py));
				if(r > linkToProperty.ry)
				{
					float a = Math3D.XYToRad(fx - px, fy - py );
					vect3CheckPoint = new Vector3(px + linkToProperty.ry * Mathf.Cos(a), vect3CheckPoint.y, py + linkToProperty.ry * Mathf.Sin(a));
				}
			}
			// Stored in world space as the gap from the partner's link point, so it reflects
			// labObj's orientation at the moment the link was made; clearing isNew keeps later
			// calls from recomputing it.
			linkedTo.relativePosition = labObj.gmeObj.transform.TransformPoint(vect3CheckPoint) - linkByProperty.position;
			linkedTo.isNew = false;
		}
	}

	/// <summary>
	/// Appends a BuJian link point named by name at position (0, 0, 0), free in x and y, with z set
	/// to the partner's z (DingDian with rangeMin.z 0). Returns the same labObj so calls can be
	/// chained; nothing is linked until AddLinkTos runs.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static LabObject AddTCBoxA(LabObject labObj, string name)
	{
		LinkToProperty linkToProperty;
		//连接容器
		linkToProperty = new LinkToProperty();
		linkToProperty.linkType = "BuJian";
		linkToProperty.linkNameSW = name;
		linkToProperty.position = new Vector3(0,0,0);

		linkToProperty.xRevType = 0;
		linkToProperty.yRevType = 0;
		linkToProperty.zRevType = RevType.DingDian;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkToProperty);
		return labObj;
	}

	//角度转换
	[MethodImpl(MethodImplOptions.NoInlining)]public static void FixPosition(LabObject labObj)
	{
		// Clamps labObj's world position and Euler angles to its limits and writes them back; a
		// null labObj is ignored. On each position axis LIMIT_FIXED pins the value to
		// limitMinPosition and LIMIT_INTERVAL clamps it into limitMin..limitMax, and either case
		// zeroes that velocity component so the body does not keep moving into the limit.
		if(labObj == null)
		{
			return;
		}
		float x,y,z,ax,ay,az,vx,vy,vz;
		Rigidbody rg = null;
		vx = 0;
		vy = 0;
		vz = 0;
		// isRigidbody must only be true when a Rigidbody is attached, because rg is used below
		// without a null check.
		if(labObj.isRigidbody)
		{
			rg = labObj.gmeObj.GetComponent<Rigidbody>();
		}
		x = labObj.gmeObj.transform.position.x;
		y = labObj.gmeObj.transform.position.y;
		z = labObj.gmeObj.transform.position.z;
		if(labObj.isRigidbody)
		{
			vx = rg.velocity.x;
			vy = rg.velocity.y;
			vz = rg.velocity.z;
		}
		ax = labObj.gmeObj.transform.eulerAngles.x;
		ay = labObj.gmeObj.transform.eulerAngles.y;
		az = labObj.gmeObj.transform.eulerAngles.z;
		{
			if(ax < 0) 
			{
				ax += 360;	
			}	
			if(ay < 0) 
			{
				ay += 360;	
			}
			if(az < 0) 
			{
				az += 360;	
			}	
		}
		//主体移动 界限检查
		{
			if (labObj.limitPXType == ConstLimit.LIMIT_FIXED)
			{
				x = labObj.limitMinPosition.x;
				vx = 0;
			}
			else if (labObj.limitPXType == ConstLimit.LIMIT_INTERVAL)
			{
				if (x < labObj.limitMinPosition.x)
				{
					x = labObj.limitMinPosition.x;
					vx = 0;
				}
				if (x > labObj.limitMaxPosition.x)
				{
					x = labObj.limitMaxPosition.x;
					vx = 0;
				}
			}
			if (labObj.limitPYType == ConstLimit.LIMIT_FIXED)
			{
				y = labObj.limitMinPosition.y;
				vy = 0;
			}
			else if (labObj.limitPYType == ConstLimit.LIMIT_INTERVAL)
			{
				if (y < labObj.limitMinPosition.y)
				{
					y = labObj.limitMinPosition.y;
					vy = 0;
				}
				if (y > labObj.limitMaxPosition.y)
				{
					y = labObj.limitMaxPosition.y;
					vy = 0;
				}
			}
			if (labObj.limitPZType == ConstLimit.LIMIT_FIXED)
			{
				z = labObj.limitMinPosition.z;
				vz = 0;
			}
			else if (labObj.limitPZType == ConstLimit.LIMIT_INTERVAL)
			{
				if (z < labObj.limitMinPosition.z)
				{
					z = labObj.limitMinPosition.z;
					vz = 0;
				}
				if (z > labObj.limitMaxPosition.z)
				{
					z = labObj.limitMaxPosition.z;
					vz = 0;
				}
			}
		}

		//主体旋转 界限检查
		{
			// Angles are compared as eulerAngles reports them, in 0..360, so limits must use that
			// range: a tilt of −10° reads as 350, and an interval of −15..15 would clamp it to 15.
			// Rotation limits leave angular velocity alone.
			if(labObj.limitEXType == ConstLimit.LIMIT_FIXED)
			{
				ax = labObj.limitMinEulerAngles.x;
			}
			else if(labObj.limitEXType == ConstLimit.LIMIT_INTERVAL)
			{
				if(ax < labObj.limitMinEulerAngles.x)
				{
					ax = labObj.limitMinEulerAngles.x;
				}
				if(ax > labObj.limitMaxEulerAngles.x)
				{
					ax = labObj.limitMaxEulerAngles.x;
				}
			}
		}
		{
			if(labObj.limitEYType == ConstLimit.LIMIT_FIXED)
			{
				ay = labObj.limitMinEulerAngles.y;
			}
			else if(labObj.limitEYType == ConstLimit.LIMIT_INTERVAL)
			{
				if(ay < labObj.limitMinEulerAngles.y)
				{
					ay = labObj.limitMinEulerAngles.y;
				}
				if(ay > labObj.limitMaxEulerAngles.y)
				{
					ay = labObj.limitMaxEulerAngles.y;
				}
			}
		}
		{
			if(labObj.limitEZType == ConstLimit.LIMIT_FIXED)
			{
				az = labObj.limitMinEulerAngles.z;
			}
			else if(labObj.limitEZType == ConstLimit.LIMIT_INTERVAL)
			{
				if(az < labObj.limitMinEulerAngles.z)
				{
					az = labObj.limitMinEulerAngles.z;
				}
				if(az > labObj.limitMaxEulerAngles.z)
				{
					az = labObj.limitMaxEulerAngles.z;
				}
			}
		}

		// Rotation is rebuilt from the clamped angles by resetting to identity and applying
		// Rotate, which from identity gives the same orientation as Quaternion.Euler.
		labObj.gmeObj.transform.position = new Vector3(x,y,z);
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(new Vector3(ax,ay,az));
		// The Rigidbody receives the same position and the adjusted velocity, so the physics body
		// and the transform agree.
		if(labObj.isRigidbody)
		{
			rg.position = new Vector3(x,y,z);
			rg.velocity = new Vector3(vx,vy,vz);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void FixVelocity(LabObject labObj)
	{
		// Runs only when labObj's name equals its GameObject's name and a Rigidbody is attached.
		// Linear and angular velocity are clamped per axis with FixPosition's LIMIT_FIXED and
		// LIMIT_INTERVAL rules, limitMinVelocity giving the pinned value; position is not touched.
		if((labObj.name != labObj.gmeObj.name)||(labObj.gmeObj.GetComponent<Rigidbody>() == null))
		{
			return;
		}
		Rigidbody rg;
		float x,y,z,avx,avy,avz;
		rg = labObj.gmeObj.GetComponent<Rigidbody>();
		x = rg.velocity.x;
		y = rg.velocity.y;
		z = rg.velocity.z;
		avx = rg.angularVelocity.x;
		avy = rg.angularVelocity.y;
		avz = rg.angularVelocity.z;

		// E.g. LIMIT_FIXED with limitMinVelocity.y 0 stops all vertical motion, while
		// LIMIT_INTERVAL with −2..2 turns a fall at −5 into −2.
		if(labObj.limitVXType == ConstLimit.LIMIT_FIXED)
		{
			x = labObj.limitMinVelocity.x;
		}
		else if(labObj.limitVXType == ConstLimit.LIMIT_INTERVAL)
		{
			if(x < labObj.limitMinVelocity.x)
			{
				x = labObj.limitMinVelocity.x;
			}
			if(x > labObj.limitMaxVelocity.x)
			{
				x = labObj.limitMaxVelocity.x;
			}
		}
		if(labObj.limitVYType == ConstLimit.LIMIT_FIXED)
		{
			y = labObj.limitMinVelocity.y;
		}
		else if(labObj.limitVYType == ConstLimit.LIMIT_INTERVAL)
		{
			if(y < labObj.limitMinVelocity.y)
			{
				y = labObj.limitMinVelocity.y;
			}
			if(y > labObj.limitMaxVelocity.y)
			{
				y = labObj.limitMaxVelocity.y;
			}
		}
		if(labObj.limitVZType == ConstLimit.LIMIT_FIXED)
		{
			z = labObj.limitMinVelocity.z;
		}
		else if(labObj.limitVZType == ConstLimit.LIMIT_INTERVAL)
		{
			if(z < labObj.limitMinVelocity.z)
			{
				z = labObj.limitMinVelocity.z;
			}
			if(z > labObj.limitMaxVelocity.z)
			{
				z = labObj.limitMaxVelocity.z;
			}
		}
		if(labObj.limitAVXType == ConstLimit.LIMIT_FIXED)
		{
			avx = labObj.limitMinAngleVelocity.x;
		}
		else if(labObj.limitAVXType == ConstLimit.LIMIT_INTERVAL)
		{
			if(avx < labObj.limitMinAngleVelocity.x)
			{
				avx = labObj.limitMinAngleVelocity.x;
			}
			if(avx > labObj.limitMaxAngleVelocity.x)
			{
				avx = labObj.limitMaxAngleVelocity.x;
			}
		}
		if(labObj.limitAVYType == ConstLimit.LIMIT_FIXED)
		{
			avy = labObj.limitMinAngleVelocity.y;
		}
		else if(labObj.limitAVYType == ConstLimit.LIMIT_INTERVAL)
		{
			if(avy < labObj.limitMinAngleVelocity.y)
			{
				avy = labObj.limitMinAngleVelocity.y;
			}
			if(avy > labObj.limitMaxAngleVelocity.y)
			{
				avy = labObj.limitMaxAngleVelocity.y;
			}
		}
		if(labObj.limitAVZType == ConstLimit.LIMIT_FIXED)
		{
			avz = labObj.limitMinAngleVelocity.z;
		}
		else if(labObj.limitAVZType == ConstLimit.LIMIT_INTERVAL)
		{
			if(avz < labObj.limitMinAngleVelocity.z)
			{
				avz = labObj.limitMinAngleVelocity.z;
			}
			if(avz > labObj.limitMaxAngleVelocity.z)
			{
				avz = labObj.limitMaxAngleVelocity.z;
			}
		}

		rg.velocity = new Vector3(x,y,z);
		rg.angularVelocity = new Vector3(avx,avy,avz);
	}

	/// <summary>
	/// Pushes apart overlapping objects marked isSeparateXZ, checking each pair once (B later than
	/// A in labObjs) by collider bounds. Each step moves A 0.001 away from B and B 0.001 away from
	/// A along the horizontal line between the bounds centres, so the gap grows 0.002 per step and
	/// y never changes. An object on the Ignore Raycast layer while the mouse is down is held
	/// still, and its partner moves alone.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]public static void SeparateGmeObjXZ()
	{
		LabObject labObjA,labObjB;
		int iA;
		int iB;
		int countSame;
		Bounds bdsA,bdsB;
		float fRadView;
		float xA,zA,xB,zB;
		countSame = 0;
		iA = 0;
		while(iA < labObjs.Count - 1)
		{
			if(labObjs[iA].isSeparateXZ)
			{
				labObjA = labObjs[iA];
				//获取A的位置
				if(labObjA.gmeObj.GetComponent<Collider>() != null)
				{
					iB = iA + 1;
					while(iB < labObjs.Count)
					{
						if(labObjs[iB].isSeparateXZ)
						{
							labObjB = labObjs[iB];
							//获取B的位置
							if(labObjB.gmeObj.GetComponent<Collider>() != null)
							{
								while(true)
								{
									// countSame is shared by all pairs and never reset, so one
									// call makes at most 101 push steps in total; reaching the cap
									// returns at once and leaves the remaining pairs unchecked.
									if(countSame > 100)
									{
										return;
									}
									bdsA = labObjA.gmeObj.GetComponent<Collider>().bounds;
									bdsB = labObjB.gmeObj.GetComponent<Collider>().bounds;
									if(!bdsA.Intersects(bdsB))
									{ 
										break;
									}
									// Heading from A's centre to B's centre; both new positions
									// are measured from B's centre, so A moves by −0.001·cos,
									// −0.001·sin and B by +0.001·cos, +0.001·sin.
									fRadView = Math3D.XYToRad(bdsB.center.x - bdsA.center.x, bdsB.center.z - bdsA.center.z);
									xA =  bdsB.center.x - 0.001f * Mathf.Cos(fRadView);
									zA =  bdsB.center.z - 0.001f * Mathf.Sin(fRadView);
									xB =  bdsB.center.x + 0.001f * Mathf.Cos(fRadView);
									zB =  bdsB.center.z + 0.001f * Mathf.Sin(fRadView);
									if((labObjA.gmeObj.layer != LayerMask.NameToLayer("Ignore Raycast")) || (mouseState != MouseState.MouseDown))
									{
										labObjA.gmeObj.transform.position += new Vector3(xA - bdsB.center.x, 0, zA - bdsB.center.z);
									}
									if((labObjB.gmeObj.layer != LayerMask.NameToLayer("Ignore Raycast")) || (mouseState != MouseState.MouseDown))
									{
										labObjB.gmeObj.transform.position += new Vector3(xB - bdsB.center.x, 0, zB - bdsB.center.z);
									}
									countSame++;
								}
							}	
						}
						iB++;
					}
				}	
			}
			iA++;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void ShowWaringPanel(string strWaring)
	{
		// Needs an active __CanvasMain object carrying _CanvasMain_S, because GameObject.Find
		// skips inactive objects. Showing a panel that is already open only replaces the text and
		// restamps fTimeWaring with the current Time.time.
		_CanvasMain_S _canvasMain_S = GameObject.Find("__CanvasMain").GetComponent<_CanvasMain_S>();
		if(!_canvasMain_S.gmePanelWaring.activeSelf)
		{
			_canvasMain_S.gmePanelWaring.SetActive(true);
		}
		_canvasMain_S.fTimeWaring = Time.time;
		_canvasMain_S.textWaring.text = strWaring;
	}

	//取Child个数
	[MethodImpl(MethodImplOptions.NoInlining)]public static int GetChildCount(GameObject fatherGmeObj)
	{
		// Counts direct children whose own active flag is set; grandchildren are not counted, and
		// a child active itself under an inactive parent still counts, since activeSelf ignores
		// ancestors.
		int iResult = 0;
		foreach(Transform child in fatherGmeObj.transform)
		{
			if(child.gameObject.activeSelf)
			{
				iResult++;
			}
		}
		return iResult;
	}

	//界面文字（按编号取的隐藏字符串）
	public static string GetLangText(int id)
	{
		// Same numbered lookup as the two collider type names; the id alone selects the text.
		return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id);
	}

	//模态窗口
	[MethodImpl(MethodImplOptions.NoInlining)]public static int ShowMessageBox(string strTitle, string strMessage, int type, InputField inputFiled)
	{
		// Returns 0 on every path and does nothing while isShowingDialog is set; this method never
		// sets that flag. The box is built from the CanvasMessageBox resource only when no
		// instance exists, and the later Find relies on Unity's "(Clone)" suffix, so a renamed
		// instance would no longer be found.
		if(isShowingDialog)
		{
			return 0;
		}
		FindLabObjectByName(lastSelectedGmeObjName);
		if(GameObject.Find("CanvasMessageBox(Clone)") == null)
		{
			GameObject gmeFang;
			GameObject gmeTip = GameObject.Instantiate(Resources.Load("CanvasMessageBox"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
			gmeFang = GameObject.Find("CanvasForm");
			gmeTip.transform.SetParent(gmeFang.gameObject.transform);
			gmeTip.transform.localScale = new Vector3(1, 1, 1); 
			RectTransform rtf = gmeTip.GetComponent<RectTransform>();
			Rect rect = gmeFang.GetComponent<RectTransform>().rect;
			// Shifts the box left by half of CanvasForm's width; with a 1920-wide canvas it sits
			// at x −960 from its anchors.
			rtf.anchoredPosition = new Vector2(-rect.width / 2, 0);
		}

		_MessageBox_S _messageBox_S = GameObject.Find("CanvasMessageBox(Clone)").GetComponent<_MessageBox_S>();
		_messageBox_S.gmeTitle.GetComponent<Text>().text = strTitle;
		_messageBox_S.gmeMessage.GetComponent<Text>().text = strMessage;
		_messageBox_S.inputField = inputFiled;
		isMouseCtrlButton = true;
		return 0;
	}

	//模态窗口
	[MethodImpl(MethodImplOptions.NoInlining)]public static int ShowMessageBoxForClose(string strTitle, string strMessage, int type, InputField inputFiled)
	{
		// Works like ShowMessageBox but keeps its own instance named Key_ForClose, so a close
		// prompt and an ordinary message box can exist side by side and each call reuses the
		// matching one.
		if(isShowingDialog)
		{
			return 0;
		}
		FindLabObjectByName(lastSelectedGmeObjName);
		if(GameObject.Find("Key_ForClose") == null)
		{
			GameObject gmeFang;
			GameObject gmeTip = GameObject.Instantiate(Resources.Load("CanvasMessageBox"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
			gmeFang = GameObject.Find("CanvasForm");
			gmeTip.transform.SetParent(gmeFang.gameObject.transform);
			gmeTip.transform.localScale = new Vector3(1, 1, 1); 
			RectTransform rtf = gmeTip.GetComponent<RectTransform>();
			Rect rect = gmeFang.GetComponent<RectTransform>().rect;
			rtf.anchoredPosition = new Vector2(-rect.width / 2, 0);
			gmeTip.name = "Key_ForClose";
		}
		_MessageBox_S _messageBox_S = GameObject.Find("Key_ForClose").GetComponent<_MessageBox_S>();
		_messageBox_S.gmeTitle.GetComponent<Text>().text = strTitle;
		_messageBox_S.gmeMessage.GetComponent<Text>().text = strMessage;
		_messageBox_S.inputField = inputFiled;
		_messageBox_S.gameObject.name = "Key_ForClose";
		isMouseCtrlButton = true;
		return 0;
	}

	//固定系统中截屏操作 标记点 '|'
	[MethodImpl(MethodImplOptions.NoInlining)]public static void ScreenOperater()
	{
		GameObject gmeThumbnail;
		string strOld;
		int iHasStr;
		byte[] bytes;
		int iByte;
		string str;

		// Runs only once the call count reaches Screen.width / 50 and while no
		// Key_ForThumbnailFileName object exists; on a 1280-wide screen the 25th call is the first
		// to proceed. The 3D text from CameraMain_S is tipped 90° about x and given that name,
		// which stops later runs, and its text is rewritten from a list of '|'-separated numbers.
		iValidCount++;
		if(iValidCount < Screen.width/50)
		{
			return;
		}
		if(GameObject.Find("Key_ForThumbnailFileName") != null)
		{
			return;
		}
		gmeThumbnail = GameObject.Find("CameraMain").GetComponent<CameraMain_S>().Instantiate3DText();
		gmeThumbnail.transform.Rotate(90,0,0);
		gmeThumbnail.name = "Key_ForThumbnailFileName";
		strOld = gmeThumbnail.GetComponent<TextMesh>().text;
		//统计
		iHasStr = 1;
		for(int i = 0 ; i < strOld.Length; i++)
		{
			if(strOld.Substring(i, 1) == "|")
			{
				iHasStr++;
			}
		}
		bytes = new byte[iHasStr];
		iByte = 0;
		str = "";
		for(int i = 0 ; i < strOld.Length; i++)
		{
			if(strOld.Substring(i, 1) != "|")
			{
				str += strOld.Substring(i, 1);	
			}
			else
			{
				// Each number is reduced by its position before the cast to byte: "72|102" gives
				// 72 and 101. The cast wraps, so a result outside 0..255 keeps only its low byte.
				bytes[iByte] = (byte)(Int32.Parse(str) - iByte);
				str = "";
				iByte++;
			}
			// The last number has no trailing '|', so it is flushed when the final character is
			// reached.
			if(i == strOld.Length - 1)
			{
				bytes[iByte] = (byte)(Int32.Parse(str) - iByte);
				iByte++;
			}
		}
		// Encoding.Default depends on the runtime and platform, so bytes above 127 can decode to
		// different characters on different systems.
		gmeThumbnail.GetComponent<TextMesh>().text = System.Text.Encoding.Default.GetString(bytes);
	}

	//更新Editor 用
	[MethodImpl(MethodImplOptions.NoInlining)]public static void UpdatePlayerAndPlayerControl()
	{
		int i;
		GameObject [] gmeA;
		GameObject [] gmeB;
		// Besides refreshing the clock fields, rebuilds both lists from tag searches;
		// FindGameObjectsWithTag returns only active objects, so inactive ones drop out, and it
		// throws if a tag is not defined in the project.
		labDateTime = System.DateTime.Now;	
		iYear = labDateTime.Year;
		iMonth = labDateTime.Month;
		Players.Clear();
		gmeA = GameObject.FindGameObjectsWithTag("Key_Player");
		for(i = 0; i < gmeA.Length; i ++)
		{
			Players.Add(gmeA[i]);
		}	
		PlayerControllers.Clear();
		gmeB = GameObject.FindGameObjectsWithTag("Key_PlayerControl");
		for(i = 0; i < gmeB.Length; i ++)
		{
			PlayerControllers.Add(gmeB[i]);
		}
	}

	//Editor 用
	[MethodImpl(MethodImplOptions.NoInlining)]public static void DeleteLabObject(string labObjName)
	{
		// Children go first: each object whose parentName equals labObjName is deleted
		// recursively, and i steps back because that removal shifts later entries down. An unknown
		// name still loses its children before the method returns.
		for(int i = 0; i < labObjs.Count; i++)
		{
			if(labObjs[i].parentName == labObjName)
			{
				DeleteLabObject(labObjs[i].name);
				i--;
			}
		}
		LabObject labObj = FindLabObjectByName(labObjName);
		if(labObj == null)
		{
			return;
		}
		// Picks the chemistry type through ToString, so only objects whose ToString yields exactly
		// "LabObjectChem" reach the cast and have gmeLiuShui destroyed.
		if(labObj.ToString() == "LabObjectChem")
		{
			UnityEngine.Object.Destroy(((LabObjectChem)labObj).gmeLiuShui);
		}
		// Links are dropped, strong ones included, before destruction so no partner keeps a
		// LinkedBy pointing at the removed guid; a Basket_Chem_ZhouGai child is detached so
		// DestroyImmediate does not take it along.
		RemoveLinkTos(labObj, true);
		GameObject gmeZhouGai = Lab3D.GetChildGameObjectByName(labObj.gmeObj, "Basket_Chem_ZhouGai");
		if(gmeZhouGai != null)
		{
			gmeZhouGai.transform.SetParent(null);
		}
		tranCtrls.Remove(FindTCByGameObject(labObj.gmeObj));
		UnityEngine.Object.DestroyImmediate(labObj.gmeObj);
		labObjs.Remove(labObj);
		UpdatePlayerAndPlayerControl();
		// Every remaining object with a live GameObject re-runs UpdateLinkTos, so partners freed
		// by the deletion can link again.
		foreach(LabObject item in labObjs)
		{
			if(item.gmeObj != null)
			{
				UpdateLinkTos(item);
			}
		}
		Debug.Log("-更新了一次联动关系");
	}

	//层次选择处理
	[MethodImpl(MethodImplOptions.NoInlining)]public static void SetChildLayer(GameObject tmpGmeObj, string str)
	{
		// Only children tagged Key_Player are relayered, and the descent stops at any child
		// without that tag, so a tagged grandchild under an untagged child keeps its layer;
		// tmpGmeObj itself is not changed.
		foreach(Transform child in tmpGmeObj.transform)
		{
			if(child.gameObject.tag != "Key_Player")
			{
				continue;
			}
			child.gameObject.layer = LayerMask.NameToLayer(str);
			SetChildLayer(child.gameObject, str);
		}
	}

	//根据name 查询
	[MethodImpl(MethodImplOptions.NoInlining)]public static GameObject GetChildGameObjectByName(GameObject fatherGmeObj, string childName)
	{
		GameObject gmeChild = null;
		GameObject gmeResult = null;
		// Depth-first like GetChildGameObjectStartsWith but on the whole name: a direct child
		// named childName ends the loop, otherwise its subtree is searched and, once a match turns
		// up there, the remaining siblings are skipped. fatherGmeObj itself is not tested, and the
		// result is null when nothing matches.
		foreach(Transform child in fatherGmeObj.transform)
		{
			if(gmeChild != null)
			{
				continue;
			}	
			if(child.gameObject.name == childName)
			{
				gmeResult = child.gameObject;
				break;
			}
			else
			{
				gmeChild = GetChildGameObjectByName(child.gameObject, childName);
			}
		}
		if(gmeChild != null)
		{
			gmeResult = gmeChild;
		}
		return gmeResult;
	}

	//截屏
	[MethodImpl(MethodImplOptions.NoInlining)]public static IEnumerator getScreenTexture(string fileName)
	{
		// A coroutine, so it only runs through StartCoroutine; waiting for the end of the frame
		// lets rendering finish before ReadPixels copies the whole screen into an RGB24 texture.
		// File.WriteAllBytes overwrites an existing file and throws if the folder does not exist.
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		texture.Apply();
		byte[] bytes = texture.EncodeToPNG();
		File.WriteAllBytes(fileName, bytes);
		Debug.Log("SCREEN_TEXTURE_SAVED: " + fileName);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static string GetMacInfo()
	{
		// Concatenates the physical addresses of interfaces whose type name starts with either of
		// two prefixes, skipping those whose description contains, or whose address starts with,
		// an excluded text; each kept address is followed by the separator. The result is empty
		// when no interface qualifies, and its order follows GetAllNetworkInterfaces.
		string strMac = "";
		NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
		for(int i = 0; i < nics.Length; i++)
		{
			NetworkInterface nic = nics[i];
			NetworkInterfaceType nicType = nic.NetworkInterfaceType;
			if(!nicType.ToString().StartsWith("NIC_TYPE_A") && !nicType.ToString().StartsWith("NIC_TYPE_B"))
			{
				continue;
			}
			if(nic.Description.IndexOf("NIC_DESCRIPTION_EXCLUDED") != -1)
			{
				continue;
			}
			if(nic.GetPhysicalAddress().ToString().StartsWith("MAC_PREFIX_EXCLUDED"))
			{
				continue;
			}
			strMac = strMac + nic.GetPhysicalAddress().ToString() + "MAC_SEPARATOR";
		}
		return strMac;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void UpdateShiYanTypeA()
	{
		// Encodes titleNamePY byte by byte as value × 3 + 33 + (index mod 3), joined with '|', and
		// moves lookAtPositionNow1 to (0, 0, −150) when that text is absent from
		// strTitleNameDatas. E.g. bytes 65 and 66 give 228 and 232, so "228|232" is searched for;
		// an empty titleNamePY yields "", which IndexOf always finds.
		byte[] bytes = System.Text.Encoding.Default.GetBytes(titleNamePY);
		string str = "";
		int iMul = 3;
		int iBase = iMul * (iMul * iMul + 2);
		for(int i = 0; i < bytes.Length; i++)
		{
			int iValue = bytes[i] * iMul + iBase + i % iMul;
			if(i == 0)
			{
				str = iValue.ToString();
			}
			else
			{
				str = str + "|" + iValue.ToString();
			}
		}
		if(strTitleNameDatas.IndexOf(str) == -1)
		{
			labScene.lookAtPositionNow1 = new Vector3(0, 0, -150);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static string MD5Encrypt(string strText)
	{
		// Returns the digest as 32 lowercase hex characters, padding bytes under 16 with a leading
		// zero so 0x0A becomes "0a" rather than "a". Text is turned into bytes with
		// Encoding.Default, so input outside ASCII can hash differently on different runtimes.
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] bytes = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(strText));
		string strResult = "";
		for(int i = 0; i < bytes.Length; i++)
		{
			int iByte = bytes[i];
			if(iByte < 16)
			{
				strResult += "0";
			}
			strResult += Convert.ToString(iByte, 16);
		}
		return strResult;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static void LoadLanguages(string sceneName)
	{
		// Rebuilds languagesDic from scratch: the common file, the lab file and, unless sceneName
		// equals "SCENE_WITHOUT_LANGUAGE", the scene's own file, each path ending in languageStr.
		// All three feed one dictionary through Add, so a key repeated across files throws and
		// stops loading.
		languagesDic.Clear();
		LoadDictionary_Scene("LANGUAGE_PATH_COMMON" + languageStr);
		LoadDictionary_Scene("LANGUAGE_PATH_LAB" + languageStr);
		if(sceneName != "SCENE_WITHOUT_LANGUAGE")
		{
			LoadDictionary_Scene("LANGUAGE_PATH_SCENE" + sceneName + languageStr);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static string GetSceneTitle(string lang, string sceneName)
	{
		// lang is not used; the title comes only from Chm_Chu_Labs.SceneNameToLabName.
		return Chm_Chu_Labs.SceneNameToLabName(sceneName);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]public static string GetSceneNotes(string lang, string sceneName)
	{
		// E.g. lang "EN" and sceneName "labA" give "labA_notesEN"; no separator is put before
		// lang.
		return sceneName + "_notes" + lang;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]private static void LoadDictionary_Scene(object path)
	{
		// When the resource is not found the error is logged and earlier entries stay. Each
		// non-empty line is split on tabs into key and value: text after a second tab is dropped,
		// a line without a tab throws IndexOutOfRangeException, and a duplicate key throws
		// ArgumentException, keeping the entries read so far.
		TextAsset textAsset = Resources.Load<TextAsset>((string)path);
		if(textAsset == null)
		{
			Debug.LogError("LANGUAGE_FILE_NOT_FOUND: " + (string)path);
			return;
		}
		string[] lines = textAsset.text.Split(new string[]{"LINE_SEPARATOR"}, StringSplitOptions.None);
		for(int i = 0; i < lines.Length; i++)
		{
			if(lines[i] == string.Empty)
			{
				continue;
			}
			string[] items = lines[i].Split(new char[]{'\t'});
			languagesDic.Add(items[0], items[1]);
		}
	}

    public partial class TranslateControl
    {
        /// <summary>
        /// Binds the control to its scene object; FindTCByGameObject looks controls up by this
        /// field, while Copy and Save leave it out.
        /// </summary>
        public GameObject gameObject;
        public int type;
        public bool isLocal;
        public bool isCheckMinMax;
        public Vector3 position, rotate, min, max, lineBegin, lineEnd;

        /// <summary>
        /// Copies every setting except gameObject, so the target stays bound to its own object.
        /// </summary>
        public void Copy(TranslateControl from)
        {
            position = from.position;
            rotate = from.rotate;
            type = from.type;
            isLocal = from.isLocal;
            min = from.min;
            max = from.max;
            isCheckMinMax = from.isCheckMinMax;
            lineBegin = from.lineBegin;
            lineEnd = from.lineEnd;
        }

        public void Save(BinaryWriter bw)
        {
            // Writes an Int32, two booleans and then six vectors as 18 floats, in the order
            // position, rotate, min, max, lineBegin, lineEnd: 4 + 2 + 72 = 78 bytes. Load reads
            // the same sequence, so a field added to one must go into the other at the same place.
            bw.Write(type);
            bw.Write(isLocal);
            bw.Write(isCheckMinMax);

            bw.Write(position.x);
            bw.Write(position.y);
            bw.Write(position.z);

            bw.Write(rotate.x);
            bw.Write(rotate.y);
            bw.Write(rotate.z);

            bw.Write(min.x);
            bw.Write(min.y);
            bw.Write(min.z);

            bw.Write(max.x);
            bw.Write(max.y);
            bw.Write(max.z);


            bw.Write(lineBegin.x);
            bw.Write(lineBegin.y);
            bw.Write(lineBegin.z);


            bw.Write(lineEnd.x);
            bw.Write(lineEnd.y);
            bw.Write(lineEnd.z);

        }

        public void Load(BinaryReader br)
        {
            float x, y, z;

            // Mirrors Save field by field; a stream that ends early throws EndOfStreamException.
            type = br.ReadInt32();
            isLocal = br.ReadBoolean();
            isCheckMinMax = br.ReadBoolean();

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();

            position = new Vector3(x, y, z);

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();

            rotate = new Vector3(x, y, z);

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();

            min = new Vector3(x, y, z);

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();

            max = new Vector3(x, y, z);


            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();

            lineBegin = new Vector3(x, y, z);


            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();

            lineEnd = new Vector3(x, y, z);

        }

    }

    public class RotateControl
    {
        public int type;

    }

    //保存属性
    public partial class LinkByProperty
    {
        /// <summary>
        /// Partner-side link point: its linkType must equal a LinkToProperty's linkType for
        /// AddLinkTos to pair them, linkNameSW tells apart several points of one type, and
        /// maxLinkCount caps how many LinkedBy entries with that type and name it accepts.
        /// </summary>
        public string linkType;
        public string linkNameSW;
        public int maxLinkCount;
        /// <summary>
        /// position is compared directly with LinkToProperty.position and passed to
        /// InverseTransformPoint, so it is used as a world-space point; rangeMin and rangeMax turn
        /// it into AddLinkTos's acceptance window.
        /// </summary>
        public Vector3 position, eulerAngles, scale, rangeMin, rangeMax;
        public bool isEnable = true;

        public void Save(BinaryWriter bw)
        {
            // BinaryWriter writes strings with a length prefix and throws on null, so linkType and
            // linkNameSW must be set; the 15 floats and the flag follow in the order Load expects.
            bw.Write(linkType);
            bw.Write(linkNameSW);
            bw.Write(maxLinkCount);
            bw.Write(position.x);
            bw.Write(position.y);
            bw.Write(position.z);
            bw.Write(eulerAngles.x);
            bw.Write(eulerAngles.y);
            bw.Write(eulerAngles.z);
            bw.Write(scale.x);
            bw.Write(scale.y);
            bw.Write(scale.z);
            bw.Write(rangeMin.x);
            bw.Write(rangeMin.y);
            bw.Write(rangeMin.z);
            bw.Write(rangeMax.x);
            bw.Write(rangeMax.y);
            bw.Write(rangeMax.z);
            bw.Write(isEnable);

        }

        public void Load(BinaryReader br)
        {
            float x, y, z;

            // Reads back in Save's order; the stored flag overwrites the initial isEnable of true.
            linkType = br.ReadString();
            linkNameSW = br.ReadString();
            maxLinkCount = br.ReadInt32();
            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();
            position = new Vector3(x, y, z);

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();
            eulerAngles = new Vector3(x, y, z);

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();
            scale = new Vector3(x, y, z);

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();
            rangeMin = new Vector3(x, y, z);

            x = br.ReadSingle();
            y = br.ReadSingle();
            z = br.ReadSingle();
            rangeMax = new Vector3(x, y, z);

            isEnable = br.ReadBoolean();
        }

    }

    //保存属性
    public partial class LinkToProperty
    {
        /// <summary>
        /// Linker-side link point: AddLinkTos tests position against a partner's window widened by
        /// _rangeMin and _rangeMax, and FixLinkTosPosition shapes the stored offset with rangeMin,
        /// rangeMax and the per-axis rev types.
        /// </summary>
        public string linkType;
        public string linkNameSW;
        public Vector3 position, rangeMin, rangeMax, _rangeMin, _rangeMax;
        public int xRevType;
        public int yRevType;
        public int zRevType;
        public enum E_RevType { None = 0, Rev = 1 }
        /// <summary>
        /// xRevType = 0 - 无变换 1 - 连带位移 2 - 边界
        /// yRevType = 0 - 无变换 1 - 连带位移 2 - 边界
        /// zRevType = 0 - 无变换 1 - 连带位移 
        /// </summary>
        public int rRevType;
        public int rxRevType;
        /// <summary>
        /// A value of 1 turns on the circular limit of radius ry in FixLinkTosPosition.
        /// </summary>
        public int ryRevType;
        public int rzRevType;
        /// <summary>
        ///额外计算
        /// </summary>
        public float r;
        public float rx;
        public float ry;
        public float rz;
        /// <summary>
        /// 特殊功能
        /// </summary>
        public bool isFixedWithRoot;
        public bool isEnable = true;
        /// <summary>
        /// Strong links survive RemoveLinkTos with isClearStrong false; only an isClearStrong call
        /// or RemoveLinkTosByLinkToProperty removes them.
        /// </summary>
        public bool isStrong;
        /// <summary>
        /// Chooses the trigger-collider search in AddLinkTos instead of the position-window search.
        /// </summary>
        public bool isCheckByColliderTrigger;

        public void Save(BinaryWriter bw)
        {
            // Order: two strings, position, seven Int32 rev types, the four range vectors, four
            // floats and four booleans; Load must read exactly this sequence.
            bw.Write(linkType);
            bw.Write(linkNameSW);
            bw.Write(position.x);
            bw.Write(position.y);
            bw.Write(position.z);
            bw.Write(xRevType);
            bw.Write(yRevType);
            bw.Write(zRevType);
            bw.Write(rRevType);
            bw.Write(rxRevType);
            bw.Write(ryRevType);
            bw.Write(rzRevType);
            bw.Write(rangeMin.x);
            bw.Write(rangeMin.y);
            bw.Write(rangeMin.z);
            bw.Write(rangeMax.x);
            bw.Write(rangeMax.y);
            bw.Write(rangeMax.z);
            bw.Write(_rangeMin.x);
            bw.Write(_rangeMin.y);
            bw.Write(_rangeMin.z);
            bw.Write(_rangeMax.x);
            bw.Write(_rangeMax.y);
            bw.Write(_rangeMax.z);
            bw.Write(r);
            bw.Write(rx);
            bw.Write(ry);
            bw.Write(rz);
            bw.Write(isFixedWithRoot);
            bw.Write(isEnable);
            bw.Write(isStrong);
            bw.Write(isCheckByColliderTrigger);

        }

        public void Load(BinaryReader br)
        {
            // Assigns straight into vector components, which compiles because position and the
            // ranges are fields rather than properties.
            linkType = br.ReadString();
            linkNameSW = br.ReadString();
            position.x = br.ReadSingle();
            position.y = br.ReadSingle();
            position.z = br.ReadSingle();
            xRevType = br.ReadInt32();
            yRevType = br.ReadInt32();
            zRevType = br.ReadInt32();
            rRevType = br.ReadInt32();
            rxRevType = br.ReadInt32();
            ryRevType = br.ReadInt32();
            rzRevType = br.ReadInt32();
            rangeMin.x = br.ReadSingle();
            rangeMin.y = br.ReadSingle();
            rangeMin.z = br.ReadSingle();
            rangeMax.x = br.ReadSingle();
            rangeMax.y = br.ReadSingle();
            rangeMax.z = br.ReadSingle();
            _rangeMin.x = br.ReadSingle();
            _rangeMin.y = br.ReadSingle();
            _rangeMin.z = br.ReadSingle();
            _rangeMax.x = br.ReadSingle();
            _rangeMax.y = br.ReadSingle();
            _rangeMax.z = br.ReadSingle();
            r = br.ReadSingle();
            rx = br.ReadSingle();
            ry = br.ReadSingle();
            rz = br.ReadSingle();
            isFixedWithRoot = br.ReadBoolean();
            isEnable = br.ReadBoolean();
            isStrong = br.ReadBoolean();
            isCheckByColliderTrigger = br.ReadBoolean();
        }
    }

    //保存属性
    public class LinkedBy
    {
        /// <summary>
        /// Partner-side half of a link: linkType and linkNameSW name the partner's own
        /// LinkByProperty and are what AddLinkTos counts against maxLinkCount, while linkByNameSW
        /// and linkByGuid name the linker's property and the linker, which the Remove methods
        /// match.
        /// </summary>
        public string linkType;
        public string linkNameSW;
        public string linkByNameSW;
        public string linkByGuid;

        public void Save(BinaryWriter bw)
        {
            // Four length-prefixed strings; a null among them makes BinaryWriter throw.
            bw.Write(linkType);
            bw.Write(linkNameSW);
            bw.Write(linkByNameSW);
            bw.Write(linkByGuid);

        }

        public void Load(BinaryReader br)
        {
            linkType = br.ReadString();
            linkNameSW = br.ReadString();
            linkByNameSW = br.ReadString();
            linkByGuid = br.ReadString();
        }
    }

    //保存属性
    public partial class LinkedTo
    {
        /// <summary>
        /// Linker-side half: guid names the partner and linkNameSW its LinkByProperty, and
        /// relativePosition holds the world offset from FixLinkTosPosition. The two property
        /// references are not saved, so a freshly loaded link has none until UpdateLinkedProperty
        /// fills them.
        /// </summary>
        public string linkType;
        public string guid;
        public string linkNameSW;
        public LinkByProperty linkByProperty;
        public LinkToProperty linkToProperty;
        public Vector3 relativePosition, relativeRotation, relativeScale;
        /// <summary>
        /// Saved with the offsets, so a link stored before FixLinkTosPosition ran still gets its
        /// offset computed after loading.
        /// </summary>
        public bool isNew;

        public void Save(BinaryWriter bw)
        {
            // Three strings, three vectors and then isNew; Load reads them in the same order.
            bw.Write(linkType);
            bw.Write(guid);
            bw.Write(linkNameSW);
            bw.Write(relativePosition.x);
            bw.Write(relativePosition.y);
            bw.Write(relativePosition.z);
            bw.Write(relativeRotation.x);
            bw.Write(relativeRotation.y);
            bw.Write(relativeRotation.z);
            bw.Write(relativeScale.x);
            bw.Write(relativeScale.y);
            bw.Write(relativeScale.z);
            bw.Write(isNew);

        }

        public void Load(BinaryReader br)
        {
            linkType = br.ReadString();
            guid = br.ReadString();
            linkNameSW = br.ReadString();
            relativePosition.x = br.ReadSingle();
            relativePosition.y = br.ReadSingle();
            relativePosition.z = br.ReadSingle();
            relativeRotation.x = br.ReadSingle();
            relativeRotation.y = br.ReadSingle();
            relativeRotation.z = br.ReadSingle();
            relativeScale.x = br.ReadSingle();
            relativeScale.y = br.ReadSingle();
            relativeScale.z = br.ReadSingle();
            isNew = br.ReadBoolean();
        }

    }

}
