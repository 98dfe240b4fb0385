/// <summary>
/// Sets the swirl scope: none, each segment, or the whole spline.
/// </summary>
public enum CurvyOrientationSwirl
{
	None,
	Segment,
	Spline
}
