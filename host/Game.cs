using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// One run of the game on the stand-in engine: registers the scene and resource builders, loads
    /// "Main" and carries out the player's commands. Tests drive it the same way.
    /// </summary>
    public partial class Game
    {
        public Game(string dataPath, int seed)
        {
            Directory.CreateDirectory(dataPath);
            EngineLoop.Start(dataPath, seed);
            Scenes.RegisterAll();
            SceneManager.LoadScene("Main");
            EngineLoop.Step();
        }

        /// <summary>Runs game time, in whole frames of 1/30 s.</summary>
        public void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameTime));
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
            }
        }

        /// <summary>Carries out one command line; false once the player quits.</summary>
        public bool Run(string line, TextWriter output)
        {
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return true;
            }
            string rest = line.Trim().Substring(parts[0].Length).Trim();
            switch (parts[0])
            {
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "tap":
                    output.WriteLine(Tap(rest));
                    break;
                case "drag":
                    var d = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    Drag(d[0], d[1], d[2]);
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Presses what a finger would on the object named NAME: an open popup's action of that
        /// label, else the clickable object of that name in the topmost scene (a button presses
        /// only if it is interactable), during one frame. Nothing is pressed while the event
        /// system is off.
        /// </summary>
        public string Tap(string name)
        {
            if (MNPopup.Current != null && MNPopup.Current.Press(name))
            {
                return "tapped " + name;
            }
            if (EventSystem.current != null && !EventSystem.current.enabled)
            {
                return "input is disabled";
            }
            var target = Clickables().LastOrDefault(c => ((Component)c).gameObject.name == name && Reachable((Component)c));
            if (target == null)
            {
                return "no active button named " + name;
            }
            if (target is Button button && !button.IsInteractable())
            {
                return name + " is not interactable";
            }
            EngineLoop.Step(() => target.OnPointerClick(new PointerEventData(EventSystem.current) { position = Input.mousePosition }));
            return "tapped " + name;
        }

        /// <summary>The loaded scenes, every active text on screen, the buttons and an open popup.</summary>
        public string Show()
        {
            var text = new System.Text.StringBuilder();
            text.AppendLine("scenes: " + string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
            foreach (var label in InScreenOrder<TMP_Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text) && Visible(t)))
            {
                text.AppendLine(label.gameObject.name + ": " + Plain(label.text));
            }
            foreach (var field in InScreenOrder<TMP_InputField>().Where(f => !string.IsNullOrEmpty(f.text) && Visible(f)))
            {
                text.AppendLine(field.gameObject.name + ": " + field.text);
            }
            foreach (var label in GUI.Labels)
            {
                text.AppendLine("gui: " + label);
            }
            var buttons = Clickables().OfType<Button>().Where(b => b.IsInteractable() && Visible(b) && Reachable(b)).Select(b => b.gameObject.name).Distinct();
            text.AppendLine("buttons: " + string.Join(", ", buttons));
            if (MNPopup.Current != null)
            {
                text.AppendLine("popup: " + MNPopup.Current.Title + " - " + MNPopup.Current.Message + " [" + string.Join("] [", MNPopup.Current.ActionLabels) + "]");
            }
            return text.ToString();
        }

        /// <summary>Seen on screen: no object above it is scaled to nothing or faded out by a CanvasGroup.</summary>
        static bool Visible(Component component)
        {
            for (var t = component.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (t.localScale.x == 0f || t.localScale.y == 0f || (group != null && group.alpha == 0f))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>A finger can reach it: it has a size on screen and no CanvasGroup above it blocks touches.</summary>
        static bool Reachable(Component component)
        {
            for (var t = component.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (t.localScale.x == 0f || t.localScale.y == 0f || (group != null && !group.blocksRaycasts))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Rich text as it reads on screen: line breaks as spaces, tags dropped.</summary>
        static string Plain(string richText)
        {
            return Regex.Replace(richText.Replace("<br>", " "), "<[^>]*>", "");
        }

        static IEnumerable<IPointerClickHandler> Clickables()
        {
            return InScreenOrder<Component>().OfType<IPointerClickHandler>().Where(c => !(c is Behaviour b) || b.enabled);
        }

        /// <summary>Active components of type T, scene by scene in load order, each scene's objects depth first.</summary>
        static IEnumerable<T> InScreenOrder<T>()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                {
                    foreach (var found in root.GetComponentsInChildren<T>())
                    {
                        yield return found;
                    }
                }
            }
        }

        /// <summary>Steers as a finger would: drag (x, y) screen pixels from the touch point, hold, release.</summary>
        partial void Drag(float x, float y, float seconds);

        public void Quit()
        {
            PlayerPrefs.Save();
        }
    }
}
