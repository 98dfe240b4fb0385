/*
 * Registers its GameObject as a LabObject in Awake: it renames the object with the shared
 * Lab3D.ObjNameNO counter, picks one of five kinds from a substring of the name, and fills in
 * position, angle and velocity limits, two link-to properties and a box through Lab3D. It then
 * adds the record to Lab3D.labObjs. Start restores the saved transform and rigidbody flags. Each
 * Update clamps the object, switches between a held state (floorHelp layer with the mouse down)
 * and a released state, shows or hides the nieZi child, and makes the object follow whatever it is
 * linked to. Link positions are copied from the transform several times per frame so they match
 * where the object ends up.
 */
using System;
using UnityEngine;

// 摆放 LabObject 游戏对象时，需要的脚本 自动添加到游戏对象上
public class _FaMa_S : MonoBehaviour
{
    /// <summary>
    /// Built in Awake and shared with Lab3D through labObjs; Start, Update and the helper methods
    /// all read it, so Awake must run first.
    /// </summary>
    LabObject labObj;

    /// <summary>
    /// Found in Awake by name prefix; full scale and active only while the object is held,
    /// otherwise shrunk and deactivated.
    /// </summary>
    public GameObject gmeNieZi;
    
    // awake: Called when the script instance is being loaded.

    void Awake()
    {       
        gmeNieZi = Lab3D.GetChildGameObjectStartsWith(gameObject, "nieZi");

        labObj = new LabObject();
        //============ simulation ====================
        if(gameObject.name.IndexOf("simulation") != -1){
            // The checks run in order and the first match wins. The new name begins with the kind,
            // so the StartsWith checks below pick the same branch. If no substring matches, the
            // name stays as it is and prefabName and type are left unset.
            gameObject.name = "simulation_" + Lab3D.ObjNameNO++;
            labObj.prefabName = "simulation";
            labObj.type = "simulation";
        }
        //============ magnetByWarp ==================
        else if(gameObject.name.IndexOf("magnetByWarp") != -1){
            gameObject.name = "magnetByWarp" + "_" + Lab3D.ObjNameNO++;
            labObj.prefabName = "magnetByWarp";
            labObj.type = "magnetByWarp";
        }
        else if(gameObject.name.IndexOf("deZiXian") != -1){
            gameObject.name = "deZiXian_" + Lab3D.ObjNameNO++;
            labObj.prefabName = "deZiXian";
            labObj.type = "deZiXian";
        }
        else if(gameObject.name.IndexOf("guiJiKY") != -1){
            // The name gets the prefix "guiJiKY1_" while type stays "guiJiKY". For example,
            // "guiJiKY(Clone)" with ObjNameNO at 7 becomes "guiJiKY1_7", and the counter moves to
            // 8. StartsWith("guiJiKY") still matches later.
            gameObject.name = "guiJiKY1" + "_" + Lab3D.ObjNameNO++;
            labObj.prefabName = "guiJiKY";
            labObj.type = "guiJiKY";
        }
        else if(gameObject.name.IndexOf("guiJiYJ1") != -1){
            gameObject.name = "guiJiYJ1" + "_" + Lab3D.ObjNameNO++;
            labObj.prefabName = "guiJiYJ1";
            labObj.type = "guiJiYJ1";
        }
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.parentName = "";

        // set position rotation limit
        labObj.position0 = this.transform.position;
        // These saved values are what Start puts back on the transform.
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;

        //============ rigidbody ==================
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // The object must carry a Rigidbody; GetComponent returns null otherwise and reading mass
        // throws.
        labObj.mass = gameObject.GetComponent<Rigidbody>().mass;

        // xyz plane movement limit 1[free 2[limit-less 3[limited]]]
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL; labObj.limitPYType = ConstLimit.LIMIT_INTERVAL; labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // allowed position has min max
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.02f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.02f);
        // The x and z limits are inset 0.02 from each desktop edge, while y is not inset. For
        // example, a desktopMin.x of -0.5 gives a minimum x of -0.48.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.02f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.02f);

        // xyz euler angles limit 1[free 2[limit-less 3[limited]]]
        labObj.limitEXType = ConstLimit.LIMIT_FIXED; labObj.limitEYType = ConstLimit.LIMIT_FIXED; labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // Only the minimum is set, and every axis is fixed.
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        // xyz plane rotation limit 1[free 2[limit-less 3[limited]]]
        labObj.limitVXType = ConstLimit.LIMIT_FIXED; labObj.limitVYType = ConstLimit.LIMIT_INTERVAL; labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        // allowed velocity has min max
        labObj.limitMinVelocity = new Vector3(0.0f, -10.0f, 0.0f);
        // The y interval from -10 to 0 covers only downward or zero speeds, and x and z are fixed.
        labObj.limitMaxVelocity = new Vector3(0.0f, 0.0f, 0.0f);

        // *********************************************
        Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty();
        if(labObj.name.StartsWith("simulation"))
        {
            ltp.linkType = "simulation";
            ltp.linkNameSW = "simulation";
            ltp.position = new Vector3(0.0f,0.0f,0.0f);
            ltp.xRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.x = 0.0f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.0f;
        }
        else if(labObj.name.StartsWith("magnetByWarp"))
        {
            ltp.linkType = "magnetByWarp";
            ltp.linkNameSW = "magnetByWarp";
            ltp.position = new Vector3(0.0f,0.0f,0.0f);
            ltp.xRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.x = 0.0f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.0f;
        }
        else if(labObj.name.StartsWith("deZiXian"))
        {
            ltp.linkType = "deZiXian";
            ltp.linkNameSW = "deZiXian";
            ltp.position = new Vector3(0.0f,0.0f,0.0f);
            ltp.xRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.x = 0.0f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.0f;
        }
        else if(labObj.name.StartsWith("guiJiKY"))
        {
            ltp.linkType = "guiJiKY";
            ltp.linkNameSW = "guiJiKY";
            ltp.position = new Vector3(0.0f,0.0f,0.0f);
            ltp.xRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.x = 0.0f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.0f;
        }
        else if(labObj.name.StartsWith("guiJiYJ1"))
        {
            ltp.linkType = "guiJiYJ1";
            ltp.linkNameSW = "guiJiYJ1";
            ltp.position = new Vector3(0.0f,0.0f,0.0f);
            ltp.xRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.x = 0.0f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.0f;
        }
        // The property is added even if no branch matched, keeping its default fields.
        labObj.linkToPropertys.Add(ltp);        

        //liGuanZi
        ltp = new Lab3D.LinkToProperty();
        // This second property lets a liGuanZi link slide along x within plus or minus a width set
        // per kind (0.0206 for simulation, 0.03 for guiJiYJ1). The z offset is 0.01 for simulation
        // and magnetByWarp, 0 for deZiXian and -0.01 for both guiJi kinds.
        ltp.linkType = "liGuanZi";
        ltp.position = new Vector3(0.0f,0.0f,0.0f);
        if(labObj.name.StartsWith("simulation"))
        {
            ltp.linkNameSW = "simulation";
            ltp.xRevType = Lab3D.RevType.HuaDong;
            ltp.rangeMin.x = -0.0206f;
            ltp.rangeMax.x = 0.0206f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.01f;
        }
        else if(labObj.name.StartsWith("magnetByWarp"))
        {
            ltp.linkNameSW = "magnetByWarp";
            ltp.xRevType = Lab3D.RevType.HuaDong;
            ltp.rangeMin.x = -0.023f;
            ltp.rangeMax.x = 0.023f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.01f;
        }
        else if(labObj.name.StartsWith("deZiXian"))
        {
            ltp.linkNameSW = "deZiXian";
            ltp.xRevType = Lab3D.RevType.HuaDong;
            ltp.rangeMin.x = -0.028f;
            ltp.rangeMax.x = 0.028f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = 0.0f;
        }
        else if(labObj.name.StartsWith("guiJiKY"))
        {
            ltp.linkNameSW = "guiJiKY";
            ltp.xRevType = Lab3D.RevType.HuaDong;
            ltp.rangeMin.x = -0.028f;
            ltp.rangeMax.x = 0.028f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = -0.01f;
        }
        else if(labObj.name.StartsWith("guiJiYJ1"))
        {
            ltp.linkNameSW = "guiJiYJ1";
            ltp.xRevType = Lab3D.RevType.HuaDong;
            ltp.rangeMin.x = -0.03f;
            ltp.rangeMax.x = 0.03f;
            ltp.yRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.y = 0.0f;
            ltp.zRevType = Lab3D.RevType.DingDian;
            ltp.rangeMin.z = -0.01f;
        }
        labObj.linkToPropertys.Add(ltp);        

        //============ tcBox1 ====================
        if(labObj.name.StartsWith("simulation"))
        {
            // Adds the kind's box to the record before it is registered.
            Lab3D.AddTCBoxA(labObj, "simulation"); 
        }
        else if(labObj.name.StartsWith("magnetByWarp"))
        {
            Lab3D.AddTCBoxA(labObj, "magnetByWarp"); 
        }
        else if(labObj.name.StartsWith("deZiXian"))
        {
            Lab3D.AddTCBoxA(labObj, "deZiXian"); 
        }
        else if(labObj.name.StartsWith("guiJiKY"))
        {
            Lab3D.AddTCBoxA(labObj, "guiJiKY"); 
        }
        else if(labObj.name.StartsWith("guiJiYJ1"))
        {
            Lab3D.AddTCBoxA(labObj, "guiJiYJ1"); 
        }

        // The record is registered only after all its properties are set.
        Lab3D.labObjs.Add(labObj);

        // Fills the link positions from the current transform so they are valid before the first
        // frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // *********************************************
    }
    

    // Start is called before the first frame update
    void Start()
    {
        // *********************************************
        gmeNieZi.transform.localScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
        // The nieZi child starts hidden, as in the released state.
        gmeNieZi.SetActive(false);
        // reset gameobject rotation
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Resetting the rotation to identity and then rotating by the saved angles restores the
        // saved orientation, whatever rotation the object had before.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if(labObj.isRigidbody){
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps once after the restore so the object starts inside its limits.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // *********************************************
    }

    // Update is called once per frame
    void Update()
    {
	// *********************************************
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Held state: the object is on the floorHelp layer while the mouse is down.
        if(gameObject.layer == LayerMask.NameToLayer("floorHelp") && Lab3D.mouseState == MouseState.MouseDown){
            if(labObj.gmeObj.GetComponent<Rigidbody>()!=null){
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                // Sleep and zero velocity stop physics from moving the object while it is held;
                // gravity is off for the same reason.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                // fall in desk
                if(gameObject.transform.position.y < 0.045f){
                    if(Lab3D.FindLinkedToByType(labObj, "simulation") != null
                        || Lab3D.FindLinkedToByType(labObj, "magnetByWarp") != null
                        || Lab3D.FindLinkedToByType(labObj, "deZiXian") != null
                        || Lab3D.FindLinkedToByType(labObj, "guiJiKY") != null
                        || Lab3D.FindLinkedToByType(labObj, "guiJiYJ1") != null){
                        gameObject.transform.position = new Vector3(
                            gameObject.transform.position.x, 
                            0.045f, 
                            gameObject.transform.position.z
                            );
                    }
                }
            }
            gmeNieZi.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            gmeNieZi.SetActive(true);
        }else{
            // Released state: the body is woken and its gravity setting restored. Only the
            // vertical speed is kept, so it can fall but loses any sideways drift.
            if(labObj.gmeObj.GetComponent<Rigidbody>()!=null){
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
            gmeNieZi.transform.localScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
            gmeNieZi.SetActive(false);
        }

        // The order matters: link data is refreshed and Lab3D.UpdateLinkTos runs before the object
        // follows its link. The object is then clamped again and the link positions are copied
        // once more, so other objects read its final position for this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
	// *********************************************
    }

    /// <summary>
    /// Empty, so the calls to it have no effect.
    /// </summary>
    public void UpdateLinkByPropertys(){
        
    }

    /// <summary>
    /// Copies the object's world position into each link-to property, so objects linking to it read
    /// where it is now.
    /// </summary>
    public void UpdateLinkToPropertys(){
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink(){
        // While held, the object follows the mouse rather than its link.
        if(base.gameObject.layer == LayerMask.NameToLayer("floorHelp") && Lab3D.mouseState == MouseState.MouseDown){
            return;
        }
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // The first link that is not of type liGuanZiL makes the body kinematic and snaps it
            // to the linked property's position plus the stored offset. The method then returns,
            // so later entries are ignored.
            if(lt.linkType != "liGuanZiL"){
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                return;
            }
            // For a liGuanZiL link, only z is taken from the base object, and only on the
            // floorHelp layer (here the mouse is not down) or when this is the sole link.
            if(labObj.gmeObj.layer == LayerMask.NameToLayer("floorHelp") || labObj.linkedTos.Count == 1){
                GameObject gmeBase = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(
                    labObj.gmeObj.transform.position.x, 
                    labObj.gmeObj.transform.position.y, 
                    gmeBase.transform.position.z
                    );
            }
        }
    }
}
