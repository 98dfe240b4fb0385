// Scene names the apparatus scripts compare Lab3D.currentSceneName with.
public static class ProjectConfig
{
    public const string Chemistry_DT_SCENE = "Chemistry_DT_SCENE";
}
