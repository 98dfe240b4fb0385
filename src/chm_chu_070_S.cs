/*
 * Runs a two-container lab scene in which CO2 stirred into CaOH2 solution is used up gradually and
 * drives precipitate effects. Start sets up the Lab3D camera and scene names, finds child effect
 * objects by name prefix and seeds the containers it matches in Lab3D.labObjs. Each frame, Update
 * first calls JiaoBan to flag the container that GmeBoliBan is stirring. It then runs the same
 * steps for LabShaoBeiH2O and labShaoBei: use up CO2 while stirred, open the timer panel once the
 * paired XuanZhuan and KuoSan children have both been active for over two seconds, then settle the
 * precipitate. The two containers share _CurrentTime and the GmeTime panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using Valve.VR;

public class chm_chu_070_S : MonoBehaviour
{

    public GameObject GmeTime;
	public GameObject GmeShaoBeiShui;
	public GameObject GmeBoliBan;
	public GameObject GmeGuangKouPing;
	public GameObject gmeShaoBei;
    public GameObject GmePs;
	private ParticleSystem PsCD;
	private ParticleSystem PsJiaoBan;
	private LabObjectChem LabShaoBeiH2O;
    private LabObjectChem labGuangKouPing;
    private LabObjectChem labShaoBei;
    private GameObject GmePsChengDian;
    private GameObject GmeXuanZhuan;
    private GameObject GmeKuoSan;
    private GameObject GmeImage_Time;
    private GameObject GmePsChengDian_2;
    private GameObject GmeXuanZhuan_2;
    private GameObject GmeKuoSan_2;
    private GameObject GmeImage_Time_2;
    /// <summary>
    /// Set true once CO2 is used up during stirring; these private flags are only ever set true, so
    /// the matching rotation keeps going from then on.
    /// </summary>
    private bool _xuanzhuan = false;
    private bool _xuanzhuan_2 = false;
    /// <summary>
    /// Start time of the two-second wait, shared by both containers. It is reset to Time.time on
    /// every frame in which neither XuanZhuan/KuoSan pair is fully active, and again when a timer
    /// opens.
    /// </summary>
    private float _CurrentTime = 0;
    /// <summary>
    /// Frame budget for precipitate changes in LabShaoBeiH2O. The stirring block and the settling
    /// block both decrement it while it is &gt;= 0, so a value of 54 allows 55 frames (54 down to
    /// 0) before it reaches -1 and stops.
    /// </summary>
    private int addTime = 0;
    private int addTime_2 = 0;
    /// <summary>
    /// Mouse position from the previous call, so JiaoBan measures movement per frame.
    /// </summary>
    private float oldMouseX = 0f;
    private float oldMouseY = 0f;

    void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(0f,0.13f, - 0.65f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
		Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.initCamrea(GameObject.Find("ChemScenes").GetComponent<Camera>(), 1);
		Lab3D.mouseState = MouseState.None;
		Lab3D.currentSceneName = "CXSY";
		Lab3D.currentSceneTitleName = "ShaoBeiXinYong";
		Lab3D.currentSceneNotesName = "ChuChu_Sbxy_Notes";
		Lab3D.titleNamePY = "Chemistry";

        // Children are found by name prefix, and Update uses them every frame without null checks,
        // so each prefix must exist under its parent.
        GmeXuanZhuan_2 = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "XuanZhuan");
		GmePsChengDian = Lab3D.GetChildGameObjectStartsWith(GmeShaoBeiShui, "PsChengDian");
		GmePsChengDian_2 = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "PsChengDian");
        GmeKuoSan_2 = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "KuoSan");
        GmeXuanZhuan = Lab3D.GetChildGameObjectStartsWith(GmeShaoBeiShui, "XuanZhuan");
        GmeKuoSan = Lab3D.GetChildGameObjectStartsWith(GmeShaoBeiShui, "KuoSan");
        GmeImage_Time = Lab3D.GetChildGameObjectStartsWith(GmeTime, "Image_Time");
        // Containers are matched by GameObject identity. If one is missing from labObjs or is not
        // a LabObjectChem, its field stays null and Update throws.
        foreach (var labObj in Lab3D.labObjs)
		{
			if (labObj.gmeObj == GmeShaoBeiShui)
			{
				LabShaoBeiH2O = labObj as LabObjectChem;
				// LabShaoBeiH2O starts with 60 g of water plus 0.01 g of CaOH2 set to dissolve at
				// rongJieSpeed 10; labShaoBei gets only the CaOH2.
				LabShaoBeiH2O.chemContainer.AddYP_By_g("H2O", 60f);
                LabShaoBeiH2O.chemContainer.AddYP_By_g("CaOH2", 0.01f);
				LabShaoBeiH2O.chemContainer.rongJieSpeed = 10;
				LabShaoBeiH2O.chemContainer.isDissolving = true;
				// Menu entries from index 2 upward are set to state 0, and the first two keep
				// their state; when iCount is 2 or less, nothing changes.
				for (int i = 2; i < LabShaoBeiH2O.labMenu.iCount; i++)
				{
					LabShaoBeiH2O.labMenu.iMenuState[i] = 0;
				}
			}
			else if (labObj.gmeObj == GmeGuangKouPing)
			{
				labGuangKouPing = labObj as LabObjectChem;
				// AddYP is used here instead of AddYP_By_g, so the 0.5 is in AddYP's own unit;
				// this object's menu is also turned off.
				labGuangKouPing.chemContainer.AddYP("CO2", 0.5f);
                labGuangKouPing.isMenuEnable=false;
			}
			else if (labObj.gmeObj == gmeShaoBei)
			{
				labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_g("CaOH2", 0.01f);
                labShaoBei.chemContainer.isDissolving = true;
				labShaoBei.chemContainer.rongJieSpeed = 10;
				for (int i = 2; i < labShaoBei.labMenu.iCount; i++)
				{
					labShaoBei.labMenu.iMenuState[i] = 0;
				}
            }
        }
        PsCD = GmePs.GetComponent<ParticleSystem>();
    }
	

	public void CXSY()
	{
		// LoadScene completes on the next frame, so Init1 runs while this scene is still loaded.
		Lab3D.RemoveAllLinkeds();
		SceneManager.LoadScene("CXSY");
		Lab3D.Init1();
	}

	public void NoMove()
	{
		Lab3D.isMouseCtrlButton = true;
	}

	public void AddCaOH2()
	{
		// Adds 5 g of CO2 to LabShaoBeiH2O's container.
		LabShaoBeiH2O.chemContainer.AddYP_By_g("CO2", 5f);
	}

	void Update()
    {
        // JiaoBan must run first so that the isJiaoBan value it sets this frame is seen by the
        // checks below.
        JiaoBan(GmeBoliBan);
        if (LabShaoBeiH2O.labRongQi.isJiaoBan)
        {
            for (int i = 0; i < LabShaoBeiH2O.chemContainer.yp.Count; i++)
            {
                if (LabShaoBeiH2O.chemContainer.yp[i].symbol == "CO2")
                {
                    // GmePs is shown as soon as stirring finds a CO2 entry, even when its amount
                    // is zero.
                    if (GmePs.activeSelf == false)
                    {
                        GmePs.SetActive(true);
                    }
                    if (LabShaoBeiH2O.chemContainer.yp_mol[i] > 0)
                    {
                        int CaOH2INdex = LabShaoBeiH2O.chemContainer.GetYPIndex("CaOH2");
                        // While addTime is >= 0, each stirred frame sets the CaOH2 precipitate
                        // increment to 0.0001 and spends one count. Starting from 0, this gives a
                        // single frame before the counter falls to -1.
                        if (CaOH2INdex >= 0 && addTime >= 0)
                        {
                            addTime--;
                            LabShaoBeiH2O.chemContainer.chendian_mol_add[CaOH2INdex] = 0.0001f;
                        }
                        // CO2 falls by 0.05 mol per second of stirring, for example about 0.00083
                        // per frame at 60 fps. The result can dip below zero, and the else branch
                        // resets it to 0 on the next frame.
                        LabShaoBeiH2O.chemContainer.yp_mol[i] -= Time.deltaTime * 0.05f;
                        LabRongQi.UpdateChemContainer(LabShaoBeiH2O.chemContainer, 0);
                        _xuanzhuan = true;
                    }
                    else
                    {
                        LabShaoBeiH2O.chemContainer.yp_mol[i] = 0;
                        LabRongQi.UpdateChemContainer(LabShaoBeiH2O.chemContainer, 0);
                    }
                    // Stirring while a CO2 entry exists keeps the precipitate effect hidden.
                    if (GmePsChengDian.activeSelf)
                    {
                        GmePsChengDian.SetActive(false);
                    }
                }
            }
        }
        if (labShaoBei.labRongQi.isJiaoBan)
        {
            for (int i = 0; i < labShaoBei.chemContainer.yp.Count; i++)
            {
                if (labShaoBei.chemContainer.yp[i].symbol == "CO2")
                {
                    // This branch shows GmeKuoSan_2 rather than GmePs, which also meets half of
                    // the second timer condition below.
                    if (GmeKuoSan_2.activeSelf == false)
                    {
                        GmeKuoSan_2.SetActive(true);
                    }
                    if (labShaoBei.chemContainer.yp_mol[i] > 0)
                    {
                        int CaOH2INdex = labShaoBei.chemContainer.GetYPIndex("CaOH2");
                        if (CaOH2INdex >= 0 && addTime_2 >= 0)
                        {
                            addTime_2--;
                            labShaoBei.chemContainer.chendian_mol_add[CaOH2INdex] = 0.0001f;
                        }
                        labShaoBei.chemContainer.yp_mol[i] -= Time.deltaTime * 0.05f;
                        LabRongQi.UpdateChemContainer(labShaoBei.chemContainer, 0);
                        _xuanzhuan_2 = true;
                    }
                    else
                    {
                        labShaoBei.chemContainer.yp_mol[i] = 0;
                        LabRongQi.UpdateChemContainer(labShaoBei.chemContainer, 0);
                    }
                    if (GmePsChengDian_2.activeSelf)
                    {
                        GmePsChengDian_2.SetActive(false);
                    }
                }
            }
        }
        if (_xuanzhuan)
        {
            // Spins about local y at 2 degrees per second.
            GmePs.transform.localEulerAngles = new Vector3(GmePs.transform.localEulerAngles.x, GmePs.transform.localEulerAngles.y + Time.deltaTime * 2, GmePs.transform.localEulerAngles.z);
        }
        if (_xuanzhuan_2)
        {
            GmeKuoSan_2.transform.localEulerAngles = new Vector3(GmeKuoSan_2.transform.localEulerAngles.x, GmeKuoSan_2.transform.localEulerAngles.y + Time.deltaTime * 2, GmeKuoSan_2.transform.localEulerAngles.z);
        }
        // Fires once per activation, because the block turns off both children. Because it also
        // sets _CurrentTime to now, the second container's check cannot pass in the same frame.
        if (GmeXuanZhuan.activeSelf && GmeKuoSan.activeSelf && (Time.time - _CurrentTime > 2))
        {
            GmeTime.SetActive(true);
            GmeTime.GetComponent<Image>().color = new Color(0.09f, 0.09f, 0.09f, 0.98f);
            GmeImage_Time.SetActive(true);
            GmeImage_Time.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            // Digits syxNum_1 to syxNum_4 are shown in black; syxNum_5 is only recolored and not
            // activated here.
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_1").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_1").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_2").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_2").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_3").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_3").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_4").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_4").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_5").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            GmeImage_Time.GetComponent<_Time>()._Show = true;
            GmePsChengDian.SetActive(true);
            _CurrentTime = Time.time;
            GmeXuanZhuan.SetActive(false);
            GmeKuoSan.SetActive(false);
            // Adds another 3 g of CO2 and rearms addTime to 54 frames, which the stirring and
            // settling blocks then spend.
            LabShaoBeiH2O.chemContainer.AddYP_By_g("CO2", 3);
            addTime = 54;
        }
        if (GmeXuanZhuan_2.activeSelf && GmeKuoSan_2.activeSelf && (Time.time - _CurrentTime > 2))
        {
            GmeTime.SetActive(true);
            GmeTime.GetComponent<Image>().color = new Color(0.09f, 0.09f, 0.09f, 0.98f);
            GmeImage_Time.SetActive(true);
            GmeImage_Time.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_1").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_1").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_2").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_2").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_3").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_3").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_4").GetComponent<Image>().color = new Color(0, 0, 0, 1);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_4").SetActive(true);
            Lab3D.GetChildGameObjectStartsWith(GmeImage_Time, "syxNum_5").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            GmeImage_Time.GetComponent<_Time>()._Show = true;
            GmePsChengDian_2.SetActive(true);
            _CurrentTime = Time.time;
            GmeXuanZhuan_2.SetActive(false);
            GmeKuoSan_2.SetActive(false);
            labShaoBei.chemContainer.AddYP_By_g("CO2", 3);
            // This rearms addTime_2, the counter the second beaker's stirring and settling draw on.
            addTime_2 = 54;
        }
        // Keeps restarting the wait until a pair is fully active, so the two seconds count from
        // that moment.
        if (!((GmeXuanZhuan.activeSelf && GmeKuoSan.activeSelf) || (GmeXuanZhuan_2.activeSelf && GmeKuoSan_2.activeSelf)))
        {
            _CurrentTime = Time.time;
        }
        // Once the precipitate effect is on and the GmeTime panel is closed, each frame with
        // addTime >= 0 sets a CaOH2 precipitate reduction of 0.00004 and spends one count.
        if (GmePsChengDian.activeSelf && GmeTime.activeSelf == false)
        {
            int CaOH2INdex = LabShaoBeiH2O.chemContainer.GetYPIndex("CaOH2");
            if (CaOH2INdex >= 0 && addTime >= 0)
            {
                addTime--;
                LabShaoBeiH2O.chemContainer.chendian_mol_reduce[CaOH2INdex] = 0.00004f;
            }
        }
        if (GmePsChengDian_2.activeSelf && GmeTime.activeSelf == false)
        {
            int CaOH2INdex = labShaoBei.chemContainer.GetYPIndex("CaOH2");
            if (CaOH2INdex >= 0 && addTime_2 >= 0)
            {
                addTime_2--;
                labShaoBei.chemContainer.chendian_mol_reduce[CaOH2INdex] = 0.00004f;
            }
        }
        // _Show is read once per frame; a visible precipitate effect is hidden when no timer is
        // showing and the container's isTalmeRel is set.
        bool timeShown = GmeImage_Time.GetComponent<_Time>()._Show;
        if (GmePsChengDian.activeSelf && !timeShown && LabShaoBeiH2O.labRongQi.isTalmeRel)
        {
            GmePsChengDian.SetActive(false);
        }
        if (GmePsChengDian_2.activeSelf && !timeShown && labShaoBei.labRongQi.isTalmeRel)
        {
            GmePsChengDian_2.SetActive(false);
        }
    }

	private void JiaoBan(GameObject Game)
	{
		// A stir registers only when the rod is on the PreventCtrlThrough layer, the mouse is in
		// the Rotate state and the pointer moved more than 0.1 on either axis since the last call;
		// for example, a change of 0.15 in mouseX counts.
		if (Game.layer == LayerMask.NameToLayer("PreventCtrlThrough") && Lab3D.mouseState == (int)MouseState.Rotate && (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f))
		{
			// Only the container whose water contains the rod's world position is flagged; if none
			// does, nothing is set.
			LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiInWater(Game.transform.position);
			if (labObjectChem != null)
			{
				labObjectChem.labRongQi.isJiaoBan = true;
			}
		}
		// Stored on every call, even when no stir registers, so movement is always measured from
		// the previous frame.
		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;
	}
}
