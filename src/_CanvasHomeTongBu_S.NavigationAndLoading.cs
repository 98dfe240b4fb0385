/*
 * Handles the home canvas's arrow, home, back and close buttons, and runs the loading screen for
 * the selected lab. Right-arrow navigation searches the Chm_Chu_Labs tables forward from the
 * current scene for the next lab under the current node. It stores that lab's scene in
 * Chm_Chu_Labs.currentScene and refreshes the notes. ChangeL_R keeps both arrows enabled except at
 * the TheFirst and TheEnd bounds. StartLoading returns a coroutine that loads
 * Chm_Chu_Labs.currentScene asynchronously, moves the owner's displayProgress toward toProgress
 * through ShowPercent, and lets the scene activate only once the display has caught up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Debug = UnityEngine.Debug;

public partial class _CanvasHomeTongBu_S : MonoBehaviour
{
    public void OnArrowRightDown()
    {
        OnJianJieEnter();
        OnJianJieDown();
        // SceneNameToIndex gives -1 for a scene not in the lab table; that case is checked only
        // after ChangeL_R and the left-arrow update have run.
        int currentLabIndex = Chm_Chu_Labs.SceneNameToIndex(Chm_Chu_Labs.currentScene);
        ChangeL_R(currentLabIndex + 1);
        gmeArrowLeft.GetComponent<Button>().interactable = true;
        if (currentLabIndex == -1)
        {
            Debug.LogError("当前项目还没有该实验");
            return;
        }
        // Scans forward only, so the next lab is the first later entry whose node path starts with
        // "./" plus the current node; at index 4, entries 5, 6 and onward are tested in order.
        for (int i = currentLabIndex + 1; i < Chm_Chu_Labs.labCount; i++)
        {
            if (Chm_Chu_Labs.strLabNode[i].StartsWith("./" + Chm_Chu_Labs.currentNode))
            {
                Chm_Chu_Labs.currentScene = Chm_Chu_Labs.strUnityNO[i];
                RefreshNotes();
                return;
            }
        }
        // Reached only when no later lab shares the current node, so there is nothing further to
        // the right.
        gmeArrowRight.GetComponent<Button>().interactable = false;
    }

    public void OnArrowRightEnter()
    {
        // Button.colors returns a ColorBlock struct copy, so the edited copy must be assigned back
        // for the change to take effect.
        ColorBlock currentColor = gmeArrowRight.GetComponent<Button>().colors;
        currentColor.highlightedColor = Lab3D.colorOrange;
        gmeArrowRight.GetComponent<Button>().colors = currentColor;
    }

    public void OnArrowRightExit()
    {
        // Copying normalColor into highlightedColor means hovering shows no colour change once the
        // pointer has left.
        ColorBlock currentColor = gmeArrowRight.GetComponent<Button>().colors;
        currentColor.highlightedColor = currentColor.normalColor;
        gmeArrowRight.GetComponent<Button>().colors = currentColor;
    }

    /// <summary>
    /// Re-enables both arrows, then disables the one at a bound: with TheFirst at index 3 and
    /// TheEnd at 7, i = 7 turns off the right arrow and i = 3 the left. If both bounds share one
    /// index, only the right arrow is disabled.
    /// </summary>
    public void ChangeL_R(int i)
    {
        gmeArrowRight.GetComponent<Button>().interactable = true;
        gmeArrowLeft.GetComponent<Button>().interactable = true;
        int firstIndex = Chm_Chu_Labs.SceneNameToIndex(TheFirst);
        int index = Chm_Chu_Labs.SceneNameToIndex(TheEnd);
        if (i == index)
        {
            gmeArrowRight.GetComponent<Button>().interactable = false;
        }
        else if (i == firstIndex)
        {
            gmeArrowLeft.GetComponent<Button>().interactable = false;
        }
    }

    public void OnBackDown()
    {
        SceneManager.LoadScene("CScene", LoadSceneMode.Single);
    }

    public void OnHomeClick()
    {
        string exeFile = "自主实验学习平台.exe";
        // Strips "/Assets" from the data path to get the folder that should hold the executable;
        // if that folder does not exist, nothing is closed or started.
        string path = Application.dataPath.Replace("/Assets", "");
        if (!Directory.Exists(path))
        {
            return;
        }
        // Each running process with the executable's name is asked to close its main window.
        // CloseMainWindow only sends the request and does not wait, and the executable is then
        // started again with the "isUpdate" argument.
        Process[] byName = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeFile));
        for (int i = 0; i < byName.Length; i++)
        {
            byName[i].CloseMainWindow();
        }
        Process.Start(Path.Combine(path, exeFile), "isUpdate");
    }

    public void OnHomeDown()
    {
        SceneManager.LoadScene("CScene", LoadSceneMode.Single);
    }

    public void OnButtonCloseDown()
    {
        Application.Quit();
    }

    private string ChangeSpace(string str)
    {
        // Removes every U+3000 ideographic (full-width) space; other whitespace is kept.
        return str.Replace("\u3000", string.Empty);
    }

    public void ChangeLanguage()
    {
        // Each Lab3D static text field takes the entry stored under its key in Lab3D.languagesDic.
        Lab3D.languageSYJJStr = Lab3D.languagesDic["Introduction_Text"];
        Lab3D.languageSYMDStr = Lab3D.languagesDic["manual_target"];
        Lab3D.languageSYQCStr = Lab3D.languagesDic["Standards"];
        Lab3D.languageSYBZStr = Lab3D.languagesDic["safety_tips"];
        Lab3D.languageSYJLStr = Lab3D.languagesDic["Records_text"];
        Lab3D.languageSYYLStr = Lab3D.languagesDic["currently_textbook"];
        Lab3D.languageSYJJJudgeStr = Lab3D.languagesDic["Introduction_experiment"];
        Lab3D.languageSYMDJudgeStr = Lab3D.languagesDic["data_directions"];
        Lab3D.languageSYQCJudgeStr = Lab3D.languagesDic["Standard"];
        Lab3D.languageSYBZJudgeStr = Lab3D.languagesDic["Safety2_triple"];
        Lab3D.languageSYJLJudgeStr = Lab3D.languagesDic["Records"];
        Lab3D.languageSYYLJudgeStr = Lab3D.languagesDic["materials"];
    }

    /// <summary>
    /// Runs once before the type is first used, giving the statics Pic_sliderNum and _style their
    /// starting value of 1.
    /// </summary>
    static _CanvasHomeTongBu_S()
    {
        Pic_sliderNum = 1f;
        _style = 1;
    }

    /// <summary>
    /// The first MoveNext yields null, so Unity resumes the routine a frame later; the second sets
    /// the Scrollbar on scrollbarObject to 1 and ends. scrollbarObject must be set before it runs.
    /// </summary>
    private sealed class ScrollbarResetRoutine : IEnumerator<object>, IEnumerator, IDisposable
    {
        private int state;
        private object current;
        public GameObject scrollbarObject;

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    current = null;
                    state = 1;
                    return true;

                case 1:
                    state = -1;
                    scrollbarObject.GetComponent<Scrollbar>().value = 1f;
                    return false;

                default:
                    return false;
            }
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            // Reset is unsupported, so running the routine again needs a new instance.
            throw new NotSupportedException();
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }
    }

    private IEnumerator StartLoading()
    {
        // owner links the routine to this canvas, whose displayProgress, toProgress and
        // ShowPercent it drives.
        return new SceneLoadRoutine { owner = this };
    }

    /// <summary>
    /// state records where to resume. 1 continues the progress loop without rereading the load
    /// progress, 2 continues the final fill, 3 ends after activation, and 4 rereads progress. It is
    /// set to -1 while a step runs.
    /// </summary>
    private sealed class SceneLoadRoutine : IEnumerator<object>, IEnumerator, IDisposable
    {
        private int state;
        private object current;
        public _CanvasHomeTongBu_S owner;
        private AsyncOperation loadOperation;

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    loadOperation = SceneManager.LoadSceneAsync(Chm_Chu_Labs.currentScene);
                    // With activation held, Unity stops the reported progress at 0.9, so the loop
                    // below waits for 0.9 rather than 1.
                    loadOperation.allowSceneActivation = false;
                    return LoadUntilReady(false);

                case 1:
                    state = -1;
                    return LoadUntilReady(true);

                case 2:
                    state = -1;
                    return FinishLoading();

                case 3:
                    state = -1;
                    return false;

                case 4:
                    state = -1;
                    return LoadUntilReady(false);

                default:
                    return false;
            }
        }

        private bool LoadUntilReady(bool resuming)
        {
            // The display climbs at 100 percent per second. At 60 fps that is about 1.7 points per
            // frame. Once it has caught up, the routine waits a frame for the load to move on.
            while (resuming || loadOperation.progress < 0.9f)
            {
                if (!resuming)
                {
                    // The target is the load progress as a whole percent; progress 0.456 gives 45.
                    this.owner.toProgress = (int)(loadOperation.progress * 100);
                }
                resuming = false;
                if (this.owner.displayProgress < this.owner.toProgress)
                {
                    this.owner.displayProgress += Time.deltaTime * 100f;
                    this.owner.ShowPercent(this.owner.displayProgress);
                    current = new WaitForEndOfFrame();
                    // State 1 resumes with resuming true, so the next frame keeps stepping toward
                    // the same target without checking progress first.
                    state = 1;
                    return true;
                }
                current = new WaitForEndOfFrame();
                // State 4 resumes with resuming false, so the load progress is read again on the
                // next frame.
                state = 4;
                return true;
            }
            // Loading has reached 0.9, so the target jumps to 100 for the final fill.
            this.owner.toProgress = 100;
            return FinishLoading();
        }

        private bool FinishLoading()
        {
            if (this.owner.displayProgress < this.owner.toProgress)
            {
                // The final fill moves 20 times faster: with deltaTime 0.016 it adds 32 per frame,
                // so going from 90 to 100 takes one frame.
                this.owner.displayProgress += Time.deltaTime * 2000f;
                this.owner.ShowPercent(this.owner.displayProgress);
                current = new WaitForEndOfFrame();
                state = 2;
                return true;
            }
            // Yielding the operation makes Unity resume the routine when the load completes, and
            // state 3 then ends it.
            loadOperation.allowSceneActivation = true;
            current = loadOperation;
            state = 3;
            return true;
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }
    }
}
