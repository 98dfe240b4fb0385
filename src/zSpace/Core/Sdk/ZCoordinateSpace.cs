/*
 * Names the coordinate spaces: tracker, display, viewport and camera.
 */
namespace zSpace.Core.Sdk
{
	public enum ZCoordinateSpace
	{
		Tracker,
		Display,
		Viewport,
		Camera
	}
}
