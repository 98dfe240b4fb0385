/*
 * Runs one staged lab scene on top of the shared Lab3D framework. Awake loads the scene's language
 * table and resets a static flag. Start binds the inspector objects to their LabObject entries,
 * fills the containers and trims their menus. Each frame, Update moves stepNum from 0 to 3 as
 * links, isCaiJian flags, liquid volumes and masses meet each stage's test, and shows that stage's
 * prompt. LateUpdate tints the beaker. Step_2 and Step_3 are button handlers that reset the scene
 * to the state of stage 2 or 4; they act only after PointDown has recorded the same button on
 * press.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

    /// <summary>
    /// Shared state: stepNum and hasMeiTiaoInLvZhi gate the stages, and every lab… field below is
    /// filled once in Start by matching Lab3D.labObjs against the inspector GameObjects.
    /// </summary>
    public class chm_gao_058_S : MonoBehaviour
    {
        public GameObject gmeGuangKouPing_1;
        public GameObject gmeGuangKouPing_2;
        public GameObject gmeGuangKouPing_3;
        public GameObject gmeShoaBei;
        public GameObject gmeShiJiPing;
        public GameObject gmeYanBo;
        public GameObject tiejiaTai;

        /// <summary>
        /// Wrappers for the inspector objects, found in Start by comparing each LabObject's gmeObj
        /// by reference; they stay null if no entry matches.
        /// </summary>
        LabObjectChem labGuangKouPing_1;
        LabObjectChem labGuangKouPing_2;
        LabObjectChem labGuangKouPing_3;
        LabObjectChem labShiJiPing;
        LabObjectChem labYanBo;
        LabObjectChem labShaoBei;

        public GameObject lvzhi_1;
        public GameObject lvzhi_2;
        public GameObject lvzhiFenCeng_1;
        public GameObject lvzhiFenCeng_2;

        public GameObject smallQuan;
        public GameObject meiTiao;
        public GameObject gmeJianDao;

        public GameObject gmeMuTiao;
        LabObject labMuTiao;

        LabObjectChem lablvzhi_1;
        LabObjectChem lablvzhi_2;
        LabObjectChem lablvzhiFenCeng_1;
        LabObjectChem lablvzhiFenCeng_2;

        /// <summary>
        /// Stage index, 0 to 3. Update only moves it forward one stage at a time, while Step_2 sets
        /// it to 1 and Step_3 sets it to 3 directly. It also picks the prompt shown every frame.
        /// </summary>
        public int stepNum;

        public GameObject lvzhiPian_1;
        public GameObject lvzhiPian_2;
        public GameObject lvzhiPian_3;
        /// <summary>
        /// One slot per lvzhiPian object; isQinDao[i] records that slot i has held solid volume, so
        /// its removal is scheduled only once.
        /// </summary>
        LabObjectChem[] lablvzhiPian = new LabObjectChem[3];
        bool[] isQinDao = new bool[3];

        public GameObject gmeYouMa;

        Material materialShaoBei;
        float lastV_ShaoBei;

        /// <summary>
        /// While either system is playing, Step_2 and Step_3 return without doing anything.
        /// </summary>
        ParticleSystem psFlare_LvZhi1;
        ParticleSystem psFlare_LvZhi2;
        /// <summary>
        /// Static, so it keeps its value across scene loads such as the reload in CSXY; Awake
        /// clears it each time. Update requires it to be true before leaving stage 2.
        /// </summary>
        public static bool hasMeiTiaoInLvZhi;
        public GameObject buttonCXSY;



        /// <summary>
        /// Prompt titles and bodies for stages 0 to 3, read from Lab3D.languagesDic in Start and
        /// passed to ShowMessage by Update.
        /// </summary>
        string step1;
        string content1;
        string step2;
        string content2;
        string step3;
        string content3;
        string step4;
        string content4;
        public Text textTiaoBu1;
        public Text textTiaoBu2;
        public Text textTiaoBu3;
        /// <summary>
        /// Button under the pointer at press time, set by PointDown. Step_2 and Step_3 compare it
        /// with the button selected at release.
        /// </summary>
        GameObject buttonDown;

        void Awake()
        {
            // The language table must be loaded before Start reads Lab3D.languagesDic.
            Lab3D.LoadLanguages(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9666));
            Lab3D.environmentQiTi = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(12386);
            hasMeiTiaoInLvZhi = false;
        }

        IEnumerator ChangeViewPos()
        {
            yield return new WaitForSeconds(0.1f);
        }

        void Start()
        {
            // These values use the "1" slot of the labScene settings, which matches the index 1
            // passed to initCamrea below.
            Lab3D.labScene.initCameraPosition1 = new Vector3(-0.07f, 0.38f, -0.78f);
            Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.07f, 0.28f, 0f);

            Lab3D.labScene.initfieldOfView1 = 60;
            Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
            // The camera is found by name, so this line fails if no object with that name has a
            // Camera component.
            Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

            Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9666);
            Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121842);
            Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121854);
            Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121940);
            buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

            // Each LabObject is matched against the fields in the order of this chain, and only
            // the first matching branch runs.
            foreach (LabObject labObj in Lab3D.labObjs)
            {
                if (labObj.gmeObj == gmeGuangKouPing_1)
                {
                    labGuangKouPing_1 = labObj as LabObjectChem;
                    // The three bottles start with fixed amounts. Update later looks up these same
                    // substance keys in other containers to decide when a stage is done.
                    labGuangKouPing_1.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(95964), 1.5f);
                    labGuangKouPing_1.isMenuEnable = false;
                }
                else if (labObj.gmeObj == gmeGuangKouPing_2)
                {
                    labGuangKouPing_2 = labObj as LabObjectChem;
                    labGuangKouPing_2.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(47412), 5f);
                    labGuangKouPing_2.isMenuEnable = false;
                }
                else if (labObj.gmeObj == gmeGuangKouPing_3)
                {
                    labGuangKouPing_3 = labObj as LabObjectChem;
                    labGuangKouPing_3.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(86314), 1f);
                    labGuangKouPing_3.isMenuEnable = false;
                }
                else if (labObj.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604)))
                {
                    labObj.isMenuEnable = false;
                }
                else if (labObj.gmeObj == gmeShiJiPing)
                {
                    labShiJiPing = labObj as LabObjectChem;
                    labShiJiPing.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2.5f);
                }
                else if (labObj.gmeObj == gmeYanBo)
                {
                    labYanBo = labObj as LabObjectChem;
                    labYanBo.isMenuEnable = false;
                }
                else if (labObj.gmeObj == gmeShoaBei)
                {
                    labShaoBei = labObj as LabObjectChem;
                    // Starting at index 2 keeps the first two menu entries in their current state
                    // and sets every later one to 0.
                    for (int i = 2; i < labShaoBei.labMenu.iCount; i++)
                    {
                        labShaoBei.labMenu.iMenuState[i] = 0;
                    }
                }
                else if (labObj.gmeObj == tiejiaTai)
                {
                    // intDates slots 0 to 2 are set to 0, 1 and 0 for the stand object. Their
                    // meaning is decided by the code that reads them.
                    labObj.intDates[0] = 0;
                    labObj.intDates[1] = 1;
                    labObj.intDates[2] = 0;
                    labObj.isMenuEnable = false;
                }
                else if (labObj.gmeObj == lvzhi_1)
                {
                    lablvzhi_1 = labObj as LabObjectChem;
                    // The flare systems are taken from the helper components on the two objects,
                    // and the Step buttons check them later.
                    psFlare_LvZhi1 = lvzhi_1.GetComponent<chm_gao_058_LvZhi>().gmeFlare.GetComponent<ParticleSystem>();
                }
                else if (labObj.gmeObj == lvzhi_2)
                {
                    lablvzhi_2 = labObj as LabObjectChem;
                    psFlare_LvZhi2 = lvzhi_2.GetComponent<chm_gao_058_LvZhi_2>().gmeFlare.GetComponent<ParticleSystem>();
                }
                else if (labObj.gmeObj == lvzhiFenCeng_1)
                {
                    lablvzhiFenCeng_1 = labObj as LabObjectChem;
                }
                else if (labObj.gmeObj == lvzhiFenCeng_2)
                {
                    lablvzhiFenCeng_2 = labObj as LabObjectChem;
                }
                else if (labObj.gmeObj == lvzhiPian_1)
                {
                    lablvzhiPian[0] = labObj as LabObjectChem;
                    for (int i = 2; i < lablvzhiPian[0].labMenu.iCount; i++)
                    {
                        lablvzhiPian[0].labMenu.iMenuState[i] = 0;
                    }
                }
                else if (labObj.gmeObj == lvzhiPian_2)
                {
                    lablvzhiPian[1] = labObj as LabObjectChem;
                    for (int i = 2; i < lablvzhiPian[1].labMenu.iCount; i++)
                    {
                        lablvzhiPian[1].labMenu.iMenuState[i] = 0;
                    }
                }
                else if (labObj.gmeObj == lvzhiPian_3)
                {
                    lablvzhiPian[2] = labObj as LabObjectChem;
                    for (int i = 2; i < lablvzhiPian[2].labMenu.iCount; i++)
                    {
                        lablvzhiPian[2].labMenu.iMenuState[i] = 0;
                    }
                }
                else if (labObj.gmeObj == gmeMuTiao)
                {
                    labMuTiao = labObj;
                    // Only the first menu entry is hidden; the rest of this object's menu is left
                    // as it is.
                    labMuTiao.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                }
            }

            // Reading Renderer.material gives this renderer its own material instance, so the
            // tinting in LateUpdate affects only this beaker.
            materialShaoBei = Lab3D.GetChildGameObjectByName(labShaoBei.gmeObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980)).GetComponent<MeshRenderer>().material;

            for (int i = 0; i < isQinDao.Length; i++)
            {
                isQinDao[i] = false;
            }

            Lab3D.mouseState = MouseState.None;

            // Every text is looked up by key in languagesDic, which throws if a key is missing
            // from the loaded language table.
            buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];

            step1 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106976)];
            content1 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106906)];
            step2 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106988)];
            content2 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106920)];
            step3 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107000)];
            content3 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106934)];
            step4 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107012)];
            content4 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106948)];

            textTiaoBu1.text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121952)];
            textTiaoBu2.text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121966)];
            textTiaoBu3.text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121980)];
        }

        void LateUpdate()
        {
            // The tint is left unchanged while the beaker's labRongQi reports isJiaoBan.
            if (labShaoBei.labRongQi.isJiaoBan)
            {
                return;
            }
            // Walking backwards lets RemoveAt drop an entry without skipping the next one. The
            // last entry whose wutai matches the string and still has positive moles sets the
            // tint, and the loop stops there. Matching entries with zero or fewer moles are
            // removed along the way, so if none remain, the color stays as it was.
            for (int i = labShaoBei.chemContainer.yp.Count - 1; i >= 0; i--)
            {
                if (labShaoBei.chemContainer.yp[i].wutai == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(26180))
                {
                    if (labShaoBei.chemContainer.yp_mol[i] > 0)
                    {
                        materialShaoBei.color = new Color(labShaoBei.chemContainer.yp[i].color_R, labShaoBei.chemContainer.yp[i].color_G, labShaoBei.chemContainer.yp[i].color_B, labShaoBei.chemContainer.yp[i].color_A);
                        break;
                    }
                    else
                    {
                        labShaoBei.chemContainer.yp.RemoveAt(i);
                    }
                }
            }
        }

        void Update()
        {
            // If a container holds more than one layer entry, every layer whose name differs from
            // the given string is hidden. A single layer is always left visible.
            if (lablvzhi_1.chemContainer.fcs.Count > 1)
            {
                for (int i = 0; i < lablvzhi_1.chemContainer.fcs.Count; i++)
                {
                    if (lablvzhi_1.chemContainer.fcs[i].name != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121994))
                    {
                        lablvzhi_1.chemContainer.fcs[i].canBeShow = false;
                    }
                }
            }
            if (lablvzhi_2.chemContainer.fcs.Count > 1)
            {
                for (int i = 0; i < lablvzhi_2.chemContainer.fcs.Count; i++)
                {
                    if (lablvzhi_2.chemContainer.fcs[i].name != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121994))
                    {
                        lablvzhi_2.chemContainer.fcs[i].canBeShow = false;
                    }
                }
            }

            // The beaker's gravity is switched off only inside a window around lvzhi_1, and only
            // once lvzhi_2 is linked or a stage has been passed. Example: dx = 0.1 and dy = 0.05
            // fall inside (0, 0.15) and (-0.04, 0.2), so gravity is off; dx = 0.2 turns it back
            // on.
            if ((lvzhi_2 != null && lablvzhi_2.linkedBys.Count > 0) || stepNum > 0)
            {
                // Compares gmeObj with null, so the window test is skipped once that object is
                // gone and gravity stays on.
                if (lablvzhi_1.gmeObj != null)
                {
                    float dx = gmeShoaBei.transform.position.x - lablvzhi_1.gmeObj.transform.position.x;
                    float dy = gmeShoaBei.transform.position.y - lablvzhi_1.gmeObj.transform.position.y;
                    if (dx > 0 && dx < 0.15 && dy > -0.04 && dy < 0.2)
                    {
                        labShaoBei.isUseGravity = false;
                    }
                    else
                    {
                        labShaoBei.isUseGravity = true;
                    }
                }
                else
                {
                    labShaoBei.isUseGravity = true;
                }
            }
            else
            {
                labShaoBei.isUseGravity = true;
            }

            // A piece is marked when it holds any solid. It is removed only later, once it is
            // empty again and sits on the named layer. Clearing the flag right after starting
            // deleteObj keeps the same object from getting more than one coroutine.
            for (int i = 0; i < lablvzhiPian.Length; i++)
            {
                if (lablvzhiPian[i].chemContainer.all_guti_tiji > 0)
                {
                    isQinDao[i] = true;
                }
                else if (isQinDao[i] && lablvzhiPian[i].gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2870)))
                {
                    base.StartCoroutine(deleteObj(lablvzhiPian[i].gmeObj));
                    isQinDao[i] = false;
                }
            }

            if (stepNum == 0)
            {
                // Stage 0 is checked only while both objects exist and both first children are
                // active.
                if (lvzhi_1 != null && lvzhi_2 != null && lvzhi_1.transform.GetChild(0).gameObject.activeSelf && lvzhi_2.transform.GetChild(0).gameObject.activeSelf)
                {
                    // This warning is requested on every frame the condition holds: lvzhi_2 is
                    // linked by something and neither object holds any liquid.
                    if (lablvzhi_2.linkedBys.Count > 0 && lablvzhi_2.labRongQi.liquidV <= 0 && lablvzhi_1.labRongQi.liquidV <= 0)
                    {
                        WaringMessage._instance.ShowWarningMesssage(Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122022)], 0, 3);
                    }
                    // To pass stage 0, lvzhi_2 must be linked by something and link to more than
                    // one object, at least one of the two must have isCaiJian set, and at least
                    // one must hold liquid.
                    if (lablvzhi_2.linkedBys.Count > 0 && lablvzhi_2.linkedTos.Count > 1
                        && (lvzhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian || lvzhi_2.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                        && (lablvzhi_1.labRongQi.liquidV > 0 || lablvzhi_2.labRongQi.liquidV > 0))
                    {
                        stepNum = 1;
                    }
                }
            }
            else if (stepNum == 1)
            {
                // labCheck picks the container to test. If lvzhi_2 is linked, it is lvzhi_2 when
                // lvzhi_1 exists and is cut, and lvzhi_1 otherwise. If nothing is linked, it is
                // whichever of the two is the only one left. If both still exist with no link, it
                // stays null and the stage waits.
                LabObjectChem labCheck = null;
                if (lablvzhi_2.linkedBys.Count > 0)
                {
                    if (lvzhi_1 != null && lvzhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                    {
                        labCheck = lablvzhi_2;
                    }
                    else
                    {
                        labCheck = lablvzhi_1;
                    }
                }
                else if (lvzhi_1 != null)
                {
                    if (lvzhi_2 == null)
                    {
                        labCheck = lablvzhi_1;
                    }
                }
                else if (lvzhi_2 != null)
                {
                    labCheck = lablvzhi_2;
                }

                if (labCheck != null)
                {
                    // GetYPIndex returns -1 when the substance is absent. The stage passes only
                    // when both substances put in the bottles in Start are present here with
                    // positive mass.
                    int index1 = labCheck.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(47412));
                    int index2 = labCheck.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(95964));
                    if (index1 > -1 && index2 > -1 && labCheck.chemContainer.yp_zhiliang[index1] > 0 && labCheck.chemContainer.yp_zhiliang[index2] > 0)
                    {
                        stepNum = 2;
                    }
                }
            }
            else if (stepNum == 2)
            {
                // The layer object is chosen with the same rules as labCheck in stage 1, but it is
                // the layer object belonging to the chosen side.
                LabObjectChem labFenCeng = null;
                if (lablvzhi_2.linkedBys.Count > 0)
                {
                    if (lvzhi_1 != null && lvzhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                    {
                        labFenCeng = lablvzhiFenCeng_2;
                    }
                    else
                    {
                        labFenCeng = lablvzhiFenCeng_1;
                    }
                }
                else if (lvzhi_1 != null)
                {
                    if (lvzhi_2 == null)
                    {
                        labFenCeng = lablvzhiFenCeng_1;
                    }
                }
                else if (lvzhi_2 != null)
                {
                    labFenCeng = lablvzhiFenCeng_2;
                }

                if (labFenCeng != null)
                {
                    int index3 = labFenCeng.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(86314));
                    // Stage 2 needs a positive mass of the substance from the third bottle and the
                    // static flag, which this class only resets and never sets.
                    if (index3 > -1 && labFenCeng.chemContainer.yp_zhiliang[index3] > 0 && hasMeiTiaoInLvZhi)
                    {
                        stepNum = 3;
                    }
                }
            }

            // The prompt is sent on every frame, after any stage change made above, so it shows
            // the new stage right away.
            if (stepNum == 0)
            {
                _MessageTiShi_S._instance.ShowMessage(step1, content1);
            }
            else if (stepNum == 1)
            {
                _MessageTiShi_S._instance.ShowMessage(step2, content2);
            }
            else if (stepNum == 2)
            {
                _MessageTiShi_S._instance.ShowMessage(step3, content3);
            }
            else if (stepNum == 3)
            {
                _MessageTiShi_S._instance.ShowMessage(step4, content4);
            }
        }

        void YouMaCtr()
        {
            // Only acts when the object is on the named layer and no mouse action is in progress.
            // It then snaps x to -0.005 when it lies between -0.016 and 0.007, or to 0.085 when it
            // is above 0.075.
            if (gmeYouMa.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
            {
                return;
            }
            if (Lab3D.mouseState != MouseState.None)
            {
                return;
            }
            if (gmeYouMa.transform.localPosition.x > -0.016f && gmeYouMa.transform.localPosition.x < 0.007f)
            {
                gmeYouMa.transform.localPosition = new Vector3(-0.005f, gmeYouMa.transform.localPosition.y, gmeYouMa.transform.localPosition.z);
            }
            else if (gmeYouMa.transform.localPosition.x > 0.075f)
            {
                gmeYouMa.transform.localPosition = new Vector3(0.085f, gmeYouMa.transform.localPosition.y, gmeYouMa.transform.localPosition.z);
            }
        }

        /// <summary>
        /// Links are removed and Lab3D is reinitialised before the scene is loaded again by name.
        /// The static fields of Lab3D outlive the load, and this class's own flag is cleared again
        /// in Awake.
        /// </summary>
        public void CSXY()
        {
            Lab3D.RemoveAllLinkeds();
            Lab3D.Init1();
            SceneManager.LoadScene(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122038));
        }

        public void Step_1()
        {

        }

        public void Step_2()
        {
            // Acts only when the release lands on the same button that PointDown recorded at
            // press, so a press that started elsewhere is ignored.
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            if (buttonDown != selected)
            {
                return;
            }
            if (lvzhi_1 == null && lvzhi_2 == null)
            {
                return;
            }
            // Nothing happens while an object with the given name exists in the scene. The same
            // object is destroyed near the end of this method.
            if (GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121700)))
            {
                return;
            }

            LabObjectChem labLvZhi;
            // Picks the object to keep. An uncut lvzhi_1 wins and lvzhi_2 is deleted. If lvzhi_1
            // is cut, an uncut lvzhi_2 is kept and lvzhi_1 deleted; if both are cut, nothing
            // happens. When only lvzhi_2 remains, it is used if it is uncut and its flare is idle.
            if (lvzhi_1 != null)
            {
                if (psFlare_LvZhi1.isPlaying)
                {
                    return;
                }
                if (!lvzhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                {
                    labLvZhi = lablvzhi_1;
                    Lab3D.DeleteLabObject(lablvzhi_2.name);
                    Lab3D.RemoveLinkTos(labLvZhi, true);
                }
                else
                {
                    if (lvzhi_2 == null || lvzhi_2.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                    {
                        return;
                    }
                    labLvZhi = lablvzhi_2;
                    Lab3D.DeleteLabObject(lablvzhi_1.name);
                }
                // After a delete, every link is dropped and then rebuilt for each remaining
                // LabObject, so no link keeps pointing at the deleted object.
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject item in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(item);
                }
            }
            else
            {
                if (lvzhi_2.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                {
                    return;
                }
                if (psFlare_LvZhi2.isPlaying)
                {
                    return;
                }
                labLvZhi = lablvzhi_2;
            }

            // The layer object is found as the child whose name starts with the prefix; it may be
            // null, and the clear below is then skipped.
            LabObjectChem labFenCeng = Lab3D.FindLabObjectByGameObject(Lab3D.GetChildGameObjectStartsWith(labLvZhi.gmeObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122064))) as LabObjectChem;
            labLvZhi.chemContainer.ClearYP();
            if (labFenCeng != null)
            {
                labFenCeng.chemContainer.ClearYP();
            }
            // The first child is turned on and the named child off, and the object is placed 0.08
            // right of and 0.02 below smallQuan.
            labLvZhi.gmeObj.transform.GetChild(0).gameObject.SetActive(true);
            labLvZhi.gmeObj.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121640)).gameObject.SetActive(false);
            labLvZhi.gmeObj.transform.position = smallQuan.transform.position + new Vector3(0.08f, -0.02f, 0f);

            // Every LabObject whose name starts with the prefix is deleted through Lab3D.
            for (int i = 0; i < Lab3D.labObjs.Count; i++)
            {
                if (Lab3D.labObjs[i].name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63338)))
                {
                    Lab3D.DeleteLabObject(Lab3D.labObjs[i].name);
                }
            }

            // The scissors' links are removed before they are parked far outside the view at
            // (1000, 100, 10).
            Lab3D.RemoveLinkTos(Lab3D.FindLabObjectByGameObject(gmeJianDao), true);
            gmeJianDao.transform.position = new Vector3(1000, 100, 10);
            GameObject.DestroyImmediate(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121700)));
            // Setting stage 1 means Update next waits for the two substances to appear in the
            // chosen container.
            stepNum = 1;
        }

        /// <summary>
        /// Same checks, choice of object and placement as Step_2, but it refills the containers and
        /// adds a new strip so the scene matches the last stage.
        /// </summary>
        public void Step_3()
        {
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            if (buttonDown != selected)
            {
                return;
            }
            if (lvzhi_1 == null && lvzhi_2 == null)
            {
                return;
            }
            if (GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121700)))
            {
                return;
            }

            LabObjectChem labLvZhi;
            if (lvzhi_1 != null)
            {
                if (psFlare_LvZhi1.isPlaying)
                {
                    return;
                }
                if (!lvzhi_1.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                {
                    labLvZhi = lablvzhi_1;
                    Lab3D.DeleteLabObject(lablvzhi_2.name);
                    Lab3D.RemoveLinkTos(labLvZhi, true);
                }
                else
                {
                    if (lvzhi_2 == null || lvzhi_2.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                    {
                        return;
                    }
                    labLvZhi = lablvzhi_2;
                    Lab3D.DeleteLabObject(lablvzhi_1.name);
                }
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject item in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(item);
                }
            }
            else
            {
                if (lvzhi_2.GetComponent<chm_gao_058_isCJ>().isCaiJian)
                {
                    return;
                }
                if (psFlare_LvZhi2.isPlaying)
                {
                    return;
                }
                labLvZhi = lablvzhi_2;
            }

            LabObjectChem labFenCeng = Lab3D.FindLabObjectByGameObject(Lab3D.GetChildGameObjectStartsWith(labLvZhi.gmeObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122064))) as LabObjectChem;
            labLvZhi.chemContainer.ClearYP();
            if (labFenCeng != null)
            {
                labFenCeng.chemContainer.ClearYP();
            }
            // After clearing, 4 g and 10 g of the two bottle substances go into the kept object,
            // and 3.4 ml of the third into its layer object if one was found.
            labLvZhi.chemContainer.AddYP_By_g(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(47412), 4);
            labLvZhi.chemContainer.AddYP_By_g(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(95964), 10);
            if (labFenCeng != null)
            {
                labFenCeng.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(86314), 3.4f);
            }
            labLvZhi.gmeObj.transform.GetChild(0).gameObject.SetActive(true);
            labLvZhi.gmeObj.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121640)).gameObject.SetActive(false);
            labLvZhi.gmeObj.transform.position = smallQuan.transform.position + new Vector3(0.08f, -0.02f, 0f);

            for (int i = 0; i < Lab3D.labObjs.Count; i++)
            {
                if (Lab3D.labObjs[i].name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63338)))
                {
                    Lab3D.DeleteLabObject(Lab3D.labObjs[i].name);
                }
            }

            // A strip is created from the meiTiao prefab, 0.03 to the right of the kept object,
            // and marked with isMoCa.
            GameObject gmeMeiTiao = Instantiate(meiTiao, labLvZhi.gmeObj.transform.position + new Vector3(0.03f, 0f), new Quaternion(0f, 0f, 180f, 1f));
            gmeMeiTiao.GetComponent<chm_gao_058_MeiTiao>().isMoCa = true;
            Lab3D.GetChildGameObjectByName(gmeMeiTiao, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(116572)).GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f);
            Lab3D.GetChildGameObjectByName(gmeMeiTiao, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(116572)).GetComponent<MeshRenderer>().material.color = Color.white;

            Lab3D.RemoveLinkTos(Lab3D.FindLabObjectByGameObject(gmeJianDao), true);
            gmeJianDao.transform.position = new Vector3(1000, 100, 10);
            // Called after the objects are created, moved and deleted, so the framework's player
            // state reflects the new set.
            Lab3D.UpdatePlayerAndPlayerControl();
            UnityEngine.Object.DestroyImmediate(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121700)));
            // Stage 3 is the last one; Update has no rule that moves past it, so only CSXY leads
            // on from here.
            stepNum = 3;
        }

        /// <summary>
        /// Hooked to button press. It records which button was pressed for the equality check in
        /// Step_2 and Step_3.
        /// </summary>
        public void PointDown()
        {
            buttonDown = EventSystem.current.currentSelectedGameObject;
        }

        /// <summary>
        /// Waits one second before deleting. If ShowLine is holding this object, it is released and
        /// its hit marker unparented first, so the marker is not deleted along with it.
        /// </summary>
        IEnumerator deleteObj(GameObject geObj)
        {
            yield return new WaitForSeconds(1);

            if (ShowLine.UseObj == geObj)
            {
                ShowLine.IsResUse = true;
                ShowLine.HitPos.transform.SetParent(null);
            }
            Lab3D.DeleteLabObject(geObj.name);
        }
    }
