/*
 * Runs a Unity lab scene with two pourable containers (labH2O, labH2SO4) and two beakers, and
 * reacts each frame to pours into the first beaker. Start binds the four lab objects, trims their
 * menus and fills the two containers. Update casts a ray down from each container's pour point
 * while it is pouring. For labH2O, the share returned by UpdateH2SO4_ND decides whether liquid
 * moves into the second beaker or drains back out of it. For labH2SO4, the same share and the
 * horizontal pour offset choose which hint is shown. CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using vJiGl01UUJfXfNWas3;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class chm_chu_067_S : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector; Start finds the matching lab objects by comparing these
    /// references with each entry's gmeObj.
    /// </summary>
    public GameObject gmeH2SO4, gmeH2O, gmeShaoBei_1, gmeShaoBei_2;
    /// <summary>
    /// Set only in Start; if an assigned object has no matching entry in Lab3D.labObjs, its field
    /// stays null and later use throws.
    /// </summary>
    LabObjectChem labH2SO4, labH2O, labShaoBei_1, labShaoBei_2;
    public Text TiShi_text;
    public GameObject gmeBoLiBang;
    /// <summary>
    /// old_liquid is beaker 1's liquidV recorded on the first frame a labH2O pour hits a beaker; 0
    /// means no baseline yet.
    /// </summary>
    private float old_h2o_shaobei, old_liquid;
    // Start is called before the first frame update
    void Start()
    {
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93656);
        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93682);
        Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93698);

        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93784);
      
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255, 80.0f / 255, 80.0f / 255);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        
        ((TiShi_text.transform.parent.parent) as RectTransform).gameObject.SetActive(false);

        // Entries whose gmeObj matches none of the four objects are ignored.
        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeH2SO4)
            {
                labH2SO4 = labObj as LabObjectChem;
            }else if(labObj.gmeObj == gmeH2O)
            {
                labH2O = labObj as LabObjectChem;
            }else if(labObj.gmeObj == gmeShaoBei_1)
            {
                labShaoBei_1 = labObj as LabObjectChem;
                labShaoBei_1.isMenuEnable = false;
            }else if(labObj.gmeObj == gmeShaoBei_2)
            {
                labShaoBei_2 = labObj as LabObjectChem;
                labShaoBei_2.isMenuEnable = false;
            }
        }
        // Only menu entries from index 2 upward are set to 0; the first two keep their state.
        for(int i = 2; i < labH2SO4.labMenu.iCount; i++)
        {
            labH2SO4.labMenu.iMenuState[i] = 0;
        }

        for(int i = 2; i < labH2O.labMenu.iCount; i++)
        {
            labH2O.labMenu.iMenuState[i] = 0;
        }

        // Both containers get 100 ml of the same substance; labH2SO4 also gets 9.2 of the
        // substance whose share UpdateH2SO4_ND measures.
        labH2O.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 100);
        labH2SO4.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 100);
        labH2SO4.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 9.2f);
        labH2SO4.labRongQi.speedXiShuQD = 5;
        Lab3D.mouseState = MouseState.None;
    }

    // Update is called once per frame
    void Update()
    {
        float h2so4_nd = 0.0f;
        // Runs only while labH2O is releasing (isTalmeRel) and still holds liquid.
        if (labH2O.labRongQi.isTalmeRel && labH2O.chemContainer.liquidV > 0)
        {
            Vector3 tmpQD = labH2O.gmeObj.transform.TransformPoint(labH2O.labRongQi.talmeRelPoint);
            Ray R = new Ray(tmpQD, Vector3.down);
            RaycastHit hitInfo;
            int HashMask = 1 << LayerMask.NameToLayer("shaoBei"); // 只检测shaoBei层
            // Rays up to 0.5 units long hit only objects on the shaoBei layer.
            if (Physics.Raycast(R, out hitInfo, 0.5f, HashMask))
            {
                // If beaker 1 is empty, the baseline stays 0 and is read again on every frame.
                if (old_liquid == 0f)
                {
                    old_liquid = labShaoBei_1.chemContainer.liquidV;
                }
                if (Lab3D.GetRootGameObjectFormChild(hitInfo.transform.gameObject, 1).name == gmeShaoBei_1.name)
                {
                    // The amount sent is what beaker 1 gained since the pour began: a baseline of
                    // 30 and a current 35 move 5 to beaker 2.
                    if (UpdateH2SO4_ND(labShaoBei_1) > 0.8f)
                    {
                        LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labShaoBei_1.chemContainer, labShaoBei_2.chemContainer, labShaoBei_1.chemContainer.liquidV - old_liquid);
                        // Keeps beaker 2 at its own x, 0.002 below beaker 1's liquid surface, with
                        // z at 0.
                        labShaoBei_2.gmeObj.transform.position = new Vector3(gmeShaoBei_2.transform.position.x, (gmeShaoBei_1.transform.position.y + labShaoBei_1.labRongQi.liquidHeight) - 0.002f, 0);
                        labShaoBei_2.chemContainer.wendu = 100;
                        ((TiShi_text.transform.parent.parent) as RectTransform).gameObject.SetActive(true);
                        TiShi_text.text = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93800);
                        // Moves labH2O by 0.05 in x and y on every frame this branch runs.
                        labH2O.gmeObj.transform.position += new Vector3(0.05f, 0.05f, 0);
                    }
                    else
                    {
                        labShaoBei_2.gmeObj.transform.position = new Vector3(gmeShaoBei_2.transform.position.x, (gmeShaoBei_1.transform.position.y + labShaoBei_1.labRongQi.liquidHeight) - 0.002f, 0);
                        labShaoBei_2.chemContainer.wendu = 20;
                        // Above 4, a deltaTime share drains per frame (10 × 0.02 = 0.2); at 4 or
                        // less, everything left moves at once.
                        if (labShaoBei_2.chemContainer.liquidV > 4)
                        {
                            LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labShaoBei_2.chemContainer, labShaoBei_1.chemContainer, labShaoBei_2.chemContainer.liquidV * Time.deltaTime);
                        }
                        else if (labShaoBei_2.chemContainer.liquidV > 0)
                        {
                            LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labShaoBei_2.chemContainer, labShaoBei_1.chemContainer, labShaoBei_2.chemContainer.liquidV);
                        }
                    }
                }
            }
            else
            {
                // A missed ray clears the baseline so the next pour records a new one.
                old_liquid = 0f;
            }
        }

        if (labH2SO4.labRongQi.isTalmeRel && labH2SO4.chemContainer.liquidV > 0)
        {
            Vector3 tmpQD = labH2SO4.gmeObj.transform.TransformPoint(labH2SO4.labRongQi.talmeRelPoint);
            Ray R = new Ray(tmpQD, Vector3.down);
            RaycastHit hitInfo;
            int HashMask = 1 << LayerMask.NameToLayer("shaoBei"); // 只检测shaoBei层
            if (Physics.Raycast(R, out hitInfo, 0.5f, HashMask))
            {
                h2so4_nd = UpdateH2SO4_ND(labShaoBei_1);
                // Compares how far the pour point lies right of beaker 1's position with 0.027.
                if (tmpQD.x - gmeShaoBei_1.transform.position.x > 0.027f)
                {
                    // Hint 93900 shows only when the share is below 0.85 and beaker 1 holds more
                    // than 2; otherwise the hint panel is hidden.
                    if (h2so4_nd < 0.85 && labShaoBei_1.chemContainer.liquidV > 2)
                    {
                        TiShi_text.text = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93900);
                        ((TiShi_text.transform.parent.parent) as RectTransform).gameObject.SetActive(true);
                    }
                    else
                    {
                        ((TiShi_text.transform.parent.parent) as RectTransform).gameObject.SetActive(false);
                    }
                }
                else
                {
                    TiShi_text.text = DyyVDbaRvM1YfIq9il.KX0HrYNeb(93938);
                    ((TiShi_text.transform.parent.parent) as RectTransform).gameObject.SetActive(true);
                }
            }
            else if (labH2O.gmeObj.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
            {
                ((TiShi_text.transform.parent.parent) as RectTransform).gameObject.SetActive(false);
            }
        }

        // Beaker 2 at wendu 100 loses 2 per second into a null destination until it is empty.
        if (labShaoBei_2.chemContainer.liquidV > 0 && labShaoBei_2.chemContainer.wendu == 100)
        {
            LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labShaoBei_2.chemContainer, null, 2 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Takes yp_zhiliang of the first yp entry with the looked-up symbol and divides it by
    /// all_zhi_liang; 9 of a total of 10 gives 0.9, and no match gives 0.
    /// </summary>
    private float UpdateH2SO4_ND(LabObjectChem tmplabObj)
    {
        float NaCl_zhiliang = 0;
        for(int i = 0; i < tmplabObj.chemContainer.yp.Count; i++)
        {
            if (tmplabObj.chemContainer.yp[i].symbol == DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386))
            {
                NaCl_zhiliang = tmplabObj.chemContainer.yp_zhiliang[i];
                break;
            }
        }
        return NaCl_zhiliang / tmplabObj.chemContainer.all_zhi_liang;
    }

    /// <summary>
    /// Clears links and calls Lab3D.Init1 before reloading the scene under the same name Start
    /// assigns to currentSceneName.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(DyyVDbaRvM1YfIq9il.KX0HrYNeb(93656));
    }
}
