// 常量表：实验室物体（LabO）的类型名与连接类型名
public static class T
{
    public static class LabO
    {
        /// <summary>
        /// Four names, each value the same as its identifier.
        /// </summary>
        public const string 汽嘴 = "汽嘴", 汽嘴口 = "汽嘴口", 关联 = "关联", 依靠 = "依靠";
    }
}
