/*
 * Builds a fixed table of labs and looks up entries in it by scene identifier. The table is three
 * parallel string arrays plus a bool array, all sharing one slot index. The static constructor
 * allocates 180 slots per array and sets defaults, but the table stays empty (labCount 0) until
 * init fills the slots in block order and then sets labCount and the demo flags. Each lookup
 * compares its argument with strUnityNO using ordinal, case-sensitive string equality and takes
 * the first match. The name lookups read the same slot of strLabName with its first three
 * characters removed.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Chm_Chu_Labs
{
	/// <summary>
	/// Scene identifier for each lab slot, and the key every lookup in this class matches against.
	/// After init, slots at labCount and above still hold null because init never writes them.
	/// </summary>
	public static string[] strUnityNO;

	/// <summary>
	/// Lab name for each slot, stored with a three-character prefix that both name lookups remove
	/// with Substring(3, Length - 3). A stored name shorter than three characters would make those
	/// lookups throw ArgumentOutOfRangeException.
	/// </summary>
	public static string[] strLabName;

	/// <summary>
	/// Node value for each slot. init passes the same node argument for many slots. For example,
	/// 65684 is used for slots 1 through 4 and for the last slot, and 71040 for slots 69 through
	/// 78, so labs are grouped by a shared argument.
	/// </summary>
	public static string[] strLabNode;

	/// <summary>
	/// Demo flag for each slot. A new bool array starts all false, so the only true entries are the
	/// ones init sets explicitly. Nothing here sets an entry back to false.
	/// </summary>
	public static bool[] isDemo;

	/// <summary>
	/// Number of filled slots: 0 from the static constructor until init runs, then one more than
	/// the last written index. SceneNameToLabName and SceneNameToIndex only scan indices below this
	/// value, so before init they match nothing.
	/// </summary>
	public static int labCount;

	/// <summary>
	/// Private path string assigned only in the static constructor.
	/// </summary>
	private static string target;

	/// <summary>
	/// Private path string assigned only in the static constructor, next to target.
	/// </summary>
	private static string source;

	/// <summary>
	/// Public shared state that other code may read and write. It starts as an empty string rather
	/// than null.
	/// </summary>
	public static string currentNode;

	/// <summary>
	/// Public shared state that starts as an empty string rather than null. This class only
	/// initializes it and does not compare it against the table.
	/// </summary>
	public static string currentScene;

	/// <summary>
	/// Starts at 1f, the upper end of the 0 to 1 range that Unity scrollbar values use. This class
	/// only sets the starting value.
	/// </summary>
	public static float ScrollbarVerticalValue;

	/// <summary>
	/// Public flag that starts false. Nothing in this class reads it or sets it again.
	/// </summary>
	public static bool isPassNetFailed;

	/// <summary>
	/// Linear search over the full array length (180) rather than labCount, so unfilled slots,
	/// which hold null, are compared as well. On the first match it returns the stored name without
	/// its three-character prefix. When nothing matches, it logs through Unity's Debug.LogError and
	/// returns "". That differs from SceneNameToLabName, which returns "" without logging. Every
	/// call made before init falls through to the logged branch.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string GetLabNameFromUnityNO(string unityNO)
	{
		for (int i = 0; i < strUnityNO.Length; i++)
		{
			if (strUnityNO[i] == unityNO)
			{
				// Keeps the characters from index 3 to the end. For example, a stored name 10
				// characters long gives its last 7 characters, and a name exactly 3 characters
				// long gives "".
				return strLabName[i].Substring(3, strLabName[i].Length - 3);
			}
		}
		// Reached only after every slot has failed to match. The log line includes the identifier
		// searched for, so a misspelt or unregistered scene identifier shows up in the Unity
		// console.
		UnityEngine.Debug.LogError("Error, cannot found lab unity no: " + unityNO);
		// An empty string means "not found". A caller cannot tell it apart from a lab whose stored
		// name is exactly three characters long, since that also reduces to "".
		return "";
	}

	/// <summary>
	/// Fills the whole table in one pass. For each lab it stores the identifier, name and node
	/// returned by vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb for fixed numeric arguments,
	/// then sets labCount and the demo flags. The runtime runs the static constructor before this
	/// body, so the arrays already exist. A second call writes the same slots from the same
	/// arguments and sets the same flags. It never clears entries beyond labCount or flags set
	/// earlier.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void init()
	{
		// labIndex is the slot being written. Each block fills one lab's three parallel entries and
		// then advances labIndex, so the order of blocks fixes each lab's index. Inserting or removing
		// a block shifts every later index, including the fixed isDemo positions below.
		int labIndex = 0;
		// Slot 0, which isDemo[0] marks as a demo slot below. Its node argument 65586 is passed
		// again for slots 58, 64 and 65.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9666);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65568);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		labIndex++;
		// Slot 1. Its node argument 65684 is shared with slots 2, 3 and 4 and with the final slot
		// written at the end of this method.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65638);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65664);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65742);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65768);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		labIndex++;
		// Slot 3, a demo slot because of isDemo[3]. It is the fourth block, so SceneNameToIndex
		// returns 3 for this identifier.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22518);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65794);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		labIndex++;
		// Slot 4, also flagged as a demo slot. It is the last of the four slots after slot 0 that
		// share node argument 65684.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65814);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65840);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38322);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65860);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65876);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49334);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65962);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65876);
		labIndex++;
		// Slot 7, flagged in isDemo. Its node argument 66046 appears only here.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65998);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66024);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66046);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66124);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66150);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66182);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(28528);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66230);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66182);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(28502);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66262);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66182);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66288);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66314);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66414);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66440);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66458);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66484);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		labIndex++;
		// Slot 14. Slots 14 and 15 are both demo slots even though their node arguments differ.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66584);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66610);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63826);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66630);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66738);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66764);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66800);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66826);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66852);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66878);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		labIndex++;
		// Slot 19, flagged in isDemo. Its node argument 66928 is not passed for any other slot.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63852);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66910);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66928);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66982);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67008);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67032);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67058);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67082);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67108);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67144);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67170);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67192);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67218);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67250);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67276);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67306);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67332);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67352);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67436);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67462);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67352);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(14750);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67488);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67594);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67620);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67644);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67670);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67702);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67728);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67750);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67776);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67810);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67890);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67916);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67942);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68026);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68052);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68076);
		labIndex++;
		// Slot 35, one of the demo slots. Its node argument 67942 is also passed for slot 33.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68132);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68158);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67942);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68188);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68214);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67810);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68238);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68264);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68294);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68356);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68382);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68294);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68412);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68438);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68294);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68476);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68502);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68524);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22544);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68612);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68644);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68728);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68754);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68644);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68822);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68848);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68644);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68890);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68916);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68940);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69004);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69030);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68940);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69058);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69084);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69118);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69214);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69240);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69118);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69276);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69302);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69328);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69386);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69412);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69328);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69438);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69464);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69484);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69552);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69578);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69484);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69620);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69646);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69674);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69738);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69764);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69674);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69788);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69814);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69846);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69910);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69936);
		// Slot 55 passes node argument 69964, which is passed again for slots 93 through 100.
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70014);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70040);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70080);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70160);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70186);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70080);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70210);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70236);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70264);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70290);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70362);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70388);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70418);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70444);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70474);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70500);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70534);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70560);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70586);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70640);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70666);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70688);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70714);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70730);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70756);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70780);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70840);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70866);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70780);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70882);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70908);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70930);
		labIndex++;
		// Slot 69, flagged in isDemo. It opens a run of ten consecutive slots, 69 to 78, that all
		// pass node argument 71040 to KX0HrYNeb.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70984);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71010);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71102);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71128);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65008);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71170);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71210);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71236);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71272);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71298);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71358);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71384);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71428);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71454);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71502);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71528);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71574);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71600);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		// Slot 78, the last of the ten slots that share node argument 71040. isDemo[78] flags it,
		// as it does slot 69 at the start of the run.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71650);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71676);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71710);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71736);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71822);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71848);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71876);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71902);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71930);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71956);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71976);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72002);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72028);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72054);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72080);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72106);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72134);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72180);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72206);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72134);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72230);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72256);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72134);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22492);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72282);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72316);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63800);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72370);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72316);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72394);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72420);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72316);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72454);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72480);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72512);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72554);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72580);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72512);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72614);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72640);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72672);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72698);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72722);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72748);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72782);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72808);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72828);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72854);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		// Slot 98, the highest index that isDemo sets to true. It lies inside the run of slots 93
		// to 100 that share node argument 69964.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72880);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72906);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72930);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72956);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72990);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73016);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30876);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73060);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73092);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73144);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73170);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73092);
		labIndex++;
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73190);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73216);
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73092);
		labIndex++;
		// The last block does not advance labIndex, so labIndex still points at the final filled slot when
		// labCount is computed.
		strUnityNO[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73250);
		strLabName[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73276);
		// The final slot (104) passes the same node argument, 65684, as slots 1 through 4.
		strLabNode[labIndex] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		// labIndex is the index of the last lab, so the count is labIndex + 1. With the blocks above, labIndex
		// ends at 104, giving 105 labs, which fits in the 180-slot arrays. More than 180 blocks
		// would throw IndexOutOfRangeException.
		labCount = labIndex + 1;
		// The indices refer to block order in this method, not to any value stored in the arrays.
		// For example, isDemo[3] flags the lab written by the fourth block, whose identifier
		// argument is 22518. All 20 indices are below labCount (105), so each one refers to a
		// filled slot.
		isDemo[0] = true;
		isDemo[3] = true;
		isDemo[4] = true;
		isDemo[7] = true;
		isDemo[14] = true;
		isDemo[15] = true;
		isDemo[17] = true;
		isDemo[19] = true;
		isDemo[22] = true;
		isDemo[35] = true;
		isDemo[40] = true;
		isDemo[45] = true;
		isDemo[49] = true;
		isDemo[50] = true;
		isDemo[53] = true;
		isDemo[58] = true;
		isDemo[67] = true;
		isDemo[69] = true;
		isDemo[78] = true;
		isDemo[98] = true;
	}

	/// <summary>
	/// Uses the same match-and-strip rule as GetLabNameFromUnityNO, but the loop stops at labCount
	/// and nothing is logged on a miss. Before init, labCount is 0 and the result is always "".
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string SceneNameToLabName(string strSceneName)
	{
		// Bounding the loop by labCount keeps it to slots that init has written, so the null slots
		// above are never compared.
		for (int i = 0; i < labCount; i++)
		{
			if (strUnityNO[i] == strSceneName)
			{
				// If two slots held equal identifiers, the lower index would win because the loop
				// returns on its first match.
				return strLabName[i].Substring(3, strLabName[i].Length - 3);
			}
		}
		// Returns "" on a miss with no log entry. Callers that need to tell a miss apart from a
		// real name should use SceneNameToIndex.
		return "";
	}

	/// <summary>
	/// Returns the slot index for an identifier, which can then be used with strLabName, strLabNode
	/// and isDemo. It returns -1 when nothing matches, including every call made before init, so
	/// callers must check the result before indexing, because an array access at -1 throws
	/// IndexOutOfRangeException.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int SceneNameToIndex(string strSceneName)
	{
		for (int i = 0; i < labCount; i++)
		{
			if (strUnityNO[i] == strSceneName)
			{
				// For example, the identifier written by the fourth block in init gives 3, and
				// isDemo[3] is true for that lab.
				return i;
			}
		}
		// -1 can never be a real slot index, so it cannot be confused with a match.
		return -1;
	}

	/// <summary>
	/// Runs once, before the first access to any static member of this class, so the arrays are
	/// allocated by the time init or any lookup runs. It does not fill them; that is left to init.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static Chm_Chu_Labs()
	{
		// Chm_Variables.init runs and returns before any field of this class is assigned.
		Chm_Variables.init();
		// 180 is the shared capacity of all four arrays. They must stay the same length, because
		// every lab's data lives at the same index in each of them, and init needs at least as
		// many slots as it has blocks.
		strUnityNO = new string[180];
		strLabName = new string[180];
		strLabNode = new string[180];
		isDemo = new bool[180];
		// Setting labCount to 0 here makes the labCount-bounded lookups find nothing until init
		// has filled the table.
		labCount = 0;
		// Both path strings start with a slash and sit under StreamingAssets/Data. They are the
		// only values assigned to target and source.
		target = "/StreamingAssets/Data/text.txt";
		source = "/StreamingAssets/Data/Chm_Lis_Labs.txt";
		currentNode = "";
		currentScene = "";
		// Sets the starting scrollbar value to 1f. Other code can change it later because the
		// field is public.
		ScrollbarVerticalValue = 1f;
		// Cleared here so the flag starts false.
		isPassNetFailed = false;
	}
}
