/// <summary>
/// Chooses whether canvas raycasts hit UI graphics or world objects.
/// </summary>
public enum _JDUICanvasRayCast
{
	Graphic,
	World
}
