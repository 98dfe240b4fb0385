/// <summary>
/// Chooses whether the builder clones each item on its own or as a group.
/// </summary>
public enum SplinePathCloneBuilderMode
{
	CloneIndividual,
	CloneGroup
}
