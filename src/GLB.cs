// Global values: the mouse states as the int values of Lab3D.mouseState (see MouseState).
public static class GLB
{
    public static class MouseState
    {
        public const int DRAGGING = 1;
    }
}
