// The start: plays Unity's part and no more. It puts in place the objects that the boot script's
// own fields and the Find calls on its path name, as the boot scene would hold them, then runs
// frames at about 60 a second until Application.Quit or Ctrl-C, printing the log.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        /// <summary>Lays out the boot scene's objects and wakes the boot script.</summary>
        public static BeforeStart LayBootScene()
        {
            var eventSystem = new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
            new GameObject("attachedCamera", typeof(Camera));
            var canvasMain = new GameObject("canvasMain", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
            var canvasForm = new GameObject("CanvasForm", typeof(RectTransform), typeof(Canvas));
            canvasForm.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
            var text = new GameObject("text_StrDebug", typeof(RectTransform), typeof(Text));
            text.transform.SetParent(canvasMain.transform, false);
            var background = new GameObject("panel_Background", typeof(RectTransform), typeof(Image));
            background.transform.SetParent(canvasMain.transform, false);

            var boot = new GameObject("BeforeStart");
            boot.SetActive(false);
            var script = boot.AddComponent<BeforeStart>();
            script.eventSystem = eventSystem;
            script.canvasMain = canvasMain;
            script.text_StrDebug = text.GetComponent<Text>();
            script.panel_Background = background;
            boot.SetActive(true);
            return script;
        }

        public static void Main(string[] args)
        {
            bool stop = false;
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };
            LayBootScene();
            while (!stop && !FrameLoop.QuitRequested)
            {
                FrameLoop.Step();
                Thread.Sleep(16);
            }
            FrameLoop.SendApplicationQuit();
        }
    }
}
