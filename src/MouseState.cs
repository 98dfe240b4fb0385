// The values of Lab3D.mouseState as CameraMain_S sets them: 0 released, 1 left button held, 2 right button held, 3 right button just released.
public enum MouseState
{
    None = 0,
    view_model = 0,
    Dragging = 1,
    Rotate = 2,
    MouseUp = 3
}
