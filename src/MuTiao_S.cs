/*
 * Simulates a flame-holding lab object. Awake and Start register the object with the Lab3D
 * framework and fill its container with 0.1 of "乙醇". Update then runs a state machine on
 * iDianRanState: 0 starts the gmeHuoChai animation, 1 waits for it to arrive, 2 is burning and -1
 * is out. While burning, the frame's O2 fraction picks between growing the flame, keeping it while
 * checking movement, and putting it out; burning uses up 乙醇 and sets the container's heating type.
 * ZhengDangXiMie and _ShakeGame share _KongQiStartSize and OldPos with Update, and fast movement
 * or a shake drives the flame size toward zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class MuTiao_S : MonoBehaviour {
    public Material Huox;

    public GameObject gmeHuoXin;

    public GameObject gmeBodyCube;

    public GameObject gmeCubeXin;

    public GameObject gmeFire;

    private GameObject gmeSmoke;

    public GameObject gmeHuoChai;

    public int iDianRanState;

    public LabObjectChem labObj;

    public Transform gmeBottom;

    private float iHeatingType_HC;

    private float _addiTween;

    public float _KongQiStartSize;

    private float fKongQiConstant;

    private bool _zhenDang = true;

    private float startTimeZD;

    private bool isShaking;

    private Vector3 OldPos;

    private Vector3 backupPosition;

    private Vector3 backupeulerAngles;

    /// <summary>
    /// Builds the LabObjectChem record that Lab3D uses to drag, clamp and show a menu for this
    /// object, then registers it. Only rotation about Y is fixed, and position is clamped to the
    /// desktop box on all three axes.
    /// </summary>
    private void Awake() {
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.isKinematic = false;
        labObj.position0 = base.transform.position;
        labObj.scale0 = base.transform.localScale;
        labObj.isFreeObject = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = ("修改温度");
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = 2;
        labObj.isMenuEnable = true;
        labObj.parentName = ("");
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // The +0 and -0 offsets leave the clamp box equal to the desktop bounds. Update raises the
        // minimum Y later, depending on pose and fill.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The post-increment gives each instance a unique name, and showName uses ObjNameNO - 1 to
        // match the number just used. For example, counter 5 gives name suffix 5 and SHOW_NAME5,
        // and the counter becomes 6.
        base.gameObject.name = ("酒精灯" + Lab3D.ObjNameNO++);
        labObj.name = base.gameObject.name;
        labObj.showName = "SHOW_NAME" + (Lab3D.ObjNameNO - 1);
        Lab3D.AddTCBoxA(labObj, "SHOW_NAME");
        Lab3D.labObjs.Add(labObj);
        // gmeHuoChai stays hidden until Update starts an ignition sequence.
        gmeHuoChai.SetActive(false);
    }

    /// <summary>
    /// Looks up children by name and stocks the container. gmeBottom is the target of the ignition
    /// animation, and gmeSmoke plays only when a hot flame goes out.
    /// </summary>
    private void Start() {
        gmeBottom = Lab3D.GetChildGameObjectByName(base.gameObject, "加热区域").transform;
        labObj.chemContainer.isMiFeng = true;
        // 0.1 acts as the full amount: Update divides yp_mol by 0.1 to get a fill ratio from 0 to
        // 1 that drives scaling and placement.
        labObj.chemContainer.AddYP("乙醇", 0.1f);
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("乙醇")] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "火焰水蒸气");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }

    private void Update() {
        // Read once at the start of the frame, so the scaling below uses the amount from before
        // this frame's consumption.
        float fYiChun = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("乙醇")];
        // A released object tipped to about 90° on X (within 2°) is stood up again. The two named
        // scenes force a 15° Z tilt, and other scenes keep the current Z.
        if (base.gameObject.layer == LayerMask.NameToLayer("实验对象release") && Mathf.Abs(base.transform.eulerAngles.x - 90f) < 2f) {
            if (Lab3D.currentSceneName == "SCENE_NAME_1" || Lab3D.currentSceneName == "E_Water_electrolysis") {
                base.transform.eulerAngles = new Vector3(0f, 0f, 15f);
            } else {
                base.transform.eulerAngles = new Vector3(0f, 0f, base.transform.eulerAngles.z);
            }
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0f);
        } else if (Mathf.Abs(base.transform.eulerAngles.x - 0f) < 2f) {
            // When upright, the lowest allowed Y grows with fill: a ratio of 1 adds 0.201 above
            // the desktop, and 0.05 mol (ratio 0.5) adds 0.101.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + fYiChun / 0.1f * 0.2f + 0.001f, Lab3D.labScene.desktopMin.z + 0f);
        }
        // Above 230 the flame lights directly, skipping the gmeHuoChai animation and jumping to
        // burning state 2.
        if (labObj.chemContainer.wendu > 230f) {
            gmeFire.SetActive(true);
            gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
            if (!gmeFire.GetComponent<ParticleSystem>().isPlaying) {
                gmeFire.GetComponent<ParticleSystem>().Play();
            }
            _KongQiStartSize = 0.03f;
            gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
            iDianRanState = 2;
        }
        // isDianRaning is a request flag. Exactly one linkedBys entry cancels it and resets the
        // state to 0.
        if (labObj.isDianRaning) {
            if (labObj.linkedBys.Count == 1) {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            } else {
                // State 0 puts gmeHuoChai at a fixed local start offset and starts a one-second
                // iTween move to gmeBottom.
                if (iDianRanState == 0) {
                    gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0f);
                    gmeHuoChai.SetActive(true);
                    iTween.MoveTo(gmeHuoChai, gmeBottom.position, 1f);
                    iDianRanState = 1;
                }
                // State 1 waits until gmeHuoChai is within 0.001 of gmeBottom. Until then the move
                // is reissued at most once per second, timed by _addiTween, so a target that has
                // moved is still reached.
                if (iDianRanState == 1) {
                    if (Vector3.Distance(gmeHuoChai.transform.position, gmeBottom.position) < 0.001f) {
                        labObj.isDianRaning = false;
                        gmeHuoChai.SetActive(false);
                        gmeFire.SetActive(true);
                        gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
                        if (!gmeFire.GetComponent<ParticleSystem>().isPlaying) {
                            gmeFire.GetComponent<ParticleSystem>().Play();
                        }
                        _KongQiStartSize = 0.03f;
                        gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                        iDianRanState = 2;
                        iTween.Stop(gmeHuoChai);
                        gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0f);
                        // Seeding OldPos here makes ZhengDangXiMie measure movement from the
                        // lighting point rather than from zero.
                        OldPos = gmeFire.transform.position;
                    } else if (Time.time - _addiTween > 1f) {
                        iTween.MoveTo(gmeHuoChai, gmeBottom.position, 1f);
                        _addiTween = Time.time;
                    }
                }
            }
        }
        if (iDianRanState == 2) {
            // Each burning frame starts as hot (3), and later checks may drop it to 0. Only the
            // final value reaches the container.
            iHeatingType_HC = 3f;
            // Body height follows the fill ratio. At 0.003 mol or less (ratio 0.03) the object
            // deletes itself and the rest of Update is skipped.
            gmeBodyCube.transform.localScale = new Vector3(1f, fYiChun / 0.1f, 1f);
            if (gmeBodyCube.transform.localScale.y <= 0.03f) {
                Lab3D.DeleteLabObject(labObj.name);
                return;
            }
            // fYiChun * 10 <= 0.95 is the same as a fill ratio of 0.95 or less. Above that, the
            // core keeps its current scale.
            if (fYiChun * 10f <= 0.95f) {
                gmeCubeXin.transform.localScale = new Vector3(1f, fYiChun / 0.1f + 0.05f, 1f);
            }
            // The flame point moves with fill: ratio 1 gives local Y -0.1975, and ratio 0 gives
            // 0.0025. The fire particles then follow it in world space.
            gmeHuoXin.transform.localPosition = new Vector3(0f, -0.2f * (fYiChun / 0.1f) + 0.0025f, 0f);
            gmeFire.transform.position = gmeHuoXin.transform.position;
            string oldParentName = labObj.parentName;
            float fDepth = 0f;
            // Finds the container the flame point is in. A positive fDepth, or a parent with no
            // liquid, means the flame is not submerged. Otherwise it is marked as in liquid and
            // put out (state -1).
            LabObjectChem parentObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position, out fDepth);
            if (parentObj != null) {
                labObj.parentName = parentObj.name;
                labObj.chemContainer.parentLabObj = parentObj;
                if (fDepth > 0f || parentObj.chemContainer.liquidV <= 0f) {
                    labObj.chemContainer.isInParentLiquid = false;
                } else {
                    labObj.chemContainer.isInParentLiquid = true;
                    iDianRanState = -1;
                    iHeatingType_HC = 0f;
                    gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                }
            } else {
                labObj.parentName = "";
                labObj.chemContainer.parentLabObj = null;
                labObj.chemContainer.isInParentLiquid = false;
            }
            // A changed parent flags the container so its reactions are recomputed.
            if (oldParentName != labObj.parentName) {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }
            float fYangQi = 0f;
            bool useParentGas = false;
            // With no parent, or a parent whose GameObject name starts with the prefix outside
            // SCENE_NAME_2, a fixed 0.21 O2 fraction is used and the fKongQiConstant timer resets.
            // Only this branch subtracts 乙醇, at 0.0005 per second while still hot.
            if (parentObj == null || (Lab3D.currentSceneName != "SCENE_NAME_2" && parentObj.gmeObj.name.StartsWith("OBJECT_NAME_PREFIX"))) {
                fKongQiConstant = 0f;
                fYangQi = 0.21f;
                if (gmeFire.GetComponent<ParticleSystem>().startSize == 0f || !gmeFire.GetComponent<ParticleSystem>().isPlaying) {
                    iHeatingType_HC = 0f;
                }
                if (iHeatingType_HC == 3f) {
                    int yPIndex = labObj.chemContainer.GetYPIndex("乙醇");
                    if (labObj.chemContainer.yp_mol[yPIndex] > 0f) {
                        labObj.chemContainer.yp_mol[yPIndex] -= 0.0005f * Time.deltaTime;
                    }
                }
            } else if (Lab3D.currentSceneName == "SCENE_NAME_2" && parentObj.name.StartsWith("九孔垫片")) {
                GameObject gmePsXj = Lab3D.GetChildGameObjectByName(parentObj.gmeObj, "ps_xj");
                if (gmePsXj != null && !gmePsXj.GetComponent<MeshRenderer>().material.name.StartsWith("heat")) {
                    fKongQiConstant += Time.deltaTime;
                    fYangQi = (fKongQiConstant < 5f) ? 0.21f : 0f;
                } else {
                    useParentGas = true;
                }
            } else {
                useParentGas = true;
            }
            // Fraction = O2 mol / all gas mol. A missing O2 entry or a total below 1e-10 gives 0,
            // which avoids dividing by zero.
            if (useParentGas) {
                int yangQiIndex = parentObj.chemContainer.GetYPIndex("O2");
                float fYangQiMol = (yangQiIndex == -1) ? 0f : parentObj.chemContainer.yp_mol[yangQiIndex];
                if (parentObj.chemContainer.all_qiti_mol < 1e-10) {
                    fYangQi = 0f;
                } else {
                    fYangQi = fYangQiMol / parentObj.chemContainer.all_qiti_mol;
                }
            }
            // Above 0.22 the flame grows: 0.41 gives 0.05 * 0.20 + 0.03 = 0.04, and the stored
            // size resets to 0.03. Above 0.03, a fixed 0.21 included, the stored size is applied
            // and movement is checked. At 0.03 or below the flame goes out.
            if (fYangQi > 0.22) {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (fYangQi - 0.21f) + 0.03f;
                iHeatingType_HC = 3f;
                _KongQiStartSize = 0.03f;
                OldPos = gmeFire.transform.position;
            } else if (fYangQi > 0.03) {
                gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                ZhengDangXiMie();
            } else {
                // Smoke plays only if the flame was still hot at this point, so a flame already
                // out does not smoke twice.
                if (iHeatingType_HC == 3f) {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iDianRanState = -1;
                iHeatingType_HC = 0f;
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
                gmeFire.GetComponent<ParticleSystem>().Stop();
            }
            // Once 乙醇 is used up it is clamped to 0 and the fire object is turned off. The negated
            // test also catches NaN.
            if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("乙醇")] > 0f)) {
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("乙醇")] = 0f;
                if (iHeatingType_HC == 3f) {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iHeatingType_HC = 0f;
                gmeFire.SetActive(false);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            }
            if (iHeatingType_HC == 3f) {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            } else {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }
        // Runs in every state. While the active flame's size is in (0, 0.03], the movement check
        // may zero _KongQiStartSize, and the next burning frame in the middle band applies that
        // size.
        if (gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f && gmeFire.GetComponent<ParticleSystem>().startSize > 0f) {
            ZhengDangXiMie();
        }
        if (labObj.labRongQi.isZhenDang) {
            _ShakeGame();
        }
        // Link and position fixes run last so they see this frame's transform changes.
        Lab3D.UpdateLinkTos(labObj);
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    /// <summary>
    /// Skipped while a released object is held with the mouse down. Otherwise it snaps to each link
    /// that is not "水位高度依赖" and makes the body kinematic; with several such links, the last one
    /// wins.
    /// </summary>
    public void UpdateTransFormForLink() {
        if (base.gameObject.layer == LayerMask.NameToLayer("实验对象release") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
            if (linkedTo.linkType != "水位高度依赖") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
        }
    }

    /// <summary>
    /// Acts only at a size of exactly 0.03. Speed is distance divided by deltaTime, and anything
    /// over 5 per second zeroes _KongQiStartSize: moving 0.1 in a 0.016 s frame gives 6.25. A zero
    /// OldPos makes the first call measure no movement.
    /// </summary>
    private void ZhengDangXiMie() {
        if (gmeFire.GetComponent<ParticleSystem>().startSize != 0.03f) {
            return;
        }
        Vector3 position = gmeFire.transform.position;
        float moveDistance = 0f;
        if (OldPos != Vector3.zero) {
            moveDistance = Vector3.Distance(position, OldPos);
        }
        OldPos = position;
        if (moveDistance / Time.deltaTime > 5f) {
            _KongQiStartSize = 0f;
        }
    }

    /// <summary>
    /// A shake starts only on a free object: no linkedBys, and no linkedTos except a single
    /// "水位高度依赖". Otherwise the request is cleared. _zhenDang blocks restarts until the current
    /// shake ends.
    /// </summary>
    private void _ShakeGame() {
        if (!isShaking && _zhenDang) {
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "水位高度依赖"))) {
                backupPosition = base.gameObject.transform.position;
                backupeulerAngles = base.gameObject.transform.eulerAngles;
                isShaking = true;
                startTimeZD = Time.time;
                _zhenDang = false;
            } else {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }
        if (!isShaking) {
            return;
        }
        // After 2 seconds the backed-up transform is restored and _KongQiStartSize is zeroed,
        // which puts out a flame sitting at the middle band.
        if (Time.time - startTimeZD > 2f) {
            isShaking = false;
            _zhenDang = true;
            base.gameObject.transform.position = backupPosition;
            base.gameObject.transform.eulerAngles = backupeulerAngles;
            labObj.labRongQi.isZhenDang = false;
            _KongQiStartSize = 0f;
            return;
        }
        // Swings currentRadZD between minRadZD and maxRadZD at speedZD per second, with boolZD
        // holding the direction. At each end it turns around and steps back in the same frame.
        if (labObj.labRongQi.boolZD) {
            if (labObj.labRongQi.currentRadZD > 180f) {
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }
            if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD) {
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
            } else {
                labObj.labRongQi.boolZD = false;
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
            }
        } else {
            if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD) {
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
            } else {
                labObj.labRongQi.boolZD = true;
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
            }
        }
        base.gameObject.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
        // Detaches from any parent on every shaking frame so the world-space angle applies
        // directly.
        base.gameObject.transform.parent = null;
        // While shaking, links are turned off except "水位高度依赖" targets. Otherwise all links are
        // turned back on.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang) {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
                if (linkToProperty.linkType != "水位高度依赖") {
                    linkToProperty.isEnable = false;
                }
            }
        } else {
            foreach (Lab3D.LinkByProperty linkByProperty2 in labObj.linkByPropertys) {
                linkByProperty2.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty2 in labObj.linkToPropertys) {
                linkToProperty2.isEnable = true;
            }
        }
        // Shrinks the stored flame size by 0.015 per second, so 0.03 reaches zero after 2 s. A
        // value that goes negative is clamped to 0 on the next frame.
        if (_KongQiStartSize >= 0f) {
            _KongQiStartSize -= 0.015f * Time.deltaTime;
        } else {
            _KongQiStartSize = 0f;
        }
    }
}
