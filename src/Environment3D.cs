// 环境气体名（chm_gao_110_S 设为 Lab3D.environmentQiTi）
public class Environment3D
{
    /// <summary>
    /// One shared instance, created when the type loads.
    /// </summary>
    public static Environment3D _instance = new Environment3D();
    /// <summary>
    /// An instance field, so it can change; its value equals its name.
    /// </summary>
    public string GASQT_环境气体_氯气 = "GASQT_环境气体_氯气";
}
