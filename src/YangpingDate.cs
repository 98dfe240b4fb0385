// 药品数据：物态名
public class YangpingDate
{
    /// <summary>
    /// Names differ from values: One holds guti_fenmo, Solid holds guti_keli.
    /// </summary>
    public static class NodeType
    {
        public const string One = "guti_fenmo";     //粉末
        public const string Solid = "guti_keli";    //颗粒
    }
}
