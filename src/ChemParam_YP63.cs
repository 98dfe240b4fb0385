// 药品符号、子物体名与语言表的键（chm_gao_073_S）
public static class ChemParam_YP63
{
    /// <summary>
    /// Same lookup key as ChemKernel.水, so both names yield one string.
    /// </summary>
    public static readonly string 水 = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698);
    /// <summary>
    /// These symbols, child names and language keys each hold their own text.
    /// </summary>
    public const string 氧化钾 = "氧化钾", 氧化钠 = "氧化钠", 漂白剂ClO = "漂白剂ClO", 生石灰 = "生石灰", 酒精灯内酒精 = "酒精灯内酒精", 固体氧化钙 = "固体氧化钙";
    public const string 烟雾颗粒系统 = "烟雾颗粒系统", 烟雾颗粒系统1 = "烟雾颗粒系统1", 火苗 = "火苗", 液体 = "液体";
    public const string 重新载入 = "重新载入", 请完成这一次的PH试纸测试实验 = "请完成这一次的PH试纸测试实验", 提示 = "提示", 步骤 = "步骤", 第2步 = "第2步";
}
