/*
 * Picks the Unity loop that runs updates: Update, LateUpdate or FixedUpdate.
 */
namespace FluffyUnderware.Curvy
{
	public enum CurvyUpdateMethod
	{
		Update,
		LateUpdate,
		FixedUpdate
	}
}
