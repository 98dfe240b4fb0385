// Mouse types as the values of Lab3D.mouseState: 1 is the pressed button.
public enum E_SupMouseType
{
    Click = 1
}
