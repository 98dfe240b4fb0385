/*
 * Flags enum; All is -1, which sets every bit, so it includes Angle and Position.
 */
using System;

namespace zSpace.Core.Sdk
{
	[Flags]
	public enum ZPortalMode
	{
		None = 0,
		Angle = 1,
		Position = 2,
		All = -1
	}
}
