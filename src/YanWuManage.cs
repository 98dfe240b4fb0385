// The lab's shared names for what LabRongQi.SendYaoPin moves: liquid or solid (gas is "yp_qiti"),
// the same names that the funnel's outflow (LabRongQi.FunnelFlowFreeBubbles.cs) and the glass rods send from the hidden-string lookup.
public class YanWuManage
{
    public static YanWuManage inst = new YanWuManage();

    public string YP_CHEMICAL = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242);
    public string YP_Drug = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820);
}
