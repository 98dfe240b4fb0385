// Scene names and notes names that the experiment controllers set on Lab3D.
public static class StaticData
{
    public static class SceneName
    {
        public const string chm_gao_farsen_huan3 = "chm_gao_farsen_huan3";
    }
    public static class SceneNotesName
    {
        public const string chm_gao_huan3 = "chm_gao_huan3";
    }
}
