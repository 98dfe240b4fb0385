/*
 * Drives a Unity lab scene built around a flask, a beaker, a dispensing container and two test
 * tubes, and keeps their state in step each frame. Start finds the LabObjectChem wrapper for each
 * inspector GameObject in Lab3D.labObjs, fills the containers and caches child effect objects.
 * Update must therefore follow Start, because it dereferences those cached fields every frame.
 * Each frame Update derives the second tube's tilt from its rotation, docks that tube in the
 * beaker when it is dropped nearby, and keeps each particle emitter at its liquid surface. It
 * plays those effects while a tube is shaken and then slows them at fixed particle counts; two
 * buttons restart the scene or clear one tube.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_026_S : MonoBehaviour
{
    public GameObject gmeShaoBei;

    public GameObject gmeShaoPing;

    public GameObject gmeFeiZaoShui;

    public GameObject gmeShiGuanYingshui;

    public GameObject gmeShiGuanRuanShui;

    private GameObject PsYin;

    private GameObject PsRuan;

    private GameObject Rposition;

    public GameObject GmeButtonCXSY;

    public GameObject GmeButtonQiYeTi;

    private GameObject BiaoQian;

    private LabObjectChem LabShiGuanYing;

    private LabObjectChem LabShiGuanRuan;

    private LabObjectChem LabFeiZaoShui;

    private LabObjectChem LabShaoBei;

    private LabObjectChem LabShiGuan;

    private LabObjectChem LabShaoPing;

    private ParticleSystem PsR;

    private ParticleSystem PsY;

    /// <summary>
    /// Set once PsR first holds 315 particles; from then on the idle branch stops resetting PsR's
    /// position and playback speed.
    /// </summary>
    private bool _RuanCount;

    private bool _YinCount;

    /// <summary>
    /// Becomes 1 at that same moment and then lets the emitter follow Rposition while the particle
    /// count is between 0 and 315.
    /// </summary>
    private int Rs;

    private int Ys;

    /// <summary>
    /// One-frame request, raised during a drag and consumed later in the same Update, to snap the
    /// tube into the beaker slot.
    /// </summary>
    private bool _InShaoBei;

    /// <summary>
    /// Time.time at Awake; Update compares against it to enable the restart button two seconds
    /// later.
    /// </summary>
    private float _cxsyButtton;

    private bool _canBeClick;

    /// <summary>
    /// Stays 0 until QiYeTi has cleared the tube, then 1, so that clearing happens at most once per
    /// scene load.
    /// </summary>
    private int _Num;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        GmeButtonCXSY.SetActive(false);
        _cxsyButtton = Time.time;
        GmeButtonQiYeTi.SetActive(true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_026_E";
        Lab3D.currentSceneTitleName = "Paschen tube";
        Lab3D.currentSceneNotesName = "Please mark: Students enter the virtual laboratory \n\t\t1. Click and hold the shadow experiment area and rotate the view";
        Lab3D.titleNamePY = "slJkKrskO|";
        // Each lab object is compared against every inspector reference; `as` gives null when a
        // match is not a LabObjectChem.
        List<LabObject>.Enumerator labObjEnumerator = Lab3D.labObjs.GetEnumerator();
        try
        {
            while (labObjEnumerator.MoveNext())
            {
                LabObject labObject = labObjEnumerator.Current;
                if (labObject.gmeObj == gmeShaoPing)
                {
                    LabShaoPing = labObject as LabObjectChem;
                    LabShaoPing.chemContainer.AddYP("He", 9f);
                }
                if (labObject.gmeObj == gmeShaoBei)
                {
                    LabShaoBei = labObject as LabObjectChem;
                    LabShaoBei.chemContainer.AddYP("He", 7f);
                }
                if (labObject.gmeObj == gmeFeiZaoShui)
                {
                    LabFeiZaoShui = labObject as LabObjectChem;
                    LabFeiZaoShui.chemContainer.AddYP("He", 1.8f);
                    LabFeiZaoShui.chemContainer.AddYP("He", 1f);
                    LabFeiZaoShui.labRongQi.speedXiShuQD = 1f;
                }
                if (labObject.gmeObj == gmeShiGuanYingshui)
                {
                    LabShiGuanYing = labObject as LabObjectChem;
                    LabShiGuanYing.chemContainer.AddYP("H2O", 1f);
                    LabShiGuanYing.chemContainer.AddYP("He", 0.2f);
                    LabShiGuanYing.chemContainer.AddYP("He", 0.2f);
                    LabShiGuanYing.chemContainer.fanYingSpeed = 0f;
                    LabShiGuanYing.isMenuAutoControl = true;
                }
                if (labObject.gmeObj == gmeShiGuanRuanShui)
                {
                    LabShiGuanRuan = labObject as LabObjectChem;
                    LabShiGuanRuan.isMenuAutoControl = true;
                }
            }
        }
        finally
        {
            // Disposing in finally gives the same cleanup a foreach would, even if an AddYP call
            // throws.
            labObjEnumerator.Dispose();
        }
        // The children are found by name prefix; PsR and PsY below need PsRuan and PsYin to exist.
        PsYin = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanYingshui, "PsYin");
        PsRuan = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanRuanShui, "PsRuan");
        Rposition = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanRuanShui, "Rposition");
        BiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeFeiZaoShui, "BiaoQian");
        PsR = PsRuan.GetComponent<ParticleSystem>();
        PsY = PsYin.GetComponent<ParticleSystem>();
        // Both tubes get the same menu layout: slots 0 and 1 hidden, slot 2 enabled, slots 5 to 7
        // set to 0.
        LabShiGuanRuan.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        LabShiGuanRuan.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        LabShiGuanRuan.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        LabShiGuanRuan.labMenu.iMenuState[5] = 0;
        LabShiGuanRuan.labMenu.iMenuState[6] = 0;
        LabShiGuanRuan.labMenu.iMenuState[7] = 0;
        LabShiGuanYing.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        LabShiGuanYing.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        LabShiGuanYing.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        LabShiGuanYing.labMenu.iMenuState[5] = 0;
        LabShiGuanYing.labMenu.iMenuState[6] = 0;
        LabShiGuanYing.labMenu.iMenuState[7] = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        // Re-pins the flask pressure at 101325 Pa after all Update calls, so a change made
        // elsewhere during the frame does not persist.
        LabShaoPing.chemContainer.fPa = 101325f;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        LabShaoPing.chemContainer.fPa = 101325f;
        // The label turns 270 degrees about Y while the dispenser reports isTalmeRel, and returns
        // to zero otherwise.
        if (LabFeiZaoShui.labRongQi.isTalmeRel)
        {
            this.BiaoQian.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
        }
        else
        {
            this.BiaoQian.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
        // While docked at 15 degrees, the tube's temperature is held just under 21 by resetting it
        // to 20.9.
        if (gmeShiGuanRuanShui.transform.localEulerAngles == new Vector3(0f, 0f, 15f) && LabShiGuanRuan.chemContainer.wendu > 21f)
        {
            LabShiGuanRuan.chemContainer.wendu = 20.9f;
        }
        // After two seconds the flag stays true for good, so later frames only keep the button
        // shown.
        if (Time.time - _cxsyButtton > 2f)
        {
            _canBeClick = true;
            GmeButtonCXSY.SetActive(true);
        }
        Vector3 localEulerAngles = gmeShiGuanRuanShui.transform.localEulerAngles;
        LabRongQi labRongQi = LabShiGuanRuan.labRongQi;
        // These flags are rewritten every frame, so the tube's tilt always comes from tiltDeg and
        // never from the container's own tilting.
        labRongQi.isTalmeRel = false;
        labRongQi.isForceDeg = true;
        int tiltDeg = 0;
        // Unity reports Euler z in 0 to 360, so this maps it to a signed tilt: z=15 gives 15 and
        // z=350 gives -10. Angles between 90 and 270 leave the tilt at 0.
        if (localEulerAngles.z >= 0f && localEulerAngles.z <= 90.00001f)
        {
            tiltDeg = (int)Mathf.Round(localEulerAngles.z);
        }
        if (localEulerAngles.z > 270f && localEulerAngles.z <= 360f)
        {
            tiltDeg = (int)Mathf.Round(localEulerAngles.z - 360f);
        }
        // A z just past 270, or exactly 90.00001, means the tube is turned far enough to empty it.
        if ((localEulerAngles.z < 271f && localEulerAngles.z > 270f) || localEulerAngles.z == 90.00001f)
        {
            LabShiGuanRuan.chemContainer.ClearLiquid();
        }
        // The tilt goes into both intDates[0] and forceDeg, and the full redraw makes the liquid
        // follow it this frame.
        LabShiGuanRuan.intDates[0] = tiltDeg;
        labRongQi.forceDeg = tiltDeg;
        LabShiGuanRuan.labRongQi.isReDrawAll = true;
        // The docking checks run only while the tube is on the "Rayleigh_0" layer and the mouse is
        // down; its collider becomes a trigger at that point.
        if (gmeShiGuanRuanShui.layer == LayerMask.NameToLayer("Rayleigh_0") && Lab3D.mouseState == MouseState.MouseDown)
        {
            gmeShiGuanRuanShui.GetComponent<CapsuleCollider>().isTrigger = true;
            // Docking needs an upright tube within 0.05 of the beaker that is not already at the
            // pos6 slot.
            if (gmeShiGuanRuanShui.transform.position != Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "pos6").transform.position && gmeShiGuanRuanShui.transform.localEulerAngles == new Vector3(0f, 0f, 0f) && Vector3.Distance(gmeShaoBei.transform.position, gmeShiGuanRuanShui.transform.position) <= 0.05f)
            {
                _InShaoBei = true;
            }
            // Dragging a docked 15-degree tube more than 0.08 away from the beaker straightens it
            // back to 0.
            if (gmeShiGuanRuanShui.transform.localEulerAngles == new Vector3(0f, 0f, 15f) && Vector3.Distance(gmeShaoBei.transform.position, gmeShiGuanRuanShui.transform.position) > 0.08f)
            {
                gmeShiGuanRuanShui.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
        }
        if (_InShaoBei)
        {
            // The snap moves the tube to pos6 and tilts it to 15 degrees. It also switches the
            // layer off "Rayleigh_0", which stops the docking test from firing again.
            gmeShiGuanRuanShui.transform.position = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "pos6").transform.position;
            gmeShiGuanRuanShui.transform.localEulerAngles = new Vector3(0f, 0f, 15f);
            gmeShiGuanRuanShui.layer = LayerMask.NameToLayer("Rayleigh");
            _InShaoBei = false;
        }
        if (!LabShiGuanRuan.labRongQi.isZhenDang)
        {
            // When not shaken, the emitter follows the surface point from Rpos and aims straight
            // when upright or along the tilt otherwise.
            Rposition.transform.position = Rpos(gmeShiGuanRuanShui.transform.localEulerAngles.z);
            PsRuan.transform.position = Rposition.transform.position;
            if (gmeShiGuanRuanShui.transform.localEulerAngles.z == 0f)
            {
                PsRuan.transform.localEulerAngles = new Vector3(270.0198f, 0f, 0f);
            }
            else
            {
                PsRuan.transform.localEulerAngles = new Vector3(285f, 90f, -90f);
            }
        }
        if (!LabShiGuanYing.labRongQi.isZhenDang)
        {
            FixPs(gmeShiGuanYingshui, PsYin);
        }
        // Both tubes are given the same maximum liquid height again every frame.
        LabShiGuanYing.labRongQi.maxHeightQD = 0.1633338f;
        LabShiGuanRuan.labRongQi.maxHeightQD = 0.1633338f;
        // At these counts an effect is frozen at slow playback with looping off. Because of the
        // else-if, PsY is checked only in frames where PsR is not at 315.
        if (PsR.particleCount == 315)
        {
            _RuanCount = true;
            PsR.playbackSpeed = 0.1f;
            PsR.loop = false;
            Rs = 1;
        }
        else if (PsY.particleCount == 216)
        {
            _YinCount = true;
            PsY.playbackSpeed = 0.1f;
            PsY.loop = false;
            Ys = 1;
        }
        if (Rs == 1 && PsR.particleCount < 315 && PsR.particleCount > 0)
        {
            PsRuan.transform.position = Rposition.transform.position;
        }
        if (LabShiGuanRuan.labRongQi.isZhenDang)
        {
            bool playFoam = false;
            float mainMol = 0f;
            float traceMol = 0f;
            // Each of the two variables keeps the amount of the last matching entry in the
            // contents list.
            for (int i = 0; i <= LabShiGuanRuan.chemContainer.yp.Count - 1; i++)
            {
                if (LabShiGuanRuan.chemContainer.yp[i].symbol == "He")
                {
                    traceMol = LabShiGuanRuan.chemContainer.yp_mol[i];
                }
                if (LabShiGuanRuan.chemContainer.yp[i].symbol == "He")
                {
                    mainMol = LabShiGuanRuan.chemContainer.yp_mol[i];
                }
            }
            // Foam starts only when both amounts pass their thresholds of 0.16 and 0.0006 mol.
            if (mainMol > 0.16f && traceMol > 0.0006f)
            {
                playFoam = true;
            }
            if (playFoam)
            {
                PsR.playbackSpeed = 1f;
                PsRuan.transform.position = Rposition.transform.position;
                PsR.Play();
            }
        }
        else if (!_RuanCount)
        {
            // When not shaken and not yet frozen, the emitter waits at the surface point at a
            // tenth of normal speed.
            PsRuan.transform.position = Rposition.transform.position;
            PsR.playbackSpeed = 0.1f;
        }
        if (LabShiGuanYing.labRongQi.isZhenDang)
        {
            bool hasHe = false;
            for (int j = 0; j <= LabShiGuanYing.chemContainer.yp.Count - 1; j++)
            {
                if (LabShiGuanYing.chemContainer.yp[j].symbol == "He")
                {
                    hasHe = true;
                }
            }
            // Shaking a tube that holds "He" turns its reaction on at speed 0.1 and plays the
            // effect at full speed. When the tube is not shaken, the reaction is stopped.
            if (hasHe)
            {
                LabShiGuanYing.chemContainer.fanYingSpeed = 0.1f;
                PsY.playbackSpeed = 1f;
                PsY.Play();
            }
        }
        else
        {
            LabShiGuanYing.chemContainer.fanYingSpeed = 0f;
            if (!_YinCount)
            {
                PsYin.transform.position = new Vector3(gmeShiGuanYingshui.transform.position.x, LabShiGuanYing.labRongQi.liquidHeight + gmeShiGuanYingshui.transform.position.y, gmeShiGuanYingshui.transform.position.z);
                PsY.playbackSpeed = 0.1f;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        if (_canBeClick)
        {
            // Reloads this scene's own name and then calls Lab3D.Init1, so it does nothing during
            // the first two seconds after Awake.
            SceneManager.LoadScene("chm_chu_026_E");
            Lab3D.Init1();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void NoMove()
    {
        // Only sets the flag; nothing in this class clears it.
        Lab3D.isMouseCtrlButton = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void QiYeTi()
    {
        // Clears the tube only if "He" exceeds 0.01 mol. Otherwise the button stays visible and
        // can be pressed again.
        if (_Num == 0)
        {
            for (int i = 0; i < LabShiGuanRuan.chemContainer.yp.Count; i++)
            {
                if (LabShiGuanRuan.chemContainer.yp[i].symbol == "He")
                {
                    if (LabShiGuanRuan.chemContainer.yp_mol[i] > 0.01f)
                    {
                        LabShiGuanRuan.chemContainer.ClearLiquid();
                        _Num = 1;
                        GmeButtonQiYeTi.SetActive(false);
                    }
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FixPs(GameObject gmeShiGuan, GameObject Ps)
    {
        // The height comes from LabShiGuanYing's liquid level, which matches the only caller,
        // since it passes that tube.
        Ps.transform.position = new Vector3(gmeShiGuan.transform.position.x, LabShiGuanYing.labRongQi.liquidHeight + gmeShiGuan.transform.position.y, gmeShiGuan.transform.position.z);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private Vector3 Rpos(float _JiaoDu)
    {
        // The emitter sits this far below the surface, a little deeper when tilted.
        float dropBelowSurface = 0.00075141f;
        if (_JiaoDu != 0f)
        {
            dropBelowSurface = 0.00085f;
        }
        Vector3 result = default(Vector3);
        float foamX = gmeShiGuanRuanShui.transform.position.x;
        float foamY = LabShiGuanRuan.labRongQi.liquidHeight + gmeShiGuanRuanShui.transform.position.y - dropBelowSurface;
        // f is the liquid height minus that drop, i.e. the emitter's height above the tube origin.
        float f = foamY - gmeShiGuanRuanShui.transform.position.y;
        float foamZ = Rposition.transform.position.z;
        if (LabShiGuanRuan.labRongQi.liquidHeight > 0f)
        {
            // X is shifted along the tilted axis by tan(angle) times f. For example, at 15 degrees
            // with liquidHeight 0.05 the shift is 0.2679 × 0.04915, about -0.0132.
            foamX = gmeShiGuanRuanShui.transform.position.x - Mathf.Tan(_JiaoDu * ((float)Math.PI / 180f)) * f;
        }
        // Z is kept from Rposition's current position, and a tilted tube lowers the point by a
        // further 0.0011.
        result = ((gmeShiGuanRuanShui.transform.localEulerAngles.z == 0f) ? new Vector3(foamX, foamY, foamZ) : new Vector3(foamX, foamY - 0.0011f, foamZ));
        return result;
    }
}
