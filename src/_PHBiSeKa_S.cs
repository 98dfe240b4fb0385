/*
 * Registers its GameObject with the Lab3D scene as a LabObject, then each frame keeps it inside
 * the desktop bounds and positions it according to its links. Awake builds the LabObject record
 * (names, a one-entry hidden menu, starting transform, position limits) and adds it to
 * Lab3D.labObjs. Start restores that transform and clamps it. Update switches rigidbody physics
 * off while the object is being dragged and back on otherwise, then applies link placement and
 * clamps again. Its current position is copied into labObj.linkToPropertys on every pass.
 */
using UnityEngine;

public class _PHBiSeKa_S : MonoBehaviour
{
    LabObject labObj;
    float baseScaleTop;
    float baseScaleBottom;

    float col_aTop;
    float col_aBottom;

    Color colorTop;
    Color colorBottom;
    bool isBottomEnabled;


#pragma warning disable 618
    void Awake()
    {
        labObj = new LabObject();

        labObj.gmeObj=gameObject;

        // Post-increment: the name uses the current counter and showName subtracts 1 to reuse it,
        // e.g. counter 5 gives "PHBiSeKa5" and "PHBiSeKa-5", leaving the counter at 6.
        gameObject.name = "PHBiSeKa" + Lab3D.ObjNameNO++;
        labObj.name = gameObject.name;
        labObj.showName ="PHBiSeKa-"+(Lab3D.ObjNameNO-1);

        labObj.labMenu=new LabMenu();
        labObj.labMenu.iMenuState=new int[1]{0};
        labObj.labMenu.strMenu=new string[1]{"设置"};


        labObj.labMenu.menuPosition=new Vector3(30,30,0);
        labObj.prefabName="_PHBiSeKa";

      
        labObj.isMenuEnable=true;
        labObj.isRigidbody=false;
        labObj.isKinematic=false;

        labObj.isUseGravity=false;
        labObj.isCastShadows=true;


        labObj.labMenu.iCount=1;
        // Overrides the 0 set above, so the menu starts hidden.
        labObj.labMenu.iMenuState[0]=(int)EnumMenuState.Hide;
    
        labObj.position0=transform.position;
        labObj.eulerAngles0=transform.eulerAngles;
        labObj.scale0=transform.localScale;
        labObj.parentName="";

        // Keeps the object 0.08 inside the desktop on x and 0.04 on z; y uses the desktop bounds
        // unchanged.
        labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.08f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+0.04f);
        labObj.limitMaxPosition=new Vector3(Lab3D.labScene.desktopMax.x-0.08f,Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z-0.04f);
    
        labObj.limitMinVelocity=new Vector3(0,0,0);

        labObj.limitMinEulerAngles=new Vector3(0,0,0);
    
        labObj.limitPXType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;

        labObj.limitVXType=ConstLimit.LIMIT_FIXED;
        labObj.limitVYType=ConstLimit.LIMIT_FIXED;
        labObj.limitVZType=ConstLimit.LIMIT_FIXED;
        
        labObj.limitEXType=ConstLimit.LIMIT_FIXED;
        labObj.limitEYType=ConstLimit.LIMIT_FIXED;
        labObj.limitEZType=ConstLimit.LIMIT_NONE;
        labObj.settingDialogName = "";

        Lab3D.labObjs.Add(labObj);

        Lab3D.AddTCBoxA(labObj,labObj.name);

    
    }

    void Start()
    {

        gameObject.transform.localScale = labObj.scale0;
        // Rotate is relative, so the rotation is reset first; otherwise eulerAngles0 would be
        // added to the prefab's rotation.
        gameObject.transform.rotation=Quaternion.identity;


        gameObject.transform.Rotate(labObj.eulerAngles0);
        gameObject.transform.position = labObj.position0;
    

        UpdateLinkByPropertys();

        // isRigidbody is set false in Awake, so this only runs if it is changed before Start.
        if (labObj.isRigidbody)
        {
            gameObject.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            gameObject.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

     
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkToPropertys();

        // Runs the per-frame link and clamp pass once already during Start.
        Update();

    }

    // Update is called once per frame
    void Update()
    {

        // While the selectable object is held with the mouse, physics is stopped (no gravity,
        // asleep, zero velocity) so it does not fight the drag.
        if(gameObject.layer==LayerMask.NameToLayer("Lab3DCanSelect") && Lab3D.mouseState==MouseState.MouseDown)
        {
            if(gameObject.GetComponent<Rigidbody>()!=null)
            {
                gameObject.GetComponent<Rigidbody>().useGravity = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = false;

                gameObject.GetComponent<Rigidbody>().Sleep();

                gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
            }
        }
        else
        {
            if (gameObject.GetComponent<Rigidbody>() != null)
            {
                gameObject.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                gameObject.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;

                gameObject.GetComponent<Rigidbody>().WakeUp();

                // Keeps only vertical velocity, dropping any horizontal drift.
                gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0,gameObject.GetComponent<Rigidbody>().velocity.y,0);
            }
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Lab3D propagates links between the two property refreshes; positions are clamped after
        // link placement, then republished so they reflect the clamped position.
        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

    }

    public void UpdateLinkByPropertys()
    {
    
    }




    public void UpdateLinkToPropertys()
    {
        foreach(Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
                linkToProperty.position = labObj.gmeObj.transform.position;

    }


    public void UpdateTransFormForLink()
    {

          // Link placement is skipped during a drag so the user's movement wins.
          if(gameObject.layer==LayerMask.NameToLayer("Lab3DCanSelect") && Lab3D.mouseState==MouseState.MouseDown) return ;
            
        
          foreach(Lab3D.LinkedTo linkedTo in labObj.linkedTos)
          {

           
            if(linkedTo.linkType!=Lab3D.sLinkTypes[2])
            {
            
                // For every link type except sLinkTypes[2], snaps to the source position plus the
                // stored offset and makes the body kinematic.
                labObj.gmeObj.transform.position=linkedTo.linkByProperty.position+linkedTo.relativePosition;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=true;
            }
            else if(labObj.gmeObj.layer==LayerMask.NameToLayer("Lab3DCanSelect") || labObj.linkedTos.Count==1)  
            {
                // For sLinkTypes[2], only z is taken from the object found by guid; x and y keep
                // their current values.
                GameObject fixedObj;
                fixedObj=Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                labObj.gmeObj.transform.position=new Vector3(labObj.gmeObj.transform.position.x,labObj.gmeObj.transform.position.y,fixedObj.transform.position.z);
            
            }
          }

      }
    

}
