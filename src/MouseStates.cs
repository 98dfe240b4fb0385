// Lab3D.mouseState 的取值：0 释放，1 按下
public static class MouseStates
{
	public const int LEFT_DOWN = 1;
}
