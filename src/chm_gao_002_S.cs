/*
 * Sets up a chemistry lab scene and animates a barium sulfate precipitate as a particle effect.
 * Start matches each entry of Lab3D.labObjs to one of four GameObjects, fills its chemContainer,
 * limits its menu and caches the two precipitate particle systems. Update polls the test tube
 * until a BaSO4 index exists, then keeps the precipitate playing just under the liquid cut plane.
 * LateUpdate then runs PSXiuZheng each frame to push stray particles back inside the tube's
 * liquid, and CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_002_S : MonoBehaviour
{   
    public GameObject gmeShui;
    public GameObject gmeHCl;
    public GameObject gmeBaCl2;
    public GameObject gmeShiGuan;

    private LabObjectChem labShui;
    private LabObjectChem labHCl;
    private LabObjectChem labBaCl2;
    private LabObjectChem labShiGuan;

    private ParticleSystem psChenDian;
    private ParticleSystem.MainModule main;
    private ParticleSystem psChenDianTypeB;    

    /// <summary>
    /// -1 means no BaSO4 has been found yet. Once set, it is only cleared by reloading the scene.
    /// </summary>
    private int index_BaSO4 = -1;

    public GameObject buttonCXSY;

    /// <summary>
    /// Languages load here so that Lab3D.languagesDic is filled before Start reads the restart
    /// button label from it.
    /// </summary>
    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

	// Use this for initialization
	void Start ()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.26f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.23f, 0.00f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);

        // The camera is looked up by exact name, including the trailing space.
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera ").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_gao_002_S";
        Lab3D.currentSceneTitleName = "硫离子检验";
        Lab3D.currentSceneNotesName = "chm_gao_002_S_notes";

        Lab3D.titleNamePY = "硫离子检验";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShui)
            {
                // Counting starts at 2, so menu entries 0 and 1 keep their state and every later
                // entry is set to 0.
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = 0;
                }

                labShui = labObj as LabObjectChem;

                labShui.chemContainer.AddYP(Lab3D.YP_H2O, 2.5f);
                labShui.labRongQi.speedXiShuQD = 1f;
            }
            else if (labObj.gmeObj == gmeHCl)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = 0;
                }

                labHCl = labObj as LabObjectChem;

                labHCl.chemContainer.AddYP(Lab3D.YP_H2O, 2f);
                labHCl.chemContainer.AddYP(Lab3D.YP_HCl, 0.1f);
                labHCl.labRongQi.speedXiShuQD = 1f;
            }
            else if (labObj.gmeObj == gmeBaCl2)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = 0;
                }

                labBaCl2 = labObj as LabObjectChem;

                labBaCl2.chemContainer.AddYP(Lab3D.YP_H2O, 2f);
                labBaCl2.chemContainer.AddYP(Lab3D.YP_BaCl2_2H2O, 0.1f);
                labBaCl2.labRongQi.speedXiShuQD = 1f;
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;

                // The test tube starts with solids, so it is flagged as dissolving; the three
                // dropper bottles are filled with liquid amounts via AddYP instead.
                labShiGuan.chemContainer.isDissolving = true;

                // Every menu entry except index 2 is hidden on the test tube.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }

                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

                labShiGuan.chemContainer.AddYP_By_g(Lab3D.YP_Ba, 0.42f);
                labShiGuan.chemContainer.AddYP_By_g(Lab3D.YP_Na2SO4, 0.08f);
            }
        }   


        psChenDian = Lab3D.GetChildGameObjectByName(gmeShiGuan, "特效_BaSO4沉淀").GetComponent<ParticleSystem>();
        main = psChenDian.main;
        psChenDianTypeB = Lab3D.GetChildGameObjectByName(gmeShiGuan, "特效_BaSO4沉淀_TypeB").GetComponent<ParticleSystem>();

        Lab3D.mouseState = MouseState.None; 

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重做实验"];
    }

    void LateUpdate()
    {
        // Runs after Update has placed and started the effect, so the correction sees this frame's
        // cut plane.
        if (psChenDian.isPlaying)
        {
            PSXiuZheng(psChenDian, labShiGuan, psChenDian.gameObject.transform.localPosition);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        //沉淀
        if (index_BaSO4 != -1)
        {
            // Play is only called when stopped, so emission is not restarted every frame.
            if (!psChenDian.isPlaying)
            {
                psChenDian.Play();
            }

            psChenDian.transform.localPosition = new Vector3(
                            labShiGuan.labRongQi.cutPlanePosition.x,
                            labShiGuan.labRongQi.cutPlanePosition.y - 0.005f,
                            labShiGuan.labRongQi.cutPlanePosition.z);

            // The cap follows the TypeB effect: for example, 40 TypeB particles allow at most 200
            // here.
            main.maxParticles = psChenDianTypeB.particleCount * 5;
        }
        else
        {
            // The lookup repeats every frame until GetYPIndex returns something other than -1.
            index_BaSO4 = labShiGuan.chemContainer.GetYPIndex(Lab3D.YP_BaSO4);
        }
    }

    public void CXSY()
    {
        // Lab3D state is reset before the scene named in Start is loaded again.
        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public static void PSXiuZheng(ParticleSystem ps,LabObjectChem labObj,Vector3 localPosition)
    {
        // The array is sized to the live count, and c is how many particles were actually copied.
        ParticleSystem.Particle[] ParticleList = new ParticleSystem.Particle[ps.particleCount];
        int c = ps.GetParticles(ParticleList);//获取当前粒子数组

        float f, g, lenYH, lenRadian;
        float h;
        float l;
        float j;
        float rad;

        // The tilt angle is converted to radians, taken from forceDeg when isForceDeg is set and
        // from oldTalmeRelDeg otherwise; 90 degrees gives π/2.
        float sinr = labObj.labRongQi.forceDeg * Mathf.PI / 180f;
        if (!labObj.labRongQi.isForceDeg)
        {
            sinr = labObj.labRongQi.oldTalmeRelDeg * Mathf.PI / 180f;
        }
        

        for (int i = 0; i < c; i++)
        {
            // f is the particle's height and g its horizontal offset in container space; the
            // particle's z axis is treated as height.
            f = ParticleList[i].position.z + localPosition.y;
            g = ParticleList[i].position.x + localPosition.x;

            lenYH = ParticleList[i].GetCurrentSize(ps);

            // A particle taller than the liquid shrinks by 20% on each call until it fits.
            if (lenYH > labObj.labRongQi.liquidHeight)
            {
                ParticleList[i].startSize *= 0.8f;
            }

            // With frame times under 0.2 s, a particle that enters this window is reset to 1 each
            // frame and so lingers.
            if (ParticleList[i].remainingLifetime <= 1.2f && ParticleList[i].remainingLifetime > 0.8f)
                ParticleList[i].remainingLifetime = 1f;

            // The particle's top (centre plus half its size) and the cut plane are both projected
            // onto the tilt direction. At angle 0 this reduces to f + lenYH/2 >
            // cutPlanePosition.y.
            if (g * Mathf.Sin(sinr) + f * Mathf.Cos(sinr) + lenYH / 2 > labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(sinr) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(sinr))
            {
                // j is how far the top overshoots the surface.
                j = g * Mathf.Sin(sinr) + f * Mathf.Cos(sinr) + lenYH / 2 - (labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(sinr) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(sinr));

                // The particle moves back by j along the tilt direction, so its top touches the
                // surface.
                f -= j * Mathf.Cos(sinr);
                g -= j * Mathf.Sin(sinr);

                //粒子的真实位置需要粒子的容器的位置
                ParticleList[i].position = new Vector3(g - localPosition.x, ParticleList[i].position.y, f - localPosition.y);
            }

            if (f - lenYH / 2 < labObj.labRongQi.HRStep[0, 0]) //保证粒子的下面最小值为容器的最低部
            {
                f = labObj.labRongQi.HRStep[0, 0] + lenYH / 2;

                //粒子的真实位置需要粒子的容器的位置
                ParticleList[i].position = new Vector3(ParticleList[i].position.x, ParticleList[i].position.y, f - localPosition.y);
            }

            // l is the squared radial distance from the axis, and rad is its angle, both used for
            // the wall clamp below.
            l = g * g + ParticleList[i].position.y * ParticleList[i].position.y;
            rad = Math3D.XYToRad(g, ParticleList[i].position.y);

            // HRStep rows are read as (height, radius) pairs. The first interval containing f is
            // used; heights at or above the last row get no wall clamp.
            for (int k = 0; k < labObj.labRongQi.HRCount - 1; k++)
            {
                if (f >= labObj.labRongQi.HRStep[k, 0])
                {
                    if (f < labObj.labRongQi.HRStep[k + 1, 0])
                    {
                        // The radius is linearly interpolated: rows (0, 0.01) and (0.1, 0.02) with
                        // f = 0.05 give 0.01 + 0.5 × 0.01 = 0.015.
                        h = labObj.labRongQi.HRStep[k, 1] + (1 - ((labObj.labRongQi.HRStep[k + 1, 0] - f) / (labObj.labRongQi.HRStep[k + 1, 0] - labObj.labRongQi.HRStep[k, 0]))) * (labObj.labRongQi.HRStep[k + 1, 1] - labObj.labRongQi.HRStep[k, 1]);

                        //设置要出现的界面的最大值范围，防止粒子超出界面大小
                        if (lenYH > h * 0.95f)
                            ParticleList[i].startSize = h * 0.2f;

                        // This is the largest centre distance that keeps the particle inside the
                        // wall.
                        lenRadian = h - lenYH / 2;

                        // An outside particle is moved onto a circle of radius lenRadian at the
                        // same angle, keeping its height.
                        if (l > lenRadian * lenRadian)
                        {
                            //粒子的真实位置需要粒子的容器的位置
                            ParticleList[i].position = new Vector3(lenRadian * Mathf.Cos(rad) - localPosition.x, lenRadian * Mathf.Sin(rad), ParticleList[i].position.z);
                        }

                        break;
                    }
                }
            }
        }

        // Only the first c particles are written back.
        ps.SetParticles(ParticleList, c);  
    }
}
