// 实验场景类型（chm_gao_102_S 用作环境气体名）
public static class LabSceneType
{
    /// <summary>
    /// The value equals its name, camel case kept.
    /// </summary>
    public const string tunPuHuoShaoBianLiang = "tunPuHuoShaoBianLiang";
}
