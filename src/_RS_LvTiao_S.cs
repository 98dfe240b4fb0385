/*
 * Registers a lab object holding 0.05 mol of Zn(s). Each frame it shrinks the visible strip and
 * collider to the amount left, finds the container its tip is in, and decides from that
 * container's O2 and Cl2 mole fractions and its own temperature whether it burns. Awake builds the
 * LabObjectChem record and adds it to Lab3D.labObjs. Start fills the chemical container and caches
 * the particle systems. Update runs the burn state (iHeatingType_Mg with the
 * isPSStarting/isPSStoping ramps), then syncs links and clamps the position. The detached particle
 * root gmePS and both smoke systems are registered with Lab3D.psWorlds and released in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class _RS_LvTiao_S : MonoBehaviour
{
	private Mesh mesh;
    public GameObject gmeLvTiao;
    public GameObject gmePS;
    public GameObject gmeIn;
    public GameObject gmeFlare;
    public GameObject gmeSparks;
	public GameObject gmeSmoke_Lv_O2;
	public GameObject gmeSmoke_Lv_Cl2;
	public GameObject gmePointLight;
    public GameObject gmeCanBeFired;
    public GameObject gmeCollider;

    private ParticleSystem psFlare;
    private ParticleSystem psSparks;
	private ParticleSystem psSmoke_Lv_O2;
	private ParticleSystem psSmoke_Lv_Cl2;

    private LabObjectChem labObj;

    /// <summary>
    /// Burn state: 0 is idle and 3 is burning. While it is 0, the next ignition replays the
    /// particles and resets them to their starting values.
    /// </summary>
    private int iHeatingType_Mg = 0;
    /// <summary>
    /// Both flags drive the per-frame ramp of flare and spark settings. Stopping is checked first,
    /// so it wins when both are set.
    /// </summary>
    private bool isPSStoping = false;
    private bool isPSStarting = false;

    void Awake()
    {
        //------ 操作配置 -------
        //虚拟实验室
        this.gameObject.name = "Lab3DObject" + (Lab3D.ObjNameNO++);
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.isMenuEnable = true;
        labObj.isFreeObject = true;
        //菜单
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.strMenu[0] = "Help/帮助";
        labObj.labMenu.strMenu[1] = "Setting/设置";
        labObj.labMenu.strMenu[2] = "Delete/删除";
        // Each of the three menu entries gets state 2. The array length must match iCount and
        // strMenu.
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.isShowing = false;
        //标准空间坐标-位置
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        // The lower limit sits 0.005 above the desktop. Update lowers it further as the strip gets
        // shorter.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMinEulerAngles = transform.localEulerAngles;
        //标准空间坐标-延伸
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        //标准空间坐标-旋转
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        //物理引擎
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.isCastShadows = true;
        //物体属性
        labObj.name = gameObject.name;
        labObj.showName = "钓锌器" + (Lab3D.ObjNameNO - 1);
        labObj.prefabName = "_RS_LvTiao_S";
        labObj.scale0 = transform.localScale;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.parentName = "";
        //标准属性
        Lab3D.AddTCBoxA(labObj,"气体属性");
        labObj.settingDialogName = "";
        labObj.chemContainer.isShowWDAndQY = false;
        Lab3D.labObjs.Add(labObj);
    }
	void Start ()
    {
        //----------------
		gmePS.transform.SetParent (null);
        Material newMaterial = Resources.Load("Liquid_Drop", typeof(Material)) as Material;
        // Resources.Load returns the shared asset, so this render queue applies to every renderer
        // that uses that material.
        newMaterial.renderQueue = 2010;
        //------ 初始设定 ------
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // The container is filled only here: it is cleared, then given 0.05 mol of zinc. That
        // amount is the full-length reference that Update divides by.
        iHeatingType_Mg = 0;
		//------ 容器参数 ------
        labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        //------ 物理参数 ------
        labObj.mass = 0.01f;
		labObj.chemContainer.AddYP ("Zn(s)", 0.05f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Zn(s)")] = 1;
        //------ 例子参数 ------
        psFlare = gmeFlare.GetComponent<ParticleSystem>();
		psSparks = gmeSparks.GetComponent<ParticleSystem>();
		psSmoke_Lv_O2 = gmeSmoke_Lv_O2.GetComponent<ParticleSystem>();
		psSmoke_Lv_Cl2 = gmeSmoke_Lv_Cl2.GetComponent<ParticleSystem>();
        //----------------
        psFlare.Stop();
        psSparks.Stop();
        psSmoke_Lv_O2.Stop();
        gmePointLight.GetComponent<Light>().enabled = false;
        //----------------
		Lab3D.psWorlds.Add(psSmoke_Lv_O2);
		Lab3D.psWorlds.Add(psSmoke_Lv_Cl2);
    }

    /// <summary>
    /// Runs after every Update, so the smoke and spark systems are passed to
    /// LabRongQi.PSXiuZheng_RS_Smoke with this frame's settings. psFlare is not passed.
    /// </summary>
    void LateUpdate ()
    {
		//------ 特效处理-----
		LabRongQi.PSXiuZheng_RS_Smoke (psSparks);
		LabRongQi.PSXiuZheng_RS_Smoke (psSmoke_Lv_O2);
		LabRongQi.PSXiuZheng_RS_Smoke (psSmoke_Lv_Cl2);
    }

	void Update ()
    {
        gmePS.transform.position = transform.position;
        //------------------------------------------
        float hAll = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Zn(s)")];
        gmeLvTiao.transform.localScale = new Vector3(1, hAll / 0.05f, 1);
        gmeCollider.transform.localScale = new Vector3(1, hAll / 0.05f, 1);
        gmeIn.transform.localPosition = new Vector3(0, 0.0735f - 0.0735f * hAll / 0.05f, 0);
        // The lower limit drops by the same distance the tip rose. At half the zinc it drops
        // 0.03675, so the shortened strip can be lowered that much further.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.005f - (0.0735f - 0.0735f * hAll / 0.05f), Lab3D.labScene.desktopMin.z + 0);
        // The particles follow the tip, and the tip position is used to find the surrounding
        // container.
        gmePS.transform.position = gmeIn.transform.position;
        gmeCanBeFired.transform.localPosition = gmeIn.transform.localPosition;
        //-----更新位置到上层容器 --------
        LabObjectChem labObjBottom = null;
        string strTmp = labObj.parentName;
        float f0;
        // A container was found at the tip. A positive f0 counts as outside that container's
        // liquid; zero or negative counts as immersed.
        labObjBottom = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmePS.transform.position, out f0);
        if (labObjBottom != null)
        {
            labObj.parentName = labObjBottom.name;
            labObj.chemContainer.parentLabObj = labObjBottom;
            if (f0 > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            labObjBottom = null;
        }
        //--------------------------------------
        if (strTmp != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
        //------------------------------------------
        float yForFlare, yForSparks;
        if (labObjBottom != null)
        {
            float hFlare = 0, hSparks = 0;
            int iIndex = labObjBottom.chemContainer.GetYPIndex("O2(g)");
            if (iIndex != -1)
            {
                hFlare = labObjBottom.chemContainer.yp_mol[iIndex];
            }
            iIndex = labObjBottom.chemContainer.GetYPIndex("Cl2(g)");
            if (iIndex != -1)
            {
                hSparks = labObjBottom.chemContainer.yp_mol[iIndex];
            }
            // Guards the division when the container holds almost no gas; both fractions then
            // become 0. Otherwise, 0.002 mol O2 in 0.01 mol of gas gives 0.2.
            if (labObjBottom.chemContainer.all_qiti_mol < 0.0000000001)
            {
                yForFlare = 0;
                yForSparks = 0;
            }
            else
            {
                yForFlare = hFlare / labObjBottom.chemContainer.all_qiti_mol;
                yForSparks = hSparks / labObjBottom.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            // Outside any container, open air is assumed: 21% O2 and no Cl2.
            yForFlare = 0.21f;
            yForSparks = 0;
        }
        //------------------------------------------
        //更新温度
        if (labObj.chemContainer.isInParentLiquid == true)
        {
            yForFlare = 0;
            yForSparks = 0;
            if (labObjBottom != null)
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - labObjBottom.chemContainer.wendu) / 10.0f;
            }
            else
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20f) / 10.0f;
            }
        }
        //------------------------------------------
        if ((yForFlare > 0.10f) || (yForSparks > 0.10f))
        {
            if ((labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Zn(s)")] > 0) && (labObj.chemContainer.wendu > 300.0f))
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                // Only the first burning frame resets the particles to small values and starts the
                // ramp up. Later frames only restart any smoke that has stopped.
                if (iHeatingType_Mg == 0)
                {
                    psFlare.Play();
                    psSparks.Play();
                    if (yForFlare > 0.10f)
                    {
                        psSmoke_Lv_O2.Play();
                    }
                    if (yForSparks > 0.10f)
                    {
                        psSmoke_Lv_Cl2.Play();
                    }
                    psFlare.startSize = 0.03f;
                    psFlare.startSpeed = 0.015f;
                    psFlare.gravityModifier = -0.21f;
                    psSparks.startSpeed = 0.15f;
                    isPSStarting = true;
                    isPSStoping = false;
                    gmePointLight.GetComponent<Light>().enabled = true;
                }
                iHeatingType_Mg = 3;
                if ((yForFlare > 0.10f) && (psSmoke_Lv_O2.isPlaying == false))
                {
                    psSmoke_Lv_O2.Play();
                }
                if ((yForSparks > 0.10f) && (psSmoke_Lv_Cl2.isPlaying == false))
                {
                    psSmoke_Lv_Cl2.Play();
                }
            }
        }
        else
        {
            // Too little oxidizing gas ends the burn. This runs every such frame, even when
            // nothing is burning.
            iHeatingType_Mg = 0;
            isPSStoping = true;
            gmePointLight.GetComponent<Light>().enabled = false;
        }
        //------------------------------------------
        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Zn(s)")] <= 0)
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Zn(s)")] = 0;
            iHeatingType_Mg = 0;
            isPSStoping = true;
            gmePointLight.GetComponent<Light>().enabled = false;
        }
        //------------------------------------------
        if (isPSStoping == true)
        {
            // The ramp down shrinks the flare by 0.1 per second. From 0.1 it passes below 0.01
            // after about 0.9 s, and then every system stops.
            psFlare.startSize -= 0.1f * Time.deltaTime;
            psFlare.startSpeed -= 0.05f * Time.deltaTime;
            psFlare.gravityModifier += 0.7f * Time.deltaTime;
            psSparks.startSpeed -= 0.5f * Time.deltaTime;
            if (psFlare.startSize < 0.01f)
            {
                psFlare.Stop();
                psSparks.Stop();
                psSmoke_Lv_O2.Stop();
                psSmoke_Lv_Cl2.Stop();
                isPSStoping = false;
            }
        }
        else if (isPSStarting == true)
        {
            // The ramp up grows from 0.03 at 0.1 per second, reaches 0.1 after about 0.7 s, and is
            // clamped to full values.
            psFlare.startSize += 0.1f * Time.deltaTime;
            psFlare.startSpeed += 0.05f * Time.deltaTime;
            psFlare.gravityModifier -= 0.7f * Time.deltaTime;
            psSparks.startSpeed += 0.5f * Time.deltaTime;
            if (psFlare.startSize > 0.1f)
            {
                psFlare.startSize = 0.1f;
                psFlare.startSpeed = 0.05f;
                psFlare.gravityModifier = -0.7f;
                psSparks.startSpeed = 0.5f;
                isPSStarting = false;
            }
        }
        //------------------------------------------
        if ((psFlare.isPlaying == true) && (isPSStoping == false) && (isPSStarting == false))
        {
            // At steady burn the size follows the O2 fraction. At 0.21 it gives size 0.1 and spark
            // speed 0.5; at 1.0, 0.2 and 1.0; at 0.11, about 0.087 and 0.44. A pure Cl2 burn gives
            // 0, which yields about 0.073 and 0.37.
            psFlare.startSize = 0.1f + (yForFlare - 0.21f) / 0.79f * 0.1f;
            psSparks.startSpeed = 0.5f + (yForFlare - 0.21f) / 0.79f * 0.5f;
        }
        if (gmePointLight.GetComponent<Light>().enabled == true)
        {
            // The light flickers with a random intensity from 1 to 2 each frame.
            gmePointLight.GetComponent<Light>().intensity = Random.Range(1f, 2f);
        }
        //------------------------------------------
        if (iHeatingType_Mg == 3)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }
        else
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }
        // Pinning the temperature at 310 keeps it above the 300 ignition test, so the burn
        // sustains itself until the gas or zinc runs out.
        if (iHeatingType_Mg == 3)
        {
            labObj.chemContainer.wendu = 310f;
        }
        //------------------------------------------
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //更新关联
    public void UpdateLinkByPropertys()
    {

    }

    /// <summary>
    /// Every link-to property is given this object's current world position.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty lTP in labObj.linkToPropertys)
        {
            lTP.position = labObj.gmeObj.transform.position;
        }
    }
    //
    public void UpdateTransFormForLink()
    {
        // While this object on the Desktop layer is being dragged, links do not move it.
        if ((gameObject.layer == LayerMask.NameToLayer("Desktop")) && (Lab3D.mouseState == MouseState.MouseDown))
        {
            return;
        }
        foreach (Lab3D.LinkedTo l in labObj.linkedTos)
        {
            // For any other link type the object snaps to the linked position plus its offset and
            // is made kinematic. This expects a Rigidbody on the object.
            if (l.linkType != "Box3D/3DXianJiaZhui")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = l.linkByProperty.position + l.relativePosition;
                continue;
            }
            // For this link type only the z coordinate is aligned with the linked object, and only
            // on the Desktop layer or with a single link.
            if ((labObj.gmeObj.layer == LayerMask.NameToLayer("Desktop")) || (labObj.linkedTos.Count == 1))
            {
                GameObject gmeBy = Lab3D.FindLabObjectByGuid(l.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeBy.transform.position.z);
            }
        }
    }

    private void OnDestroy()
    {
		Lab3D.psWorlds.Remove(psSmoke_Lv_O2);
		Lab3D.psWorlds.Remove(psSmoke_Lv_Cl2);
        // gmePS was detached in Start, so it is not destroyed with this object and must be
        // destroyed here.
        DestroyImmediate(gmePS);
    }
}
