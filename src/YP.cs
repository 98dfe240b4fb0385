// The states of matter in a substance's wutai field, as the substance table writes them ("s..." solid, "g" gas).
public static class YP
{
    public const string GouTi = "s";
}
