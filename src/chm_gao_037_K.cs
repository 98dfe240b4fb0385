/*
 * Animates a potassium piece in a chemistry scene. Each frame it finds the container it is in and
 * reacts only once isCaShi is true. Update samples the beaker's temperature once to pick a
 * reaction type, then dispatches to a FanYinType method; each one starts effects, shrinks the cube
 * child and grows the beaker's melt object, and a coroutine then stops the effects, hides the
 * piece and shows a step message. OnTriggerStay runs a separate timed sequence inside a flame
 * collider. LateUpdate makes the piece float, wander, shrink and stay within a radius when its
 * container holds a given substance. Start reads Lab3D.labObjs, so those lab objects must already
 * be registered.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// 在烧杯中滴加金属钾.
/// </summary>
public partial class chm_gao_037_K : MonoBehaviour {
    /// <summary>
    /// Public but hidden in the Inspector; the liquid branch of LateUpdate, the temperature check
    /// in Update and the flame sequence in OnTriggerStay all wait for it to be true.
    /// </summary>
    [HideInInspector]
    public bool isCaShi;

    /// <summary>
    /// The beaker found in Start; a reaction only starts while this object is the piece's direct
    /// parent.
    /// </summary>
    private GameObject gmeZhengFaMin;
    private LabObjectChem labZhengFaMin;
    /// <summary>
    /// Captured in Awake; LateUpdate subtracts startScale/2.5 each second, so a piece starting at x
    /// = 1 drops 0.4 per second and reaches the 0.01 hide threshold after about 2.5 seconds.
    /// </summary>
    private Vector3 startScale;
    private float startWenDu;
    /// <summary>
    /// A one-shot request: it is set once the band is chosen and cleared in the next Update that
    /// dispatches it.
    /// </summary>
    private bool startFanYin;
    private int fanYinType;
    private float timeInZhengFaMin;

    /// <summary>
    /// Seconds spent in the flame collider; it selects which stage window of OnTriggerStay is
    /// active.
    /// </summary>
    private float timeInFire;
    /// <summary>
    /// Reset to zero after each random hop, so it measures the time since the last hop.
    /// </summary>
    private float timeInWater;
    private ParticleSystem psRed, psQiPao;
    private bool isFirst;
    /// <summary>
    /// The flame stage reached, 0 to 4. Each stage needs the previous value, so every window acts
    /// once even though OnTriggerStay fires on many steps inside it.
    /// </summary>
    private int changState;
    private LabObjectChem labParent;//逐帧发现自己在哪个烧杯里
    private bool isInZhengFaMin;
    /// <summary>
    /// Filled by WorldPositionInWitchRongQiByHRStep; LateUpdate treats a negative value as the cue
    /// to snap the piece onto the liquid surface.
    /// </summary>
    private float fwater;
    private AudioSource audioSource;
    private bool canMove;
    /// <summary>
    /// A radius in the parent's local XZ plane, updated only by the liquid branch of LateUpdate.
    /// </summary>
    private float limitR;
    private ParticleSystem fireInWater, psShuiWu;

    private GameObject cube;
    private Material cubeMaterial;
    private GameObject chanWu, chanWuShape;
    private ParticleSystem[] psHongRes;
    private ParticleSystem smoke;

    private Light fireLight;
    private ParticleSystem fireType1, fireType4, fireType5;

    private string strHint1, strHint2, strHint3, strStep2, strBuZhou2;

    private void Awake() {
        gameObject.name = "K";
        startScale = transform.localScale;
        smoke = Lab3D.GetChildGameObjectByName(gameObject, "烟雾").GetComponent<ParticleSystem>();
        fireLight = Lab3D.GetChildGameObjectByName(gameObject, "Point Light").GetComponent<Light>();
        fireLight.enabled = false;
        fireType1 = Lab3D.GetChildGameObjectByName(gameObject, "K不能烧钾的那个火球").GetComponent<ParticleSystem>();
        fireType4 = Lab3D.GetChildGameObjectByName(gameObject, "K激烈反应").GetComponent<ParticleSystem>();
        fireType5 = Lab3D.GetChildGameObjectByName(gameObject, "K烧钙的那个火球").GetComponent<ParticleSystem>();
        fireInWater = Lab3D.GetChildGameObjectByName(gameObject, "K与水反应的那个火球").GetComponent<ParticleSystem>();
        psShuiWu = Lab3D.GetChildGameObjectByName(gameObject, "飞起的水尾").GetComponent<ParticleSystem>();
        // Detached so it stays active and independent when the piece is deactivated; this is why
        // LateUpdate moves it by hand and stops it explicitly when the piece hides.
        psShuiWu.transform.SetParent(null);
        cube = Lab3D.GetChildGameObjectByName(gameObject, "t3d_chanwu039");
        // Renderer.material returns a per-renderer instance, so changes to it do not touch the
        // shared asset.
        cubeMaterial = cube.GetComponent<MeshRenderer>().material;
        psRed = Lab3D.GetChildGameObjectByName(gameObject, "粉色火焰").GetComponent<ParticleSystem>();
        psQiPao = Lab3D.GetChildGameObjectByName(gameObject, "水气").GetComponent<ParticleSystem>();
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    private void Start() {
        strHint1 = Lab3D.languagesDic["恒温下烧钾、钙、镁"];
        strHint2 = Lab3D.languagesDic["会与酒精反应"];
        strHint3 = Lab3D.languagesDic["须与熟石灰反应"];
        strBuZhou2 = Lab3D.languagesDic["该步骤;钾会飞来飞去"];
        strStep2 = Lab3D.languagesDic["金属钾密度小于汽油，浮在汽油表面微微移动！"];
        for (int i = 0; i < Lab3D.labObjs.Count; i++) {
            // Each matching entry overwrites the previous one, so with several beakers the last
            // one in the list is used.
            if (Lab3D.labObjs[i].name.StartsWith("烧杯")) {
                labZhengFaMin = Lab3D.labObjs[i] as LabObjectChem;
                gmeZhengFaMin = labZhengFaMin.gmeObj;
                chanWu = Lab3D.GetChildGameObjectByName(gmeZhengFaMin, "钾熔融物");
                chanWuShape = Lab3D.GetChildGameObjectByName(chanWu, "形状");
                // Zero scale lets the later ScaleTo calls grow the melt from nothing when it is
                // activated.
                chanWu.transform.localScale = new Vector3(0, 0, 0);
                psHongRes = chanWu.GetComponentsInChildren<ParticleSystem>();
                chanWu.SetActive(false);
            }
        }
    }

    private void LateUpdate() {
        if (smoke.isPlaying) {
            LabRongQi.PSXiuZheng_RS_Smoke(smoke);
        }
        // labParent is refreshed in Update, which runs before LateUpdate in the same frame.
        if (labParent != null && labParent.chemContainer.GetYPIndex(StringTable.Get(31698)) != -1 && isCaShi) {
            timeInWater += Time.deltaTime;
            if (fwater < 0) {
                // Moves the piece from its holder into the container. The current parent must
                // carry chm_gao_037_NieZi, whose isHaveK is cleared so it no longer holds the
                // piece.
                if (transform.parent != labParent.gmeObj.transform) {
                    transform.parent.GetComponent<chm_gao_037_NieZi>().isHaveK = false;
                    transform.SetParent(labParent.gmeObj.transform);
                }
                cube.transform.localScale = new Vector3(0.0045f, 0.0045f, 0.0045f);
                cube.GetComponent<DrawOctahedronSphere>().startChange = true;
                // Uses a slower step (0.001) than the flame path (0.1) and the temperature paths
                // (0.01).
                cube.GetComponent<DrawOctahedronSphere>().changeOneTime = 0.001f;
                // Checking isPlaying stops the clip from restarting every frame while the piece
                // stays on the surface.
                if (!audioSource.isPlaying) {
                    audioSource.Play();
                }
                fireInWater.Play();
                if (!psShuiWu.isPlaying) {
                    psShuiWu.transform.position = transform.position;
                    psShuiWu.Play();
                }
                if (!psQiPao.isPlaying) {
                    psQiPao.Play();
                }
                // TransformPoint turns the container's local cut-plane point into world space, and
                // only its Y is taken, so the piece rides the surface at its current XZ.
                transform.position = new Vector3(transform.position.x, labParent.gmeObj.transform.TransformPoint(labParent.labRongQi.cutPlanePosition).y, transform.position.z);
                canMove = true;
            }
            if (canMove) {
                // A new duration is drawn every frame, so the hop threshold varies between 0.1 and
                // 0.2 s. The 0.001 slack lets a hop fire a touch early.
                float moveTime = Random.Range(0.1f, 0.2f);
                if (timeInWater >= moveTime - 0.001f) {
                    timeInWater = 0;
                    // The X offset is drawn from [-0.06, 0.05] and the Z offset from [-0.05,
                    // 0.06], giving a mean drift of (-0.005, 0, +0.005) per hop.
                    iTween.MoveTo(gameObject, iTween.Hash(StringTable.Get(76282), transform.position + new Vector3(Random.Range(-0.06f, 0.05f), 0, Random.Range(-0.05f, 0.06f)), StringTable.Get(74832), moveTime, StringTable.Get(110426), StringTable.Get(110446)));
                }
                transform.localScale -= startScale / 2.5f * Time.deltaTime;
                if (fireInWater.isPlaying) {
                    fireInWater.startSize -= 0.001f * Time.deltaTime;
                }
                labParent.gmeObj.layer = LayerMask.NameToLayer("Default");
                // Adds 5e-6 units per second to the container, e.g. about 8.3e-8 in a 60 fps
                // frame.
                labParent.chemContainer.AddYP(StringTable.Get(64640), 5e-6f * Time.deltaTime);
                // When the second substance is present the red flame plays; otherwise the strHint2
                // warning is shown again each frame.
                if (labParent.chemContainer.GetYPIndex(StringTable.Get(73646)) != -1) {
                    psRed.Play();
                } else {
                    WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 3);
                }
            }
            // The piece's footprint in container units. At localScale.x = 1 it is 0.009, so limitR
            // becomes HRStep[2,1] minus 0.0045 and the piece's edge stays inside that radius.
            float scaleX = transform.localScale.x * 0.009f;
            if (transform.localScale.x <= 0.01f) {
                gameObject.SetActive(false);
                psShuiWu.Stop();
            }
            limitR = labParent.labRongQi.HRStep[2, 1] - scaleX / 2;
        }

        //位置限制
        float rad = Mathf.Sqrt(transform.localPosition.x * transform.localPosition.x + transform.localPosition.z * transform.localPosition.z);
        // Cos and Sin rebuild the point from this value, so it is used as an angle in radians.
        float xiao = Math3D.XYToRad(transform.localPosition.x, transform.localPosition.z);
        // Clamps only after the cube has started changing. The piece is then pinned to the limit
        // circle and orbits the parent's vertical axis at 10 degrees per second, at its own
        // height.
        if (rad > limitR && cube.GetComponent<DrawOctahedronSphere>().startChange) {
            transform.localPosition = new Vector3(limitR * Mathf.Cos(xiao), transform.localPosition.y, limitR * Mathf.Sin(xiao));
            transform.RotateAround(new Vector3(transform.parent.transform.position.x, transform.position.y, transform.parent.position.z), Vector3.up, 10 * Time.deltaTime);
        }

        if (psShuiWu.isPlaying) {
            psShuiWu.transform.position = transform.position;
        }
    }

    private void Update() {
        // Recomputed every frame, so moving the piece between containers is picked up at once.
        labParent = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, transform.position, out fwater);
        if (labParent != null && labParent == labZhengFaMin) {
            isInZhengFaMin = true;
        } else {
            isInZhengFaMin = false;
        }

        if (transform.parent != null && transform.parent == gmeZhengFaMin.transform && isCaShi) {
            // isFirst gates a single temperature sample, so a later change in beaker temperature
            // does not change the reaction chosen.
            if (isFirst) {
                isFirst = false;
                //根据温度判断反应类型
                startWenDu = labZhengFaMin.chemContainer.wendu;
                // Bands: 100 to under 200 gives 2, 200 to under 350 gives 3, above 350 to under
                // 490 gives 4, and 490 or more gives 5; below 100 nothing starts. For example, 250
                // degrees selects type 3.
                if (startWenDu >= 100 && startWenDu < 200) {
                    startFanYin = true;
                    fanYinType = 2;
                } else if (startWenDu >= 200 && startWenDu < 350) {
                    startFanYin = true;
                    fanYinType = 3;
                } else if (startWenDu > 350 && startWenDu < 490) {
                    startFanYin = true;
                    fanYinType = 4;
                } else if (startWenDu >= 490) {
                    startFanYin = true;
                    fanYinType = 5;
                }
            }
            timeInZhengFaMin += Time.deltaTime;
        }

        if (startFanYin) {
            startFanYin = false;
            switch (fanYinType) {
                // Types 2 and 3 share the same animation.
                case 2:
                case 3:
                    FanYinType3();
                    break;
                case 4:
                    FanYinType4();
                    break;
                case 5:
                    FanYinType5();
                    break;
                case 6:
                    FanYinType6();
                    break;
            }
        }

        // Warns once on a click while the piece is on that layer and not held by an object with
        // the given name prefix; switching the layer to Default keeps the warning from repeating.
        if (gameObject.layer == LayerMask.NameToLayer(StringTable.Get(2812)) && Lab3D.mouseState == MouseState.MouseDown) {
            if (transform.parent == null || !transform.parent.name.StartsWith(StringTable.Get(18618))) {
                WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 3);
            }
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
    }

    #region 钾的反应
    private void OnTriggerStay(Collider other) {
        // Only the collider with this exact name drives the burning sequence.
        if (other.name != "火独自燃烧") {
            return;
        }

        if (!isCaShi) {
            WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 2);
            return;
        }

        // This callback runs on physics steps, where Time.deltaTime returns the fixed step. The
        // timer grows before the checks below, so time in the flame counts even while the piece is
        // outside the beaker.
        timeInFire += Time.deltaTime;
        // Skipped while a temperature reaction is pending or already chosen (type 2 or higher), or
        // while the piece is not a direct child of the beaker.
        if (startFanYin || transform.parent != gmeZhengFaMin.transform || fanYinType >= 2) {
            return;
        }

        // Stage windows are at 2–3 s, 6.6–7.5 s, 9–9.5 s and 10.5–11 s. If a window passes with no
        // stay event, the chain halts there, because the next stage needs the previous changState.
        if (timeInFire > 2 && timeInFire < 3) {
            if (changState == 0) {
                cube.GetComponent<DrawOctahedronSphere>().startChange = true;
                cube.GetComponent<DrawOctahedronSphere>().changeOneTime = 0.1f;
                cube.transform.localScale = new Vector3(0.0045f, 0.0045f, 0.0045f);
                iTween.ColorTo(cube, Color.white, 4);
                changState = 1;
            }
        } else if (timeInFire > 6.6f && timeInFire < 7.5f) {
            if (changState == 1) {
                iTween.ColorTo(cube, new Color(116 / 255f, 107 / 255f, 227 / 255f), 2.4f);
                changState = 2;
            }
        } else if (timeInFire > 9.0f && timeInFire < 9.5f) {
            if (changState == 2) {
                chanWu.SetActive(true);
                chanWuShape.GetComponent<MeshRenderer>().material.color = new Color(236 / 255f, 236 / 255f, 236 / 255f);
                iTween.ScaleTo(cube, Vector3.zero, 1.5f);
                // Lowers the piece by 0.0045, matching the cube scale set at stage one, over the
                // same 1.5 s the cube shrinks.
                transform.DOLocalMoveY(transform.localPosition.y - 0.0045f, 1.5f);
                iTween.ScaleTo(chanWu, new Vector3(0.02666667f, 0.001f, 0.02666667f), 1.0f);
                changState = 3;
            }
        } else if (timeInFire > 10.5f && timeInFire < 11) {
            if (changState == 3) {
                // chanWuShape is a beaker child, so this tint and the particles outlive the piece.
                iTween.ColorTo(chanWuShape, new Color(36 / 255f, 36 / 255f, 36 / 255f), 1.0f);
                for (int i = 0; i < psHongRes.Length; i++) {
                    psHongRes[i].Play();
                }
                smoke.Play();
                fireLight.enabled = true;
                changState = 4;
                StartCoroutine(StopRanShao());
            }
        }
    }

    /// <summary>
    /// Stops the glow 5 s after the last flame stage, then 2 s later fades the melt to pale yellow
    /// over 5 s and shows the next step.
    /// </summary>
    IEnumerator StopRanShao() {
        yield return new WaitForSeconds(5);
        for (int i = 0; i < psHongRes.Length; i++) {
            psHongRes[i].Stop();
        }
        smoke.Stop();
        fireLight.enabled = false;
        yield return new WaitForSeconds(2);
        iTween.ColorTo(chanWuShape, new Color(255 / 255f, 245 / 255f, 183 / 255f, 1), 5.0f);
        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
    }

    private void FanYinType3() {
        cube.GetComponent<DrawOctahedronSphere>().startChange = true;
        cube.GetComponent<DrawOctahedronSphere>().changeOneTime = 0.01f;
        cube.transform.localScale = new Vector3(0.0045f, 0.0045f, 0.0045f);
        // The coroutine runs in this order: after 1 s the cube shrinks and the flame starts, after
        // 1 more s the melt darkens, and after 3 more s the effects stop and the piece hides.
        StartCoroutine(RanShaoType3());
    }

    IEnumerator RanShaoType3() {
        yield return new WaitForSeconds(1);
        iTween.ScaleTo(cube, Vector3.zero, 1.6f);
        iTween.MoveTo(gameObject, gameObject.transform.position - new Vector3(0, 0.0045f, 0), 1.6f);
        if (!fireType1.isPlaying) {
            fireType1.Play();
        }
        if (!smoke.isPlaying) {
            smoke.Play();
        }
        fireLight.enabled = true;
        chanWu.SetActive(true);
        chanWuShape.GetComponent<MeshRenderer>().material.color = new Color(236 / 255f, 236 / 255f, 236 / 255f);
        iTween.ScaleTo(chanWu, new Vector3(0.02666667f, 0.001f, 0.02666667f), 1.0f);
        yield return new WaitForSeconds(1);
        iTween.ColorTo(chanWuShape, new Color(36 / 255f, 36 / 255f, 36 / 255f), 1.0f);
        for (int i = 0; i < psHongRes.Length; i++) {
            psHongRes[i].Play();
        }
        yield return new WaitForSeconds(3);
        fireType1.Stop();
        smoke.Stop();
        fireLight.enabled = false;
        // Deactivating stops this object's coroutines at their next yield. No yield follows, so
        // the rest of this block still runs.
        gameObject.SetActive(false);
        for (int i = 0; i < psHongRes.Length; i++) {
            psHongRes[i].Stop();
        }
        // The tween targets the beaker's melt, which stays active, so the colour change finishes
        // after the piece is hidden.
        iTween.ColorTo(chanWuShape, new Color(255 / 255f, 245 / 255f, 183 / 255f, 1), 5.0f);
        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
    }

    /// <summary>
    /// Starts every effect at once; RanShaoType4 ends it 2 s later.
    /// </summary>
    private void FanYinType4() {
        cube.GetComponent<DrawOctahedronSphere>().startChange = true;
        cube.GetComponent<DrawOctahedronSphere>().changeOneTime = 0.01f;
        cube.transform.localScale = new Vector3(0.0045f, 0.0045f, 0.0045f);
        iTween.ScaleTo(cube, Vector3.zero, 1.6f);
        iTween.MoveTo(gameObject, gameObject.transform.position - new Vector3(0, 0.0045f, 0), 1.6f);
        if (!fireType4.isPlaying) {
            fireType4.Play();
        }
        if (!smoke.isPlaying) {
            smoke.Play();
        }
        fireLight.enabled = true;
        chanWu.SetActive(true);
        iTween.ScaleTo(chanWu, new Vector3(0.02666667f, 0.001f, 0.02666667f), 1.5f);
        StartCoroutine(RanShaoType4());
    }

    #endregion

    IEnumerator RanShaoType4() {
        // The piece is hidden while the melt object stays in the beaker and fades to pale yellow
        // over 5 s.
        yield return new WaitForSeconds(2);
        //关火焰
        fireType4.Stop();
        smoke.Stop();
        fireLight.enabled = false;
        gameObject.SetActive(false);
        //颜色变化
        iTween.ColorTo(chanWuShape, new Color(255 / 255f, 245 / 255f, 183 / 255f, 1), 5.0f);
        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
    }

    private void FanYinType5() {
        // A pink light with a short range of 0.1 marks this hotter band.
        fireLight.color = new Color(240 / 255f, 130 / 255f, 250 / 255f);
        fireLight.range = 0.1f;
        cube.GetComponent<DrawOctahedronSphere>().startChange = true;
        cube.GetComponent<DrawOctahedronSphere>().changeOneTime = 0.01f;
        cube.transform.localScale = new Vector3(0.0045f, 0.0045f, 0.0045f);
        iTween.ScaleTo(cube, Vector3.zero, 1.6f);
        iTween.MoveTo(gameObject, gameObject.transform.position - new Vector3(0, 0.0045f, 0), 1.6f);
        if (!fireType5.isPlaying) {
            fireType5.Play();
        }
        if (!smoke.isPlaying) {
            smoke.Play();
        }
        fireLight.enabled = true;
        chanWu.SetActive(true);
        iTween.ScaleTo(chanWu, new Vector3(0.02666667f, 0.001f, 0.02666667f), 1.5f);
        StartCoroutine(RanShaoType5());
    }

    IEnumerator RanShaoType5() {
        // Flickers the flame in 0.3 s steps, stop-play-stop-play-stop, so the effect lasts 1.5 s
        // in total.
        yield return new WaitForSeconds(0.3f);
        fireType5.Stop();
        yield return new WaitForSeconds(0.3f);
        fireType5.Play();
        yield return new WaitForSeconds(0.3f);
        fireType5.Stop();
        yield return new WaitForSeconds(0.3f);
        fireType5.Play();
        yield return new WaitForSeconds(0.3f);
        fireType5.Stop();
        smoke.Stop();
        fireLight.enabled = false;
        gameObject.SetActive(false);
        iTween.ColorTo(chanWuShape, new Color(255 / 255f, 245 / 255f, 183 / 255f, 1), 5.0f);
        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
    }

    /// <summary>
    /// Same start as FanYinType5, but the melt object is never activated, so nothing stays in the
    /// beaker.
    /// </summary>
    private void FanYinType6() {
        fireLight.color = new Color(240 / 255f, 130 / 255f, 250 / 255f);
        fireLight.range = 0.1f;
        cube.GetComponent<DrawOctahedronSphere>().startChange = true;
        cube.GetComponent<DrawOctahedronSphere>().changeOneTime = 0.01f;
        cube.transform.localScale = new Vector3(0.0045f, 0.0045f, 0.0045f);
        iTween.ScaleTo(cube, Vector3.zero, 1.6f);
        iTween.MoveTo(gameObject, gameObject.transform.position - new Vector3(0, 0.0045f, 0), 1.6f);
        if (!fireType5.isPlaying) {
            fireType5.Play();
        }
        if (!smoke.isPlaying) {
            smoke.Play();
        }
        fireLight.enabled = true;
        StartCoroutine(RanShaoType6());
    }

    IEnumerator RanShaoType6() {
        yield return new WaitForSeconds(0.3f);
        fireType5.Stop();
        yield return new WaitForSeconds(0.3f);
        fireType5.Play();
        yield return new WaitForSeconds(0.3f);
        fireType5.Stop();
        yield return new WaitForSeconds(0.3f);
        fireType5.Play();
        yield return new WaitForSeconds(0.3f);
        fireType5.Stop();
        smoke.Stop();
        fireLight.enabled = false;
        // Unlike the other endings, no colour tween follows because no melt is shown.
        gameObject.SetActive(false);
        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
    }
}
