/*
 * Drives a burning lab object in the 3D chemistry scene. Awake registers a LabObjectChem confined
 * to the desktop with fixed rotation, and Start fills its container with 0.1 mol of one substance
 * and marks it hot. Each frame, Update finds the container holding the tip, takes the oxygen
 * fraction of that container's gas (0.21 when outside any container), and uses it to size or stop
 * the fire and to switch heating. The remaining amount shrinks the body and lowers the tip.
 * UpdateTransFormForLink moves the object to follow its links.
 */
using UnityEngine;

public class _MuTiao_c : MonoBehaviour
{
    public GameObject gmeHuoXin;

    public GameObject gmeBodyCube;

    public GameObject gmeFire;

    // Private
    private GameObject gmeSmoke;

    private LabObjectChem labObj;

    private float iHeatingType_HC;
    
    private float fpersent;

    private float fO2mol;

    // Use this for initialization
    void Awake()
    {
        name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38254) + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;

        labObj.name = gameObject.name;

        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38254) + (Lab3D.ObjNameNO - 1);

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

        // Only the minimum Y is raised, 0.2 above the desktop minimum; X and Z keep the desktop
        // bounds.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0.0f);
        
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38254));

        Lab3D.labObjs.Add(labObj);
    }
    // Use this for initialization
    void Start()
    {
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38074));

        labObj.chemContainer.ClearYP();

        // 0.1 mol is the full amount; Update divides by 0.1 to get the fraction left.
        labObj.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38060), 0.1f);

        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38060))] = 1;

        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;

        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        float fHClMol;
        float fO2Value;
        float fO2Persent;
        float fHeight;
        int iyp_cn_k;
        int index;
        string strOldParentName;
        LabObjectChem labObjParent;

        strOldParentName = labObj.parentName;

        fHeight = 0.0f;

        // fHeight is returned through the out parameter: above zero means the tip is in the
        // container but not in its liquid, zero or below means in the liquid.
        labObjParent = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeHuoXin.transform.position, out fHeight);

        if (labObjParent != null)
        {
            labObj.parentName = labObjParent.name;
            labObj.chemContainer.parentLabObj = labObjParent;

            if (fHeight > 0.0f)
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

        // A change of container flags the container's reactions for recomputation.
        if (strOldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        index = labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38060));

        fHClMol = labObj.chemContainer.yp_mol[index];

        // At exactly zero, Start runs again, clearing the container, refilling 0.1 mol and setting
        // heating back to hot.
        if (fHClMol == 0.0f)
        {
            Start();
        }

        // For example 0.05 mol gives a Y scale of 0.5 and a tip local Y of -0.2 * 0.5 + 0.0025 =
        // -0.0975.
        gmeBodyCube.transform.localScale = new Vector3(1, fHClMol / 0.1f, 1);

        gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (fHClMol / 0.1f) + 0.0025f, 0);

        gmeFire.transform.position = gmeHuoXin.transform.position;

        fO2Persent = 0.0f;

        if (labObjParent != null)
        {
            fO2Value = 0.0f;

            iyp_cn_k = labObjParent.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238));

            if (iyp_cn_k != -1)
            {
                fO2Value = labObjParent.chemContainer.yp_mol[iyp_cn_k];
            }

            // Total gas below 1E-10 counts as no oxygen, which avoids dividing by a near-zero
            // total.
            if (labObjParent.chemContainer.all_qiti_mol < 1E-10)
            {
                fO2Persent = 0.0f;
            }
            else
            {
                fO2Persent = fO2Value / labObjParent.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            fO2Persent = 0.21f;
        }

        // Above 0.22 the flame grows with oxygen: at 0.5, startSize = 0.05 * 0.29 + 0.03 = 0.0445,
        // and the state becomes 3 (burning). Between 0.03 and 0.22 the flame is small and the
        // state is left as it was.
        if (fO2Persent > 0.22)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = (0.05f) * (fO2Persent - 0.21f) + 0.03f;

            iHeatingType_HC = 3;
        }
        else if (fO2Persent > 0.03)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.008f;
        }
        else
        {
            // Smoke plays only on the change from burning (3) to out, not on every frame with low
            // oxygen.
            if (iHeatingType_HC == 3)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }

            iHeatingType_HC = 0;

            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);

            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        index = labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38060));

        if (!(labObj.chemContainer.yp_mol[index] > 0.0001f))
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38060))] = 0.0001f;

            if (iHeatingType_HC == 3)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }

            iHeatingType_HC = 0;

            gmeFire.SetActive(false);

            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
        }

        // Only state 3 makes the container hot; every other state means no heating.
        if (iHeatingType_HC == 3)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }
        else
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }
    }

    /// <summary>
    /// Update Transform For Link
    /// </summary>
    public void UpdateTransFormForLink()
    {
        GameObject gmeObjLink;

        // While this object is on that layer and the mouse is down, links do not move it.
        if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo tLink in labObj.linkedTos)
        {
            // For this link type only Z is copied from the linked object; off that layer, this
            // happens only when it is the sole link.
            if (tLink.linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
                {
                    if (labObj.linkedTos.Count != 1)
                    {
                        continue;
                    }
                }

                gmeObjLink = Lab3D.FindLabObjectByGuid(tLink.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjLink.transform.position.z);
            }
            else
            {
                // Other links make the body kinematic and place it at the linked position plus the
                // stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position = labObj.gmeObj.transform.position = tLink.linkByProperty.position + tLink.relativePosition;
            }
        }
    }
}
