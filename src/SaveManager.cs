// Names of the six discovery-note entries of the blackboard (_PlaneBlackboard_Discovery_S keeps the selected one).
public static class SaveManager
{
    public static string strButton1 = "Button1";
    public static string strButton2 = "Button2";
    public static string strButton3 = "Button3";
    public static string strButton4 = "Button4";
    public static string strButton5 = "Button5";
    public static string strButton6 = "Button6";
}
