// 场景名、标题名与注释名（chm_gao_102_S）
public static class SceneType
{
    /// <summary>
    /// Four names, each value equal to its identifier.
    /// </summary>
    public const string CXSY_CL_H_S = "CXSY_CL_H_S", TITLE_NAME_102 = "TITLE_NAME_102", NOTES_NAMEPY_102 = "NOTES_NAMEPY_102", TITLE_NAMEPY = "TITLE_NAMEPY";
}
