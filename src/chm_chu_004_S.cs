/*
 * Sets up one chemistry scene, then applies per-frame rules to its containers. Start points Lab3D
 * at this scene's titles and camera, then walks Lab3D.labObjs to give the iron stand its intDates,
 * fill the test tube and two beakers with starting substances, and keep the references that Update
 * uses. Update sets the test tube's reaction speed from whether one substance is present, and
 * while _QinChu is true it empties two substances from the CaOH beaker. CXSY resets Lab3D and
 * reloads the scene.
 */
using vJiGl01UUJfXfNWas3;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR;
using Debug = UnityEngine.Debug;

public class chm_chu_004_S : MonoBehaviour
{
    /*vr控制器关联变量*/
    public GameObject gmeShiGuan;
    public GameObject gmeTieJiaTai;
    public GameObject gmeShaoBeiHCl;
    public GameObject gmeShaoBeiCaOH;
    public GameObject gmeShiGuanAndDaoGuan;

    public LabObjectChem labShiGuan;
    private LabObjectChem labHCl;
    private LabObjectChem labCaOH;
    private LabObject DaoGuan;
    /// <summary>
    /// Gates the clearing step at the end of Update; Update sets it to false once the CaOH beaker
    /// holds more than 0.000004 mol of one substance.
    /// </summary>
    private bool _QinChu;
    private void Start()
    {
        Lab3D.currentSceneTitleName= DyyVDbaRvM1YfIq9il.KX0HrYNeb(81912);
        Lab3D.currentSceneName= DyyVDbaRvM1YfIq9il.KX0HrYNeb(81886);
        Lab3D.currentSceneNotesName= DyyVDbaRvM1YfIq9il.KX0HrYNeb(81960);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.3f, -0.6f);
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        Lab3D.titleNamePY=DyyVDbaRvM1YfIq9il.KX0HrYNeb(82046);
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            // Two switches run on every lab object: the first only configures the iron stand, and
            // the second binds and fills the other containers.
            switch (labObj.gmeObj)
            {
                case var _ when labObj.gmeObj == gmeTieJiaTai:
                    labObj.intDates[0] = 1;
                    labObj.intDates[1] = 0;
                    labObj.intDates[2] = 0;
                    break;
            }
            switch (labObj.gmeObj)
            {
                case var _ when labObj.gmeObj == gmeShiGuan:
                    labShiGuan = labObj as LabObjectChem;
                    // Gives the test tube 0.1 of one substance at reaction speed 0.1; Update
                    // replaces this speed with 0.2 or 0 from its first frame on.
                    labShiGuan.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82094),0.1f);
                    labShiGuan.chemContainer.fanYingSpeed = 0.1f;
                    break;
                case var _ when labObj.gmeObj == gmeShaoBeiHCl:
                    labHCl = labObj as LabObjectChem;
                    // The HCl beaker is filled by mass through AddYP_By_g, unlike the other
                    // containers. Its second substance uses the same key that Update looks for in
                    // the test tube.
                    labHCl.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 90.1f);
                    labHCl.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 51.7898f);
                    break;
                case var _ when labObj.gmeObj == gmeShaoBeiCaOH:
                    labCaOH = labObj as LabObjectChem;
                    labCaOH.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698),10f);
                    labCaOH.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138),0.01f);
                    break;
                 case var _ when labObj.gmeObj == gmeShiGuanAndDaoGuan:
                     DaoGuan = labObj as LabObjectChem;
                     break;
            }
        }
    }

    private void Update()
    {
        // The test tube reacts at speed 0.2 while it holds more than 1e-10 mol of that substance
        // and at 0 otherwise, so its reaction only runs once the substance has been poured in; the
        // tiny threshold ignores near-zero leftovers.
        bool shiGuanHasHCl = false;
        for (int i = 0; i < labShiGuan.chemContainer.yp.Count; i++)
        {
            if (labShiGuan.chemContainer.yp[i].symbol==DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120)&&labShiGuan.chemContainer.yp_mol[i] > 0.0000000001)
            {
                shiGuanHasHCl = true;
            }
        }
        if (shiGuanHasHCl)
        {
            labShiGuan.chemContainer.fanYingSpeed = 0.2f;
        }
        else
        {
            labShiGuan.chemContainer.fanYingSpeed = 0f;
        }
        // yp and yp_mol are read as parallel lists: yp[j] names the substance whose amount is
        // yp_mol[j].
        for (int j = 0; j < labCaOH.chemContainer.yp.Count; j++)
        {
            if (labCaOH.chemContainer.yp_mol[j]>0.000004&&labCaOH.chemContainer.yp[j].symbol==DyyVDbaRvM1YfIq9il.KX0HrYNeb(74034))
            {
                _QinChu = false;
            }
        }
        if (!_QinChu)
        {
            return;
        }
        // Zeroes each of two substances in the CaOH beaker. UpdateChemContainer is called only
        // when the amount was positive, so an entry that is already empty triggers no refresh.
        for (int l = 0; l < labCaOH.chemContainer.yp.Count; l++)
        {
            if (labCaOH.chemContainer.yp[l].symbol==DyyVDbaRvM1YfIq9il.KX0HrYNeb(73706))
            {
                if (labCaOH.chemContainer.yp_mol[l] > 0)
                {
                    labCaOH.chemContainer.yp_mol[l] = 0f;
                    LabRongQi.UpdateChemContainer(labCaOH.chemContainer,0f);
                }
                continue;
            }
            if (labCaOH.chemContainer.yp[l].symbol==DyyVDbaRvM1YfIq9il.KX0HrYNeb(82164))
            {
                if (labCaOH.chemContainer.yp_mol[l] > 0)
                {
                    labCaOH.chemContainer.yp_mol[l] = 0;
                    LabRongQi.UpdateChemContainer(labCaOH.chemContainer, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Init1 runs before LoadScene, which uses the same key as currentSceneName, so the scene
    /// restarts and Start fills the containers again.
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81886));
    }
}
