/*
 * Puts a lab object into the Lab3D scene: it sets up its container contents and then, each frame,
 * follows the container that holds it and drives a particle effect from its body mesh. Awake
 * registers a LabObjectChem with position limits and two link properties. Awake also points the
 * particle system's shape mesh at the body's vertices. Each Update probes the point at gmeIn for a
 * parent container and sets the parent and in-liquid flags. When the parent's container has both
 * "Cu+1" and "Cu+2" entries, it starts the particles and a color tween, and zeroes the parent's
 * Cu+2 amount. While active, it hides shape-mesh vertices above the parent's liquid level, and it
 * refreshes links and position at the end of every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public partial class chm_chu_050_Cu_S : MonoBehaviour
{
    private GameObject gmeBody;
    /// <summary>
    /// Only its world position is used: it is the point tested against containers to find the
    /// parent and the depth.
    /// </summary>
    public GameObject gmeIn;
    private LabObjectChem labObj;
    public GameObject gmeParticleSystem;
    public GameObject GameStart;
    private ParticleSystem PsCD;
    private int[] psReducePSCount;
    private Color[] psReducePSColor;
    private int psReduceCount;
    private int YWState;
    private float _hieght;
    private Mesh mesh;
    private Mesh meshStart;
    private Vector3[] vertices, VerticesStart;
    /// <summary>
    /// Effect phase: 0 is idle, 1 means the reaction effect is running, and 2 means the object left
    /// the liquid while running. Re-entering the liquid resets 2 back to 0.
    /// </summary>
    private int startNum;
    /// <summary>
    /// Parent liquid height from the previous active frame; 0 means no sample has been taken yet.
    /// </summary>
    private float oldLiuideH;
    /// <summary>
    /// Extra height above the parent's liquid level beyond which body vertices are hidden from the
    /// particle shape. It is only reassigned for heights above 0.0364, so lower levels keep the
    /// previous value.
    /// </summary>
    public float _CanShu;
    private void Awake()
    {
        gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Body");
        GameStart = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Take_Effect_Location");
        // The counter is post-incremented, so showName's ObjNameNO - 1 gives the same number. For
        // example, a counter of 5 yields the name suffix 5 and leaves the counter at 6.
        base.gameObject.name = "試管" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "chm_chu_050_Cu_S";
        labObj.isFreeObject = true;
        labObj.type = "试管";
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Position is clamped to the desktop bounds on every axis, and rotation is fixed at zero
        // angles.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // This "全局参数" property is entry 0 of linkToPropertys. Update replaces it each frame with
        // one whose rangeMin.y follows the parent's liquid height.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "全局参数";
        linkToProperty.linkNameSW = "试管";
        linkToProperty.position = base.gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0f, 0.1f, 0f);
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);
        Lab3D.LinkToProperty linkToProperty2 = new Lab3D.LinkToProperty();
        linkToProperty2.linkType = "位置动态";
        linkToProperty2.linkNameSW = "试管";
        linkToProperty2.position = base.gameObject.transform.position;
        linkToProperty2.xRevType = Lab3D.RevType.DingDian;
        linkToProperty2.zRevType = Lab3D.RevType.DingDian;
        linkToProperty2.yRevType = Lab3D.RevType.DingDian;
        linkToProperty2.rangeMin = new Vector3(0f, 0.005f, 0f);
        linkToProperty2.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty2);
        // The shape module's mesh is a Mesh object, so later assignments to mesh.vertices change
        // the emission shape directly. The loop in Update also assumes this mesh has at least as
        // many vertices as the body mesh.
        Lab3D.AddTCBoxA(labObj, "试管");
        Lab3D.labObjs.Add(labObj);
        ParticleSystem particleSystem = gmeParticleSystem.GetComponent<ParticleSystem>();
        ParticleSystem.ShapeModule shape = particleSystem.shape;
        mesh = shape.mesh;
        vertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
        VerticesStart = vertices;
        mesh.vertices = vertices;
    }
    private void Start()
    {
        PsCD = gmeParticleSystem.GetComponent<ParticleSystem>();
        // The container limits, the single "W01" entry with iType 1, and the mass are set here
        // rather than in Awake. Other objects may look up labObj in between.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.fMaxSolidV = 1.4E-06f;
        LabRongQi.initGasDX(labObj.chemContainer);
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        labObj.chemContainer.AddYP("W01", 1f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("W01")] = 1;
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one Update so the links, parent and position are set before the first rendered
        // frame.
        Update();
    }
    private void Update()
    {
        // Only "全局参数" links whose target still exists are handled. A target liquid above 0.0752
        // sets rangeMin.y to liquidHeight - 0.2 (0.08 gives -0.12); otherwise it is set to -0.126.
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "全局参数")
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
            {
                continue;
            }
            LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj) as LabObjectChem;
            if (labObjectChem != null && labObjectChem.labRongQi.liquidHeight > 0.0752f)
            {
                Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
                if (linkToProperty.rangeMin.y == labObjectChem.labRongQi.liquidHeight - 0.2f)
                {
                    continue;
                }
                linkToProperty.linkType = "全局参数";
                linkToProperty.linkNameSW = "试管";
                linkToProperty.position = base.gameObject.transform.position;
                linkToProperty.xRevType = Lab3D.RevType.DingDian;
                linkToProperty.zRevType = Lab3D.RevType.DingDian;
                linkToProperty.yRevType = Lab3D.RevType.DingDian;
                linkToProperty.rangeMin.x = 0f;
                linkToProperty.rangeMin.y = labObjectChem.labRongQi.liquidHeight - 0.2f;
                linkToProperty.rangeMin.z = 0f;
                labObj.linkToPropertys[0] = linkToProperty;
            }
            else
            {
                Lab3D.LinkToProperty linkToProperty2 = new Lab3D.LinkToProperty();
                if (linkToProperty2.rangeMin.y == -0.126f)
                {
                    continue;
                }
                linkToProperty2.linkType = "全局参数";
                linkToProperty2.linkNameSW = "试管";
                linkToProperty2.position = base.gameObject.transform.position;
                linkToProperty2.xRevType = Lab3D.RevType.DingDian;
                linkToProperty2.zRevType = Lab3D.RevType.DingDian;
                linkToProperty2.yRevType = Lab3D.RevType.DingDian;
                linkToProperty2.rangeMin.x = 0f;
                linkToProperty2.rangeMin.y = -0.126f;
                linkToProperty2.rangeMin.z = 0f;
                labObj.linkToPropertys[0] = linkToProperty2;
            }
        }
        string oldParentName = labObj.parentName;
        float depth = 0f;
        // depth > 0 is treated as above the liquid surface, and anything else as submerged.
        LabObjectChem parentObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out depth);
        // A parent named with the "Ignore_" prefix ends the frame early, and the link and position
        // updates below are skipped too.
        if (parentObj != null && parentObj.name.StartsWith("Ignore_"))
        {
            return;
        }
        if (parentObj != null)
        {
            labObj.parentName = parentObj.name;
            labObj.chemContainer.parentLabObj = parentObj;
            if (depth > 0f)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                if (startNum == 2)
                {
                    startNum = 0;
                }
                labObj.chemContainer.isInParentLiquid = true;
            }
        }
        else
        {
            // With no parent, the particles are frozen by setting speed 0 instead of being
            // stopped. The check at 203 restarts them when speed is 0.
            if (gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying)
            {
                gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed = 0f;
                Lab3D.GetChildGameObjectStartsWith(gmeParticleSystem, "part2").GetComponent<ParticleSystem>().playbackSpeed = 0f;
            }
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
        }
        if (oldParentName != labObj.parentName)
        {
            // The container is flagged whenever the parent name changes, including a change to or
            // from no parent.
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
        UpdateParticleSystem(PsCD, labObj);
        if (labObj.chemContainer.isInParentLiquid)
        {
            if (parentObj != null && parentObj.chemContainer.GetYPIndex("Cu+1") != -1 && parentObj.chemContainer.GetYPIndex("Cu+2") != -1)
            {
                if (startNum == 0)
                {
                    startNum = 1;
                }
                // Color32 holds the color as 0–255 bytes. The tween starts only while the body is
                // exactly (150,150,150,255) and runs over 3 seconds, with fun applying each step.
                Color32 value = gmeBody.GetComponent<MeshRenderer>().material.GetColor("_Color");
                value = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Body").GetComponent<MeshRenderer>().material.GetColor("_Color");
                if (value.r == 150 && value.g == 150 && value.b == 150 && value.a == 255)
                {
                    iTween.ValueTo(base.gameObject, iTween.Hash("from", Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Body").gameObject.GetComponent<MeshRenderer>().material.color, "to", new Color(0.40784314f, 0.2f, 0.1254902f, 1f), "time", 3, "onupdate", "fun"));
                }
                // Restarts the main system and its "part2" child at half speed when they are
                // stopped or were frozen by a speed of 0.
                if (!gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying || gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed == 0f)
                {
                    gmeParticleSystem.GetComponent<ParticleSystem>().Play();
                    gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed = 0.5f;
                    Lab3D.GetChildGameObjectStartsWith(gmeParticleSystem, "part2").GetComponent<ParticleSystem>().Play();
                    Lab3D.GetChildGameObjectStartsWith(gmeParticleSystem, "part2").GetComponent<ParticleSystem>().playbackSpeed = 0.5f;
                }
                // As long as this branch holds, the parent's Cu+2 amount is forced to 0 every
                // frame.
                if (parentObj.chemContainer.yp_mol[parentObj.chemContainer.GetYPIndex("Cu+2")] > 0f)
                {
                    parentObj.chemContainer.yp_mol[parentObj.chemContainer.GetYPIndex("Cu+2")] = 0f;
                }
            }
        }
        else if (startNum == 1)
        {
            startNum = 2;
        }
        // parentObj is non-null here: startNum can only stay or become 1 when isInParentLiquid is
        // true, and that is set only when a parent was found.
        if (startNum == 1)
        {
            float liquidHeight = parentObj.labRongQi.liquidHeight;
            if (liquidHeight < 0.074f && liquidHeight > 0f)
            {
                float levelChange = 0f;
                // levelChange is the change in liquid height since the last frame. It stays 0 on the
                // first sample so that no jump is reported.
                if (oldLiuideH != 0f)
                {
                    levelChange = liquidHeight - oldLiuideH;
                }
                oldLiuideH = liquidHeight;
                // Height bands choose the offset. For example, 0.040 falls in (0.0364, 0.043) and
                // is at least 0.0397, so _CanShu is 0.05 and the cutoff is 0.04 + parent y + 0.05.
                if (liquidHeight > 0.0364f && liquidHeight < 0.043f)
                {
                    _CanShu = liquidHeight < 0.0397f ? 0.04f : 0.05f;
                }
                else if (liquidHeight >= 0.043f && liquidHeight < 0.0533052f)
                {
                    _CanShu = liquidHeight < 0.048152603f ? 0.07f : 0.08f;
                }
                else if (liquidHeight >= 0.0533052f && liquidHeight < 0.06552321f)
                {
                    _CanShu = liquidHeight < 0.059414204f ? 0.09f : 0.1f;
                }
                else if (liquidHeight >= 0.06552321f)
                {
                    _CanShu = 0.11f;
                }
                // This starts from a fresh copy of the body vertices and collapses those above the
                // cutoff to (0,0,-10000). Particles are then emitted only from the part below the
                // liquid line.
                Vector3[] bodyVertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
                for (int i = 0; i < mesh.vertexCount; i++)
                {
                    if (bodyVertices[i].z > parentObj.labRongQi.liquidHeight + parentObj.gmeObj.transform.position.y + _CanShu)
                    {
                        bodyVertices[i].x = 0f;
                        bodyVertices[i].y = 0f;
                        bodyVertices[i].z = -10000f;
                    }
                }
                mesh.vertices = bodyVertices;
                // When the level moved by at least 1E-05 and the last entry of the field vertices
                // is marked hidden, the full body vertex set is written back.
                if (!(Mathf.Abs(levelChange) < 1E-05f) && vertices[mesh.vertexCount - 1].z == -10000f)
                {
                    mesh.vertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
                }
            }
            else if (liquidHeight > 0.074f)
            {
                if (!PsCD.isPlaying)
                {
                    PsCD.Play();
                }
                if (mesh.vertices != gmeBody.GetComponent<MeshFilter>().mesh.vertices)
                {
                    mesh.vertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
                }
            }
        }
        else if (startNum == 2 && gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying)
        {
            gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed = 0f;
            Lab3D.GetChildGameObjectStartsWith(gmeParticleSystem, "part2").GetComponent<ParticleSystem>().playbackSpeed = 0f;
        }
        // Link properties are refreshed before and after the link and position fixes, so their
        // stored positions match this frame's final transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    private void fun(Color value)
    {
        Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Body").gameObject.GetComponent<MeshRenderer>().material.color = value;
    }
    public void UpdateLinkByPropertys()
    {
    }
    public void UpdateLinkToPropertys()
    {
        // Needs at least three entries in linkToPropertys.
        labObj.linkToPropertys[0].position = labObj.gmeObj.transform.position;
        labObj.linkToPropertys[1].position = labObj.gmeObj.transform.position;
        labObj.linkToPropertys[2].position = labObj.gmeObj.transform.position;
    }
    public void UpdateTransFormForLink()
    {
        // Position is left alone while the object is on the Lay_NoHit layer and the mouse is down.
        if (base.gameObject.layer == LayerMask.NameToLayer("Lay_NoHit") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        // Each linked entry overwrites the position, so the last matching entry wins. "全局参数" links
        // sit 0.06 lower than other link types.
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "NoLink")
            {
                if (linkedTo.linkType == "全局参数")
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition + new Vector3(0f, -0.06f, 0f);
                }
                else
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                continue;
            }
            // "NoLink" entries only align z with the linked object, and only on Lay_NoHit or when
            // this is the sole link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Lay_NoHit") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
            {
                continue;
            }
            GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
        }
    }
    /// <summary>
    /// Only PsCD is used. A particle with exactly zero x and z is moved far away and given zero
    /// remaining lifetime, so it is removed on the next simulation step.
    /// </summary>
    private void UpdateParticleSystem(ParticleSystem Ps1, LabObjectChem lab)
    {
        // The array is sized to the live count, and GetParticles returns how many were actually
        // copied, so only that many are written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[PsCD.particleCount];
        int particleCount = PsCD.GetParticles(particles);
        for (int i = 0; i < particleCount; i++)
        {
            if (particles[i].position.x == 0f && particles[i].position.z == 0f)
            {
                particles[i].position = new Vector3(0f, 0f, 10000f);
                particles[i].remainingLifetime = 0f;
            }
        }
        PsCD.SetParticles(particles, particleCount);
    }
}
