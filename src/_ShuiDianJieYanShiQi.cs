// Child, menu and display names of the electrolysis demonstrator _ShuiDianJieYanShiQi_S; nothing shows their values, so each holds its own name.
public static class _ShuiDianJieYanShiQi
{
    /// <summary>
    /// Menu keys; as each value equals its constant's name, no two keys here can collide, and
    /// renaming a constant changes the key that its lookups use.
    /// </summary>
    public const string MENU_COPY = "MENU_COPY";
    public const string MENU_DAOZHI = "MENU_DAOZHI";
    public const string MENU_EMPTY = "MENU_EMPTY";
    public const string MENU_LINK = "MENU_LINK";
    public const string MENU_SET = "MENU_SET";
    public const string MENU_SHOW = "MENU_SHOW";
    /// <summary>
    /// Mesh keys for the body, the two FANYINGGUAN parts and the gas, liquid and solid contents,
    /// with two further SOLID keys of their own.
    /// </summary>
    public const string MESH_BODY = "MESH_BODY";
    public const string MESH_FANYINGGUANFU = "MESH_FANYINGGUANFU";
    public const string MESH_FANYINGGUANZHENG = "MESH_FANYINGGUANZHENG";
    public const string MESH_GAS = "MESH_GAS";
    public const string MESH_LIQUID = "MESH_LIQUID";
    public const string MESH_SOLID = "MESH_SOLID";
    public const string MESH_SOLIDFENMO = "MESH_SOLIDFENMO";
    public const string MESH_SOLIDKELI = "MESH_SOLIDKELI";
    /// <summary>
    /// NAME and SHOW_NAME are distinct keys, so the name an object is looked up by and the name
    /// shown can be kept apart.
    /// </summary>
    public const string NAME = "NAME";
    public const string PARTICLESYSTEM_TYPEA = "PARTICLESYSTEM_TYPEA";
    public const string PARTICLESYSTEM_TYPEB = "PARTICLESYSTEM_TYPEB";
    public const string SHOW_NAME = "SHOW_NAME";
}
