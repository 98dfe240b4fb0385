/*
 * Registers the host object with the shared Lab3D lists and keeps it placed on the desktop. Awake
 * names it from a shared counter and adds a translate control and a LabObject holding its start
 * transform, physics flags and position and rotation limits. Start applies that stored transform
 * and clamps it. Each Update then adjusts the Rigidbody for dragging, moves the object onto any
 * link, and clamps it again. Start and Update read labObj, so Awake must run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class _SuanJianShiDiDingGuan_S : MonoBehaviour {

  GameObject gmeObjMain;

  LabObject labObj;

  void Awake () {
    gmeObjMain = this.gameObject;
    // The counter is read and then incremented, so a value of 0 gives the name
    // "_SuanJianShiDiDingGuan_S0" and leaves 1 for the next instance.
    gmeObjMain.name = "_SuanJianShiDiDingGuan_S" + Lab3D.ObjNameNO++;

    Lab3D.TranslateControl tranCtrl = new Lab3D.TranslateControl ();
    tranCtrl.gameObject = this.gameObject;
    tranCtrl.type = 1;
    tranCtrl.isCheckMinMax = false;
    tranCtrl.position = Vector3.zero;
    tranCtrl.rotate = new Vector3 (0, 0, 0);
    Lab3D.tranCtrls.Add (tranCtrl);

    labObj = new LabObject ();
    labObj.gmeObj = gmeObjMain;
    labObj.name = gmeObjMain.name;
    labObj.parentName = "";
    labObj.prefabName = "_SuanJianShiDiDingGuan_S";

    labObj.type = InfoType.DevicesPos_ZSShapePlane;

    labObj.position0 = this.transform.position;
    labObj.eulerAngles0 = this.transform.eulerAngles;
    labObj.scale0 = this.transform.localScale;

    labObj.isCastShadows = true;
    labObj.isRigidbody = false;
    labObj.isUseGravity = false;
    labObj.isKinematic = false;

    labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
    labObj.limitPYType = ConstLimit.LIMIT_FIXED;
    labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

    // X and Z are limited to an interval inset from the desktop edges, and Y is fixed at
    // desktopMin.y; for a desktop whose x runs from -1 to 1, x may range from -0.84 to 0.84.
    labObj.limitMinPosition = new Vector3 ( Lab3D.labScene.desktopMin.x + 0.16f , Lab3D.labScene.desktopMin.y , Lab3D.labScene.desktopMin.z  + 0.09f);
    labObj.limitMaxPosition = new Vector3 ( Lab3D.labScene.desktopMax.x - 0.16f , Lab3D.labScene.desktopMin.y , Lab3D.labScene.desktopMax.z  - 0.09f);

    labObj.limitEXType = ConstLimit.LIMIT_FIXED;
    labObj.limitEYType = ConstLimit.LIMIT_FIXED;
    labObj.limitEZType = ConstLimit.LIMIT_FIXED;
    labObj.limitMinEulerAngles = new Vector3 ( 0 , 0 , 0 );

    Lab3D.labObjs.Add (labObj);
  }

  void Start () {
    this.labObj.gmeObj.transform.position = labObj.position0;
    // Rotate turns relative to the current rotation, so the rotation is reset first, and the
    // prefab's own rotation is not added to eulerAngles0.
    this.labObj.gmeObj.transform.rotation = Quaternion.identity;
    this.labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);

    this.labObj.gmeObj.transform.localScale = labObj.scale0;

    // Awake sets isRigidbody to false, so this block runs only if the flag is changed before
    // Start.
    if (labObj.isRigidbody) {
      this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
      this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
    }
    Lab3D.FixPosition (labObj);
    Lab3D.FixVelocity (labObj);
    // Runs the link and clamp sequence once before the first frame.
    Update ();
  }

  void Update () {
    // While the object is on the DragObj layer and the mouse is down, gravity is turned off and
    // velocity zeroed so it does not fall during the drag. Otherwise the flags are restored and
    // only vertical velocity is kept.
    if(gmeObjMain.layer == LayerMask.NameToLayer("DragObj") && Lab3D.mouseState == MouseState.MouseDown){
      if (this.labObj.gmeObj.GetComponent<Rigidbody> () != null) {
        this.labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
        this.labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3(0, 0, 0);
      }
    }else{
      if (this.labObj.gmeObj.GetComponent<Rigidbody> () != null) {
        this.labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
        this.labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
        this.labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3(0, this.labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
      }
    }

    UpdateLinkByPropertys ();
    UpdateLinkToPropertys ();
    Lab3D.UpdateLinkTos (labObj);
    UpdateTransFormForLink ();
    // Clamping comes after the move to the link, so a linked position is pulled back inside the
    // limits.
    Lab3D.FixPosition (labObj);
    Lab3D.FixVelocity (labObj);
    UpdateLinkByPropertys ();
    UpdateLinkToPropertys ();
  }

  public void UpdateLinkByPropertys () {

  }

  public void UpdateLinkToPropertys () {

  }

  /// <summary>
  /// With several links, the last one sets the position, for example a link at (1,0,2) plus an
  /// offset of (0,0.1,0) gives (1,0.1,2). Any link requires a Rigidbody, because it is put to sleep
  /// without a null check.
  /// </summary>
  public void UpdateTransFormForLink () {
    foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
      this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep ();
      this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
    }
  }
}
