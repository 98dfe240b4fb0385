/*
 * Runs a lab object that a match can light and that, while its fire is lit and it touches the
 * ShaoBei object, drives water droplet and mist particle effects there. Awake finds the child
 * objects, adds a LabObject with a menu to Lab3D.labObjs and hides the mist group. The trigger
 * callbacks set _InShaoBei and _CurrentTime. Each frame, Update picks between the in-beaker and
 * out-of-beaker particle handling, then steps the lighting sequence through iDianRanState. A
 * linkedBys count of exactly one resets that sequence and puts the fire out.
 */
using System.Collections.Generic;
using UnityEngine;

public class chm_chu_QinQi : MonoBehaviour
{
    public GameObject ShaoBei;
    //水滴粒子
    GameObject ShuiDi;
    ParticleSystem PsShuiDi;
    GameObject gmePs;
    /// <summary>
    /// True once the object has entered or stayed in ShaoBei with the fire lit, and false after it
    /// leaves with the fire lit; it chooses Update's branch.
    /// </summary>
    bool _InShaoBei;
    /// <summary>
    /// Shared particle buffer sized in Awake, filled by GetParticles in Update, OnTriggerEnter and
    /// OnJishu.
    /// </summary>
    ParticleSystem.Particle[] arrPar;
    /// <summary>
    /// Update appends a timestamp every frame while outside ShaoBei, and OnTriggerExit clears it,
    /// so last minus first measures the time spent out.
    /// </summary>
    List<float> _time = new List<float>();
    int arrCount;
    GameObject[] _PsShuiWu = new GameObject[4];
    /// <summary>
    /// Update overwrites this every frame (3E-05 inside, 7E-05 outside), so a value set from
    /// outside is not kept.
    /// </summary>
    public float speed;
    public float Z;
    public LabObject labObj;
    //电燃状态
    public int iDianRanState;

    //火柴
    public GameObject gmeHuoChai;
    /// <summary>
    /// Captured when the tween starts, so the arrival test compares against the same point the
    /// tween was sent to.
    /// </summary>
    Vector3 v3HuoChaiTarget;
    public GameObject gmeFire;
    GameObject PsShaoBeiBi;

    float _CurrentTime;
    /// <summary>
    /// Stays 0 until the first OnTriggerStay with the fire lit sets it to 2. The for loops declare
    /// their own local i and never touch this field.
    /// </summary>
    int i;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Awake()
    {
        PsShaoBeiBi = Lab3D.GetChildGameObjectStartsWith(ShaoBei, "PsShaoBeiBi");
        gmeFire = Lab3D.GetChildGameObjectStartsWith(gameObject, "PsHuo_Bi");
        gmePs = Lab3D.GetChildGameObjectStartsWith(ShaoBei, "PsSheShuiPd");
        gmeHuoChai = transform.Find("bakenaizumader062_Mesh01").gameObject;
        // The same child as gmePs, so gmePs and PsShuiDi refer to one object.
        PsShuiDi = Lab3D.GetChildGameObjectStartsWith(ShaoBei, "PsSheShuiPd").GetComponent<ParticleSystem>();

        // Sized to maxParticles so one GetParticles call can copy every live particle.
        arrPar = new ParticleSystem.Particle[PsShuiDi.maxParticles];
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
        // Two menu slots are allocated, but only slot 0 gets text and a state here; Update
        // rewrites slot 0's state every frame.
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "盛洗";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        Lab3D.labObjs.Add(labObj);

        // The mist group stays hidden until Update activates it after the 7 second delay.
        PsShaoBeiBi.SetActive(false);

        _PsShuiWu[0] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsSDShu");
        _PsShuiWu[1] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsSZShu");
        _PsShuiWu[2] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsYZShu");
        _PsShuiWu[3] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, "PsXSZShu");
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        ShuiDi = Lab3D.GetChildGameObjectStartsWith(ShaoBei, "ShuiDi01");
        PsShuiDi.playbackSpeed = 0.007f;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        if (_InShaoBei)
        {
            // Mist appears only after the vessel has been in the beaker more than 7 seconds;
            // _CurrentTime is set on entry and by OnTriggerStay until the first stay with the fire
            // lit.
            if (Time.time - _CurrentTime > 7)
            {
                PsShaoBeiBi.SetActive(true);

                // Mist plays at 0.3 while the first system has fewer than 980 particles, then
                // slows to 0.05 to hold roughly that amount.
                if (_PsShuiWu[0].GetComponent<ParticleSystem>().particleCount < 980)
                {
                    _PsShuiWu[0].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                    _PsShuiWu[1].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                    _PsShuiWu[2].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                    _PsShuiWu[3].GetComponent<ParticleSystem>().playbackSpeed = 0.3f;
                }
                else
                {
                    _PsShuiWu[0].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                    _PsShuiWu[1].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                    _PsShuiWu[2].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                    _PsShuiWu[3].GetComponent<ParticleSystem>().playbackSpeed = 0.05f;
                }
            }

            PsShuiDi.playbackSpeed = 0.007f;
            speed = 3E-05f;
            arrCount = PsShuiDi.GetParticles(arrPar);

            for (int i = 0; i < arrCount; i++)
            {
                // Particles above z 0.05 are parked at z -10000, far from the visible area; the
                // Lerp below barely moves them back.
                if (arrPar[i].position.z > 0.05f)
                {
                    arrPar[i].position = new Vector3(0, 0, -10000);
                }

                Vector3 _vecTemp = new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z);
                // With t = 3E-05 a particle covers a tiny share of the gap each frame, e.g. z 0.04
                // toward Z 0 becomes about 0.0399988.
                arrPar[i].position = Vector3.Lerp(arrPar[i].position, _vecTemp, speed);
            }

            PsShuiDi.SetParticles(arrPar, arrCount);

            // Once 100 droplets exist, emission nearly stops.
            if (PsShuiDi.particleCount >= 100)
            {
                PsShuiDi.playbackSpeed = 0.001f;
            }
        }
        else
        {
            _time.Add(Time.time);
            PsShuiDi.playbackSpeed = 0;
            speed = 7E-05f;

            // Drift starts only after more than 10 seconds outside, e.g. first stamp 3.0 and
            // latest 13.5 give 10.5.
            if (_time[_time.Count - 1] - _time[0] > 10)
            {
                arrCount = PsShuiDi.GetParticles(arrPar);

                for (int i = 0; i < arrCount; i++)
                {
                    // Only even indexes are moved. Of those, indexes divisible by 6 may also move
                    // in the 0.025 to 0.035 band, and indexes divisible by 12 above that. E.g. i=2
                    // at z 0.03 stays, i=6 at z 0.03 drifts, i=12 at z 0.06 is parked at +10000.
                    if (i % 2 != 0)
                    {
                        continue;
                    }

                    if (arrPar[i].position.z <= 0.025f)
                    {
                        Vector3 _vecTemp = new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z);
                        arrPar[i].position = Vector3.Lerp(arrPar[i].position, _vecTemp, speed);
                    }
                    else if (i % 3 == 0)
                    {
                        if (arrPar[i].position.z <= 0.035f)
                        {
                            Vector3 _vecTemp = new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z);
                            arrPar[i].position = Vector3.Lerp(arrPar[i].position, _vecTemp, speed);
                        }
                        else if (i % 4 == 0)
                        {
                            if (arrPar[i].position.z > 0.05f)
                            {
                                arrPar[i].position = new Vector3(0, 0, 10000);
                            }

                            Vector3 _vecTemp = new Vector3(arrPar[i].position.x, arrPar[i].position.y, Z);
                            arrPar[i].position = Vector3.Lerp(arrPar[i].position, _vecTemp, speed);
                        }
                    }
                }

                PsShuiDi.SetParticles(arrPar, arrCount);
            }
        }

        if (labObj.isDianRaning)
        {
            // With exactly one linked object, lighting is cancelled before it starts.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else
            {
                if (iDianRanState == 0)
                {
                    // The match is reset to its start pose and tweened over 1 second to a point
                    // offset from this object's world position.
                    gmeHuoChai.transform.localPosition = new Vector3(-0.04440002f, -0.1323f, 0.0f);
                    gmeHuoChai.SetActive(true);
                    v3HuoChaiTarget = gameObject.transform.position + new Vector3(0.07f, 0.045f, 0);
                    iTween.MoveTo(gmeHuoChai, v3HuoChaiTarget, 1);
                    iDianRanState = 1;
                }

                if (iDianRanState == 1)
                {
                    // Arrival is accepted within 0.001 units of the target the tween was sent to.
                    if (Vector3.Distance(gmeHuoChai.transform.position, v3HuoChaiTarget) < 0.001f)
                    {
                        labObj.isDianRaning = false;
                        gmeHuoChai.SetActive(false);
                        gmeFire.SetActive(true);

                        if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
                        {
                            gmeFire.GetComponent<ParticleSystem>().Play();
                        }

                        // Stopping the tween before resetting the local position keeps iTween from
                        // pulling the match away again.
                        iDianRanState = 2;
                        iTween.Stop(gmeHuoChai);
                        gmeHuoChai.transform.localPosition = new Vector3(-0.04440002f, -0.1323f, 0.0f);
                    }
                }
            }
        }
        else if (iDianRanState == 2)
        {
            if (gmeHuoChai.activeSelf)
            {
                gmeHuoChai.SetActive(false);
            }

            if (!gmeFire.activeSelf)
            {
                gmeFire.SetActive(true);
            }
        }

        if (iDianRanState == 1 || iDianRanState == 2)
        {
            // Menu slot 0 gets state 2 while lighting or lit, and is enabled otherwise.
            labObj.labMenu.iMenuState[0] = 2;
        }
        else
        {
            labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        }

        // Checked after the lighting steps every frame, so the fire cannot stay lit while exactly
        // one object is linked.
        if (labObj.linkedBys.Count == 1)
        {
            iDianRanState = 0;
            gmeFire.SetActive(false);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnTriggerEnter(Collider other)
    {
        if (other.name == ShaoBei.name && gmeFire.activeSelf)
        {
            // After OnTriggerStay has set i, re-entering keeps the earlier _CurrentTime, so the 7
            // second mist delay is not restarted.
            if (i == 0)
            {
                _CurrentTime = Time.time;
            }
            _InShaoBei = true;
            ShuiDi.SetActive(true);
            PsShuiDi.Play();
        }

        // This count runs for any collider, not just ShaoBei. With at least 100 droplets above z
        // 0.06, gmePs is turned off and back on.
        int iCount = PsShuiDi.GetParticles(arrPar);
        int _iSum = 0;

        for (int i = 0; i < iCount; i++)
        {
            if (arrPar[i].position.z > 0.06f)
            {
                _iSum++;
            }
        }

        if (_iSum < 100)
        {
            return;
        }

        gmePs.SetActive(false);
        gmePs.SetActive(true);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnTriggerExit(Collider other)
    {
        if (other.name == ShaoBei.name)
        {
            // Leaving with the fire out changes nothing; leaving with it lit restarts the 10
            // second outside timer.
            if (gmeFire.activeSelf == true)
            {
                _InShaoBei = false;
                _time.Clear();
                PsShuiDi.playbackSpeed = 0.001f;
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnTriggerStay(Collider other)
    {
        if (other.name == ShaoBei.name)
        {
            // Acts only until the first stay with the fire lit. Until then _CurrentTime is
            // refreshed on each call, so the delay counts from that stay.
            if (i != 0)
            {
                return;
            }

            _CurrentTime = Time.time;

            if (gmeFire.activeSelf)
            {
                i = 2;
                _InShaoBei = true;
                ShuiDi.SetActive(true);
                PsShuiDi.Play();
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void OnJishu()
    {
        // Counts droplets above z 0.06, the same test OnTriggerEnter uses before restarting gmePs.
        int iCount = PsShuiDi.GetParticles(arrPar);
        int _iSum = 0;

        for (int i = 0; i < iCount; i++)
        {
            if (arrPar[i].position.z > 0.06f)
            {
                _iSum++;
            }
        }
    }
}
