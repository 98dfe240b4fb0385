// 通用参数：存档重载时要删除的成对子物体的名字前缀
public static class GeneralParam
{
	/// <summary>
	/// The trailing underscore is part of the prefix, so names join directly after it.
	/// </summary>
	public const string pairNamePrefixToBeDelete = "ToBeDelete_";
}
