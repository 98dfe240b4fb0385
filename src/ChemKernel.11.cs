// 药品符号（chm_gao_126_S）：水在物质表中的符号为 "水"
public static partial class ChemKernel
{
    public const string 水 = "水", 碳酸钾 = "碳酸钾", NaCl = "NaCl", NAHCO3 = "NAHCO3";
}
