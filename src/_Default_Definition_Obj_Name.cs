// 默认的物体名定义：火柴盒的名字前缀和类型
public static class _Default_Definition_Obj_Name
{
    /// <summary>
    /// Prefix and type share this one string, so changing it changes both.
    /// </summary>
    public const string sceneType = "HuoChaiHe";
}
