// LabObject 的 limitE?Type / limitP?Type 取值（同 chm_gao_028_WanDaoGuan 所写的 0/1/2）：Lab3D 在 1 时固定为最小值，在 2 时限制在最小与最大之间
public static class TRANSFORM_LIMIT
{
    public const int FREEZE = 0, INTERVAL = 1, MIN_INTERVAL_EXTENSION = 2;
}
