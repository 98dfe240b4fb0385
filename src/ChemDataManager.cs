// 药品符号与触发器名（chm_gao_098_S、chm_gao_YaoChi_Child）
public static class ChemDataManager
{
    /// <summary>
    /// Each sample symbol holds its own name, YP_ prefix included.
    /// </summary>
    public const string YP_R21 = "YP_R21", YP_NaOH = "YP_NaOH", YP_XYSWRJ = "YP_XYSWRJ", YP_BingQiu1 = "YP_BingQiu1";
    /// <summary>
    /// Trigger name; its value equals its identifier.
    /// </summary>
    public const string RongQiHuNeiLeft = "RongQiHuNeiLeft";
}
