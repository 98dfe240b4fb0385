// 配置常量：层名、标签与资源路径
public static class XmlConst
{
    /// <summary>
    /// Each value here equals its identifier, so comparisons use the name text itself.
    /// </summary>
    public const string PHYSICS_SIMULATION = "PHYSICS_SIMULATION";
    public const string XML_KV = "XML_KV";
    public const string FLOOR = "FLOOR";
    public const string PHOTO_F = "PHOTO_F";
    public const string BS_SHUTDOWN = "BS_SHUTDOWN";
    public const string LILIES = "LILIES";
    /// <summary>
    /// The SOUND_ names follow the same rule; no path or extension is added.
    /// </summary>
    public const string SOUND_CLICK = "SOUND_CLICK";
    public const string SOUND_ESCAPE = "SOUND_ESCAPE";
    public const string SOUND_FUSION = "SOUND_FUSION";
    public const string SOUND_SPLASH = "SOUND_SPLASH";
    public const string SOUND_STEROID = "SOUND_STEROID";
}
