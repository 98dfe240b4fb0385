/*
 * Simulates a spoon holding a sample stored under "钠(或钾)". The sample ignites once its container
 * temperature passes 300, and the flame's size and survival depend on the oxygen around it. Awake
 * builds the LabObjectChem descriptor and registers it with Lab3D. Start loads 0.02 of the sample
 * and stops both particle systems. Update runs every frame: it rescales the sample mesh to the
 * remaining amount and looks for another chemistry object whose tube region contains the flame. It
 * then reads that object's O2 fraction, or uses 0.21 in open air, to grow, hold or put out the
 * flame.
 */
using UnityEngine;

public class _MuTiaoDuan_S : MonoBehaviour
{

    public GameObject gmeHuoXin;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;

    GameObject gmeSmoke;
    GameObject gmeHuoChaiTou;

    public LabObjectChem labObj;

    void Awake()
    {
        // The post-increment means showName uses the same number as name: with ObjNameNO at 3,
        // name ends in 3, the counter becomes 4, and showName uses 4-1=3.
        gameObject.name = "燃烧匙" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "燃烧匙" + (Lab3D.ObjNameNO - 1);

        labObj.isUseGravity = false;
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isFreeObject = true;

        labObj.isCastShadows = true;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y,
             Lab3D.labScene.desktopMax.z - 0.0f);
        // The 0.04 lift keeps the spoon's lowest allowed position above the desktop surface.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.04f,
            Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        labObj.parentName = "";

        Lab3D.AddTCBoxA(labObj, "燃烧匙");
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start()
    {
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP("钠(或钾)", 0.02f);
        // The index comes from GetYPIndex right after AddYP, so the sample must already exist at
        // this point.
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("钠(或钾)")] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        gmeHuoXin.SetActive(false);
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "No20_HuoChai01_Smoke");

        if (Lab3D.GetChildGameObjectStartsWith(gameObject, "No20_HuoChai01_Top") != null)
        {
            gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith(gameObject, "No20_HuoChai01_Top");
            gmeHuoChaiTou.SetActive(true);
        }
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        gmeFire.GetComponent<ParticleSystem>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        // This check only fires on the transition from not heating to hot, so the ignition setup
        // runs once per ignition.
        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO && labObj.chemContainer.wendu > 300)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            gmeHuoXin.SetActive(true);
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0.15294118f, 0.09411765f, 1.0f);
            gmeFire.GetComponent<ParticleSystem>().Play();

            if (gmeHuoChaiTou != null)
                gmeHuoChaiTou.SetActive(false);
        }

        float dTemp = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("钠(或钾)")];

        // Height scales linearly with the remaining amount against the initial 0.02. For example,
        // 0.01 gives a y scale of 0.1 and a local y of -0.0175 on the next line.
        gmeBodyCube.transform.localScale = new Vector3 (1.0f, 0.2f * dTemp / 0.02f, 1.0f);
        gmeHuoXin.transform.localPosition = new Vector3(0.0f, -0.04f*(dTemp/0.02f)+0.0025f, 0.0f);
        gmeFire.transform.position = gmeHuoXin.transform.position;

        Vector3 firePosition = gmeFire.transform.position;
        LabObjectChem loc = null;

        foreach (LabObject lo in Lab3D.labObjs)
        {
            // The spoon must skip its own descriptor, or it would always find itself as the
            // enclosing object.
            if (lo.name == labObj.name) continue;
            loc = lo as LabObjectChem;
            if (loc == null) continue;

            // The flame position is converted into the other object's local frame, so the tube
            // axis bounds and radius can be compared directly.
            Vector3 posi = loc.gmeObj.transform.InverseTransformPoint(firePosition);

            // There is a 0.02 margin below the axis maximum, so a flame right at the top opening
            // counts as outside.
            if (posi.y < loc.labRongQi.daoGuanAxisMin.y || posi.y > loc.labRongQi.daoGuanAxisMax.y - 0.02f)
            {
                labObj.parentName = "";
                loc = null;
                continue;
            }

            // Squared distance is compared with the squared radius to avoid a square root.
            if (posi.x * posi.x + posi.z * posi.z > loc.labRongQi.daoGuanAxisR * loc.labRongQi.daoGuanAxisR)
            {
                labObj.parentName = "";
                loc = null;
                continue;
            }

            // loc stays non-null only on this break, because every rejecting path nulls it. After
            // the loop, loc is therefore the enclosing object or null.
            labObj.parentName = loc.name;
            break;
        }

        float dchemO2 = 0f;

        if (loc != null)
        {
            float dO2Mol = 0f;
            int i_chem = loc.chemContainer.GetYPIndex("O2");
            if (i_chem != -1)
                dO2Mol = loc.chemContainer.yp_mol[i_chem];

            // A container with almost no gas gives a fraction of 0 and avoids dividing by zero, so
            // the flame goes out.
            if (loc.chemContainer.all_qiti_mol < 1e-10)
                dchemO2 = 0f;
            else
                dchemO2 = dO2Mol / loc.chemContainer.all_qiti_mol;
        }
        else
        {
            dchemO2 = 0.21f;
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                int iNa = labObj.chemContainer.GetYPIndex("钠(或钾)");
                if (labObj.chemContainer.yp_mol[iNa] > 0.0002f)
                    labObj.chemContainer.yp_mol[iNa] -= 0.002f * Time.deltaTime;
            }
        }

        if (dchemO2 > 0.22)
        {
            // The flame size grows with oxygen above air level; for example, a fraction of 0.5
            // gives 0.05*0.29+0.03=0.0445. Fractions between 0.15 and 0.22, including open air's
            // 0.21, fall to the fixed 0.03 branch.
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (dchemO2 - 0.21f) + 0.03f;
        }
        else if (dchemO2 > 0.15)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.03f;
        }
        else
        {
            // Smoke plays only if the flame was actually burning, so a cold spoon in low oxygen
            // shows no smoke.
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("钠(或钾)")] <= 0.0002f)
        {
            // The amount is clamped at 0.0002 so the mesh scale never reaches zero.
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("钠(或钾)")] = 0.0002f;
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            gmeFire.SetActive(false);
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
        }
    }

    public void UpdateTransFormForLink()
    {


    }
}
