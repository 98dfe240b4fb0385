// 化学公用函数：由药品名（name 或 symbol）和形态取药品表中的药品名 symbol
public static class ChemPubFun
{
	//形态物
	public enum XingTaiWu { YTWu_EYWu, YTWu_Fe }

	public static string ChemYPNameToYPObjName(XingTaiWu xingTai, string name)
	{
		foreach (ChemYP yp in ChemCommon.all_yp)
		{
			// The first entry whose display name or symbol matches wins; a symbol maps to itself.
			if (yp.name == name || yp.symbol == name) return yp.symbol;
		}
		// With no match, the input comes back unchanged.
		return name;
	}
}
