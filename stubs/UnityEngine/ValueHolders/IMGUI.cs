// Stand-in for Unity's IMGUI and gizmos (value holders): nothing is drawn; GUI controls record their text for the start program and return its queued clicks and typing (StandIn.Player).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            alignment = other.alignment;
            fontStyle = other.fontStyle;
            fontSize = other.fontSize;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        /// <summary>Stand-in: one line per text line, 1.25 times the font size (13 when unset); no wrapping.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            return (content.text ?? "").Split('\n').Length * (fontSize > 0 ? fontSize : 13) * 1.25f;
        }
    }

    public class GUIContent
    {
        public GUIContent(string text) { this.text = text; }
        public string text { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { StandIn.GuiFrame.Record("Button", text); return StandIn.GuiFrame.TakeClick(text); }
        public static void Label(Rect position, string text) { Label(position, text, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { StandIn.GuiFrame.Record("Label", text); }
        /// <summary>Stand-in: a background, not recorded.</summary>
        public static void Box(Rect position, string text) { }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            if (StandIn.GuiFrame.TakeClick(text)) value = !value;
            StandIn.GuiFrame.Record(value ? "Toggle [x]" : "Toggle [ ]", text);
            return value;
        }
        /// <summary>Names the next control, so that the start program can type into that TextField.</summary>
        public static void SetNextControlName(string name) { StandIn.GuiFrame.nextControlName = name; }
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            string name = StandIn.GuiFrame.nextControlName;
            StandIn.GuiFrame.nextControlName = null;
            text = StandIn.GuiFrame.TakeTyped(name) ?? text;
            StandIn.GuiFrame.Record(name == null ? "TextField" : "TextField " + name, text);
            return text;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The lines the GUI controls drew in the current OnGUI pass, and the clicks and typing the start program queued for it.</summary>
    internal static class GuiFrame
    {
        internal static readonly List<string> lines = new List<string>();
        internal static string nextControlName;
        private static readonly List<string> queuedClicks = new List<string>(), clicks = new List<string>();
        private static readonly Dictionary<string, string> queuedTyping = new Dictionary<string, string>(), typing = new Dictionary<string, string>();

        internal static void QueueClick(string text) { queuedClicks.Add(text); }
        internal static void QueueTyping(string controlName, string text) { queuedTyping[controlName] = text; }

        /// <summary>Clears the lines and hands the queued input to this pass.</summary>
        internal static void BeginPass()
        {
            lines.Clear();
            nextControlName = null;
            clicks.Clear(); clicks.AddRange(queuedClicks); queuedClicks.Clear();
            typing.Clear(); foreach (var t in queuedTyping) typing.Add(t.Key, t.Value); queuedTyping.Clear();
        }

        /// <summary>Warns of input that no control of this pass took.</summary>
        internal static void EndPass()
        {
            foreach (var text in clicks) Debug.LogWarning("No GUI button or toggle '" + text + "' was drawn to click");
            foreach (var name in typing.Keys) Debug.LogWarning("No GUI text field '" + name + "' was drawn to type into");
            clicks.Clear(); typing.Clear();
        }

        internal static void Clear() { lines.Clear(); queuedClicks.Clear(); queuedTyping.Clear(); clicks.Clear(); typing.Clear(); nextControlName = null; }

        internal static void Record(string kind, string text) { lines.Add(kind + ": " + text); }

        /// <summary>True once for each queued click on this text.</summary>
        internal static bool TakeClick(string text) { return clicks.Remove(text); }

        internal static string TakeTyped(string controlName)
        {
            if (controlName == null || !typing.TryGetValue(controlName, out var text)) return null;
            typing.Remove(controlName);
            return text;
        }
    }
}
