/*
 * Sets up the camera and scene titles for a heating experiment and binds the test tube and stand
 * entries from Lab3D.labObjs. Each frame it then shrinks a solid in the tube once its temperature
 * (wendu) passes 135, converts one substance into another while it stays hotter, and partly
 * reverses that when it cools. Start must run first, because SuLiaoChange and LateUpdate use
 * labShiGuan, psQiPaoB and gmeSuLiao found there. Update changes amounts in the tube's
 * chemContainer through AddYP and sets a bubble flag that starts or stops the bubble particles.
 * LateUpdate then hands those particles to LabRongQi.PSXiuZheng.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class chm_chu_083_S : MonoBehaviour
{
    public GameObject gmeShiGuan;

    public GameObject gmeTieJiaTaiV;

    public GameObject gmeSteam;

    public LabObjectChem labShiGuan;

    public LabObject labTieJiaTaiV;

    public GameObject gmeJiuJingDengGai;

    private GameObject gmeQiPaoB;

    private ParticleSystem psQiPaoB;

    private GameObject gmeSuLiao;

    private float fInitSuLiaoMol;

    private bool isHaveQiPao;

    private List<GameObject> allgameobject = new List<GameObject>();

    private List<Quaternion> _Quaternion = new List<Quaternion>();
    private List<Vector3> _V3 = new List<Vector3>();

    private int i;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106122);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106148);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106170);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106256);
        // The first pass binds the two known objects by GameObject identity; the cast leaves
        // labShiGuan null if the tube's entry is not a LabObjectChem.
        foreach (LabObject current in Lab3D.labObjs)
        {
            if (current.gmeObj == gmeShiGuan)
            {
                labShiGuan = current as LabObjectChem;
                labShiGuan.intDates[0] = -45;
                labShiGuan.isMenuEnable = false;
                gmeQiPaoB = Lab3D.GetChildGameObjectByName(gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106278));
                psQiPaoB = gmeQiPaoB.GetComponent<ParticleSystem>();
            }
            if (current.gmeObj == gmeTieJiaTaiV)
            {
                labTieJiaTaiV = current;
                labTieJiaTaiV.intDates[0] = 1;
                labTieJiaTaiV.intDates[1] = 0;
                labTieJiaTaiV.intDates[2] = 0;
            }
        }
        // The second pass collects every lab object with a given tag, so i ends as their count.
        // _V3 and _Quaternion record the starting world position and rotation of each at matching
        // indexes.
        foreach (LabObject current in Lab3D.labObjs)
        {
            if (current.gmeObj.tag == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2888))
            {
                i++;
                allgameobject.Add(current.gmeObj);
            }
        }
        for (int index = 0; index < allgameobject.Count; index++)
        {
            _V3.Add(allgameobject[index].transform.position);
            _Quaternion.Add(allgameobject[index].transform.rotation);
        }
        gmeSuLiao = Lab3D.GetChildGameObjectByName(gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106304));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        LabRongQi.PSXiuZheng(psQiPaoB, labShiGuan, gmeQiPaoB.transform.localPosition, 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        SuLiaoChange();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SuLiaoChange()
    {
        // Heating phase. With wendu 165 and deltaTime 0.02, the solid's z scale drops by
        // 30*0.02/3000 = 0.0002 per frame, and 30*0.02/135/2000 ≈ 2.2e-6 of the product is added.
        if (labShiGuan.chemContainer.wendu > 135f)
        {
            if (gmeSuLiao.activeInHierarchy)
            {
                if (gmeSuLiao.transform.localScale.z > 0f)
                {
                    gmeSuLiao.transform.localScale -= new Vector3(0f, 0f, 1f) * (labShiGuan.chemContainer.wendu - 135f) * Time.deltaTime / 3000f;
                    labShiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106334), (labShiGuan.chemContainer.wendu - 135f) * Time.deltaTime / 135f / 2000f);
                    isHaveQiPao = true;
                }
                else
                {
                    // Once the scale reaches zero or below, the child is hidden, which sends later
                    // hot frames into the conversion branch.
                    gmeSuLiao.SetActive(false);
                }
            }
            else if (labShiGuan.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106352)) != -1)
            {
                // Conversion runs only after the solid is gone. Each frame a fraction
                // (wendu-135)/135*deltaTime of the current amount is removed, and 1.5 times that
                // is added to the product. With wendu 165, deltaTime 0.02 and 1 unit, 0.0044 is
                // removed and 0.0067 added.
                float fHotMol = labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106352))];
                if (fHotMol > 0f)
                {
                    labShiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106352), -((labShiGuan.chemContainer.wendu - 135f) / 135f) * Time.deltaTime * fHotMol);
                    labShiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106334), (labShiGuan.chemContainer.wendu - 135f) / 135f * Time.deltaTime * fHotMol * 1.5f);
                    isHaveQiPao = true;
                }
            }
        }
        else if (!gmeSuLiao.activeInHierarchy)
        {
            float fCoolMol = labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106334))];
            if (fCoolMol > 0f)
            {
                labShiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106334), -((135f - labShiGuan.chemContainer.wendu) / 135f) * Time.deltaTime * fCoolMol);
                labShiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106352), (135f - labShiGuan.chemContainer.wendu) / 135f * Time.deltaTime * fCoolMol / 1.5f);
                isHaveQiPao = false;
            }
        }
        // isHaveQiPao keeps its last value on frames where no branch sets it. Bubbles start only
        // if the liquid volume exceeds 1e-7, but they stop whenever the flag is false.
        if (isHaveQiPao)
        {
            if (labShiGuan.chemContainer.all_yeti_tiji > 1E-07f)
            {
                psQiPaoB.Play();
            }
        }
        else
        {
            psQiPaoB.Stop();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Lab3D.Init1 is called before the reload, and the scene loaded is the one whose name
        // Start stored in currentSceneName.
        Lab3D.Init1();
        SceneManager.LoadScene(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106122));
    }
}
