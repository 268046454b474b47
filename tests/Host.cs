using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in keeps engine state in statics, as Unity does: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does Unity's part for the tests: makes the GameObjects with their inspector fields filled,
/// calls the lifecycle methods, and runs frames of input, Update and OnGUI.
/// </summary>
static class Host
{
    public static List<GUIDraw> Drawn { get { return GUI.draws; } }

    public static T Ui<T>(params UiItemInfo[] items) where T : UiInterface, new()
    {
        Screen.width = 800;
        Screen.height = 600;
        Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        T ui = new GameObject("UI").AddComponent<T>();
        ui._ScreenHorRes = 800;
        ui._ScreenVerRes = 600;
        ui._Visible = true;
        ui._ItemInfo = items;
        return ui;
    }

    // An inspector entry as Unity deserializes it: strings empty, arrays empty, tooltip made.
    public static UiItemInfo Info(int type, string name, float x, float y, Texture bitmap = null)
    {
        UiItemInfo i = new UiItemInfo();
        i._Type = type;
        i._Name = name;
        i._Pos = new Vector3(x, y, 0);
        i._Bitmap = bitmap;
        i._Text = "";
        i._RollOverCursorName = "";
        i._ToolTip = new UiToolTipInfo();
        i._ChildItems = new UiItemInfoC[0];
        i._AnimInfo = new UiAnimInfo[0];
        return i;
    }

    public static Texture2D Tex(string name, int w = 100, int h = 40)
    {
        Texture2D t = new Texture2D(w, h);
        t.name = name;
        return t;
    }

    public static GUISkin Skin()
    {
        GUISkin skin = new GUISkin();
        skin.GetStyle("Button").normal.background = Tex("btn_normal", 100, 30);
        skin.GetStyle("Button").hover.background = Tex("btn_hover", 100, 30);
        skin.GetStyle("Button").normal.textColor = new Color(0, 0, 0);
        skin.GetStyle("Button").hover.textColor = new Color(1, 0, 0);
        skin.GetStyle("Toggle").normal.background = Tex("tgl_up", 100, 30);
        skin.GetStyle("Toggle").hover.background = Tex("tgl_hover", 100, 30);
        skin.GetStyle("Toggle").active.background = Tex("tgl_down", 100, 30);
        skin.GetStyle("Label").fixedWidth = 160;
        skin.GetStyle("Label").fixedHeight = 24;
        return skin;
    }

    // Calls a lifecycle method by name, as Unity does, on each behaviour that has one.
    public static void Run(string method, params MonoBehaviour[] behaviours)
    {
        foreach (MonoBehaviour b in behaviours)
        {
            for (Type t = b.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(b, null);
                    break;
                }
            }
        }
    }

    public static void Start(params MonoBehaviour[] behaviours)
    {
        Run("Awake", behaviours);
        Run("OnEnable", behaviours);
        Run("Start", behaviours);
    }

    /// <summary>
    /// One frame with the mouse at (x, y) in screen pixels from the top left, the left button held
    /// or not; keys and typed text set before it last for this frame only.
    /// </summary>
    public static void Frame(float x, float y, bool held, params MonoBehaviour[] behaviours)
    {
        Time.deltaTime = 1f / 30f;
        Time.time += Time.deltaTime;
        Input.mousePosition = new Vector3(x, Screen.height - y, 0);
        Input.SetMouseButton(0, held);
        Run("Update", behaviours);
        GUI.draws.Clear();
        Run("OnGUI", behaviours);
        Input.SetKeyUp();
        Input.inputString = "";
    }

    public static void Click(float x, float y, params MonoBehaviour[] behaviours)
    {
        Frame(x, y, true, behaviours);
        Frame(x, y, false, behaviours);
    }

    public static void Wait(float seconds, float x, float y, params MonoBehaviour[] behaviours)
    {
        for (int i = (int)System.Math.Round(seconds * 30); i > 0; i--)
        {
            Frame(x, y, false, behaviours);
        }
    }

    // The last frame's draw of that texture, or null.
    public static GUIDraw Draw(string texture)
    {
        return GUI.draws.FindLast(d => d.texture != null && d.texture.name == texture);
    }

    public static void Near(Rect expected, Rect actual)
    {
        Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.width - actual.width)
            + Math.Abs(expected.height - actual.height) < 0.01f, "expected " + expected.x + "," + expected.y + " " + expected.width
            + "x" + expected.height + " but drew " + actual.x + "," + actual.y + " " + actual.width + "x" + actual.height);
    }

    public static string Log(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }
}

/// <summary>
/// A game's interface: records each event it is told of, then does what the base does.
/// </summary>
public class RecInterface : UiInterface
{
    public List<string> mEvents = new List<string>();

    public override void ProcessClicked(UiItem item) { mEvents.Add("clicked " + item.GetName()); base.ProcessClicked(item); }
    public override void ProcessChanged(UiItem item) { mEvents.Add("changed " + item.GetName()); base.ProcessChanged(item); }
    public override void ProcessHoverEnter(UiItem item) { mEvents.Add("enter " + item.GetName()); base.ProcessHoverEnter(item); }
    public override void ProcessHoverExit(UiItem item) { mEvents.Add("exit " + item.GetName()); base.ProcessHoverExit(item); }
    public override void ProcessMouseDown(UiItem item) { mEvents.Add("down " + item.GetName()); base.ProcessMouseDown(item); }
    public override void OnToolTipTextShow(UiItem item) { mEvents.Add("tip " + item.mToolTip); base.OnToolTipTextShow(item); }
    public override void OnToolTipSoundPlay(UiItem item) { mEvents.Add("tip sound"); base.OnToolTipSoundPlay(item); }
    public override void EndMoveTo(UiItem item) { mEvents.Add("moved " + item.GetName()); }
    public override void EndScaleTo(UiItem item) { mEvents.Add("scaled " + item.GetName()); }
    public override void EndColorBlendTo(UiItem item) { mEvents.Add("blended " + item.GetName()); }
    public override void SlideInEnd() { mEvents.Add("slid in"); base.SlideInEnd(); }
    public override void SlideOutEnd() { mEvents.Add("slid out"); base.SlideOutEnd(); }
}
