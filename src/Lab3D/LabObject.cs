/*
 * Holds the state of one lab scene object: its identity, starting pose, physics settings, per-axis
 * motion limits, link and control records, switch values, text display settings and generic data
 * lists. It also moves that state between instances and a binary stream. Copy takes the state from
 * another instance. Save writes it to a BinaryWriter in a fixed field order, and Load reads the
 * same order back into a new instance. Each of the three calls a virtual hook last (SubCopy,
 * SubSave, SubLoad), so a derived class can add its own fields after the base data. Save reads the
 * live transform of gmeObj, so the game object must exist, while Load only fills fields.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.IO;
using System;
//空间对象类
using static Lab3D;
    public partial class LabObject
        /*空间对象类，完整的空间对象分为：1.静态对象（依赖于空间座标系，如各种装置、各种设备、场所、实验室周边环境等等）
     和非静态对象（相对静止或者运动的对象，如自由物体、飞来飞去的东西等等）*/
    {
        public string strClassName;  //类名
        /// <summary>
        /// Save is the only method here that uses this; Copy and Load leave it unchanged, so it has
        /// to be assigned separately before Save is called.
        /// </summary>
        public GameObject gmeObj;                   /*游戏对象，不管是静态对象还是非静态对象，都需以游戏内的对象实现*/
        public string name;          /*游戏内对象名，对于静态对象通过名字建立了相互的对应关系，非静态对象该项无具体意义*/
        public string showName;      /*对象名称，即在浏览中看到的各种对象的名称，但对于界面中的一些对象（如菜单等），此项为空*/
        public string parentName;    /*父对象名称*/
        public string prefabName;    /*预制件名称，用于装置重建*/
        public string settingDialogName;   /*实验装置设置面板的对话框名称，主要用于自由物体，目前实验装置的设置面板单一，自由物体很多，故加此项*/
        public string type;          /*类型，以文字注释的方法，标明游戏内对象的类型*/
        public string propertykKeyb;  /*layer name that marks the object as held*/
        /// <summary>
        /// Every new instance gets a freshly generated GUID string here. Copy and Load both
        /// overwrite it with the source's value, so a copied or reloaded object carries the same
        /// identifier as the one it came from.
        /// </summary>
        public string guid = Guid.NewGuid().ToString();          /*唯一识别码，每一个预制件创建的新对象都被赋一唯一代码*/
        public bool isFreeObject;    /*自由物体，游戏中能被抓取（操作手柄上的Triger时）的对像，即可以手动移动和亲身体验的对象*/
        /// <summary>
        /// Save refreshes these three from gmeObj's transform (world position, world Euler angles,
        /// local scale) before writing them, so after Save they hold the current pose rather than
        /// the creation-time one; Load only sets the fields.
        /// </summary>
        public Vector3 position0, eulerAngles0, scale0;   /*初始位置、角度、缩放*/
        public Vector3 oldPosition, oldEulerAngles;
        public bool isCastShadows;   /*每个对象是否投射阴影到其他对象上*/
        public bool isCollider;      /*碰撞有效标志，每一个游戏内对象都分为触发器对象和碰撞器对象*/
        public bool isTrigger;       /*触发器对象*/
        public bool isSeparateXZ=false;    /*触发器XZ方向分离的标志*/
        public bool isRigidbody;      /*实体对象*/
        public bool isUseGravity;      /*重力作用对象*/
        public bool isKinematic;     /*不是基于物理系统的对象，它追随其他对象的状态变化而变化*/
        public float mass;       /*物体重量*/
        public Vector3 centerOfMass;
        public bool isDetectCollisions; /*动态碰撞检测处理*/
        public int collisionDetectionMode;      
        public int interpolationMode;   /*None为0,Interpolate为1,Extrapolate为2*/
        public enum E_LimitType { None = 0, Constant = 1, Limited = 2 }
        public enum E_LimitEulerAngles { None = 0, Constant = 1, Limited = 2 }
        /// <summary>
        /// Position, Euler angle, velocity and angular velocity each have one type code per axis,
        /// and Save and Load store all twelve as Int32 values in that group order.
        /// </summary>
        public int limitPXType;         /*以下各类限制类型的序号，含义参见LabSpeedDistance类，-1没有限制，0深度限制，1夹紧限制，2取余限制，3取模限制，4地板限制，5地板上下左右限制，6反弹限制*/
        public int limitPYType;
        public int limitPZType;
        public int limitEXType;
        public int limitEYType;
        public int limitEZType;
        public int limitVXType;
        public int limitVYType;
        public int limitVZType;
        public int limitAVXType;
        public int limitAVYType;
        public int limitAVZType;
        public int limitType, limitVelocityType;
        /// <summary>
        /// These bounds pair with the per-axis type codes above; each vector is stored as three
        /// floats, so the four position and Euler-angle bounds take 48 bytes in the stream.
        /// </summary>
        public Vector3 limitMinPosition, limitMaxPosition, limitMinEulerAngles, limitMaxEulerAngles;
        public Vector3 limitMinVelocity, limitMaxVelocity, limitMinAngleVelocity, limitMaxAngleVelocity;

        /// <summary>
        /// Each of the five link and control lists is written as an Int32 count followed by each
        /// element's own Save output, and read back by constructing a new element and calling its
        /// Load, so every element type must keep its Save and Load in step.
        /// </summary>
        public List<TranslateControl> translateControls = new List<TranslateControl>();       /*用以控制空间对象播放或者数据传送而设立的数据记录链表*/
        public List<LinkByProperty> linkByPropertys = new List<LinkByProperty>();    /*用于改变LinkTo自身属性而被连接的类LinkBy（射线，圆柱等）注册到该链表*/
        public List<LinkToProperty> linkToPropertys = new List<LinkToProperty>();    /*被LinkBy连接并影响其属性的注册到该链表，与前项相对应；本类的目的就是产生对象间的连接，进一步产生数据传递或者据此播放动画等*/
        public List<LinkedTo> linkedTos = new List<LinkedTo>();     /*复杂关系建立的两个链表，用于标识当判到如A->B->C那样的嵌套关系时，A->B以及B->C的单体连接记录，本类必须据此判断，从而明白碰撞检测（LinkBy）以及控制关系传递（LinkTo）的判断逻辑*/
        public List<LinkedBy> linkedBys = new List<LinkedBy>();
        /// <summary>
        /// These static strings are shared by every instance and are not readonly, so an assignment
        /// anywhere changes them for all objects.
        /// </summary>
        public static string LinkType_Move = "Move";   /*跟随移动的连接类型*/
        /// <summary>
        /// Ignore Raycast is one of Unity's built-in layers, which the default raycast layer mask
        /// leaves out, so an object placed on it is not hit by rays cast with that default mask.
        /// </summary>
        public static string RAY_TARGET = "Ignore Raycast";   /*拖动中的对象所在层*/
        public static string YP_HCl = "HCl", YP_NaCl = "NaCl", YP_NaOH = "NaOH";
        public static string PREFABNAME_CHEM_HUNHEQI_A = "HunHeQiA", PREFABNAME_CHM_GAO_043_SHUCHU_A = "chm_gao_043_ShuChuA";
        public List<GameObject> gmeLinkByColliders = new List<GameObject>();
        public bool isSwitchOn1;      /*State 设1（ON）、2（ON）、3（ON）标志*/
        public bool isSwitchOn2;
        public bool isSwitchOn3;
        public float fSwitch1;        /*设1（PWER）、2（?）、3（SPEED）数值，如电动机*/
        public float fSwitch2;
        public float fSwitch3;
        public string textString = "";     /*文字递进显示或者文字对象的文字内容*/
        public Vector3 textPosition;
        public Color textColor;       /*文字递进显示或者文字对象的文字颜色*/
        public float textSize;        /*文字递进显示或者文字对象的文字大小*/
        public bool isTextActive;     /*文字递进显示或者文字对象的文字激活（显示）开关*/
        public bool isTextShadow = false;   /*文字递进显示或者文字对象的文字阴影*/
        /// <summary>
        /// The four generic data lists are stored as a count followed by raw values: for intDates
        /// holding 3 and 7, Save writes the Int32 2, then 3, then 7, twelve bytes in all.
        /// </summary>
        public List<int> intDates = new List<int>();      /*在预制件载入、配置装载、游戏对象与脚本之间传递整型数据*/
        public List<float> floatDates = new List<float>();
        public List<string> strDates = new List<string>();
        public List<Vector3> vector3Dates = new List<Vector3>();
        public bool isMenuEnable;        /*用于交互式对象，用以标志菜单是否可见*/
        public bool isMenuAutoControl;   /*用于交互式对象，自动控制菜单的显示或者消失*/        
        public LabMenu labMenu;          /*菜单面板对象*/
        public bool isUpdatedLinkTosPosition;        /*更新链接对象线条位置的开关，当对象有移动（唯一方法）*/
        public bool isPlayerControlSelected;         /*被玩家控制标志，空间对象会被程序自动控制，比如游戏引导过程中修改其属性，使玩家无法控制该对象*/
        public bool isDianRaning;                    /*点燃动画*/
        public bool isXiMieing;                      /*熄灭动画*/
        public bool isChuiFeng;                      /*吹风动画开关*/
        public bool isSongKaiIng;                    /*松开动画开关*/
        public bool isChanged;                       /*对象已经变化的标志*/
        public bool isMouseOperateEnable = false;      /*该对象是否可以在桌面版中鼠标盲操作*/


        //复制函数
        public virtual void SubCopy(LabObject from)
        {

        }
        /// <summary>
        /// Copies state field by field from another instance into this one; gmeObj and labMenu are
        /// not assigned here, so the target keeps its own game object and menu.
        /// </summary>
        public void Copy(LabObject from)
        {
            name = from.name;
            showName = from.showName;
            parentName = from.parentName;
            prefabName = from.prefabName;
            settingDialogName = from.settingDialogName;
            type = from.type;
            // Taking the source guid gives the target the same identifier as the source instead of
            // the one generated when the target was constructed.
            guid = from.guid;
            isFreeObject = from.isFreeObject;
            position0 = from.position0;
            eulerAngles0 = from.eulerAngles0;
            scale0 = from.scale0;
            isCastShadows = from.isCastShadows;
            isCollider = from.isCollider;
            isTrigger = from.isTrigger;
            isSeparateXZ = from.isSeparateXZ;
            isRigidbody = from.isRigidbody;
            isUseGravity = from.isUseGravity;
            isKinematic = from.isKinematic;
            mass = from.mass;
            centerOfMass = from.centerOfMass;
            isDetectCollisions = from.isDetectCollisions;
            collisionDetectionMode = from.collisionDetectionMode;
            interpolationMode = from.interpolationMode;
            limitPXType = from.limitPXType;
            limitPYType = from.limitPYType;
            limitPZType = from.limitPZType;
            limitEXType = from.limitEXType;
            limitEYType = from.limitEYType;
            limitEZType = from.limitEZType;
            limitMinPosition = from.limitMinPosition;
            limitMaxPosition = from.limitMaxPosition;
            limitMinEulerAngles = from.limitMinEulerAngles;
            limitMaxEulerAngles = from.limitMaxEulerAngles;
            limitVXType = from.limitVXType;
            limitVYType = from.limitVYType;
            limitVZType = from.limitVZType;
            limitAVXType = from.limitAVXType;
            limitAVYType = from.limitAVYType;
            limitAVZType = from.limitAVZType;
            limitMinVelocity = from.limitMinVelocity;
            limitMaxVelocity = from.limitMaxVelocity;
            limitMinAngleVelocity = from.limitMinAngleVelocity;
            limitMaxAngleVelocity = from.limitMaxAngleVelocity;
            // Each list is cleared first, so the target ends with exactly the source's entries in
            // the same order; elements are added as they are, with no per-element Copy call.
            translateControls.Clear();
            foreach (TranslateControl translateControl in from.translateControls) translateControls.Add(translateControl);
            linkByPropertys.Clear();
            foreach (LinkByProperty linkByProperty in from.linkByPropertys) linkByPropertys.Add(linkByProperty);
            linkToPropertys.Clear();
            foreach (LinkToProperty linkToProperty in from.linkToPropertys) linkToPropertys.Add(linkToProperty);
            linkedBys.Clear();
            foreach (LinkedBy c in from.linkedBys) linkedBys.Add(c);
            linkedTos.Clear();
            foreach (LinkedTo c in from.linkedTos) linkedTos.Add(c);
            textString = from.textString;
            textPosition = from.textPosition;
            textColor = from.textColor;
            textSize = from.textSize;
            isTextActive = from.isTextActive;
            isTextShadow = from.isTextShadow;
            intDates.Clear();
            foreach (int i in from.intDates) intDates.Add(i);
            floatDates.Clear();
            foreach (float f in from.floatDates) floatDates.Add(f);
            strDates.Clear();
            foreach (string s in from.strDates) strDates.Add(s);
            vector3Dates.Clear();
            foreach (Vector3 v in from.vector3Dates)
            {
                // Vector3 is a struct, so this builds a value with the same components that adding
                // v directly would give.
                Vector3 vector3Date = new Vector3(v.x, v.y, v.z);
                vector3Dates.Add(vector3Date);
            }
            isChanged = from.isChanged;
            // SubCopy runs last, so an override can rely on every base field already holding the
            // source's values and only needs to copy its own fields.
            SubCopy(from);
        }
        /// <summary>
        /// Empty hooks: a derived class overrides SubSave and SubLoad as a pair, writing and
        /// reading its extra fields in the same order, or leaves both alone.
        /// </summary>
        public virtual void SubSave(BinaryWriter bw)
        {

        }
        public virtual void SubLoad(BinaryReader br)
        {

        }
        /// <summary>
        /// Writes the base state in a fixed order that Load reads back exactly; a field added,
        /// removed or moved here must change Load the same way, or every value after it is misread.
        /// Strings are length-prefixed, booleans take one byte, and int and float values take four
        /// bytes each.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            // BinaryWriter.Write(string) throws ArgumentNullException on null, so name and the
            // five strings after it must be set before saving; only guid and textString have
            // initializers.
            bw.Write(name);
            bw.Write(showName);
            bw.Write(parentName);
            bw.Write(prefabName);
            bw.Write(settingDialogName);
            bw.Write(type);
            bw.Write(guid);
            bw.Write(isFreeObject);
            // The pose is read live from gmeObj's transform, so the stored starting pose is
            // wherever the object stands at save time, and gmeObj must not be null.
            position0 = gmeObj.transform.position;
            bw.Write(position0.x);
            bw.Write(position0.y);
            bw.Write(position0.z);
            // Unity returns eulerAngles normalized to the range 0 to 360, so an object turned -30
            // degrees about Y is saved with eulerAngles0.y equal to 330.
            eulerAngles0 = gmeObj.transform.eulerAngles;
            bw.Write(eulerAngles0.x);
            bw.Write(eulerAngles0.y);
            bw.Write(eulerAngles0.z);
            scale0 = gmeObj.transform.localScale;
            bw.Write(scale0.x);
            bw.Write(scale0.y);
            bw.Write(scale0.z);
            bw.Write(isCastShadows);
            bw.Write(isCollider);
            bw.Write(isTrigger);
            bw.Write(isSeparateXZ);
            bw.Write(isRigidbody);
            bw.Write(isUseGravity);
            bw.Write(isKinematic);
            bw.Write(mass);
            bw.Write(centerOfMass.x);
            bw.Write(centerOfMass.y);
            bw.Write(centerOfMass.z);
            bw.Write(isDetectCollisions);
            bw.Write(collisionDetectionMode);
            bw.Write(interpolationMode);
            // The position and Euler limit block is six Int32 codes followed by four vectors, 24 +
            // 48 = 72 bytes; the velocity block below has the same shape and size.
            bw.Write(limitPXType);
            bw.Write(limitPYType);
            bw.Write(limitPZType);
            bw.Write(limitEXType);
            bw.Write(limitEYType);
            bw.Write(limitEZType);
            bw.Write(limitMinPosition.x);
            bw.Write(limitMinPosition.y);
            bw.Write(limitMinPosition.z);
            bw.Write(limitMaxPosition.x);
            bw.Write(limitMaxPosition.y);
            bw.Write(limitMaxPosition.z);
            bw.Write(limitMinEulerAngles.x);
            bw.Write(limitMinEulerAngles.y);
            bw.Write(limitMinEulerAngles.z);
            bw.Write(limitMaxEulerAngles.x);
            bw.Write(limitMaxEulerAngles.y);
            bw.Write(limitMaxEulerAngles.z);
            bw.Write(limitVXType);
            bw.Write(limitVYType);
            bw.Write(limitVZType);
            bw.Write(limitAVXType);
            bw.Write(limitAVYType);
            bw.Write(limitAVZType);
            bw.Write(limitMinVelocity.x);
            bw.Write(limitMinVelocity.y);
            bw.Write(limitMinVelocity.z);
            bw.Write(limitMaxVelocity.x);
            bw.Write(limitMaxVelocity.y);
            bw.Write(limitMaxVelocity.z);
            bw.Write(limitMinAngleVelocity.x);
            bw.Write(limitMinAngleVelocity.y);
            bw.Write(limitMinAngleVelocity.z);
            bw.Write(limitMaxAngleVelocity.x);
            bw.Write(limitMaxAngleVelocity.y);
            bw.Write(limitMaxAngleVelocity.z);
            // The count goes before each list so Load knows how many elements to construct; an
            // empty list writes only a zero count.
            bw.Write(translateControls.Count);
            for (int a = 0; a < translateControls.Count; a++)
            {
                translateControls[a].Save(bw);
            }
            bw.Write(linkByPropertys.Count);
            foreach (LinkByProperty linkByProperty in linkByPropertys) linkByProperty.Save(bw);
            bw.Write(linkToPropertys.Count);
            foreach (LinkToProperty linkToProperty in linkToPropertys) linkToProperty.Save(bw);
            bw.Write(linkedBys.Count);
            foreach (LinkedBy linkedBy in linkedBys) linkedBy.Save(bw);
            bw.Write(linkedTos.Count);
            foreach (LinkedTo linkedTo in linkedTos) linkedTo.Save(bw);
            bw.Write(isSwitchOn1);
            bw.Write(isSwitchOn2);
            bw.Write(isSwitchOn3);
            bw.Write(fSwitch1);
            bw.Write(fSwitch2);
            bw.Write(fSwitch3);
            bw.Write(textString);
            bw.Write(textPosition.x);
            bw.Write(textPosition.y);
            bw.Write(textPosition.z);
            // The colour is stored as four floats in r, g, b, a order, and Load reads them back in
            // that order.
            bw.Write(textColor.r);
            bw.Write(textColor.g);
            bw.Write(textColor.b);
            bw.Write(textColor.a);
            bw.Write(textSize);
            bw.Write(isTextActive);
            bw.Write(isTextShadow);
            bw.Write(intDates.Count);
            foreach (int i in intDates) bw.Write(i);
            bw.Write(floatDates.Count);
            foreach (float f in floatDates) bw.Write(f);
            bw.Write(strDates.Count);
            foreach (string s in strDates) bw.Write(s);
            bw.Write(vector3Dates.Count);
            foreach (Vector3 v in vector3Dates)
            {
                bw.Write(v.x); bw.Write(v.y); bw.Write(v.z);
            }
            // SubSave runs after all base data, so a derived class's fields always follow the
            // vector3Dates block, and SubLoad must read them in the same order.
            SubSave(bw);
        }
        /// <summary>
        /// Reads a record written by Save into this instance's fields. It does not move gmeObj, so
        /// applying position0, eulerAngles0 and scale0 to a game object is left to the caller. A
        /// stream that ends early makes BinaryReader throw EndOfStreamException.
        /// </summary>
        public void Load(BinaryReader br)
        {
            name = br.ReadString();
            showName = br.ReadString();
            parentName = br.ReadString();
            prefabName = br.ReadString();
            settingDialogName = br.ReadString();
            type = br.ReadString();
            // The stored guid replaces the one generated at construction, so the loaded object
            // keeps its saved identity.
            guid = br.ReadString();
            isFreeObject = br.ReadBoolean();
            // For example, an object that stood at world (1, 0.5, -2) when saved comes back with
            // position0 equal to (1, 0.5, -2), but nothing in the scene moves.
            position0.x = br.ReadSingle();
            position0.y = br.ReadSingle();
            position0.z = br.ReadSingle();
            eulerAngles0.x = br.ReadSingle();
            eulerAngles0.y = br.ReadSingle();
            eulerAngles0.z = br.ReadSingle();
            scale0.x = br.ReadSingle();
            scale0.y = br.ReadSingle();
            scale0.z = br.ReadSingle();
            isCastShadows = br.ReadBoolean();
            isCollider = br.ReadBoolean();
            isTrigger = br.ReadBoolean();
            isSeparateXZ = br.ReadBoolean();
            isRigidbody = br.ReadBoolean();
            isUseGravity = br.ReadBoolean();
            isKinematic = br.ReadBoolean();
            mass = br.ReadSingle();
            centerOfMass.x = br.ReadSingle();
            centerOfMass.y = br.ReadSingle();
            centerOfMass.z = br.ReadSingle();
            isDetectCollisions = br.ReadBoolean();
            collisionDetectionMode = br.ReadInt32();
            interpolationMode = br.ReadInt32();
            limitPXType = br.ReadInt32();
            limitPYType = br.ReadInt32();
            limitPZType = br.ReadInt32();
            limitEXType = br.ReadInt32();
            limitEYType = br.ReadInt32();
            limitEZType = br.ReadInt32();
            limitMinPosition.x = br.ReadSingle();
            limitMinPosition.y = br.ReadSingle();
            limitMinPosition.z = br.ReadSingle();
            limitMaxPosition.x = br.ReadSingle();
            limitMaxPosition.y = br.ReadSingle();
            limitMaxPosition.z = br.ReadSingle();
            limitMinEulerAngles.x = br.ReadSingle();
            limitMinEulerAngles.y = br.ReadSingle();
            limitMinEulerAngles.z = br.ReadSingle();
            limitMaxEulerAngles.x = br.ReadSingle();
            limitMaxEulerAngles.y = br.ReadSingle();
            limitMaxEulerAngles.z = br.ReadSingle();
            limitVXType = br.ReadInt32();
            limitVYType = br.ReadInt32();
            limitVZType = br.ReadInt32();
            limitAVXType = br.ReadInt32();
            limitAVYType = br.ReadInt32();
            limitAVZType = br.ReadInt32();
            limitMinVelocity.x = br.ReadSingle();
            limitMinVelocity.y = br.ReadSingle();
            limitMinVelocity.z = br.ReadSingle();
            limitMaxVelocity.x = br.ReadSingle();
            limitMaxVelocity.y = br.ReadSingle();
            limitMaxVelocity.z = br.ReadSingle();
            limitMinAngleVelocity.x = br.ReadSingle();
            limitMinAngleVelocity.y = br.ReadSingle();
            limitMinAngleVelocity.z = br.ReadSingle();
            limitMaxAngleVelocity.x = br.ReadSingle();
            limitMaxAngleVelocity.y = br.ReadSingle();
            limitMaxAngleVelocity.z = br.ReadSingle();
            // These loops append without clearing, so Load expects the lists to start empty, as in
            // a newly constructed object; loading twice into one instance would leave each entry
            // twice.
            int translateControlCount = br.ReadInt32();
            for (int a = 0; a < translateControlCount; a++)
            {
                // A new element is constructed for each record and fills itself through its own
                // Load, which must consume exactly the bytes its Save wrote, or the next count is
                // read from the wrong place.
                TranslateControl translateControl = new TranslateControl();
                translateControl.Load(br);
                translateControls.Add(translateControl);
            }
            int linkByPropertyCount = br.ReadInt32();
            for (int a = 0; a < linkByPropertyCount; a++)
            {
                LinkByProperty linkByProperty = new LinkByProperty();
                linkByProperty.Load(br);
                linkByPropertys.Add(linkByProperty);
            }
            int linkToPropertyCount = br.ReadInt32();
            for (int a = 0; a < linkToPropertyCount; a++)
            {
                LinkToProperty linkToProperty = new LinkToProperty();
                linkToProperty.Load(br);
                linkToPropertys.Add(linkToProperty);
            }
            int linkedByCount = br.ReadInt32();
            for (int a = 0; a < linkedByCount; a++)
            {
                LinkedBy linkedBy = new LinkedBy();
                linkedBy.Load(br);
                linkedBys.Add(linkedBy);
            }
            int linkedToCount = br.ReadInt32();
            for (int a = 0; a < linkedToCount; a++)
            {
                LinkedTo linkedTo = new LinkedTo();
                linkedTo.Load(br);
                linkedTos.Add(linkedTo);
            }
            isSwitchOn1 = br.ReadBoolean();
            isSwitchOn2 = br.ReadBoolean();
            isSwitchOn3 = br.ReadBoolean();
            fSwitch1 = br.ReadSingle();
            fSwitch2 = br.ReadSingle();
            fSwitch3 = br.ReadSingle();
            textString = br.ReadString();
            textPosition.x = br.ReadSingle();
            textPosition.y = br.ReadSingle();
            textPosition.z = br.ReadSingle();
            textColor.r = br.ReadSingle();
            textColor.g = br.ReadSingle();
            textColor.b = br.ReadSingle();
            textColor.a = br.ReadSingle();
            textSize = br.ReadSingle();
            isTextActive = br.ReadBoolean();
            isTextShadow = br.ReadBoolean();
            // A count of zero skips the loop and leaves the list as it was.
            int intCount = br.ReadInt32();
            for (int a = 0; a < intCount; a++) intDates.Add(br.ReadInt32());
            int floatCount = br.ReadInt32();
            for (int a = 0; a < floatCount; a++) floatDates.Add(br.ReadSingle());
            int strCount = br.ReadInt32();
            for (int a = 0; a < strCount; a++) strDates.Add(br.ReadString());
            int vector3Count = br.ReadInt32();
            for (int a = 0; a < vector3Count; a++)
            {
                float x = br.ReadSingle();
                float y = br.ReadSingle();
                float z = br.ReadSingle();
                vector3Dates.Add(new Vector3(x, y, z));
            }
            // SubLoad reads whatever the derived class's SubSave appended, starting right after
            // the last base field.
            SubLoad(br);
        }
    }
