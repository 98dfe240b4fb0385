// Layer and link type names that the label script compares against.
public static class GD
{
    public const string DynamicObjectLayer = "Ignore Raycast";  //拖动中的物体所在的层
    public const string LinkTypePositionAndRotation = "PositionAndRotation";
}
