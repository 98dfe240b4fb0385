/*
 * Simulates a magnesium strip (shown as "Magnesium ribbon") that can be ignited, burn down and be
 * deleted. Awake registers a LabObjectChem with its menu, movement limits and a numbered name, and
 * Start seeds its chemistry container with 0.05 of "Mg" and stops every effect. Each Update scales
 * the strip by the remaining Mg and finds the container around the tip. From that container's gas,
 * or 0.21 O2 in open air, it decides whether the strip burns, and runs flare, sparks, smoke, light
 * and sound with ramp-up and ramp-down phases. Trigger callbacks with objects named "LvZhi…" place
 * the strip above them and may heat them, and a finished burn ends in waitForDelete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class chm_gao_058_MeiTiao : MonoBehaviour
{
    public GameObject gmeMeiTiao;
    public GameObject gmePS;
    public GameObject gmeIn;
    public GameObject gmeFlare;
    public GameObject gmeSparks;
    public GameObject gmeSmoke_Mg_O2;
    public GameObject gmeSmoke_Mg_Cl2;
    public GameObject gmePointLight;
    public GameObject gmeCanBeFired;
    public GameObject gmeCollider;


    GameObject LvZhi_1;
    GameObject LvZhi_2;
    ParticleSystem psFlare, psSparks, psSmoke_Mg_O2, psSmoke_Mg_Cl2;
    public ParticleSystem psSmoke_Smoke;
    Mesh mesh;
    LabObjectChem labObj;
    int iHeatingType_Mg;


    bool isPSStoping, isPSStarting;
    public bool isMoCa;
    Material meiTiaoColor;

    AudioSource rs_music;

    [HideInInspector]
    public bool isInLvZhi;
    GameObject lvZhi;
    string strHint;

    void Awake ()
    {
        rs_music = GetComponent<AudioSource>();

        // Scans the scene's player objects once to cache the ones whose names start with "LvZhi".
        foreach (GameObject gmeT in Lab3D.Players)
        {
            if (gmeT.name.StartsWith("LvZhi"))
            {
                LvZhi_1 = gmeT;
            }
            else if (gmeT.name.StartsWith("LvZhi1"))
            {
                LvZhi_2 = gmeT;
            }
        }

        meiTiaoColor = gmeMeiTiao.transform.GetChild(0).GetComponent<MeshRenderer>().material;

        labObj = new LabObjectChem();
        labObj.prefabName = "";
        labObj.gmeObj = gameObject;
        labObj.labMenu = new LabMenu();
        labObj.isMenuEnable = true;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.parentName = "";

        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.strMenu[0] = "Open the menu";
        labObj.labMenu.strMenu[1] = "Select";
        labObj.labMenu.strMenu[2] = "Delete";
        labObj.labMenu.isShowing = false;
        labObj.labMenu.iCount = 3;
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.menuPosition = new Vector3(30.0f, 30.0f, 0);
        // Bounds the strip to the desktop volume, lifted 0.005 above the surface; Update lowers
        // the Y minimum as the strip shortens.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.0f);

        labObj.isCastShadows = true;
        labObj.isFreeObject = true;
        labObj.isKinematic = false;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;

        // Rotation is fixed on X and Y while position is clamped to an interval on all three axes.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinEulerAngles = transform.localEulerAngles;

        Lab3D.AddTCBoxA(labObj, "");

        // The name takes the current counter and then increments it, so showName uses counter
        // minus one to match; with ObjNameNO 4 the name is "MeiTiao4" and the label ends in 4.
        name = "MeiTiao" + Lab3D.ObjNameNO++;
        labObj.name = gameObject.name;
        labObj.settingDialogName = "";
        labObj.showName = "Magnesium ribbon" + (Lab3D.ObjNameNO - 1);

        labObj.chemContainer.isShowWDAndQY = false;

        Lab3D.labObjs.Add(labObj);
    }

    void Start ()
    {
        strHint = Lab3D.languagesDic["Waring_Mg_Position"];

        // The particle root is detached so it does not inherit the strip's rotation or scale;
        // Update moves it to the strip tip each frame, and OnDestroy must delete it explicitly.
        gmePS.transform.SetParent(null);

        (Resources.Load("Default-ParticleSystem", typeof(Material)) as Material).renderQueue = 2010;

        // Reapplies the transform captured in Awake so the object starts from its registered pose.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        iHeatingType_Mg = 0;
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        // 0.05 mol of Mg is the full-length reference; Update divides by 0.05 to get the visible
        // length ratio.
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

        // Both smoke systems are registered globally here and removed again in OnDestroy.
        Lab3D.psWorlds.Add(psSmoke_Mg_O2);
        Lab3D.psWorlds.Add(psSmoke_Mg_Cl2);
    }

    void LateUpdate ()
    {
        LabRongQi.PSXiuZheng_RS_Smoke(psSparks);
        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_Mg_O2);
        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_Mg_Cl2);
    }

    void Update ()
    {
        if (isMoCa)
        {
            // While isMoCa is set, each channel brightens by 0.1 per second until red reaches 1,
            // so from 0.5 it takes about 5 seconds.
            if (meiTiaoColor.color.r < 1f)
            {
                meiTiaoColor.color += new Color(0.1f, 0.1f, 0.1f) * Time.deltaTime;
            }
        }
        gmePS.transform.position = transform.position;

        float fMg = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")];
        // Length follows the remaining Mg, e.g. 0.025 mol gives a Y scale of 0.5, and the collider
        // shrinks with it.
        gmeMeiTiao.transform.localScale = new Vector3(1.0f, fMg / 0.05f, 1.0f);
        gmeCollider.transform.localScale = new Vector3(1.0f, fMg / 0.05f, 1.0f);
        // The tip anchor moves by the burned length: at 0.025 mol it sits at 0.0735 × 0.5 =
        // 0.03675, at 0 mol at 0.0735.
        gmeIn.transform.localPosition = new Vector3(0.0f, 0.0735f - 0.0735f * fMg / 0.05f, 0.0f);
        // Lowers the allowed minimum height by the same burned length so the shortened strip can
        // still rest on the desk.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.005f - (0.0735f - 0.0735f * fMg / 0.05f), Lab3D.labScene.desktopMin.z + 0.0f);
        gmePS.transform.position = gmeIn.transform.position;
        gmeCanBeFired.transform.localPosition = gmeIn.transform.localPosition;

        string strParentName = labObj.parentName;
        float fDepth = 0f;
        // fDepth above zero means the tip is above the container's liquid, otherwise it is treated
        // as submerged.
        LabObjectChem labObjChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmePS.transform.position, out fDepth);
        if (labObjChem != null)
        {
            labObj.parentName = labObjChem.name;
            labObj.chemContainer.parentLabObj = labObjChem;
            if (fDepth > 0f)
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
        }
        // Flags the chemistry system to re-evaluate automatic reactions only when the enclosing
        // container actually changed.
        if (strParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        float fXS_O2, fXS_Cl2;
        if (labObjChem != null)
        {
            float fO2_mol = 0f;
            float fCl2_mol = 0f;
            int iIndex = labObjChem.chemContainer.GetYPIndex("Mg+O2");
            if (iIndex != -1)
            {
                fO2_mol = labObjChem.chemContainer.yp_mol[iIndex];
            }
            iIndex = labObjChem.chemContainer.GetYPIndex("Mg+Cl2");
            if (iIndex != -1)
            {
                fCl2_mol = labObjChem.chemContainer.yp_mol[iIndex];
            }
            // Guards the division below; a container with essentially no gas yields zero oxidant
            // fractions.
            if (labObjChem.chemContainer.all_qiti_mol < 1e-10)
            {
                fXS_O2 = 0;
                fXS_Cl2 = 0;
            }
            else
            {
                // Fractions of the container's total gas, e.g. 0.02 mol "Mg+O2" out of 0.1 mol
                // total gas gives 0.2.
                fXS_O2 = fO2_mol / labObjChem.chemContainer.all_qiti_mol;
                fXS_Cl2 = fCl2_mol / labObjChem.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            // In open air the strip sees 21% oxygen and no chlorine.
            fXS_O2 = 0.21f;
            fXS_Cl2 = 0;
        }

        // A submerged strip sees no oxidant, so the burning branch below cannot run and the else
        // branch extinguishes it.
        if (labObj.chemContainer.isInParentLiquid)
        {
            fXS_O2 = 0;
            fXS_Cl2 = 0;
            if (labObjChem == null)
            {
                // Temperature relaxes a tenth of the gap per frame toward 20 in the open or toward
                // the container's temperature, e.g. 310 becomes 281 against 20.
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20f) / 10f;
            }
            else
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - labObjChem.chemContainer.wendu) / 10f;
            }
        }

        // Ignition needs more than 10% O2 or Cl2, Mg remaining, and a temperature above 150.
        if (fXS_O2 > 0.1f || fXS_Cl2 > 0.1f)
        {
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] > 0f && labObj.chemContainer.wendu > 150f)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                // iHeatingType_Mg is 0 when not burning and 3 when burning, so effects and
                // starting values are applied only on the first burning frame.
                if (iHeatingType_Mg == 0)
                {
                    psFlare.Play();
                    psSparks.Play();
                    if (fXS_O2 > 0.1f)
                    {
                        psSmoke_Mg_O2.Play();
                    }
                    if (fXS_Cl2 > 0.1f)
                    {
                        psSmoke_Mg_Cl2.Play();
                    }
                    // Starting from a small, slow flare that the isPSStarting ramp grows to full
                    // size.
                    psFlare.startSize = 0.03f;
                    psFlare.startSpeed = 0.015f;
                    psFlare.gravityModifier = -0.21f;
                    psSparks.startSpeed = 0.15f;
                    isPSStarting = true;
                    gmePointLight.GetComponent<Light>().enabled = true;
                }
                iHeatingType_Mg = 3;
                // Re-checks the smoke systems each burning frame so a gas that becomes sufficient
                // mid-burn still produces its smoke.
                if (fXS_O2 > 0.1f && !psSmoke_Mg_O2.isPlaying)
                {
                    psSmoke_Mg_O2.Play();
                }
                if (fXS_Cl2 > 0.1f && !psSmoke_Mg_Cl2.isPlaying)
                {
                    psSmoke_Mg_Cl2.Play();
                }
                if (!rs_music.isPlaying)
                {
                    rs_music.Play();
                    // Playback starts 0.6 seconds into the clip.
                    rs_music.time = 0.6f;
                }
            }
        }
        else
        {
            iHeatingType_Mg = 0;
            if (psFlare.isPlaying)
            {
                isPSStoping = true;
            }
            gmePointLight.GetComponent<Light>().enabled = false;
            rs_music.Stop();
        }

        // Clamps used-up Mg to exactly zero and extinguishes the strip even if oxidant is still
        // present.
        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] <= 0f)
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Mg")] = 0f;
            iHeatingType_Mg = 0;
            if (psFlare.isPlaying)
            {
                isPSStoping = true;
            }
            gmePointLight.GetComponent<Light>().enabled = false;
        }

        // Stopping takes precedence over starting; at 0.1 per second a flare at 0.1 reaches the
        // 0.01 cutoff after about 0.9 seconds.
        if (isPSStoping)
        {
            psFlare.startSize -= 0.1f * Time.deltaTime;
            psFlare.startSpeed -= 0.05f * Time.deltaTime;
            psFlare.gravityModifier += 0.7f * Time.deltaTime;
            psSparks.startSpeed -= 0.5f * Time.deltaTime;
            if (psFlare.startSize < 0.01f)
            {
                psFlare.Stop();
                psSparks.Stop();
                psSmoke_Mg_O2.Stop();
                psSmoke_Mg_Cl2.Stop();
                // After the particles stop, the object deletes itself one second later through
                // waitForDelete.
                StartCoroutine(waitForDelete());
            }
        }
        else if (isPSStarting)
        {
            psFlare.startSize += 0.1f * Time.deltaTime;
            psFlare.startSpeed += 0.05f * Time.deltaTime;
            psFlare.gravityModifier -= 0.7f * Time.deltaTime;
            psSparks.startSpeed += 0.5f * Time.deltaTime;
            // Growing from 0.03 at 0.1 per second, the flare reaches full size after about 0.7
            // seconds and is then pinned to the steady values.
            if (psFlare.startSize > 0.1f)
            {
                psFlare.startSize = 0.1f;
                psFlare.startSpeed = 0.05f;
                psFlare.gravityModifier = -0.7f;
                psSparks.startSpeed = 0.5f;
                isPSStarting = false;
            }
        }

        if (psFlare.isPlaying && !isPSStoping && !isPSStarting)
        {
            // While steady, size scales with oxygen share but is capped at 0.1: 0.21 O2 gives 0.1,
            // while pure chlorine (O2 0) gives about 0.073.
            psFlare.startSize = 0.1f + (fXS_O2 - 0.21f) / 0.79f * 0.1f;
            if (psFlare.startSize > 0.1f)
            {
                psFlare.startSize = 0.1f;
            }
            // Spark speed is not capped, so pure oxygen gives 1.0 against 0.5 in air.
            psSparks.startSpeed = 0.5f + (fXS_O2 - 0.21f) / 0.79f * 0.5f;
        }

        // The extra smoke plays only while burning in the open; inside a container it is stopped.
        if (psFlare.isPlaying)
        {
            if (labObjChem != null)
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
            // A new random intensity each frame makes the light flicker between 1 and 2.
            gmePointLight.GetComponent<Light>().intensity = UnityEngine.Random.Range(1.0f, 2.0f);
        }

        if (iHeatingType_Mg == 3)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }
        else
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }
        if (iHeatingType_Mg == 3)
        {
            // Holding 310 while burning keeps the temperature above the 150 ignition threshold, so
            // the burn sustains itself until Mg or oxidant runs out.
            labObj.chemContainer.wendu = 310f;
        }

        // Link properties are refreshed before and after the link and position fixes so linked
        // objects see the corrected position in the same frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys ()
    {
    }

    public void UpdateLinkToPropertys ()
    {
        // Publishes this object's current position to every object linked to it.
        foreach (Lab3D.LinkToProperty ltpT in labObj.linkToPropertys)
        {
            ltpT.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink ()
    {
        if (gameObject.layer == LayerMask.NameToLayer("") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        // Links with a type snap the strip, made kinematic, to the linking object's position plus
        // the stored offset; other links only align the Z coordinate with the linked object.
        foreach (Lab3D.LinkedTo ltT in labObj.linkedTos)
        {
            if (ltT.linkType != "")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = ltT.linkByProperty.position + ltT.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeLinked = Lab3D.FindLabObjectByGuid(ltT.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
            }
        }
    }

    void OnDestroy ()
    {
        // Undoes the registration made in Start and destroys the detached particle root, which no
        // longer belongs to this object's hierarchy.
        Lab3D.psWorlds.Remove(psSmoke_Mg_O2);
        Lab3D.psWorlds.Remove(psSmoke_Mg_Cl2);
        DestroyImmediate(gmePS);
    }

    void OnTriggerStay (Collider other)
    {
        // A strip still held by a parent is released into the target only when the mouse is idle
        // and the target's container holds solids.
        if (other.gameObject.name.StartsWith("LvZhi") && Lab3D.mouseState == MouseState.None && transform.parent != null)
        {
            if ((Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem).labRongQi.solidV > 0)
            {
                // Tells the holder it no longer holds a strip before unparenting, then places the
                // strip upside down 0.1 above the target.
                transform.parent.GetComponent<chm_gao_058_QianZi>().isHaveMT = false;
                transform.SetParent(null);
                transform.eulerAngles = new Vector3(0, 0, 180);
                transform.position = other.transform.parent.position + new Vector3(0.0f, 0.1f, 0.0f);
                isInLvZhi = true;
                // A rubbed strip marks the shared flag; an unrubbed one only shows the position
                // warning for 3 seconds.
                if (isMoCa)
                {
                    chm_gao_058_S.hasMeiTiaoInLvZhi = true;
                }
                else
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3);
                }
            }
            return;
        }

        // A free strip resting in the target is re-snapped 0.1 above it every physics step unless
        // it is being dragged.
        if (other.gameObject.name.StartsWith("LvZhi"))
        {
            if (transform.parent != null)
            {
                return;
            }
            isInLvZhi = true;
            if (isMoCa)
            {
                chm_gao_058_S.hasMeiTiaoInLvZhi = true;
            }
            else
            {
                WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3);
            }
            lvZhi = other.gameObject;

            if (gameObject.layer == LayerMask.NameToLayer("") && Lab3D.mouseState != MouseState.None)
            {
                return;
            }
            transform.position = other.transform.parent.position + new Vector3(0.0f, 0.1f, 0.0f);

            // When the flare sits within 0.05 of the target's height, a burning strip heats a
            // target containing both listed components to 800 and starts going out.
            if (gmeFlare.gameObject.transform.position.y - other.transform.parent.position.y < 0.05)
            {
                LabObjectChem labObjChem = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;
                if (labObjChem != null && iHeatingType_Mg == 3)
                {
                    if (labObjChem.chemContainer.GetYPIndex("") != -1 && labObjChem.chemContainer.GetYPIndex("B11360") != -1)
                    {
                        labObjChem.chemContainer.wendu = 800f;
                        labObjChem.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                        if (psFlare.isPlaying)
                        {
                            isPSStoping = true;
                        }
                    }
                }
                else if (iHeatingType_Mg == 0)
                {
                    labObjChem.chemContainer.wendu = 20f;
                    labObjChem.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                }
            }
        }
    }

    void OnTriggerExit (Collider other)
    {
        // Leaving the target clears both the local and the shared placement flags.
        if (other.gameObject.name.StartsWith("LvZhi"))
        {
            isInLvZhi = false;
            chm_gao_058_S.hasMeiTiaoInLvZhi = false;
            lvZhi = null;
        }
    }

    IEnumerator waitForDelete ()
    {
        yield return new WaitForSeconds(1);

        // Before deletion, a holder named "ShiShiQianZi" is told it no longer holds a strip.
        if (transform.parent != null)
        {
            if (transform.parent.name.StartsWith("ShiShiQianZi"))
            {
                transform.parent.GetComponent<chm_gao_058_QianZi>().isHaveMT = false;
            }
        }
        Lab3D.DeleteLabObject(labObj.name);
    }
}
