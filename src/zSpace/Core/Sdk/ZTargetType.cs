/*
 * Selects the target type, head or primary, with values 0 and 1.
 */
namespace zSpace.Core.Sdk
{
	public enum ZTargetType
	{
		Head,
		Primary
	}
}
