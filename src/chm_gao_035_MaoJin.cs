/*
 * Drives a towel prop in a Unity chemistry lab scene. Awake registers it with Lab3D as a draggable
 * desktop object that has one link point. Each frame it moves its own temperature toward the room
 * value unless water holds it, and it swaps between a flat and a wrapping model by link count.
 * While wrapped it passes heat to each linked chemical container. After that it runs the shared
 * link and position steps.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class chm_gao_035_MaoJin : MonoBehaviour
{
    const string desktopLayerName = "DESKTOP_LAYER_NAME";
    const string followLinkType = "FOLLOW_LINK_TYPE";

    GameObject gmeObjMain;
    LabObject labObj;

    /// <summary>
    /// Set by the two water triggers and cleared only on leaving a collider named with the
    /// "pingzi_" prefix. While true, the drift toward room temperature in Update is suspended.
    /// </summary>
    bool isZhanShui;
    /// <summary>
    /// Temperature as an offset from Lab3D.standardT, the same scale as chemContainer.wendu, which
    /// ChangeWenDu turns back into wenduK by adding standardT.
    /// </summary>
    public float maoJinWenDu;

    GameObject pingPuMaoJin;
    GameObject baoGuoMaoJin;
    Material pingPuMaterial;
    Material baoGuoMaterial;

    bool isHeart;
    ParticleSystem heartPs;

    void Awake()
    {
        // Starts at room temperature on the offset scale, so a fresh towel is neither hot nor
        // cold.
        maoJinWenDu = Lab3D.environmentT - Lab3D.standardT;
        gmeObjMain = gameObject;
        labObj = new LabObject();
        labObj.name = gmeObjMain.name;
        labObj.type = "chm_gld_二氧化碳_固态";
        labObj.isCastShadows = true;
        labObj.gmeObj = gmeObjMain;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.position0 = transform.position;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.isSeparateXZ = true;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The position interval is the desktop box, inset 0.1 on x and 0.08 on z and raised 0.01
        // on y, so the towel stays on the table surface. The rotation limits below fix all three
        // angles at zero.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.1f, Lab3D.labScene.desktopMax.y + 0.01f, Lab3D.labScene.desktopMax.z - 0.08f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.1f, Lab3D.labScene.desktopMin.y + 0.01f, Lab3D.labScene.desktopMin.z + 0.08f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED; 
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.parentName = "";
        labObj.linkToPropertys = new List<Lab3D.LinkToProperty>();
        Lab3D.LinkToProperty linkToProperty;
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.rangeMin.x = 0.08f;
        linkToProperty._rangeMin.x = -0.1f;
        linkToProperty._rangeMax.x = 0.1f;
        linkToProperty.rangeMin.y = -0.08f;
        linkToProperty._rangeMin.y = -0.1f;
        linkToProperty._rangeMax.y = 0.1f;
        linkToProperty.rangeMin.z = 0f;
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.linkType = "chm_gld_二氧化碳_固态";
        linkToProperty.linkNameSW = "chm_gld_二氧化碳_固态";
        labObj.linkToPropertys.Add(linkToProperty);
        pingPuMaoJin = Lab3D.GetChildGameObjectByName(gmeObjMain, "model/9_普通毛巾");
        // Reading .material gives this renderer its own material instance, so the colour changes
        // in Update affect only this towel.
        pingPuMaterial = pingPuMaoJin.GetComponent<MeshRenderer>().material;
        baoGuoMaoJin = Lab3D.GetChildGameObjectByName(gmeObjMain, "model/1_包锅毛巾");
        baoGuoMaterial = baoGuoMaoJin.GetComponent<MeshRenderer>().material;
        heartPs = Lab3D.GetChildGameObjectByName(gmeObjMain, "model/yantuo_qihua").GetComponent<ParticleSystem>();

        Lab3D.AddTCBoxA(labObj, "chm_gld_二氧化碳_固态");
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
    }

    void Update()
    {
        if (heartPs != null)
        {
            // The particle effect plays only while the towel is above 20, for example after it has
            // been heated by boiling water.
            if(maoJinWenDu > 20)
            {
                if(heartPs.isPlaying == false)
                {
                    heartPs.Play();
                }
            }
            else
            {
                if (heartPs.isPlaying == true)
                {
                    heartPs.Stop();
                }
            }
        }
        // The wrapping branch needs at least two links. With exactly one link the else branch
        // shows the flat towel and clears isHeart.
        if (labObj.linkedTos.Count > 1)
        {
            // isHeart is set before ChangeWenDu runs, so every call made from here takes the
            // heating branch.
            isHeart = true;
            for (int i = 0; i < labObj.linkedTos.Count; i++)
            {
                if (labObj.linkedTos[i].linkNameSW == "chm_gld_二氧化碳_固态")
                {
                    LabObjectChem labObjectChem = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) as LabObjectChem;
                    if (labObjectChem != null)
                        ChangeWenDu(labObjectChem);
                    pingPuMaoJin.SetActive(false);
                    baoGuoMaoJin.SetActive(true);
                }
            }
        }
        else
        {
            pingPuMaoJin.SetActive(true);
            baoGuoMaoJin.SetActive(false);
            isHeart = false;
        }

        if (isZhanShui == false)
        {
            // The drift is 0.05 per second. For example, starting at 25 with a room offset of 20,
            // the towel cools for about 100 s until it is within 0.1, and then it snaps exactly to
            // the room value.
            if (maoJinWenDu + Lab3D.standardT - Lab3D.environmentT > 0.1f)
            {
                maoJinWenDu -= 0.05f * Time.deltaTime;
            }
            else if (maoJinWenDu + Lab3D.standardT - Lab3D.environmentT < -0.1f)
            {
                maoJinWenDu += 0.05f * Time.deltaTime;
            }
            else
            {
                maoJinWenDu = Lab3D.environmentT - Lab3D.standardT;
            }
        }
        if(pingPuMaterial != null)
        {
            // Only an exact value of 20 gives white. Any other temperature tints the towel grey at
            // 0.6.
            if(maoJinWenDu == 20f)
            {
                pingPuMaterial.color = Color.white;
            }
            else
            {
                pingPuMaterial.color = new Color(0.6f, 0.6f, 0.6f, 1f);
            }
        }
        if (baoGuoMaterial != null)
        {
            if (maoJinWenDu == 20f)
            {
                baoGuoMaterial.color = Color.white;
            }
            else
            {
                baoGuoMaterial.color = new Color(0.6f, 0.6f, 0.6f, 1f);
            }
        }
        // The link properties are refreshed both before and after the transform is moved and
        // fixed, so other objects read this frame's final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "water_boiling")
        {
            isZhanShui = true;
            // Heats at 2 per second while inside the collider, stopping at about 30. One frame's
            // step can go slightly past 30. The subzero branch mirrors this and stops at about 10.
            if (maoJinWenDu < 30f)
            {
                maoJinWenDu += 2f * Time.deltaTime;
            }
        }
        else if (other.gameObject.name == "water_subzero")
        {
            isZhanShui = true;
            if (maoJinWenDu > 10f)
            {
                maoJinWenDu -= 2f * Time.deltaTime;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.StartsWith("pingzi_"))
        {
            isZhanShui = false;
        }
    }
    public void UpdateLinkByPropertys()//不需要改
    {
    }
    public void UpdateLinkToPropertys()//不需要改
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // While the towel is on the desktop layer and the mouse is down, link snapping is skipped
        // so the drag is not overridden.
        int threeDKJ2dKJ = gameObject.layer;
        int layerSceneDesktop = LayerMask.NameToLayer(desktopLayerName);
        if (threeDKJ2dKJ == layerSceneDesktop && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // A link that is not the follow type snaps the towel to the linked object's published
            // position plus the stored offset.
            if (linkedTo.linkType != followLinkType)
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // A follow link copies only the linked object's z. It applies only when the towel is
            // on the desktop layer or has exactly one link.
            if (labObj.gmeObj.layer != layerSceneDesktop && labObj.linkedTos.Count != 1)
                continue;
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
                continue;
            GameObject gmeObjLink = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(
                labObj.gmeObj.transform.position.x,
                labObj.gmeObj.transform.position.y,
                gmeObjLink.transform.position.z);
        }
    }
    void ChangeWenDu(LabObjectChem labObjectChem)
    {
        // Heat capacity is taken from mass: a mass of 0.02 gives 0.02 / 4 × 1000 = 5. A zero or
        // negative result is logged and replaced by 0.1, which keeps the divisor below positive.
        float reRong = labObjectChem.mass / 4f * 1000f;
        if (reRong <= 0f)
        {
            Debug.LogError("labObject== null" + labObjectChem.name);
            reRong = 0.1f;
        }
        float zongLiang = labObjectChem.chemContainer.all_zhi_liang + reRong;
        if (isHeart == true)
        {
            if (labObjectChem == null)
                return;
            // The heating rate is the towel temperature divided by total mass per second. For
            // example, with a towel at 30 and a total of 10, the container gains 3 per second,
            // capped at the towel temperature.
            labObjectChem.chemContainer.wendu += maoJinWenDu / zongLiang * Time.deltaTime;
            if (labObjectChem.chemContainer.wendu > maoJinWenDu)
                labObjectChem.chemContainer.wendu = maoJinWenDu;
            labObjectChem.chemContainer.wenduK = labObjectChem.chemContainer.wendu + Lab3D.standardT;
        }
        else
        {
            if (labObjectChem == null)
                return;
            // The cooling rate is scaled by how far wenduK lies above room temperature, plus 50,
            // times 0.002. The result is floored at the room offset.
            labObjectChem.chemContainer.wendu -= maoJinWenDu / zongLiang * Time.deltaTime * ((labObjectChem.chemContainer.wenduK - Lab3D.environmentT) + 50f) * 0.002f;
            if (labObjectChem.chemContainer.wendu < Lab3D.environmentT - Lab3D.standardT)
                labObjectChem.chemContainer.wendu = Lab3D.environmentT - Lab3D.standardT;
            labObjectChem.chemContainer.wenduK = labObjectChem.chemContainer.wendu + Lab3D.standardT;
        }
    }
}
