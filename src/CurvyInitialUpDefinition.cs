/// <summary>
/// Chooses whether the starting up vector comes from a control point or from the minimum axis.
/// </summary>
public enum CurvyInitialUpDefinition
{
	ControlPoint,
	MinAxis
}
