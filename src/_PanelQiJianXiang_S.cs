/*
 * Runs an equipment-box panel whose tab handlers pick a sub-panel in Lab3D.labQJX, rebuild its row
 * of button prefabs left to right and record the total content width. When that width exceeds the
 * visible panel, a scrollbar is shown, and while it is held Update eases the row toward the
 * scrollbar value each frame. Each tab index keeps its own saved scroll value in
 * scrollCurrentValueQJX, so that array needs at least two slots. Mouse handlers publish press
 * state through shared Lab3D flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class _PanelQiJianXiang_S : MonoBehaviour
{
	GameObject gmePanelQJXButtons;
	GameObject gmeScrollbarQJX;
	
	/// <summary>
	/// Indexed by currentPanelQJXIndex; holds the eased scroll position that CreatButtons restores
	/// into the scrollbar.
	/// </summary>
	public float[] scrollCurrentValueQJX;//current position
	public int currentPanelQJXIndex;
	private bool isScrollBarDown =false;
	void Awake()
	{
		gmePanelQJXButtons = Lab3D.GetChildGameObjectStartsWith(gameObject, "_PanelQJXButtons");
		if(gmePanelQJXButtons!=null){
			// The scrollbar is looked up only when the buttons panel exists, and Start builds
			// buttons under the same condition.
			gmeScrollbarQJX = Lab3D.GetChildGameObjectStartsWith(gameObject, "Scrollbar_QJX");
		}
	}
	// Use this for initialization
	void Start () {
		
		if(gmePanelQJXButtons!=null){
			OnButtonChem_HXRQDown();
		}
	}
	
	// Update is called once per frame
	
	void Update () {
		
		if (!isScrollBarDown) return;
		Scrollbar sb = gmeScrollbarQJX.GetComponent<Scrollbar>();
		if(Mathf.Abs(scrollCurrentValueQJX[currentPanelQJXIndex] - sb.value) > 0.000001f){
			RectTransform rtgQJXB = gmePanelQJXButtons.GetComponent<RectTransform>();
			Rect rect = rtgQJXB.rect;
			float width = rect.width;
			//move to posiiton
			float	des_x = -(Lab3D.labQJX.width-width) * scrollCurrentValueQJX[currentPanelQJXIndex];
			// Closes a third of the gap each frame: with stored 0, scrollbar 0.6 and 300 pixels of
			// overflow, the value becomes 0.2 and x moves from 0 to -60; des_x holds the previous
			// position, so the snap below fires once a step moves less than one pixel.
			scrollCurrentValueQJX[currentPanelQJXIndex] += (sb.value - scrollCurrentValueQJX[currentPanelQJXIndex])/3;
			float	x = -(Lab3D.labQJX.width-width) * scrollCurrentValueQJX[currentPanelQJXIndex];
			rtgQJXB.anchoredPosition = new Vector2(x,0);
			if(Mathf.Abs(x - des_x)<1){
				scrollCurrentValueQJX[currentPanelQJXIndex] = sb.value;
				rtgQJXB.anchoredPosition = new Vector2(-(Lab3D.labQJX.width-width) * sb.value,0);
			}
		}
	}
	void CreatButtons()
	{
		RectTransform rtgQJXB = gmePanelQJXButtons.GetComponent<RectTransform>();
		float PanelWidth = rtgQJXB.rect.width;
		int i = 0;
	
		for(; i<gmePanelQJXButtons.transform.childCount; i++)
		{
			Destroy(gmePanelQJXButtons.transform.GetChild(i).gameObject);	
		}

		// The layout cursor starts at the panel's left edge; each shown button adds a gap of 20,
		// is centred at cursor plus half its width at height 53, then moves the cursor on by its
		// width.
		Lab3D.labQJX.left = -PanelWidth/2;

		foreach (LabQJX.QJXButton item in Lab3D.labQJX.buttons) {
			if(item.subPanelQJX==Lab3D.labQJX.currentSubPanelQJX)
			{
				item.Count = item.Count0;
				
				if(item.Count==0)	continue;
				Lab3D.labQJX.left+=20;
				GameObject go = (GameObject)Instantiate(Resources.Load(item.prefabBtnName), Vector3.zero, Quaternion.identity);
				
				item.gmeObjBtnName = item.prefabBtnName.Substring( item.prefabBtnName.LastIndexOf('/')+1) +Lab3D.QJXBtnNO++;
				go.name = item.gmeObjBtnName;
				
				go.transform.SetParent(gmePanelQJXButtons.transform);
				go.transform.localScale = new Vector3(1, 1, 1);
				GameObject gmeChildImg = Lab3D.GetChildGameObjectByName(go, "Image_QJXBGPIC");
				if(gmeChildImg!=null) {
					if(item.type == -1)
						gmeChildImg.GetComponent<Image>().enabled = true;
					else  gmeChildImg.GetComponent<Image>().enabled = false;
				}
				RectTransform rtgQJXBBtn = go.GetComponent<RectTransform>();
				rtgQJXBBtn.anchoredPosition = new Vector2(Lab3D.labQJX.left+rtgQJXBBtn.rect.width/2,53);	
				item.anchoredPosition = rtgQJXBBtn.anchoredPosition;
				Lab3D.labQJX.left += rtgQJXBBtn.rect.width;
			}
		}
		// Example: a 400-wide panel with two 60-wide buttons ends the cursor at -40, giving width
		// 180, so the scrollbar hides and the row shifts right by 110 to centre it.
		Lab3D.labQJX.width = Lab3D.labQJX.left + PanelWidth/2+20;
		
		if(Lab3D.labQJX.width < PanelWidth)
		{
			gmeScrollbarQJX.SetActive(false);
			rtgQJXB.anchoredPosition = new Vector2((PanelWidth-Lab3D.labQJX.width)/2,0);
			return;
		}
		Scrollbar sb = gmeScrollbarQJX.GetComponent<Scrollbar>();
		sb.size = PanelWidth/Lab3D.labQJX.width;
		// Keeps the thumb at least 7 percent of the track for long rows.
		if(sb.size < 0.07f) {
			sb.size = 0.07f;
			}
		sb.value = scrollCurrentValueQJX[currentPanelQJXIndex];
		gmeScrollbarQJX.SetActive(true);
		rtgQJXB.anchoredPosition = new Vector2(-(Lab3D.labQJX.width-rtgQJXB.rect.width)*sb.value,0);
	}
	public void OnMouseDown()
	{
		Lab3D.gmePanelControlDown = this.gameObject;
		
		Lab3D.isPanelControlDown = true;
		
		Lab3D.isMouseCtrlButton = true;
	}
	public void OnMouseUp()
	{
		Lab3D.isPanelControlDown = false;	
		Lab3D.gmePanelControlDown = null;
	}
	
	public void OnClose( )
	{
		// Saves the panel's position in shared state before hiding it.
		Lab3D.labQJX.AnchoredPosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
		gameObject.SetActive(false);
	}
	
	public void OnPanelQJXButtonsMouseDown( )
	{
		Debug.Log("OnPanelQJXButtonsMouseDown");
		GameObject cameraMai = GameObject.Find("CameraMain");
		CameraMain_S cmdScript = cameraMai.GetComponent<CameraMain_S>();
		cmdScript.OnPanelQJXButtonsMouseDown();
	}
	public void OnScrollBarMouseDown( )
	{
	
		isScrollBarDown =true;
		Lab3D.isMouseCtrlButton = true;
	}
	public void OnScrollBarMouseUp( )
	{

		isScrollBarDown =false;
		Lab3D.isMouseCtrlButton = false;
	}
	
	public void OnButtonChem_HXRQDown( )
	{
		Lab3D.labQJX.currentSubPanelQJX = Lab3D.QIJIANXIANGHXRQ;
		// This tab uses scroll slot 0; the other four tabs all share slot 1.
		currentPanelQJXIndex = 0;
		
		Lab3D.isMouseCtrlButton = true;
		CreatButtons();
		
	}
	public void OnButtonChem_FZQCDown( )
	{        
		Lab3D.labQJX.currentSubPanelQJX = Lab3D.QIJIANXIANGFZQC;
		currentPanelQJXIndex = 1;
		
		Lab3D.isMouseCtrlButton = true;
		CreatButtons();
		
	}
	public void OnButtonChem_ZHZZDown( )
	{
		Lab3D.labQJX.currentSubPanelQJX = Lab3D.QIJIANXIANGZHZZ;
		currentPanelQJXIndex = 1;
		
		Lab3D.isMouseCtrlButton = true;
		CreatButtons();
		
	}
	public void OnButtonChem_YaoPinDown( )
	{
		Lab3D.labQJX.currentSubPanelQJX = Lab3D.QIJIANXIANGYAOPIN;
		currentPanelQJXIndex = 1;
		
		Lab3D.isMouseCtrlButton = true;
		CreatButtons();
		
	}
	public void OnButtonChem_ShiJiDown( )
	{
		Lab3D.labQJX.currentSubPanelQJX = Lab3D.QIJIANXIANGSHIJI;
		currentPanelQJXIndex = 1;
		
		Lab3D.isMouseCtrlButton = true;
		CreatButtons();
		
	}

	
}
