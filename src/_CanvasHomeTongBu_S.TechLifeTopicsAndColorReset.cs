/*
 * Handles presses and hovers for two topic filter buttons on a home canvas, and resets the colors
 * of the topic and note-type button groups. A press stores the topic's node in
 * Chm_Chu_Labs.currentNode, resets all topic buttons, paints the pressed one orange, refreshes and
 * searches the labs, and shows or hides the items panel by _style. Hovering whitens the label;
 * leaving greys it unless that topic is the current node.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Networking;
using DG.Tweening.Core.Enums;
using System.Runtime.CompilerServices;



public partial class _CanvasHomeTongBu_S : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnHuaXueYuJiShuDown()
	{
		// Set before AllZhiShiDianInitColor because the reset calls OnHuaXueYuJiShuExit, which
		// skips greying this label only when currentNode already matches.
		Chm_Chu_Labs.currentNode = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9786);
		AllZhiShiDianInitColor();
		// ColorBlock is a struct, so the copy is edited and assigned back; without that assignment
		// the button keeps its old colors.
		ColorBlock colors = gmeButtonHuaXueYuJiShu.GetComponent<Button>().colors;
		colors.normalColor = Lab3D.colorOrange;
		colors.highlightedColor = Lab3D.colorOrange;
		gmeButtonHuaXueYuJiShu.GetComponent<Button>().colors = colors;
		RefreshLabs();
		SearchLab();
		// _style 1 shows the items panel and 0 hides it; any other value leaves it as it was.
		if (_style == 1)
		{
			gmePanelItems.SetActive(true);
		}
		if (_style == 0)
		{
			gmePanelItems.SetActive(false);
		}
		// The panel title copies the text of the first Text found among the button's children.
		gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonHuaXueYuJiShu.GetComponentInChildren<Text>().text;
		// LastBtn records 7 for this topic; the sibling handler records 8.
		LastBtn = 7;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnHuaXueYuJiShuEnter()
	{
		// The label is the child whose name starts with "string_10026".
		Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueYuJiShu, "string_10026").GetComponent<Text>().color = Color.white;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnHuaXueYuJiShuExit()
	{
		GameObject gameObject = Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueYuJiShu, "string_10026");
		// The selected topic keeps its label color on pointer exit; otherwise it turns grey.
		if (Chm_Chu_Labs.currentNode != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9786))
		{
			gameObject.GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnHuaXueYuShengHuoDown()
	{
		// Same order as OnHuaXueYuJiShuDown: the node is stored before the reset so this button's
		// label is not greyed.
		Chm_Chu_Labs.currentNode = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9800);
		AllZhiShiDianInitColor();
		ColorBlock colors = gmeButtonHuaXueYuShengHuo.GetComponent<Button>().colors;
		colors.normalColor = Lab3D.colorOrange;
		colors.highlightedColor = Lab3D.colorOrange;
		gmeButtonHuaXueYuShengHuo.GetComponent<Button>().colors = colors;
		RefreshLabs();
		SearchLab();
		if (_style == 1)
		{
			gmePanelItems.SetActive(true);
		}
		if (_style == 0)
		{
			gmePanelItems.SetActive(false);
		}
		gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonHuaXueYuShengHuo.GetComponentInChildren<Text>().text;
		LastBtn = 8;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnHuaXueYuShengHuoEnter()
	{
		Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueYuShengHuo, "string_10026").GetComponent<Text>().color = Color.white;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnHuaXueYuShengHuoExit()
	{
		GameObject gameObject = Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueYuShengHuo, "string_10026");
		if (Chm_Chu_Labs.currentNode != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9800))
		{
			gameObject.GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AllZhiShiDianInitColor()
	{
		// Starts from gmeButtonQuanBu's block, so pressed, disabled and other fields stay that
		// button's; only normal and highlighted change, and all nine topic buttons get the same
		// block.
		ColorBlock colors = gmeButtonQuanBu.GetComponent<Button>().colors;
		colors.normalColor = new Color(0.21176471f, 0.21176471f, 0.21176471f);
		colors.highlightedColor = new Color(0.69803923f, 0.41568628f, 0.15686275f);
		gmeButtonQuanBu.GetComponent<Button>().colors = colors;
		gmeButtonHuaXueShiYan.GetComponent<Button>().colors = colors;
		gmeButtonHuaXueJiChuGaiNian.GetComponent<Button>().colors = colors;
		gmeButtonZhongYaoDeWuJiWu.GetComponent<Button>().colors = colors;
		gmeButtonWuZhiJieGouYuXingZhi.GetComponent<Button>().colors = colors;
		gmeButtonHuaXueFanYingYuanLi.GetComponent<Button>().colors = colors;
		gmeButtonYouJiHuaXueJiChu.GetComponent<Button>().colors = colors;
		gmeButtonHuaXueYuJiShu.GetComponent<Button>().colors = colors;
		gmeButtonHuaXueYuShengHuo.GetComponent<Button>().colors = colors;
		// For the two topics in this file, these exit calls grey every label except the current
		// node's.
		OnQuanBuExit();
		OnLiXueExit();
		OnNengLiangExit();
		OnGuangXueExit();
		OnDianXueExit();
		OnShengXianXiangExit();
		OnYouJiHuaXueJiChuExit();
		OnHuaXueYuJiShuExit();
		OnHuaXueYuShengHuoExit();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AllNoteTypeInitColor()
	{
		// Also based on gmeButtonQuanBu's block but with a slightly darker normal color, and
		// applied only to the six note-type buttons, not to gmeButtonQuanBu itself.
		ColorBlock colors = gmeButtonQuanBu.GetComponent<Button>().colors;
		colors.normalColor = new Color(0.1764706f, 0.1764706f, 0.1764706f);
		colors.highlightedColor = new Color(0.69803923f, 0.41568628f, 0.15686275f);
		gmeButtonJianJie.GetComponent<Button>().colors = colors;
		gmeButtonMuDi.GetComponent<Button>().colors = colors;
		gmeButtonQiCai.GetComponent<Button>().colors = colors;
		gmeButtonBuZhou.GetComponent<Button>().colors = colors;
		gmeButtonJieLun.GetComponent<Button>().colors = colors;
		gmeButtonYuanLi.GetComponent<Button>().colors = colors;
		OnJianJieExit();
		OnMuDiExit();
		OnQiCaiExit();
		OnBuZhouExit();
		OnJieLunExit();
		OnYuanLiExit();
	}
}
