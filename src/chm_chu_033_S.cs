/*
 * Runs one chemistry lab scene. Start sets up the camera and scene globals, finds child objects,
 * and seeds the containers of the lab objects behind gmeZhuiXinPing and gmeDiPing with "Pb2+" (and
 * "SO42-"). Update then runs once per frame. It reads the "Pb2+" amount in LabZhuiXinPing and
 * drains it while it holds steady, at a faster rate while the flask is shaking. It drives the
 * shake through ZhengDang, swaps meshes on gmeLvZhi and tilts it, and toggles _Time through
 * ShowZhengDang. Frame-to-frame state lives in _old/_new/_cha, isShaking with its backup pose, and
 * m with _currentTime.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;
using Valve.VR;

public partial class chm_chu_033_S : MonoBehaviour
{
    public GameObject gmeZhuiXinPing;
    public GameObject gmeDiPing;
    public GameObject gmeLvZhi;
    public GameObject gmeMuTan;
    public GameObject _Time;

    private GameObject gmelvz;
    private GameObject gmeWanqu;
    private GameObject Rotate;
    private GameObject GmeBiaoQian;
    private LabObjectChem LabZhuiXinPing;
    private LabObjectChem LabDiPing;
    private LabObjectChem LabLvZhi;

    /// <summary>
    /// _new is this frame's "Pb2+" mol, _old the previous frame's, and _cha their difference; a
    /// zero _cha is what allows draining.
    /// </summary>
    private float _old;
    private float _new;
    private float _cha;
    private float _mol;
    /// <summary>
    /// True only while shaking with a nonzero _new; it picks the faster drain rate.
    /// </summary>
    private bool _XifuXin = false;
    private int _istime;
    private string mlType;
    private float startTimeZD;
    private GameObject gmeShake;
    private bool isShaking;
    private Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Set to 1 while the shake marker shows, and to 2 once _Time has been shown for 3 seconds.
    /// </summary>
    int m;
    float _currentTime;

    void Start()
    {
        Lab3D.currentSceneName = "chm_chu_033_S";
        Lab3D.currentSceneTitleName = "锥形瓶滴定1";
        Lab3D.currentSceneNotesName = "SceneNotes/chm_chu_033_S";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(GameObject.Find("Camera (head)").GetComponent<Camera>(), 1);
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);

        gmelvz = Lab3D.GetChildGameObjectStartsWith(gmeLvZhi, "Plane");
        gmeWanqu = Lab3D.GetChildGameObjectStartsWith(gmeLvZhi, "WanQu");
        Rotate = Lab3D.GetChildGameObjectStartsWith(gmeLvZhi, "Rotate");
        GmeBiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeDiPing, "BiaoQian");
        // Lab objects are matched by their gmeObj; Update relies on both matches having been found
        // and being LabObjectChem.
        foreach (LabObject o in Lab3D.labObjs)
        {
            if (o.gmeObj == gmeZhuiXinPing)
            {
                LabZhuiXinPing = o as LabObjectChem;
                LabZhuiXinPing.chemContainer.AddYP("Pb2+", 3);
            }
            if (o.gmeObj == gmeDiPing)
            {
                LabDiPing = o as LabObjectChem;
                LabDiPing.chemContainer.AddYP("Pb2+", 2);
                LabDiPing.chemContainer.AddYP("SO42-", 0.8f);
            }
        }
        Lab3D.titleNamePY = "下滴±0.02 g/L 锰酸钾";
    }

    void Update()
    {
        LabZhuiXinPing.labRongQi.maxHeightQD = 0.1342002f;
        // The flag selects a label yaw of 270 or 0 degrees.
        if (LabDiPing.labRongQi.isTalmeRel)
        {
            GmeBiaoQian.transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else
        {
            GmeBiaoQian.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // If several entries are named "Pb2+", the last one wins; with none, _new keeps its old
        // value.
        for (int i = 0; i < LabZhuiXinPing.chemContainer.yp.Count; i++)
        {
            if (LabZhuiXinPing.chemContainer.yp[i].name == "Pb2+")
            {
                _new = LabZhuiXinPing.chemContainer.yp_mol[i];
            }
        }

        // While _old is still 0, _cha is not recomputed, so the first reading is not taken as a
        // change from zero.
        if (_old != 0)
        {
            _cha = _new - _old;
        }
        _old = _new;

        // Draining changes the amount, so it runs every other frame: frame 2 sees 3 vs 3 and
        // drains by x, frame 3 sees 3-x vs 3 and skips, frame 4 sees 3-x vs 3-x and drains again.
        if (_cha == 0)
        {
            if (_XifuXin)
            {
                // At 60 fps (deltaTime ≈ 0.0167) one draining frame removes about 0.00133 while
                // shaking and about 0.0000083 otherwise.
                _mol = Time.deltaTime * 0.08f;
            }
            else
            {
                _mol = Time.deltaTime * 0.0005f;
            }

            // Draining needs a child whose name starts with "xianshi_jieguo:".
            GameObject result = Lab3D.GetChildGameObjectStartsWith(gmeZhuiXinPing, "xianshi_jieguo:");
            if (result != null)
            {
                for (int j = 0; j < LabZhuiXinPing.chemContainer.yp.Count; j++)
                {
                    if (LabZhuiXinPing.chemContainer.yp[j].name == "Pb2+")
                    {
                        // This stops draining at 0.001, though the last step can land slightly
                        // below it.
                        if (LabZhuiXinPing.chemContainer.yp_mol[j] >= 0.001f)
                        {
                            LabZhuiXinPing.chemContainer.yp_mol[j] -= _mol;
                        }
                    }
                }
            }
        }
        LabRongQi.UpdateChemContainer(LabZhuiXinPing.chemContainer, 0);

        // _XifuXin follows the shake flag, so the fast rate ends on the first frame without
        // shaking.
        if (LabZhuiXinPing.labRongQi.isZhenDang)
        {
            if (_new != 0)
            {
                _XifuXin = true;
            }
            ZhengDang(LabZhuiXinPing, gmeZhuiXinPing);
        }
        else
        {
            _XifuXin = false;
        }

        // While gmeLvZhi is on layer "even" and the mouse is down, the WanQu mesh is shown and
        // gmeMuTan is parented so it moves with gmeLvZhi. The plain mesh returns only when y is
        // exactly 0.
        if (gmeLvZhi.layer == LayerMask.NameToLayer("even") && Lab3D.mouseState == MouseState.MouseDown)
        {
            gmelvz.GetComponent<MeshRenderer>().enabled = false;
            gmeWanqu.GetComponent<MeshRenderer>().enabled = true;
            if (gmeMuTan.transform.parent == null)
            {
                gmeMuTan.transform.parent = gmeLvZhi.transform;
            }
        }
        else if (gmeLvZhi.transform.position.y == 0)
        {
            gmelvz.GetComponent<MeshRenderer>().enabled = true;
            gmeWanqu.GetComponent<MeshRenderer>().enabled = false;
        }

        // The tilt runs only while Rotate sits inside a window above gmeZhuiXinPing (0.1152 to
        // 0.138 up, ±0.0142 across) and z is at most 20. From 0 it stops after 81 steps of 0.25°
        // (20.25°).
        if (gmeLvZhi.transform.localEulerAngles.z <= 20
            && Rotate.transform.position.y >= 0.1152f + gmeZhuiXinPing.transform.position.y
            && Rotate.transform.position.y <= 0.138f + gmeZhuiXinPing.transform.position.y
            && Rotate.transform.position.x > gmeZhuiXinPing.transform.position.x - 0.0142f
            && Rotate.transform.position.x < gmeZhuiXinPing.transform.position.x + 0.0142f)
        {
            LvZhiRotate();
        }

        // Without gmeMuTan attached, gmeLvZhi is snapped back to zero rotation every frame.
        if (gmeMuTan.transform.parent != gmeLvZhi.transform)
        {
            gmeLvZhi.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        ShowZhengDang();
    }

    /// <summary>
    /// SceneManager.LoadScene finishes loading on a later frame, so Init1 runs before the reloaded
    /// scene's Start.
    /// </summary>
    public void CXSY()
    {
        SceneManager.LoadScene("chm_chu_033_S");
        Lab3D.Init1();
    }

    /// <summary>
    /// Starts a shake only if nothing links to the object and it links to nothing or to one "even"
    /// link; otherwise the request is cleared. The object is parented under a new "ZhenDang"
    /// instance, and its pose is saved for restoring.
    /// </summary>
    private void ZhengDang(LabObjectChem labObj, GameObject gameObject)
    {
        if (labObj.labRongQi.isZhenDang && isShaking == false)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "even")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                Vector3 shakerPosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = UnityEngine.Object.Instantiate(Resources.Load("ZhenDang"), shakerPosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                this.isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                this.isShaking = false;
            }
        }

        // After lifeTimeZD seconds the saved pose is restored, the shaker is destroyed and the
        // flag is cleared. Until then currentRadZD swings between minRadZD and maxRadZD at speedZD
        // per second, and boolZD gives the direction.
        if (isShaking)
        {
            if ((Time.time - startTimeZD) > labObj.labRongQi.lifeTimeZD)
            {
                this.isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                UnityEngine.Object.Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD == true)
                {
                    // Angles above 180 are negated, so a value wrapped past 180 falls back into
                    // the negative range.
                    if (labObj.labRongQi.currentRadZD > 180)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
                    {
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = false;
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                }
                else
                {
                    if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
                    {
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = true;
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                }
                // The object is parented before the shaker turns, so it takes on the shaker's
                // rotation. Zeroing its local angles and unparenting leaves it in the shaker's
                // world pose without staying a child.
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }
    }

    private void LvZhiRotate()
    {
        if (gmeMuTan.transform.parent == gmeLvZhi.transform)
        {
            gmeLvZhi.transform.RotateAround(Rotate.transform.position, Vector3.forward, 0.25f);
        }
    }

    /// <summary>
    /// Shows _Time for 3 seconds after shaking starts while the marker child and a "Pb2+" entry are
    /// present. _currentTime is refreshed on every frame where m is not 1, so the 3 seconds count
    /// from the frame m became 1.
    /// </summary>
    void ShowZhengDang()
    {
        if (LabZhuiXinPing.labRongQi.isZhenDang)
        {
            GameObject result = Lab3D.GetChildGameObjectStartsWith(gmeZhuiXinPing, "xianshi_jieguo:");
            if (result != null)
            {
                for (int k = 0; k < LabZhuiXinPing.chemContainer.yp.Count; k++)
                {
                    if (LabZhuiXinPing.chemContainer.yp[k].name == "Pb2+")
                    {
                        if (LabZhuiXinPing.chemContainer.yp_mol[k] >= 0)
                        {
                            m = 1;
                        }
                    }
                }
            }
        }

        if (m == 1)
        {
            this._Time.SetActive(true);
            if (Time.time - _currentTime > 3)
            {
                m = 2;
                this._Time.SetActive(false);
            }
        }
        else
        {
            this._Time.SetActive(false);
            _currentTime = Time.time;
        }
    }
}
