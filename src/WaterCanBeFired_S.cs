/*
 * Simulates the temperature of the lab object this component belongs to and shows a heating hint
 * for it. Start finds or creates one shared "EnergyTishi" hint under the Canvas, resolves the
 * owning root lab object and caches localized hint texts. Each FixedUpdate asks LabRongQi which
 * container holds the object, may derive a heat value from that container's temperature, then
 * heats or cools the object's wendu and wenduK. OnTriggerStay supplies heat from named colliders
 * and, after more than a second of contact, shows a hint chosen by object type, while
 * OnTriggerExit restarts that timer.
 */
using UnityEngine;

public class WaterCanBeFired_S : MonoBehaviour
{
    private LabObject labObj;                 //自身
    private LabObjectChem labObjChem;         //自身
    private GameObject gmeParent;             //提示位置的参照物

    private GameObject Tishi;
    private GameObject Canvas;

    /// <summary>
    /// Heat value used as the heating cap and as the scale for cooling; it keeps its last value
    /// between steps, so cooling after a source is gone still uses that source's value.
    /// </summary>
    private float fHeart;                 //放热公式
    private bool isHeart;                     //是否放热反应?
    private bool isLabObjectChem;
    /// <summary>
    /// Time.time when the current contact began; 0 means no timer is running.
    /// </summary>
    private float fTimeStay;

    /// <summary>
    /// Inspector multipliers for the heating and cooling rates in FixedUpdate.
    /// </summary>
    public float HeartSpeed;
    public float coldSpeed;

    private bool isFirstUpdate = true;

    string strWDJ;
    string strZXP;
    string strPDSP;
    string strJQP;
    string strQPFSQ;
    string strLT;
    string strRLP;
    string strSJP;
    string strGKP;
    string strXKP;
    string strBMM;
    string strJJD;
    string strJJPD;

    /// <summary>
    /// Container found by the latest FixedUpdate; OnTriggerStay reads it so a Diafiltration
    /// collider heats only when the object is in no container.
    /// </summary>
    LabObjectChem otherLabobj;           //寻找别的摆件中的水    
    /// <summary>
    /// Marks that isHeart came from a container's liquid, so leaving the container clears isHeart
    /// once.
    /// </summary>
    private bool isShuiYu;                  //寻找别的摆件中的水

    private bool isFiredWithShiMianTalretec;  //是否和石棉网接触在一起

    // Use this for initialization
    void Start()
    {
        Canvas = GameObject.Find("Canvas");

        // The hint is looked up by name, so every instance of this component shares one hint
        // object.
        if (Canvas.transform.Find("EnergyTishi") != null)
        {
            Tishi = Canvas.transform.Find("EnergyTishi").gameObject;
        }

        if (Tishi == null)
        {
            Tishi = Instantiate(Resources.Load("EnergyTishiJiaReJiaRe"), new Vector3(0, 38.9f, 0), Quaternion.identity) as GameObject;
            Tishi.name = "EnergyTishi";
            Tishi.transform.parent = Canvas.transform;
            Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 38.9f, 0);
            Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0);
            Tishi.transform.localScale = new Vector3(1, 1, 1);
            // The new hint starts with a ShowMessage call carrying null text and 0.
            Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
        }

        this.gameObject.layer = LayerMask.NameToLayer("Water");

        gmeParent = this.gameObject.transform.parent.gameObject;
        // In the Teach_filter scene a ChemBanGai parent is the owner; elsewhere the root comes
        // from GetRootGameObjectFormChild with argument 1, so the assignment just above is always
        // replaced.
        if (Lab3D.currentSceneName == "Teach_filter" && this.transform.parent.gameObject.name.StartsWith("ChemBanGai"))
        {
            gmeParent = this.transform.parent.gameObject;
        }
        else
        {
            gmeParent = Lab3D.GetRootGameObjectFormChild(this.gameObject, 1);
        }

        // No break: if several entries share this gmeObj the last one wins; if none match, labObj
        // stays null and isLabObjectChem stays false, which turns off the temperature update.
        foreach (LabObject labobj in Lab3D.labObjs)
        {
            if (labobj.gmeObj == gmeParent)
            {
                labObj = labobj;
                //实验对象
                labObjChem = labobj as LabObjectChem;
                if (labObjChem == null)
                {
                    isLabObjectChem = false;
                }
                else
                {
                    isLabObjectChem = true;
                }
            }
        }

        // Each localized hint text is read once here and reused by OnTriggerStay.
        strWDJ = Lab3D.languagesDic["WendujiLeftClick"];
        strZXP = Lab3D.languagesDic["HandWithTweezers"];
        strPDSP = Lab3D.languagesDic["ClikWater"];
        strJQP = Lab3D.languagesDic["GlassSlide"];
        strQPFSQ = Lab3D.languagesDic["BubbleTrap"];
        strLT = Lab3D.languagesDic["TestTube"];
        strRLP = Lab3D.languagesDic["PetriPaperTip"];
        strSJP = Lab3D.languagesDic["Petri25"];
        strGKP = Lab3D.languagesDic["CoverGlass"];
        strXKP = Lab3D.languagesDic["XiangkapiUpHand"];
        strBMM = Lab3D.languagesDic["glassCover"];
        strJJD = Lab3D.languagesDic["CapBottle"];
        strJJPD = Lab3D.languagesDic["clickScrewClipWithGlassCover"];
    }

    void FixedUpdate()
    {
        float f = 0;
        otherLabobj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObjChem, gmeParent.transform.position, out f);

        if (otherLabobj != null)
        {
            labObjChem.chemContainer.parentLabObj = otherLabobj;

            // A negative out value selects the heat-from-liquid branch.
            if (f < 0)
            {
                isHeart = true;
                isShuiYu = true;

                // Examples: container at 60 gives 60, at 120 gives the cap 90, at 15 with own
                // wendu 25 gives 15 - 25 = -10, and at -5 gives -20.
                if (otherLabobj.chemContainer.wendu >= 20)
                {
                    fHeart = otherLabobj.chemContainer.wendu;
                    if (fHeart > 90)
                    {
                        fHeart = 90;
                    }
                }
                else if (otherLabobj.chemContainer.wendu < 20)
                {
                    if (otherLabobj.chemContainer.wendu > 0)
                    {
                        fHeart = otherLabobj.chemContainer.wendu - labObjChem.chemContainer.wendu;
                    }
                    else
                    {
                        fHeart = -20;
                    }
                }

                labObjChem.chemContainer.isInParentLiquid = true;
            }
            else
            {
                isHeart = false;
                labObjChem.chemContainer.isInParentLiquid = false;
            }
        }
        else
        {
            if (isShuiYu)
            {
                isHeart = false;
                isShuiYu = false;
            }
            if (labObjChem != null)
            {
                labObjChem.chemContainer.parentLabObj = null;
            }
        }

        if (isLabObjectChem)
        {
            float mul;

            // The effective mass slows temperature change; mass 0.2 gives 0.2 / 4 * 1000 = 50, and
            // with all_zhi_liang 10 mul becomes 60.
            mul = labObjChem.mass / 4f * 1000f;
            if (mul <= 0)
            {
                Debug.LogError("mass <= 0 : " + labObjChem.name);
                mul = 0.1f;
            }
            mul = labObjChem.chemContainer.all_zhi_liang + mul;

            if (isHeart)
            {
                if (labObjChem != null)
                {
                    // Example: fHeart 500, mul 60, step 0.02 s and HeartSpeed 1 add 500 / 60 *
                    // 0.02 ≈ 0.167 per step.
                    labObjChem.chemContainer.wendu += fHeart / mul * Time.deltaTime * HeartSpeed;

                    // A positive heat value is a ceiling the temperature cannot pass; a negative
                    // one lets it fall but not below 0.
                    if (fHeart >= 0)
                    {
                        if (labObjChem.chemContainer.wendu > fHeart)
                        {
                            labObjChem.chemContainer.wendu = fHeart;
                        }
                    }
                    else if (labObjChem.chemContainer.wendu < 0)
                    {
                        labObjChem.chemContainer.wendu = 0;
                    }

                    // wenduK stays wendu shifted by standardT, so both must be updated together.
                    labObjChem.chemContainer.wenduK = labObjChem.chemContainer.wendu + Lab3D.standardT;
                }
            }
            else
            {
                if (labObjChem != null)
                {
                    // Cooling speeds up with the gap to the environment: fHeart 500, mul 60, step
                    // 0.02 s, wenduK 50 above environmentT and coldSpeed 1 give 500 / 60 * 0.02 *
                    // 100 * 0.002 ≈ 0.033 per step.
                    labObjChem.chemContainer.wendu -= fHeart / mul * Time.deltaTime * (labObjChem.chemContainer.wenduK - Lab3D.environmentT + 50f) * 0.002f * coldSpeed;

                    // environmentT - standardT is the environment on the wendu scale; a positive
                    // fHeart cools down to it, a negative fHeart makes the subtraction raise wendu
                    // up to it.
                    if (fHeart >= 0)
                    {
                        if (labObjChem.chemContainer.wendu < Lab3D.environmentT - Lab3D.standardT)
                        {
                            labObjChem.chemContainer.wendu = Lab3D.environmentT - Lab3D.standardT;
                        }
                    }
                    else if (labObjChem.chemContainer.wendu > Lab3D.environmentT - Lab3D.standardT)
                    {
                        labObjChem.chemContainer.wendu = Lab3D.environmentT - Lab3D.standardT;
                    }

                    labObjChem.chemContainer.wenduK = labObjChem.chemContainer.wendu + Lab3D.standardT;
                }
            }
        }

        // Unity runs trigger callbacks after FixedUpdate in each physics step, so a flag set in
        // OnTriggerStay is consumed by the next FixedUpdate and cleared here.
        isHeart = false;
    }

    private void OnTriggerStay(Collider other)
    {
        // Source colliders are matched by name prefix; each sets the heat value and the flag for
        // the next FixedUpdate.
        if (other.gameObject.name.StartsWith("Diafiltration"))
        {
            if (otherLabobj == null)
            {
                fHeart = 500;
                isHeart = true;
            }
        }
        else if (other.gameObject.name.StartsWith("CanTouThroughtShiMianTalretec"))
        {
            fHeart = 1000;
            isHeart = true;
        }
        else if (other.gameObject.name.StartsWith("DropperNoCap25"))
        {
            fHeart = 500;
            isHeart = true;
        }
        else if (other.gameObject.name.StartsWith("ShiMianTalretec"))
        {
            // This flag stays set until the ShiMianTalretec collider leaves, and it blocks only the
            // two Petri hints.
            isFiredWithShiMianTalretec = true;
        }

        // FixedUpdate clears isHeart, so this passes only when a heating collider was already
        // handled in this physics step, possibly in an earlier OnTriggerStay call for another
        // collider.
        if (!isHeart)
        {
            return;
        }

        if (labObj == null)
        {
            return;
        }

        // Only these object types have a hint; any other owner leaves here before the timer
        // starts.
        if (!(labObj.name.StartsWith("WaterCan")
            || labObj.name.StartsWith("Petri60plus22")
            || labObj.name.StartsWith("PetriWater25")
            || labObj.name.StartsWith("glassSlide")
            || labObj.name.StartsWith("BubbleTrap")
            || labObj.name.StartsWith("TestTube")
            || labObj.name.StartsWith("PetriPaper25")
            || labObj.name.StartsWith("Petri60plus2")
            || labObj.name.StartsWith("diafiltration")
            || labObj.name.StartsWith("waterscissors")
            || labObj.name.StartsWith("glassCover")
            || labObj.name.StartsWith("SciCleaningCapDropper")
            || labObj.name.StartsWith("screwClip25plus")))
        {
            return;
        }

        float f;

        // A WaterCan standing in a container gets no hint and does not start the timer.
        if (labObj.name.StartsWith("WaterCan"))
        {
            f = 0;
            if (LabRongQi.WorldPositionInWitchRongQi(labObj.gmeObj.transform.position, out f) != null)
            {
                return;
            }
        }

        // The first qualifying stay starts the timer; later calls keep that start time.
        if (fTimeStay == 0)
        {
            fTimeStay = Time.time;
        }

        // The hint appears only after more than one second of continuous contact.
        if (!(Time.time - fTimeStay > 1))
        {
            return;
        }

        // Petri60plus22 must be tested before Petri60plus2, since names with the longer prefix
        // also start with the shorter one and would otherwise get the wrong hint.
        if (labObj.name.StartsWith("WaterCan"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strWDJ, 1);
        }
        else if (labObj.name.StartsWith("Petri60plus22"))
        {
            // No hint while the object also touches the ShiMianTalretec.
            if (!isFiredWithShiMianTalretec)
            {
                Tishi.GetComponent<_Message_S>().ShowMessage(strZXP, 1);
            }
        }
        else if (labObj.name.StartsWith("PetriWater25"))
        {
            if (!isFiredWithShiMianTalretec)
            {
                Tishi.GetComponent<_Message_S>().ShowMessage(strPDSP, 1);
            }
        }
        else if (labObj.name.StartsWith("glassSlide"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strJQP, 1);
        }
        else if (labObj.name.StartsWith("BubbleTrap"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strQPFSQ, 1);
        }
        else if (labObj.name.StartsWith("TestTube"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strLT, 1);
        }
        else if (labObj.name.StartsWith("PetriPaper25"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strRLP, 1);
        }
        else if (labObj.name.StartsWith("Petri60plus2"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strSJP, 1);
        }
        else if (labObj.name.StartsWith("diafiltration"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strGKP, 1);
        }
        else if (labObj.name.StartsWith("waterscissors"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strXKP, 1);
        }
        else if (labObj.name.StartsWith("glassCover"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strBMM, 1);
        }
        else if (labObj.name.StartsWith("SciCleaningCapDropper"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strJJD, 1);
        }
        else if (labObj.name.StartsWith("screwClip25plus"))
        {
            Tishi.GetComponent<_Message_S>().ShowMessage(strJJPD, 1);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.StartsWith("ShiMianTalretec"))
        {
            isFiredWithShiMianTalretec = false;
        }
        // Any collider leaving resets the timer, not only a heating one, so the one-second wait
        // starts over.
        fTimeStay = 0;
    }
}
