/*
 * Simulates a burning magnesium strip as a lab object. Awake registers it with Lab3D with
 * placement limits, a fixed rotation, a temperature box and a three-entry menu. Start loads 0.05
 * of "Mg" into its chem container. Each Update shrinks the strip to match the remaining Mg and
 * finds which container its tip is in. It works out the O2 and Cl shares of that container's gas,
 * or 0.21 O2 for open air, then starts or fades the flare, sparks, smoke and light. OnDestroy
 * undoes the particle registrations and removes the detached effect root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Valve.VR;
using UnityEngine.UI;

public class _RS_MeiTiao_S : MonoBehaviour
{
    #region 变量和初始化

    private Mesh mesh;
    public GameObject gmeMeiTiao;
    public GameObject gmePS;
    public GameObject gmeIn;   //内部容器，检测计算用
    public GameObject gmeFlare;
    public GameObject gmeSparks;
    public GameObject gmeSmoke_Mg_O2;
    public GameObject gmeSmoke_Mg_Cl2;
    public GameObject gmePointLight;
    public GameObject gmeCanBeFired;
    public GameObject gmeCollider;

    private ParticleSystem psFlare;
    private ParticleSystem psSparks;
    private ParticleSystem psSmoke_Mg_O2;
    private ParticleSystem psSmoke_Mg_Cl2;
    public ParticleSystem psSmoke_Smoke;

    private LabObjectChem labObj;

    /// <summary>
    /// 0 while unlit and 3 while burning; only the change from 0 to 3 starts the effects.
    /// </summary>
    private int iHeatingType_Mg = 0;

    /// <summary>
    /// Fade flags for the flare. When both are set, Update runs the stopping branch first.
    /// </summary>
    private bool isPSStoping = false;
    private bool isPSStarting = false;

    //实验器材基本属性开始

    private void Awake()
    {
        // The name takes the current counter value before the increment, and showName uses counter
        // minus one, so both share a number. With the counter at 5 the name is "_RS_MeiTiao_S5",
        // the label is "镁条5", and the counter becomes 6.
        gameObject.name = "_RS_MeiTiao_S" + Lab3D.ObjNameNO;
        Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "镁条" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "_RS_MeiTiao_S";
        labObj.isFreeObject = true;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;  //约束性质
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The minimum height starts 0.005 above the desktop. Update lowers it as the strip burns
        // down.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.000f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.000f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.000f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.000f);
        // Rotation is locked to the starting local angles on all three axes.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = transform.localEulerAngles;

        Lab3D.AddTCBoxA(labObj, "_RS_MeiTiao_S_TCA.xml");  //温度盒子

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.isShowing = false;
        labObj.labMenu.strMenu[0] = "移动位置";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "相关连接";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "属性赋予";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.settingDialogName = "";
        labObj.chemContainer.isShowWDAndQY = false;

        Lab3D.labObjs.Add(labObj);   //添加实验室物体到静态列表中
    }

    //实验器材基本属性结束

    #endregion

    private void Start()
    {
        // Unparents the effect root so it stays in world space. Update moves it every frame, and
        // OnDestroy must destroy it separately because it is no longer a child.
        gmePS.transform.SetParent(null);
        // Resources.Load returns the shared material asset, so this render queue applies to every
        // user of "RS_Flare".
        Material lrMaterial = Resources.Load("RS_Flare", typeof(Material)) as Material;
        lrMaterial.renderQueue = 2010;
        // Restores the transform recorded in Awake: the rotation is rebuilt from identity plus the
        // saved Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        iHeatingType_Mg = 0;
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.010f;
        // 0.05 is the full-length amount. Update divides the current Mg by it to scale the strip.
        labObj.chemContainer.AddYP("Mg", 0.05f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Mg")] = 1;

        psFlare = gmeFlare.GetComponent<ParticleSystem>();
        psSparks = gmeSparks.GetComponent<ParticleSystem>();
        psSmoke_Mg_O2 = gmeSmoke_Mg_O2.GetComponent<ParticleSystem>();
        psSmoke_Mg_Cl2 = gmeSmoke_Mg_Cl2.GetComponent<ParticleSystem>();

        psFlare.Stop();
        psSparks.Stop();
        psSmoke_Mg_O2.Stop();
        gmePointLight.GetComponent<Light>().enabled = false;

        // These two smoke systems stay in Lab3D.psWorlds until OnDestroy removes them.
        Lab3D.psWorlds.Add(psSmoke_Mg_O2);
        Lab3D.psWorlds.Add(psSmoke_Mg_Cl2);
    }

    private void LateUpdate()
    {
        // Runs after Update each frame, so it sees this frame's play, stop and start-speed
        // changes.
        LabRongQi.PSXiuZheng_RS_Smoke(psSparks);
        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_Mg_O2);
        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_Mg_Cl2);
    }

    // Update is called once per frame
    private void Update()
    {
        gmePS.transform.position = transform.position;

        // Fraction left = mol / 0.05. At 0.025 the strip and collider scale to 0.5 in y, and the
        // tip drops to 0.0735 − 0.03675 = 0.03675.
        float fmegLength = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")];
        gmeMeiTiao.transform.localScale = new Vector3(1f, fmegLength / 0.05f, 1f);
        gmeCollider.transform.localScale = new Vector3(1f, fmegLength / 0.05f, 1f);
        gmeIn.transform.localPosition = new Vector3(0.000f, 0.0735f - 0.0735f * fmegLength / 0.05f, 0.000f);
        // Lowers the height limit by the same tip offset, 0 when full and 0.0735 when empty, so
        // the shortened strip can still reach the desktop.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.000f, Lab3D.labScene.desktopMin.y + 0.005f - (0.0735f - 0.0735f * fmegLength / 0.05f), Lab3D.labScene.desktopMin.z + 0.000f);
        // Overrides the position set at the top of Update: the effects and the point tested
        // against containers follow the burning tip.
        gmePS.transform.position = gmeIn.transform.position;
        gmeCanBeFired.transform.localPosition = gmeIn.transform.localPosition;

        // The previous parent name is kept so a change of container can be detected below.
        string strmegPaObjName = labObj.parentName;
        float fqi = 0f;
        // Looks for a container at the tip. A positive fqi means the tip is above that container's
        // liquid, and anything else counts as submerged.
        LabObjectChem backlob = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmePS.transform.position, out fqi);

        if (backlob != null)
        {
            labObj.parentName = backlob.name;
            labObj.chemContainer.parentLabObj = backlob;
            //浸在液面以上
            if (fqi > 0)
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
            backlob = null;
        }
        if (strmegPaObjName != labObj.parentName)
        {
            // Moving into, out of or between containers asks the chem system to recompute
            // reactions.
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        float fRatio0 = 0f;
        float fRatio1 = 0f;
        // Open air is treated as 21% O2 and no Cl.
        if (backlob == null)
        {
            fRatio0 = 0.21f;
            fRatio1 = 0f;
        }
        else
        {
            float fMol0 = 0f;
            float fMol1 = 0f;
            int keyIndex = backlob.chemContainer.GetYPIndex("O2");
            if (keyIndex != -1)
            {
                fMol0 = backlob.chemContainer.yp_mol[keyIndex];
            }
            keyIndex = backlob.chemContainer.GetYPIndex("Cl");
            if (keyIndex != -1)
            {
                fMol1 = backlob.chemContainer.yp_mol[keyIndex];
            }
            // An almost empty gas space gives zero for both shares, which avoids dividing by zero.
            // Otherwise the shares are simple fractions, e.g. 0.3 mol O2 out of 1.0 mol of gas
            // gives 0.3.
            if (backlob.chemContainer.all_qiti_mol < 1e-10)
            {
                fRatio0 = 0f;
                fRatio1 = 0f;
            }
            else
            {
                fRatio0 = fMol0 / backlob.chemContainer.all_qiti_mol;
                fRatio1 = fMol1 / backlob.chemContainer.all_qiti_mol;
            }
        }

        // Submerged, the strip gets no oxidant and its temperature moves a tenth of the way to the
        // liquid's each frame, e.g. 310 against 20 gives 281.
        if (labObj.chemContainer.isInParentLiquid)
        {
            fRatio0 = 0f;
            fRatio1 = 0f;
            if (backlob != null)
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - backlob.chemContainer.wendu) / 10f;
            }
            else
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20f) / 10f;
            }
        }

        // Ignition needs more than 10% O2 or Cl, some Mg left and a temperature above 300. If the
        // gas is sufficient but the strip is cold or empty, this frame changes nothing here.
        if (fRatio0 > 0.1f || fRatio1 > 0.1f)
        {
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] > 0f && labObj.chemContainer.wendu > 300f)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                // On the first burning frame the flare starts small (size 0.03) and isPSStarting
                // grows it toward its steady values.
                if (iHeatingType_Mg == 0)
                {
                    psFlare.Play();
                    psSparks.Play();
                    if (fRatio0 > 0.1f)
                    {
                        psSmoke_Mg_O2.Play();
                    }
                    if (fRatio1 > 0.1f)
                    {
                        psSmoke_Mg_Cl2.Play();
                    }
                    psFlare.startSize = 0.03f;
                    psFlare.startSpeed = 0.015f;
                    psFlare.gravityModifier = -0.21f;
                    psSparks.startSpeed = 0.15f;       //火花扩散速度
                    isPSStarting = true;
                    isPSStoping = false;
                    gmePointLight.GetComponent<Light>().enabled = true;
                }
                iHeatingType_Mg = 3;
                // Gas that changes during a burn can start the matching smoke later.
                if (fRatio0 > 0.1f && !psSmoke_Mg_O2.isPlaying)
                {
                    psSmoke_Mg_O2.Play();
                }
                if (fRatio1 > 0.1f && !psSmoke_Mg_Cl2.isPlaying)
                {
                    psSmoke_Mg_Cl2.Play();
                }
            }
        }
        else
        {
            // Too little oxidant puts the strip out: the light goes off and the flare begins to
            // fade.
            iHeatingType_Mg = 0;
            isPSStoping = true;
            gmePointLight.GetComponent<Light>().enabled = false;
        }

        // Runs after the burn check, so running out of Mg overrides ignition in the same frame.
        // Any negative amount is clamped to zero.
        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] <= 0f)
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] = 0f;
            iHeatingType_Mg = 0;
            isPSStoping = true;
            gmePointLight.GetComponent<Light>().enabled = false;
        }

        // Fade-out: size drops 0.10 per second, so from 0.10 it passes 0.01 after about 0.9 s, and
        // then every effect is stopped.
        if (isPSStoping)
        {
            psFlare.startSize -= 0.10f * Time.deltaTime;
            psFlare.startSpeed -= 0.05f * Time.deltaTime;
            psFlare.gravityModifier += 0.70f * Time.deltaTime;
            psSparks.startSpeed -= 0.50f * Time.deltaTime;
            if (psFlare.startSize < 0.01f)
            {
                psFlare.Stop();
                psSparks.Stop();
                psSmoke_Mg_O2.Stop();
                psSmoke_Mg_Cl2.Stop();
                isPSStoping = false;
            }
        }
        else if (isPSStarting)
        {
            psFlare.startSize += 0.10f * Time.deltaTime;
            psFlare.startSpeed += 0.05f * Time.deltaTime;
            psFlare.gravityModifier -= 0.70f * Time.deltaTime;
            psSparks.startSpeed += 0.50f * Time.deltaTime;
            if (psFlare.startSize > 0.10f)
            {
                psFlare.startSize = 0.10f;
                psFlare.startSpeed = 0.050f;
                psFlare.gravityModifier = -0.70f;
                psSparks.startSpeed = 0.50f;       //火花扩散速度
                isPSStarting = false;
            }
        }

        // At steady state the flare scales with the O2 share. Air (0.21) gives size 0.10 and
        // sparks 0.50, and pure O2 gives 0.20 and 1.00. With Cl only, the O2 share is 0, giving a
        // size of about 0.073.
        if (psFlare.isPlaying && !isPSStoping && !isPSStarting)
        {
            psFlare.startSize = 0.10f + (fRatio0 - 0.21f) / (1.00f - 0.21f) * 0.10f;
            psSparks.startSpeed = 0.50f + (fRatio0 - 0.21f) / (1.00f - 0.21f) * 0.50f;
        }

        // The open-air smoke plays only while burning outside any container.
        if (psFlare.isPlaying)
        {
            if (backlob != null)
            {
                psSmoke_Smoke.Stop();
            }
            else if (!psSmoke_Smoke.isPlaying)
            {
                psSmoke_Smoke.Play();
            }
        }
        else
        {
            psSmoke_Smoke.Stop();
        }

        if (gmePointLight.GetComponent<Light>().enabled)
        {
            // A new random intensity between 1 and 2 each frame makes the light flicker.
            gmePointLight.GetComponent<Light>().intensity = UnityEngine.Random.Range(1f, 2f);
        }

        if (iHeatingType_Mg == 3)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }
        else
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }
        // While burning, the temperature is held at 310, above the 300 ignition threshold, so the
        // burn keeps going until the gas or Mg runs out.
        if (iHeatingType_Mg == 3)
        {
            labObj.chemContainer.wendu = 310f;
        }

        // The link properties are refreshed, links applied, constraints and position/velocity
        // fixes done, then the properties refreshed again so they match the corrected position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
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
        // Each outgoing link property takes this object's current world position.
        foreach (var tem in labObj.linkToPropertys)
        {
            tem.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Linked constraints are skipped while the object is on the "Move" layer and the mouse is
        // held down.
        if (gameObject.layer == LayerMask.NameToLayer("Move") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        //约束规则，在关联物体中只有一个物体根据关联规则约束移动，它决定其它物品的移动
        foreach (var tem in labObj.linkedTos)
        {
            // Any link type other than "p" snaps the object to the linked property's position plus
            // its offset and makes it kinematic. This needs a Rigidbody on the object.
            if (tem.linkType != "p")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = tem.linkByProperty.position + tem.relativePosition;
                continue;
            }
            // A "p" link applies only while on the "Move" layer or when it is the only link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Move") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            //作用的物体
            GameObject gmeByProperty = Lab3D.FindLabObjectByGuid(tem.guid).gmeObj;
            // For "p" links only the z coordinate is copied from the linked object, found by guid.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeByProperty.transform.position.z);
        }
    }

    private void OnDestroy()
    {
        Lab3D.psWorlds.Remove(psSmoke_Mg_O2);
        Lab3D.psWorlds.Remove(psSmoke_Mg_Cl2);
        // gmePS was detached in Start, so it is not destroyed with this object and is removed
        // here.
        DestroyImmediate(gmePS);
    }
}
