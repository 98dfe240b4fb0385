/*
 * Shows the float Value on four child digit objects and three decimal-point objects, and refreshes
 * them every frame. Start finds these children by the names "0" to "3" and "point1" to "point3",
 * so it must run before Update uses them. Update formats Value with a precision chosen by its
 * range, turns on the point that matches the dot's position, and passes the first four remaining
 * characters to the digits.
 */
using System.Globalization;
using UnityEngine;

public class Common_Digit_4_S : MonoBehaviour
{
	[Range(-999f, 9999f)]
	[SerializeField]
	public float Value;

	private Common_Digit_Number_S Number1;

	private Common_Digit_Number_S Number2;

	private Common_Digit_Number_S Number3;

	private Common_Digit_Number_S Number4;

	private GameObject Point1;

	private GameObject Point2;

	private GameObject Point3;

	private void Start()
	{
		Number1 = GetChild("0").GetComponent<Common_Digit_Number_S>();
		Number2 = GetChild("1").GetComponent<Common_Digit_Number_S>();
		Number3 = GetChild("2").GetComponent<Common_Digit_Number_S>();
		Number4 = GetChild("3").GetComponent<Common_Digit_Number_S>();
		Point1 = GetChild("point1");
		Point2 = GetChild("point2");
		Point3 = GetChild("point3");
	}

	private void Update()
	{
		UpdateShowSigned4();
	}

	/// <summary>
	/// Returns the first direct child with exactly this name, or null; grandchildren are not
	/// searched.
	/// </summary>
	private GameObject GetChild(string childName)
	{
		foreach (Transform child in base.gameObject.transform)
		{
			if (child.gameObject.name == childName)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Each range gets a format that leaves enough characters for the four digits, e.g. 42 becomes
	/// "42.000".
	/// </summary>
	private void UpdateShowSigned4()
	{
		string shownText;
		if (Value <= -999f)
		{
			shownText = "+00.000;-00.000";
		}
		else if (Value <= -100f)
		{
			shownText = Value.ToString("00.000;-00.000", CultureInfo.InvariantCulture);
		}
		else if (Value <= -10f)
		{
			shownText = Value.ToString("0.00", CultureInfo.InvariantCulture);
		}
		else if (Value <= -0.01)
		{
			shownText = Value.ToString("0.000", CultureInfo.InvariantCulture);
		}
		else if (Value < 0.001)
		{
			shownText = "0.000";
		}
		else if (Value < 10f)
		{
			shownText = Value.ToString("0.0000", CultureInfo.InvariantCulture);
		}
		else if (Value < 100f)
		{
			shownText = Value.ToString("0.000", CultureInfo.InvariantCulture);
		}
		else if (Value < 1000f)
		{
			shownText = Value.ToString("0.00", CultureInfo.InvariantCulture);
		}
		else if (Value < 9999f)
		{
			shownText = Value.ToString("00.000;-00.000", CultureInfo.InvariantCulture);
		}
		else
		{
			shownText = "000.0";
		}
		// The dot's index picks the point: 5.25 gives "5.2500", index 1, so Point3; 250 gives
		// "250.00", index 3, so Point1.
		int dotIndex = shownText.IndexOf('.');
		if (dotIndex >= 0)
		{
			Point1.SetActive(dotIndex == 3);
			Point2.SetActive(dotIndex == 2);
			Point3.SetActive(dotIndex == 1);
			// Dropping the dot leaves only the sign and digits, e.g. "52500", so the display shows
			// 5, 2, 5, 0.
			shownText = shownText.Substring(0, dotIndex) + shownText.Substring(dotIndex + 1, shownText.Length - dotIndex - 1);
		}
		else
		{
			Point1.SetActive(false);
			Point2.SetActive(false);
			Point3.SetActive(false);
		}
		// Only the first four characters are shown, with shownText[0] on Number4, so further digits are
		// cut off, not rounded.
		Number4.Value = shownText[0];
		Number3.Value = shownText[1];
		Number2.Value = shownText[2];
		Number1.Value = shownText[3];
	}
}
