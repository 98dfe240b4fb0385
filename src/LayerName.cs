// Layer names of the apparatus scripts (the layer of a carried object); nothing shows their values, so each holds its own name.
public static class LayerName
{
    public const string layerNameOnCarry = "layerNameOnCarry";
}
