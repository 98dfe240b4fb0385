/// <summary>
/// Lists the spline interpolation modes: linear, Catmull-Rom, TCB or Bezier.
/// </summary>
public enum CurvyInterpolation
{
	Linear,
	CatmulRom,
	TCB,
	Bezier
}
