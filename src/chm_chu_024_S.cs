/*
 * Runs a scripted lab scene as a three-stage state machine that Update steps once per frame. Start
 * finds the scene's lab objects in Lab3D.labObjs by matching them to the inspector GameObjects,
 * seeds their containers with reagents and dissolving settings, and sets up the camera, the scene
 * titles and a hint text under the Canvas. In stage 0, showShaoBei turns "YP_aK_clo3" into
 * "YP_aa_MnO4" precipitate while a beaker is stirred, and it records one beaker as the source and
 * one as the target. Stage 1 moves precipitate between them during pouring until the LvZhi
 * container holds "YP_aGa_h2o", and stage 2 then settles the precipitate and adds "YP_aMnO4_3_".
 * CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_chu_024_S : MonoBehaviour
{
    /// <summary>
    /// Start compares each of these with item.gmeObj of the entries in Lab3D.labObjs to find the
    /// matching lab object.
    /// </summary>
    public GameObject gmeGuangKouPin;
    public GameObject gmeTieJiaTaiV;
    public GameObject gmeShaoBei100T;
    public GameObject gmeShaoBei100F;
    public GameObject gmeShaoBei100C;
    public GameObject gmeShaoBei200;
    public GameObject gmeYaoChi;
    public GameObject gmeBoLiBangFree;
    public GameObject gmeLvZhi;
    public GameObject gmeShaoBei50LZ;

    /// <summary>
    /// Start assigns these with an `as` cast, so each one stays null if no lab object matches or
    /// the match is not a LabObjectChem.
    /// </summary>
    private LabObjectChem LabShaoBei100T;
    private LabObjectChem LabShaoBei100F;
    private LabObjectChem LabShaoBei100C;
    private LabObjectChem LabShaoBei200;
    private LabObjectChem LabGuangKouPin;
    private LabObjectChem LabYaoChi;
    private LabObjectChem LabBoLiBangFree;
    private LabObjectChem LabLvZhi;
    private LabObjectChem LabShaoBei50LZ;
    /// <summary>
    /// Holds the plain LabObject, and Start overwrites its first three intDates entries on every
    /// load.
    /// </summary>
    public LabObject labTieJiaTaiV;

    /// <summary>
    /// Update only ever raises this value: 0 is reacting in the beakers, 1 is pouring, 2 is
    /// settling.
    /// </summary>
    private int TestState;

    private bool isShowChenDian;
    /// <summary>
    /// showShaoBei sets the source to the last beaker it saw holding "YP_aa_MnO4" and the target to
    /// the last beaker holding neither that key nor "YP_aK_clo3"; stage 1 may swap the two.
    /// </summary>
    private LabObjectChem labFromShaoBei;
    private LabObjectChem labToShaoBei;
    private LabObjectChem labGLShaoBei;
    /// <summary>
    /// Together with fInitAlAmount, this lets the source's starting "YP_aa_MnO4" amount be captured
    /// exactly once.
    /// </summary>
    private bool isFirstCount;
    private float fInitAlAmount;
    private float fJiaoBanTime;
    /// <summary>
    /// Grows by deltaTime*0.01 on each stirred reaction frame and is shared by all three beakers.
    /// It caps the conversion in showShaoBei, and half of it caps "YP_aMnO4_3_" in stage 2.
    /// </summary>
    private float fSolidProductAmount;
    private GameObject Tishi;
    public GameObject Canvas;
    /// <summary>
    /// Seconds the hint has been visible; the timer only advances while isStartCount is true.
    /// </summary>
    private float fAppearTime;
    private bool isStartCount;

    /// <summary>
    /// The target's liquid volume on the previous and current stage-1 frames; a rise between them
    /// is taken as pouring. fOldLiquidNum starts at 0.
    /// </summary>
    private float fOldLiquidNum;
    private float fNewLiquidNum;

    // Start is called before the first frame update
    private void Start()
    {
        // The else-if chain gives each lab object at most one role, and the first GameObject that
        // matches wins.
        foreach (LabObject item in Lab3D.labObjs)
        {

            if (item.gmeObj == gmeLvZhi)
            {
                LabLvZhi = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeShaoBei50LZ)
            {
                LabShaoBei50LZ = item as LabObjectChem;
                LabShaoBei50LZ.chemContainer.isDissolving = true;
                LabShaoBei50LZ.chemContainer.rongJieSpeed = 0.0005f;
                // Only this container is filled through AddYP_By_ml; the others use AddYP.
                LabShaoBei50LZ.chemContainer.AddYP_By_ml("YP_aGa_h2o", 20f);
            }
            else if (item.gmeObj == gmeShaoBei100T)
            {
                LabShaoBei100T = item as LabObjectChem;
                // T and F start with the same water and "YP_aK_clo3" amounts. C gets neither, so
                // showShaoBei's else branch makes C the target at first.
                LabShaoBei100T.chemContainer.AddYP("YP_aGa_h2o", 4f);
                LabShaoBei100T.chemContainer.AddYP("YP_aK_clo3", 0.03f);
                LabShaoBei100T.chemContainer.isDissolving = true;
                LabShaoBei100T.chemContainer.rongJieSpeed = 0.0005f;
                // Stirring starts off, and showShaoBei only converts reagent while isJiaoBan is
                // true.
                LabShaoBei100T.labRongQi.isJiaoBan = false;
            }
            else if (item.gmeObj == gmeShaoBei100F)
            {
                LabShaoBei100F = item as LabObjectChem;
                LabShaoBei100F.chemContainer.AddYP("YP_aK_clo3", 0.03f);
                LabShaoBei100F.chemContainer.AddYP("YP_aGa_h2o", 4f);
                LabShaoBei100F.chemContainer.isDissolving = true;
                LabShaoBei100F.chemContainer.rongJieSpeed = 0.0005f;

                LabShaoBei100F.labRongQi.isJiaoBan = false;
            }
            else if (item.gmeObj == gmeShaoBei100C)
            {
                LabShaoBei100C = item as LabObjectChem;
                LabShaoBei100C.chemContainer.isDissolving = true;

                LabShaoBei100C.chemContainer.rongJieSpeed = 0.0005f;

                LabShaoBei100C.labRongQi.isJiaoBan = false;
            }
            else if (item.gmeObj == gmeShaoBei200)
            {
                LabShaoBei200 = item as LabObjectChem;
                LabShaoBei200.chemContainer.rongJieSpeed = 0.0005f;
                LabShaoBei200.chemContainer.isDissolving = true;
            }
            else if (item.gmeObj == gmeYaoChi)
            {
                LabYaoChi = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeBoLiBangFree)
            {
                LabBoLiBangFree = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeGuangKouPin)
            {
                LabGuangKouPin = item as LabObjectChem;
                // This is the only container stocked with "YP_aaK_clo3_ClO3".
                LabGuangKouPin.chemContainer.AddYP("YP_aaK_clo3_ClO3", 0.2f);
            }
            else if (item.gmeObj == gmeTieJiaTaiV)
            {
                labTieJiaTaiV = item;
                labTieJiaTaiV.intDates[0] = 0;
                labTieJiaTaiV.intDates[1] = 1;
                labTieJiaTaiV.intDates[2] = 0;
            }
        }

        TestState = 0;

        // The position and look-at point are assigned before initCamrea receives the "Camera"
        // object with index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.22f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);

        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);

        // This must match the name CXSY loads, or a restart would open a different scene.
        Lab3D.currentSceneName = "chm_chu_024_S";
        Lab3D.currentSceneTitleName = "氧气的实验室制取";
        Lab3D.currentSceneNotesName = "氧气的实验室制取";
        Lab3D.titleNamePY = "o2_lab_py";

        // An existing Canvas child whose name starts with "051" is reused. Otherwise the prefab
        // from Resources "kpyz_410/051" is created, named "051" so this same lookup finds it
        // later, parented under "Canvas", reset in z and scale, and cleared.
        Tishi = Lab3D.GetChildGameObjectStartsWith(Canvas, "051");
        if (Tishi == null)
        {
            Tishi = (GameObject)Instantiate(Resources.Load("kpyz_410/051"), new Vector3(0f, 38.9f, 0f), Quaternion.identity);
            Tishi.name = "051";
            Tishi.transform.parent = GameObject.Find("Canvas").transform;
            Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 38.9f, 0f);
            Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0f);
            Tishi.transform.localScale = new Vector3(1f, 1f, 1f);
            Tishi.GetComponent<Text>().text = "";
        }
        isStartCount = false;
        isFirstCount = true;
    }

    // Update is called once per frame
    void Update()
    {
        switch (TestState)
        {
            case 0:
                // The order matters because later calls overwrite the source and target. If
                // several beakers qualify, C wins over T, and T wins over F.
                showShaoBei(LabShaoBei100F);
                showShaoBei(LabShaoBei100T);
                showShaoBei(LabShaoBei100C);
                if (labFromShaoBei != null)
                {
                    // Stage 1 begins once the source's "YP_aK_clo3" falls below 1e-7, which means
                    // the reaction there has used it up.
                    if (labFromShaoBei.chemContainer.yp_mol[labFromShaoBei.chemContainer.GetYPIndex("YP_aK_clo3")] < 1e-7f)
                    {
                        TestState = 1;
                    }
                }
                break;
            case 1:
                {
                    if (labFromShaoBei != null && labToShaoBei != null)
                    {
                        // Whichever of the pair has isTalmeRel set is treated as the source, so a
                        // pour back in the other direction swaps the roles.
                        if (labToShaoBei.labRongQi.isTalmeRel == true)
                        {
                            LabObjectChem labTemp = labFromShaoBei;
                            labFromShaoBei = labToShaoBei;
                            labToShaoBei = labTemp;
                        }
                        // Transfer only runs while the source shows precipitate particles, is
                        // flagged isTalmeRel, and LvZhi holds no "YP_aGa_h2o" yet.
                        if (labFromShaoBei.labRongQi.psChenDianTypeA.particleCount > 0
                            && labFromShaoBei.labRongQi.isTalmeRel == true
                            && LabLvZhi.chemContainer.GetYPIndex("YP_aGa_h2o") == -1)
                        {
                            // isFirstCount is set true in Start, so fInitAlAmount records the
                            // source's starting amount on the first pouring frame, and the
                            // half-amount check below compares against it.
                            if (isFirstCount == true)
                            {
                                fInitAlAmount = labFromShaoBei.chemContainer.yp_mol[labFromShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4")];
                                isFirstCount = false;
                            }
                            // The transfer is 0.0001 per frame and stops at half the starting
                            // amount. For example, with fInitAlAmount = 0.02, sending stops once
                            // the source drops to 0.01.
                            if (labFromShaoBei.chemContainer.yp_mol[labFromShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4")] > fInitAlAmount / 2f)
                            {
                                LabRongQi.SendYPBySymbol("YP_aa_MnO4", labFromShaoBei.chemContainer, labToShaoBei.chemContainer, 0.0001f, true);
                            }
                            if (labToShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4") != -1)
                            {
                                fNewLiquidNum = labToShaoBei.chemContainer.all_yeti_tiji;
                                if (fNewLiquidNum > fOldLiquidNum)
                                {
                                    // Each frame the target's volume rises, precipitate is added
                                    // at deltaTime*0.01, which is about 0.000167 at 60 fps.
                                    labToShaoBei.chemContainer.chendian_mol_add[labToShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4")] = Time.deltaTime * 0.01f;
                                }
                                fOldLiquidNum = fNewLiquidNum;
                            }
                            if (labFromShaoBei != null)
                            {
                                // Below 5 units of liquid, precipitate in either container is
                                // drained at a flat 0.01 per frame, not scaled by deltaTime.
                                if (labFromShaoBei.chemContainer.all_yeti_tiji < 5)
                                {
                                    if (labFromShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4") != -1
                                        && labFromShaoBei.labRongQi.psChenDianTypeA.particleCount > 0
                                        && labFromShaoBei.labRongQi.isTalmeRel == true)
                                    {
                                        labFromShaoBei.chemContainer.chendian_mol_reduce[labFromShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4")] = 0.01f;
                                    }
                                }
                            }
                            if (labToShaoBei != null)
                            {
                                if (labToShaoBei.chemContainer.all_yeti_tiji < 5)
                                {
                                    if (labToShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4") != -1
                                        && labToShaoBei.labRongQi.psChenDianTypeA.particleCount > 0
                                        && labToShaoBei.labRongQi.isTalmeRel == true)
                                    {
                                        labToShaoBei.chemContainer.chendian_mol_reduce[labToShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4")] = 0.01f;
                                    }
                                }
                            }
                        }
                    }
                    // Water reaching LvZhi ends pouring and moves the scene into the settling
                    // stage.
                    if (LabLvZhi.chemContainer.GetYPIndex("YP_aGa_h2o") != -1)
                    {
                        TestState = 2;
                    }
                }
                break;
            case 2:
                if (labFromShaoBei != null && labToShaoBei != null)
                {
                    // A low gravityModifier makes the remaining particles sink slowly while the
                    // precipitate is reduced at deltaTime*0.01.
                    labFromShaoBei.labRongQi.psChenDianTypeA.gravityModifier = 0.01f;
                    labFromShaoBei.chemContainer.chendian_mol_reduce[labFromShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4")] = Time.deltaTime * 0.01f;
                    // "YP_aMnO4_3_" is created on the first frame. After that it grows only while
                    // it is below half of fSolidProductAmount and liquid remains; for example,
                    // with fSolidProductAmount = 0.03 it stops at 0.015.
                    if (labFromShaoBei.chemContainer.GetYPIndex("YP_aMnO4_3_") == -1)
                    {
                        labFromShaoBei.chemContainer.AddYP("YP_aMnO4_3_", 0.01f * Time.deltaTime);
                    }
                    else if (labFromShaoBei.chemContainer.yp_mol[labFromShaoBei.chemContainer.GetYPIndex("YP_aMnO4_3_")] < fSolidProductAmount / 2f
                        && labFromShaoBei.chemContainer.all_yeti_tiji > 1e-7f)
                    {
                        labFromShaoBei.chemContainer.AddYP("YP_aMnO4_3_", 0.01f * Time.deltaTime);
                    }

                    // The target gets the same settling and product rules as the source.
                    labToShaoBei.labRongQi.psChenDianTypeA.gravityModifier = 0.01f;
                    labToShaoBei.chemContainer.chendian_mol_reduce[labToShaoBei.chemContainer.GetYPIndex("YP_aa_MnO4")] = Time.deltaTime * 0.01f;
                    if (labToShaoBei.chemContainer.GetYPIndex("YP_aMnO4_3_") == -1)
                    {
                        labToShaoBei.chemContainer.AddYP("YP_aMnO4_3_", 0.01f * Time.deltaTime);
                    }
                    else if (labToShaoBei.chemContainer.yp_mol[labToShaoBei.chemContainer.GetYPIndex("YP_aMnO4_3_")] < fSolidProductAmount / 2f
                        && labToShaoBei.chemContainer.all_yeti_tiji > 1e-7f)
                    {
                        labToShaoBei.chemContainer.AddYP("YP_aMnO4_3_", 0.01f * Time.deltaTime);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sorts one beaker into the source or target role and, while it is stirred, advances its
    /// reaction.
    /// </summary>
    private void showShaoBei(LabObjectChem labObjChem)
    {
        if (labObjChem.chemContainer.GetYPIndex("YP_aa_MnO4") != -1)
        {
            if (labObjChem.chemContainer.GetYPIndex("YP_aMnO4") != -1)
            {
                // The hint appears when "YP_aMnO4" exists but is nearly zero while "YP_aK_clo3"
                // remains. Setting isStartCount again on later frames does not reset the timer.
                if (labObjChem.chemContainer.yp_mol[labObjChem.chemContainer.GetYPIndex("YP_aMnO4")] < 1e-7f
                    && labObjChem.chemContainer.yp_mol[labObjChem.chemContainer.GetYPIndex("YP_aK_clo3")] > 0)
                {
                    Tishi.GetComponent<Text>().text = "锰酸钾为深绿色";
                    isStartCount = true;
                }
            }
            if (isStartCount == true)
            {
                fAppearTime += Time.deltaTime;
                if (fAppearTime >= 3)
                {
                    isStartCount = false;
                    // After 3 seconds the hint object is deactivated, and nothing here activates
                    // it again.
                    Tishi.SetActive(false);
                    fAppearTime = 0f;
                }
            }
            // Conversion needs "YP_aK_clo3" left and the "YP_aa_MnO4" amount above the shared
            // fSolidProductAmount.
            if (labObjChem.chemContainer.yp_mol[labObjChem.chemContainer.GetYPIndex("YP_aK_clo3")] > 0
                && labObjChem.chemContainer.yp_mol[labObjChem.chemContainer.GetYPIndex("YP_aa_MnO4")] - fSolidProductAmount > 0)
            {
                if (labObjChem.labRongQi.isJiaoBan == true)
                {
                    // Each stirred frame moves deltaTime*0.01 from "YP_aK_clo3" into "YP_aa_MnO4"
                    // precipitate and adds the same amount to the shared total.
                    fSolidProductAmount += Time.deltaTime * 0.01f;
                    labObjChem.chemContainer.AddYP("YP_aK_clo3", -Time.deltaTime * 0.01f);
                    labObjChem.chemContainer.chendian_mol_add[labObjChem.chemContainer.GetYPIndex("YP_aa_MnO4")] = Time.deltaTime * 0.01f;
                }
            }

            // A beaker becomes the source whenever it holds "YP_aa_MnO4", even if it is not being
            // stirred.
            labFromShaoBei = labObjChem;
        }
        else if (labObjChem.chemContainer.GetYPIndex("YP_aK_clo3") == -1)
        {
            // Only beakers holding neither "YP_aa_MnO4" nor "YP_aK_clo3" can become the target.
            labToShaoBei = labObjChem;
        }
    }

    public void CXSY()
    {
        // Lab3D.Init1 runs before the reload, so that Start runs again and reseeds every
        // container.
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_024_S");
    }
}
