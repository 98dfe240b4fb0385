/*
 * Drives a chemistry lab scene from Unity's frame callbacks, and handles scene reset and file
 * loading. LateUpdate runs a tick at most every 0.1 seconds and walks Lab3D.labObjs. While
 * playing, a tick moves substances from a parent container into free child objects, runs
 * ChemKernel on each, returns the child's iType 0 substances to the parent and refreshes
 * containers; otherwise a tick only refreshes containers. Play, Pause, Stop and the first Update
 * communicate only through Lab3D.iPlayStation. LoadFromFile calls ClearAll(1), reads the file in
 * the order SaveToFileKernel writes it, rebuilds objects from prefabs and then restores the links
 * between them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Scene-wide state lives in the static Lab3D and ChemCommon members; this component's own fields
/// hold the first-frame flag, the tick timing and the loaded file name.
/// </summary>
public class RunChemLab_S : MonoBehaviour
{
    /// <summary>
    /// Update sets this false, so its first-frame step runs once per component instance.
    /// </summary>
    private bool isFirstUpdate = true;

    /// <summary>
    /// ClearAll empties this and LoadFromFile sets it at its end, so a cancelled dialog or an
    /// aborted load leaves it empty.
    /// </summary>
    private string strCurrentFileName = "";
    /// <summary>
    /// Real time between the last two ticks; it is passed to ChemKernel and the container updates
    /// as the step length.
    /// </summary>
    private float fStepTime;
    /// <summary>
    /// Starts at 0, so the first tick's step equals the time since startup.
    /// </summary>
    private float fLastTime;

    /// <summary>
    /// Unity runs Awake before this component's Start and first Update, so ChemCommon and H2O_Pa_T
    /// are initialised before any of them use these classes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Awake()
    {
        ChemCommon.Init();
        H2O_Pa_T.Init();
    }

    /// <summary>
    /// Sets isAutoFanYingNeedUpdate on every chemistry container once the scene objects exist; Play
    /// sets the same flag.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Start()
    {
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            // The `as` cast yields null for entries that are not LabObjectChem, so those entries
            // are skipped.
            LabObjectChem labObjChem = labObj as LabObjectChem;
            if (labObjChem != null) labObjChem.chemContainer.isAutoFanYingNeedUpdate = true;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        // Throttle: with fLastTime at 2.00, a frame at 2.07 returns early and a frame at 2.13 runs
        // a tick with fStepTime 0.13.
        if (Time.time - fLastTime < 0.1f)
        {
            return;
        }

        fStepTime = Time.time - fLastTime;
        fLastTime = Time.time;

        // A value of 1 means playing. Any other value, such as 2 after Pause or 0 after Stop, only
        // refreshes containers in the else branch and runs no kernel step.
        if (Lab3D.iPlayStation == 1)
        {
            foreach (LabObject labObj in Lab3D.labObjs)
            {
                LabObjectChem labObjChem = labObj as LabObjectChem;
                if (labObjChem == null) continue;
                // Objects whose names start with SkipPrefix take no part in the tick, not even the
                // container refresh.
                if (labObjChem.name.StartsWith("SkipPrefix")) continue;

                // This stays null unless the object is a free object inside a parent; the block
                // after ChemKernel.Run uses it to decide where substances go back to.
                LabObjectChem labObjParent = null;
                if (labObjChem.isFreeObject)
                {
                    if (labObjChem.chemContainer.parentLabObj == null)
                    {
                        LabRongQi.FreeObjGsaDX(labObjChem.chemContainer);
                    }
                    else
                    {
                        // The parent must be a LabObjectChem, because the cast result is
                        // dereferenced on the next line.
                        labObjParent = labObjChem.chemContainer.parentLabObj as LabObjectChem;
                        for (int a = 0; a < labObjParent.chemContainer.yp.Count; a++)
                        {
                            string wutai = labObjParent.chemContainer.yp[a].wutai;
                            // Which parent substances reach the child depends on where the child
                            // sits. Outside the parent's liquid, entries with wutai_1 to wutai_6
                            // are skipped; inside it, only wutai_7 is skipped. Skipped entries
                            // keep their amounts in the parent.
                            if (!labObjChem.chemContainer.isInParentLiquid)
                            {
                                if (wutai == "wutai_1" || wutai == "wutai_2" || wutai == "wutai_3" ||
                                    wutai == "wutai_4" || wutai == "wutai_5" || wutai == "wutai_6")
                                {
                                    continue;
                                }
                            }
                            else if (wutai == "wutai_7")
                            {
                                continue;
                            }

                            // An index of -1 means the child has no entry with this symbol yet, so
                            // one is created through SendYPBySymbol. An existing entry gets the
                            // parent's amounts copied over, unless its iType is 1.
                            int index = labObjChem.chemContainer.GetYPIndex(labObjParent.chemContainer.yp[a].symbol);
                            if (index == -1)
                            {
                                LabRongQi.SendYPBySymbol(labObjParent.chemContainer.yp[a].symbol, labObjParent.chemContainer, labObjChem.chemContainer, 1e8f, false);
                            }
                            else if (labObjChem.chemContainer.iType[index] != 1)
                            {
                                labObjChem.chemContainer.yp_mol[index] = labObjParent.chemContainer.yp_mol[a];
                                labObjChem.chemContainer.smoke_mol[index] = labObjParent.chemContainer.smoke_mol[a];
                            }
                            // Every entry that was not skipped is emptied in the parent, so after
                            // this point only the child holds it for the kernel step.
                            labObjParent.chemContainer.yp_mol[a] = 0;
                            labObjParent.chemContainer.smoke_mol[a] = 0;
                        }
                    }
                }

                // For a parented free object, the parent's transferable substances are inside the
                // child when the kernel runs.
                ChemKernel.Run(labObjChem.chemContainer, fStepTime);

                // After the reaction, the child's iType 0 entries leave it: with a parent they are
                // added to the parent, without one they are zeroed.
                if (labObjChem.isFreeObject)
                {
                    //检查是否需要传递液体到父液体容器
                    if (labObjParent != null)
                    {
                        // Each iType 0 amount is added to the parent's entry with the same symbol,
                        // or appended as a new entry. For example, 0.3 mol in the child and 0.2
                        // mol in the parent leaves 0.5 mol in the parent.
                        for (int a = 0; a < labObjChem.chemContainer.yp.Count; a++)
                        {
                            if (labObjChem.chemContainer.iType[a] != 0) continue;
                            int index = labObjParent.chemContainer.GetYPIndex(labObjChem.chemContainer.yp[a].symbol);
                            if (index == -1)
                            {
                                labObjParent.chemContainer.yp.Add(labObjChem.chemContainer.yp[a]);
                                labObjParent.chemContainer.yp_mol[labObjParent.chemContainer.yp.Count - 1] = labObjChem.chemContainer.yp_mol[a];
                                labObjParent.chemContainer.smoke_mol[labObjParent.chemContainer.yp.Count - 1] = labObjChem.chemContainer.smoke_mol[a];
                            }
                            else
                            {
                                labObjParent.chemContainer.yp_mol[index] += labObjChem.chemContainer.yp_mol[a];
                                labObjParent.chemContainer.smoke_mol[index] += labObjChem.chemContainer.smoke_mol[a];
                            }
                        }

                        // This second pass zeroes the child's iType 0 amounts only after all of
                        // them have been copied, so the child holds none between ticks.
                        for (int a = 0; a < labObjChem.chemContainer.yp.Count; a++)
                        {
                            if (labObjChem.chemContainer.iType[a] != 0) continue;
                            labObjChem.chemContainer.yp_mol[a] = 0;
                            labObjChem.chemContainer.smoke_mol[a] = 0;
                        }

                        // Each fcs entry of the child is mirrored into the parent. If the parent
                        // has none by that name, a copy is added; otherwise only fLastMol is
                        // overwritten.
                        for (int a = 0; a < labObjChem.chemContainer.fcs.Count; a++)
                        {
                            int index = labObjParent.chemContainer.GetFCSIndex(labObjChem.chemContainer.fcs[a].name);
                            if (index == -1)
                            {
                                ChemFCS fcs = new ChemFCS();
                                fcs.Copy(labObjChem.chemContainer.fcs[a]);
                                labObjParent.chemContainer.fcs.Add(fcs);
                            }
                            else
                            {
                                labObjParent.chemContainer.fcs[index].fLastMol = labObjChem.chemContainer.fcs[a].fLastMol;
                            }
                        }

                        // The parent is refreshed right after it receives the child's substances,
                        // whatever its own position in Lab3D.labObjs.
                        LabRongQi.UpdateChemContainer(labObjParent.chemContainer, fStepTime);
                    }
                    else
                    {
                        for (int a = 0; a < labObjChem.chemContainer.yp.Count; a++)
                        {
                            if (labObjChem.chemContainer.iType[a] != 0) continue;
                            labObjChem.chemContainer.yp_mol[a] = 0;
                            labObjChem.chemContainer.smoke_mol[a] = 0;
                        }
                    }
                }

                // Each chemistry object that was not skipped is refreshed once per tick, after its
                // kernel step.
                LabRongQi.UpdateChemContainer(labObjChem.chemContainer, fStepTime);

                // Smoke drops by 0.0001 times the frame's Time.deltaTime on each tick and is
                // clamped at zero. At 60 fps, deltaTime is about 0.0167, so a tick removes about
                // 0.0000017 from each positive smoke_mol.
                for (int a = 0; a < labObjChem.chemContainer.yp.Count; a++)
                {
                    if (labObjChem.chemContainer.smoke_mol[a] > 0)
                    {
                        labObjChem.chemContainer.smoke_mol[a] -= 0.0001f * Time.deltaTime;
                        if (labObjChem.chemContainer.smoke_mol[a] < 0)
                        {
                            labObjChem.chemContainer.smoke_mol[a] = 0;
                        }
                    }
                }
            }
        }
        else
        {
            // Not playing: containers are refreshed with the elapsed step, but no reactions or
            // transfers happen.
            foreach (LabObject labObj in Lab3D.labObjs)
            {
                LabObjectChem labObjChem = labObj as LabObjectChem;
                if (labObjChem != null) LabRongQi.UpdateChemContainer(labObjChem.chemContainer, fStepTime);
            }
        }

        // Logic tube processing depends only on iEditStation, so it runs whether or not the
        // simulation is playing.
        if (Lab3D.iEditStation == 1)
        {
            //运行并传递物质
            ChemKernel.UpdateLogicDaoGuans();
            //传递气体到底部逻辑导管
            ChemKernel.SendQTByLogicDaoGuan(fStepTime);
        }
    }

    /// <summary>
    /// Each chemistry container also gets one refresh with a zero step before the first LateUpdate
    /// tick, which follows in the same frame.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Update()
    {
        // On the scene's first frame the kernel starts playing.
        if (isFirstUpdate)
        {
            Lab3D.iPlayStation = 1;
            isFirstUpdate = false;
            foreach (LabObject labObj in Lab3D.labObjs)
            {
                LabObjectChem labObjChem = labObj as LabObjectChem;
                if (labObjChem != null) LabRongQi.UpdateChemContainer(labObjChem.chemContainer, 0f);
            }
        }
    }

    /// <summary>
    /// Sets the playing state and flags every container's isAutoFanYingNeedUpdate, the same flag
    /// Start sets.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Play()
    {
        Lab3D.iPlayStation = 1;
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            LabObjectChem labObjChem = labObj as LabObjectChem;
            if (labObjChem != null) labObjChem.chemContainer.isAutoFanYingNeedUpdate = true;
        }
    }

    /// <summary>
    /// Toggles between playing (1) and paused (2). From 0 it does nothing, so after Stop only Play
    /// resumes the simulation.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Pause()
    {
        if (Lab3D.iPlayStation == 1)
        {
            Lab3D.iPlayStation = 2;
        }
        else if (Lab3D.iPlayStation == 2)
        {
            Lab3D.iPlayStation = 1;
        }
    }

    /// <summary>
    /// Containers keep their amounts; LateUpdate keeps refreshing them but runs no reactions.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Stop()
    {
        Lab3D.iPlayStation = 0;
    }

    /// <summary>
    /// Type 0 places a default tube box after the reset. LoadFromFile passes 1, so the loaded file
    /// supplies the tube box instead.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ClearAll(int type = 0)
    {
        strCurrentFileName = "";
        // TubeBox_A is detached from the camera first, so destroying scene objects below cannot
        // take the camera with it; a later clear finds it where the first one left it.
        GameObject.Find("TubeBox_A").transform.SetParent(null);
        // The discovery notes are reset here; LoadFromFile then reloads them from the file.
        ChemCommon.chemDiscoveryNotes.Init();

        // GameObject.Find returns a single match, so each pass removes at most one object named
        // TubeBox_A0, one named Mixer and one named SceneHelper. With n entries in the list, up to
        // n objects of each name are removed.
        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {
            UnityEngine.Object.DestroyImmediate(GameObject.Find("TubeBox_A0"));
            UnityEngine.Object.DestroyImmediate(GameObject.Find("Mixer"));
            UnityEngine.Object.DestroyImmediate(GameObject.Find("SceneHelper"));
            // ToString serves as the type tag, the same string SaveToFileKernel writes and
            // LoadFromFile reads back to choose the class.
            if (Lab3D.labObjs[i].ToString() == "LabObjectChem")
            {
                UnityEngine.Object.DestroyImmediate(((LabObjectChem)Lab3D.labObjs[i]).gmeLiuShui);
            }

            if (Lab3D.labObjs[i].gmeObj != null)
            {
                UnityEngine.Object.DestroyImmediate(Lab3D.labObjs[i].gmeObj);
            }
        }
        // The lists are cleared only after the loop, because the loop reads them.
        Lab3D.labObjs.Clear();
        Lab3D.tranCtrls.Clear();
        Lab3D.psWorlds.Clear();
        // The name counter restarts at 0; LoadFromFile restores it from the file afterwards.
        Lab3D.ObjNameNO = 0;

        if (type == 0)
        {
            // gme1 stays null when isTCBoxA is false or a LiquidTubeBox_A object is found; in that
            // case the second error below is logged.
            GameObject gme1 = null;
            //仪器台默认放置
            if (Lab3D.labScene.isTCBoxA && Lab3D.FindLabObjectByNameSW("LiquidTubeBox_A") == null)
            {
                gme1 = UnityEngine.Object.Instantiate(Resources.Load("Water/LiquidTubeBox_A0"), new Vector3(0, -0.0004f, 0), Quaternion.identity) as GameObject;
            }

            GameObject gmeCamera = GameObject.Find("Main Camera_New");
            if (gmeCamera == null)
            {
                Debug.LogError("Main Camera_New仪器车还没有，开始绘图后再试一次");
            }
            else if (gme1 == null)
            {
                Debug.LogError("Could not instantiate tube box as LiquidTubeBox_A0");
            }
            else
            {
                // The camera's gmeTCBoxA is set only when both the camera and the new box exist.
                gmeCamera.GetComponent<CameraMain_S>().gmeTCBoxA = gme1;
            }
        }

        Lab3D.UpdatePlayerAndPlayerControl();
        GameObject gme = GameObject.Find("PlaneBlackboard_Discovery");
        if (gme != null)
        {
            gme.GetComponent<_PlaneBlackboard_Discovery_S>().Refresh();
        }
    }

    /// <summary>
    /// Lets the user pick a file in a native Open dialog and rebuilds the scene from it. isLoading
    /// stays set for the whole load and is cleared on every exit path, including an early return
    /// and an exception.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void LoadFromFile()
    {
        Lab3D.isLoading = true;
        Lab3D.mouseX = -3000000;
        Lab3D.mouseY = -3000000;
        string openFileName = "";
        GameObject tubeBoxA = null;
        #region  OpenFileDlg dlg
        // structSize must be the marshalled size of the structure, and file and fileTitle are
        // preallocated buffers whose lengths are passed as maxFile and maxFileTitle.
        OpenFileName dlg = new OpenFileName();
        dlg.structSize = Marshal.SizeOf<OpenFileName>(dlg);
        dlg.filter = "物质发生器(*.chemgn)|*.chemgn";
        dlg.file = new string(new char[1024]);
        dlg.maxFile = dlg.file.Length;
        dlg.fileTitle = new string(new char[256]);
        dlg.maxFileTitle = dlg.fileTitle.Length;
        dlg.initialDir = Application.dataPath;//默认路径
        dlg.title = "load text";
        dlg.defExt = "chemgn";//显示文件的类型
        dlg.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000200 | 0x00000008;
        //OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST| OFN_ALLOWMULTISELECT|OFN_NOCHANGEDIR
        if (WinDll.GetOpenFileName(dlg))
        {
            // openFileName stays empty when the user cancels, which skips the whole load below.
            openFileName = dlg.file;
        }
        #endregion

        if (openFileName != "")
        {
            ClearAll(1);
            // The finally block closes the reader and the stream whether loading completes,
            // returns early or throws.
            FileStream fileStream = new FileStream(openFileName, FileMode.Open);
            BinaryReader reader = new BinaryReader(fileStream);
            try
            {
            // The header string and version are read and ignored. From here on, the read order
            // must match SaveToFileKernel field by field, or every later value is misread.
            reader.ReadString();
            reader.ReadInt32();
            ChemCommon.chemDiscoveryNotes.Load(reader);
            Lab3D.currentSceneName = reader.ReadString();
            Lab3D.currentSceneTitleName = reader.ReadString();
            Lab3D.currentSceneNotesName = reader.ReadString();
            Lab3D.currentSceneType = reader.ReadString();
            Lab3D.standardAP = reader.ReadSingle();
            Lab3D.standardT = reader.ReadSingle();
            Lab3D.standardV = reader.ReadSingle();
            Lab3D.standardR = reader.ReadSingle();
            Lab3D.environmentT = reader.ReadSingle();
            Lab3D.environmentQiTi = reader.ReadString();
            Lab3D.strNumberRule = reader.ReadString();
            Lab3D.iPlayStation = reader.ReadInt32();
            Lab3D.iEditStation = reader.ReadInt32();
            Lab3D.labScene.Load(reader);
            // standardR and environmentQiTi appear twice in the file; these second reads replace
            // the values read above.
            Lab3D.standardR = reader.ReadSingle();
            Lab3D.environmentQiTi = reader.ReadString();
            // The counter is held until all objects are loaded, then assigned.
            int objNameNO = reader.ReadInt32();

            int Count = reader.ReadInt32();
            for (int i = 0; i < Count; i++)
            {
                string str = reader.ReadString();
                if (str == "LabObject")
                {
                    LabObject labObj1 = new LabObject();
                    labObj1.Load(reader);
                    // An object without a prefab has no scene instance and is added to the list
                    // directly.
                    if (labObj1.prefabName == "")
                    {
                        Lab3D.labObjs.Add(labObj1);
                        continue;
                    }

                    // The prefab is spawned at position0, rotated by eulerAngles0 from identity
                    // and scaled to scale0.
                    GameObject gml1 = UnityEngine.Object.Instantiate(Resources.Load(labObj1.prefabName), labObj1.position0,
                             Quaternion.identity) as GameObject;
                    gml1.transform.Rotate(labObj1.eulerAngles0);
                    gml1.transform.localScale = labObj1.scale0;
                    // The loaded data is copied into the list's last entry; labObj1 itself is not
                    // added.
                    Lab3D.labObjs[Lab3D.labObjs.Count - 1].Copy(labObj1);
                    gml1.name = labObj1.name;
                    // The tube box is kept so the camera can point at it after loading.
                    if (gml1.name.StartsWith("LiquidTubeBox_A"))
                    {
                        tubeBoxA = gml1;
                    }
                }
                else if (str == "LabObjectChem")
                {
                    LabObjectChem labObjChem = new LabObjectChem();
                    labObjChem.Load(reader);
                    labObjChem.isChanged = true;
                    if (labObjChem.prefabName == "")
                    {
                        Lab3D.labObjs.Add(labObjChem);
                        continue;
                    }

                    GameObject gml1 = UnityEngine.Object.Instantiate(Resources.Load(labObjChem.prefabName), labObjChem.position0,
                        Quaternion.identity) as GameObject;
                    // If the prefab cannot be created, loading stops here; the reader is closed
                    // and isLoading is cleared.
                    if (gml1 == null)
                    {
                        Lab3D.isLoading = false;
                        return;
                    }
                    gml1.transform.Rotate(labObjChem.eulerAngles0);
                    gml1.transform.localScale = labObjChem.scale0;

                    // A non-empty textString names a texture under gmeSJBiaoQian, which is applied
                    // to the child named 书标背景.
                    if (labObjChem.textString != "")
                    {
                        gml1.transform.Find("书标背景").GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("gmeSJBiaoQian/" + labObjChem.textString) as Texture;
                    }

                    Lab3D.labObjs[Lab3D.labObjs.Count - 1].Copy(labObjChem);
                    gml1.name = labObjChem.name;
                }
            }

            Lab3D.ObjNameNO = objNameNO;
            }
            catch
            {
                // The exception still reaches the caller; strCurrentFileName stays empty because
                // ClearAll cleared it.
                Lab3D.isLoading = false;
                throw;
            }
            finally
            {
                reader.Close();
                fileStream.Close();
            }

            // The same camera hookup as in ClearAll, using the tube box found among the loaded
            // objects.
            GameObject gmeCamera = GameObject.Find("Main Camera_New");
            if (gmeCamera == null)
            {
                Debug.LogError("Main Camera_New仪器车还没有，开始绘图后再试一次");
            }
            else if (tubeBoxA == null)
            {
                Debug.LogError("Could not instantiate tube box as LiquidTubeBox_A0");
            }
            else
            {
                gmeCamera.GetComponent<CameraMain_S>().gmeTCBoxA = tubeBoxA;
            }

            GameObject gme = GameObject.Find("PlaneBlackboard_Discovery");
            if (gme != null)
            {
                gme.GetComponent<_PlaneBlackboard_Discovery_S>().Refresh();
            }

            Lab3D.UpdatePlayerAndPlayerControl();
            // Existing links are removed, then rebuilt for each object in list order once every
            // object is in the list.
            Lab3D.RemoveAllLinkeds();

            //需要后加，有些物品依赖之前的物品
            for (int i = 0; i < Lab3D.labObjs.Count; i++)
            {
                Lab3D.AddLinkTos(Lab3D.labObjs[i]);
                Lab3D.FixLinkTosPosition(Lab3D.labObjs[i]);
            }
        }

        // Reached after a completed load or a cancelled dialog; after a cancel, the file name is
        // set to empty.
        Lab3D.isLoading = false;
        strCurrentFileName = openFileName;
    }

    /// <summary>
    /// Shows a message box saying saving is not available in this version; nothing is written.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SaveAsToFile()
    {
        Lab3D.ShowMessageBox("保存", "此版暂时没有保存文件功能", MessageBoxButton.OK, null);
    }

    /// <summary>
    /// Shows the same notice as SaveAsToFile.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SaveToFile()
    {
        Lab3D.ShowMessageBox("保存", "此版暂时没有保存文件功能", MessageBoxButton.OK, null);
    }

    /// <summary>
    /// Writes the scene in the layout LoadFromFile reads. An empty name writes nothing, and
    /// FileMode.Create replaces any existing file.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SaveToFileKernel(string fileName)
    {
        if (fileName != "")
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Create);
            BinaryWriter writer = new BinaryWriter(fileStream);
            writer.Write("FILE_HEADER");
            // LoadFromFile reads this version number and ignores it.
            int version = 1;
            writer.Write(version);
            ChemCommon.chemDiscoveryNotes.Save(writer);
            writer.Write(Lab3D.currentSceneName);
            writer.Write(Lab3D.currentSceneTitleName);
            writer.Write(Lab3D.currentSceneNotesName);
            writer.Write(Lab3D.currentSceneType);
            writer.Write(Lab3D.standardAP);
            writer.Write(Lab3D.standardT);
            writer.Write(Lab3D.standardV);
            writer.Write(Lab3D.standardR);
            writer.Write(Lab3D.environmentT);
            writer.Write(Lab3D.environmentQiTi);
            writer.Write(Lab3D.strNumberRule);
            writer.Write(Lab3D.iPlayStation);
            writer.Write(Lab3D.iEditStation);
            Lab3D.labScene.Save(writer);
            // These values are written a second time after the scene; LoadFromFile keeps these
            // later copies.
            writer.Write(Lab3D.standardR);
            writer.Write(Lab3D.environmentQiTi);
            writer.Write(Lab3D.ObjNameNO);
            writer.Write(Lab3D.labObjs.Count);

            for (int i = 0; i < Lab3D.labObjs.Count; i++)
            {
                // The type tag is written before the object data, so the loader can create the
                // right class before calling Load.
                writer.Write(Lab3D.labObjs[i].ToString());
                Lab3D.labObjs[i].Save(writer);
            }
            writer.Flush();
            writer.Close();
            fileStream.Close();
        }
    }

}
