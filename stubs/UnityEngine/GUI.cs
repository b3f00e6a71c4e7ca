// Stand-in for the Unity engine (UnityEngine), written for this project: immediate-mode GUI drawn as lines of text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor
    {
        /// <summary>
        /// Only two of Unity's nine anchors are defined.
        /// </summary>
        MiddleLeft,
        MiddleCenter
    }

    [Serializable]
    public class RectOffset
    {
        public RectOffset() { }
        /// <summary>
        /// Left and right are dropped; Unity's RectOffset keeps all four sides.
        /// </summary>
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.top = top;
            this.bottom = bottom;
        }

        public int top { get; set; }
        public int bottom { get; set; }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    [Serializable]
    public sealed class GUIStyle
    {
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public sealed class GUISkin : Object
    {
        public Font font { get; set; }
        public GUIStyle label { get; } = new GUIStyle();
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle textField { get; } = new GUIStyle();
        public GUIStyle toggle { get; } = new GUIStyle();
        public GUIStyle window { get; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; } = new GUIStyle();
    }

    public class GUIContent
    {
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

        public string text { get; }
        public Texture image { get; }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public class GUIUtility
    {
        /// <summary>
        /// Does nothing; Unity scales GUI.matrix around the pivot.
        /// </summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }

    public class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin skinInUse = new GUISkin();

        public static GUISkin skin { get { return skinInUse; } set { skinInUse = value ?? Gui.defaultSkin; } }
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;

        /// <summary>
        /// Position and style are ignored: a label only adds its text as a line, and an empty text
        /// adds none.
        /// </summary>
        public static void Label(Rect position, string text) => Gui.Label(text);
        public static void Label(Rect position, string text, GUIStyle style) => Gui.Label(text);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Gui.Label(Gui.Shown(content));
        public static void Label(Rect position, Texture image, GUIStyle style) => Gui.Label(Gui.Name(image));
        /// <summary>
        /// Draws nothing, so a texture drawn this way never shows in Engine.Lines.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }

        public static bool Button(Rect position, string text) => Gui.Button(text);

        /// <summary>
        /// The caption is drawn and the window function runs at once, inside the caller's pass, and
        /// the rectangle comes back unchanged; Unity runs window functions after the rest of OnGUI
        /// and returns the rectangle as moved by dragging.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Gui.Caption(text);
            func(id);
            return clientRect;
        }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => Gui.Label(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => Gui.Label(text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => Gui.Label(Gui.Shown(content));
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => Gui.Label(Gui.Shown(content));
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) => Gui.Label(Gui.Name(image));

        public static bool Button(string text, params GUILayoutOption[] options) => Gui.Button(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Gui.Button(text);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => Gui.Button(Gui.Name(content));
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => Gui.Button(Gui.Name(content));
        public static bool Button(Texture image, params GUILayoutOption[] options) => Gui.Button(Gui.Name(image));
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => Gui.Button(Gui.Name(image));

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Gui.Toggle(value, text);
        public static string TextField(string text, params GUILayoutOption[] options) => Gui.TextField(text);
        /// <summary>
        /// xCount and style are ignored: all cells show on one line.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) => Gui.Grid(selected, texts);

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) => Gui.Open(true);
        public static void EndHorizontal() => Gui.Close();
        public static void BeginArea(Rect screenRect) => Gui.Open(false);
        public static void EndArea() => Gui.Close();

        /// <summary>
        /// The size is dropped, so layout options have no effect here.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    // The text screen: each OnGUI pass draws lines; input aimed at controls of the last screen is taken by
    // the controls with the same indexes in the next pass.
    internal static class Gui
    {
        internal static readonly GUISkin defaultSkin = GUI.skin;
        internal static IReadOnlyList<string> lines = new string[0];
        static List<Item> drawn = new List<Item>(), shown = new List<Item>();
        static readonly List<int> groups = new List<int>();
        static readonly List<Item> unnamed = new List<Item>();
        static readonly Dictionary<int, object> aimed = new Dictionary<int, object>();
        static int controls, rows, toggles, buttons;

        sealed class Item
        {
            internal string kind, text, fallback;
            internal int control = -1, row, selected;
            internal bool on, disabled;
            internal string[] cells;

            internal string Line
            {
                get
                {
                    string body = kind == "button" ? "[" + text + "]"
                        : kind == "toggle" ? (on ? "[x] " : "[ ] ") + text
                        : kind == "field" ? "<" + text + ">"
                        : kind == "grid" ? string.Join("  ", cells.Select((c, i) => (i == selected ? "(*) " : "( ) ") + c))
                        : kind == "caption" ? "== " + text + " =="
                        : text;
                    return disabled ? body + " (disabled)" : body;
                }
            }
        }

        static int Row => groups.Count > 0 ? groups[groups.Count - 1] : 0;

        internal static void Reset()
        {
            lines = new string[0];
            shown = new List<Item>();
            aimed.Clear();
            GUI.skin = null;
            GUI.color = Color.white;
            GUI.enabled = true;
        }

        internal static void Begin()
        {
            drawn = new List<Item>();
            groups.Clear();
            unnamed.Clear();
            controls = rows = toggles = buttons = 0;
        }

        internal static void End()
        {
            foreach (var item in unnamed) item.text = item.fallback;
            shown = drawn;
            lines = shown.Select(i => i.Line).ToArray();
            aimed.Clear();
        }

        internal static void Open(bool horizontal) => groups.Add(horizontal ? ++rows : 0);

        internal static void Close()
        {
            if (groups.Count == 0) return;
            int row = Row;
            groups.RemoveAt(groups.Count - 1);
            foreach (var item in unnamed.Where(i => i.row == row)) item.text = item.fallback;
            unnamed.RemoveAll(i => i.row == row);
        }

        internal static string Name(Texture image) => image == null ? "" : image.name;
        // A label with an icon shows the icon's name before its text, e.g. "i_wins 3"; an icon alone, its name.
        internal static string Shown(GUIContent content) => content.image == null || string.IsNullOrEmpty(content.text) ? Name(content) : Name(content.image) + " " + content.text.Trim();
        internal static string Name(GUIContent content) => string.IsNullOrEmpty(content.text) ? Name(content.image) : content.text;

        internal static void Label(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            int row = Row;
            if (row != 0)
            {
                foreach (var item in unnamed.Where(i => i.row == row)) item.text = text;
                unnamed.RemoveAll(i => i.row == row);
            }
            drawn.Add(new Item { kind = "label", text = text });
        }

        internal static void Caption(string text)
        {
            if (!string.IsNullOrEmpty(text)) drawn.Add(new Item { kind = "caption", text = text });
        }

        static Item Control(string kind, string text)
        {
            var item = new Item { kind = kind, text = text, control = controls++, disabled = !GUI.enabled, row = Row };
            if (string.IsNullOrEmpty(text) && (kind == "button" || kind == "toggle"))
            {
                item.fallback = kind + (kind == "toggle" ? ++toggles : ++buttons);
                if (item.row != 0) unnamed.Add(item);
                else item.text = item.fallback;
            }
            drawn.Add(item);
            return item;
        }

        static bool Takes(Item item) => aimed.ContainsKey(item.control) && !item.disabled;

        internal static bool Button(string text) => Takes(Control("button", text));

        internal static bool Toggle(bool value, string text)
        {
            var item = Control("toggle", text);
            item.on = Takes(item) ? !value : value;
            return item.on;
        }

        internal static string TextField(string text)
        {
            var item = Control("field", text ?? "");
            if (Takes(item)) item.text = (string)aimed[item.control];
            return item.text;
        }

        internal static int Grid(int selected, string[] texts)
        {
            var item = Control("grid", null);
            item.cells = texts ?? new string[0];
            item.selected = Takes(item) ? (int)aimed[item.control] : selected;
            return item.selected;
        }

        // A control whose text only begins with the given one is taken when none has that text,
        // e.g. "Ready" for "Ready (9)".
        internal static void Click(string text)
        {
            var controls = shown.Where(i => i.kind == "button" || i.kind == "toggle");
            var found = controls.Where(i => Same(i.text, text));
            if (!found.Any()) found = controls.Where(i => i.text.Trim().StartsWith(text.Trim(), StringComparison.OrdinalIgnoreCase));
            Aim(found.OrderBy(i => i.text != text), text, null);
        }

        internal static void Type(string text) => Aim(shown.Where(i => i.kind == "field"), "text field", text);

        internal static void Select(string text)
        {
            var grid = shown.Where(i => i.kind == "grid" && i.cells.Any(c => Same(c, text))).OrderBy(i => i.disabled).FirstOrDefault();
            Aim(grid == null ? new Item[0] : new[] { grid }, text, grid == null ? 0 : Array.FindIndex(grid.cells, c => Same(c, text)));
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static void Aim(IEnumerable<Item> found, string what, object value)
        {
            var item = found.OrderBy(i => i.disabled).FirstOrDefault();
            if (item == null)
            {
                Engine.Print("no such control: " + what);
                return;
            }
            aimed[item.control] = value;
        }
    }
}
