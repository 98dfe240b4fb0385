// States of a right-click menu entry (LabMenu.iMenuState): 0 hidden, 1 disabled, 2 enabled.
public static class Menu
{
    public enum State { Hide = 0, Disable = 1, Enable = 2 }
}
