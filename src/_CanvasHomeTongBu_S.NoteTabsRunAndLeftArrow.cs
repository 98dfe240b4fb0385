/*
 * Runs the home canvas's note tabs, the run button and the left arrow. Each tab's Down handler
 * sets Scv to 1, stores its note-type key in strCurrentNoteType, refreshes the notes, resets every
 * tab's colours and then paints its own button orange. Enter turns a tab label white, and Exit
 * greys it again unless that tab is the selected one. The run button checks that a scene is chosen
 * and marked as a demo before loading starts, and the left arrow steps back to the previous lab
 * under the current node.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Valve.VR;
public partial class _CanvasHomeTongBu_S : MonoBehaviour {

	public void OnJianJieDown(){
		Scv.value = 1;
		strCurrentNoteType = "slow";
		RefreshNotes();
		// The orange is applied after AllNoteTypeInitColor, so this button's colour is the last
		// one set.
		AllNoteTypeInitColor();
		// ColorBlock is a struct, so it is copied, edited and assigned back; editing cb alone
		// would not change the button.
		ColorBlock cb = gmeButtonJianJie.GetComponent<Button>().colors;
		cb.normalColor = Lab3D.colorOrange;
		cb.highlightedColor = Lab3D.colorOrange;
		gmeButtonJianJie.GetComponent<Button>().colors = cb;
	}
	public void OnJianJieEnter(){
		Lab3D.GetChildGameObjectStartsWith(gmeButtonJianJie,"BtnText").GetComponent<Text>().color = Color.white;
	}
	public void OnJianJieExit(){
		// A selected tab keeps its white label; any other tab goes back to grey, 154/255 (about
		// 0.6) on each channel.
		if(strCurrentNoteType!="slow"){
			Lab3D.GetChildGameObjectStartsWith(gmeButtonJianJie,"BtnText").GetComponent<Text>().color = new Color(154f/255f,154f/255f,154f/255f);
		}
	}
	public void OnMuDiDown(){
		Scv.value = 1;
		strCurrentNoteType = "aim";
		RefreshNotes();
		AllNoteTypeInitColor();
		ColorBlock cb = gmeButtonMuDi.GetComponent<Button>().colors;
		cb.normalColor = Lab3D.colorOrange;
		cb.highlightedColor = Lab3D.colorOrange;
		gmeButtonMuDi.GetComponent<Button>().colors = cb;
	}
	public void OnMuDiEnter(){
		Lab3D.GetChildGameObjectStartsWith(gmeButtonMuDi,"BtnText").GetComponent<Text>().color = Color.white;
	}
	public void OnMuDiExit(){
		if(strCurrentNoteType!="aim"){
			Lab3D.GetChildGameObjectStartsWith(gmeButtonMuDi,"BtnText").GetComponent<Text>().color = new Color(154f/255f,154f/255f,154f/255f);
		}
	}
	public void OnQiCaiDown(){
		Scv.value = 1;
		strCurrentNoteType = "equip";
		RefreshNotes();
		AllNoteTypeInitColor();
		ColorBlock cb = gmeButtonQiCai.GetComponent<Button>().colors;
		cb.normalColor = Lab3D.colorOrange;
		cb.highlightedColor = Lab3D.colorOrange;
		gmeButtonQiCai.GetComponent<Button>().colors = cb;
	}
	public void OnQiCaiEnter(){
		Lab3D.GetChildGameObjectStartsWith(gmeButtonQiCai,"BtnText").GetComponent<Text>().color = Color.white;
	}
	public void OnQiCaiExit(){
		if(strCurrentNoteType!="equip"){
			Lab3D.GetChildGameObjectStartsWith(gmeButtonQiCai,"BtnText").GetComponent<Text>().color = new Color(154f/255f,154f/255f,154f/255f);
		}
	}
	public void OnBuZhouDown(){
		Scv.value = 1;
		strCurrentNoteType = "step";
		RefreshNotes();
		AllNoteTypeInitColor();
		ColorBlock cb = gmeButtonBuZhou.GetComponent<Button>().colors;
		cb.normalColor = Lab3D.colorOrange;
		cb.highlightedColor = Lab3D.colorOrange;
		gmeButtonBuZhou.GetComponent<Button>().colors = cb;
	}
	public void OnBuZhouEnter(){
		Lab3D.GetChildGameObjectStartsWith(gmeButtonBuZhou,"BtnText").GetComponent<Text>().color = Color.white;
	}
	public void OnBuZhouExit(){
		if(strCurrentNoteType!="step"){
			Lab3D.GetChildGameObjectStartsWith(gmeButtonBuZhou,"BtnText").GetComponent<Text>().color = new Color(154f/255f,154f/255f,154f/255f);
		}
	}
	public void OnJieLunDown(){
		Scv.value = 1;
		strCurrentNoteType = "conclusion";
		RefreshNotes();
		AllNoteTypeInitColor();
		ColorBlock cb = gmeButtonJieLun.GetComponent<Button>().colors;
		cb.normalColor = Lab3D.colorOrange;
		cb.highlightedColor = Lab3D.colorOrange;
		gmeButtonJieLun.GetComponent<Button>().colors = cb;
	}
	public void OnJieLunEnter(){
		Lab3D.GetChildGameObjectStartsWith(gmeButtonJieLun,"BtnText").GetComponent<Text>().color = Color.white;
	}
	public void OnJieLunExit(){
		if(strCurrentNoteType!="conclusion"){
			Lab3D.GetChildGameObjectStartsWith(gmeButtonJieLun,"BtnText").GetComponent<Text>().color = new Color(154f/255f,154f/255f,154f/255f);
		}
	}
	public void OnYuanLiDown(){
		Scv.value = 1;
		strCurrentNoteType = "theory";
		RefreshNotes();
		AllNoteTypeInitColor();
		ColorBlock cb = gmeButtonYuanLi.GetComponent<Button>().colors;
		cb.normalColor = Lab3D.colorOrange;
		cb.highlightedColor = Lab3D.colorOrange;
		gmeButtonYuanLi.GetComponent<Button>().colors = cb;
	}
	public void OnYuanLiEnter(){
		Lab3D.GetChildGameObjectStartsWith(gmeButtonYuanLi,"BtnText").GetComponent<Text>().color = Color.white;
	}
	public void OnYuanLiExit(){
		if(strCurrentNoteType!="theory"){
			Lab3D.GetChildGameObjectStartsWith(gmeButtonYuanLi,"BtnText").GetComponent<Text>().color = new Color(154f/255f,154f/255f,154f/255f);
		}
	}
	public void OnButtonRunDown(){
		// An empty currentScene means no lab is chosen, so nothing runs.
		if(Chm_Chu_Labs.currentScene==""){
			return;
		}
		// Stops repeated presses from starting the loading coroutine more than once.
		if(isClickRunButton){
			return;
		}
		isClickRunButton = true;
		// Any entry whose strUnityNO matches the current scene and is not marked in isDemo ends
		// the run here.
		for(int i=0;i<Chm_Chu_Labs.labCount;i++){
			if(Chm_Chu_Labs.strUnityNO[i]==Chm_Chu_Labs.currentScene){
				if(!Chm_Chu_Labs.isDemo[i]){
					return;
				}
			}
		}
		Lab3D.Init();

        // 关闭canvas首页
		Lab3D.isCanvasHomeTongBu = false;
		Lab3D.environmentQiTi = "workshop";
        Lab3D.isLoading = true;
		slidrValue.gameObject.SetActive(true);
        StartCoroutine(StartLoading());
		// StartCoroutine returns at the coroutine's first yield, so isLoading is true only while
		// that first synchronous part of StartLoading runs.
		Lab3D.isLoading = false;
    }

	/// <summary>
	/// Takes a percentage from 0 to 100; the slider gets it scaled by 0.01, e.g. 45.5 gives 0.455
	/// and the text "45.50%". The clamp runs after the slider is set, so 102 shows as "100.00%" in
	/// the text only.
	/// </summary>
	void ShowPercent(float displayProgress){
		slidrValue.gameObject.SetActive(true);
        slidrValue.value = displayProgress * 0.01f;
		if(displayProgress>100f){
			displayProgress = 100f;
		}
        textValue.text = Lab3D.languagesDic["progress"]+displayProgress.ToString("F2")+"%";
	}
	public void OnArrowLeftDown(){
		// Moving to another lab always reopens the intro tab with its label highlighted.
		OnJianJieEnter();
		OnJianJieDown();
		int currentIndex = Chm_Chu_Labs.SceneNameToIndex(Chm_Chu_Labs.currentScene);
		ChangeL_R(currentIndex-1);
		// After a step left there is a lab to the right again, so the right arrow is enabled.
		gmeArrowRight.GetComponent<Button>().interactable = true;
		if(currentIndex==-1){
			Debug.LogError("实验场景错误");
			return;
		}
		// Searches backward for the nearest earlier lab under the current node, e.g. from index 5
		// it checks 4, 3 and so on down to 0; the first match becomes the current scene.
		for(int i=currentIndex-1;i>=0;i--){
			if(Chm_Chu_Labs.strLabNode[i].StartsWith("./"+Chm_Chu_Labs.currentNode)){
				Chm_Chu_Labs.currentScene = Chm_Chu_Labs.strUnityNO[i];
				RefreshNotes();
				return;
			}
		}
		// No earlier lab shares the node, so the left arrow is disabled.
		gmeArrowLeft.GetComponent<Button>().interactable = false;
    }
	public void OnArrowLeftEnter()
	{
		ColorBlock cb = gmeArrowLeft.GetComponent<Button>().colors;
		cb.highlightedColor = Lab3D.colorOrange;
		gmeArrowLeft.GetComponent<Button>().colors = cb;
	}
	public void OnArrowLeftExit()
	{
		ColorBlock cb = gmeArrowLeft.GetComponent<Button>().colors;
		// Setting the highlight back to the normal colour removes the hover tint once the pointer
		// leaves.
		cb.highlightedColor = cb.normalColor;
		gmeArrowLeft.GetComponent<Button>().colors = cb;
	}

}
