// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle), called from OnGUI. Nothing is drawn. A
// label's text is kept for the frame (the host's dump shows it), and a button reports a click when the host
// clicked a button with that label (rich-text tags left out) since the last OnGUI.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        internal static readonly List<string> clicks = new List<string>();

        internal static string Plain(string text)
        {
            return Regex.Replace(text ?? "", "<[^>]*>", "");
        }

        internal static bool TakeClick(string text)
        {
            return clicks.Remove(Plain(text));
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(Plain(text));
        }
    }

    public static class GUILayout
    {
        public sealed class VerticalScope : System.IDisposable
        {
            public void Dispose()
            {
            }
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.labels.Add(GUI.Plain(text));
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.labels.Add("[" + GUI.Plain(text) + "]");
            return GUI.TakeClick(text);
        }

        public static void Space(float pixels)
        {
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }
    }
}
