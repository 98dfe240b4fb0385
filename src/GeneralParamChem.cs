// 化学仪器通用参数：连接方式名
public static class GeneralParamChem
{
	/// <summary>
	/// The value is the identifier's text after linkType_.
	/// </summary>
	public const string linkType_YueJiaoGuangYan = "YueJiaoGuangYan";
}
