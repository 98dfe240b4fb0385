/*
 * Drives a test tube whose contents burn: Awake registers it as a lab object confined to the
 * desktop, and Start seeds its chemistry container with 0.1 of "火焰燃烧" and a stopped flame. Each
 * frame, Update shrinks the visible body as that amount falls, lights the flame once the container
 * passes 350 degrees, and finds which container the "gmeIn" point sits in. It reads the "氧" share
 * of that container's gas to size and tint the flame, then puts the flame out when the amount runs
 * out or the tube sits in liquid.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public class ChemicalS_S : MonoBehaviour {
    public GameObject gmeFire;
    public GameObject gmeBodyS;
    ParticleSystem psFireS;
    LabObjectChem labObj;
    GameObject gmeIn;
	void Awake () {

        // The counter is bumped after use, so showName below subtracts one to reuse the same
        // number.
        gameObject.name = "试管" + Lab3D.ObjNameNO++;

        //初始化参数
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.isFreeObject = true;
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
        // The y minimum is lifted 0.0155 above the desktop so the tube cannot sink into the table.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.0155f, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        //添加试管
        Lab3D.AddTCBoxA(labObj, "试管");
        Lab3D.labObjs.Add(labObj);
        // gmeIn is the probe point used every frame to find the surrounding container, so it must
        // exist before Update runs.
        gmeIn = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeIn");
    }
    // Use this for initialization
    void Start () {

        psFireS = gmeFire.GetComponent<ParticleSystem>();
        labObj.chemContainer.isMiFeng = true;
        // The 0.1 here is the full amount that Update divides by to get the body scale.
        labObj.chemContainer.AddYP("火焰燃烧", 0.1f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("火焰燃烧")] =1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        labObj.chemContainer.fanYingSpeed = 0.1f;
        
        psFireS.Stop();
	}

    // Update is called once per frame
    void Update () {
        // Scale is the remaining fraction of the starting 0.1, e.g. 0.05 left gives a half-size
        // body.
        float a = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("火焰燃烧")] / 0.1f;
        gmeBodyS.transform.localScale = new Vector3(a, a, a);

        //启动加热
        if (labObj.chemContainer.wendu > 350f)
        {
            // Play only starts the flame when heating was still off, so a burning tube is not
            // restarted every frame while hot.
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO && !psFireS.isPlaying)
                psFireS.Play();
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }

        float v = 0;
        LabObjectChem rq = null;
        string sLast = labObj.parentName;
        float fTempH = 0;
        rq = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out fTempH);
        if (!(rq == null))
        {
            labObj.parentName = rq.name;
            labObj.chemContainer.parentLabObj = rq;
            // A positive height from the lookup means the probe is above the container's liquid.
            if (fTempH > 0)
                labObj.chemContainer.isInParentLiquid = false;
            else
                labObj.chemContainer.isInParentLiquid = true;
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            rq = null;
        }

        // Entering, leaving or switching containers flags the reaction for recalculation.
        if (sLast != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        v = 0f;
        if (rq != null)
        {
            //计算氧气比例
            float fRate = 0;
            float yp = 0;
            int iYPIndex_O2 = rq.chemContainer.GetYPIndex("氧");
            if (iYPIndex_O2 != -1)
                yp = rq.chemContainer.yp_mol[iYPIndex_O2];

            // Near-zero gas guards the division, so an empty container counts as no oxygen.
            if (rq.chemContainer.all_qiti_mol < 1e-10)
                fRate = 0;
            else
                fRate = yp / rq.chemContainer.all_qiti_mol;

            v = fRate;
        }
        else
            v = 0.21f;

        if (psFireS.isPlaying)
        {
            // Above 0.22 the flame grows and brightens with the share, e.g. v = 0.5 gives size
            // 0.035 and keeps heating on.
            if (v > 0.22f)
            {
                psFireS.startSize = 0.03f + 0.01f * v;
                psFireS.startColor = new Color(0 / 255f, 46 / 255f * v, 137 / 255f * v, 163 / 255f * v);
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            }
            else if (v > 0.1f)
            {
                // Between 0.1 and 0.22 the flame is drawn small and faint and stops heating.
                psFireS.startSize = 0.03f;
                psFireS.startColor = new Color(0 / 255f, 7 / 255f, 137 / 255f, 26 / 255f);
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
            else
            {
                psFireS.Play();
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }

        // The negation also catches a NaN amount, and clamping keeps the body scale from going
        // negative.
        if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("火焰燃烧")] > 0f))
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("火焰燃烧")] = 0f;
            psFireS.Stop();
        }

        // Being in the parent's liquid overrides everything above and puts the flame out.
        if (labObj.chemContainer.isInParentLiquid)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            psFireS.Stop();
        }
    }

    //有关节点的设置
    public void UpdateTransFormForLink()
    {
        
        //操作本身
        if (gameObject.layer == LayerMask.NameToLayer("Carry"))
        {
            // While the tube itself is carried and the mouse is held, its own drag position wins
            // over any links.
            if (Lab3D.mouseState == MouseState.MouseDown)
                return;
        }
               
        //关节点
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // Any link type other than "2" pins the tube rigidly at the link's position plus its
            // stored offset.
            if (lt.linkType != "2")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }

            // Type "2" links only copy the linked object's z, keeping x and y, and only while
            // carried or when this is the sole link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("Carry") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
                {
                    GameObject oLink = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;//关联的物品
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, oLink.transform.position.z);
                }
            }
        }
    }
    
    
}
