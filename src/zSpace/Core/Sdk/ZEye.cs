/*
 * Selects the left, right or center eye, numbered 0 to 2.
 */
namespace zSpace.Core.Sdk
{
	public enum ZEye
	{
		Left,
		Right,
		Center
	}
}
