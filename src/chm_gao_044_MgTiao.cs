/*
 * Registers this object as a LabObjectChem with Lab3D, sets up its link and movement limits, and
 * keeps its position, tilt, reaction state and bubbles matched to whatever container holds it.
 * Awake builds the lab object and its link properties. Start fills its chemical container with
 * startMol of "CuSO4.5H2O" and runs one Update. LateUpdate finds the enclosing container, picks
 * reaction flags and speed from that container's contents, and passes a bubble amount to it.
 * PSXiuZheng then keeps the bubble particles inside the container's shape. OnTriggerStay hangs the
 * object on a "Shell" collider, after which Update plays a drop animation and copies that object's
 * tween rotation into its container's forced tilt.
 */
using UnityEngine;
using DG.Tweening;

public class chm_gao_044_MgTiao: MonoBehaviour
{
	/// <summary>
	/// Created in Awake, so every other method relies on Awake having run first.
	/// </summary>
	protected LabObjectChem labObj;
    protected ParticleSystem psQiPao;
    /// <summary>
    /// Only read in LateUpdate when the parent container holds neither "CuCO3" nor "CuO": false
    /// turns the automatic reaction off, and true turns it on at speed 0.01.
    /// </summary>
    [HideInInspector]
    public bool hasMoCa;
    /// <summary>
    /// Initial amount added in Start. Update divides the current amount by it to get the X scale,
    /// so half the amount gives a scale of 0.5.
    /// </summary>
    public float startMol;
    #region m_private
    private GameObject shape;
    /// <summary>
    /// isMove and timer drive the 0.5 s drop animation that OnTriggerStay starts.
    /// </summary>
    bool isMove;
    float timer;
    #endregion
    /// <summary>
    /// Set by OnTriggerStay to the collider's object; Update reads that object's rotation every
    /// frame.
    /// </summary>
    private GameObject gmeShiGuan;
    LabObjectChem labShiGuan;
    void Awake()
	{
		labObj = new LabObjectChem ();
		labObj.gmeObj = this.gameObject;
		Lab3D.labObjs.Add (labObj);
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// ObjNameNO is post-incremented, so showName uses ObjNameNO-1 to get the same number. A
		// counter of 5 gives name and showName "MgTiao5" and leaves the counter at 6.
		this.gameObject.name = "MgTiao" + Lab3D.ObjNameNO++;
		labObj.name = this.gameObject.name;
		labObj.showName = "MgTiao" + (Lab3D.ObjNameNO-1);
        psQiPao = this.gameObject.GetComponentInChildren<ParticleSystem>();
        shape = Lab3D.GetChildGameObjectByName(this.gameObject, "Cylinder");
        // Accepts links of type "ganLanShiGuan" inside a local box: x from -0.03 to 0, y from 0 to
        // 0.1, z from -0.01 to 0.01.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "ganLanShiGuan";
        linkByProperty.linkNameSW = "Shell";
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMax.y = 0.1f;
        linkByProperty.rangeMax.x = 0f;
        linkByProperty.rangeMin.y = 0f;
        linkByProperty.rangeMin.z = -0.01f;
        linkByProperty.rangeMax.z = 0.01f;
        linkByProperty.maxLinkCount = 2;//允许挂接试管个数
        labObj.linkByPropertys.Add(linkByProperty);

        // A sliding link: only y may move, from -0.085 to 0. x and z use RevType.DingDian and y
        // uses RevType.HuaDong.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "朝上试管";
        linkToProperty.linkNameSW = "ganLanShiGuan";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty._rangeMin.y = -0.04f;
        linkToProperty._rangeMax.y = 0.01f;
        linkToProperty.rangeMin.y = -0.085f;
        linkToProperty.rangeMax.y = 0f;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);
        // Only a root-level object gets the AddTCBoxA setup.
        if (this.transform.parent == null)
            Lab3D.AddTCBoxA (labObj, "ganLanShiGuan");


        labObj.prefabName = "";
		labObj.parentName = "";

		// Starts as LIMIT_NONE, which keeps links disabled. Update switches it to LIMIT_FIXED once
		// the object is on the "Carry" layer.
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		// Movement is kept within the scene's desktop bounds.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isCastShadows = true;
		labObj.isFreeObject = true;
		labObj.position0 = this.transform.position;
		labObj.scale0 = this.transform.localScale;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);
		labObj.limitMaxEulerAngles = new Vector3 (0, 0, 360);
	}

	// Use this for initialization
	void Start ()
	{
		// A sealed container (isMiFeng) with fixed liquid and solid capacities.
		labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1.0f;
		labObj.chemContainer.fMaxSolidV = 1.4e-06f;
		LabRongQi.initGasDX (labObj.chemContainer);
		// Clearing after the gas setup means the container holds only the startMol added next.
		labObj.chemContainer.ClearYP ();
		labObj.mass = 0.01f;
        labObj.chemContainer.AddYP ("CuSO4.5H2O", startMol);
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("CuSO4.5H2O")] = 1;

		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		// Runs one Update pass now, so the scale and link positions are already set before the
		// first frame.
		Update ();
	}
	//每帧都运行
	void LateUpdate()
	{
		// Saved so a change of container can be detected at the end.
		string oldParentName = labObj.parentName;
        // outDist is used below: a positive value means the object is outside the liquid.
        LabObjectChem labParent = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, this.gameObject.transform.position, out float outDist);
        if (labParent != null)
		{
			labObj.parentName = labParent.name;
			labObj.chemContainer.parentLabObj = labParent;
            // Copies the bubble amount unscaled; the branches below may overwrite it with a scaled
            // value.
            labParent.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA;
            
            // Speed selection: with neither "CuCO3" nor "CuO", the result depends on hasMoCa
            // (0.01, bubbles ×0.01). With "CuO", the speed is 0.05 and bubbles ×0.05. Otherwise
            // the speed is 0.1 and bubbles pass unscaled. With qi_pao_molA of 2 and "CuO" present,
            // the parent gets 0.1.
            if (labParent.chemContainer.GetYPIndex("CuCO3") == -1 && labParent.chemContainer.GetYPIndex("CuO") == -1)
            {
                if (hasMoCa == false)
                {
                    labObj.chemContainer.isAutoFanYing = false;
                    
                }
                else
                {
                    labObj.chemContainer.isAutoFanYing = true;
                    labObj.chemContainer.fanYingSpeed = 0.01f;
                    labParent.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA * 0.01f;
                }
            }
            else if (labParent.chemContainer.GetYPIndex("CuO") != -1)
            {
                labObj.chemContainer.isAutoFanYing = true;
                labObj.chemContainer.fanYingSpeed = 0.05f;
                labParent.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA * 0.05f;//消耗CuO快
               
            }
            else
            {
                labObj.chemContainer.isAutoFanYing = true;
                labObj.chemContainer.fanYingSpeed = 0.1f;
            }
           

            // isInParentLiquid is true only when outDist ≤ 0 and the object is parented directly
            // to the container's gmeObj.
            if (outDist > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else if (this.gameObject.transform.parent != null && this.gameObject.transform.parent == labParent.gmeObj.transform)
            {
                labObj.chemContainer.isInParentLiquid = true;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
        }
		else
		{
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
        }
        // A change of container forces the reaction to be re-evaluated.
        if (oldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true; //强制反应
        }

        PSXiuZheng(psQiPao);
    }

    // Update is called once per frame
    void Update()
	{
        // Lerps localPosition y from 0.12 to 0.0025 over 0.5 s; at timer 0.25, y is 0.06125. Lerp
        // clamps t, so the last frame lands exactly on 0.0025.
        if (isMove)
        {
            timer += Time.deltaTime;
            if (timer > 0.5f)
                isMove = false;
            this.transform.localPosition = Vector3.Lerp(new Vector3(0, 0.12f, 0), new Vector3(0, 0.0025f, 0), timer / 0.5f);
        }

        if (gmeShiGuan != null)
        {
            labShiGuan = Lab3D.FindLabObjectByGameObject(gmeShiGuan) as LabObjectChem;
            if (DOTween.IsTweening(gmeShiGuan.transform))
            {
                // Maps eulerAngles.z to a signed angle: values 0–95 stay as they are, and values
                // above 95 become negative (350 → -10). The result is written as the forced tilt
                // with a full redraw, but only while the object is tweening.
                if (gmeShiGuan.transform.eulerAngles.z >= 0 && gmeShiGuan.transform.eulerAngles.z <= 95)
                {
                    labShiGuan.intDates[0] = (int)Mathf.Round(gmeShiGuan.transform.eulerAngles.z);
                }
                if (gmeShiGuan.transform.eulerAngles.z > 95 && gmeShiGuan.transform.eulerAngles.z <= 360)
                {
                    labShiGuan.intDates[0] = (int)Mathf.Round(gmeShiGuan.transform.eulerAngles.z - 360f);
                }
                labShiGuan.labRongQi.forceDeg = labShiGuan.intDates[0];
                labShiGuan.labRongQi.isForceDeg = true;
                labShiGuan.labRongQi.isReDrawAll = true;
            }
        }

        // One-way switch: once the object is carried, it stays LIMIT_FIXED.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE && this.gameObject.layer == LayerMask.NameToLayer("Carry"))
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        }

        // While an iTween component is present, this object and its parent go to the Default
        // layer. Otherwise, a fixed object has its local rotation reset.
        if (this.gameObject.GetComponent<iTween>() != null)
        {
            this.gameObject.layer = LayerMask.NameToLayer("Default");
            if (this.transform.parent != null)
                this.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
        }
        else if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
        {
            this.transform.localEulerAngles = Vector3.zero;
        }

        labObj.gmeObj.transform.localScale = new Vector3(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("CuSO4.5H2O")] / startMol, labObj.gmeObj.transform.localScale.y, labObj.gmeObj.transform.localScale.z);

        // While LIMIT_NONE, all links are disabled except LinkToPropertys whose linkType is
        // "MgTiao". The one added in Awake is "朝上试管", so it is disabled too.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            foreach (Lab3D.LinkByProperty l in this.labObj.linkByPropertys)
            {
                l.isEnable = false;
            }

            foreach (Lab3D.LinkToProperty l in this.labObj.linkToPropertys)
            {
                if (l.linkType != "MgTiao")
                    l.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty l in this.labObj.linkByPropertys)
            {
                l.isEnable = true;
            }

            foreach (Lab3D.LinkToProperty l in this.labObj.linkToPropertys)
            {
                l.isEnable = true;
            }
        }

        // Order matters: refresh link positions, resolve links, snap the transform, clamp it, then
        // refresh again so the stored link positions match the final transform.
        UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
        Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
    }
    //更新挂接关系
    public void UpdateLinkByPropertys()
    {
        //更新挂接对象关系
        this.labObj.linkByPropertys[0].position = this.gameObject.transform.position;
    }

    /// <summary>
    /// Keeps every LinkToProperty position on the current world position. UpdateLinkByPropertys
    /// does the same, but only for index 0, which Awake creates.
    /// </summary>
    public void UpdateLinkToPropertys()
	{
		//更新被挂接对象关系
		foreach (Lab3D.LinkToProperty l in labObj.linkToPropertys)
		{
			l.position = labObj.gmeObj.transform.position;
		}
	}
    /// <summary>
    /// Skipped while the object is being dragged (Carry layer with the mouse down).
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (this.gameObject.layer == LayerMask.NameToLayer("Carry") && Lab3D.mouseState == MouseState.MouseDown)
            return;
        foreach (Lab3D.LinkedTo l in this.labObj.linkedTos)
        {
            // Any non-"MgTiao" link pins the object: its rigidbody becomes kinematic and it is
            // placed at the link position plus its stored offset.
            if (l.linkType != "MgTiao")
            {
                //固定刚体
                this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                this.labObj.gmeObj.transform.position = l.linkByProperty.position + l.relativePosition;//放挂接位置
                continue;
            }
            // For "MgTiao" links, copies only z from the linked object, when carried or when this
            // is the only link.
            if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Carry") || this.labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(l.guid) == null)
                    continue;
                this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y
                    , Lab3D.FindLabObjectByGuid(l.guid).gmeObj.transform.position.z);//放校准位置
            }
        }
    }

    //触发器相关
    void OnTriggerStay(Collider other)
    {
        // Attaches only to colliders whose name starts with "Shell", and only when the object is
        // unparented, fixed, on the Carry layer, and the mouse is idle.
        if (!other.name.StartsWith("Shell"))
            return;
        if (this.transform.parent != null)
            return;
        if (labObj.limitEXType != ConstLimit.LIMIT_FIXED)
            return;
        if (this.gameObject.layer != LayerMask.NameToLayer("Carry"))
            return;
        if (Lab3D.mouseState != MouseState.None)
            return;
        if (ShowLine.UseObj == this.gameObject)
            ShowLine.UseObj = null;
        // Drops the existing links before reparenting, so no link snapping fights the new parent.
        Lab3D.RemoveLinkTos(labObj,true);
        labObj.linkToPropertys.RemoveAt(1);
        this.gameObject.transform.localEulerAngles = other.transform.localEulerAngles;
        // Moves the object to the other object's "Drop3" child and parents it there; the drop
        // animation in Update then runs in that local space.
        this.gameObject.transform.position = Lab3D.GetChildGameObjectByName(other.gameObject, "Drop3").transform.position;
        this.gameObject.transform.parent = other.transform;
        isMove = true;
        // Rotates the other object to zero over 0.5 s; Update copies that tween into the forced
        // tilt while it runs.
        ShortcutExtensions.DORotate(other.transform,Vector3.zero, 0.5f);
        shape.transform.localEulerAngles = new Vector3(25, 0, 90);
        gmeShiGuan = other.gameObject;
    }

    /// <summary>
    /// Keeps bubbles inside the liquid. A particle is removed by moving it to y=1000 with zero
    /// remaining lifetime.
    /// </summary>
    void PSXiuZheng(ParticleSystem ps)
    {
        LabObjectChem labRongQi;
        float RRgDeg;//容器旋转角度
        ParticleSystem.Particle[] _Particles;
        int max = 0;
        Vector3 psXYZ;
        Vector3 localXYZ;
        float dyy;
        float x, y, height;
        Vector3 torXYZ;
        float dd;
        float rr, rad;
        int v;
        float yy;
        int i;
        float q;

        if (!ps.isPlaying)
            return;

        labRongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, this.transform.position, out q);
        _Particles = new ParticleSystem.Particle[ps.particleCount];
        max = ps.GetParticles(_Particles);

        // Outside any container, every particle is removed.
        if (labRongQi == null)
        {
            for (i = 0; i < max; i++)
            {
                _Particles[i].position = new Vector3(0, 1000, 0);
                _Particles[i].remainingLifetime = 0;
            }
            ps.SetParticles(_Particles, max);
            return;
        }

        // psXYZ is the emitter's position in container space, and RRgDeg is the container's tilt
        // in radians.
        psXYZ = labRongQi.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        RRgDeg = labRongQi.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        for (i = 0; i < max; i++)
        {
            //计算气泡相对容器位置
            localXYZ = labRongQi.gmeObj.transform.InverseTransformPoint(ps.transform.TransformPoint(_Particles[i].position));
            height = localXYZ.y;
            x = localXYZ.x;
            y = localXYZ.z;
            dyy = 0.0025f;

            // Spreads bubbles outward: their distance from the emitter axis in the x-z plane grows
            // by 0.01 per second while their angle is kept.
            rr = Mathf.Sqrt((x - psXYZ.x) * (x - psXYZ.x) + (y - psXYZ.z) * (y - psXYZ.z));
            rad = Math3D.XYToRad(x - psXYZ.x, y - psXYZ.z);
            rr += 0.01f * Time.deltaTime;
            x = psXYZ.x + rr * Mathf.Cos(rad);
            y = psXYZ.z + rr * Mathf.Sin(rad);

            // Removes particles above the container's cut plane, measured along the tilted
            // up-axis, less half of dyy.
            if (x * Mathf.Sin(RRgDeg) + height * Mathf.Cos(RRgDeg) > -dyy / 2 + labRongQi.labRongQi.cutPlanePosition.y * Mathf.Cos(RRgDeg) + labRongQi.labRongQi.cutPlanePosition.x * Mathf.Sin(RRgDeg))
            {
                _Particles[i].position = new Vector3(0, 1000, 0);
                _Particles[i].remainingLifetime = 0;
                continue;
            }

            // dd is the distance from the container axis, tested against the wall radius.
            dd = Mathf.Sqrt(x * x + y * y);
            Math3D.XYToRad(x, y);

            // Below the first HRStep height plus dyy, a particle is held at that height with zero
            // vertical velocity, or removed if it lies outside radius HRStep[0,1]-dyy.
            if (height < labRongQi.labRongQi.HRStep[0, 0] + dyy)
            {
                yy = labRongQi.labRongQi.HRStep[0, 1] - dyy;
                if (dd > yy)
                {
                    _Particles[i].position = new Vector3(0, 1000, 0);
                    _Particles[i].remainingLifetime = 0;
                }
                else
                {
                    torXYZ = new Vector3(x, labRongQi.labRongQi.HRStep[0, 0] + dyy, y);
                    _Particles[i].position = ps.transform.InverseTransformPoint(labRongQi.gmeObj.transform.TransformPoint(torXYZ));
                }
                _Particles[i].velocity = new Vector3(_Particles[i].velocity.x, 0, _Particles[i].velocity.z);//强制其y轴不动
                continue;
            }

            //气泡只沿液体内部运动
            for (v = 0; v < labRongQi.labRongQi.HRCount - 1; v++)
            {
                if (height >= labRongQi.labRongQi.HRStep[v, 0] && height < labRongQi.labRongQi.HRStep[v + 1, 0])
                {
                    yy = labRongQi.labRongQi.HRStep[v, 1] + (1f - (labRongQi.labRongQi.HRStep[v + 1, 0] - height) / (labRongQi.labRongQi.HRStep[v + 1, 0] - labRongQi.labRongQi.HRStep[v, 0])) * (labRongQi.labRongQi.HRStep[v + 1, 1] - labRongQi.labRongQi.HRStep[v, 1]);
                    yy -= dyy;
                    if (dd > yy)
                    {
                        _Particles[i].position = new Vector3(0, 1000, 0);
                        _Particles[i].remainingLifetime = 0;
                    }
                    break;
                }
            }
        }
        // Writes back the moved and removed particles.
        ps.SetParticles(_Particles, max);
    }


    /// <summary>
    /// chm_gao_044_MgTiao
    /// flush memory
    /// </summary>
    private void OnDestroy()
    {
        // Runs each time an instance is destroyed: unloads unused assets and forces a garbage
        // collection.
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
