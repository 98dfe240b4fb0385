/*
 * Holds only private fields: a display string defaulting to "None", a False/True option pair, and
 * bool, int and float min/max pairs.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ParameterSetting_S
{
	private string strtype;

	private bool initCheck;

	private string strShow = "None";

	private string[] strOptions = new string[2] { "False", "True" };

	private string iniOption = "False";

	private int checkTag;

	private bool boolMin;

	private bool boolMax;

	private int intMin;

	private int intMax;

	private float floatMin;

	private float floatMax;
}
