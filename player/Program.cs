// The start: plays Unity's part and no more. It puts in place the objects that the boot script's
// own fields and the Find calls on its path name, as the boot scene would hold them, then runs
// frames at about 60 a second until Application.Quit or Ctrl-C, printing the log and, as the plain
// stand-in for drawing, the text of each UI Text in an active canvas when it first shows or changes.
using System;
using System.Collections.Generic;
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
            var jiaMiPanel = new GameObject("jiaMiPanel", typeof(RectTransform), typeof(Image));
            jiaMiPanel.transform.SetParent(canvasMain.transform, false);
            var quit = new GameObject("quit", typeof(RectTransform), typeof(Image), typeof(Button));
            quit.transform.SetParent(jiaMiPanel.transform, false);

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

        /// <summary>Prints the text of each Text in an active canvas that shows for the first time or has changed.</summary>
        static void Draw(Dictionary<Text, string> shown)
        {
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                Canvas canvas = text.GetComponentInParent<Canvas>();
                if (canvas == null || !canvas.isActiveAndEnabled || text.text == "") continue;
                if (shown.TryGetValue(text, out string was) && was == text.text) continue;
                shown[text] = text.text;
                Console.WriteLine(text.text);
            }
        }

        public static void Main(string[] args)
        {
            bool stop = false;
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };
            LayBootScene();
            var shown = new Dictionary<Text, string>();
            while (!stop && !FrameLoop.QuitRequested)
            {
                FrameLoop.Step();
                Draw(shown);
                Thread.Sleep(16);
            }
            FrameLoop.SendApplicationQuit();
        }
    }
}
