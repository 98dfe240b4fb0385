// 语言表的键（chm_gao_102_S）
public static class LanguagesNamePY
{
    /// <summary>
    /// Each key's value equals its name, the _name_py suffix included.
    /// </summary>
    public const string bnt_cxsy_name_py = "bnt_cxsy_name_py", message_MS102_name_py = "message_MS102_name_py", message_bz3_name_py = "message_bz3_name_py", message_bz4_name_py = "message_bz4_name_py";
    /// <summary>
    /// Same pattern; MSytsl2 and MSytsl3 are distinct keys.
    /// </summary>
    public const string message_bz5_name_py = "message_bz5_name_py", message_MSytsl2_name_py = "message_MSytsl2_name_py", message_MSytsl3_name_py = "message_MSytsl3_name_py";
}
