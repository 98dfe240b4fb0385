/*
 * Registers a vessel as a chemistry lab object and then runs it every frame. In Awake the prefix
 * of the GameObject's name picks a capacity, movement limits, link points and a ten-entry menu,
 * and the resulting LabObjectChem is added to Lab3D.labObjs. Start fills the labRongQi geometry
 * tables, scaled by the body's local scale and by the capacity, and must run after Awake because
 * it reads labObj, initMeshScaleX/Y and initmlScale. Each Update recomputes sealing, menu states
 * and forced tilt, moves the least dense liquid into or out of the gmeLayeredShiGuan child
 * container, draws, runs the shake animation, and finally repositions links. The fields
 * isNeedLayer, isRuHua, tarYP and fZhiWuYou carry that layering state from one frame to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public partial class _ShiGuan_S057 : MonoBehaviour
{
    /// <summary>
    /// Found by name prefix in Awake. Its local scale is the reference for initMeshScaleX/Y, and
    /// its renderer receives the shadow mode and the shiGuanW material swap.
    /// </summary>
    GameObject gmeBody;
    /// <summary>
    /// Transform saved when a shake starts and written back when the shake's lifetime runs out.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Forwards the numeric id to the external lookup and returns that string. Every name, type,
    /// symbol and menu label here comes through it, so each string comparison compares returned
    /// values.
    /// </summary>
    static string L(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); }
    /// <summary>
    /// Its world position feeds linkToPropertys 0, 1 and 3. Its local position is the offset that
    /// UpdateTransFormForLink subtracts when snapping to a partner.
    /// </summary>
    GameObject linkToCenter;
    /// <summary>
    /// Child at the vessel mouth. Its position feeds linkByPropertys[0] and the 1 mm sealing
    /// distance test in Update.
    /// </summary>
    GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Temporary parent instantiated when shaking starts and destroyed when the shake ends.
    /// </summary>
    GameObject gmeShake;
    /// <summary>
    /// Looked up in Start. Its LabObjectChem's container receives the least dense liquid while
    /// layering and is cleared together with this one at -95 degrees.
    /// </summary>
    GameObject gmeLayeredShiGuan;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratio of the body's x scale to 0.024. For example, an x scale of 0.048 gives 2, which
    /// doubles every radius in the Start tables and the menu offset.
    /// </summary>
    float initMeshScaleX;
    /// <summary>
    /// Ratio of the body's y scale to 0.02146, applied to every height in the Start tables.
    /// </summary>
    float initMeshScaleY;
    /// <summary>
    /// Capacity relative to the largest size, fml / 98.125. The largest size gives 1; fml 6.28
    /// gives about 0.064.
    /// </summary>
    float initmlScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children whose names are the L(32012) prefix followed by the digits 0 to 9.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned from outside. It is stopped in Start, kept stopped while the vessel is sealed, and
    /// otherwise driven by DrawZhengQi.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;
    LabObjectChem labObj;
    /// <summary>
    /// Set only by a matching name prefix. If no prefix matches it stays null, which leaves halfR
    /// at 0, linkRange null and logs the error in the type chain.
    /// </summary>
    string mlType;
    float fml;
    /// <summary>
    /// Inset from the desktop bounds on x and z, so the vessel's centre stays this far from each
    /// edge.
    /// </summary>
    float halfR;
    /// <summary>
    /// Time.time when the shake began. A shake ends once Time.time minus this exceeds lifeTimeZD.
    /// </summary>
    float startTimeZD;
    /// <summary>
    /// True from the frame gmeShake is created until the transform is restored.
    /// </summary>
    bool isShaking = false;

    /// <summary>
    /// While true, Update looks for a lighter liquid to split off into gmeLayeredShiGuan. Shaking
    /// with enough liquid clears it, and it is set again once psYouDi has fully stopped.
    /// </summary>
    public bool isNeedLayer;
    /// <summary>
    /// Set once symbol L(105462) appears in the container and never cleared in this class. It
    /// suppresses the per-frame transfer and the material swap.
    /// </summary>
    public bool isRuHua;
    GameObject gmeYouDi;
    ParticleSystem psYouDi;
    Color initColor;

    GameObject gmeOtherLiquidMesh;
    /// <summary>
    /// Least dense liquid chosen during layering. It is kept across frames so the shake branch can
    /// send the same substance back.
    /// </summary>
    ChemYP tarYP;
    /// <summary>
    /// Moles of tarYP in the layered container, recorded when it was split off. Later, fZhiWuYou *
    /// deltaTime / 74.1 is moved per frame: 0.741 mol at deltaTime 0.02 moves 0.0002.
    /// </summary>
    float fZhiWuYou;
    /// <summary>
    /// Applied to the body's MeshRenderer after pouring, when the layered container holds L(99716)
    /// and isRuHua is still false.
    /// </summary>
    public Material shiGuanW;

    /// <summary>
    /// Builds labObj and registers it. The name is rewritten to a prefix plus the post-incremented
    /// Lab3D.ObjNameNO, giving each instance its own number.
    /// </summary>
    void Awake()
    {
        //body
        gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(49390));

        //查找气泡
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31756));

        //查找沉淀
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31842));

        linkToCenter = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(22250));

        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(49418));

        // The first matching prefix wins. Each branch fixes mlType, the capacity fml and the new
        // name; the two later chains compare against the same mlType strings.
        if (base.gameObject.name.StartsWith(L(49488)))
        {
            mlType = L(49518);
            fml = 6.28f;
            base.gameObject.name = L(49532) + (Lab3D.ObjNameNO++);
        }
        else if (base.gameObject.name.StartsWith(L(49562)))
        {
            mlType = L(49592);
            fml = 10.85f;
            base.gameObject.name = L(49606) + (Lab3D.ObjNameNO++);
        }
        else if (base.gameObject.name.StartsWith(L(49636)))
        {
            mlType = L(49668);
            fml = 21.2f;
            base.gameObject.name = L(49684) + (Lab3D.ObjNameNO++);
        }
        else if (base.gameObject.name.StartsWith(L(49716)))
        {
            mlType = L(49748);
            fml = 36.6f;
            base.gameObject.name = L(49764) + (Lab3D.ObjNameNO++);
        }
        else if (base.gameObject.name.StartsWith(L(49796)))
        {
            mlType = L(49828);
            fml = 50.24f;
            base.gameObject.name = L(49844) + (Lab3D.ObjNameNO++);
        }
        else if (base.gameObject.name.StartsWith(L(49876)))
        {
            mlType = L(49908);
            fml = 98.125f;
            base.gameObject.name = L(49924) + (Lab3D.ObjNameNO++);
        }

        // Looked up after the rename, so these prefixes must not depend on the original name.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31916));//试管
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31940)); // gasmesh
        // Both scale factors assume gmeBody was found. Every geometry value in Start multiplies by
        // them.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(31980));
        // Fixed at ten entries, matching the ten suffixed children looked up below.
        gmeSolidMeshKeLi = new GameObject[10];//keli
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(32012) + i);//keli
        }

        // The container keeps a back-reference to labObj, so code working from the container can
        // reach the lab object.
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        // Uses ObjNameNO - 1 because the rename above already incremented it. For example, if the
        // counter was 7, the name ends in 7, the counter becomes 8, and showName uses 7.
        labObj.showName = L(49956) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // Keyed on the mlType chosen above, so each size gets its own prefab and type string.
        // halfR is 0.03 in every branch.
        if (mlType == L(49518))
        {
            labObj.prefabName = L(49964);
            labObj.type = L(24382);
            halfR = 0.03f;
        }
        else if (mlType == L(49592))
        {
            labObj.prefabName = L(50044);
            labObj.type = L(24410);
            halfR = 0.03f;
        }
        else if (mlType == L(49668))
        {
            labObj.prefabName = L(50124);
            labObj.type = L(20664);
            halfR = 0.03f;
        }
        else if (mlType == L(49748))
        {
            labObj.prefabName = L(50206);
            labObj.type = L(20634);
            halfR = 0.03f;
        }
        else if (mlType == L(49828))
        {
            labObj.prefabName = L(50288);
            labObj.type = L(20604);
            halfR = 0.03f;
        }
        else if (mlType == L(49908))
        {
            labObj.prefabName = L(50370);
            labObj.type = L(20574);
            halfR = 0.03f;
        }
        else
        {
            Debug.LogError(L(50452));
        }

        // Initial transform recorded here; Start writes it back before the first frame.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        // A non-kinematic Rigidbody with gravity off. Update toggles these flags while the object
        // is held.
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // Mass is copied from an existing Rigidbody, with 1 used when there is none.
        Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
        if (body != null)
        {
            labObj.mass = body.mass;
        }
        else
        {
            labObj.mass = 1;
        }

        // Position is clamped between desktop bounds inset by halfR on x and z only. For example,
        // desktopMin.x -0.5 gives a minimum of -0.47.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation is fixed on x and y and free on z, the axis used by forced tilt and by the
        // shake swing.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // Linear and angular velocity are fixed at zero on all axes.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        // One link-by point at the mouth child, accepting at most one partner within the given box
        // around it.
        labObj.linkByPropertys.Add(new Lab3D.LinkByProperty()
        {
            linkType = L(20550),
            linkNameSW = L(49418),
            maxLinkCount = 1,
            rangeMin = new Vector3(-0.02f, -0.05f, -0.02f),
            rangeMax = new Vector3(0.02f, 0.03f, 0.02f),
        });

        // Vertical slide range for the next two link-to entries, growing with capacity from 0.04
        // to 0.1. It stays null when mlType matched nothing, leaving the default ranges.
        float? linkRange = null;
        if (mlType == L(49518))
        {
            linkRange = 0.04f;
        }
        else if (mlType == L(49592))
        {
            linkRange = 0.048f;
        }
        else if (mlType == L(49668))
        {
            linkRange = 0.06f;
        }
        else if (mlType == L(49748))
        {
            linkRange = 0.072f;
        }
        else if (mlType == L(49828))
        {
            linkRange = 0.08f;
        }
        else if (mlType == L(49908))
        {
            linkRange = 0.1f;
        }

        // Entries 0 and 1 differ only in link type. Both are centred on linkToCenter and slide on
        // y within plus or minus linkRange, with both range pairs set.
        Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty()
        {
            linkType = L(21152),
            linkNameSW = L(22250),
            position = base.gameObject.transform.position,
            yRevType = Lab3D.RevType.HuaDong,
        };
        // For linkRange 0.06 this gives rangeMin.y -0.06 and rangeMax.y 0.06 on both the public
        // and underscored ranges.
        if (linkRange.HasValue)
        {
            linkTo.rangeMin.y = -linkRange.Value;
            linkTo.rangeMax.y = linkRange.Value;
            linkTo._rangeMin.y = -linkRange.Value;
            linkTo._rangeMax.y = linkRange.Value;
        }
        linkTo.ryRevType = 1;
        linkTo.ry = 0;
        linkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkTo);

        linkTo = new Lab3D.LinkToProperty()
        {
            linkType = L(21776),
            linkNameSW = L(22250),
            position = base.gameObject.transform.position,
            yRevType = Lab3D.RevType.HuaDong,
        };
        if (linkRange.HasValue)
        {
            linkTo.rangeMin.y = -linkRange.Value;
            linkTo.rangeMax.y = linkRange.Value;
            linkTo._rangeMin.y = -linkRange.Value;
            linkTo._rangeMax.y = linkRange.Value;
        }
        linkTo.ryRevType = 1;
        linkTo.ry = 0;
        linkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkTo);

        // Entry 2 uses fixed revolution on every axis and the same name key as gmeLayeredShiGuan.
        // UpdateLinkToPropertys places it at the object's own position.
        labObj.linkToPropertys.Add(new Lab3D.LinkToProperty()
        {
            linkType = L(31258),
            linkNameSW = L(21866),
            position = base.gameObject.transform.position,
            xRevType = Lab3D.RevType.DingDian,
            yRevType = Lab3D.RevType.DingDian,
            zRevType = Lab3D.RevType.DingDian,
            rangeMin = new Vector3(0.00f, 0.00f, 0.00f),
            isCheckByColliderTrigger = false,
        });

        Lab3D.AddTCBoxA(labObj, L(22250));
        // intDates[0] holds the target tilt in degrees. Update snaps to 0, -45 or -95, and
        // disables link-to entry 0 for any value other than 0 or 180.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;

        // The menu sits 30 * initMeshScaleX on x and y, so 60 at a scale factor of 2. Only the
        // first three of the ten entries start enabled; Update manages those three.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];
        labObj.labMenu.strMenu[0] = L(32156);
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = L(32264);
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = L(50540);
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = L(32374);
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = L(32478);
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[5] = L(50650);
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[6] = L(50766);
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[7] = L(50884);
        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[8] = L(21320);
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[9] = L(19370);
        labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;

        // Registration comes last, so the registry only ever sees a fully configured object.
        labObj.settingDialogName = L(32692);
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Runs after Awake. It fills the container tables, stops the particle systems, restores the
    /// transform and calls Update once so the first frame already draws.
    /// </summary>
    void Start()
    {
        gmeLayeredShiGuan = Lab3D.GetChildGameObjectStartsWith(base.gameObject, L(21866));
        // Found by exact name rather than prefix. psYouDi plays only while a shake mixes the
        // layers.
        gmeYouDi = Lab3D.GetChildGameObjectByName(base.gameObject, L(83292));
        psYouDi = gmeYouDi.GetComponent<ParticleSystem>();
        psParticleSteam.Stop();
        psYouDi.Stop();

        //水滴
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3;

        //柱区
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScaleY;
        labObj.labRongQi.HRStep[0, 1] = 0.0031f * initMeshScaleX;

        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScaleY;
        labObj.labRongQi.HRStep[1, 1] = 0.0062f * initMeshScaleX;

        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScaleY;
        labObj.labRongQi.HRStep[2, 1] = 0.0075f * initMeshScaleX;

        labObj.labRongQi.HRStep[3, 0] = 0.005f * initMeshScaleY;
        labObj.labRongQi.HRStep[3, 1] = 0.0085f * initMeshScaleX;

        labObj.labRongQi.HRStep[4, 0] = 0.006f * initMeshScaleY;
        labObj.labRongQi.HRStep[4, 1] = 0.00935f * initMeshScaleX;

        labObj.labRongQi.HRStep[5, 0] = 0.007f * initMeshScaleY;
        labObj.labRongQi.HRStep[5, 1] = 0.01f * initMeshScaleX;

        labObj.labRongQi.HRStep[6, 0] = 0.008f * initMeshScaleY;
        labObj.labRongQi.HRStep[6, 1] = 0.0106f * initMeshScaleX;

        labObj.labRongQi.HRStep[7, 0] = 0.009f * initMeshScaleY;
        labObj.labRongQi.HRStep[7, 1] = 0.0111f * initMeshScaleX;

        labObj.labRongQi.HRStep[8, 0] = 0.01f * initMeshScaleY;
        labObj.labRongQi.HRStep[8, 1] = 0.0113f * initMeshScaleX;

        labObj.labRongQi.HRStep[9, 0] = 0.1991f * initMeshScaleY;
        labObj.labRongQi.HRStep[9, 1] = 0.0113f * initMeshScaleX;

        // Called only after all ten HRStep rows are filled.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two height-to-volume points: 0.001 maps to 0, and 0.198 maps to 98 * initmlScale. That
        // is 98 for the largest size and about 6.27 for fml 6.28.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0f;

        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;

        //倾倒
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;

        labObj.labRongQi.QDStep[1, 0] = 85f;
        labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0f;

        labObj.labRongQi.QDStep[2, 0] = 80f;
        labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0f;

        labObj.labRongQi.QDStep[3, 0] = 75f;
        labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0f;

        labObj.labRongQi.QDStep[4, 0] = 70f;
        labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0f;

        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0f;

        // Three rows at -95.1, 0 and 95.1 degrees. The x offset of 0.0115 scaled has the opposite
        // sign to the angle.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;

        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;

        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Sits near the wall top at scaled (-0.0111, 0.1991). Update rotates about half its y
        // height when snapping the tilt.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        // 调整气口的位置
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Must follow the HVStep setup, since it takes the last volume times 1e-6. For example, 98
        // becomes 9.8e-5; initGasDX then runs on the container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        //气泡
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);

        //沉淀
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);

        // For each of the four particle systems, the emission and shape modules are cached and the
        // system is stopped.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Rotation is reset to identity and then rotated by eulerAngles0, reproducing the pose
        // recorded in Awake.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            // Awake set isRigidbody to true, so this expects a Rigidbody on the object.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Positions are clamped before the link positions are refreshed, so the first Update
        // starts from a valid pose.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Each enter adds one entry, duplicates included. Each exit removes only the first matching
    /// entry, so repeated enters need as many exits.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(L(2988)))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(L(2988)))
        {
            for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
            {
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Runs after every Update, once the container state for the frame is final. The last argument
    /// selects 0 for both QiPao systems, and 1 and 2 for the two ChenDian systems.
    /// </summary>
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    /// <summary>
    /// The order matters: chemistry and layering, then drawing, then rigidbody and shake handling,
    /// and link positioning last so links see the final transform.
    /// </summary>
    void Update()
    {
        // Reset every frame and set again only while a sealing object is in place. The loop stops
        // at the first linked-by object with the L(20480) prefix, whether or not it is close
        // enough to seal.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject link = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);

            if (link.name.StartsWith(L(20480)) && link.linkedBys.Count > 0)
            {
                // The sealing object must itself have linked-by objects and sit within 1 mm of the
                // mouth child.
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, link.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
        }

        // Done before the menu pass and repeated after the link pass near the end, so entry 0
        // stays off at every tilt other than 0 or 180.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Each entry that is not hidden is re-enabled every frame, then set to 0 by any blocking
        // condition. A condition that clears therefore re-enables the entry on the next frame.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                // A single link of type L(2940) does not block entries 0 and 2; any other single
                // link type does.
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != L(2940))
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                // Entry 1 stays enabled only while the vessel is inverted (isDaoZhi) or pouring
                // (isTalmeRel).
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }

            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != L(2940))
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
        }

        // reviseRotation
        if (labObj.labRongQi.isTalmeRel)
        {
            // While pouring, forceDeg is held at 180 without forcing, so the snap below never
            // fights the pour.
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // Snapping happens only for targets of 0, -45 or -95 degrees that are more than 1
            // degree off. For example, a target of -45 with forceDeg 0 is 45 off, so the vessel
            // rotates.
            int degree = labObj.intDates[0];
            if ((degree == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
                || (degree == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
                || (degree == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot is at half the talmeRelPoint height on the local axis. The vessel is
                // first rotated back to zero about that point and then tilted to the target,
                // keeping the pivot fixed in the world.
                Vector3 localCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f, 0);
                Vector3 worldCenter = base.gameObject.transform.TransformPoint(localCenter);
                labObj.gmeObj.transform.RotateAround(worldCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(worldCenter, Vector3.forward, labObj.intDates[0]);
            }
        }

        // At -95 degrees with nothing linked in, both this container and the layered one are
        // emptied every frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
            (Lab3D.FindLabObjectByGameObject(gmeLayeredShiGuan) as LabObjectChem).chemContainer.ClearLiquid();
        }

        // Takes the liquid with the lowest midu. The strict less-than keeps the earliest on ties:
        // midu 1.0, 0.92, 0.92 selects index 1.
        if (isNeedLayer)
        {
            LabObjectChem fakeShiGuan = Lab3D.FindLabObjectByGameObject(gmeLayeredShiGuan) as LabObjectChem;
            if (fakeShiGuan != null)
            {
                List<ChemYP> liquids = new List<ChemYP>();
                for (int h = 0; h < labObj.chemContainer.yp.Count; h++)
                {
                    if (labObj.chemContainer.yp[h].wutai == L(25942))
                    {
                        liquids.Add(labObj.chemContainer.yp[h]);
                    }
                }

                if (liquids.Count > 1)
                {
                    for (int k = 0; k < liquids.Count; k++)
                    {
                        if (k == 0)
                        {
                            tarYP = liquids[0];
                        }
                        else if (liquids[k].midu < tarYP.midu)
                        {
                            tarYP = liquids[k];
                        }
                    }

                    // Splits only while the vessel is exactly upright. All moles of the lightest
                    // liquid move into the layered container, which is placed 0.8 mm below the cut
                    // plane.
                    if (labObj.gmeObj.transform.eulerAngles.z == 0f && tarYP.symbol != L(31698))
                    {
                        LabRongQi.SendYPBySymbol(tarYP.symbol, labObj.chemContainer, fakeShiGuan.chemContainer, labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(tarYP.symbol)], true);
                        fZhiWuYou = fakeShiGuan.chemContainer.yp_mol[fakeShiGuan.chemContainer.GetYPIndex(tarYP.symbol)];
                        gmeLayeredShiGuan.transform.localPosition = new Vector3(0, labObj.labRongQi.cutPlanePosition.y - 0.0008f, 0);
                    }
                }

                // Shaking with more than 2 of total liquid sends all of tarYP back, starts psYouDi
                // 1 cm below the cut plane and ends layering mode.
                if (labObj.labRongQi.isZhenDang && labObj.chemContainer.all_yeti_tiji > 2f && tarYP != null && fakeShiGuan.chemContainer.GetYPIndex(tarYP.symbol) != -1)
                {
                    LabRongQi.SendYPBySymbol(tarYP.symbol, fakeShiGuan.chemContainer, labObj.chemContainer, fakeShiGuan.chemContainer.yp_mol[fakeShiGuan.chemContainer.GetYPIndex(tarYP.symbol)], true);
                    if (gmeYouDi != null)
                    {
                        psYouDi.Play();
                        gmeYouDi.transform.localPosition = new Vector3(0, labObj.labRongQi.cutPlanePosition.y - 0.01f, 0);
                    }
                    isNeedLayer = false;
                }
            }
        }
        else
        {
            for (int j = 0; j < labObj.chemContainer.yp.Count; j++)
            {
                // Finding L(105462) returns every liquid from the layered container to this one
                // and hides the layered object.
                if (labObj.chemContainer.yp[j].symbol == L(105462))
                {
                    isRuHua = true;
                    if (psYouDi.isPlaying)
                    {
                        psYouDi.Stop();
                    }
                    LabObjectChem layeredShiGuan = Lab3D.FindLabObjectByGameObject(gmeLayeredShiGuan) as LabObjectChem;
                    for (int m = 0; m < layeredShiGuan.chemContainer.yp.Count; m++)
                    {
                        if (layeredShiGuan.chemContainer.yp[m].wutai == L(25942))
                        {
                            LabRongQi.SendYPBySymbol(layeredShiGuan.chemContainer.yp[m].symbol, layeredShiGuan.chemContainer, labObj.chemContainer, layeredShiGuan.chemContainer.yp_mol[layeredShiGuan.chemContainer.GetYPIndex(layeredShiGuan.chemContainer.yp[m].symbol)], true);
                            layeredShiGuan.gmeObj.SetActive(false);
                        }
                    }
                    break;
                }

                // Runs once a frame, at the last entry: the emulsifier check above breaks out
                // first, so reaching the last entry means no emulsifier is present.
                if (!isRuHua && j == labObj.chemContainer.yp.Count - 1)
                {
                    // While psYouDi plays, L(99716) moves back into the layered container at the
                    // fZhiWuYou-based rate. Once it has stopped, layering mode turns on again for
                    // the next frame.
                    if (psYouDi.isPlaying)
                    {
                        gmeYouDi.transform.localPosition = new Vector3(0, labObj.labRongQi.cutPlanePosition.y - 0.01f, 0);
                        LabObjectChem oilShiGuan = Lab3D.FindLabObjectByGameObject(gmeLayeredShiGuan) as LabObjectChem;
                        LabRongQi.SendYPBySymbol(L(99716), labObj.chemContainer, oilShiGuan.chemContainer, fZhiWuYou * Time.deltaTime / 74.1f, true);
                    }
                    else if (psYouDi.isStopped)
                    {
                        isNeedLayer = true;
                    }
                }
            }
        }

        // Drawing runs after the chemistry steps, so meshes and particles reflect this frame's
        // contents.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // A sealed vessel shows no steam; otherwise DrawZhengQi decides.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0);

        if (labObj.labRongQi.isTalmeRel)
        {
            LabObjectChem pouredShiGuan = Lab3D.FindLabObjectByGameObject(gmeLayeredShiGuan) as LabObjectChem;
            // The material swap happens only while pouring, when the layered container holds
            // L(99716) and L(105462) has never been seen.
            if (!isRuHua && pouredShiGuan.chemContainer.GetYPIndex(L(99716)) != -1)
            {
                gmeBody.GetComponent<MeshRenderer>().material = shiGuanW;
            }
        }
        labObj.labRongQi.DealYiChu(labObj);

        // On the Link layer with the mouse down, the body is kept still with gravity off.
        // Otherwise it gets its configured flags back and keeps only vertical velocity, which
        // stops sideways drift.
        Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
        if (base.gameObject.layer == LayerMask.NameToLayer("Link") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (body != null)
            {
                body.useGravity = false;
                body.isKinematic = false;
                body.Sleep();
                body.velocity = new Vector3(0, 0, 0);
            }
        }
        else if (body != null)
        {
            body.useGravity = labObj.isUseGravity;
            body.isKinematic = labObj.isKinematic;
            body.WakeUp();
            body.velocity = new Vector3(0, body.velocity.y, 0);
        }

        // Shadows are on when the global flag is set or the object is on the Link layer, and off
        // otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("Link"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Linked-by objects are parented to this vessel so they move with it during the shake.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            for (int p = 0; p < labObj.linkedBys.Count; p++)
            {
                Lab3D.FindLabObjectByGuid(labObj.linkedBys[p].linkByGuid).gmeObj.transform.SetParent(base.gameObject.transform);
            }

            // A shake starts only when the vessel is free or held by a single L(2940) link;
            // otherwise the request is cancelled.
            if (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == L(2940)))
            {
                backupPosition = base.gameObject.transform.position;
                backupeulerAngles = base.gameObject.transform.eulerAngles;
                // The pivot is raised by the first two characters of mlType, parsed as a number,
                // times 0.0075. A value of 20 gives 0.15 above the vessel.
                Vector3 shakePosition = base.gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = GameObject.Instantiate(Resources.Load("Mods/Prefabs/ShakeJiZhuDRK"), shakePosition, Quaternion.identity) as GameObject;
                base.gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }

        if (isShaking)
        {
            // At the end of the shake the saved pose is restored, the temporary parent destroyed
            // and the linked-by objects detached to no parent.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                base.gameObject.transform.position = backupPosition;
                base.gameObject.transform.eulerAngles = backupeulerAngles;
                UnityEngine.Object.Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
                for (int s = 0; s < labObj.linkedBys.Count; s++)
                {
                    Lab3D.FindLabObjectByGuid(labObj.linkedBys[s].linkByGuid).gmeObj.transform.SetParent(null);
                }
            }
            else
            {
                // Reparented every frame so gmeShake's swing carries the vessel. The angle changes
                // by speedZD * deltaTime per frame, for example 90 * 0.02 = 1.8 degrees.
                base.gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // An angle above 180 is negated before the comparison.
                    if (labObj.labRongQi.currentRadZD > 180f)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    // The swing climbs until it reaches maxRadZD, then flips direction and
                    // descends to minRadZD, moving on every frame.
                    if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
                    {
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = false;
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                }
                else
                {
                    if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
                    {
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = true;
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                }
                // Unparenting keeps the world pose, so the vessel keeps the swung angle while free
                // between frames.
                base.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                base.gameObject.transform.parent = null;
            }
        }

        // While pouring or shaking, every link-by entry and every link-to entry except type
        // L(2940) is disabled. Otherwise all are re-enabled, then entry 0 follows the tilt rule
        // again.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty thisLink in labObj.linkByPropertys)
            {
                thisLink.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty thisLink in labObj.linkToPropertys)
            {
                if (thisLink.linkType != L(2940))
                {
                    thisLink.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty thisLink in labObj.linkByPropertys)
            {
                thisLink.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty thisLink in labObj.linkToPropertys)
            {
                thisLink.isEnable = true;
            }
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Link points are refreshed, links resolved, the vessel placed and clamped, then the
        // points refreshed again so they match the final transform.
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
    /// Moves link-by entry 0 to the mouth child's world position, if that child exists.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }
    }

    /// <summary>
    /// Expects at least four link-to entries. Indices 0, 1 and 3 follow linkToCenter and index 2
    /// follows the object itself.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = base.gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }

    /// <summary>
    /// Places the vessel for each active link. Nothing moves while the object is on the Link layer
    /// with the mouse down.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (base.gameObject.layer == LayerMask.NameToLayer("Link") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != L(2940))
            {
                // Any link type other than L(2940) makes the body kinematic and snaps it. L(31258)
                // lands at the partner point plus relativePosition; other types subtract
                // linkToCenter's world offset. For example, a local (0, 0.1, 0) at unit scale puts
                // the vessel 0.1 below.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (linkedTo.linkType == L(31258))
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - base.gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
                continue;
            }

            // An L(2940) link only aligns z with its target, and only on the Link layer or when it
            // is the sole link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Link") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            LabObject target = Lab3D.FindLabObjectByGuid(linkedTo.guid);
            if (target == null)
            {
                continue;
            }

            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, target.gmeObj.transform.position.z);
        }
    }

}
