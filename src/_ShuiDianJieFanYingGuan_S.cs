/*
 * Sets up and drives one electrolysis-tube lab object in the 3D scene. Awake finds the child
 * meshes, particle systems and link points, builds a LabObjectChem describing the tube, and
 * registers it in Lab3D.labObjs. Start fills the container's shape, volume and bubble tables on
 * labObj.labRongQi, then restores the saved transform and calls Update once. Each frame, Update
 * either redraws the contents (menu auto-control) or keeps links, shadows and menu states in step
 * with what is attached; LateUpdate then corrects the three bubble particle systems. All state is
 * shared through labObj, so the other Lab3D and LabRongQi code reads what this component writes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class _ShuiDianJieFanYingGuan_S : MonoBehaviour {
    GameObject gmeObjMain;//外壳
    GameObject gmeBody;//圆柱体
    GameObject gmePointText;


    /// <summary>
    /// Set to 1 in Awake and multiplied into many constants in Start, so those values are used as
    /// written; Awake runs before Start, so the factor is set in time.
    /// </summary>
    float initMeshScale;

    GameObject gmeTalmeRelPoint;


    GameObject gmeLiquidMesh,gmeGasMesh;
    GameObject gmeSolidMesh,gmeSolidMeshFenMo;
    /// <summary>
    /// Filled in Awake with the children whose names start with keLi0 to keLi9, one slot for each
    /// index.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;

    GameObject gmePSQiPao;

    LabObjectChem labObj;

    /// <summary>
    /// faPao is the link point: its position is published in UpdateLinkByPropertys, and its layer
    /// gates menu resets in Update.
    /// </summary>
    GameObject gmeLink1,gmeRuanGuan,gmeRuanGuan_Bie;

    void Awake() {
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "水电解管");
        gmeObjMain.name = "水电解反应管" + Lab3D.ObjNameNO++;

        gmeLink1 = Lab3D.GetChildGameObjectByName(gameObject, "faPao");
        gmeRuanGuan = Lab3D.GetChildGameObjectByName(gmeLink1, "RuanGuanZu");
        gmeRuanGuan_Bie = Lab3D.GetChildGameObjectByName(gmeLink1, "RuanguanbieBB1");
        // The hose-group child starts hidden and the other faPao child starts shown.
        gmeRuanGuan_Bie.SetActive(true);
        gmeRuanGuan.SetActive(false);

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "pQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "pQiPaoTypeB");
        gmePSQiPao = Lab3D.GetChildGameObjectStartsWith(gameObject, "qiPao");
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "pointText");

        initMeshScale = 1f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "liquid");
        gmeGasMesh= Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "talmerel");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solid_talmerel");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "fenMo");
        for (int i = 0; i < 10; i++) {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "keLi" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "电解池"+ (Lab3D.ObjNameNO - 1);
        labObj.parentName = "/Desktop show/EquipmentPlatform/";
        // Back-references let the chemistry container and the container helper reach the owning
        // object.
        labObj.chemContainer.labObj = labObj;
        labObj.labRongQi.labObj = labObj;
        labObj.chemContainer.isHydrogenion = true;

        // The spawn transform is saved here and written back in Start, after the container setup.
        labObj.position0 = transform.localPosition;
        labObj.eulerAngles0 = transform.localEulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Copies the physics settings so Start can restore them; without a Rigidbody the defaults
        // are no gravity, not kinematic, mass 1.
        Component com = labObj.gmeObj.GetComponent<Rigidbody>();
        if (null != com) {
            Rigidbody rigidBody = (Rigidbody)com;
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigidBody.useGravity;
            labObj.isKinematic = rigidBody.isKinematic;
            labObj.mass = rigidBody.mass;
        } else {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        // Accepts at most one "盖子连接" link at the faPao point, with a window of -0.03 to 0.03 on
        // each axis.
        Lab3D.LinkByProperty lp = new Lab3D.LinkByProperty();
        lp.linkType = "盖子连接";
        lp.linkNameSW = "faPao";
        lp.maxLinkCount =1;
        lp.rangeMin.x = -0.03f;
        lp.rangeMax.x = 0.03f;
        lp.rangeMin.y = -0.03f;
        lp.rangeMax.y = 0.03f;
        lp.rangeMin.z = -0.03f;
        lp.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(lp);

        //初始化容器助手
        Lab3D.AddTCBoxA(labObj, "水电解反应管");
        // Registers the object in the shared list only after it is fully configured.
        Lab3D.labObjs.Add(labObj);
    }


    void Start () {
        int i = 0;
        // Twelve profile rows: the first column rises from 0 to 0.3223 and the second narrows from
        // 0.0072 to 0.0024. The last two rows are identical, and i ends at 12, matching HRCount.
        labObj.labRongQi.HRCount = 12;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[i, 0] = 0f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0072f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.033f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0072f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.066f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0072f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.099f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0072f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.132f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0072f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.165f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0072f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.2748f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0072f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.2841f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0064f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.3007f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0031f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.3163f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0028f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.3223f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0024f*initMeshScale;
        i++;
        labObj.labRongQi.HRStep[i, 0] = 0.3223f*initMeshScale;
        labObj.labRongQi.HRStep[i, 1] = 0.0024f*initMeshScale;
        i++;

        // Called only once the profile table above is filled.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 9;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        i = 0;
        labObj.labRongQi.HVStep[i, 0] = 0f*initMeshScale;
        labObj.labRongQi.HVStep[i, 1] = 0f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0537f;
        labObj.labRongQi.HVStep[i, 1] = 5f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0832f;
        labObj.labRongQi.HVStep[i, 1] = 10f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.1162f;
        labObj.labRongQi.HVStep[i, 1] = 15f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.1492f;
        labObj.labRongQi.HVStep[i, 1] = 20f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.1826f;
        labObj.labRongQi.HVStep[i, 1] = 25f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.2156f;
        labObj.labRongQi.HVStep[i, 1] = 30f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.2486f;
        labObj.labRongQi.HVStep[i, 1] = 35f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.3163f;
        labObj.labRongQi.HVStep[i, 1] = 40f;
        i++;

        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f, 0.11752f, 0f);

        #region 气泡配置1 固体层s
        {
            // Three rows: -90 with 0.04, 0 with 0, and 90 with -0.04, so the second column changes
            // sign with the first.
            labObj.labRongQi.QDSolidCount = 3;
            labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
            i = 0;
            labObj.labRongQi.QDSolidStep[i, 0] = -90f;
            labObj.labRongQi.QDSolidStep[i, 1] = 0.04f;
            i++;
            labObj.labRongQi.QDSolidStep[i, 0] = 0f;
            labObj.labRongQi.QDSolidStep[i, 1] = 0f;
            i++;
            labObj.labRongQi.QDSolidStep[i, 0] = 90f;
            labObj.labRongQi.QDSolidStep[i, 1] = -0.04f;
        }
        #endregion

        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.2503f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.261f, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.0001f;

        #region 气泡配置1 液体层
        {
            // Seven rows: the first column falls from 90 to 20, the second rises from 0 to 120 in
            // steps of 20, and the third is 0 throughout.
            labObj.labRongQi.QDCount = 7;
            labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
            i = 0;
            labObj.labRongQi.QDStep[i, 0] = 90f;
            labObj.labRongQi.QDStep[i, 1] = 0f;
            labObj.labRongQi.QDStep[i, 2] = 0f;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 70f;
            labObj.labRongQi.QDStep[i, 1] = 20f;
            labObj.labRongQi.QDStep[i, 2] = 0f;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 60f;
            labObj.labRongQi.QDStep[i, 1] = 40f;
            labObj.labRongQi.QDStep[i, 2] = 0f;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 50f;
            labObj.labRongQi.QDStep[i, 1] = 60f;
            labObj.labRongQi.QDStep[i, 2] = 0f;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 40f;
            labObj.labRongQi.QDStep[i, 1] = 80f;
            labObj.labRongQi.QDStep[i, 2] = 0f;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 30f;
            labObj.labRongQi.QDStep[i, 1] = 100f;
            labObj.labRongQi.QDStep[i, 2] = 0f;
            i++;
            labObj.labRongQi.QDStep[i, 0] = 20f;
            labObj.labRongQi.QDStep[i, 1] = 120f;
            labObj.labRongQi.QDStep[i, 2] = 0f;
            i++;
        }
        #endregion

        // Reads the last HVStep row, so HVStep must be filled first: 40 * 0.000001 gives 0.00004.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1,  1]*0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);

        #region 气泡配置2 液体层
        {
            labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
            labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.05f, 0f);
        }
        #endregion

        // Each particle system's emission and shape modules are cached, and the system is stopped
        // until bubbles are needed.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        labObj.gmeObj.transform.localPosition = labObj.position0;
        // Resetting to identity before Rotate makes the saved local Euler angles the whole
        // rotation, not an addition to the current one.
        labObj.gmeObj.transform.localRotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Physics flags are written back only when Awake found a Rigidbody.
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Runs one frame of logic at once, so menu and drawing state are set before the first
        // regular Update.
        Update();
    }
    void LateUpdate() {

        // Runs after every Update, so each correction sees that frame's final transform;
        // gmePSQiPao's ParticleSystem is fetched anew each frame.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(gmePSQiPao.GetComponent<ParticleSystem>(), labObj, gmePSQiPao.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
    }
    void Update() {
        gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        labObj.labRongQi.DealYiChu(labObj);

        // Auto-control only redraws contents and manages menu item 1; the link, position and other
        // menu logic is skipped.
        if (labObj.isMenuAutoControl) {
            
            labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh,ref gmeSolidMeshFenMo,ref gmeSolidMeshKeLi);

            labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;

            // The sealed flag is cleared on the frame it is seen, so menu item 1 stays at -1 for
            // that frame. When the tube is not sealed and not isTalmeRel, item 1 returns to 0.
            if (labObj.chemContainer.isMiFeng) {
                
                labObj.chemContainer.isMiFeng = false;
            } else if (labObj.labRongQi.isTalmeRel) {
            } else {
                labObj.labMenu.iMenuState[1] = 0;
            }
        } else {
            // Order matters: positions are fixed and links updated before the link points are
            // republished and velocity is clamped.
            Lab3D.FixPosition(labObj);
            Lab3D.UpdateLinkTos(labObj);
            UpdateLinkByPropertys();
            UpdateLinkToPropertys();

            Lab3D.FixVelocity(labObj);
            if (Lab3D.isAlwaysShowShadow)
                if (gmeObjMain.layer == LayerMask.NameToLayer(LayerName.layerNameOnCarry)) {
                    gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                } else {
                    gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }

            // Item 0 is reset, and item 1 too unless it is Hide or isTalmeRel, in every case
            // except exactly one link while faPao is on the carry layer.
            if (!labObj.labRongQi.isDaoZhi) {
                if (labObj.linkedTos.Count == 1) {
                    if (gmeLink1.layer != LayerMask.NameToLayer(LayerName.layerNameOnCarry)) {
                        labObj.labMenu.iMenuState[0] = 0;
                        if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide && !labObj.labRongQi.isTalmeRel) {
                            labObj.labMenu.iMenuState[1] = 0;
                        }
                    }
                } else {
                    labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide && !labObj.labRongQi.isTalmeRel) {
                        labObj.labMenu.iMenuState[1] = 0;
                    }
                }
            }

            // Runs after the block above, so its results overwrite those for the same frame.
            if (labObj.isMenuEnable) {

                if (labObj.labRongQi.isDaoZhi) {

                    labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
                        labObj.labMenu.iMenuState[1] = 0;
                    }
                } else {
                    // Whether a link uses the faPao point sets isFaMenOpen; with no such link,
                    // both items are reset instead of enabled.
                    if (labObj.linkedTos.Find((nm) => nm.linkNameSW == "faPao") == null) {
                        labObj.labRongQi.isFaMenOpen = false;
                        labObj.labMenu.iMenuState[0] = 0;
                        if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide && !labObj.labRongQi.isTalmeRel) {
                            labObj.labMenu.iMenuState[1] = 0;
                        }
                    } else {
                        labObj.labRongQi.isFaMenOpen = true;
                        // A state of -1 is kept as it is, and so is a tube in the isTalmeRel state.
                        if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide && labObj.isMenuEnable && !labObj.labRongQi.isTalmeRel) {
                            labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                        }
                        // Item 0 is enabled only when it is not Hide and the tube is not
                        // isTalmeRel.
                        if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide && labObj.isMenuEnable && !labObj.labRongQi.isTalmeRel) {
                            labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                        }
                    }
                }
            }
        }

        //气泡检测
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        // Bubble handling runs every frame in both branches, after menus and links are settled.
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
    }

    /// <summary>
    /// 设置邻接物体同步的变换
    /// </summary>
    public void UpdateLinkByPropertys() {
        // Each link rule gets the world position of the faPao child, not of the tube root.
        foreach (Lab3D.LinkByProperty lp in labObj.linkByPropertys) {
            lp.position = gmeLink1.transform.position;
        }
    }
    /// <summary>
    /// 设置邻接物体同步的变换
    /// </summary>
    public void UpdateLinkToPropertys() {
        // Each LinkToProperty gets the tube root's world position.
        foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys) {
            lp.position = labObj.gmeObj.transform.position;
        }
    }
    /// <summary>
    /// 显示变换
    /// 更新物体自己的变换
    /// </summary>
    public void UpdateTransFormForLink() {

        // Nothing moves while the tube is being dragged with the mouse held down.
        if (gmeObjMain.layer == LayerMask.NameToLayer(LayerName.layerNameOnCarry) && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo lp in labObj.linkedTos) {
            // Links other than "软管连接" snap the tube to the linked point plus the stored offset and
            // make it kinematic.
            if (lp.linkType != "软管连接") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lp.linkByProperty.position+ lp.relativePosition;
                continue;
            }
            // When not being carried, hose links are followed only if this is the tube's single
            // link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(LayerName.layerNameOnCarry)) {
                if (labObj.linkedTos.Count != 1)
                    continue;
            }
            // Skips links whose guid no longer resolves to a lab object.
            if (Lab3D.FindLabObjectByGuid(lp.guid) == null)
                continue;
            //保持Z值不变
            GameObject gmeObjLink0 = Lab3D.FindLabObjectByGuid(lp.guid).gmeObj;
            // Only Z is copied: with the tube at (1, 2, 3) and the linked object at z = 5, the
            // tube moves to (1, 2, 5).
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjLink0.transform.position.z);
        }

    }

}
