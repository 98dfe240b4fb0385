// 载入信息：资源路径
public static class LoadInfo
{
    /// <summary>
    /// Static rather than const, so it can be reassigned; it ends with a slash.
    /// </summary>
    public static string yaopingWZ = "Materials/YaoPin/";   //药品材质
}
