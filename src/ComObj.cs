// Substance names shared by the experiment controllers.
public static class ComObj
{
    public const string YP_Water = "H2O";
}
