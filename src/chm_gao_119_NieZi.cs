/*
 * Registers this object as a desktop lab item, then uses it to take a copy of an object out of a
 * jar and drop it onto a target. A mouse press on the object while it is in layer0 enables
 * grabbing. Entering the jar's trigger then snaps it to the jar's "GPYBoundStart" point and tweens
 * it down, and GetChild clones the jar's "NieZi" child under this transform. Each frame a short
 * downward raycast looks for a root named "PutTarget…". When one is found while a child is held,
 * the object tweens onto it and PutDownChild reparents the child to the target's "PutPoint".
 * isMoving is set when either sequence starts and cleared by the tween callbacks, and Update moves
 * the object to layer1 while it is set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;

/// <summary>
/// 镊子：从广口瓶中夹取物体并放到目标上
/// </summary>
public class chm_gao_119_NieZi : MonoBehaviour {
	/// <summary>
	/// 光口瓶
	/// </summary>
	public GameObject gmeGuangKouPing;
	private LabObjectChem labGuangKouPing;
	LabObject labObj;
	public GameObject bigNieZi;
	public GameObject smallNieZi;
	[HideInInspector]
	public bool isHaveChild = false;
	bool canGetChild = false;
	GameObject child;
	GameObject otherParent;
	bool isMoving = false;
	/// <summary>
	/// 用于判断射线的碰撞
	/// </summary>
	RaycastHit hit;
	/// <summary>
	/// 射线
	/// </summary>
	Ray ray;
	/// <summary>
	/// 放下夹取物体的位置
	/// </summary>
	GameObject gmePutGame;
	int indexChild = 0;
	void Awake(){
		// The shared counter is post-incremented, so ObjNameNO-1 below repeats the number used
		// here; with the counter at 5, the object is named "实验物品 5", shown as "镊子5", and the
		// counter becomes 6.
		this.gameObject.name = "实验物品 "+Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.gmeObj = this.gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "镊子"+(Lab3D.ObjNameNO-1);
        labObj.parentName = "";
        labObj.prefabName="";
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;//投射阴影
        labObj.isRigidbody = false;//是否使用刚体
        labObj.isUseGravity = false;//是否使用重力
        labObj.isKinematic = false;//是否为运动学刚体
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;//1：自由，2：上下限，3：固定
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;//1：自由，2：上下限，3：固定
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;//1：自由，2：上下限，3：固定
		// The limits are inset 0.08 on x and 0.04 on z from the desktop edges. The y ceiling is
		// 2000 above the desktop, which leaves height practically free.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0.08f,Lab3D.labScene.desktopMin.y+0.004f,Lab3D.labScene.desktopMin.z+0.04f);           
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-0.08f,Lab3D.labScene.desktopMax.y+2000,Lab3D.labScene.desktopMax.z-0.04f);
        // EX starts as LIMIT_NONE because Update uses it as a one-shot flag for the first mouse
        // press.
        labObj.limitEXType = ConstLimit.LIMIT_NONE;//1：自由，2：上下限，3：固定
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;//1：自由，2：上下限，3：固定
        labObj.limitEZType = ConstLimit.LIMIT_NONE;//1：自由，2：上下限，3：固定
        labObj.limitMinEulerAngles=new Vector3(0,0,0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;//1：自由，2：上下限，3：固定
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;//1：自由，2：上下限，3：固定
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;//1：自由，2：上下限，3：固定
        labObj.limitMinVelocity = Vector3.zero;
        Lab3D.AddTCBoxA(labObj, "TCBoxA");
        labObj.settingDialogName = "";
		Lab3D.labObjs.Add(labObj); 
	}
	// Use this for initialization
	void Start () {
		// The jar's LabObjectChem is found by matching the GameObject reference. If no entry
		// matches, or the entry is not a LabObjectChem, labGuangKouPing stays null, and
		// OnTriggerEnter reads it.
		foreach (LabObject item in Lab3D.labObjs) {
			if(item.gmeObj == gmeGuangKouPing){
				labGuangKouPing=item as LabObjectChem;
				break;
				}
        }
		ray = new Ray(this.gameObject.transform.position,Vector3.down);
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // The rotation is reset before applying the saved Euler angles, so the object returns to
        // its Awake orientation whatever its current one is.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if(labObj.isRigidbody){
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Update is run once here so that the limits and links are applied before the first frame.
		Update();
	}
	// Update is called once per frame
	void Update () {
		// The first press while the object is in layer0 fixes EX and enables grabbing. After that
		// EX is no longer LIMIT_NONE, so this branch never runs again.
		if(labObj.limitEXType == ConstLimit.LIMIT_NONE){
			if(this.gameObject.layer == LayerMask.NameToLayer("layer0")){
				if(Lab3D.mouseState == MouseState.MouseDown){
					labObj.limitEXType = ConstLimit.LIMIT_FIXED;
					canGetChild = true;
				}
			}
		}
		// Once grabbing is enabled, the y floor drops by 0.0045 to the desktop level.
		if(canGetChild){
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0.08f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+0.04f);
		}
		else{
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0.08f,Lab3D.labScene.desktopMin.y+0.0045f,Lab3D.labScene.desktopMin.z+0.04f);
		}
		if(isMoving){
			if(ShowLine.UseObj == this.gameObject){
				ShowLine.IsResUse = true;
			}
			// Switching to layer1 takes the object out of the layer0 checks further down.
			this.gameObject.layer = LayerMask.NameToLayer("layer1");
		}
		ray.origin = this.gameObject.transform.position;
		// The mask includes every layer except "Ray".
		int layerMask = 1 << LayerMask.NameToLayer("Ray");
		layerMask = ~layerMask;
		if (Physics.Raycast(ray, out hit, 0.2F,layerMask))
		{
			GameObject obj = Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject,1);
			if(child != null && isHaveChild){
				// A drop only starts while the mouse state is None.
				if(Lab3D.mouseState == MouseState.None){
					if(obj.name.StartsWith("PutTarget")){
						// isHaveChild is cleared at once so later frames do not restart the drop
						// during the tween. child stays set until PutDownChild finishes.
						isHaveChild = false;
						otherParent = obj;
						if(ShowLine.UseObj == this.gameObject){
							ShowLine.IsResUse = true;
						}
						// The object moves over 1 second to 0.005 above the target's root, which
						// matches the 1-second wait at the start of PutDownChild.
						this.transform.DOMove(new Vector3(otherParent.transform.position.x,otherParent.transform.position.y+0.005f,otherParent.transform.position.z), 1);
						isMoving = true;
						gmePutGame = Lab3D.GetChildGameObjectByName(otherParent,"PutPoint");
						StartCoroutine(PutDownChild());
					}
				}
			}
		}
		// While the object is being dragged, its rigidbody is kept still. Otherwise its settings
		// come from labObj and only the vertical velocity is kept.
		if(this.gameObject.layer == LayerMask.NameToLayer("layer0") && Lab3D.mouseState == MouseState.MouseDown){
			if(labObj.gmeObj.GetComponent<Rigidbody>()!= null){
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity=false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity=new Vector3(0,0,0);
			}
		}
		else{
			if(labObj.gmeObj.GetComponent<Rigidbody>()!= null){
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0,labObj.gmeObj.GetComponent<Rigidbody>().velocity.y,0);
			}
		}
		// After the object follows its links and is clamped, the link properties are refreshed
		// again so that linked objects see the clamped position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
	[MethodImpl (MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
		
	}
	[MethodImpl (MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
    {
		// Each outgoing link is given the object's current world position.
		foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys) {
			item.position = labObj.gmeObj.transform.position;
		}
	}
    [MethodImpl (MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {        
		// Links are ignored while the object is dragged in layer0.
		if(Lab3D.mouseState == MouseState.MouseDown){
			if(this.gameObject.layer == LayerMask.NameToLayer("layer0")){
				return;
			}
		}
		foreach (Lab3D.LinkedTo item in labObj.linkedTos) {
			// A link of any type other than "竖直" snaps the object to the linked position plus its
			// offset and makes it kinematic. A "竖直" link copies only the z coordinate, and only
			// when the object is in layer0 or has a single link.
			if(item.linkType != "竖直"){
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
			}
			else if(labObj.gmeObj.layer == LayerMask.NameToLayer("layer0") || labObj.linkedTos.Count == 1){
				GameObject go = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,labObj.gmeObj.transform.position.y,
					go.transform.position.z);
			}
		}
    }
    [MethodImpl (MethodImplOptions.NoInlining)]
    void OnTriggerEnter(Collider other)
    {
		// Grabbing needs all of the following: the jar itself, a jar with no linkedBys, a jar
		// outside layer0, no child held yet, and grabbing enabled.
		if(other.gameObject == gmeGuangKouPing){
			if(labGuangKouPing.linkedBys.Count == 0){	
				if(other.gameObject.layer != LayerMask.NameToLayer("layer0")){
					if(!isHaveChild && child == null){
						if(canGetChild){
							isHaveChild = true;
							isMoving = true;
							if(ShowLine.UseObj == this.gameObject){
								ShowLine.IsResUse = true;
							}
							this.transform.position = Lab3D.GetChildGameObjectByName(gmeGuangKouPing,"GPYBoundStart").transform.position;
							// The 0.06 descent takes 1 second, the same as the wait in GetChild.
							this.transform.DOMove(this.transform.position-new Vector3(0,0.06F,0), 1);
							StartCoroutine(GetChild());
						}
					}
				}
			}
		}
    }
	[MethodImpl (MethodImplOptions.NoInlining)]
	IEnumerator GetChild(){
		yield return new WaitForSeconds(1);
		// The jar's "NieZi" child is cloned, not moved, so the jar can supply any number of
		// copies.
		GameObject pre = Lab3D.GetChildGameObjectByName(gmeGuangKouPing,"NieZi");
		child = GameObject.Instantiate(pre);
		child.transform.parent = this.transform;
		child.transform.localPosition = Vector3.zero;
		// The small model replaces the big one while an item is held, and PutDownChild reverses
		// the swap.
		smallNieZi.SetActive(true);
		bigNieZi.SetActive(false);
		if(ShowLine.UseObj ==this.gameObject){
			ShowLine.IsResUse = true;
		}
		// The object lifts 0.1, and isMoving is cleared only when the lift completes.
		this.transform.DOMove(this.transform.position+new Vector3(0,0.1F,0), 1).OnComplete(OnGetChildMoveComplete);
	}
	[MethodImpl (MethodImplOptions.NoInlining)]
		IEnumerator PutDownChild(){
			yield return new WaitForSeconds(1);
			child.transform.SetParent(gmePutGame.transform);
			// Each drop shifts x by 0.001 times the drop count so that items do not overlap. For
			// example, the third drop (indexChild 2) lands at (0.002, 0.003, 0) in PutPoint space.
			child.transform.localPosition = new Vector3(0+indexChild*0.001F,0.003f,0);
			indexChild+=1;
			smallNieZi.SetActive(false);
			bigNieZi.SetActive(true);
			if(ShowLine.UseObj ==this.gameObject){
				ShowLine.IsResUse = true;
			}
			this.transform.DOMove(this.transform.position+new Vector3(0,0.01f,0), 1).OnComplete(OnPutDownMoveComplete);
			// The 1.2-second wait outlasts the 1-second lift before the object is made ready to
			// grab again.
			yield return new WaitForSeconds(1.2F);
			child = null;
			isHaveChild = false;
		}

	/// <summary>
	/// This is the tween callback for the lift after grabbing, and it ends the movement lock.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	void OnGetChildMoveComplete()
	{
		isMoving = false;
	}
	/// <summary>
	/// This is the tween callback for the lift after dropping, and it ends the movement lock.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	void OnPutDownMoveComplete()
	{
		isMoving = false;
	}
}
