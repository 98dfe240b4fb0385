// 药品符号（chm_gao_126_S）：水是内核的溶剂（ChemCommon.yp_shui）
public static partial class ChemKernel
{
    /// <summary>
    /// Read when the type initializes, from lookup key 31698, the same key ChemParam_YP63.水 reads.
    /// </summary>
    public static readonly string 水 = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698);
    public const string 碳酸钾 = "碳酸钾", NaCl = "NaCl", NAHCO3 = "NAHCO3";
}
