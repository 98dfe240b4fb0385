/*
 * Display kinds; Unknown is -1, Generic is 0 and zSpace is 1.
 */
namespace zSpace.Core.Sdk
{
	public enum ZDisplayType
	{
		Unknown = -1,
		Generic,
		zSpace
	}
}
