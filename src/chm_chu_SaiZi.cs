/*
 * Sets up a lab object on the desktop and keeps its transform in step with the objects it is
 * linked to. Awake finds the child objects and fills a LabObjectChem with placement limits, one
 * incoming port, one outgoing link and a one-entry menu, then adds it to Lab3D.labObjs. Start
 * applies the stored initial transform and clamps it. Each Update picks a scale from the linked
 * partners and handles the rigidbody while the mouse is down in the Exclusive2D layer. It then
 * refreshes the port positions around Lab3D.UpdateLinkTos, moves onto the link and clamps again;
 * intDates[0] carries the Z angle copied from a partner.
 */
using UnityEngine;

   public class chm_chu_SaiZi : MonoBehaviour
   {
         private GameObject gmeShape;
     private GameObject gmeShapeH;
   /// <summary>
   /// The renderer of the first child whose name starts with "Cube"; Update switches its shadow
   /// casting each frame. The OuterBloomRemark child's world position serves as the incoming port
   /// position.
   /// </summary>
   private MeshRenderer meshRenderShapeXiangPiSai;      private GameObject linkByCenterDaoGuanLink1;
       private GameObject cylinder1;
       private GameObject sphere1;
      private LabObjectChem labObj;       
       void Awake()
       {
       Lab3D.LinkByProperty linkByProperty;
       Lab3D.LinkToProperty linkToProperty;

           // Update uses these children with no null checks, so the prefab needs children with
           // these name prefixes or Update throws a NullReferenceException.
           gmeShape = Lab3D.GetChildGameObjectStartsWith(gameObject, "Cube");
           meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();

           // The shared counter is post-incremented, so if it holds 5 this object becomes SaiZi_5
           // and the next instance SaiZi_6.
           gameObject.name = "SaiZi_" + Lab3D.ObjNameNO++;

            linkByCenterDaoGuanLink1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "OuterBloomRemark");
           cylinder1 = Lab3D.GetChildGameObjectStartsWith(linkByCenterDaoGuanLink1, "cylinder1");
           sphere1 = Lab3D.GetChildGameObjectStartsWith(linkByCenterDaoGuanLink1, "Sphere");
           gmeShapeH = Lab3D.GetChildGameObjectStartsWith(gameObject, "zyyBox_480_1112.08_0_Box008");

           labObj = new LabObjectChem();
            labObj.gmeObj = gameObject;
            labObj.name = gameObject.name;
           labObj.prefabName = "CHEM/HsxgBoxY"; //后面创建物体要去此路径找预设体
           labObj.parentName = "";
           labObj.type = "CHEM/HsxgBoxY";
           labObj.position0 = transform.position;
           labObj.eulerAngles0 = transform.eulerAngles;
           labObj.scale0 = transform.localScale;
           labObj.isCastShadows = true;
           labObj.isRigidbody = false;
           labObj.isUseGravity = false;
           labObj.isKinematic = false;
           labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
           labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
           labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
           // Placement box is the desktop inset by 0.04 on X and Z and raised 0.01 on Y, with the
           // top flush; for example desktopMin.x = -1 gives a minimum X of -0.96.
           labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.01f, Lab3D.labScene.desktopMin.z + 0.04f);
           labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y -0f , Lab3D.labScene.desktopMax.z - 0.04f);
           // X and Y Euler angles are fixed and Z is free; limitMinEulerAngles is overwritten from
           // intDates[0] in Start and Update.
           labObj.limitEXType = ConstLimit.LIMIT_FIXED;
           labObj.limitEYType = ConstLimit.LIMIT_FIXED;
           labObj.limitEZType = ConstLimit.LIMIT_NONE;
           labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

           linkByProperty = new Lab3D.LinkByProperty();
           linkByProperty.linkType = "OuterBloomRemark";
           linkByProperty.linkNameSW = "OuterBloomRemark";
           // The port accepts a single partner within ±0.01 in X and Y but only ±0.0001 in Z.
           linkByProperty.maxLinkCount = 1;
           linkByProperty.rangeMin.x = -0.01f;
           linkByProperty.rangeMax.x = 0.01f;
           linkByProperty.rangeMin.y = -0.01f;
           linkByProperty.rangeMax.y = 0.01f;
           linkByProperty.rangeMin.z = -0.0001f;
           linkByProperty.rangeMax.z = 0.0001f;
           labObj.linkByPropertys.Add(linkByProperty);

           linkToProperty = new Lab3D.LinkToProperty();
           linkToProperty.linkType = "disk";
           linkToProperty.linkNameSW = "CHEM/HsxgBoxY";
           linkToProperty.position = gameObject.transform.position;
           linkToProperty.xRevType = Lab3D.RevType.DingDian;
           linkToProperty.yRevType = Lab3D.RevType.DingDian;
           linkToProperty.zRevType = Lab3D.RevType.DingDian;
           linkToProperty.rangeMin.x = 0.0f;
           linkToProperty.rangeMin.y = 0f;
           linkToProperty.rangeMin.z = 0f;
           linkToProperty.isStrong = true;
           labObj.linkToPropertys.Add(linkToProperty);

             Lab3D.AddTCBoxA(labObj, "CHEM/HsxgBoxY");

           // Slot 0 holds the Z rotation angle, starting at 0; UpdateTransFormForLink copies it
           // from a partner.
           labObj.intDates.Add(0);

           labObj.isMenuEnable = true;  //右键可选
           labObj.labMenu= new LabMenu();
           labObj.labMenu.menuPosition = new Vector3(10f, 10f, 0f);
           labObj.labMenu.iCount = 1;
           labObj.labMenu.strMenu = new string[1];//右键菜单
           labObj.labMenu.strMenu[0] = "换标记";
           labObj.labMenu.iMenuState = new int[1];
           labObj.labMenu.iMenuState[0] = 0;   //0 正常，1禁止

        Lab3D.labObjs.Add(labObj);
       }

       // Use this for initialization
       void Start()
       {
           // Rotation is reset to identity first because Rotate is relative; without it the stored
           // angles would stack on the prefab's rotation.
           labObj.gmeObj.transform.position = labObj.position0;
           labObj.gmeObj.transform.rotation = Quaternion.identity;
           labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
           labObj.gmeObj.transform.localScale = labObj.scale0;

           // Awake sets isRigidbody to false, so this branch is skipped unless that flag is
           // changed in between.
           if (labObj.isRigidbody)
           {
               labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
               labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
           }

           labObj.limitMinEulerAngles = new Vector3(0, 0f, labObj.intDates[0]);

           Lab3D.FixPosition(labObj);
           Lab3D.FixVelocity(labObj);

           UpdateLinkByPropertys();
           UpdateLinkToPropertys();
      }

       // Update is called once per frame
       void Update()
       {
           labObj.limitMinEulerAngles = new Vector3(0, 0f, labObj.intDates[0]);

           // The first partner whose name matches one of the four prefixes sets the scale and ends
           // the loop. Partners whose guid no longer resolves are skipped. If none match, the
           // current scales stay as they are.
           for (int i = 0; i < labObj.linkedTos.Count; i++)
           {
               if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) == null)
               {
                   continue;
               }

               string linkName = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).name;
               if (linkName.StartsWith("chm_ShiGuan"))
               {
                   gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                   gmeShapeH.transform.localScale = new Vector3(5f, 5f, 1.522895f);
                   cylinder1.transform.localScale = new Vector3(1f, 1f, 1f);
                   break;
               }
               if (linkName.StartsWith("chm_ZhuiXingPing"))
               {
                   gameObject.transform.localScale = new Vector3(0.78f, 1.0f, 0.78f);
                   // The child is counter-scaled by the parent's factor, so its X and Y stay at 5
                   // relative to the object's unscaled frame: 0.78 × 5/0.78 = 5.
                   gmeShapeH.transform.localScale = new Vector3(5f / 0.78f, 5f / 0.78f, 1.522895f);
                   cylinder1.transform.localScale = new Vector3(1f / 0.78f, 1.0f, 1f / 0.78f);
                   break;
               }
               if (linkName.StartsWith("chm_GuangKouPing"))
               {
                   gameObject.transform.localScale = new Vector3(0.72f, 1.0f, 0.72f);
                   gmeShapeH.transform.localScale = new Vector3(5f / 0.72f, 5f / 0.72f, 1.522895f);
                   cylinder1.transform.localScale = new Vector3(1f/ 0.72f, 1.0f , 1f / 0.72f);
                   break;
               }
               if (linkName.StartsWith("chm_DaShiGuan"))
               {
                   gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                   gmeShapeH.transform.localScale = new Vector3(5f, 5f, 1.522895f);
                   cylinder1.transform.localScale = new Vector3(1f/ 0.72f, 1.0f , 1f / 0.72f);
                   break;
               }
           }

           // While the mouse is down in the Exclusive2D layer, any rigidbody is stopped: no
           // gravity, asleep, zero velocity. Otherwise gravity returns to the stored flag and only
           // the vertical velocity is kept.
           if (gameObject.layer == LayerMask.NameToLayer("Exclusive2D") && Lab3D.mouseState == MouseState.MouseDown)
           {
               if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
               {
                   labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                   labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                   labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                   labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
               }
           }
           else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
           {
               labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
               labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
               labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
           }

           // cylinder1 is drawn only while something is attached through the OuterBloomRemark
           // port.
           if (Lab3D.FindLinkedByByLinkNameSW(labObj, "OuterBloomRemark") == null)
           {
               cylinder1.GetComponent<Renderer>().enabled = false;
           }
           else
           {
               cylinder1.GetComponent<Renderer>().enabled = true;
           }

           // Shadows are cast when the global flag is set or while the object is in the
           // Exclusive2D layer.
           if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("Exclusive2D"))
           {
               meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
           }
           else
           {
               meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
           }

           // Port positions are refreshed before Lab3D.UpdateLinkTos so it works with this frame's
           // positions. They are refreshed again after the move and clamp, so later readers see
           // the final ones.
           UpdateLinkByPropertys();
           UpdateLinkToPropertys();

           Lab3D.UpdateLinkTos(labObj);
           UpdateTransFormForLink();

           Lab3D.FixPosition(labObj);
     Lab3D.FixVelocity(labObj);

           UpdateLinkByPropertys();
           UpdateLinkToPropertys();

         // The menu anchor follows the object's world position.
         labObj.labMenu.screen2DCenterPosition = gameObject.transform.position; //for menu
       }
       //----------------------------
       //更新LinkByPropertys，主要是连接Link类型的端口
       public void UpdateLinkByPropertys()
       {
           // Only index 0 is updated; Awake adds exactly one incoming port.
           labObj.linkByPropertys[0].position = linkByCenterDaoGuanLink1.transform.position;


       }
       //更新linkToPropertys
       public void UpdateLinkToPropertys()
       {
           // Every outgoing link is placed at the object's origin, so partners read the current
           // position.
           foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
           {
           
               linkToProperty.position = labObj.gmeObj.transform.position;

           } 
       }

       public void UpdateTransFormForLink()
       {
       // While the mouse is down in the Exclusive2D layer, links do not move or rotate the object.
       if (gameObject.layer == LayerMask.NameToLayer("Exclusive2D") && Lab3D.mouseState == MouseState.MouseDown)
           {
               return;
           }
           foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
           {
               if (linkedTo.linkType != "LinkType1")
               {
                   // Position comes from the partner's port plus the stored offset, and
                   // intDates[0] is copied from the partner as the rotation angle. A link whose
                   // partner no longer resolves to a lab object keeps the current rotation.
                   labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                   if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;
                   labObj.intDates[0] = Lab3D.FindLabObjectByGuid(linkedTo.guid).intDates[0];
                   labObj.gmeObj.transform.rotation = Quaternion.identity;
                   // A link on the OuterBloomRemark port turns Z by minus the partner's angle; any
                   // other port adds a half turn. With intDates[0] = 30 this gives -30 or -210
                   // degrees.
                   if (linkedTo.linkByProperty.linkNameSW == "OuterBloomRemark")
                   {
                       labObj.gmeObj.transform.Rotate(0, 0, -labObj.intDates[0]);
                   }
                   else
                       labObj.gmeObj.transform.Rotate(0, 0, -180 - labObj.intDates[0]);
               }
               else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Exclusive2D") || labObj.linkedTos.Count == 1)
               {
                   if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                   {
                       GameObject gmeObj_linkTo;
                       gmeObj_linkTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                       labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj_linkTo.transform.position.z);
                   }
               }
           }

       }

   }
