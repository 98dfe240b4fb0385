/*
 * Runs an electrode-and-beaker scene. Start sets the camera, finds the gmeZhengJi, gmeFuJi and
 * gmeShaoBei lab objects, fills the beaker's container and gets three child particle systems. Each
 * Update follows both electrodes' links, and when they reach two different LabObjectChem objects
 * that are both in parent liquid, the name prefixes of those objects choose a pointer angle, a
 * particle system to play and the isZheng direction flag. The ampere meter pointer is tweened
 * toward that angle. The button methods show one of two arrow sets in the direction isZheng gives,
 * and the canShow flag set by Update gates them.
 */
using UnityEngine;
using DG.Tweening;

public class chm_gao_093_S : MonoBehaviour {

    // 烧杯
    public GameObject gmeShaoBei;
    // 正极
    public GameObject gmeZhengJi;
    // 副极/负极
    public GameObject gmeFuJi;

    /// <summary>
    /// Matched by gmeObj in Start, where its chemContainer gets two AddYP amounts; ChangeMesh reads
    /// the cut plane of its labRongQi.
    /// </summary>
    private LabObjectChem labShaoBei;

    private LabObject labZhengji;
    private LabObject labFuJi;

    /// <summary>
    /// Hold the first non-excluded link target of each electrode; Update overwrites them only when
    /// a qualifying link exists, so they keep the last objects found between frames.
    /// </summary>
    private LabObjectChem linkedToFu;
    private LabObjectChem linkedToZheng;

    public GameObject ampereMeterPointer;

    /// <summary>
    /// Pointer offset chosen by Update and reset to 0 each frame, so with no complete circuit the
    /// pointer target is the 19.091 rest value.
    /// </summary>
    private float angle = 0f;

    private UnityEngine.ParticleSystem psMgOH;

    private UnityEngine.ParticleSystem psZnOH;

    private UnityEngine.ParticleSystem psFeOH;

    private GameObject gmeShapeMeiTiao;

    public GameObject buttonCXSY;

    public GameObject gmeButtonShowDianZi;

    public GameObject gmeButtonHideDianZi;

    public GameObject gmeButtonShowDianLiu;

    public GameObject gmeButtonHideDianLiu;

    public GameObject gmeDianLiu, gmeDianZi;

    public GameObject gmeDianLiu2, gmeDianZi2;

    /// <summary>
    /// True only in frames where Update found a complete circuit; both Show methods return early
    /// while it is false.
    /// </summary>
    private bool canShow = false;

    /// <summary>
    /// Picks the arrow direction in ShowDianZi and ShowDianLiu; Update branches that set neither
    /// value leave it as it was.
    /// </summary>
    private bool isZheng = false;

    void Awake() {
        // Awake runs before Start, so languagesDic is already filled when Start reads the button
        // text from it.
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    void Start() {
        Lab3D.labScene.initCameraPosition1 = new UnityEngine.Vector3(-0.01f, 0.18f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new UnityEngine.Vector3(-0.01f, 0.17f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new UnityEngine.Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        // The camera is found by the looked-up name and given the position, look-at point, field
        // of view and colour set just above.
        Lab3D.labScene.initCamrea(UnityEngine.GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<UnityEngine.Camera>(), 1);
        // CXSY reloads the scene by this name.
        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129168);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129194);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129220);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129306);

        buttonCXSY.GetComponent<UnityEngine.RectTransform>().anchoredPosition = new UnityEngine.Vector2(-46.6f, 0);

        // All three objects must be in Lab3D.labObjs, because Update and LateUpdate use the fields
        // without null checks.
        foreach (LabObject lo in Lab3D.labObjs)
        {
            if (lo.gmeObj == gmeZhengJi) {
                labZhengji = lo;
            }
            else if (lo.gmeObj == gmeShaoBei) {
                labShaoBei = lo as LabObjectChem;    // 烧杯

                // Puts amounts 8 and 0.3 under the two looked-up keys into the beaker's container.
                labShaoBei.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 8f);

                labShaoBei.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 0.3f);

                // The three particle systems are children of gmeShaoBei found by name; Update
                // plays or pauses them and LateUpdate passes them to PSXiuZheng.
                psMgOH = Lab3D.GetChildGameObjectByName(gmeShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129364)).GetComponent<UnityEngine.ParticleSystem>();
                psZnOH = Lab3D.GetChildGameObjectByName(gmeShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129332)).GetComponent<UnityEngine.ParticleSystem>();

                psFeOH = Lab3D.GetChildGameObjectByName(gmeShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129348)).GetComponent<UnityEngine.ParticleSystem>();

                labShaoBei.isMenuEnable = false;
            }
            else if (lo.gmeObj == gmeFuJi) {
                labFuJi = lo;
            }
        }

        Lab3D.mouseState = MouseState.None;

        // Only the show buttons start visible; each Show and Hide method swaps its pair.
        gmeButtonHideDianZi.SetActive(false);
        gmeButtonHideDianLiu.SetActive(false);

        buttonCXSY.GetComponentInChildren<UnityEngine.UI.Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
    }

    void LateUpdate() {
        // LateUpdate runs after every Update, so these calls see each particle system after this
        // frame's Play or Pause.
        LabRongQi.PSXiuZheng(psZnOH, labShaoBei, psZnOH.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(psMgOH, labShaoBei, psMgOH.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(psFeOH, labShaoBei, psFeOH.transform.localPosition, 1);

    }
    void Update() {
        // Both values are recomputed from scratch each frame.
        canShow = false;
        angle = 0;

        // Each electrode needs more than one link; the loops skip links whose linkType equals the
        // looked-up string and take the first other one.
        if (labFuJi.linkedTos.Count > 1 && labZhengji.linkedTos.Count > 1) {
            for (int i = 0; i < labFuJi.linkedTos.Count; i++) {
                if (labFuJi.linkedTos[i].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)) {
                    // The as cast yields null for objects that are not LabObjectChem, which then
                    // fails the null check below.
                    linkedToFu = Lab3D.FindLabObjectByGuid(labFuJi.linkedTos[i].guid) as LabObjectChem;
                    break;
                }
            }

            for (int i = 0; i < labZhengji.linkedTos.Count; i++) {
                if (labZhengji.linkedTos[i].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)) {
                    linkedToZheng = Lab3D.FindLabObjectByGuid(labZhengji.linkedTos[i].guid) as LabObjectChem;
                    break;
                }
            }

            // Both targets must exist, be distinct and report isInParentLiquid; otherwise canShow
            // stays false and angle stays 0.
            if (linkedToFu != null && linkedToZheng != null && linkedToFu != linkedToZheng && linkedToFu.chemContainer.isInParentLiquid && linkedToZheng.chemContainer.isInParentLiquid) {
                canShow = true;

                // Branches first on the prefix of the object linked to gmeFuJi, then on the one
                // linked to gmeZhengJi. Every nonzero angle set here is positive exactly where
                // isZheng is set true, so meter swing and arrow direction agree.
                if (linkedToFu.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129380))) {
                    isZheng = true;
                    if (!psMgOH.isPlaying) {
                        psMgOH.Play();
                    }
                    if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98694))) {
                        angle = 55;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118554))) {
                        angle = 40;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118546))) {
                        angle = 30;
                    }
                } else if (linkedToFu.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118546))) {
                    if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98694))) {
                        if (!psZnOH.isPlaying) {
                            psZnOH.Play();
                        }
                        angle = 25;
                        isZheng = true;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118554))) {
                        if (!psZnOH.isPlaying) {
                            psZnOH.Play();
                        }
                        angle = 8;
                        isZheng = true;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129380))) {
                        angle = -30;
                        isZheng = false;
                        if (!psMgOH.isPlaying) {
                            psMgOH.Play();
                        }
                    }
                } else if (linkedToFu.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118554))) {
                    if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98694))) {
                        if (!psFeOH.isPlaying) {
                            psFeOH.Play();
                        }
                        angle = 15;
                        isZheng = true;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118546))) {
                        if (!psZnOH.isPlaying) {
                            psZnOH.Play();
                        }
                        angle = -8;
                        isZheng = false;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129380))) {
                        angle = -40;
                        isZheng = false;
                        if (!psMgOH.isPlaying) {
                            psMgOH.Play();
                        }
                    }
                } else if (linkedToFu.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98694))) {
                    isZheng = false;
                    if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118554))) {
                        if (!psFeOH.isPlaying) {
                            psFeOH.Play();
                        }
                        angle = -15;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(118546))) {
                        if (!psZnOH.isPlaying) {
                            psZnOH.Play();
                        }
                        angle = -25;
                    } else if (linkedToZheng.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129380))) {
                        angle = -50;
                        if (!psMgOH.isPlaying) {
                            psMgOH.Play();
                        }
                    }
                }
            }
        }

        // Negative targets are clamped to zero. For example, angle -30 gives -10.909, so angle
        // becomes -19.091 and the target z is 0. Angle -8 gives 11.091 and is kept. The target
        // therefore never drops below 0, the low end of the 0–360 range that localEulerAngles
        // reports.
        if ((angle + 19.091f) < 0) {
            angle = -19.091f;
        }

        // A new rotation starts only when no tween is running on the pointer and its z is more
        // than 1 degree off target, so ongoing 0.5 s tweens are not restarted every frame.
        if (!DOTween.IsTweening(ampereMeterPointer.transform)) {
            if (Mathf.Abs(ampereMeterPointer.transform.localEulerAngles.z - (angle + 19.091f)) > 1) {
                // Only z carries the reading; angle 55 gives a target of 74.091, while x stays at
                // -42.224.
                ampereMeterPointer.transform.DOLocalRotate(new Vector3(-42.224f, 0, angle + 19.091f), 0.5f);
            }
        }

        // While no circuit is complete, all particle systems freeze and both arrow sets are hidden
        // every frame, which also resets the buttons to their show state.
        if (!canShow) {
            psMgOH.Pause();
            psZnOH.Pause();
            psFeOH.Pause();
            HideDianLiu();
            HideDianZi();
        }
    }
    public void CXSY() {
        // Links are removed and Lab3D reinitialised before the scene reloads under the name stored
        // in Start.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    public void ShowDianZi() {
        gmeButtonHideDianZi.SetActive(true);
        gmeButtonShowDianZi.SetActive(false);
        // Electron and current arrows are exclusive: showing one hides the other and resets its
        // buttons.
        HideDianLiu();

        // The buttons still swap when canShow is false, but Update calls HideDianZi in that same
        // frame and swaps them back.
        if (!canShow) {
            return;
        }

        if (!gmeDianZi.activeSelf) {
            gmeDianZi.SetActive(true);
        }
        if (!gmeDianZi2.activeSelf) {
            gmeDianZi2.SetActive(true);
        }

        // When isZheng is set, gmeDianZi runs backward and gmeDianZi2 forward; ShowDianLiu uses
        // the opposite setting for each group. Directions are set only here, so a later isZheng
        // change leaves visible arrows unchanged until shown again.
        if (isZheng) {
            for (int i = 0; i < gmeDianZi.transform.childCount; i++) {
                gmeDianZi.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
            }
            for (int i = 0; i < gmeDianZi2.transform.childCount; i++) {
                gmeDianZi2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
            }
        } else {
            for (int i = 0; i < gmeDianZi.transform.childCount; i++) {
                gmeDianZi.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
            }
            for (int i = 0; i < gmeDianZi2.transform.childCount; i++) {
                gmeDianZi2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
            }
        }
    }
    public void HideDianZi() {
        if (gmeDianZi.activeSelf) {
            gmeDianZi.SetActive(false);
        }
        if (gmeDianZi2.activeSelf) {
            gmeDianZi2.SetActive(false);
        }
        gmeButtonHideDianZi.SetActive(false);
        gmeButtonShowDianZi.SetActive(true);
    }
    public void ShowDianLiu() {
        gmeButtonHideDianLiu.SetActive(true);
        gmeButtonShowDianLiu.SetActive(false);
        HideDianZi();

        if (!canShow) {
            return;
        }

        if (!gmeDianLiu.activeSelf) {
            gmeDianLiu.SetActive(true);
        }
        if (!gmeDianLiu2.activeSelf) {
            gmeDianLiu2.SetActive(true);
        }

        if (isZheng) {
            for (int i = 0; i < gmeDianLiu.transform.childCount; i++) {
                gmeDianLiu.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
                // Each child's first child is turned to match its Forward value: Forward true gets
                // x = 90 and false gets -90, in both groups.
                gmeDianLiu.transform.GetChild(i).GetChild(0).localEulerAngles = new Vector3(90, 0, 0);
            }
            for (int i = 0; i < gmeDianLiu2.transform.childCount; i++) {
                gmeDianLiu2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
                gmeDianLiu2.transform.GetChild(i).GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
            }
        } else {
            for (int i = 0; i < gmeDianLiu.transform.childCount; i++) {
                gmeDianLiu.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
                gmeDianLiu.transform.GetChild(i).GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
            }
            for (int i = 0; i < gmeDianLiu2.transform.childCount; i++) {
                gmeDianLiu2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
                gmeDianLiu2.transform.GetChild(i).GetChild(0).localEulerAngles = new Vector3(90, 0, 0);
            }
        }
    }
    public void HideDianLiu() {
        gmeButtonHideDianLiu.SetActive(false);
        gmeButtonShowDianLiu.SetActive(true);
        // Update calls this every frame while canShow is false; the activeSelf checks skip
        // SetActive on objects that are already inactive.
        if (gmeDianLiu.activeSelf) {
            gmeDianLiu.SetActive(false);
        }
        if (gmeDianLiu2.activeSelf) {
            gmeDianLiu2.SetActive(false);
        }
    }

    /// <summary>
    /// Shrinks the submerged part of an electrode mesh. Vertices whose world position lies below
    /// the beaker's cut plane move their local y and z toward 0.
    /// </summary>
    void ChangeMesh(GameObject gmeDianJi) {
        UnityEngine.Mesh mesh = gmeDianJi.GetComponent<UnityEngine.MeshFilter>().mesh;
        var vertices = mesh.vertices;

        for (int i = 0; i < mesh.vertexCount; i++) {
            // The comparison uses the world-space y of each vertex, while the edits below change
            // local coordinates.
            if (gmeDianJi.transform.TransformPoint(vertices[i]).y < labShaoBei.labRongQi.cutPlanePosition.y) {
                if (vertices[i].y < 0) {
                    // The step is 1e-5 times deltaTime: at 0.02 s that is 2e-7 per call. A
                    // coordinate exactly at 0 is left unchanged.
                    vertices[i].y += 1e-5f * Time.deltaTime;
                } else if (vertices[i].y > 0) {
                    vertices[i].y -= 1e-5f * Time.deltaTime;
                }
                if (vertices[i].z < 0) {
                    vertices[i].z += 1e-5f * Time.deltaTime;
                } else if (vertices[i].z > 0) {
                    vertices[i].z -= 1e-5f * Time.deltaTime;
                }
            }
        }
        // Mesh.vertices returns a copy of the array, so the edited array has to be assigned back
        // for the mesh to change.
        mesh.vertices = vertices;
    }
}
