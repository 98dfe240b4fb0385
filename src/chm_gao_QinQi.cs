/*
 * Animates the drop particles of a beaker's particle effect while the beaker is held inverted over
 * a lit flame, and turns on wall mist effects after a delay. Awake finds the child effects under
 * ShaoBei by name prefix and sizes a shared particle buffer, and Start finds the lab object that
 * wraps ShaoBei. The trigger callbacks set _InShaoBei when ShaoBei touches this collider while its
 * container is inverted (isDaoZhi) and gmeFire is active. Update then either pulls every drop
 * toward depth Z, or, after more than ten seconds out of contact, moves only a subset of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_QinQi : UnityEngine.MonoBehaviour
{
    public GameObject ShaoBei;//田螺状图片的烧杯,用于碰撞
    LabObjectChem labShaoBei;
    GameObject ShuiDi; //圆球状，隐藏
    ParticleSystem PsShuiDi;//水滴
    GameObject gmePs;//澄清石灰水下面的
    bool _InShaoBei;
    /// <summary>
    /// Buffer shared by Update, OnTriggerEnter and OnJishu; it is sized in Awake to the system's
    /// maxParticles so GetParticles can copy every live particle.
    /// </summary>
    ParticleSystem.Particle[] arrPar;
    /// <summary>
    /// Timestamps of the Update frames spent out of contact; OnTriggerExit clears it, so the
    /// ten-second span in Update counts from the last exit, or from the first frame if there was
    /// none.
    /// </summary>
    List<float> _time = new List<float>();
    int arrCount;
    public float speed;
    public float Z;
    public GameObject gmeFire;       //酒精灯的火焰，用来判断酒精灯是否收到
    GameObject PsShaoBeiBi;          //烧杯壁的粒子系统
    GameObject[] _PsShuiWu;
    float _CurrentTime;
    /// <summary>
    /// Starts at 0 and is set to 2 only in OnTriggerStay when the effect starts, which freezes
    /// _CurrentTime from then on.
    /// </summary>
    int i;

    void Awake()
    {
        //烧杯内壁的
        PsShaoBeiBi = Lab3D.GetChildGameObjectStartsWith(ShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(88976));
        gmePs = Lab3D.GetChildGameObjectStartsWith(ShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(83292));
        ////烧杯底部过道的粒子系统
        PsShuiDi = Lab3D.GetChildGameObjectStartsWith(ShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(83292)).GetComponent<ParticleSystem>();
        arrPar = new ParticleSystem.Particle[PsShuiDi.maxParticles];
        _PsShuiWu = new GameObject[5];
        PsShaoBeiBi.SetActive(false);
        _PsShuiWu[0] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(89004));
        _PsShuiWu[1] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(89042));
        _PsShuiWu[2] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(89080));
        _PsShuiWu[3] = Lab3D.GetChildGameObjectStartsWith(PsShaoBeiBi, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(89118));
    }

    void Start()
    {
        // If no entry's gmeObj is ShaoBei, or the match is not a LabObjectChem, labShaoBei stays
        // null and every trigger handler ignores the beaker.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == ShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
                break;
            }
        }
        ShuiDi = Lab3D.GetChildGameObjectStartsWith(ShaoBei, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(88960));
        PsShuiDi.playbackSpeed = 0.007f;
    }


    //控制粒子运动
    void Update()
    {
        Vector3 vec3 = Vector3.zero;
        Vector3 vec4 = Vector3.zero;
        if (_InShaoBei)
        {
            // _CurrentTime is set in OnTriggerEnter and OnTriggerStay only while i is 0, so this
            // measures time since the first contact.
            if (Time.time - _CurrentTime > 7f)
            {
                //烧杯壁的
                PsShaoBeiBi.SetActive(true);
                // Only the first mist system's count is checked: below 980 particles all four play
                // at 0.3, and at 980 or more all four slow to 0.05.
                if (_PsShuiWu[0].GetComponent<ParticleSystem>().particleCount < 980f)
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
            speed = 0.00003f;
            arrCount = PsShuiDi.GetParticles(arrPar);
            vec3 = Vector3.zero;
            for (int j = 0; j < arrCount; j++)
            {
                // A drop past z 0.05 is sent far off to z -10000. Only z is lerped, so with Z = 1
                // a drop at z 0.02 moves to about 0.02003 in one frame.
                if (arrPar[j].position.z > 0.05f)
                {
                    arrPar[j].position = new Vector3(0f, 0f, -10000f);
                }
                vec3 = new Vector3(arrPar[j].position.x, arrPar[j].position.y, Z);
                arrPar[j].position = Vector3.Lerp(arrPar[j].position, vec3, speed);
            }
            PsShuiDi.SetParticles(arrPar, arrCount);
            // Once 100 drops exist, emission slows to 0.001, overriding the 0.007 set earlier in
            // this same frame.
            if (PsShuiDi.particleCount >= 100)
            {
                PsShuiDi.playbackSpeed = 0.001f;
            }
            // Returning here keeps the out-of-contact branch from running, so _time does not grow
            // while in contact.
            return;
        }

        _time.Add(Time.time);
        PsShuiDi.playbackSpeed = 0f;
        speed = 0.00007f;
        // Compares the newest timestamp with the oldest; if the first out-of-contact frame was at
        // 3.0 s, this branch runs from just after 13.0 s.
        if (_time[_time.Count - 1] - _time[0] > 10f)
        {
            arrCount = PsShuiDi.GetParticles(arrPar);
            vec4 = Vector3.zero;
            for (int j = 0; j < arrCount; j++)
            {
                // The nested tests narrow which drops move as depth rises. Even indices move up to
                // z 0.025, multiples of 6 move up to 0.035, and above that only multiples of 12
                // move. For example, j = 6 at z 0.04 stays put, while j = 12 at z 0.06 is sent to
                // z 10000.
                if (j % 2 == 0)
                {
                    if (arrPar[j].position.z <= 0.025f)
                    {
                        vec4 = new Vector3(arrPar[j].position.x, arrPar[j].position.y, Z);
                        arrPar[j].position = Vector3.Lerp(arrPar[j].position, vec4, speed);
                    }
                    else if (j % 3 == 0)
                    {
                        if (arrPar[j].position.z <= 0.035f)
                        {
                            vec4 = new Vector3(arrPar[j].position.x, arrPar[j].position.y, Z);
                            arrPar[j].position = Vector3.Lerp(arrPar[j].position, vec4, speed);
                        }
                        else if (j % 4 == 0)
                        {
                            if (arrPar[j].position.z > 0.05f)
                            {
                                arrPar[j].position = new Vector3(0f, 0f, 10000f);
                            }
                            vec4 = new Vector3(arrPar[j].position.x, arrPar[j].position.y, Z);
                            arrPar[j].position = Vector3.Lerp(arrPar[j].position, vec4, speed);
                        }
                    }
                }
            }
            PsShuiDi.SetParticles(arrPar, arrCount);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The match is by name, so any collider with the same name as ShaoBei also passes.
        if (other.name == ShaoBei.name)
        {
            if (labShaoBei != null)
            {
                if (labShaoBei.labRongQi.isDaoZhi)
                {
                    if (gmeFire.activeSelf)
                    {
                        if (i == 0)
                        {
                            _CurrentTime = Time.time;
                        }
                        _InShaoBei = true;
                        ShuiDi.SetActive(true);
                        PsShuiDi.Play();
                    }
                }
            }
        }
        //烧杯底部100多个粒子
        int particleCount = PsShuiDi.GetParticles(arrPar);
        // This count runs on every trigger entry, whichever collider entered. With 100 or more
        // drops above z 0.06, gmePs is switched off and on again, which re-enables its components.
        int count = 0;
        for (int j = 0; j < particleCount; j++)
        {
            if (arrPar[j].position.z > 0.06f)
            {
                count++;
            }
        }
        if (count >= 100)
        {
            gmePs.SetActive(false);
            gmePs.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == ShaoBei.name)
        {
            if (labShaoBei != null)
            {
                if (labShaoBei.labRongQi.isDaoZhi)
                {
                    if (gmeFire.activeSelf)
                    {
                        // The reset happens only if the beaker is still inverted and the flame is
                        // still active; otherwise _InShaoBei stays true after the exit.
                        _InShaoBei = false;
                        _time.Clear();
                        PsShuiDi.playbackSpeed = 0.001f;
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.name == ShaoBei.name)
        {
            if (labShaoBei != null)
            {
                if (labShaoBei.labRongQi.isDaoZhi)
                {
                    // Unlike OnTriggerEnter, this step does not check the flame, so _CurrentTime
                    // keeps moving forward each frame of contact until i becomes 2.
                    if (i == 0)
                    {
                        _CurrentTime = Time.time;
                    }
                    if (gmeFire.activeSelf && i == 0)
                    {
                        i = 2;
                        _InShaoBei = true;
                        ShuiDi.SetActive(true);
                        PsShuiDi.Play();
                    }
                }
            }
        }
    }

    //统计高于0.06的粒子数
    public void OnJishu()
    {
        // Uses the same 0.06 depth test as the count in OnTriggerEnter.
        int particleCount = PsShuiDi.GetParticles(arrPar);
        int count = 0;
        for (int j = 0; j < particleCount; j++)
        {
            if (arrPar[j].position.z > 0.06f)
            {
                count++;
            }
        }
    }
}
