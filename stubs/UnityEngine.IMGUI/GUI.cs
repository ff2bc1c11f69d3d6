// Stand-in for Unity's immediate-mode GUI (GUI.Label, GUIStyle, GUIStyleState, TextAnchor): nothing
// is drawn; the texts passed to GUI.Label in the latest frame are kept in GUI.Labels so the start
// can print them.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public partial class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public partial class GUIStyle
    {
        private readonly GUIStyleState m_Normal = new GUIStyleState();

        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public GUIStyleState normal
        {
            get { return m_Normal; }
        }
    }

    public static partial class GUI
    {
        private static readonly List<string> labels = new List<string>();

        /// <summary>The texts drawn with Label during the latest frame's OnGUI, in order.</summary>
        public static IReadOnlyList<string> Labels
        {
            get { return labels; }
        }

        public static void Label(Rect position, string text)
        {
            labels.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }

        /// <summary>Each frame starts with no labels, before OnGUI runs.</summary>
        [ModuleInitializer]
        internal static void RegisterFrameReset()
        {
            EngineLoop.Register(EngineLoop.Phase.Render, -100, labels.Clear);
        }
    }
}
