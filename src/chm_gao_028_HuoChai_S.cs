/*
 * Simulates a lab object that lights itself, burns and goes out, drawing its state from a chemical
 * container holding potass_dichromate and from the oxygen around it. Awake registers the object
 * with Lab3D; Start fills the container and hides the fire, ember and smoke. Each Update moves
 * iDianRanState from 0 to 2 once the object leaves a box around gmeHuoChaiHe, then keeps the flame
 * going while it uses up the reagent, reads the oxygen fraction and checks for water and fast
 * motion. Once the smoke has more than 15 particles, the object deletes itself. While burning, it
 * can also light other objects below it or touching it.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class chm_gao_028_HuoChai_S : MonoBehaviour
{
    public GameObject gmeHuoXin;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;
    /// <summary>
    /// Reference object for ignition: the object lights once its position leaves a small box
    /// measured from this object's position.
    /// </summary>
    public GameObject gmeHuoChaiHe;

    GameObject gmeSmoke;
    GameObject gmeHuoChaiTou;
    GameObject gmeObjMain;
    /// <summary>
    /// Child whose world position is the point used to find which container, if any, the object is
    /// inside.
    /// </summary>
    GameObject gmeIn;
    /// <summary>
    /// Registry record shared with Lab3D; its chemContainer holds the reagent amount and the
    /// heating state that Update reads and writes.
    /// </summary>
    LabObjectChem labObj;

    LabObject TheLabobj;
    /// <summary>
    /// 0 while unlit, 2 from ignition onward, -1 once put out by fast motion or low oxygen;
    /// external code may read or set it.
    /// </summary>
    public int iDianRanState;

    /// <summary>
    /// Distance moved since the previous hot frame; it is kept between frames and only recomputed
    /// when OldPos is nonzero.
    /// </summary>
    float distance;
    /// <summary>
    /// Position and time from the previous hot frame; zero means no sample yet, so the first hot
    /// frame yields no speed.
    /// </summary>
    Vector3 OldPos;
    float OldTime;
    /// <summary>
    /// Last found child of an object named gmeFireH2 that the flame touched.
    /// </summary>
    GameObject gmeFireH2;

    void Awake()
    {
        // Builds the registry record before any Start runs, using the object's current transform
        // as its initial pose and limits.
        gmeObjMain = this.gameObject;
        labObj = new LabObjectChem();
        labObj.name = gmeObjMain.name;
        labObj.gmeObj = gmeObjMain;
        labObj.type = "LabNormalObject";
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.parentName = "";
        labObj.prefabName = "chm_gao_028_HuoChai";
        labObj.isCastShadows = true;
        labObj.isUseGravity = false;
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isFreeObject = true;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position is kept in an interval: x between -0.48 and 0.25, y up to 0.56, with the other
        // bounds taken from the scene's desktop.
        labObj.limitMinPosition = new Vector3(-0.48f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(0.25f, 0.56f, Lab3D.labScene.desktopMax.z);
        // Rotation limits are fixed; the minimum is replaced with an X of 0 once the object is
        // lit, see Update and UpdateTransFormForLink.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0f, -136.6489f);
        Lab3D.AddTCBoxA(labObj, "LabNormalObject");

        Lab3D.labObjs.Add(labObj);

        // Reading .material gives this renderer its own material instance, so recoloring it later
        // affects only this object; OnDestroy destroys that instance.
        gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.15294118f, 0.09411765f, 1f));
        gmeIn = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "gmeGuanKou_0");

        if (GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    void Start()
    {
        // Renaming happens in Start, after Awake stored the prefab name, so the unique name is
        // copied back into labObj just below.
        gmeObjMain.name = "gao_028_HuoChai_S_" + Lab3D.ObjNameNO++;

        TheLabobj = new LabObject();

        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;

        // isRigidbody was set to false in Awake, so the Rigidbody settings are skipped unless
        // other code changes the flag before Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        labObj.chemContainer.isMiFeng = true;

        labObj.chemContainer.fMaxV = 1f;//最大混合后体积

        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        // The container starts with only 0.02 mol of potass_dichromate; Update scales the visible
        // body to this amount and treats 0.0002 mol as empty.
        labObj.chemContainer.ClearYP();
        labObj.chemContainer.AddYP("potass_dichromate", 0.02f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("potass_dichromate")] = 1;

        // Fire, ember and smoke all start hidden; the flame appears only when Update moves
        // iDianRanState to 2.
        gmeHuoXin.SetActive(false);
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "gmeSmoke");

        // The head child is optional; when missing, gmeHuoChaiTou stays null and Update skips the
        // head changes.
        if (Lab3D.GetChildGameObjectStartsWith(this.gameObject, "gmeTou_029_HuoChai_Tou") != null)
        {
            gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "gmeTou_029_HuoChai_Tou");
            gmeHuoChaiTou.SetActive(true);

            {
                MeshRenderer rdrd;
                Material mat;
                rdrd = gmeHuoChaiTou.GetComponent<MeshRenderer>();
                mat = rdrd.material;
                // Unlit look: grey, half-smooth head, replaced by a black, smaller head once lit.
                mat.color = new Color(0.58823526f, 0.58823526f, 0.58823526f, 1f);
                mat.SetFloat("_Smoothness", 0.5f);
                mat.SetFloat("_Metallic", 0.15f);
            }

            gmeHuoChaiTou.transform.localScale = new Vector3(0.7269323f, 0.7269323f, 0.7269323f);
            gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07018001f, 0f, 0f);
        }

        gmeSmoke.SetActive(false);
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        gmeFire.GetComponent<ParticleSystem>().Stop();
        gmeFire.SetActive(false);

        iDianRanState = 0;
    }

    void Update()
    {
        // A burning flame lights any object named gmeFireH2 within 0.01 units by turning on its
        // gmeSmokeFlame child.
        if (gmeFire.activeInHierarchy && gmeFire.GetComponent<ParticleSystem>().isPlaying)
        {
            Collider[] colliders = Physics.OverlapSphere(gmeFire.transform.position, 0.01f);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].name == "gmeFireH2")
                {
                    gmeFireH2 = Lab3D.GetChildGameObjectByName(colliders[i].gameObject, "gmeSmokeFlame");
                    if ((gmeFireH2 != null))
                    {
                        gmeFireH2.SetActive(true);
                    }
                }
            }
        }

        // The smoke is started on the first frame it is active; once it is playing and holds more
        // than 15 particles, the whole object and its children are deleted and nothing else runs
        // this frame.
        if (gmeSmoke.activeSelf)
        {
            if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            else if (gmeSmoke.GetComponent<ParticleSystem>().particleCount > 15)
            {
                DeleteLabObject(gmeObjMain.name);
                return;
            }
        }

        // Ignition: the object must stay within ±0.041 in x of gmeHuoChaiHe and from its y up to
        // 0.0222 above. For example, with gmeHuoChaiHe at x = 0, moving to x = 0.05 lights it.
        if (iDianRanState == 0)
        {
            Vector3 CubePosition = base.gameObject.transform.position;
            Vector3 HePosition = gmeHuoChaiHe.transform.position;
            if (CubePosition.x > HePosition.x + 0.041f || CubePosition.x < HePosition.x - 0.041f
                || CubePosition.y > HePosition.y + 0.0222f || CubePosition.y < HePosition.y)
            {
                iDianRanState = 2;
                if (GetComponent<AudioSource>().isPlaying == false)
                {
                    GetComponent<AudioSource>().Play();
                }
                gmeFire.SetActive(true);
            }
        }

        // Runs on every frame in state 2, so the flame, ember and HOT state are set again each
        // frame and the object is always detached from its parent.
        if (iDianRanState == 2)
        {
            base.gameObject.transform.parent = null;
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            gmeHuoXin.SetActive(true);
            if (gmeFire.GetComponent<ParticleSystem>().isPlaying == false)
            {
                gmeFire.GetComponent<ParticleSystem>().Play();
            }
            if (gmeHuoChaiTou != null)
            {
                {
                    MeshRenderer rdrd;
                    Material mat;
                    rdrd = gmeHuoChaiTou.GetComponent<MeshRenderer>();
                    mat = rdrd.material;
                    mat.color = new Color(0f, 0f, 0f, 1f);
                    mat.SetFloat("_Smoothness", 0f);
                    mat.SetFloat("_Metallic", 5f);
                }
                gmeHuoChaiTou.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07166f, 0f, 0f);
            }
        }

        // Everything from here to the speed check only runs while the container is HOT.
        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
        {
            // While the object is on the Default layer and the mouse is down, the X rotation
            // minimum is raised to 0 and the flame is turned to point up.
            if (base.gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
            {
                labObj.limitMinEulerAngles = new Vector3(0f, 0f, -136.6489f);
                gmeFire.transform.localEulerAngles = new Vector3(312f, 90f, 270f);
            }

            RaycastHit hit;
            // Lights objects directly below the flame: the downward ray's first hit is checked by
            // name, and its fire child must be within 0.01 units of this flame.
            if (Physics.Raycast(new Ray(gmeFire.transform.position, Vector3.down), out hit))
            {
                GameObject kkk = hit.transform.gameObject;
                LabObject labObjHit = new LabObject();
                labObjHit.gmeObj = kkk;
                labObjHit.name = kkk.name;

                if (kkk.name.Length > 11 && kkk.name.Length <= 14)
                {
                    if (kkk.name.Substring(0, 11) == "chm_chu_MuTiao" && labObjHit.linkedBys.Count != 1)
                    {
                        GameObject gmeSmokeFlame = Lab3D.GetChildGameObjectStartsWith(kkk, "gmeSmokeFlame");
                        if (Vector3.Distance(gmeFire.transform.position, gmeSmokeFlame.transform.position) < 0.01f)
                        {
                            kkk.GetComponent<_JiuJingDeng_S>().iDianRanState = 2;
                            gmeSmokeFlame.SetActive(true);
                            if (gmeSmokeFlame.GetComponent<ParticleSystem>().isPlaying == false)
                            {
                                gmeSmokeFlame.GetComponent<ParticleSystem>().Play();
                            }
                        }
                    }
                }
                else if (kkk.name.StartsWith("chm_chu_049_QiTi28") && Lab3D.currentSceneName == ("chm_gao_028"))
                {
                    GameObject gmeLaZhuFire = Lab3D.GetChildGameObjectStartsWith(kkk, "gmeFire");
                    if (Vector3.Distance(gmeFire.transform.position, gmeLaZhuFire.transform.position) < 0.01f)
                    {
                        kkk.GetComponent<chm_chu_039_LaZhu_S>().iDianRanState = 2;
                        gmeLaZhuFire.SetActive(true);
                        if (gmeLaZhuFire.GetComponent<ParticleSystem>().isPlaying == false)
                        {
                            gmeLaZhuFire.GetComponent<ParticleSystem>().Play();
                        }
                    }
                }
            }

            // Speed test: distance moved per second between hot frames. On the first sample both
            // values are 0, and 0/0 gives NaN, which fails the > 5 test.
            Vector3 NowPosition = base.transform.position;
            if (OldPos != Vector3.zero)
            {
                distance = Vector3.Distance(NowPosition, OldPos);
            }
            OldPos = NowPosition;

            float fNowTime = Time.time;
            float fDeltaTime = 0f;
            if (OldTime != 0f)
            {
                fDeltaTime = fNowTime - OldTime;
            }
            OldTime = fNowTime;

            // Moving faster than 5 units per second blows the flame out; for example, 0.1 units in
            // 0.016 s is 6.25. State -1 and the black ember are set only on the frame the smoke
            // starts.
            if (distance / fDeltaTime > 5f)
            {
                gmeFire.GetComponent<ParticleSystem>().Stop();
                gmeSmoke.SetActive(true);
                if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false)
                {
                    iDianRanState = -1;
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
            }
        }

        // The rest of the frame runs only for a detached object, which is always the case once
        // state 2 is reached.
        if (base.gameObject.transform.parent == null)
        {
            float fYpMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("potass_dichromate")];
            // The body's x scale and the ember position follow the remaining reagent; for example,
            // 0.01 mol gives scale 0.5 and ember x = -0.03441, and the flame sits 0.002 further
            // along -x.
            gmeBodyCube.transform.localScale = new Vector3(1f * fYpMol / 0.02f, 1f, 1f);
            gmeHuoXin.transform.localPosition = new Vector3(-0.06882f * (fYpMol / 0.02f), 0f, 0f);
            gmeFire.transform.localPosition = gmeHuoXin.transform.localPosition - new Vector3(0.002f, 0f, 0f);

            string oldParentName = labObj.parentName;
            float fJiangYa = 0f;
            // Finds the container holding gmeIn; a positive fJiangYa marks the object as outside
            // that container's liquid, zero or less as inside it.
            LabObjectChem kkk2 = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out fJiangYa);

            if (kkk2 != null)
            {
                labObj.parentName = kkk2.name;
                labObj.chemContainer.parentLabObj = kkk2;

                if (fJiangYa > 0) labObj.chemContainer.isInParentLiquid = false;
                else labObj.chemContainer.isInParentLiquid = true;
            }
            else
            {
                labObj.parentName = "";
                labObj.chemContainer.parentLabObj = null;
                labObj.chemContainer.isInParentLiquid = false;
                kkk2 = null;
            }

            // Changing containers sets isAutoFanYingNeedUpdate so the chemistry is updated for the
            // new parent.
            if (oldParentName != labObj.parentName)
            {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }

            // fO2 is the oxygen mole fraction around the flame: from the container's gas when
            // inside one (0 when it has no O2 or under 1e-10 mol of gas), otherwise 0.21 for open
            // air.
            float fO2 = 0f;
            if (kkk2 != null)
            {
                float fO2Mol = 0f;
                int iO2Index = kkk2.chemContainer.GetYPIndex("O2");
                if (iO2Index != -1)
                {
                    fO2Mol = kkk2.chemContainer.yp_mol[iO2Index];
                }
                if (kkk2.chemContainer.all_qiti_mol < 1e-10)
                {
                    fO2 = 0f;
                }
                else
                {
                    fO2 = fO2Mol / kkk2.chemContainer.all_qiti_mol;
                }
            }
            else
            {
                fO2 = 0.21f;
                // Reagent is only used up in open air: 0.001 mol per second while above 0.0002, so
                // a full 0.02 mol lasts about 19.8 s.
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                {
                    int t = labObj.chemContainer.GetYPIndex("potass_dichromate");
                    if (labObj.chemContainer.yp_mol[t] > 0.0002f)
                    {
                        labObj.chemContainer.yp_mol[t] -= 0.001f * Time.deltaTime;
                    }
                }
            }

            // Only the first object whose name starts with ShuiCao is checked; if the ember lies
            // in its local box (x ±0.092, y 0.005 to 0.056, z ±0.063), that decides
            // isInParentLiquid over the container result.
            for (int i = 0; i < Lab3D.labObjs.Count; i++)
            {
                if (Lab3D.labObjs[i].name.StartsWith("ShuiCao"))
                {
                    Vector3 v3LocalPositionOfHeatSource
                            = Lab3D.labObjs[i].gmeObj.transform.InverseTransformPoint(gmeHuoXin.transform.position);

                    if (v3LocalPositionOfHeatSource.y > 0.005f && v3LocalPositionOfHeatSource.y < 0.056f
                        && v3LocalPositionOfHeatSource.x > -0.092f && v3LocalPositionOfHeatSource.x < 0.092f
                        && v3LocalPositionOfHeatSource.z > -0.063f && v3LocalPositionOfHeatSource.z < 0.063f)
                    {
                        labObj.chemContainer.isInParentLiquid = true;
                    }
                    else
                    {
                        labObj.chemContainer.isInParentLiquid = false;
                    }
                    break;
                }
            }

            // Being in liquid sets fO2 to 0, which sends the HOT case into the low-oxygen branch
            // below and puts the flame out.
            if (labObj.chemContainer.isInParentLiquid)
            {
                fO2 = 0f;
                if (kkk2 == null || gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                    gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                }
            }

            // Above 0.22 the flame grows with oxygen: pure O2 (fO2 = 1) gives 0.05 × 0.79 + 0.03 =
            // 0.0695, and this branch also forces the container to HOT. Open air at 0.21 falls
            // into the next branch with the base size 0.03.
            if (fO2 > 0.22)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (fO2 - 0.21f) + 0.03f;
            }
            else if (fO2 > 0.15)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.03f;
            }
            else if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                gmeSmoke.SetActive(true);
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                gmeFire.GetComponent<ParticleSystem>().Stop();
                if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iDianRanState = -1;
                return;
            }

            // Reagent never drops below 0.0002 mol; reaching that floor stops heating, shrinks the
            // flame to size 0 and starts the smoke. The negated test also catches NaN.
            if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("potass_dichromate")] > 0.0002f))
            {
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("potass_dichromate")] = 0.0002f;
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                {
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeSmoke.SetActive(true);
                    if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
                    {
                        gmeFire.GetComponent<ParticleSystem>().startSize = 0f;
                    }
                    if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false)
                    {
                        gmeSmoke.GetComponent<ParticleSystem>().Play();
                    }
                }
                gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
            }
        }

        // Link order: refresh the positions published to links, let Lab3D recompute them, apply
        // them to this transform, clamp with FixPosition and FixVelocity, then publish the final
        // clamped position again.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void OnDestroy()
    {
        // Destroys the per-object material instances that Awake and Start created by reading
        // .material.
        DestroyImmediate(gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material);
        DestroyImmediate(gmeHuoChaiTou.GetComponent<MeshRenderer>().material);
    }

    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// Publishes the current world position to each link that follows this object.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty lk in labObj.linkToPropertys)
        {
            lk.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Links are not applied while the object is on the Default layer and the mouse is down, so
        // the user's move wins over the link.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown) return;

        GameObject gmeLinkByProperty = null;
        foreach (Lab3D.LinkedTo linkToProperty in labObj.linkedTos)//查找关联对象
        {
            // Any link type other than linkByParent makes the Rigidbody kinematic and snaps the
            // object to the linked position plus the stored offset.
            if (linkToProperty.linkType != "linkByParent")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                Vector3 position2 = labObj.gmeObj.transform.position = linkToProperty.linkByProperty.position + linkToProperty.relativePosition;
                labObj.gmeObj.transform.position = position2;
                continue;
            }

            // linkByParent links are handled only while on the Default layer or when this is the
            // only link, and only if the linked object still exists.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Default") && labObj.linkedTos.Count != 1) continue;

            if (Lab3D.FindLabObjectByGuid(linkToProperty.guid) == null) continue;
            gmeLinkByProperty = Lab3D.FindLabObjectByGuid(linkToProperty.guid).gmeObj;

            // The rotation minimum follows the ember: X 0 with an upward flame while lit, the
            // starting -48.7264 otherwise.
            if (gmeHuoXin.activeSelf)
            {
                labObj.limitMinEulerAngles = new Vector3(0f, 0f, -136.6489f);
                gmeFire.transform.localEulerAngles = new Vector3(312f, 90f, 270f);
            }
            else
            {
                labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0f, -136.6489f);
            }
            // Only z is copied from the linked object; x and y keep their current values.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkByProperty.transform.position.z);
        }
    }

    /// <summary>
    /// Deletes a lab object and, depth first, every object whose parentName is its name.
    /// </summary>
    public void DeleteLabObject(string labObjName)
    {
        int o = 0;

        while (true)
        {
            {
                if (o >= Lab3D.labObjs.Count)
                {
                    break;
                }

                // After a recursive delete the index is not advanced, because that child has left
                // labObjs and the next entry has moved into slot o.
                if (Lab3D.labObjs[o].parentName == labObjName)
                {
                    DeleteLabObject(Lab3D.labObjs[o].name);
                }
                else
                {
                    o++;
                }
            }
        }

        LabObject labobj = Lab3D.FindLabObjectByName(labObjName);

        // The liquid-flow object is destroyed only when the record's ToString() returns
        // "LabObjectChem".
        if (labobj.ToString() == "LabObjectChem")
        {
            Destroy(((LabObjectChem)labobj).gmeLiuShui);
        }
        Lab3D.RemoveLinkTos(labobj, true);

        GameObject gmeIn;
        // A child named gmeIn is detached before DestroyImmediate, so it is not destroyed along
        // with the object.
        gmeIn = Lab3D.GetChildGameObjectByName(labobj.gmeObj, "gmeIn");
        if ((gmeIn != null))
        {
            gmeIn.transform.SetParent(null);
        }

        // Removes the object's transform control and registry entry, refreshes the player, then
        // recomputes every remaining object's links so none still point at the deleted one.
        Lab3D.tranCtrls.Remove(Lab3D.FindTCByGameObject(labobj.gmeObj));
        DestroyImmediate(labobj.gmeObj);
        Lab3D.labObjs.Remove(labobj);
        Lab3D.UpdatePlayerAndPlayerControl();
        foreach (LabObject labObjL5 in Lab3D.labObjs)
        {
            Lab3D.UpdateLinkTos(labObjL5);
        }
    }

    /// <summary>
    /// While touching another collider with its flame playing, this object lights the other
    /// object's root by setting its state to 1 and isDianRaning, and moves that object's
    /// gmeHuoChai.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        GameObject hh = null;
        MuTiao_S mt = null;
        _mutiao_019_S mtao = null;
        chm_chu_MuTiao mu = null;
        mutiaoJCH2 mutiao = null;
        MuTiao029_S mutiao029 = null;
        chm_chu_QinQi qinqi = null;

        hh = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);

        // Roots whose names start with chm_chu_043_MuTiao_02 are checked first through MuTiao_S in
        // any scene, then through the component that matches the current scene.
        if (hh.name.Length > 6 && hh.name.StartsWith("chm_chu_043_MuTiao_02")
            && gmeFire.GetComponent<ParticleSystem>().isPlaying)
        {
            if (hh.transform.GetComponent<MuTiao_S>() != null)
            {
                mt = hh.transform.GetComponent<MuTiao_S>();
                // Alignment test used by every branch: this flame within 0.003 in x of the target
                // flame, and the target flame 0 to 0.02338 above it. For example, a height gap of
                // 0.015 passes, while a negative gap fails.
                if (Mathf.Abs(gmeFire.transform.position.x - mt.gmeFire.transform.position.x) < 0.003f
                    && mt.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                    && mt.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                {
                    mt.iDianRanState = 1;
                    mt.labObj.isDianRaning = true;
                    mt.gmeHuoChai.transform.localPosition = mt.gmeBottom.localPosition;
                }
            }

            if (Lab3D.currentSceneName == ("chm_chu_019"))
            {
                if (hh.transform.GetComponent<_mutiao_019_S>() != null)
                {
                    mtao = hh.transform.GetComponent<_mutiao_019_S>();
                    if (Mathf.Abs(gmeFire.transform.position.x - mtao.gmeFire.transform.position.x) < 0.003f
                        && mtao.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        && mtao.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                    {
                        mtao.iDianRanState = 1;
                        mtao.labObj.isDianRaning = true;
                        mtao.gmeHuoChai.transform.localPosition = new Vector3(0.02520001f, -0.205f, 0f);
                    }
                }
            }
            else if (Lab3D.currentSceneName == ("chm_chu_043"))
            {
                if (hh.transform.GetComponent<chm_chu_MuTiao>() != null)
                {
                    mu = hh.transform.GetComponent<chm_chu_MuTiao>();
                    if (Mathf.Abs(gmeFire.transform.position.x - mu.gmeFire.transform.position.x) < 0.003f
                        && mu.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        && mu.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                    {
                        mu.iDianRanState = 1;
                        mu.labObj.isDianRaning = true;
                        mu.gmeHuoChai.transform.position = hh.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                    }
                }
            }
            else if (Lab3D.currentSceneName == "chm_chu_049")
            {
                if (hh.transform.GetComponent<mutiaoJCH2>() != null)
                {
                    mutiao = hh.transform.GetComponent<mutiaoJCH2>();
                    if (Mathf.Abs(gmeFire.transform.position.x - mutiao.gmeFire.transform.position.x) < 0.003f
                        && mutiao.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        && mutiao.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                    {
                        mutiao.iDianRanState = 1;
                        mutiao.labObj.isDianRaning = true;
                        mutiao.gmeHuoChai.transform.position = hh.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                    }
                }
            }
            else if (Lab3D.currentSceneName == ("chm_chu_029"))
            {
                if (hh.transform.GetComponent<MuTiao029_S>() != null)
                {
                    mutiao029 = hh.transform.GetComponent<MuTiao029_S>();
                    if (Mathf.Abs(gmeFire.transform.position.x - mutiao029.gmeFire.transform.position.x) < 0.003f
                        && mutiao029.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        && mutiao029.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                    {
                        mutiao029.iDianRanState = 1;
                        mutiao029.labObj.isDianRaning = true;
                        mutiao029.gmeHuoChai.transform.position = hh.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                    }
                }
            }
        }

        // In scene chm_chu_QinQi, roots named chm_gao_002… are lit through chm_chu_QinQi with a
        // wider x tolerance (0.00881909) and a smaller height window (0 to 0.00598728).
        if (hh.name.Length >= 5 && hh.name.StartsWith("chm_gao_002")
            && gmeFire.GetComponent<ParticleSystem>().isPlaying
            && Lab3D.currentSceneName == ("chm_chu_QinQi"))
        {
            if (hh.transform.GetComponent<chm_chu_QinQi>() != null)
            {
                qinqi = hh.transform.GetComponent<chm_chu_QinQi>();
                if (Mathf.Abs(gmeFire.transform.position.x - qinqi.gmeFire.transform.position.x) < 0.00881909f
                    && qinqi.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.00598728f
                    && qinqi.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                {
                    qinqi.iDianRanState = 1;
                    qinqi.labObj.isDianRaning = true;
                    qinqi.gmeHuoChai.transform.position = hh.transform.gameObject.transform.position + new Vector3(0.07f, 0.045f, 0f);
                }
            }
        }
    }
}
