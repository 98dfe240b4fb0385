// The values of Lab3D.mouseState as CameraMain_S sets them: 0 released, 1 left button held, 2 right button held, 3 right button just released.
// The scripts compare the int Lab3D.mouseState with these names, so they are int constants.
public static class MouseState
{
    public const int None = 0;
    public const int NULL = 0;
    public const int 无 = 0;
    public const int view_model = 0;
    public const int MouseDown = 1;
    public const int Down = 1;
    public const int Dragging = 1;
    public const int Rotate = 2;
    public const int MouseUp = 3;
    public const int Up = 0;
}
