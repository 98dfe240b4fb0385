// Camera mover's mouse states, in the values of Lab3D.mouseState (0 idle, 1 left button held, 2 right button held, 3 right button released).
public class CameraMover
{
    public static class MouseState
    {
        public const int None = 0;
    }
}
