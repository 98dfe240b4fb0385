/*
 * Drives a sodium-ball lab effect in two phases linked by the changeBall flag. While the ball
 * stays in a ShuFang_K trigger under an FeCl3Solution parent, OnTriggerStay runs a timed reshape
 * and shader ramp, then sets changeBall and shows the step-seven text. Update then looks up the
 * container at the ball's position each frame. Once that is a ShuGuan container with isDaoZhi set,
 * Update pins the container to the ball, plays fire, smoke and NaCl particles, adds NaCl and
 * shrinks the ball to zero scale. LateUpdate trims stray NaCl particles every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_040_NaShape : MonoBehaviour
{
    public GameObject fireLight; 	
    public ParticleSystem fire = null;	
    public ParticleSystem psSmoke = null; 
    public ParticleSystem psNaCl = null;  	
    public float intensityMax;			
    private Animator animator;			
    /// <summary>
    /// Accumulates trigger time outside FeCl3Solution so the hint4 warning repeats every 2 seconds.
    /// </summary>
    private float timer = 0;						
    /// <summary>
    /// Seconds of burning, never reset here; it drives the light and flame phases in Update.
    /// </summary>
    private float fireTime = 0;			
    /// <summary>
    /// Set when the trigger phase ends; it gates the burn in Update and picks which warning
    /// OnTriggerStay shows.
    /// </summary>
    private bool changeBall = false;	
    private GameObject gmeNaClInPingKou;
    private Material matNaCl;			
    private LabObjectChem parentLabObjChem;
    private string step7;
    private string content7;
    private string hint1;
    private string hint2;
    private string hint3;
    private string hint4;
    /// <summary>
    /// Seconds spent in the ShuFang_K trigger under FeCl3Solution; it is never reset, so the 1.5, 5
    /// and 7 second phases each play once.
    /// </summary>
    private float fireTimer = 0;
    #region
    private void Awake()
    {
        animator = this.gameObject.GetComponent<Animator>();
    }
    void Start()
    {
        // Messages are resolved once from Lab3D.languagesDic so the per-frame code only passes
        // stored strings.
        hint1 = Lab3D.languagesDic["钠已经燃烧完毕"];
        hint2 = Lab3D.languagesDic["请先加热钠到熔点"];
        hint3 = Lab3D.languagesDic["菱形坩埚还未烧热，请您先对菱形坩埚加热."];
        step7 = Lab3D.languagesDic["步骤七"];
        content7 = Lab3D.languagesDic["将熔融状态的钠块投入菱形坩埚中，盖上大坩埚，若坩埚中有水或FeCl3溶液，迅速用胶头滴管向大坩埚内加入2mL煤油或苯，等钠反应完全后，（2-3min钠迅速融成小球，并在水面游动逐渐变小）再用一个未使用的胶头滴管向坩埚里滴加一定量的FeCl3溶液。若坩埚中没有加入溶液，则继续加热保持钠熔融至全部反应为止"];
        hint4 = Lab3D.languagesDic["此操作菱形坩埚中有水，不宜加热"];
    }
    #endregion

    #region
    void Update()
    {
        float a = 0;
        // Refreshed every frame; OnTriggerStay reads whatever container the latest Update stored
        // here.
        parentLabObjChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, this.transform.position, out a);
        if (parentLabObjChem != null && parentLabObjChem.name.StartsWith("ShuGuan") && changeBall && parentLabObjChem.labRongQi.isDaoZhi)
        {
            #region 能熔解             
            // A container with isMiFeng set stops the burn: only the warning shows and nothing
            // below runs this frame.
            if (parentLabObjChem.chemContainer.isMiFeng)
            {
                WaringMessage._instance.ShowWarningMesssage(hint1, 0, 3f);
                return;
            }
            // While the burn condition holds, psNaCl is replaced by the container's own child
            // system, which LateUpdate then trims.
            psNaCl = Lab3D.GetChildGameObjectByName(parentLabObjChem.gmeObj, "psNaCl").GetComponent<ParticleSystem>();
            gmeNaClInPingKou = Lab3D.GetChildGameObjectByName(parentLabObjChem.gmeObj, "NaClInPingKou");
            matNaCl = gmeNaClInPingKou.GetComponent<MeshRenderer>().material;
            if (base.transform.localScale.z > 0)
            {
                // While the ball still has size, the container is taken off DragLayer so it is not
                // dragged directly during the burn.
                if (parentLabObjChem.gmeObj.layer == LayerMask.NameToLayer("DragLayer"))
                {
                    parentLabObjChem.gmeObj.layer = LayerMask.NameToLayer("_NotDragDirectly_");
                }
                if (ShowLine.UseObj == parentLabObjChem.gmeObj)
                {
                    ShowLine.IsResUse = true;
                }
            }
            // Keeps the container 0.0748 units above the ball every frame, even after the ball has
            // burned out.
            parentLabObjChem.gmeObj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.0748f, this.transform.position.z);
            // With no NaCl entry in the container, there are no burn visuals and no shrinking.
            if (parentLabObjChem.chemContainer.GetYPIndex("NaCl") < 0)
            {
                return;
            }
            #region 小球变小
            if (base.transform.localScale.z > 0)
            {
                psSmoke.Play();//烟雾开启
                // Alpha rises 0.3 per second, so a fully transparent material is opaque after
                // about 3.3 seconds.
                matNaCl.color += new Color(0, 0, 0, 0.3f) * Time.deltaTime;
                fireLight.SetActive(true);
                fire.Play();
                // The check comes before the increase, so intensity can end up to one step (8 ×
                // deltaTime) above intensityMax.
                if (fireLight.GetComponent<Light>().intensity <= intensityMax)
                {
                    fireLight.GetComponent<Light>().intensity += 8 * Time.deltaTime;
                }
                fireTime += Time.deltaTime;
                // Under 0.2 s the light stays tiny. From 0.2 to 2.2 s the light widens and the
                // flame grows. After that the light shrinks by 0.1 per second until its range is
                // at most 0.05, and then the smoke stops.
                if (fireTime < 0.2f)
                {
                    fireLight.GetComponent<Light>().range = 0.02f;
                }
                else if (fireTime <= 2.2f)
                {
                    psNaCl.Play();
                    if (fireLight.GetComponent<Light>().range < 1.5f)
                    {
                        fireLight.GetComponent<Light>().range += 1.5f * Time.deltaTime;
                    }
                    if (fire.startLifetime < 0.7f)
                    {
                        fire.startLifetime += 0.7f * Time.deltaTime;
                        fire.startSize += 0.08f * Time.deltaTime;
                    }
                }
                else if (fireLight.GetComponent<Light>().range > 0.05)
                {
                    fireLight.GetComponent<Light>().range -= 0.1f * Time.deltaTime;
                    fire.startLifetime -= 0.02f * Time.deltaTime;
                    fire.startSize -= 0.05f * Time.deltaTime;
                }
                else
                {
                    psSmoke.Stop();
                }
                // The two NaCl changes net +0.099 per second of burning, about +0.35 over a 3.5 s
                // burn.
                parentLabObjChem.chemContainer.AddYP("NaCl", -0.001f * Time.deltaTime);
                // Scale falls 0.001 per second on each axis. A ball at 0.0035 reaches zero after
                // about 3.5 s, and the else branch takes over.
                base.transform.localScale -= Vector3.one * 0.001f * Time.deltaTime;
                parentLabObjChem.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                parentLabObjChem.chemContainer.AddYP("NaCl", 0.1f * Time.deltaTime);
            }
            else
            {
                // Clamps any overshoot below zero, so this fade-out branch keeps running on later
                // frames.
                base.transform.localScale = Vector3.zero;
                psSmoke.Stop();
                psNaCl.Stop();
                fire.startLifetime -= 0.2f * Time.deltaTime;
                if (fire.startLifetime < 0.01f)
                {
                    fire.Stop();
                }
                fireLight.GetComponent<Light>().range -= 0.2f * Time.deltaTime;
                fireLight.GetComponent<Light>().intensity -= 16 * Time.deltaTime;
            }
            #endregion
            #endregion               
            return;
        }
        // Reached when there is no container, a container that is not ShuGuan or lacks isDaoZhi,
        // or changeBall is still false; all effects are shut off.
        if (psSmoke.isPlaying)
        {
            psSmoke.Stop();
        }
        if (psNaCl.isPlaying)
        {
            psNaCl.Stop();
        }
        if (fire.isPlaying)
        {
            fire.Stop();
        }
        fireLight.SetActive(false);
    }

    private void LateUpdate()
    {
        PSXiuZheng(psNaCl);
    }

    /// <summary>
    /// Reads the live particles and ends any whose x² + y² exceeds 0.0004, i.e. farther than 0.02
    /// from the origin. For example, x = y = 0.015 gives 0.00045 and is removed. The particles are
    /// then written back. The parameter hides the psSmoke field.
    /// </summary>
    private void PSXiuZheng(ParticleSystem psSmoke)
    {
        ParticleSystem.Particle[] temps;
        if (psSmoke.isPlaying)
        {
            temps = new ParticleSystem.Particle[psSmoke.particleCount];

        }
        else
        {
            return;
        }
        int count = psSmoke.GetParticles(temps);
        int i = 0;
        while (i < count)
        {
            if (temps[i].position.x * temps[i].position.x + temps[i].position.y * temps[i].position.y > 0.0004)
            {
                // Zero remaining lifetime ends the particle; it is also moved to y 100 and
                // stopped.
                temps[i].remainingLifetime = 0;
                temps[i].position = new Vector3(0, 100, 0);
                temps[i].velocity = Vector3.zero;
            }
            i++;
        }
        psSmoke.SetParticles(temps, count);
    }

    /// <summary>
    /// 碰撞
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerStay(Collider other)
    {
        if (other.name.StartsWith("ShuFang_K"))
        {
            // If the ball is already inside a ShuGuan container, touching the trigger only warns,
            // and the text depends on changeBall.
            if (parentLabObjChem != null && parentLabObjChem.name.StartsWith("ShuGuan"))
            {
                if (changeBall)
                {
                    WaringMessage._instance.ShowWarningMesssage(hint3, 1, 3f);
                }
                else
                {
                    WaringMessage._instance.ShowWarningMesssage(hint2, 1, 3f);
                }
                return;
            }
            if (this.transform.parent.name.StartsWith("FeCl3Solution"))
            {
                fireTimer += Time.deltaTime;
                // Between 1.5 and 5 s the sphere starts changing. Its scale is set to 0.0035 at 3
                // or more subdivisions and to 0.007 otherwise; a zero x scale is left alone.
                if (fireTimer >= 1.5f && fireTimer < 5)
                {
                    this.gameObject.GetComponent<DrawOctahedronSphere>().startChange = true;//球体开始运动
                    if (this.gameObject.transform.localScale.x > 0)
                    {
                        if (this.gameObject.GetComponent<DrawOctahedronSphere>().subdivisions >= 3)
                        {
                            this.gameObject.transform.localScale = new Vector3(0.0035f, 0.0035f, 0.0035f);
                        }
                        else
                        {
                            this.gameObject.transform.localScale = new Vector3(0.007f, 0.007f, 0.007f);
                        }
                    }
                }
                else if (fireTimer > 5 && fireTimer < 7)
                {
                    // From 5 to 7 s, _Progress ramps from 0 to 1 and _Light from 0.5 to 0.8. At 6
                    // s they are 0.5 and 0.65.
                    this.gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Progress", (fireTimer - 5) / 2);
                    this.gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Light", 0.5f + 0.3f * (fireTimer - 5) / 2);
                }
                else if (fireTimer > 7)
                {
                    // After 7 s this runs on every frame the trigger persists, showing the step
                    // message again each time.
                    changeBall = true;
                    _MessageTiShi_S._instance.ShowMessage(step7, content7);
                }
            }
            else
            {
                timer += Time.deltaTime;
                if (timer > 2f)
                {
                    WaringMessage._instance.ShowWarningMesssage(hint4, 1, 3f);
                    timer = 0;
                }
            }
        }
    }

    /// <summary>
    /// Waits 3.5 seconds and sets the material's _Progress and _Light over 60 frames. It then sets
    /// changeBall and shows the step-seven message, the same end state OnTriggerStay reaches after
    /// 7 seconds.
    /// </summary>
    IEnumerator GetWay()
    {
        yield return new WaitForSeconds(3.5f);
        for (int i = 0; i < 60; i++)
        {
            this.gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Progress", i / 60);
            this.gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Light", 0.3f * i / 60);
            yield return 0;
        }
        changeBall = true;
        _MessageTiShi_S._instance.ShowMessage(step7,content7);
    }
    #endregion
}
