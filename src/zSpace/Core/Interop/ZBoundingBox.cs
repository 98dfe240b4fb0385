/*
 * Interop box whose lower and upper corners sit at fixed byte offsets 0 and 12.
 */
using System.Runtime.InteropServices;

namespace zSpace.Core.Interop
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct ZBoundingBox
	{
		[FieldOffset(0)]
		public ZVector3 lower;

		[FieldOffset(12)]
		public ZVector3 upper;
	}
}
