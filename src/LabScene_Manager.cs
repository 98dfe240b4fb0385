// 实验场景管理：主相机启动时通知当前实验场景
public class LabScene_Manager
{
    /// <summary>
    /// One instance shared by every caller.
    /// </summary>
    public static LabScene_Manager ins = new LabScene_Manager();
    /// <summary>
    /// Stays empty until the first Start_LabScene_Main call; each later call overwrites it.
    /// </summary>
    public string currentSceneName = "";

    public void Start_LabScene_Main(string sceneName)
    {
        currentSceneName = sceneName;
    }
}
