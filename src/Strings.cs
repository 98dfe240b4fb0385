// Names shared by the experiment scripts: objects, menus, layers, substances, scene texts. In a namespace, because other
// files name the hidden-string lookup `Strings` by a using alias, which a global class of that name would clash with.
namespace ChmNames
{
    public static class Strings
    {
        public static class ObjName { public static class 仪器 { public const string 梅ker灯 = "梅ker灯"; } }
        public static class Menu { public static class 溶液 { public const string 检测溶液 = "检测溶液"; } }
        public static class ChildObjName { public static class 木条 { public const string 烟雾 = "烟雾"; } }
        public static class objLayerName { public const string 禁止鼠标移动 = "禁止鼠标移动"; }
        public static class ChemYPName { public const string HCl = "HCl", CH4 = "CH4"; }

        public const string cameraName = "Main Camera";
        public const string sdeShiYanJianJie = "sdeShiYanJianJie", sceneNotesName = "sceneNotesName", strTestName_V = "strTestName_V", strTestName_I5 = "strTestName_I5";
        public const string HChemFormula = "HCl", NaClChemFormula = "NaCl", _naClChemFormula = "NaCl", gasChemFormula = "CO2";
        public const string tishiName = "Tishi", tishiPrefabPath = "Tishi", tishiParentName = "Canvas_P", heitiaoGo = "heitiao";
    }
}

