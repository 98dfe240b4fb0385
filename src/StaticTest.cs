/// <summary>
/// Static class holding one shared, mutable float field named num1.
/// </summary>
public static class StaticTest
{
	public static float num1;
}
