// Names the lab scripts compare against: the layer of an object being dragged (as Lab3D.UpdateLinkTos
// reads it) and the plain link type.
public static class N
{
    public static class Layer { public const string flying = "Ignore Raycast"; }
    public static class ConstValueLab { public const string linkTypeN = "N"; }
}
