using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Catalogue of labs kept in parallel arrays: the same index in strUnityNO, strLabName, strLabNode
/// and isDemo describes one lab. Only the first labCount slots are filled by init; later slots stay
/// null or false.
/// </summary>
public static class Chm_Chu_Labs
{
	public static string[] strUnityNO;

	public static string[] strLabName;

	public static string[] strLabNode;

	public static bool[] isDemo;

	public static int labCount;

	private static string target;

	private static string source;

	public static string currentNode;

	public static string currentScene;

	public static float ScrollbarVerticalValue;

	public static bool isPassNetFailed;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string GetLabNameFromUnityNO(string unityNO)
	{
		// This scans the whole array, not just the first labCount slots. Unfilled slots are null,
		// and == on strings compares null without throwing, so those slots simply never match.
		for (int num = 0; num < strUnityNO.Length; num++)
		{
			// If a scene id appears more than once, the first (lowest) index wins.
			if (strUnityNO[num] == unityNO)
			{
				// Drops the first three characters of the stored name and returns the rest. For
				// example, a 12-character entry yields the 9 characters from index 3 on. An entry
				// shorter than three characters makes Substring throw.
				return strLabName[num].Substring(3, strLabName[num].Length - 3);
			}
		}
		// Unlike SceneNameToLabName, a miss here is logged as an error before the empty string is
		// returned.
		UnityEngine.Debug.LogError("Error, cannot found lab unity no: " + unityNO);
		// Callers cannot tell a missing lab from a lab whose trimmed title is empty; both give "".
		return "";
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void init()
	{
		// num is the slot being written. Each block fills one lab's three parallel entries and
		// then advances num, so the order of blocks fixes each lab's index. Inserting or removing
		// a block shifts every later index, including the fixed isDemo positions below.
		int num = 0;
		// Each value comes from the same string lookup call, keyed by a number. Several labs reuse
		// the same node key, so they share a start node.
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9666);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65568);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65638);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65664);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65742);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65768);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22518);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65794);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65814);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65840);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38322);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65860);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65876);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49334);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65962);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65876);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65998);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66024);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66046);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66124);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66150);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66182);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(28528);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66230);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66182);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(28502);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66262);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66182);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66288);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66314);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66414);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66440);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66458);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66484);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66584);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66610);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63826);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66630);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66738);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66764);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66800);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66826);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66852);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66878);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66336);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63852);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66910);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66928);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66982);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67008);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67032);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67058);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66502);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67082);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67108);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67144);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67170);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67192);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67218);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67250);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67276);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(66656);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67306);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67332);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67352);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67436);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67462);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67352);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(14750);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67488);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67594);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67620);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67644);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67670);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67702);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67728);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67514);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67750);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67776);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67810);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67890);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67916);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67942);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68026);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68052);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68076);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68132);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68158);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67942);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68188);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68214);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67810);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68238);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68264);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68294);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68356);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68382);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68294);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68412);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68438);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68294);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68476);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68502);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68524);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22544);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68612);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68644);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68728);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68754);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68644);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68822);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68848);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68644);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68890);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68916);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68940);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69004);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69030);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68940);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69058);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69084);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69118);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69214);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69240);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69118);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69276);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69302);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69328);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69386);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69412);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69328);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69438);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69464);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69484);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69552);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69578);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69484);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69620);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69646);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69674);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69738);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69764);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69674);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69788);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69814);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69846);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69910);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69936);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70014);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70040);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70080);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70160);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70186);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70080);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70210);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70236);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70264);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70290);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70362);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70388);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70418);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70444);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70474);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70500);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70314);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70534);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70560);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70586);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70640);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70666);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70688);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70714);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65586);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70730);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70756);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70780);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70840);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70866);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70780);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70882);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70908);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70930);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(70984);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71010);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71102);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71128);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65008);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71170);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71210);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71236);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71272);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71298);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71358);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71384);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71428);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71454);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71502);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71528);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71574);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71600);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71650);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71676);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71040);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71710);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71736);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71822);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71848);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71876);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71902);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71930);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71956);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71976);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72002);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72028);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72054);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(71766);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72080);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72106);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72134);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72180);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72206);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72134);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72230);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72256);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72134);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22492);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72282);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72316);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63800);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72370);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72316);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72394);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72420);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72316);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72454);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72480);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72512);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72554);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72580);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72512);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72614);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72640);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72672);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72698);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72722);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72748);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72782);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72808);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72828);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72854);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72880);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72906);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72930);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72956);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72990);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73016);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(69964);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30876);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73060);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73092);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73144);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73170);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73092);
		num++;
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73190);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73216);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73092);
		num++;
		// The last block does not advance num, so num still points at the final filled slot when
		// labCount is computed.
		strUnityNO[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73250);
		strLabName[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73276);
		strLabNode[num] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65684);
		// num is the index of the last lab, so the count is num + 1. With the blocks above, num
		// ends at 104, giving 105 labs, which fits in the 180-slot arrays. More than 180 blocks
		// would throw IndexOutOfRangeException.
		labCount = num + 1;
		// Demo flags are set by fixed index. Each index must stay below labCount (the highest here
		// is 98 out of 105) and refers to whichever lab sits in that slot. Reordering the blocks
		// above changes which labs are open in the demo. Slots not listed keep the false value
		// from the static constructor.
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
	/// Returns the trimmed title for a scene id, or "" if none matches. The loop is bounded by
	/// labCount, so before init runs it always returns "". Unlike GetLabNameFromUnityNO, a miss
	/// here is silent.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string SceneNameToLabName(string strSceneName)
	{
		for (int num = 0; num < labCount; num++)
		{
			if (strUnityNO[num] == strSceneName)
			{
				// Same rule as GetLabNameFromUnityNO: the first three characters are removed, and
				// a stored name shorter than three characters throws.
				return strLabName[num].Substring(3, strLabName[num].Length - 3);
			}
		}
		return "";
	}

	/// <summary>
	/// Returns the slot index of a scene id, which is the index to use with strLabName, strLabNode
	/// and isDemo. It returns -1 when nothing matches, including before init has set labCount.
	/// Check for -1 before indexing, or the array access throws.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int SceneNameToIndex(string strSceneName)
	{
		for (int num = 0; num < labCount; num++)
		{
			if (strUnityNO[num] == strSceneName)
			{
				// With duplicate ids, the lowest index is returned.
				return num;
			}
		}
		return -1;
	}

	/// <summary>
	/// Runs once, before the first access to any member of this class.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static Chm_Chu_Labs()
	{
		// Chm_Variables.init runs before any field here is assigned, so anything it does happens
		// first on first use of this class.
		Chm_Variables.init();
		// The capacity of 180 is shared by all four parallel arrays. init writes to them by index
		// without checking bounds, so the number of labs must stay at or below this size. The four
		// sizes must stay equal.
		strUnityNO = new string[180];
		strLabName = new string[180];
		strLabNode = new string[180];
		isDemo = new bool[180];
		// labCount stays 0 until init runs. The lookups bounded by labCount return their not-found
		// values until then.
		labCount = 0;
		target = "/StreamingAssets/Data/text.txt";
		source = "/StreamingAssets/Data/Chm_Lis_Labs.txt";
		// Empty string, not null, so callers can compare or concatenate without a null check
		// before any selection is made.
		currentNode = "";
		currentScene = "";
		// 1 is the top end of a normalized vertical scroll position in Unity's scroll UI, so a
		// fresh list starts scrolled to the top.
		ScrollbarVerticalValue = 1f;
		isPassNetFailed = false;
	}
}
