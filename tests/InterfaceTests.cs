/*
 * Drives a UiInterface through Host the way the engine would. Items are built from inspector
 * entries or Add calls, then Awake, OnEnable and Start run, then frames of mouse, key and text
 * input run Update and OnGUI. Each test then checks the recorded GUI draws, the event strings
 * RecInterface collects and the items' getters. Screen size, input, time and draws live in statics
 * shared by all tests, so Host.Ui resets the screen to 800 x 600 for each test and tests run one
 * at a time. Each frame adds 1/30 s, which every timed check counts on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// An interface built, drawn, clicked, hovered and moved as a game runs it.
public class InterfaceTests
{
    // Records the states the interface gives the item.
    class StateButton : UiButton
    {
        /// <summary>
        /// Each SetState call is logged before the base runs, so the list keeps both the order and
        /// any repeats the interface asks for.
        /// </summary>
        public List<UiItemState> mStates = new List<UiItemState>();
        /// <summary>
        /// Placed at (100, 100) with priority 0. Host.Tex's default 100 x 40 makes it cover x 100
        /// to 200 and y 100 to 140.
        /// </summary>
        public StateButton(UiInterface ui, Texture t) : base(ui, t, 100, 100, 0) { }
        public override void SetState(UiItemState st, bool forceChange) { mStates.Add(st); base.SetState(st, forceChange); }
    }

    [Fact]
    public void Awake_BuildsOneItemPerInfoThroughCreateItem()
    {
        // One skin serves both the skinned button and the toggle. The Same check on GetSkin shows
        // the very object is kept.
        GUISkin skin = Host.Skin();
        UiItemInfo bitmap = Host.Info(UiItemInfo.Type.Item, "bitmap", 0, 0, Host.Tex("bitmap"));
        UiItemInfoC child = new UiItemInfoC();
        child._Type = UiItemInfo.Type.Button;
        child._Name = "child";
        child._Bitmap = Host.Tex("child");
        child._ToolTip = new UiToolTipInfo();
        bitmap._ChildItems = new UiItemInfoC[] { child };
        // "skinned" has a skin but no bitmap, and "hotspot" has neither, yet both come out as
        // UiButton.
        UiItemInfo skinned = Host.Info(UiItemInfo.Type.Button, "skinned", 0, 0);
        skinned._Skin = skin;
        UiItemInfo toggle = Host.Info(UiItemInfo.Type.ToggleButton, "toggle", 0, 0);
        toggle._Skin = skin;
        UiItemInfo text = Host.Info(UiItemInfo.Type.Text, "text", 0, 0);
        text._TextRect = new Rect(0, 0, 100, 20);
        UiItemInfo edit = Host.Info(UiItemInfo.Type.EditBox, "edit", 0, 0);
        edit._TextRect = new Rect(0, 0, 100, 20);
        UiItemInfo anim = Host.Info(UiItemInfo.Type.Anim2D, "anim", 0, 0);
        UiAnimInfo spin = new UiAnimInfo();
        spin._Length = 1;
        spin._Bitmaps = new Texture[] { Host.Tex("f0"), Host.Tex("f1") };
        anim._AnimInfo = new UiAnimInfo[] { spin };
        RecInterface ui = Host.Ui<RecInterface>(bitmap,
            Host.Info(UiItemInfo.Type.Button, "textured", 0, 0, Host.Tex("textured")), skinned,
            Host.Info(UiItemInfo.Type.Button, "hotspot", 0, 0), toggle, text, edit, anim,
            Host.Info(UiItemInfo.Type.GroupEnd, "end", 0, 0), Host.Info(99, "unknown", 0, 0));

        // Start's console output is captured so the creation error can be checked.
        string log = Host.Log(() => Host.Start(ui));

        // Eight of the ten entries become items. The GroupEnd marker and type 99 make none, and
        // the child under "bitmap" is found by FindItem yet not counted by GetNumItems.
        Assert.Equal(8, ui.GetNumItems());
        Assert.IsType<UiItem>(ui.FindItem("bitmap"));
        Assert.IsType<UiButton>(ui.FindItem("child"));
        Assert.Equal("textured", ui.FindItem("textured").GetTexture().name);
        Assert.Same(skin, ((UiButton)ui.FindItem("skinned")).GetSkin());
        Assert.IsType<UiButton>(ui.FindItem("hotspot"));
        Assert.IsType<UiToggleButton>(ui.FindItem("toggle"));
        Assert.IsType<UiText>(ui.FindItem("text"));
        Assert.IsType<UiEditBox>(ui.FindItem("edit"));
        Assert.IsType<UiAnim2D>(ui.FindItem("anim"));
        Assert.Contains("Error: UiItem [unknown] type 99 creation failed.", log);
        // The GroupEnd entry passes with nothing logged under its name.
        Assert.DoesNotContain("[end]", log);
        // A second Initialize with another camera leaves the count at eight, so the entries are
        // not added again.
        ui.Initialize(new GameObject("Other Camera").AddComponent<Camera>());
        Assert.Equal(8, ui.GetNumItems());
    }

    [Fact]
    public void OnGUI_DrawsBackgroundThenItemsByPriorityScaledToTheScreen()
    {
        UiItemInfo low = Host.Info(UiItemInfo.Type.Item, "low", 10, 10, Host.Tex("low"));
        low._Priority = 1;
        UiItemInfo high = Host.Info(UiItemInfo.Type.Item, "high", 30, 20, Host.Tex("high"));
        high._Priority = 5;
        RecInterface ui = Host.Ui<RecInterface>(low, high);
        ui._Background = Host.Tex("bg", 800, 600);
        // The layout is 800 x 600 and is shown on 1600 x 1200, so every drawn rect doubles.
        Screen.width = 1600;
        Screen.height = 1200;
        Host.Start(ui);

        Host.Frame(0, 0, false, ui);

        // The background comes first, then items from highest priority down: 5 before 1.
        Assert.Equal(new[] { "bg", "high", "low" }, Host.Drawn.ConvertAll(d => d.texture.name));
        Assert.Equal(new Rect(0, 0, 1600, 1200), Host.Drawn[0].rect);
        // "high" sits at (30, 20) with a 100 x 40 texture; doubled, that gives (60, 40, 200, 80).
        Assert.Equal(new Rect(60, 40, 200, 80), Host.Drawn[1].rect);
    }

    [Fact]
    public void Click_RunsTheItemsOwnProcessClickedThenTheInterfaces()
    {
        // At (100, 100) and 100 x 40, so (150, 120) is inside it.
        UiItemInfo button = Host.Info(UiItemInfo.Type.Button, "ok", 100, 100, Host.Tex("ok"));
        button._ClickSound = new AudioClip("click", 0.1f);
        // The skin's looks are 100 x 30, so (350, 110) falls on this toggle.
        UiItemInfo toggle = Host.Info(UiItemInfo.Type.ToggleButton, "sound", 300, 100);
        toggle._Skin = Host.Skin();
        RecInterface ui = Host.Ui<RecInterface>(button, toggle);
        Host.Start(ui);
        // Emptied after Start so that index 0 is the first sound the clicks play.
        AudioSource.playedAtPoint.Clear();

        // Each Click is a held frame and then a released frame at the same point.
        Host.Click(150, 120, ui);
        Host.Click(350, 110, ui);

        // With hover and press events filtered out, the toggle reports changed before clicked.
        Assert.Equal(new[] { "clicked ok", "changed sound", "clicked sound" }, ui.mEvents.FindAll(e => !e.StartsWith("enter") && !e.StartsWith("exit") && !e.StartsWith("down")));
        Assert.Equal("click", AudioSource.playedAtPoint[0].name);
        // One click moves the toggle from up to down.
        Assert.False(((UiToggleButton)ui.FindItem("sound")).mIsUp);
    }

    [Fact]
    public void Click_IsIgnoredByDisabledHiddenOrNonInteractiveItemsAndADisabledInterface()
    {
        RecInterface ui = Host.Ui<RecInterface>(Host.Info(UiItemInfo.Type.Button, "ok", 100, 100, Host.Tex("ok")));
        Host.Start(ui);
        UiItem ok = ui.FindItem("ok");

        // Each blocking state is undone before the next is tried, so every click tests one state
        // alone.
        ok.Disable();
        Host.Click(150, 120, ui);
        ok.Enable();
        ok.SetVisibility(false);
        Host.Click(150, 120, ui);
        ok.SetVisibility(true);
        ok.SetInteractive(false);
        Host.Click(150, 120, ui);
        ok.SetInteractive(true);
        ui.Disable();
        Host.Click(150, 120, ui);
        Assert.DoesNotContain("clicked ok", ui.mEvents);

        // Re-enabling the interface lets the same click through, which shows the item itself was
        // left clickable.
        ui.Enable();
        Host.Click(150, 120, ui);
        Assert.Contains("clicked ok", ui.mEvents);
    }

    [Fact]
    public void Hover_EntersHoldsAndExitsWithStatesAndRollOverCursor()
    {
        // The cursor manager is built and started like an interface. Cursors are registered and
        // chosen through its static methods.
        UiCursorManager cursors = Host.Ui<UiCursorManager>();
        Host.Start(cursors);
        UiCursorManager.AddTextureCursor("arrow", Host.Tex("arrow", 16, 16), 0, 0, false);
        UiCursorManager.AddTextureCursor("hand", Host.Tex("hand", 16, 16), 0, 0, false);
        UiCursorManager.SetCursor("arrow", true);
        RecInterface ui = Host.Ui<RecInterface>();
        Host.Start(ui);
        StateButton button = new StateButton(ui, Host.Tex("b"));
        button.mRollOverCursorName = "hand";
        // An item made in code and added after Start still takes part in hover and clicks.
        ui.AddItem(button);

        // With the mouse up over the item it enters with HIGHLIGHT, and its roll-over cursor
        // replaces "arrow".
        Host.Frame(150, 120, false, ui);
        Assert.Equal("hand", UiCursorManager.GetCursorName());
        // Pressing over it gives down and CLICKED.
        Host.Frame(150, 120, true, ui);
        // Moving off while held gives exit and NORMAL. The release outside on the next frame
        // raises no clicked event.
        Host.Frame(500, 500, true, ui);
        Host.Frame(500, 500, false, ui);

        Assert.Equal(new[] { "enter b", "down b", "exit b" }, ui.mEvents);
        Assert.Equal(new[] { UiItemState.HIGHLIGHT, UiItemState.CLICKED, UiItemState.NORMAL }, button.mStates);
        // Leaving the item brings back the cursor set before.
        Assert.Equal("arrow", UiCursorManager.GetCursorName());
        Host.Run("OnDisable", cursors);
    }

    [Fact]
    public void ToolTip_ShowsTextAfterItsDelayInTheSkinsLabelRectAndPlaysItsSoundOnce()
    {
        UiItemInfo button = Host.Info(UiItemInfo.Type.Button, "play", 100, 100, Host.Tex("play"));
        button._ToolTip._Text = "Play now";
        button._ToolTip._Skin = Host.Skin();
        button._ToolTip._OffsetX = 5;
        button._ToolTip._OffsetY = 44;
        button._ToolTip._Sound = new AudioClip("tip", 0.1f);
        RecInterface ui = Host.Ui<RecInterface>(button);
        // The text waits 0.5 s of hover and the sound waits 0.3 s.
        ui._ToolTipTextDelay = 0.5f;
        ui._ToolTipSndDelay = 0.3f;
        Host.Start(ui);
        AudioSource.playedAtPoint.Clear();

        // round(0.4 × 30) = 12 frames, which is 0.4 s of hover: past the sound delay but short of
        // the text delay.
        Host.Wait(0.4f, 150, 120, ui);
        Assert.DoesNotContain(Host.Drawn, d => d.kind == "Label");
        Assert.Contains("tip sound", ui.mEvents);
        // A further 30 frames, so 42 frames or 1.4 s in all.
        Host.Wait(1f, 150, 120, ui);

        Assert.Contains("tip Play now", ui.mEvents);
        GUIDraw label = Host.Drawn.Find(d => d.kind == "Label");
        Assert.Equal("Play now", label.text);
        // The item at (100, 100) plus offsets (5, 44) gives (105, 144). The size is the skin
        // Label's fixed 160 x 24.
        Assert.Equal(new Rect(105, 144, 160, 24), label.rect);
        // Although hovered for 42 frames, the tip sound played once.
        Assert.Single(AudioSource.playedAtPoint, c => c.name == "tip");
    }

    [Fact]
    public void AddMethods_BuildEachItemKindAndFindRemoveAndClearThem()
    {
        RecInterface ui = Host.Ui<RecInterface>();
        Host.Start(ui);
        GUISkin skin = Host.Skin();
        UiAnimInfo spin = new UiAnimInfo();
        spin._Length = 1;
        spin._Bitmaps = new Texture[] { Host.Tex("f0") };
        GameObject cube = new GameObject("cube");
        cube.layer = 8;

        // The last argument of each call rises from 1 to 12. The index checks below show it orders
        // the list.
        UiButton hotspot = ui.AddButton(new Rect(0, 0, 50, 20), 1);
        UiButton textured = ui.AddButton(Host.Tex("textured"), 10, 10, 2);
        UiItem skinned = ui.AddButton(skin, 20, 20, 3);
        UiToggleButton toggle = ui.AddToggleButton(skin, 30, 30, 4);
        UiItem bitmap = ui.AddItem(Host.Tex("bitmap"), 40, 40, 5);
        UiItem area = ui.AddItem(new Rect(0, 0, 10, 10), 6);
        UiText text = ui.AddText(skin, "hello", 50, 50, new Rect(0, 0, 100, 20), 7);
        UiEditBox edit = ui.AddEditBox(skin, "name", 60, 60, new Rect(0, 0, 100, 20), 8);
        UiAnim2D anim = ui.AddAnim2D(new UiAnimInfo[] { spin }, 70, 70, 9);
        UiItem3D pinned = ui.AddItem(cube.transform, 80, 80, 10);
        // "pinned" and "placed" hold the cube itself. The call with a name and scale makes a new
        // object called "copy" scaled (2, 3).
        UiItem3D placed = ui.AddItem3D(cube.transform, 11);
        UiItem3D copy = ui.AddItem3D(cube.transform, 90, 90, 2, 3, "copy", 12);

        Assert.Equal(12, ui.GetNumItems());
        Assert.Equal("hello", text.GetText());
        Assert.Equal("name", edit.GetText());
        Assert.Same(cube, pinned.GetGameObject());
        Assert.Same(cube, placed.GetGameObject());
        Assert.Equal("copy", copy.GetGameObject().name);
        Assert.Equal(new Vector2(2, 3), copy.GetScale());
        // The highest priority, 12, is at index 0, and the lowest, the hotspot's 1, is at the last
        // index, 11.
        Assert.Same(copy, ui.FindItemAt(0));
        Assert.Same(textured, ui.FindItem("textured"));
        Assert.Equal(11, ui.FindItemIndex(hotspot));
        Assert.True(ui.RemoveItem(bitmap));
        // Removing the same item a second time returns false and leaves the count at 11.
        Assert.False(ui.RemoveItem(bitmap));
        Assert.Equal(11, ui.GetNumItems());
        Assert.Null(ui.FindItem("bitmap"));
        ui.ClearItems();
        Assert.Equal(0, ui.GetNumItems());
    }

    [Fact]
    public void AppendAndInsert_GivePrioritiesThatKeepTheOrderAtFrontMiddleAndEnd()
    {
        RecInterface ui = Host.Ui<RecInterface>();
        Host.Start(ui);
        // Appending to an empty list gives 100. Each later append gives 10 below the current last,
        // so "b" gets 90.
        UiItem first = ui.AppendItem(new UiItem(ui, Host.Tex("a"), 0, 0, 0));
        UiItem last = ui.AppendItem(new UiItem(ui, Host.Tex("b"), 0, 0, 0));

        UiItem front = new UiItem(ui, Host.Tex("front"), 0, 0, 0);
        // At index 0 the item gets 10 above the first, which is 110, and the call returns null.
        Assert.Null(ui.InsertItemAt(front, 0));
        UiItem middle = new UiItem(ui, Host.Tex("middle"), 0, 0, 0);
        // Between neighbours the priority is their midpoint. Index 2 lies between 100 and 90,
        // giving 95.
        ui.InsertItemAt(middle, 2);
        UiItem beforeLast = new UiItem(ui, Host.Tex("beforeLast"), 0, 0, 0);
        // Index 3 lies between 95 and 90, and the midpoint 92.5 becomes 92.
        ui.InsertItemAt(beforeLast, 3);
        UiItem end = new UiItem(ui, Host.Tex("end"), 0, 0, 0);
        // Index 5 equals the count, so this acts as an append. It gets 10 below 90, which is 80,
        // and the call returns the item.
        Assert.Same(end, ui.InsertItemAt(end, 5));

        Assert.Equal(new[] { 110, 100, 95, 92, 90, 80 }, new[] { front, first, middle, beforeLast, last, end }.Select(i => i.GetPriority()));
        Assert.Equal(2, ui.FindItemIndex(middle));
        Assert.Equal(5, ui.FindItemIndex(end));
    }

    [Fact]
    public void Show_SlidesBetweenOutAndInDisabledWhileSliding()
    {
        RecInterface ui = Host.Ui<RecInterface>();
        // The interface is hidden at start, so Show(true) slides it in.
        ui._Visible = false;
        ui._SlideDuration = 1;
        ui._SlideOutPos = new Vector2(-200, 0);
        ui._SlideInPos = new Vector2(100, 50);
        Host.Start(ui);

        ui.Show(true);
        // 15 frames is halfway through the 1 s slide: x = −200 + 0.5 × 300 = −50 and y = 0.5 × 50
        // = 25.
        Host.Wait(0.5f, 0, 0, ui);
        Assert.InRange(ui.Get2DOffset().x, -52, -48);
        Assert.InRange(ui.Get2DOffset().y, 24, 26);
        // Input is blocked while the slide runs.
        Assert.True(ui._Disabled);
        // 1.1 s in all passes the end, which lands exactly on the in position and re-enables
        // input.
        Host.Wait(0.6f, 0, 0, ui);
        Assert.Equal(new Vector2(100, 50), ui.Get2DOffset());
        Assert.False(ui._Disabled);

        ui.Show(false);
        Host.Wait(0.5f, 0, 0, ui);
        // Sliding out keeps the interface visible, and x is again halfway: 100 − 150 = −50.
        Assert.True(ui._Visible);
        Assert.InRange(ui.Get2DOffset().x, -52, -48);
        Host.Wait(0.6f, 0, 0, ui);
        Assert.Equal(new Vector2(-200, 0), ui.Get2DOffset());
        // Visibility drops only once the out position is reached.
        Assert.False(ui._Visible);
        Assert.Equal(new[] { "slid in", "slid out" }, ui.mEvents);
    }

    [Fact]
    public void State_VisibilitySizePositionAndTheRKeyRebuild()
    {
        RecInterface ui = Host.Ui<RecInterface>(Host.Info(UiItemInfo.Type.Item, "logo", 10, 20, Host.Tex("logo")));
        ui._Background = Host.Tex("bg", 800, 600);
        Host.Start(ui);

        // While hidden nothing at all is drawn, the background included.
        ui.SetVisibility(false);
        Host.Frame(0, 0, false, ui);
        Assert.Empty(Host.Drawn);
        ui.SetVisibility(true);
        // The screen stays 800 x 600 here, so the new size and position are drawn unscaled.
        ui.SetWidthHeight(400, 300, true);
        ui.SetPosition(50, 60);
        Host.Frame(0, 0, false, ui);
        Assert.Equal(new Rect(50, 60, 400, 300), Host.Draw("bg").rect);
        // The logo at (10, 20) is offset by the interface position (50, 60). Its 100 x 40 size is
        // not changed by the interface size.
        Assert.Equal(new Rect(60, 80, 100, 40), Host.Draw("logo").rect);

        ui.AddItem(Host.Tex("extra"), 0, 0, 0);
        // An "r" key-up for one frame rebuilds the items from the inspector entries. The
        // code-added "extra" is gone and "logo" is back alone.
        Input.SetKeyUp("r");
        Host.Frame(0, 0, false, ui);
        Assert.Equal(1, ui.GetNumItems());
        Assert.NotNull(ui.FindItem("logo"));
    }

    [Fact]
    public void Coordinates_MapScreenAndGuiPointsThroughParentInterfaces()
    {
        RecInterface ui = Host.Ui<RecInterface>();
        // The offset is (100, 50) in the 800 x 600 layout, shown at twice the size on 1600 x 1200.
        ui._Pos = new Vector2(100, 50);
        Screen.width = 1600;
        Screen.height = 1200;
        Host.Start(ui);
        UiMenu menu = ui.gameObject.AddComponent<UiMenu>();
        // Links the menu to the interface through this name.
        menu._ParentInterfaceName = "RecInterface";
        menu._BitmapList = new Texture[0];
        menu._ItemInfo = new UiItemInfo[0];
        menu._ScrollPrevBtnName = "";
        menu._MenuRect = new Rect(20, 30, 200, 100);
        Host.Start(menu);

        Assert.Equal(new Vector2(100, 50), ui.Get2DOffset());
        // (400, 300) halves to (200, 150); minus the offset, that is (100, 100).
        Assert.Equal(new Vector2(100, 100), ui.ScreenToGUIPoint(new Vector2(400, 300)));
        // With true the offset is added back before doubling: (100 + 100, 100 + 50) × 2 = (400,
        // 300).
        Assert.Equal(new Vector2(400, 300), ui.GUIToScreenPoint(new Vector2(100, 100), true));
        // With false only the scale applies, giving (200, 150).
        Assert.Equal(new Vector2(200, 150), ui.GUIToScreenPoint(new Vector2(100, 100), false));
        // The menu also takes off its rect's corner (20, 30): (100 − 20, 100 − 30) = (80, 70).
        Assert.Equal(new Vector2(80, 70), menu.ScreenToGUIPoint(new Vector2(400, 300)));
        Assert.Equal(new Vector2(400, 300), menu.GUIToScreenPoint(new Vector2(80, 70), true));
    }
}
