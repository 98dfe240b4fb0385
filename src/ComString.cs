// Object names shared by the experiment controllers.
public static class ComString
{
    public const string TheName = "ShiGuan";
}
