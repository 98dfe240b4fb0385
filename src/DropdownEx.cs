using UnityEngine.UI;

// 下拉框（微观视图的选项）：用法同 Dropdown
public class DropdownEx : Dropdown
{
}
