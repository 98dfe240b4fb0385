using System.Runtime.CompilerServices;
using UnityEngine;
public class chm_gao_035_DiGuan : MonoBehaviour
{
    GameObject gmeObjMain;
    MeshRenderer meshRenderJiaoTou;

    GameObject gmeLiquidMesh;
    float initMeshScale;

    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;


    LabObjectChem labObj;
    GameObject LinkToCenter;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
        {
            int id = 0;
            // The shared counter in the rename below gives each instance a distinct name.
            gmeObjMain = this.gameObject;
            gmeObjMain.name = "chm_gao_035_DiGuan" + Lab3D.ObjNameNO++;
            // The child lookups go by name prefix under this object. The renderer and the LinkTo
            // transform are fetched once here and reused every frame.
            meshRenderJiaoTou = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "jiaotou").GetComponent<MeshRenderer>();
            LinkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LabLinkTo");
            initMeshScale = 1f;
            gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "NewMeshYe");

            gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "NewMeshQi");
            gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "NewMeshGu");
            gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "NewMeshFenMo0");
            // Ten slots are filled from children NewMeshKeLi0 through NewMeshKeLi9. The array is
            // later handed by ref to DrawAll together with the liquid, gas and FenMo meshes.
            gmeSolidMeshKeLi = new GameObject[10];
            for(id=0;id<10;id++)
                {
                gmeSolidMeshKeLi[id] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "NewMeshKeLi" + id);
                }

            // Builds the LabObjectChem record that describes this instance. It is added to
            // Lab3D.labObjs only at the end of Awake, after every field is set.
            labObj = new LabObjectChem();
            labObj.gmeObj = gmeObjMain;
            labObj.name = gmeObjMain.name;
            labObj.parentName = "";
            labObj.prefabName = "chm_gao_035_DiGuan";
            labObj.type = "chm_gao_035_DiGuan";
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

            // Position limits are the desktop box shrunk by 0.005 on x and z and by nothing on y.
            // For a desktopMin.x of 0 the object can go no lower than x = 0.005.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0f, Lab3D.labScene.desktopMin.z + 0.005f);
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);

            // Only rotation about z may change, within 0 to 360. The x and y angles are held at 0.
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitEYType = ConstLimit.LIMIT_FIXED;
            labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;

            labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
            labObj.limitMaxEulerAngles = new Vector3(0, 0, 360);

            labObj.limitVXType = ConstLimit.LIMIT_FIXED;
            labObj.limitVYType = ConstLimit.LIMIT_FIXED;
            labObj.limitVZType = ConstLimit.LIMIT_INTERVAL; //合于Z轴

            // Velocity may only be nonzero on z, between 0 and 180.
            labObj.limitMinVelocity = new Vector3(0, 0, 0);
            labObj.limitMaxVelocity = new Vector3(0, 0, 180);

            // A single strong link point is registered at the LabLinkTo child's world position,
            // with a y range of -0.06 to 0.06.
            Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
            linkToProperty.linkType = "WuLianjie1";
            linkToProperty.linkNameSW = "LabLinkTo";
            linkToProperty.isStrong = true;
            linkToProperty.position = LinkToCenter.transform.position;
            linkToProperty.xRevType = Lab3D.RevType.DingDian;
            linkToProperty.yRevType = Lab3D.RevType.DingDian;
            linkToProperty.zRevType = Lab3D.RevType.DingDian;
            linkToProperty.rangeMin.x = 0;
            linkToProperty.rangeMin.y = -0.06f;
            linkToProperty._rangeMin.y = -0.06f;
            linkToProperty._rangeMax.y = 0.06f;
            linkToProperty.rangeMin.z = 0;
            labObj.linkToPropertys.Add(linkToProperty);

            Lab3D.AddTCBoxA(labObj, "chm_gao_035_DiGuan");

            labObj.isMenuEnable = true;
            labObj.labMenu = new LabMenu();
            // initMeshScale is 1, so the menu sits at (30, 30, 0).
            labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
            labObj.labMenu.iCount = 2;
            // Both menu entries start enabled. Update keeps toggling entry 0 each frame, while
            // entry 1 is left at 1.
            labObj.labMenu.strMenu = new string[] { "装入液体", "装入固体" };
            labObj.labMenu.iMenuState = new int[] { 1, 1 };

            Lab3D.labObjs.Add(labObj);
        }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
        {
            labObj.chemContainer.isMiFeng = false;

            // Six rows of paired values are each multiplied by initMeshScale, which is 1, so the
            // literals are used unchanged. The table is filled before CreatInitMesh is called.
            labObj.labRongQi.HRCount = 6;
            labObj.labRongQi.degStep = 6;
            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
            labObj.labRongQi.HRStep[0, 0] = 0f * initMeshScale;
            labObj.labRongQi.HRStep[0, 1] = 0.0007f * initMeshScale;
            labObj.labRongQi.HRStep[1, 0] = 0.0234f * initMeshScale;
            labObj.labRongQi.HRStep[1, 1] = 0.0007f * initMeshScale;
            labObj.labRongQi.HRStep[2, 0] = 0.02662f * initMeshScale;
            labObj.labRongQi.HRStep[2, 1] = 0.00116f * initMeshScale;
            labObj.labRongQi.HRStep[3, 0] = 0.03004f * initMeshScale;
            labObj.labRongQi.HRStep[3, 1] = 0.00195f * initMeshScale;
            labObj.labRongQi.HRStep[4, 0] = 0.03475f * initMeshScale;
            labObj.labRongQi.HRStep[4, 1] = 0.00258f * initMeshScale;
            labObj.labRongQi.HRStep[5, 0] = 0.12185f * initMeshScale;
            labObj.labRongQi.HRStep[5, 1] = 0.0026f * initMeshScale;

            labObj.labRongQi.CreatInitMesh(true, true, true);

            // Only the first column of the four-row HVStep table is scaled by initMeshScale; the
            // second column is stored as written.
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0f;
            labObj.labRongQi.HVStep[1, 0] = 0.03f * initMeshScale;
            labObj.labRongQi.HVStep[1, 1] = 0.1f;
            labObj.labRongQi.HVStep[2, 0] = 0.0553f * initMeshScale;
            labObj.labRongQi.HVStep[2, 1] = 1f;
            labObj.labRongQi.HVStep[3, 0] = 0.11f * initMeshScale;
            labObj.labRongQi.HVStep[3, 1] = 3f;
            // The capacity is taken from the last row's second column. With that value at 3, fMaxV
            // becomes 3 * 1E-06 = 3E-06.
            labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06F;

            // Resets the transform to the values captured in Awake. Rotating from identity by
            // eulerAngles0 reproduces the saved orientation.
            labObj.gmeObj.transform.position = labObj.position0;
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
            labObj.gmeObj.transform.localScale = labObj.scale0;
        // Awake sets isRigidbody to false, so this block runs only if that flag is changed before
        // Start.
        if (labObj.isRigidbody)
            {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            }
            Lab3D.FixPosition(labObj);
            Lab3D.FixVelocity(labObj);
            UpdateLinkByPropertys();
            UpdateLinkToPropertys();
            // Calls Update directly, so the meshes are drawn and links are placed before the first
            // frame's own Update.
            Update();
        }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
        {
        // Unity reports eulerAngles.z in the range 0 to 360. A tilt of 0.5 keeps entry 0 enabled,
        // but a slight tilt the other way reads as 359 and disables it.
        if (transform.eulerAngles.z > 1f)
            {
            labObj.labMenu.iMenuState[0] = 0;
            }
        else
            {
            labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
            }
        // Drawing and DealYiChu run first, then the link points are refreshed. After that, links
        // may move the object, its position and velocity are clamped, and the link points are
        // refreshed again so they match the clamped transform.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh,
            ref gmeGasMesh,
            ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
        {
        }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
        {

        // Entry 0 follows the LabLinkTo child and entry 1 follows the object's own position. This
        // method therefore expects at least two entries in linkToPropertys.
        labObj.linkToPropertys[0].position = LinkToCenter.transform.position;
        labObj.linkToPropertys[1].position = labObj.gmeObj.transform.position;
        }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
        {
        // While the mouse is down on an object in the labLink layer, links do not reposition it.
        if (gmeObjMain.layer == LayerMask.NameToLayer("labLink") && Lab3D.mouseState == MouseState.MouseDown)
            {
            return;
            }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
            {
            // Every link type other than WuLianjie0 makes the rigidbody kinematic. Position and
            // rotation are then taken entirely from the linked object.
            if (linkedTo.linkType != "WuLianjie0")
                {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                // The sign of the stored y offset follows the tilt, and the flip is written back
                // into linkedTo. For example, with z at 120 an offset of -0.02 becomes 0.02, and
                // with z at 30 an offset of 0.02 becomes -0.02.
                if (labObj.gmeObj.transform.eulerAngles.z > 90f)
                    {
                    if (linkedTo.relativePosition.y < 0)
                        {
                        linkedTo.relativePosition.y *= -1f;
                        }
                    }
                else if (linkedTo.relativePosition.y > 0)
                    {
                    linkedTo.relativePosition.y *= -1f;
                    }
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                labObj.gmeObj.transform.eulerAngles =
                    Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.eulerAngles;
                }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("labLink") || labObj.linkedTos.Count == 1)
                {
                // A WuLianjie0 link changes only z, copying the linked object's z and keeping x
                // and y. This happens while the object is in the labLink layer or when it has
                // exactly one link.
                GameObject go = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(
                    labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y,
                    go.transform.position.z);
                }
            }
        }
}
