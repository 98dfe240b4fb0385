// Stand-in for the zSpace SDK's interop vector (zSpace.Core.Interop.ZVector3): no zSpace display is
// connected. It only carries three floats (12 bytes, as the native layout has).
using System.Runtime.InteropServices;

namespace zSpace.Core.Interop
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ZVector3
    {
        public float x;
        public float y;
        public float z;
    }
}
