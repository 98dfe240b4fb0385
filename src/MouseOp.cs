// Menu item state -1 greys a menu item out; mouse state 0 is the released state.
public static class MouseOp
{
    public const int DISABLE = -1, NORNAL = 0;
}
