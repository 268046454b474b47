// Part of stubs/UnityEngine, the plain stand-in for the Unity engine (see README.md).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// One recorded draw call (stand-in only): the rect in screen pixels, after the open groups and
    /// GUI.matrix, with the text, the texture (drawn, or the style's normal background) and the
    /// style's normal text colour as they were when it was drawn.
    /// </summary>
    public class GUIDraw
    {
        public string kind;
        public Rect rect;
        public string text;
        public Texture texture;
        public GUIStyle style;
        public Color textColor;
    }

    /// <summary>
    /// Immediate-mode GUI that draws nothing: each call is recorded in draws, the screen the host
    /// reads and clears each frame, clipped to the open groups. Buttons answer a left-button release
    /// over their visible part.
    /// </summary>
    public static class GUI
    {
        static List<Vector2> mGroups = new List<Vector2>();
        static List<Rect> mClips = new List<Rect>();

        public static List<GUIDraw> draws = new List<GUIDraw>();

        public static GUISkin skin;
        public static bool enabled = true;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;

        public static void BeginGroup(Rect position)
        {
            Vector2 o = GroupOrigin() + new Vector2(position.x, position.y);
            mClips.Add(Clip(new Rect(o.x, o.y, position.width, position.height)));
            mGroups.Add(o);
        }

        public static void EndGroup()
        {
            mGroups.RemoveAt(mGroups.Count - 1);
            mClips.RemoveAt(mClips.Count - 1);
        }

        public static void SetNextControlName(string name) { }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content.text, null); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content.text, style); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect visible = Record("Button", position, text, null, style);
            Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            mouse = matrix.inverse.MultiplyPoint3x4(mouse);
            return enabled && Input.GetMouseButtonUp(0) && visible.Contains(mouse);
        }

        public static void Label(Rect position, string text) { Record("Label", position, text, null, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null, style); }
        public static void Box(Rect position, string text) { Record("Box", position, text, null, null); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null, style); }
        public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, image, null); }

        // This frame's typed characters are applied; a backspace removes the last character.
        public static string TextField(Rect position, string text)
        {
            foreach (char c in Input.inputString)
            {
                if (c == '\b')
                {
                    text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
                }
                else
                {
                    text += c;
                }
            }
            Record("TextField", position, text, null, null);
            return text;
        }

        static Vector2 GroupOrigin() { return mGroups.Count > 0 ? mGroups[mGroups.Count - 1] : Vector2.zero; }

        // The part of r, offset by the open groups, that the innermost group shows.
        static Rect Clip(Rect r)
        {
            if (mClips.Count == 0)
            {
                return r;
            }
            Rect c = mClips[mClips.Count - 1];
            float x0 = System.Math.Max(r.xMin, c.xMin), y0 = System.Math.Max(r.yMin, c.yMin);
            return new Rect(x0, y0, System.Math.Max(0, System.Math.Min(r.xMax, c.xMax) - x0), System.Math.Max(0, System.Math.Min(r.yMax, c.yMax) - y0));
        }

        // Returns the visible part, before GUI.matrix.
        static Rect Record(string kind, Rect position, string text, Texture image, GUIStyle style)
        {
            if (style == null && skin != null && image == null)
            {
                style = skin.GetStyle(kind);
            }
            Vector2 o = GroupOrigin();
            Rect v = Clip(new Rect(position.x + o.x, position.y + o.y, position.width, position.height));
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(v.xMin, v.yMin));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(v.xMax, v.yMin));
            Vector3 c = matrix.MultiplyPoint3x4(new Vector3(v.xMin, v.yMax));
            Vector3 d = matrix.MultiplyPoint3x4(new Vector3(v.xMax, v.yMax));
            float x0 = System.Math.Min(System.Math.Min(a.x, b.x), System.Math.Min(c.x, d.x));
            float y0 = System.Math.Min(System.Math.Min(a.y, b.y), System.Math.Min(c.y, d.y));
            float x1 = System.Math.Max(System.Math.Max(a.x, b.x), System.Math.Max(c.x, d.x));
            float y1 = System.Math.Max(System.Math.Max(a.y, b.y), System.Math.Max(c.y, d.y));
            GUIDraw draw = new GUIDraw();
            draw.kind = kind;
            draw.rect = new Rect(x0, y0, x1 - x0, y1 - y0);
            draw.text = text;
            draw.texture = image != null ? image : (style != null ? style.normal.background : null);
            draw.style = style;
            draw.textColor = style != null ? style.normal.textColor : Color.white;
            draws.Add(draw);
            return v;
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public float fixedWidth;
        public float fixedHeight;
    }

    // Styles are made on first use of their name ("Button", "Toggle", "Label", ...).
    public class GUISkin : Object
    {
        Dictionary<string, GUIStyle> mStyles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            if (!mStyles.ContainsKey(styleName))
            {
                mStyles[styleName] = new GUIStyle();
            }
            return mStyles[styleName];
        }
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }
}
