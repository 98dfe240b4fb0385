// Values of Lab3D.mouseState that chm_gao_035_S sets: 0 is the released state.
public static class MOUSE_STATE
{
    public const int NONE_CONTROL = 0;
}
