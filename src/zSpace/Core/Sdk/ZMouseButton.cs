/*
 * Mouse buttons; Unknown is -1 and Left, Right and Center are 0 to 2.
 */
namespace zSpace.Core.Sdk
{
	public enum ZMouseButton
	{
		Unknown = -1,
		Left,
		Right,
		Center
	}
}
