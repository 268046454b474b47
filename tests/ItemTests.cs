/*
 * Checks what each kind of item does inside a started RecInterface. It covers flashing buttons and
 * text, toggles, edit boxes, 2D animations, timed moves, scales and blends, geometry, children,
 * rotation, click masks and 3D items. Results are read from the draws Host keeps for the last
 * frame, the events RecInterface logs and the items' getters. Host.Wait runs round(seconds × 30)
 * frames of 1/30 s, and Math.Round takes halves to the even number, so 0.15 s is 4 frames, not 5.
 * Skinned entries draw at 100 x 30, the size of Host.Skin's textures.
 */
using UnityEngine;
using Xunit;

// What each kind of item does inside a running interface.
public class ItemTests
{
    /// <summary>
    /// Builds the interface and runs Awake, OnEnable and Start on it, so the items exist before the
    /// test touches them.
    /// </summary>
    static RecInterface Ui(params UiItemInfo[] items)
    {
        RecInterface ui = Host.Ui<RecInterface>(items);
        Host.Start(ui);
        return ui;
    }

    /// <summary>
    /// With no bitmap, the skin alone decides how the item looks and how big it is.
    /// </summary>
    static UiItemInfo Skinned(int type, string name, float x, float y)
    {
        UiItemInfo info = Host.Info(type, name, x, y);
        info._Skin = Host.Skin();
        return info;
    }

    [Fact]
    public void Flashing_AlternatesTheSkinsHoverAndNormalLooksAndNeedsASkin()
    {
        RecInterface ui = Ui(Skinned(UiItemInfo.Type.Button, "flash", 100, 100),
            Host.Info(UiItemInfo.Type.Button, "plain", 300, 100, Host.Tex("plain")));
        UiButton button = (UiButton)ui.FindItem("flash");

        button.StartFlashing(1, 1, false);
        Host.Frame(0, 0, false, ui);
        Assert.True(button.IsFlashing());
        // The first flashing frame shows the hover look, at the item's (100, 100) and at the
        // skin's 100 x 30.
        Assert.Equal(new Rect(100, 100, 100, 30), Host.Draw("btn_hover").rect);
        // 15 frames later the normal look is drawn.
        Host.Wait(0.5f, 0, 0, ui);
        Assert.NotNull(Host.Draw("btn_normal"));
        button.StopFlashing();
        Assert.False(button.IsFlashing());

        UiButton plain = (UiButton)ui.FindItem("plain");
        // A button with a texture but no skin refuses to flash and logs why.
        string log = Host.Log(() => plain.StartFlashing(1, 1, false));
        Assert.Contains("Flashing button [plain]need to have a skin", log);
        Assert.False(plain.IsFlashing());
    }

    [Fact]
    public void Flashing_StopsAfterItsLoopsRestoringInteractivityOrRunsOnWhenNegative()
    {
        RecInterface ui = Ui(Skinned(UiItemInfo.Type.Button, "a", 100, 100), Skinned(UiItemInfo.Type.Button, "b", 300, 100));
        UiButton counted = (UiButton)ui.FindItem("a");
        UiButton endless = (UiButton)ui.FindItem("b");

        counted.StartFlashing(1, 1, false);
        endless.StartFlashing(1, -1, false);
        // (150, 115) lies on "a", which covers x 100 to 200 and y 100 to 130. After 57 frames "a"
        // still flashes and no enter has been logged, so hover is not reported while it flashes.
        Host.Wait(1.9f, 150, 115, ui);
        Assert.True(counted.IsFlashing());
        Assert.DoesNotContain("enter a", ui.mEvents);
        // At 66 frames (2.2 s) "a" has stopped and the hover is reported at once, so interactivity
        // came back.
        Host.Wait(0.3f, 150, 115, ui);
        Assert.False(counted.IsFlashing());
        Assert.Contains("enter a", ui.mEvents);
        // With the negative count, "b" is still flashing 5.2 s in.
        Host.Wait(3f, 150, 115, ui);
        Assert.True(endless.IsFlashing());
    }

    [Fact]
    public void Toggle_FlipsOnEachClickReportsItAndDrawsTheMatchingToggleLook()
    {
        RecInterface ui = Ui(Skinned(UiItemInfo.Type.ToggleButton, "sound", 100, 100));
        UiToggleButton toggle = (UiToggleButton)ui.FindItem("sound");

        // The click at (150, 115) falls inside the toggle's 100 x 30 at (100, 100).
        Host.Click(150, 115, ui);
        Assert.False(toggle.mIsUp);
        Assert.Equal(new Rect(100, 100, 100, 30), Host.Draw("tgl_down").rect);
        Host.Click(150, 115, ui);
        Assert.True(toggle.mIsUp);
        Assert.NotNull(Host.Draw("tgl_up"));
        // Each flip raises its own changed event.
        Assert.Equal(2, ui.mEvents.FindAll(e => e == "changed sound").Count);
    }

    [Fact]
    public void Text_DrawsAtItsTextRectInTheStylesHoverColourAndFlashesItsColour()
    {
        UiItemInfo info = Skinned(UiItemInfo.Type.Text, "score", 100, 100);
        info._Text = "Score";
        info._TextRect = new Rect(10, 5, 200, 30);
        RecInterface ui = Ui(info);
        UiText text = (UiText)ui.FindItem("score");

        Host.Frame(0, 0, false, ui);
        GUIDraw drawn = Host.Drawn.Find(d => d.text == "Score");
        // The text rect (10, 5, 200, 30) is placed relative to the item at (100, 100).
        Assert.Equal(new Rect(110, 105, 200, 30), drawn.rect);
        // Black is the skin's normal text colour. Red, on the next frame, is its hover colour once
        // the mouse at (150, 115) is over the text.
        Assert.Equal(new Color(0, 0, 0), drawn.textColor);
        Host.Frame(150, 115, false, ui);
        Assert.Equal(new Color(1, 0, 0), Host.Drawn.Find(d => d.text == "Score").textColor);

        text.SetText("Hi");
        // SetText shows on the next draw, and flashing starts on the hover colour.
        text.StartFlashing(1, 1, false);
        Host.Frame(0, 0, false, ui);
        Assert.Equal(new Color(1, 0, 0), Host.Drawn.Find(d => d.text == "Hi").textColor);
        // 0.5 s later the normal colour is shown.
        Host.Wait(0.5f, 0, 0, ui);
        Assert.Equal(new Color(0, 0, 0), Host.Drawn.Find(d => d.text == "Hi").textColor);
    }

    [Fact]
    public void Text_FlashColourStandsOverTheHoverTintAndStopFlashingRestoresTheRestingColour()
    {
        UiItemInfo info = Skinned(UiItemInfo.Type.Text, "score", 100, 100);
        info._Text = "Score";
        info._TextRect = new Rect(0, 0, 200, 30);
        UiItemInfo quiet = Skinned(UiItemInfo.Type.Text, "quiet", 100, 300);
        quiet._Text = "Quiet";
        quiet._TextRect = info._TextRect;
        // Non-interactive, so it never gets the hover tint.
        quiet._NotInteractive = true;
        RecInterface ui = Ui(info, quiet);

        ((UiText)ui.FindItem("score")).StartFlashing(1, -1, true);
        ((UiText)ui.FindItem("quiet")).StartFlashing(1, -1, false);
        // The mouse is away at (0, 0), so the red drawn for "score" comes from flashing and not
        // from hover.
        Host.Frame(0, 0, false, ui);
        Assert.Equal(new Color(1, 0, 0), Host.Drawn.Find(d => d.text == "Score").textColor);
        ((UiText)ui.FindItem("quiet")).StopFlashing();
        // After StopFlashing, the quiet text draws its resting black even though it was stopped
        // mid-flash.
        Host.Frame(0, 0, false, ui);
        Assert.Equal(new Color(0, 0, 0), Host.Drawn.Find(d => d.text == "Quiet").textColor);
    }

    static RecInterface EditUi()
    {
        UiItemInfo info = Skinned(UiItemInfo.Type.EditBox, "name", 100, 100);
        info._Text = "Player";
        info._TextRect = new Rect(0, 0, 200, 30);
        return Ui(info);
    }

    [Fact]
    public void EditBox_OpensOnClickTakesTypedTextAndReportsItOnReturn()
    {
        RecInterface ui = EditUi();
        UiEditBox edit = (UiEditBox)ui.FindItem("name");

        // A click puts the box into editing, and the next frame draws a TextField holding the
        // current text.
        Host.Click(150, 115, ui);
        Host.Frame(150, 115, false, ui);
        Assert.Contains(Host.Drawn, d => d.kind == "TextField" && d.text == "Player");
        // Typed text lasts one frame and is appended to "Player".
        Input.inputString = " One";
        Host.Frame(150, 115, false, ui);
        // A return key-up ends editing, keeps the text and reports changed. The box then draws as
        // a Button.
        Input.SetKeyUp("return");
        Host.Frame(150, 115, false, ui);

        Assert.Equal("Player One", edit.GetText());
        Assert.Contains("changed name", ui.mEvents);
        Assert.Contains(Host.Drawn, d => d.kind == "Button" && d.text == "Player One");
        // SetText raises no changed event, so the count stays at one.
        edit.SetText("Reset");
        Host.Frame(150, 115, false, ui);
        Assert.Single(ui.mEvents, e => e == "changed name");
    }

    [Fact]
    public void EditBox_ClickOutsideEndsEditingAndReportsOnlyAChangedText()
    {
        RecInterface ui = EditUi();

        Host.Click(150, 115, ui);
        // An x followed by a backspace leaves "Player" as it was.
        Input.inputString = "x\b";
        Host.Frame(150, 115, false, ui);
        // Clicking outside ends editing. Since the text is unchanged, no event is raised, and the
        // box draws as a Button again.
        Host.Click(500, 500, ui);
        Assert.DoesNotContain("changed name", ui.mEvents);
        Assert.Contains(Host.Drawn, d => d.kind == "Button" && d.text == "Player");

        Host.Click(150, 115, ui);
        // This time the text does change, so ending the edit by a click outside reports it.
        Input.inputString = "!";
        Host.Frame(150, 115, false, ui);
        Host.Click(500, 500, ui);
        Assert.Contains("changed name", ui.mEvents);
        Assert.Equal("Player!", ((UiEditBox)ui.FindItem("name")).GetText());
    }

    /// <summary>
    /// Four frames over a length of 1, placed at (100, 100) with priority 0.
    /// </summary>
    static UiAnim2D Anim(RecInterface ui, float[] times)
    {
        UiAnimInfo spin = new UiAnimInfo();
        spin._Length = 1;
        spin._Times = times;
        spin._Bitmaps = new Texture[] { Host.Tex("f0"), Host.Tex("f1"), Host.Tex("f2"), Host.Tex("f3") };
        return ui.AddAnim2D(new UiAnimInfo[] { spin }, 100, 100, 0);
    }

    /// <summary>
    /// Draw 0 is the animation's frame as long as it is the only item drawn.
    /// </summary>
    static string Shown(RecInterface ui, float seconds)
    {
        Host.Wait(seconds, 0, 0, ui);
        return Host.Drawn[0].texture.name;
    }

    [Fact]
    public void Anim2D_StepsFramesAtTheirTimesAndRestsOnTheLast()
    {
        RecInterface ui = Ui();
        // The frames start at 0, 0.5, 0.6 and 0.9 s.
        UiAnim2D anim = Anim(ui, new float[] { 0, 0.5f, 0.6f, 0.9f });

        anim.Play(0, 0, 1);

        // Waits of 9, 8, 4, 8 and 15 frames reach 0.3, 0.567, 0.7, 0.967 and 1.467 s. That gives
        // f0 before 0.5, f1 before 0.6, f2 before 0.9, then f3, which is held after the 1 s
        // length.
        Assert.Equal(new[] { "f0", "f1", "f2", "f3", "f3" },
            new[] { Shown(ui, 0.3f), Shown(ui, 0.25f), Shown(ui, 0.15f), Shown(ui, 0.25f), Shown(ui, 0.5f) });
    }

    [Fact]
    public void Anim2D_SpacesFramesEvenlyWithoutTimesAndLoopsTheGivenTimes()
    {
        RecInterface ui = Ui();
        // With no times, the four frames take equal shares of a pass.
        UiAnim2D anim = Anim(ui, null);

        anim.Play(0, 1, 2);

        // Waits of 6, 12, 9 and 6 frames reach 0.2, 0.6, 0.9 and 1.1 s. The expected frames fit
        // two 0.5 s passes of 0.125 s per frame: f1 at 0.2, f0 at 0.1 into the second pass, f3 at
        // 0.4 into it, and f3 held once both passes end at 1 s.
        Assert.Equal(new[] { "f1", "f0", "f3", "f3" },
            new[] { Shown(ui, 0.2f), Shown(ui, 0.4f), Shown(ui, 0.3f), Shown(ui, 0.2f) });

        // A zero length can't loop: it rests on the last frame at once.
        UiAnimInfo still = new UiAnimInfo();
        still._Bitmaps = new Texture[] { Host.Tex("s0"), Host.Tex("s1") };
        ui.AddAnim2D(new UiAnimInfo[] { still }, 100, 100, 0).Play(0, 2, 1);
        // The frame runs on a task with a 5 s limit, so a frame that never returns fails the check
        // instead of hanging the run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Host.Frame(0, 0, false, ui)).Wait(5000));
        Assert.NotNull(Host.Draw("s1"));
    }

    [Fact]
    public void Effects_MoveScaleAndBlendOverTimeThenTellTheInterface()
    {
        RecInterface ui = Ui(Host.Info(UiItemInfo.Type.Item, "box", 0, 0, Host.Tex("box")));
        UiItem box = ui.FindItem("box");
        Color red = new Color(1, 0, 0);

        // All three effects last 1 s and start on the same frame.
        box.MoveTo(new Vector3(100, 50), 1);
        box.ScaleTo(Vector3.one, new Vector3(2, 2), 1);
        box.ColorBlendTo(Color.white, red, 1);
        // After 15 frames, halfway, x is 50, the scale is 1.5, and green, going from 1 to 0, is at
        // 0.5.
        Host.Wait(0.5f, 0, 0, ui);
        Assert.InRange(box.GetPosition(false).x, 49, 51);
        Assert.InRange(box.GetScale().y, 1.49f, 1.51f);
        Assert.InRange(box.GetBlendColor().g, 0.49f, 0.51f);
        // 1.1 s in all passes the end, and each effect lands exactly on its target.
        Host.Wait(0.6f, 0, 0, ui);

        Assert.Equal(new Vector2(100, 50), box.GetPosition(false));
        Assert.Equal(new Vector2(2, 2), box.GetScale());
        Assert.Equal(red, box.GetBlendColor());
        // All three end on one frame, and they report scale, then move, then blend, not in the
        // order they were started.
        Assert.Equal(new[] { "scaled box", "moved box", "blended box" }, ui.mEvents);
    }

    [Fact]
    public void Geometry_ScaleClipCentreAndPositionsChangeWhereTheItemDraws()
    {
        RecInterface ui = Ui(Host.Info(UiItemInfo.Type.Item, "pic", 100, 100, Host.Tex("pic", 100, 40)));
        UiItem pic = ui.FindItem("pic");

        // 100 x 40 scaled by (2, 0.5) gives 200 x 20, still anchored at (100, 100).
        pic.SetScale(2, 0.5f);
        Host.Frame(0, 0, false, ui);
        Assert.Equal(new Rect(100, 100, 200, 20), Host.Draw("pic").rect);
        pic.SetScaleInPixels(50, 80);
        // With centre registration the position is the middle: 200 − 50/2 = 175 and 200 − 80/2 =
        // 160.
        pic.SetCenterReg(true);
        pic.SetPosition(200, 200);
        Host.Frame(0, 0, false, ui);
        Assert.Equal(new Rect(175, 160, 50, 80), Host.Draw("pic").rect);

        pic.SetCenterReg(false);
        pic.SetScale(1, 1);
        // With the scale back to 1 and a 50 x 40 sub-rect, only that part is drawn, at 50 x 40.
        pic.SetSubRect(new Rect(10, 0, 50, 40));
        pic.SetPosition(300, 200, true);
        Host.Frame(0, 0, false, ui);
        Assert.Equal(new Rect(300, 200, 50, 40), Host.Draw("pic").rect);
        // For x, 320 − 300 = 20, plus the sub-rect's 10, gives 30. For y, 10 down from the top of
        // the 40-high bitmap is 30 counted from its bottom.
        Assert.Equal(new Vector2(30, 30), pic.ScreenToBitMapPos(new Vector2(320, 210)));

        pic.SetTexture(Host.Tex("small", 20, 20));
        // While attached, the item follows the mouse plus the (5, 5) offset.
        pic.AttachToCursor(5, 5);
        Host.Frame(400, 300, false, ui);
        Assert.Equal(new Vector2(405, 305), pic.GetPosition(false));
        Assert.Equal("DrawTexture", Host.Draw("small").kind);
        pic.DetachFromCursor();
        Host.Frame(10, 10, false, ui);
        // Detaching leaves the item where it last was, and the later mouse move does not carry it.
        Assert.Equal(new Vector2(405, 305), pic.GetPosition(false));

        UiButton hotspot = ui.AddButton(new Rect(0, 0, 50, 20), 1);
        // A texture-less hotspot made visible is drawn as a Box labelled "Hit Spot" over its rect.
        hotspot.SetHotSpotVisible(true);
        Host.Frame(0, 0, false, ui);
        Assert.Contains(Host.Drawn, d => d.kind == "Box" && d.text == "Hit Spot" && d.rect.Equals(new Rect(0, 0, 50, 20)));
    }

    [Fact]
    public void Children_AreKeptByPriorityAndDrawnAndClickedRelativeToTheirParent()
    {
        RecInterface ui = Ui(Host.Info(UiItemInfo.Type.Item, "parent", 100, 100, Host.Tex("parent", 200, 200)));
        UiItem parent = ui.FindItem("parent");
        // Placed at (10, 10) relative to the parent, with priority 50.
        UiButton c1 = new UiButton(ui, Host.Tex("c1", 20, 20), 10, 10, 50);

        parent.AddChildItem(c1);
        // Appended after c1, so it gets 10 below, which is 40.
        UiItem c2 = parent.AppendChildItem(new UiButton(ui, Host.Tex("c2", 20, 20), 40, 10, 0));
        // Inserted at index 0 before c1, so it gets 10 above, which is 60, and c1 moves to index
        // 1.
        parent.InsertChildItemAt(new UiButton(ui, Host.Tex("c0", 20, 20), 70, 10, 0), 0);
        Assert.Equal(40, c2.GetPriority());
        Assert.Equal(60, parent.FindChildItem("c0").GetPriority());
        Assert.Equal(1, parent.FindChildItemIndex(c1));
        // The interface's FindItem reaches children too.
        Assert.Same(c1, ui.FindItem("c1"));

        // (115, 115) lands in c1, which is drawn at (100 + 10, 100 + 10) and is 20 x 20.
        Host.Click(115, 115, ui);
        Assert.Equal(new Rect(110, 110, 20, 20), Host.Draw("c1").rect);
        Assert.Contains("clicked c1", ui.mEvents);
        // Each point is 5 right of its child's left edge and 5 down from its top, which is 15 up
        // from the bottom of the 20-high bitmap.
        Assert.Equal(new Vector2(5, 15), c1.ScreenToBitMapPos(new Vector2(115, 115)));
        Assert.Equal(new Vector2(5, 15), c2.ScreenToBitMapPos(new Vector2(145, 115)));
        Assert.Equal(new Vector2(5, 15), parent.FindChildItem("c0").ScreenToBitMapPos(new Vector2(175, 115)));
        // Hiding the parent stops its children taking clicks.
        parent.SetVisibility(false);
        Host.Click(115, 115, ui);
        Assert.Single(ui.mEvents, e => e == "clicked c1");

        Assert.True(parent.RemoveChildItem(c2));
        // Three children less the removed one leaves two.
        Assert.Equal(2, parent.GetNumChildren());
        parent.ClearChildItems();
        Assert.Equal(0, parent.GetNumChildren());
    }

    [Fact]
    public void Rotation_TurnsTheDrawingAndTheHitTestAboutThePivot()
    {
        UiItemInfo item = Host.Info(UiItemInfo.Type.Item, "turned", 100, 100, Host.Tex("turned", 100, 40));
        // A quarter turn on the inspector entry. The button gets the same turn later through
        // SetRotation.
        item._RotateAngle = 90;
        RecInterface ui = Host.Ui<RecInterface>(item, Host.Info(UiItemInfo.Type.Button, "button", 300, 100, Host.Tex("button", 100, 40)));
        // The interface at (300, 200) of an 800 x 600 virtual screen shown on 1600 x 1200 pixels.
        ui._Pos = new Vector2(300, 200);
        Screen.width = 1600;
        Screen.height = 1200;
        Host.Start(ui);
        ui.FindItem("button").SetRotation(90, 0, 0);

        // (960, 640) halves to (480, 320), inside where the item would lie unturned: x 400 to 500,
        // y 300 to 340. The button's point is 200 further right, and neither point is clicked.
        Host.Click(960, 640, ui);
        Host.Click(1360, 640, ui);
        Assert.Empty(ui.mEvents.FindAll(e => e.StartsWith("clicked")));
        // (760, 700) halves to (380, 350), inside the turned rect of x 360 to 400 and y 300 to
        // 400.
        Host.Click(760, 700, ui);
        Host.Click(1160, 700, ui);

        // The turned rect fits a quarter turn about the item's top-left corner (400, 300), doubled
        // to (720, 600, 80, 200). Near allows for the small error the rotation leaves.
        Host.Near(new Rect(720, 600, 80, 200), Host.Draw("turned").rect);
        // The button's rect is the same shape 200 virtual pixels to the right: 1120 = 2 × 560.
        Host.Near(new Rect(1120, 600, 80, 200), Host.Draw("button").rect);
        Assert.Equal(new[] { "clicked turned", "clicked button" }, ui.mEvents.FindAll(e => e.StartsWith("clicked")));
    }

    [Fact]
    public void ClickMask_IgnoresClicksOnPixelsOfLowAlpha()
    {
        Texture2D mask = new Texture2D(10, 4);
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                // Rows 0 and 1 are opaque, and rows 2 and 3 are clear.
                mask.SetPixel(x, y, new Color(1, 1, 1, y < 2 ? 1 : 0));
            }
        }
        UiItemInfo info = Host.Info(UiItemInfo.Type.Button, "masked", 100, 100, Host.Tex("masked", 100, 40));
        // Each pixel of the 10 x 4 mask covers 10 x 10 of the 100 x 40 button.
        info._ClickMask = mask;
        RecInterface ui = Ui(info);

        // y 105 is 35 up from the button's bottom, which is mask row 3, clear, so there is no
        // click.
        Host.Click(150, 105, ui);
        Assert.DoesNotContain("clicked masked", ui.mEvents);
        // y 135 is 5 up from the bottom, which is mask row 0, opaque, so the button is clicked.
        Host.Click(150, 135, ui);
        Assert.Contains("clicked masked", ui.mEvents);
    }

    [Fact]
    public void Item3D_PinsItsObjectFacingTheCameraAndIsHitByRayCast()
    {
        RecInterface ui = Ui();
        GameObject template = new GameObject("cube");
        template.layer = 9;
        template.transform.position = new Vector3(50, 50, 50);
        // Made from the template at (400, 300) with a 2 x 2 scale, the name "cube3d" and priority
        // 1.
        UiItem3D item = ui.AddItem3D(template.transform, 400, 300, 2, 2, "cube3d", 1);
        item.SetName("cube3d");
        // The checks use the object the item holds, not the template.
        Transform cube = item.GetGameObject().transform;

        // A frame with the mouse away, so the click's held frame is the first to hover.
        Host.Frame(100, 100, false, ui);
        Host.Click(400, 300, ui);
        // The screen centre (400, 300) puts the object at x = y = 0, and the 2 x 2 scale applies
        // on all three axes.
        Assert.Equal(new Vector3(0, 0, 2), cube.position);
        Assert.Equal(new Vector3(2, 2, 2), cube.localScale);
        // Its forward points along −z.
        Assert.InRange(cube.forward.z, -1.0001f, -0.9999f);
        // On the held frame the press is logged before the hover enter, and the release then
        // clicks.
        Assert.Equal(new[] { "down cube3d", "enter cube3d", "clicked cube3d" }, ui.mEvents);

        item.SetVisibility(false);
        // Hiding moves the object to layer 30, and showing restores the template's layer 9.
        Assert.Equal(30, cube.gameObject.layer);
        item.SetVisibility(true);
        Assert.Equal(9, cube.gameObject.layer);
        // A null transform logs an error naming the 3D object resource.
        Assert.Contains("3D UiItem missing 3D object resource.", Host.Log(() => ui.AddItem((Transform)null, 100, 100, 4)));
    }
}
