/*
 * Registers the attached object with the shared Lab3D scene and keeps its link data in step each
 * frame. Awake gives it a numbered name and a translate control, then builds a LabObject with
 * desktop limits and six identical "LinkByPoly" slots and adds it to Lab3D.labObjs. Update copies
 * the six marker positions into the slots, lets Lab3D resolve links, moves the object to its link
 * targets, and reapplies Lab3D's position and velocity fixes. LateUpdate handles dragging: on the
 * "ObjectHard" layer with the mouse down, z is held to a linked object's z or freed, and rigidbody
 * motion is stopped.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
public class _ShiGuanZhiJia_S:MonoBehaviour {
  /// <summary>
  /// Cached own GameObject, set in Awake; Start and UpdateTransFormForLink read it, so Awake must
  /// run first.
  /// </summary>
  private GameObject gmeObjMain;
  /// <summary>
  /// Markers feeding link slots 0 to 5 in order; only their world positions are read.
  /// </summary>
  public GameObject gmeLinkByCenter1;
  public GameObject gmeLinkByCenter2;
  public GameObject gmeLinkByCenter3;
  public GameObject gmeLinkByCenter4;
  public GameObject gmeLinkByCenter5;
  public GameObject gmeLinkByCenter6;
  /// <summary>
  /// Record shared with Lab3D through labObjs; every method here reads or writes it.
  /// </summary>
  private LabObject labObj;
  [MethodImpl(MethodImplOptions.NoInlining)]
  void Awake() {
    gmeObjMain=this.gameObject;
    // Post-increment of the shared counter: a counter of 3 gives "Tong3" and leaves 4, so each
    // instance gets its own suffix; labObj.name copies this name below.
    gmeObjMain.name="Tong"+Lab3D.ObjNameNO++;
    Lab3D.TranslateControl t=new Lab3D.TranslateControl();
    t.gameObject=gameObject;
    t.position=Vector3.zero;
    t.rotate=new Vector3(0,0,0);
    t.type=1;
    t.isCheckMinMax=false;
    Lab3D.tranCtrls.Add(t);
    labObj=new LabObject();
    labObj.gmeObj=gmeObjMain;
    labObj.name=gmeObjMain.name;
    labObj.parentName="";
    labObj.type="Tong";
    labObj.isRigidbody=false;
    labObj.position0=gameObject.transform.position;
    labObj.eulerAngles0=gameObject.transform.eulerAngles;
    labObj.scale0=gameObject.transform.localScale;
    labObj.isUseGravity=false;
    labObj.isKinematic=false;
    labObj.prefabName="Tong";
    labObj.isCastShadows=true;
    // Keeps the object 0.15 inside the desktop's x edges and 0.04 inside its z edges, e.g. desktop
    // x from -1 to 1 allows -0.85 to 0.85; min and max y both use desktopMin.y, matching the fixed
    // y type below.
    labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.15f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+0.04f);
    labObj.limitMaxPosition=new Vector3(Lab3D.labScene.desktopMax.x-0.15f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMax.z-0.04f);
    labObj.limitMinEulerAngles=new Vector3(0,0,0);
    // Position x and z move within the interval, y is fixed; rotation is free only about y.
    labObj.limitPXType=ConstLimit.LIMIT_INTERVAL;
    labObj.limitPYType=ConstLimit.LIMIT_FIXED;
    labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;
    labObj.limitEXType=ConstLimit.LIMIT_FIXED;
    labObj.limitEYType=ConstLimit.LIMIT_NONE;
    labObj.limitEZType=ConstLimit.LIMIT_FIXED;
    //LinkByProperty自已的相关方向性属性与父级有左右相对关系的约束
    //1.xyz rangeMin 与 rangeMax范围限定，需要满足设置要求

    //LinkByProperty
    Lab3D.LinkByProperty l=new Lab3D.LinkByProperty();
    l.linkNameSW="P";//父
    l.linkType="LinkByPoly";
    l.rangeMin.x=-0.02f;//xz 大约几个毫米的误差，人的按压或者行走产生碰撞，抖动
    l.rangeMax.x=0.02f;
    l.rangeMin.y=-0.1f;
    l.rangeMax.y=0.1f;
    l.rangeMin.z=-0.02f;
    l.rangeMax.z=0.02f;
    l.maxLinkCount=1;//只允许一个物体关联
    labObj.linkByPropertys.Add(l);
    l=new Lab3D.LinkByProperty();
    l.linkNameSW="P";//父
    l.linkType="LinkByPoly";
    l.rangeMin.x=-0.02f;//xz 大约几个毫米的误差，人的按压或者行走产生碰撞，抖动
    l.rangeMax.x=0.02f;
    l.rangeMin.y=-0.1f;
    l.rangeMax.y=0.1f;
    l.rangeMin.z=-0.02f;
    l.rangeMax.z=0.02f;
    l.maxLinkCount=1;//只允许一个物体关联
    labObj.linkByPropertys.Add(l);

    l=new Lab3D.LinkByProperty();
    l.linkNameSW="P";//父
    l.linkType="LinkByPoly";
    l.rangeMin.x=-0.02f;//xz 大约几个毫米的误差，人的按压或者行走产生碰撞，抖动
    l.rangeMax.x=0.02f;
    l.rangeMin.y=-0.1f;
    l.rangeMax.y=0.1f;
    l.rangeMin.z=-0.02f;
    l.rangeMax.z=0.02f;
    l.maxLinkCount=1;//只允许一个物体关联
    labObj.linkByPropertys.Add(l);

    l=new Lab3D.LinkByProperty();
    l.linkNameSW="P";//父
    l.linkType="LinkByPoly";
    l.rangeMin.x=-0.02f;//xz 大约几个毫米的误差，人的按压或者行走产生碰撞，抖动
    l.rangeMax.x=0.02f;
    l.rangeMin.y=-0.1f;
    l.rangeMax.y=0.1f;
    l.rangeMin.z=-0.02f;
    l.rangeMax.z=0.02f;
    l.maxLinkCount=1;//只允许一个物体关联
    labObj.linkByPropertys.Add(l);

    l=new Lab3D.LinkByProperty();
    l.linkNameSW="P";//父
    l.linkType="LinkByPoly";
    l.rangeMin.x=-0.02f;//xz 大约几个毫米的误差，人的按压或者行走产生碰撞，抖动 
    l.rangeMax.x=0.02f;
    l.rangeMin.y=-0.1f;
    l.rangeMax.y=0.1f;
    l.rangeMin.z=-0.02f;
    l.rangeMax.z=0.02f;
    l.maxLinkCount=1;//只允许一个物体关联
    labObj.linkByPropertys.Add(l);

    l=new Lab3D.LinkByProperty();
    l.linkNameSW="P";//父
    l.linkType="LinkByPoly";
    l.rangeMin.x=-0.02f;//xz 大约几个毫米的误差，人的按压或者行走产生碰撞，抖动
    l.rangeMax.x=0.02f;
    l.rangeMin.y=-0.1f;
    l.rangeMax.y=0.1f;
    l.rangeMin.z=-0.02f;
    l.rangeMax.z=0.02f;
    l.maxLinkCount=1;//只允许一个物体关联
    labObj.linkByPropertys.Add(l);

    // Slot and link-to positions are filled right after registration so they hold real values
    // before the first Update.
    Lab3D.AddTCBoxA(labObj,"Tong");
    Lab3D.labObjs.Add(labObj);
    UpdateLinkByPropertys();
    UpdateLinkToPropertys();
  }
  [MethodImpl(MethodImplOptions.NoInlining)]
  void Start() {
    // Rotation is reset to identity before Rotate so the stored Euler angles are applied
    // absolutely, not on top of the prefab's rotation.
    gmeObjMain.transform.position=labObj.position0;
    gmeObjMain.transform.rotation=Quaternion.identity;
    gmeObjMain.transform.Rotate(labObj.eulerAngles0);
    gmeObjMain.transform.localScale=labObj.scale0;
   
    // Rigidbody settings are applied only when the record says the object has one.
    if(labObj.isRigidbody) {
      labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
      labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
    }
    Lab3D.FixPosition(labObj);
    Lab3D.FixVelocity(labObj);
    UpdateLinkByPropertys();
    UpdateLinkToPropertys();
    // One Update pass resolves links and limits before the first rendered frame.
    Update();
  }
  [MethodImpl(MethodImplOptions.NoInlining)]
  void LateUpdate() {
    if(this.gameObject.layer==LayerMask.NameToLayer("ObjectHard")&&Lab3D.mouseState==MouseState.MouseDown) {
      Lab3D.LinkedTo l=Lab3D.FindLinkedToByType(labObj,"LinkByPoly");
      // With no poly link, or a link whose target no longer exists, z returns to the desktop
      // interval; otherwise z is fixed to the target's z in both the limit and the current
      // position, so dragging moves only x.
      if(l==null||Lab3D.FindLabObjectByGuid(l.guid)==null) {
        labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.15f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+0.04f);
      } else {
        labObj.limitPZType=ConstLimit.LIMIT_FIXED;
        labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.15f,Lab3D.labScene.desktopMin.y,Lab3D.FindLabObjectByGuid(l.guid).gmeObj.transform.position.z);
        gameObject.transform.position=new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,Lab3D.FindLabObjectByGuid(l.guid).gmeObj.transform.position.z);
      }
      // Gravity off and velocity zeroed so physics does not pull the object away while it is
      // dragged.
      if(labObj.gmeObj.GetComponent<Rigidbody>()!=null) {
        labObj.gmeObj.GetComponent<Rigidbody>().useGravity=false;
        labObj.gmeObj.GetComponent<Rigidbody>().velocity=new Vector3(0,0,0);
      }
      return;
    }
    // Not dragging: configured gravity returns and horizontal velocity is dropped, keeping only
    // the vertical part.
    if(labObj.gmeObj.GetComponent<Rigidbody>()!=null) {
      labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
      labObj.gmeObj.GetComponent<Rigidbody>().velocity=new Vector3(0,labObj.gmeObj.GetComponent<Rigidbody>().velocity.y,0);
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  void Update() {
    // Positions are refreshed before links are resolved and again after the fixes, so other
    // objects read the final transform.
    UpdateLinkByPropertys();
    UpdateLinkToPropertys();
    Lab3D.UpdateLinkTos(labObj);
    UpdateTransFormForLink();
    Lab3D.FixPosition(labObj);
    Lab3D.FixVelocity(labObj);
    UpdateLinkByPropertys();
    UpdateLinkToPropertys();
  }

  /// <summary>
  /// Slot i gets the world position of marker i+1; all six markers are read on every call.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void UpdateLinkByPropertys() {
    //由于gmeLinkByCenter的世界方向不能随大长方体方向变化，所以gmeLinkByCenter只能变位置
    labObj.linkByPropertys[0].position=gmeLinkByCenter1.transform.position;
    labObj.linkByPropertys[1].position=gmeLinkByCenter2.transform.position;
    labObj.linkByPropertys[2].position=gmeLinkByCenter3.transform.position;
    labObj.linkByPropertys[3].position=gmeLinkByCenter4.transform.position;
    labObj.linkByPropertys[4].position=gmeLinkByCenter5.transform.position;
    labObj.linkByPropertys[5].position=gmeLinkByCenter6.transform.position;
  }

  /// <summary>
  /// Every link-to entry takes the object's own pivot position.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void UpdateLinkToPropertys() {
    foreach(Lab3D.LinkToProperty lt in labObj.linkToPropertys) {
      lt.position=labObj.gmeObj.transform.position;
    }
  }

  /// <summary>
  /// Does nothing while the object is dragged on the "ObjectHard" layer, since LateUpdate then sets
  /// z.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void UpdateTransFormForLink() {
    if(gmeObjMain.layer==LayerMask.NameToLayer("ObjectHard")) {
      if(Lab3D.mouseState==MouseState.MouseDown) {
        return;
      }
    }
    foreach(Lab3D.LinkedTo l in labObj.linkedTos) {      
      // A non-poly link makes the object kinematic and places it at the slot position plus the
      // stored offset.
      if(l.linkType!="LinkByPoly") {
        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=true;
        labObj.gmeObj.transform.position=l.linkByProperty.position+l.relativePosition;
        continue;
      }
      // Off the "ObjectHard" layer, poly links move the object only when exactly one link exists.
      if(labObj.gmeObj.layer!=LayerMask.NameToLayer("ObjectHard")&&labObj.linkedTos.Count!=1) {
        continue;
      }
      if(Lab3D.FindLabObjectByGuid(l.guid)==null) {
        continue;
      }
      // Only z is copied from the target, so x and y stay where the object already is.
      GameObject roshoseObj=Lab3D.FindLabObjectByGuid(l.guid).gmeObj;
      labObj.gmeObj.transform.position=new Vector3(labObj.gmeObj.transform.position.x,labObj.gmeObj.transform.position.y,roshoseObj.transform.position.z);
    }
  }
}
