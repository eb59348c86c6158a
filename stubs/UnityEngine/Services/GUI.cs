// Stand-in for Unity's immediate-mode GUI (GUI.Label, GUIStyle, GUIStyleState, TextAnchor): nothing
// is drawn; the labels shown this frame are kept so the host and tests can read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        // Stand-in hook (not Unity API): the text of each label shown this frame, in order.
        public static readonly List<string> Labels = new List<string>();

        // Stand-in hook (not Unity API): the engine core calls it each frame before OnGUI.
        internal static void BeginFrame() => Labels.Clear();

        public static void Label(Rect position, string text, GUIStyle style) => Labels.Add(text);
    }
}
