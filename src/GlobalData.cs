// 场景共用的语言表键名
public static class GlobalData
{
	/// <summary>
	/// The values are lower-case, unlike the constant names.
	/// </summary>
	public const string STRING_DAOKONGQU = "daokongqu";
	public const string STRING_SY_TIPS = "sy_tips";
}
