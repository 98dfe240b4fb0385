/// <summary>
/// Holds menu state: visibility flags, menu strings with per-item state values, screen positions
/// and an eleven-slot GameObject array.
/// </summary>
public class LabMenu
{
	public bool isSettingEnable;

	public bool isShowing;

	public int iShowType;

	public string[] strMenu;

	public int[] iMenuState;

	public const int MENU_STATE_ENABLE = 1;

	public int iCount;

	public UnityEngine.Vector3 screen2DCenterPosition;

	public UnityEngine.Vector3 menuPosition;

	public UnityEngine.GameObject[] gmeItem = new UnityEngine.GameObject[11];
}
