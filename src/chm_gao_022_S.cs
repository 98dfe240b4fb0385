/*
 * A Unity component that sets up one chemistry lab scene and can restart it. Awake loads the
 * language table for the active scene, and because Unity runs Awake before Start, that table is
 * ready when Start reads the button caption from it. Start sets the camera and scene names. It
 * then walks Lab3D.labObjs, matching each entry's gmeObj against the Inspector fields, caching
 * matches as LabObjectChem, setting their menu states and filling their containers. CXSY tears the
 * scene down and reloads it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_022_S : MonoBehaviour
{
	/// <summary>
	/// Inspector references; Start compares them by reference with each LabObject's gmeObj to find
	/// the matching lab objects.
	/// </summary>
	public GameObject gmeShiGuan1;

	public GameObject gmeShiGuan2;

	public GameObject gmeShiJiPingNaOH;

	public GameObject gmeShiJiPingDiGuanNaOH;

	public GameObject gmeShiJiPingFeCl3;

	public GameObject gmeShiJiPingDiGuanFeCl3;

	public GameObject gmeShiJiPingFeSO4;

	public GameObject gmeShiJiPingDiGuanFeSO4;

	public GameObject gmeShiGuanZhiJia;

	public ParticleSystem shiGuan1ChenDian;

	public ParticleSystem shiGuan2ChenDian;

	/// <summary>
	/// Copied into labRongQi.speedXiShuQD of the three 50 ml containers only; the 2 ml DiGuan
	/// containers keep their own value.
	/// </summary>
	public float speedQD;

	private LabObjectChem labShiGuan1;

	private LabObjectChem labShiGuan2;

	private LabObjectChem labShiJiPingNaOH;

	private LabObjectChem labShiJiPingDiGuanNaOH;

	private LabObjectChem labShiJiPingFeCl3;

	private LabObjectChem labShiJiPingDiGuanFeCl3;

	private LabObjectChem labShiJiPingFeSO4;

	private LabObjectChem labShiJiPingDiGuanFeSO4;

	private float timer1;

	private float timer2;

	public GameObject buttonCXSY;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		Lab3D.environmentQiTi = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64860);
		Scene activeScene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(activeScene.name);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.21f, -0.39f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.18f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		// 80/255 ≈ 0.314 on each channel gives an opaque mid grey.
		Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
		Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67082);
		Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(112408);
		Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(112438);
		Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(112524);
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
		// Because this is an else-if chain, each object takes at most one branch, and objects
		// matching no field are left untouched.
		foreach (LabObject current in Lab3D.labObjs)
		{
			if (current.gmeObj == gmeShiGuan1)
			{
				for (int i = 0; i < current.labMenu.iCount; i++)
				{
					// Every menu entry of both tubes is hidden, so neither tube offers actions at
					// the start.
					current.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labShiGuan1 = current as LabObjectChem;
			}
			else if (current.gmeObj == gmeShiGuan2)
			{
				for (int i = 0; i < current.labMenu.iCount; i++)
				{
					current.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labShiGuan2 = current as LabObjectChem;
			}
			else if (current.gmeObj == gmeShiJiPingNaOH)
			{
				for (int i = 0; i < current.labMenu.iCount; i++)
				{
					// The raw value 0 is written here rather than a named EnumMenuState member.
					current.labMenu.iMenuState[i] = 0;
				}
				labShiJiPingNaOH = current as LabObjectChem;
				// The `as` result is used at once, so the matched object must be a LabObjectChem
				// or this line throws.
				labShiJiPingNaOH.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.06f);
				labShiJiPingNaOH.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labShiJiPingNaOH.labRongQi.speedXiShuQD = speedQD;
			}
			else if (current.gmeObj == gmeShiJiPingDiGuanNaOH)
			{
				// No menu loop runs for DiGuan objects, so their menu states keep whatever they
				// held.
				labShiJiPingDiGuanNaOH = current as LabObjectChem;
				// The amount keeps the 50 ml bottle's ratio: 0.06 / 50 = 0.0012 per ml, and 0.0012
				// × 2 ml = 0.0024.
				labShiJiPingDiGuanNaOH.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.0024f);
				labShiJiPingDiGuanNaOH.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
			}
			else if (current.gmeObj == gmeShiJiPingFeCl3)
			{
				for (int i = 0; i < current.labMenu.iCount; i++)
				{
					current.labMenu.iMenuState[i] = 0;
				}
				labShiJiPingFeCl3 = current as LabObjectChem;
				labShiJiPingFeCl3.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108760), 0.01f);
				labShiJiPingFeCl3.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labShiJiPingFeCl3.labRongQi.speedXiShuQD = speedQD;
			}
			else if (current.gmeObj == gmeShiJiPingDiGuanFeCl3)
			{
				labShiJiPingDiGuanFeCl3 = current as LabObjectChem;
				// Same ratio rule: 0.01 / 50 × 2 = 0.0004.
				labShiJiPingDiGuanFeCl3.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108760), 0.0004f);
				labShiJiPingDiGuanFeCl3.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
			}
			else if (current.gmeObj == gmeShiJiPingFeSO4)
			{
				for (int i = 0; i < current.labMenu.iCount; i++)
				{
					current.labMenu.iMenuState[i] = 0;
				}
				labShiJiPingFeSO4 = current as LabObjectChem;
				labShiJiPingFeSO4.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38996), 0.005f);
				labShiJiPingFeSO4.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labShiJiPingFeSO4.labRongQi.speedXiShuQD = speedQD;
			}
			else if (current.gmeObj == gmeShiJiPingDiGuanFeSO4)
			{
				labShiJiPingDiGuanFeSO4 = current as LabObjectChem;
				// Same ratio rule: 0.005 / 50 × 2 = 0.0002.
				labShiJiPingDiGuanFeSO4.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38996), 0.0002f);
				labShiJiPingDiGuanFeSO4.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
			}
		}
		// Mouse state is reset after all objects are configured.
		Lab3D.mouseState = MouseState.None;
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CXSY()
	{
		// Links are removed and Init1 runs before the reload. The key passed to LoadScene is the
		// same one Start stored in currentSceneName, so this reloads this scene.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(67082));
	}
}
