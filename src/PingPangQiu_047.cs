/*
 * Registers the object with the lab's chemistry model in Awake and fills its sealed container with
 * 0.05 of "H2" in Start. Each frame, Update turns that amount and the surrounding gas into
 * visuals. Heat comes from the object two levels up when parented under an object named
 * Chip_19_Yao_CuW4O4_, or from trigger contact in OnTriggerStay, and moves the effects from
 * LanSeSmoke to fire. The container found at the fire's position sets the oxygen fraction that
 * sizes or puts out the flame. Dragging can re-parent the object onto that chip, and
 * UpdateTransFormForLink pulls it along its links when it is not being dragged.
 */
using UnityEngine;
using ZhiShiShu;
using DG.Tweening;

public class PingPangQiu_047 : MonoBehaviour
{
    public LabObjectChem labObj;
    public Material MatBody;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;
    private GameObject gmeSmoke;
    private GameObject gmeSmokePingPang;
    private GameObject gmeGanGuoQian;
    /// <summary>
    /// Fire particle start size read in Start; every flame size set in Update is a multiple of it.
    /// </summary>
    private float _KongQiStartSize;

    void Awake()
    {
        // ObjNameNO is read and then incremented, so showName below subtracts 1 to reuse the same
        // number as name.
        name = "PingPangQiu_047_" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;	//设置游戏物体
        labObj.name = gameObject.name;
        labObj.showName = "PingPangQiu_047_" + (Lab3D.ObjNameNO - 1);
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
        // Position is kept within the desktop bounds, with the minimum height raised 0.017 above
        // the desktop.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.017f, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        // Rotation is limited as fixed on all three axes, with the minimum angles set to zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        Lab3D.AddTCBoxA(labObj, "PingPangQiu_047_");
        labObj.isMenuEnable = false;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "PingPangQiu_047";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Sealed container starting with 0.05 of "H2"; Update treats 0.05 as the full amount when
        // scaling the body and the flame.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP("H2", 0.05f);
        labObj.chemContainer.fMaxV = 1;
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("H2")] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        gmeGanGuoQian = Lab3D.GetChildGameObjectStartsWith(gameObject, "GanGuoQian");
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "Smoke");
        gmeSmokePingPang = Lab3D.GetChildGameObjectStartsWith(gameObject, "LanSeSmoke");
        // The Smoke effect starts stopped and is played only when Update finds the flame short of
        // oxygen.
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        _KongQiStartSize = gmeFire.GetComponent<ParticleSystem>().main.startSize.constant;
    }

    float smokeTime;
    void Update()
    {
        // Current "H2" amount, which drives both the body size and the flame size below.
        float kongqi = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2")];

        // The body scales linearly with the amount: at 0.05 it is (0.02, 0.0001, 0.02), at 0.025
        // half of that, and at 0 it shrinks to nothing.
        gmeBodyCube.transform.localScale = new Vector3(kongqi / 0.05f * 0.02f, kongqi / 0.05f * 0.0001f, kongqi / 0.05f * 0.02f);

        if (transform.parent != null)
        {
            if (transform.parent.gameObject.name == "Chip_19_Yao_CuW4O4_")
            {
                // The temperature checks sit inside this loop, so they run once per chemistry
                // object, whether or not the chip's owner has been matched yet.
                foreach (LabObject item in Lab3D.labObjs)
                {
                    LabObjectChem labObjA = item as LabObjectChem;
                    if (labObjA == null)
                    {
                        continue;
                    }
                    if (labObjA.gmeObj == transform.parent.parent.gameObject)
                    {
                        labObj.chemContainer.wendu = labObjA.chemContainer.wendu;
                    }
                    // Between 100 and 180 only the LanSeSmoke effect shows and heating turns on;
                    // above 180 the fire starts once and the smoke stops. A temperature of exactly
                    // 180 matches neither branch.
                    if (labObj.chemContainer.wendu > 100 && labObj.chemContainer.wendu < 180)
                    {
                        gmeSmokePingPang.SetActive(true);
                        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                        labObj.chemContainer.isAutoFanYingNeedUpdate = true;
                    }
                    else if (labObj.chemContainer.wendu > 180 && !gmeFire.activeInHierarchy)
                    {
                        gmeFire.SetActive(true);
                        gmeSmokePingPang.GetComponent<ParticleSystem>().Stop();
                    }
                }
            }
        }
        else if (gmeSmokePingPang.activeInHierarchy)
        {
            // When the object is unparented with the smoke still on, the smoke runs for 2 seconds
            // of accumulated frame time before the fire takes over, and the timer resets for the
            // next run.
            smokeTime += Time.deltaTime;
            if (smokeTime >= 2)
            {
                gmeSmokePingPang.GetComponent<ParticleSystem>().Stop();
                gmeFire.SetActive(true);
                smokeTime = 0;
            }
        }

        LabObjectChem rongQiObj = null;
        string oldParentName = labObj.parentName;
        float distance2 = 0.0f;
        // Searches for a container at the fire's position rather than the object's own. A
        // distance2 above zero is read as above the liquid; otherwise the fire is submerged.
        rongQiObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position, out distance2);
        if (rongQiObj != null)
        {
            labObj.parentName = rongQiObj.name;
            labObj.chemContainer.parentLabObj = rongQiObj;
            if (distance2 > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                // Submerged: the flame goes out, and while this container holds no liquid, each
                // gas present in the parent flows in at 0.01 per second, marked type 1 like the
                // starting "H2".
                labObj.chemContainer.isInParentLiquid = true;
                gmeFire.GetComponent<ParticleSystem>().Stop();
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                for (int i = 0; i < rongQiObj.chemContainer.yp.Count; i++)
                {
                    if (rongQiObj.chemContainer.yp[i].wutai == ZhiShiShu.PaoPaoHeColor.wutai_qiti
                        && rongQiObj.chemContainer.yp_mol[i] > 0
                        && labObj.chemContainer.all_yeti_tiji <= 0)
                    {
                        labObj.chemContainer.AddYP(rongQiObj.chemContainer.yp[i].symbol, 0.01f * Time.deltaTime);
                        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(rongQiObj.chemContainer.yp[i].symbol)] = 1;
                    }
                }
            }
            for (int i = 0; i < rongQiObj.chemContainer.yp.Count; i++)
            {
                if (rongQiObj.chemContainer.yp[i].wutai == ZhiShiShu.PaoPaoHeColor.wutai_qiti && rongQiObj.chemContainer.yp_mol[i] == 0)
                {
                    // Gases the parent has run out of get their volume entry set to 60.
                    rongQiObj.chemContainer.yp_tiji[i] = 60;
                }
            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            rongQiObj = null;
        }
        if (oldParentName != labObj.parentName)
        {
            // Entering, leaving or switching containers asks the chemistry to recompute reactions.
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        // Oxygen fraction around the flame: 0.21 in open air; inside a container it is O2 moles
        // over all gas moles, and 0 when O2 is absent or the gas total is below 1e-10.
        float v = 0;
        if (rongQiObj == null)
        {
            v = 0.21f;
        }
        else
        {
            float hqMol = 0;
            int hqIndex = rongQiObj.chemContainer.GetYPIndex("O2");
            if (hqIndex != -1)
            {
                hqMol = rongQiObj.chemContainer.yp_mol[hqIndex];
            }
            if (rongQiObj.chemContainer.all_qiti_mol < 1.0E-10)
            {
                v = 0;
            }
            else
            {
                v = hqMol / rongQiObj.chemContainer.all_qiti_mol;
            }
        }

        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
        {
            ParticleSystem.MainModule mMain = gmeFire.GetComponent<ParticleSystem>().main;
            // Above 0.22 the size is (0.05*(v-0.21)+0.1) times the "H2" share times the base; for
            // v = 0.5 and a full 0.05 that gives 0.1145 of the base. Between 0.03 and 0.22 it is
            // the base times the "H2" share. At 0.03 or less, the Smoke plays and both heating and
            // fire stop.
            if (v > 0.22)
            {
                mMain.startSize = (0.05f * (v - 0.21f) + 0.1f) * (kongqi / 0.05f) * _KongQiStartSize;
            }
            else if (v > 0.03)
            {
                mMain.startSize = _KongQiStartSize * (kongqi / 0.05f);
            }
            else
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeFire.GetComponent<ParticleSystem>().Stop();
            }
        }

        // With no "H2" left, both effects turn off and heating stops, overriding whatever the
        // branches above set this frame.
        if (kongqi <= 0)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeFire.SetActive(false);
            gmeSmokePingPang.SetActive(false);
        }

        // While dragged, the object is held at a height of at least 0.0421, and a ray cast 3 units
        // down looks for a collider whose name starts with Chip_19_Yao_CuW4O4_; a hit parents the
        // object to it at a fixed local offset.
        if (gameObject.layer == LayerMask.NameToLayer("LabSelected") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (gameObject.transform.position.y < 0.0421f)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.0421f, gameObject.transform.position.z);
            }
            if (!gmeGanGuoQian.activeInHierarchy)
            {
                gmeGanGuoQian.SetActive(true);
            }
            RaycastHit hitA;
            if (Physics.Raycast(new Ray(gameObject.transform.position, Vector3.down), out hitA, 3f))
            {
                // This match uses StartsWith, while the parent check at the top of Update needs
                // the exact name, so a chip whose name has a suffix is attached but not heated
                // from its owner.
                if (hitA.collider.name.StartsWith("Chip_19_Yao_CuW4O4_"))
                {
                    gameObject.transform.parent = hitA.collider.gameObject.transform;
                    gameObject.transform.localPosition = new Vector3(-0.4f, -2f, 0f);
                }
            }
            // Returning here skips the GanGuoQian rules below, so GanGuoQian stays shown for the
            // whole drag.
            return;
        }

        // GanGuoQian shows only while smoke or fire is active and the object stands free; when
        // parented or unlit, it is hidden.
        if (gmeFire.activeInHierarchy || gmeSmokePingPang.activeInHierarchy)
        {
            if (transform.parent == null)
            {
                if (!gmeGanGuoQian.activeInHierarchy)
                {
                    gmeGanGuoQian.SetActive(true);
                }
            }
            else
            {
                gmeGanGuoQian.SetActive(false);
            }
        }
        else
        {
            gmeGanGuoQian.SetActive(false);
        }
    }

    /// <summary>
    /// Contact with a collider named exactly Chip_19_Yao_CuW4O4_ switches heating on at each
    /// physics step and starts the LanSeSmoke effect, keeping its particles stopped once the fire
    /// is lit.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name.Equals("Chip_19_Yao_CuW4O4_"))
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            if (!gmeSmokePingPang.activeInHierarchy)
            {
                gmeSmokePingPang.SetActive(true);
            }
            if (gmeFire.activeInHierarchy)
            {
                gmeSmokePingPang.GetComponent<ParticleSystem>().Stop();
            }
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
    }

    /// <summary>
    /// Positions the object from its links, and does nothing while the object is being dragged.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (Lab3D.mouseState == MouseState.MouseDown && gameObject.layer == LayerMask.NameToLayer("LabSelected"))
        {
            return;
        }
        foreach (var item in labObj.linkedTos)
        {
            // Any non-join link makes the rigidbody kinematic and places the object at the linked
            // object's position plus the stored offset.
            if (item.linkType != LabScene.JOIN_LINK)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
                continue;
            }
            // Join links are followed only when this object is selected or has exactly one link;
            // then only the z coordinate is copied from the linked object, found by guid.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("LabSelected") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(item.guid) == null)
            {
                continue;
            }
            GameObject otherGmeObj = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, otherGmeObj.transform.position.z);
        }
    }

}
