// The limit types of a LabObject's position, angle and velocity: 0 none, 1 fixed to the min value, 2 kept in [min, max].
public static class ConstLimit
{
    public const int LIMIT_NONE = 0, LIMIT_FIXED = 1, LIMIT_INTERVAL = 2;
}
