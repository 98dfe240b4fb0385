using System.Runtime.CompilerServices;

/// <summary>
/// The lab list's shared variables. Chm_Chu_Labs calls init before it fills its own tables; no
/// variable of this class is read anywhere, so init has nothing to set up.
/// </summary>
public static class Chm_Variables
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void init()
	{
	}
}
