// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI and its kin). Nothing is drawn: each
// control of the frame is recorded for the host to print, and a tap set on Input makes the button
// of that text (or, with no text, of that style name) return true.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public string name;
        public GUIStyle(string name) { this.name = name; }

        /// <summary>An estimate: each line wrapped at 12 units a character, 30 units a line.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            int lines = 0;
            foreach (string line in (content.text ?? string.Empty).Split('\n'))
                lines += Math.Max(1, (int)Math.Ceiling(line.Length * 12 / width));
            return lines * 30;
        }
    }

    public class GUISkin
    {
        Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        public GUIStyle label { get { return GetStyle("label"); } }

        public GUIStyle GetStyle(string name)
        {
            if (!styles.ContainsKey(name)) styles[name] = new GUIStyle(name);
            return styles[name];
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Does nothing here, whereas Unity rotates GUI.matrix about the pivot for the controls
        /// that follow.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivot) { }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public class Control
        {
            public string kind, text;
            public Rect rect;
        }

        public static List<Control> drawn = new List<Control>();
        public static Color color = new Color(1, 1, 1, 1);
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static void Record(string kind, string text, Rect rect)
        {
            Control c = new Control();
            c.kind = kind; c.text = text ?? string.Empty; c.rect = rect;
            drawn.Add(c);
        }

        public static void DrawTexture(Rect position, Texture2D image) { Record("Texture", image == null ? null : image.name, position); }
        public static void Label(Rect position, string text) { Record("Label", text, position); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, position); }
        public static void Box(Rect position, string text) { Record("Box", text, position); }
        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            string shown = string.IsNullOrEmpty(text) && style != null ? style.name : text;
            Record("Button", shown, position);
            if (Input.tap == null || Input.tap != shown) return false;
            Input.tap = null;
            return true;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("Window", text, clientRect);
            func(id);
            return clientRect;
        }

        /// <summary>
        /// Returns the position unchanged here, whereas Unity moves it with drags and the scroll
        /// wheel and clips the view.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static void EndScrollView() { }
    }
}
