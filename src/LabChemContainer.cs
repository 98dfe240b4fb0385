// 化学容器常量：药品传送方式
public static class LabChemContainer
{
    /// <summary>
    /// Same lookup key as YanWuManage.YP_CHEMICAL; LabWenJian.wenJianName copies this value.
    /// </summary>
    public static readonly string YAO_PING_YE_TI = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242);   //液体
}
