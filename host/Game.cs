using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// One run of the game on the stand-in engine: registers the scene and resource builders, loads
    /// "Main" and carries out the player's commands. Tests drive it the same way.
    /// </summary>
    public class Game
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

        /// <summary>The loaded scenes and every active text on screen.</summary>
        public string Show()
        {
            var text = new System.Text.StringBuilder();
            text.AppendLine("scenes: " + string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
            return text.ToString();
        }

        public void Quit()
        {
            PlayerPrefs.Save();
        }
    }
}
