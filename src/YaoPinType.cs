// 药品符号（chm_gao_102_S）
public static class YaoPinType
{
    /// <summary>
    /// Each symbol's value equals its name, suffixes such as _20 and _T included.
    /// </summary>
    public const string shui = "shui", shui_20 = "shui_20", tieFenMeng = "tieFenMeng", liuHuaYin = "liuHuaYin", liuHuaYa_T = "liuHuaYa_T", lvFangBao = "lvFangBao";
    public const string heLv_KMNO4 = "heLv_KMNO4", danBaiBai_T = "danBaiBai_T", liuHuaLv = "liuHuaLv";
}
