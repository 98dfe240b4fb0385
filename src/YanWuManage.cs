// The lab's shared names for what LabRongQi.SendYaoPin moves: liquid or solid (gas is "yp_qiti").
public class YanWuManage
{
    public static YanWuManage inst = new YanWuManage();

    public string YP_CHEMICAL = "yp_yeti";
    public string YP_Drug = "yp_guti";
}
