/*
 * Sets up a chemistry lab scene and runs per-frame checks on its containers. Start configures the
 * camera and scene names, binds each LabObjectChem field to its GameObject, seeds water and
 * switches off most menu entries. Update then steps a state chain that trims the water in
 * gmeLiangTong to 47 and later to 25, sending the excess to gmeShaoBeiH2O. It also watches
 * gmeShaoBeiB and gmeShaoBeiC for one tipped over the other and settles that transfer at 23.5. The
 * Lab* fields filled in Start are read by Update and ShaoBeiPos, so Start must run before them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class chm_chu_062_S : MonoBehaviour
{
    public GameObject gmeShaoBeiA;
    public GameObject gmeShaoBeiB;
    public GameObject gmeShaoBeiH2O;
    /// <summary>
    /// Start positions of gmeShaoBeiH2O and gmeShaoBeiB, recorded in Start; ShaoBeiPos reuses the y
    /// and z of _ShaoBeiH2O when it moves that object.
    /// </summary>
    Vector3 _ShaoBeiH2O, _ShaoBeiB;
    public GameObject gmeLiangTong;
    public GameObject gmeShaoBeiC;
    public GameObject gmeGuangKouPing;
    public GameObject gmeXiKouPingA;
    public GameObject gmeXiKouPingB;
    public GameObject gmeYaoChi;
    public GameObject gmeYan;
    private LabObjectChem LabShaoBeiA;
    private LabObjectChem LabShaoBeiB;
    private LabObjectChem LabShaoBeiH2O;
    private LabObjectChem LabLiangTong;
    private LabObjectChem LabShaoBeiC;
    private LabObjectChem LabGuangKouPing;
    private LabObjectChem LabXiKouPingA;
    private LabObjectChem LabXiKouPingB;
    /// <summary>
    /// Holds gmeShaoBeiB at index 0 and gmeShaoBeiC at index 1, so the Update loop over h = 0..1
    /// checks both and _ShaoBeii indexes into it.
    /// </summary>
    private GameObject[] _gmeShaoBei = new GameObject[2];
    private int _ShaoBeii;
    /// <summary>
    /// Set once either entry of _gmeShaoBei holds water at 47; no shown code clears it, so the
    /// later checks keep running on every frame after that.
    /// </summary>
    private bool _CanBeQinDao;
    private bool isAdding;
    private float fAdded;
    /// <summary>
    /// Step of the LiangTong chain in Update: 1 trims to 47, 2 waits for empty, 3 trims to 25, 4
    /// ends it. At its default 0, the chain is skipped.
    /// </summary>
    private int state;
    /// <summary>
    /// Only the value 1 enables the _gmeShaoBei check at the end of Update, and reaching 2 there
    /// switches it off.
    /// </summary>
    private int StateShaoBei;
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = $"map_chem_index";
        Lab3D.currentSceneTitleName = $"";
        Lab3D.currentSceneNotesName = $"";
        Lab3D.titleNamePY = $"苯的取代反应";
        gmeYaoChi.SetActive(false);
        _ShaoBeiH2O = gmeShaoBeiH2O.transform.position;
        _ShaoBeiB = gmeShaoBeiB.transform.position;
        // Matches each lab object to a field by comparing its gmeObj reference, so a GameObject
        // that has no entry in Lab3D.labObjs leaves its field null.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShaoBeiA)
            {
                LabShaoBeiA = labObj as LabObjectChem;
                LabShaoBeiA.chemContainer.isDissolving = true;
                LabShaoBeiA.chemContainer.rongJieSpeed = 0.001f;
                LabShaoBeiA.labRongQi.speedXiShuQD = 4.5f;
            }
            if (labObj.gmeObj == gmeShaoBeiB)
            {
                LabShaoBeiB = labObj as LabObjectChem;
                LabShaoBeiB.chemContainer.isDissolving = true;
                LabShaoBeiB.chemContainer.rongJieSpeed = 0.001f;
                LabShaoBeiB.labRongQi.speedXiShuQD = 4.5f;
            }
            if (labObj.gmeObj == gmeShaoBeiH2O)
            {
                LabShaoBeiH2O = labObj as LabObjectChem;
                LabShaoBeiH2O.chemContainer.AddYP_By_g($"H2O", 90);
                LabShaoBeiH2O.labRongQi.speedXiShuQD = 4.5f;
            }
            if (labObj.gmeObj == gmeLiangTong)
            {
                LabLiangTong = labObj as LabObjectChem;
                // gmeLiangTong keeps menu entries 0 to 2, while the generic loop below clears from
                // index 2 and is skipped for it by the continue.
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = 0;
                }
            }
            if (labObj.gmeObj == gmeShaoBeiC)
            {
                LabShaoBeiC = labObj as LabObjectChem;
                LabShaoBeiC.chemContainer.isDissolving = true;
                LabShaoBeiC.chemContainer.rongJieSpeed = 0.001f;
                LabShaoBeiC.labRongQi.speedXiShuQD = 4.5f;
            }
            if (labObj.gmeObj == gmeGuangKouPing)
            {
                LabGuangKouPing = labObj as LabObjectChem;
                LabGuangKouPing.chemContainer.AddYP_By_g($"", 100);
            }
            if (labObj.gmeObj == gmeXiKouPingA)
            {
                LabXiKouPingA = labObj as LabObjectChem;
            }
            if (labObj.gmeObj == gmeXiKouPingB)
            {
                LabXiKouPingB = labObj as LabObjectChem;
            }
            // Objects whose menu is disabled are left untouched, so their iMenuState is never
            // reset here.
            if (!labObj.isMenuEnable)
            {
                continue;
            }
            if (labObj.gmeObj == gmeLiangTong)
            {
                continue;
            }
            for (int i = 2; i < labObj.labMenu.iCount; i++)
            {
                labObj.labMenu.iMenuState[i] = 0;
            }
        }
        // Filled after the loop because it only needs the public GameObject fields, not the lab
        // lookups.
        _gmeShaoBei[0] = gmeShaoBeiB;
        _gmeShaoBei[1] = gmeShaoBeiC;
    }
    void Update()
    {
        if (state == 1)
        {
            // Moves gmeShaoBeiH2O beside gmeLiangTong while the water there is over 47. Example:
            // at 50 the loop sends b = 3, and the state advances once the volume sits within 0.001
            // of 47.
            ShaoBeiPos(47);
            for (int a = 0; a < LabLiangTong.chemContainer.yp.Count; a++)
            {
                if (LabLiangTong.chemContainer.yp[a].symbol != $"H2O")
                {
                    continue;
                }
                if (LabLiangTong.chemContainer.yp_tiji[a] > 47)
                {
                    float b = LabLiangTong.chemContainer.yp_tiji[a] - 47;
                    LabRongQi.SendYaoPin($"NaCl", LabLiangTong.chemContainer, LabShaoBeiH2O.chemContainer, b);
                }
                else if (Mathf.Abs(LabLiangTong.chemContainer.yp_tiji[a] - 47) <= 0.001f)
                {
                    state = 2;
                }
            }
        }
        else if (state == 2)
        {
            for (int c = 0; c < LabLiangTong.chemContainer.yp.Count; c++)
            {
                if (LabLiangTong.chemContainer.yp[c].symbol != $"H2O")
                {
                    continue;
                }
                // This is an exact float comparison, so state 3 starts only once the H2O volume is
                // exactly 0.
                if (LabLiangTong.chemContainer.yp_tiji[c] == 0)
                {
                    state = 3;
                }
            }
        }
        else if (state == 3)
        {
            ShaoBeiPos(25);
            for (int d = 0; d < LabLiangTong.chemContainer.yp.Count; d++)
            {
                // If the entry matched by this symbol test still has more than 0.1, the method
                // returns here, which also skips the _gmeShaoBei check below for this frame.
                if (LabLiangTong.chemContainer.yp[d].symbol == $"")
                {
                    if (LabLiangTong.chemContainer.yp_tiji[d] > 0.1f)
                    {
                        return;
                    }
                }
                if (LabLiangTong.chemContainer.yp[d].symbol != $"H2O")
                {
                    continue;
                }
                // Same trimming as state 1 with a target of 25. Example: 27 sends f = 2.
                if (LabLiangTong.chemContainer.yp_tiji[d] > 25)
                {
                    float f = LabLiangTong.chemContainer.yp_tiji[d] - 25;
                    LabRongQi.SendYaoPin($"NaCl", LabLiangTong.chemContainer, LabShaoBeiH2O.chemContainer, f);
                }
                else if (Mathf.Abs(LabLiangTong.chemContainer.yp_tiji[d] - 25) <= 0.001f)
                {
                    state = 4;
                }
            }
        }
        if (StateShaoBei != 1)
        {
            return;
        }
        float g = 0;
        // If both containers hold 47, the later index (h = 1, gmeShaoBeiC) wins.
        for (int h = 0; h < 2; h++)
        {
            for (int i = 0; i < (Lab3D.FindLabObjectByGameObject(_gmeShaoBei[h]) as LabObjectChem).chemContainer.yp.Count; i++)
            {
                if ((Lab3D.FindLabObjectByGameObject(_gmeShaoBei[h]) as LabObjectChem).chemContainer.yp[i].symbol != $"H2O")
                {
                    continue;
                }
                if (Mathf.Abs((Lab3D.FindLabObjectByGameObject(_gmeShaoBei[h]) as LabObjectChem).chemContainer.yp_tiji[i] - 47) <= 0.001f)
                {
                    _CanBeQinDao = true;
                    _ShaoBeii = h;
                }
            }
        }
        if (!_CanBeQinDao)
        {
            return;
        }
        // labTarget is the container found below labShaoBei by raycast. The step goes on only when
        // that hit object is gmeShaoBeiB or gmeShaoBeiC.
        LabObjectChem labShaoBei = Lab3D.FindLabObjectByGameObject(_gmeShaoBei[_ShaoBeii]) as LabObjectChem;
        LabObjectChem labTarget = TmpLab(labShaoBei);
        bool isOverShaoBei = false;
        if (TmpGme(labShaoBei) == _gmeShaoBei[0] || TmpGme(labShaoBei) == _gmeShaoBei[1])
        {
            isOverShaoBei = true;
        }
        if (!isOverShaoBei)
        {
            return;
        }
        // If several H2O entries exist, g keeps the volume of the last one.
        for (int n = 0; n < labShaoBei.chemContainer.yp.Count; n++)
        {
            if (labShaoBei.chemContainer.yp[n].symbol == $"H2O")
            {
                g = labShaoBei.chemContainer.yp_tiji[n];
            }
        }
        // Once the tipped container's water drops below 23.5, the shortfall is passed to
        // SendYaoPin. Example: g = 22 gives o = 1.5. labTarget is the first container argument and
        // labShaoBei the second, the same order as LiangTong and gmeShaoBeiH2O above.
        if (g < 23.5f)
        {
            float o = 23.5f - g;
            if (labShaoBei != null && labTarget != null)
            {
                LabRongQi.SendYaoPin($"NaCl", labTarget.chemContainer, labShaoBei.chemContainer, o);
            }
            // Parks the tipped container 0.127 along x from the container below it, at y 0 with
            // its own z. StateShaoBei = 2 then stops this block.
            _gmeShaoBei[_ShaoBeii].transform.position = new Vector3(TmpGme(labShaoBei).transform.position.x + 0.127f, 0, _gmeShaoBei[_ShaoBeii].transform.position.z);
            StateShaoBei = 2;
        }
    }
    /// <summary>
    /// Shows gmeYaoChi, raises isAdding with fAdded cleared, and sets Lab3D.isMouseCtrlButton.
    /// </summary>
    public void OnButtonAdd3gNaClDown()
    {
        gmeYaoChi.SetActive(true);
        isAdding = true;
        fAdded = 0;
        Lab3D.isMouseCtrlButton = true;
    }
    public void CXSY()
    {
        // Clears links and resets Lab3D state before reloading the index scene, so the new scene
        // does not inherit this one's objects.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene($"map_chem_index");
    }
    /// <summary>
    /// Compares yp_zhiliang against the limit, while Update compares yp_tiji. While an H2O entry
    /// exceeds it, this moves gmeShaoBeiH2O next to gmeLiangTong and clears its isTalmeRel and
    /// isDaoZhi flags. It also requests a full redraw and hides the menu, which takes effect on
    /// every frame the condition holds.
    /// </summary>
    private void ShaoBeiPos(float zhiliang)
    {
        for (int i = 0; i < LabLiangTong.chemContainer.yp.Count; i++)
        {
            if (LabLiangTong.chemContainer.yp_zhiliang[i] > zhiliang)
            {
                if (LabLiangTong.chemContainer.yp[i].symbol == $"H2O")
                {
                    gmeShaoBeiH2O.transform.position = new Vector3(gmeLiangTong.transform.position.x + 0.127f, _ShaoBeiH2O.y, _ShaoBeiH2O.z);
                    LabLiangTong.labRongQi.isTalmeRel = false;
                    LabLiangTong.labRongQi.isDaoZhi = false;
                    LabLiangTong.labRongQi.isReDrawAll = true;
                    LabLiangTong.labMenu.isShowing = false;
                }
            }
        }
    }
    /// <summary>
    /// Returns the upright lab object under labObj's talmeRelPoint, or null. It acts only when
    /// iPlayStation is 1 and labObj has isTalmeRel set without isMiFeng. The ray is cast 0.5
    /// downward on the "shaobei" layer, and a hit is skipped when its root name equals labObj's own
    /// name. The hit object must not have isTalmeRel or isMiFeng set. DeltaAngle keeps its z tilt
    /// under 1 degree either way, so 359 reads as -1.
    /// </summary>
    private LabObjectChem TmpLab(LabObjectChem labObj)
    {
        RaycastHit hit;
        if (Lab3D.iPlayStation == 1)
        {
            if (labObj.labRongQi.isTalmeRel)
            {
                if (!labObj.chemContainer.isMiFeng)
                {
                    Vector3 talmeRelPingGaiPos = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
                    Ray ray = new Ray(talmeRelPingGaiPos, Vector3.down);
                    int layerMask = 1 << LayerMask.NameToLayer($"shaobei");
                    if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
                    {
                        GameObject root = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
                        if (root.name != labObj.name)
                        {
                            LabObjectChem lab = Lab3D.FindLabObjectByGameObject(root) as LabObjectChem;
                            if (!lab.labRongQi.isTalmeRel)
                            {
                                if (!lab.chemContainer.isMiFeng)
                                {
                                    if (Mathf.Abs(Mathf.DeltaAngle(0f, root.transform.eulerAngles.z)) < 1)
                                    {
                                        return lab;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Applies the same raycast and conditions as TmpLab but returns the root GameObject, which
    /// Update compares against _gmeShaoBei and uses for positioning.
    /// </summary>
    private GameObject TmpGme(LabObjectChem labObj)
    {
        RaycastHit hit;
        if (Lab3D.iPlayStation == 1)
        {
            if (labObj.labRongQi.isTalmeRel)
            {
                if (!labObj.chemContainer.isMiFeng)
                {
                    Vector3 talmeRelPingGaiPos = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
                    Ray ray = new Ray(talmeRelPingGaiPos, Vector3.down);
                    int layerMask = 1 << LayerMask.NameToLayer($"shaobei");
                    if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
                    {
                        GameObject root = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
                        if (root.name != labObj.name)
                        {
                            LabObjectChem lab = Lab3D.FindLabObjectByGameObject(root) as LabObjectChem;
                            if (!lab.labRongQi.isTalmeRel)
                            {
                                if (!lab.chemContainer.isMiFeng)
                                {
                                    if (Mathf.Abs(Mathf.DeltaAngle(0f, root.transform.eulerAngles.z)) < 1)
                                    {
                                        return root;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return null;
    }
}
