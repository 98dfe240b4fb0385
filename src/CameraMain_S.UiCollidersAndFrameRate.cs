/*
 * Tags UI controls with box colliders, saves screenshots as PNG files, and lowers rendering
 * quality when the measured frame rate drops. Init_Frame sets the starting quality and state 0.
 * Update_Frame counts frames and, every updateInterval seconds, computes fps, raises
 * OnFrameChanged and, while isCheck_Frame is true, passes the value to Check_Frame. Check_Frame
 * keeps a ring of recent fps samples and moves the state from 0 to 1, then to 2, as their average
 * falls, raising OnQualityChanged each time. Shared fields such as frames, lastInterval, list_fps
 * and curCount_Frame carry the state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public partial class CameraMain_S : MonoBehaviour
{
    /// <summary>
    /// Raised by Update_Frame with the fps measured over the last interval.
    /// </summary>
    public delegate void ChangeFrame(float curFPS);
    public static event ChangeFrame OnFrameChanged;

    /// <summary>
    /// Raised by Check_Frame with the new state, 1 or 2.
    /// </summary>
    public delegate void ChangeQuality(int curState);
    public static event ChangeQuality OnQualityChanged;

    /// <summary>
    /// A child named "UI" marks Tar as already handled, so repeat calls return early instead of
    /// adding duplicate colliders.
    /// </summary>
    public void ChangeUIModel(GameObject Tar)
    {
        foreach (Transform t in Tar.transform)
        {
            if (t.name == "UI")
            {
                return;
            }
        }
        // Only direct children are scanned, plus the children of those named Panel or starting
        // with Node or SkIf; deeper levels are not reached.
        foreach (Transform i in Tar.transform)
        {
            if (i.name == "Panel" || i.name.StartsWith("Node", StringComparison.Ordinal) || i.name.StartsWith("SkIf", StringComparison.Ordinal))
            {
                foreach (Transform j in i.transform)
                {
                    if (j.GetComponent<Button>() != null)
                    {
                        AddBox(j.gameObject, "BUTON");
                    }
                    if (j.GetComponent<Slider>() != null)
                    {
                        AddBox(j.gameObject, "SLDR");
                    }
                    if (j.GetComponent<Scrollbar>() != null)
                    {
                        AddBox(j.gameObject, "SCRLBAR");
                    }
                    if (j.GetComponent<Text>() != null)
                    {
                        j.GetComponent<Text>().raycastTarget = false;
                    }
                }
            }
            if (i.GetComponent<Button>() != null)
            {
                AddBox(i.gameObject, "BUTON");
            }
            if (i.GetComponent<Slider>() != null)
            {
                AddBox(i.gameObject, "SLDR");
            }
            if (i.GetComponent<Scrollbar>() != null)
            {
                AddBox(i.gameObject, "SCRLBAR");
            }
            if (i.GetComponent<Text>() != null)
            {
                i.GetComponent<Text>().raycastTarget = false;
            }
        }

        // This marker child is what the early return above looks for.
        GameObject Test = new GameObject();
        Test.name = "UI";
        Test.transform.parent = Tar.transform;
    }

    private void AddBox(GameObject target, string type)
    {
        // The collider takes the RectTransform's width and height with zero depth, so target must
        // have a RectTransform.
        target.gameObject.AddComponent<BoxCollider>().size = new Vector3(target.GetComponent<RectTransform>().rect.width, target.GetComponent<RectTransform>().rect.height, 0);
        // The tag must exist in the project's tag list, or Unity throws when it is assigned.
        target.transform.tag = type;
    }

    IEnumerator getScreenTexture(string fileName)
    {
        // Waiting until the frame is rendered lets ReadPixels copy the finished screen.
        yield return new WaitForEndOfFrame();
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        t.Apply();
        byte[] bytes = t.EncodeToPNG();
        // Any existing file with that name in the streaming assets folder is overwritten.
        File.WriteAllBytes(Application.streamingAssetsPath + "/" + fileName + ".png", bytes);
    }

    private void Init_Frame()
    {
        // The true argument applies expensive changes such as anti-aliasing immediately.
        QualitySettings.SetQualityLevel(3, true);
        isCheck_Frame = true;
        QualitySettings.antiAliasing = initAntiAliasing_OS_WINDOWS;
        Application.targetFrameRate = 120;

        curState_Frame = 0;
    }

    private void Update_Frame()
    {
        //Counting frames
        ++frames;

        // update after setting interval period
        if (Time.realtimeSinceStartup > lastInterval + updateInterval)
        {
            //FPS from Frame count
            fps = (float)(frames / (Time.realtimeSinceStartup - lastInterval));
            // Resetting the count and start time begins a fresh interval; for example, 60 frames
            // over 0.5 seconds gives 120 fps.
            frames = 0;
            lastInterval = Time.realtimeSinceStartup;

            if (OnFrameChanged != null)
            {
                OnFrameChanged(fps);
            }

            if (isCheck_Frame)
            {
                Check_Frame(fps);
            }
        }
    }

    private void Check_Frame(float curFPS)
    {
        // Until the buffer holds updateCount_Frame samples, samples are only collected and no
        // decision is made.
        if (list_fps.Count < updateCount_Frame)
        {
            list_fps.Add(curFPS);
            return;
        }

        // After that, curCount_Frame wraps around the buffer, so each new sample replaces the
        // oldest one.
        list_fps[curCount_Frame] = curFPS;
        ++curCount_Frame;

        // restart the slicing index after setting update times
        if (curCount_Frame >= updateCount_Frame)
        {
            curCount_Frame = 0;
        }

        //update performance status setting by countding average
        float all = 0;
        float res = 0;

        for (int i = 0; i < list_fps.Count; i++)
        {
            all += list_fps[i];
        }

        // The buffer is full here, so this is its mean; for example, five samples of 30, 28, 32,
        // 30 and 30 sum to 150 and average 30, which moves state 0 to 1.
        res = all / updateCount_Frame;

        if (curState_Frame == 0)
        {
            // middle performance, lower quality level and less antiAliasing
            if (res <= 30)
            {
                // Sampling stops here, and nothing in this method sets isCheck_Frame back to true.
                isCheck_Frame = false;
                curState_Frame = 1;
                QualitySettings.SetQualityLevel(2);
                QualitySettings.antiAliasing = 2;

                if (OnQualityChanged != null)
                {
                    OnQualityChanged(curState_Frame);
                }

                // After 5 seconds, the write index restarts at zero.
                StartCoroutine(WaitForSeconds(5, () =>
                {
                    curCount_Frame = 0;
                }));
            }
        }
        else if (curState_Frame == 1)
        {
            // lowest performance
            if (res <= 20)
            {
                // State 2 changes no quality settings here; it only notifies listeners.
                isCheck_Frame = false;
                curState_Frame = 2;

                if (OnQualityChanged != null)
                {
                    OnQualityChanged(curState_Frame);
                }
            }
        }
    }

    IEnumerator WaitForSeconds(float time, Fun function)
    {
        yield return this.StartCoroutine(TimeHelper.WaitForSecondsActionStop(time, () =>
        {
            function();
        }));
    }

    private void OnApplicationQuit()
    {
        // Every saved preference is erased on exit, and the window is left at 1600x900, windowed.
        PlayerPrefs.DeleteAll();
        Screen.SetResolution(1600, 900, false);
    }
}
