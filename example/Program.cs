/*
 * Runs a small UI scene with no engine window. Main builds the scene, fills each script's
 * inspector fields by hand, and sends Awake, OnEnable and Start through SendMessage. The scene
 * holds a camera, a spawn point, one "GUI" object carrying ExampleInterface, a UiMenu and
 * ExamplePopup, and a cursor manager. It then reads standard input line by line. Each command sets
 * mouse, key or typed input, or asks for output, and then runs a number of frames through Frame,
 * which sends Update and then OnGUI to each active object. ExampleInterface and ExamplePopup print
 * each UI event to the console and pass it on to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The game's own scripts: an interface and a popup that print their events and call the base.
public class ExampleInterface : UiInterface
{
    public Transform _SpawnPoint;
    public Texture2D _ArrowCursor;
    public Texture2D _HandCursor;

    /// <summary>
    /// base.Start runs first, so the interface is set up before the avatar is placed and the
    /// cursors are registered; "arrow" is then made the current cursor.
    /// </summary>
    public override void Start()
    {
        base.Start();
        AvAvatar.Init();
        AvAvatar.SetPosition(_SpawnPoint);
        Console.WriteLine("avatar " + AvAvatar.pObject.name + " at " + AvAvatar.pObject.transform.position);
        UiCursorManager.AddTextureCursor("arrow", _ArrowCursor, 0, 0, false);
        UiCursorManager.AddTextureCursor("hand", _HandCursor, -8, 0, false);
        UiCursorManager.SetCursor("arrow", true);
    }

    public override void ProcessClicked(UiItem item)
    {
        Console.WriteLine("clicked " + item.GetName());
        base.ProcessClicked(item);
    }

    public override void ProcessChanged(UiItem item)
    {
        // Each changed item must be either a UiToggleButton or a UiText, because any other item
        // type fails the cast to UiText.
        string state = item is UiToggleButton ? (((UiToggleButton)item).mIsUp ? "up" : "down") : ((UiText)item).GetText();
        Console.WriteLine("changed " + item.GetName() + ": " + state);
        base.ProcessChanged(item);
    }

    public override void ProcessHoverEnter(UiItem item)
    {
        Console.WriteLine("hover enter " + item.GetName());
        base.ProcessHoverEnter(item);
        // The cursor name is printed after the base call, so it shows whatever cursor the base
        // hover handling left; "btn_play" names "hand" as its roll-over cursor.
        Console.WriteLine("cursor " + UiCursorManager.GetCursorName());
    }

    public override void ProcessHoverExit(UiItem item)
    {
        Console.WriteLine("hover exit " + item.GetName());
        base.ProcessHoverExit(item);
        Console.WriteLine("cursor " + UiCursorManager.GetCursorName());
    }

    public override void OnToolTipTextShow(UiItem item)
    {
        // The base method is not called, so this override only prints the tooltip text.
        Console.WriteLine("tooltip " + item.mToolTip);
    }
}

public class ExamplePopup : UiPopup
{
    public SnSound _OkSound;

    public override void Show(bool t)
    {
        // base.Show runs first; when hiding with no slide duration, UiPopup.Show enables the
        // parent interface again before this line prints.
        base.Show(t);
        Console.WriteLine("popup " + (t ? "shown" : "hidden"));
    }

    public override void ProcessChanged(UiItem item)
    {
        Console.WriteLine("popup changed " + item.GetName());
        base.ProcessChanged(item);
    }

    public override void ProcessHoverEnter(UiItem item)
    {
        Console.WriteLine("popup hover enter " + item.GetName());
        base.ProcessHoverEnter(item);
    }

    public override void ProcessHoverExit(UiItem item)
    {
        Console.WriteLine("popup hover exit " + item.GetName());
        base.ProcessHoverExit(item);
    }

    public override void ProcessClicked(UiItem item)
    {
        Console.WriteLine("popup clicked " + item.GetName());
        base.ProcessClicked(item);
        // The popup is hidden before the sound starts, and gameObject is passed so that channel
        // events can come back to OnSnEvent below.
        if (item.GetName() == "btn_ok")
        {
            Show(false);
            _OkSound.Play(false, gameObject);
        }
    }

    void OnSnEvent(SnIChannel channel)
    {
        // SnChannel.SendEvent stores pLastEvent before it sends the message, so this prints the
        // event being delivered: PLAY at once, then END after the 0.5 s "ok" clip has run out,
        // which takes about 15 frames at 1/30 s.
        Console.WriteLine("sound " + channel.pLastEvent + " on channel " + channel.pName);
    }
}

/// <summary>
/// Does Unity's part and no more: builds the scene with its inspector fields filled, calls the
/// lifecycle methods, then runs one frame per input line read from standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Kept across frames, so "press" holds the button until "release". Input.SetMouseButton
    /// reports the button up only in the one frame where it changes from held to not held, and that
    /// is the frame in which GUI.Button returns true.
    /// </summary>
    static bool sHeld;

    static Texture2D Tex(string name, int w, int h)
    {
        Texture2D t = new Texture2D(w, h);
        t.name = name;
        return t;
    }

    // An inspector entry as Unity deserializes it: strings empty, arrays empty, tooltip made.
    static UiItemInfo Info(int type, string name, float x, float y)
    {
        UiItemInfo i = new UiItemInfo();
        i._Type = type;
        i._Name = name;
        i._Pos = new Vector3(x, y, 0);
        i._Text = "";
        i._RollOverCursorName = "";
        i._ToolTip = new UiToolTipInfo();
        i._ChildItems = new UiItemInfoC[0];
        i._AnimInfo = new UiAnimInfo[0];
        return i;
    }

    static GUISkin Skin()
    {
        GUISkin skin = new GUISkin();
        // GUI.Record draws with style.normal.background, so only the normal backgrounds show up in
        // the "draw" output; hover and active are stored but never recorded.
        skin.GetStyle("Button").normal.background = Tex("btn_normal", 100, 30);
        skin.GetStyle("Button").hover.background = Tex("btn_hover", 100, 30);
        skin.GetStyle("Button").normal.textColor = new Color(0, 0, 0);
        skin.GetStyle("Button").hover.textColor = new Color(1, 0, 0);
        skin.GetStyle("Toggle").normal.background = Tex("tgl_up", 100, 30);
        skin.GetStyle("Toggle").hover.background = Tex("tgl_hover", 100, 30);
        skin.GetStyle("Toggle").active.background = Tex("tgl_down", 100, 30);
        return skin;
    }

    static void Frame(List<string> keys, string typed)
    {
        // Time moves by a fixed 1/30 s each frame, so "wait 0.5" equals 15 frames and AudioSource
        // timing follows the same clock.
        Time.deltaTime = 1f / 30f;
        Time.time += Time.deltaTime;
        Input.SetMouseButton(0, sHeld);
        Input.SetKeyUp(keys.ToArray());
        Input.inputString = typed;
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.activeSelf)
            {
                go.SendMessage("Update", null, SendMessageOptions.DontRequireReceiver);
            }
        }
        // Draws are cleared after Update and before OnGUI, so after a frame the list holds only
        // that frame's OnGUI calls, and "draw" can read them later.
        GUI.draws.Clear();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.activeSelf)
            {
                go.SendMessage("OnGUI", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static void Main()
    {
        // The screen and every interface's _ScreenHorRes and _ScreenVerRes are all 800x600, so
        // UiPopup's conversions between screen and GUI points scale by 1.
        Screen.width = 800;
        Screen.height = 600;
        // Camera.main is the first camera constructed, so this object must be made before any
        // other camera.
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        GameObject spawn = new GameObject("SpawnPoint");
        spawn.transform.position = new Vector3(2, 0, 3);

        GUISkin skin = Skin();
        GUISkin tipSkin = new GUISkin();
        // Every tooltip label that uses tipSkin is sized to a fixed 160x24.
        tipSkin.GetStyle("Label").fixedWidth = 160;
        tipSkin.GetStyle("Label").fixedHeight = 24;

        GameObject gui = new GameObject("GUI");
        ExampleInterface ui = gui.AddComponent<ExampleInterface>();
        ui._ScreenHorRes = 800;
        ui._ScreenVerRes = 600;
        ui._Visible = true;
        ui._ToolTipTextDelay = 0.5f;
        ui._ToolTipSndDelay = 0.5f;
        ui._SpawnPoint = spawn.transform;
        ui._ArrowCursor = Tex("cursor_arrow", 32, 32);
        ui._HandCursor = Tex("cursor_hand", 32, 32);
        List<UiItemInfo> items = new List<UiItemInfo>();
        UiItemInfo logo = Info(UiItemInfo.Type.Item, "logo", 20, 20);
        logo._Bitmap = Tex("logo", 64, 64);
        items.Add(logo);
        UiItemInfo play = Info(UiItemInfo.Type.Button, "btn_play", 100, 20);
        play._Bitmap = Tex("btn_play", 100, 40);
        play._ToolTip._Text = "Start the game";
        play._ToolTip._Skin = tipSkin;
        play._ToolTip._OffsetY = 44;
        play._ToolTip._Sound = new AudioClip("tip", 0.5f);
        play._ClickSound = new AudioClip("click", 0.2f);
        play._RollOverCursorName = "hand";
        items.Add(play);
        UiItemInfo skinned = Info(UiItemInfo.Type.Button, "btn_skin", 220, 20);
        skinned._Skin = skin;
        items.Add(skinned);
        UiItemInfo toggle = Info(UiItemInfo.Type.ToggleButton, "tgl_sound", 340, 20);
        toggle._Skin = skin;
        items.Add(toggle);
        UiItemInfo title = Info(UiItemInfo.Type.Text, "txt_title", 20, 100);
        title._Skin = skin;
        title._Text = "Welcome";
        title._TextRect = new Rect(0, 0, 200, 30);
        items.Add(title);
        UiItemInfo edit = Info(UiItemInfo.Type.EditBox, "edit_name", 20, 140);
        edit._Skin = skin;
        edit._Text = "Player";
        edit._TextRect = new Rect(0, 0, 200, 30);
        items.Add(edit);
        UiItemInfo coin = Info(UiItemInfo.Type.Anim2D, "anim_coin", 460, 20);
        UiAnimInfo spin = new UiAnimInfo();
        spin._Name = "spin";
        spin._Length = 1;
        spin._Bitmaps = new Texture[] { Tex("coin_0", 32, 32), Tex("coin_1", 32, 32), Tex("coin_2", 32, 32), Tex("coin_3", 32, 32) };
        coin._AnimInfo = new UiAnimInfo[] { spin };
        coin._LoopTimes = -1;
        items.Add(coin);
        string[] plain = { "btn_menu_tab", "btn_prev", "btn_next", "btn_options" };
        for (int i = 0; i < plain.Length; i++)
        {
            // The buttons sit at x = 20 + 110*i, giving 20, 130, 240 and 350. The menu and the
            // popup look these buttons up by name, so renaming one here breaks the link.
            UiItemInfo b = Info(UiItemInfo.Type.Button, plain[i], 20 + 110 * i, 200);
            b._Bitmap = Tex(plain[i], 100, 30);
            items.Add(b);
        }
        ui._ItemInfo = items.ToArray();

        UiMenu menu = gui.AddComponent<UiMenu>();
        menu._ParentInterfaceName = "ExampleInterface";
        menu._ParentBtnName = "btn_menu_tab";
        menu._ScrollPrevBtnName = "btn_prev";
        menu._ScrollNextBtnName = "btn_next";
        menu._BitmapList = new Texture[] { Tex("item_0", 64, 64), Tex("item_1", 64, 64), Tex("item_2", 64, 64), Tex("item_3", 64, 64) };
        menu._ItemInfo = new UiItemInfo[0];
        menu._MenuRect = new Rect(20, 260, 128, 64);
        menu._ItemRect = new Rect(0, 0, 64, 64);
        menu._NumRowOrCol = 1;
        menu._SelectedTexture = Tex("item_selected", 64, 64);
        menu._ScreenHorRes = 800;
        menu._ScreenVerRes = 600;

        ExamplePopup popup = gui.AddComponent<ExamplePopup>();
        // UiPopup.Start looks up its parent with GetComponent on this string, so it must match the
        // class name. If it does not, the popup logs an error and stays uninitialised.
        popup._ParentInterfaceName = "ExampleInterface";
        popup._OpenBtnName = "btn_options";
        popup._Pos = new Vector2(300, 200);
        popup._Width = 200;
        popup._Height = 150;
        popup._Background = Tex("popup_bg", 200, 150);
        popup._ScreenHorRes = 800;
        popup._ScreenVerRes = 600;
        UiItemInfo ok = Info(UiItemInfo.Type.Button, "btn_ok", 50, 100);
        ok._Bitmap = Tex("btn_ok", 100, 30);
        popup._ItemInfo = new UiItemInfo[] { ok };
        SnSettings sfx = new SnSettings();
        // When the settings name no channel, SnChannel.Play reuses the first free "sfx" channel.
        // If none is free, it creates one named "sfx" plus the count of all channels, for example
        // "sfx0".
        sfx._Pool = "sfx";
        popup._OkSound = new SnSound(new AudioClip("ok", 0.5f), sfx);

        GameObject cursors = new GameObject("Cursors");
        UiCursorManager cm = cursors.AddComponent<UiCursorManager>();
        cm._ItemInfo = new UiItemInfo[0];
        cm._ScreenHorRes = 800;
        cm._ScreenVerRes = 600;
        cm._Visible = true;

        // Unity's order: Awake and OnEnable object by object, then every Start.
        GameObject[] scene = UnityEngine.Object.FindObjectsOfType<GameObject>();
        // The scene array is captured once, so objects created during Awake or Start do not
        // receive these calls from the loops.
        foreach (GameObject go in scene)
        {
            go.SendMessage("Awake", null, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnEnable", null, SendMessageOptions.DontRequireReceiver);
        }
        foreach (GameObject go in scene)
        {
            go.SendMessage("Start", null, SendMessageOptions.DontRequireReceiver);
        }

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The limit of 2 keeps everything after the first space as w[1], so "type hello world"
            // types "hello world".
            string[] w = line.Trim().Split(' ', 2);
            if (w[0].Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            List<string> keys = new List<string>();
            string typed = "";
            // Input commands run one frame by default; "draw", "path" and unknown lines set this
            // to zero, so they only print and advance nothing.
            int frames = 1;
            switch (w[0])
            {
                case "move":
                    // x and y in screen pixels, y from the top as the draw rects give it
                    string[] xy = w[1].Split(' ');
                    // Screen y is flipped to Input's bottom-up y: "move 100 50" gives a
                    // mousePosition of (100, 550), and GUI.Button flips it back to 50.
                    Input.mousePosition = new Vector3(float.Parse(xy[0]), Screen.height - float.Parse(xy[1]), 0);
                    break;
                case "press": sHeld = true; break;
                case "release": sHeld = false; break;
                case "key": keys.Add(w[1]); break;
                case "type": typed = w[1]; break;
                // Frames are rounded from seconds at 30 per second: "wait 0.5" gives 15, while
                // "wait 0.01" rounds to 0 and runs no frame.
                case "wait": frames = (int)Math.Round(float.Parse(w[1]) * 30); break;
                case "draw":
                    frames = 0;
                    foreach (GUIDraw d in GUI.draws)
                    {
                        // Each line shows the draw kind and the rect after groups and matrix, then
                        // the quoted text and the texture name when they are present.
                        Console.WriteLine(string.Format("  {0} ({1},{2} {3}x{4}){5}{6}", d.kind, d.rect.x, d.rect.y, d.rect.width, d.rect.height,
                            string.IsNullOrEmpty(d.text) ? "" : " \"" + d.text + "\"", d.texture != null ? " " + d.texture.name : ""));
                    }
                    break;
                case "path":
                    frames = 0;
                    string[] a = w[1].Split(' ');
                    if (mpPath.Initialize(a[0]))
                    {
                        // Points are built with y set to 0, so only x and z are printed; nothing
                        // is printed when Initialize returns false.
                        Vector3[] points = mpPath.FindPath(new Vector3(float.Parse(a[1]), 0, float.Parse(a[2])), new Vector3(float.Parse(a[3]), 0, float.Parse(a[4])));
                        Console.WriteLine(points == null ? "no path found" : "path " + string.Join(" ", Array.ConvertAll(points, p => "(" + p.x + "," + p.z + ")")));
                    }
                    break;
                default:
                    frames = 0;
                    Console.WriteLine("unknown input: " + line);
                    break;
            }
            for (int i = 0; i < frames; i++)
            {
                // Keys and typed text are applied only in a command's first frame, so a key
                // release or typed string happens once, while the held mouse state repeats every
                // frame.
                Frame(i == 0 ? keys : new List<string>(), i == 0 ? typed : "");
            }
        }
    }
}
