// 消息框按钮类型（Lab3D.ShowMessageBox 的 type）
public static class MessageBoxButton
{
    public const int OK = 0;
}
