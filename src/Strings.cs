// Child-object names that the particle scripts look up.
public static class Strings
{
    public const string heitiaoGo = "heitiao";  //黑条粒子
}
