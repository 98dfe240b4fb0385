// Lab3D.mouseState 的取值：1 左键按下，0 释放
public static class MOUSESTATE
{
    public const int RELEASE = 0, PRESS = 1;
}
