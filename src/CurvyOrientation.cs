/// <summary>
/// Chooses the orientation source: none, the tangent, or the control points.
/// </summary>
public enum CurvyOrientation
{
	None,
	Tangent,
	ControlPoints
}
