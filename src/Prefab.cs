// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Prefab
{
    public const string BWaterBall1 = "BWaterBall1";
}
