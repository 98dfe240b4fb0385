// 常用药品的化学式（ChemCommon 药品表中的 symbol）
public static class ChemCalc
{
	/// <summary>
	/// Each value is the formula text itself, case included, so comparisons are exact.
	/// </summary>
	public const string formulaH2O = "H2O";
	public const string formulaHCl = "HCl";
	public const string formulaNaOH = "NaOH";
	public const string formulaBaCl2 = "BaCl2";
	public const string formulaAgCl = "AgCl";
}
