// 仪器菜单项状态：-1 隐藏
public enum EnumMenuState
{
	Hide = -1
}
