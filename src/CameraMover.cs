// Camera mover's mouse states, as the int values of Lab3D.mouseState (see MouseState).
public class CameraMover
{
    public static class MouseState
    {
        public const int None = (int)global::MouseState.None;
    }
}
