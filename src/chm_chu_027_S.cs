/*
 * Drives the alcohol-lamp scene: it sets up the camera and title, lifts and tilts the test tube
 * while it is dragged, and briefly tints the flame when the tube reaches it. MoveMZ reads the
 * InFire flag that the tube's _ShiGuanJC component keeps up to date. MoveMZ starts a short effect
 * that Update ends about 0.2 seconds later. CXSY reloads the scene, but only once two seconds have
 * passed since Start.
 */
using System; // DateTime
using System.Collections; // Coroutine
using System.Collections.Generic; // List<T>
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_chu_027_S : MonoBehaviour
{
    public GameObject Jiujinden; 
    public GameObject gmeShiGuan;
    private LabObjectChem LabShiGuan;
    public Texture[] tex;
    private GameObject FireJiuJingDeng;
    /// <summary>
    /// Holds the time the effect started, followed by one timestamp for each frame while the effect
    /// runs.
    /// </summary>
    private List<float> _time = new List<float>();
    private bool _CanBeJC;
    private bool _state;
    private float[] _volume;
    public AudioSource music;
    private bool _canBeClick;

    /// <summary>
    /// Time at which Start ran, used to keep the reload button inactive for the first two seconds.
    /// </summary>
    private float _cxsyButtton;


    // Use this for initialization
    void Start()
    {
        #region labscene
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.currentSceneTitleName = "酒精燈";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraP1").GetComponent<Camera>(), 1);
        Lab3D.titleNamePY = "chm_chu_jiujingdeng";
        Lab3D.currentSceneNotesName = "chm_chu_cxsysjjd";
        #endregion
        // Finds the flame child of the lamp, whose material tint marks that the effect is running.
        FireJiuJingDeng = Lab3D.GetChildGameObjectStartsWith(Jiujinden, "Fire");
        Lab3D.currentSceneName = "chm_chu_027_S";
        foreach(LabObject obj in Lab3D.labObjs) {
            if(obj.gmeObj == gmeShiGuan) {
                LabShiGuan = obj as LabObjectChem;
                LabShiGuan.isMenuEnable = false;
            }
        }

        // MoveMZ picks one of these two values at random for the audio volume.
        _volume = new float[2];
        _volume[0] = 0.3f;
        _volume[1] = 1;
        _cxsyButtton = Time.time;

    }
    void Update()
    {
        if (Time.time - _cxsyButtton > 2)
        {
            _canBeClick = true;
        }
        if (_CanBeJC)
        {
            _time.Add(Time.time);
            // Compares the newest frame time with the start time, for example 5.21 - 5.0 = 0.21,
            // which is at least 0.2, so this frame ends the effect.
            if (_time[_time.Count - 1] - _time[0] >= 0.2f)
            {
                // Sets the flame back to a white tint and makes the tube's collider a trigger
                // again.
                FireJiuJingDeng.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 1, 1, 0.53f));
                gmeShiGuan.GetComponent<BoxCollider>().isTrigger = true;
                _CanBeJC = false;
            }
        }
        if (gmeShiGuan.layer == LayerMask.NameToLayer("Default"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                // While the tube is being dragged, it is held at a 130-degree tilt, kept no lower
                // than 0.1524, and the holder child is shown.
                gmeShiGuan.transform.localEulerAngles = new Vector3(0, 0, 130);
                if (gmeShiGuan.transform.position.y < 0.1524f)
                {
                    gmeShiGuan.transform.position = new Vector3(gmeShiGuan.transform.position.x, 0.1524f, gmeShiGuan.transform.position.z);
                }
                gmeShiGuan.transform.Find("shiguanjiazhi").gameObject.SetActive(true);
            }
        }
    }
    public void CXSY() {
        if (_canBeClick)
        {
            Lab3D.Init1();
            SceneManager.LoadScene("chm_chu_027_S");
        }
    }  
    public void NoMove() {
        Lab3D.isMouseCtrlButton = true;
    }
    public void MoveMZ() {
        Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "44500002").transform.localEulerAngles = new Vector3(302.2945f, 112.8128f, 291.9605f);
        if (gmeShiGuan.GetComponent<_ShiGuanJC>().InFire)
        {
            if (!_state)
            {
                // Random.Range with integer arguments never returns the upper bound, so the index
                // is either 0 or 1.
                music.volume = _volume[UnityEngine.Random.Range(0, 2)];
                _CanBeJC = true;
                _time.Clear();
                _time.Add(Time.time);
                // Tints the flame blue while the effect runs, and makes the tube's collider solid
                // until Update turns it back into a trigger.
                FireJiuJingDeng.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.45f, 0.98f, 1, 0.53f)); 
                gmeShiGuan.GetComponent<BoxCollider>().isTrigger = false;
                _state = true;
            }
        }
        // _state is set only once the tube has been in the flame, so the flame effect runs on the
        // first entry into the flame.
        if (gmeShiGuan.GetComponent<_ShiGuanJC>().InFire) _state = true;
    }
}
