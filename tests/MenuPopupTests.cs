/*
 * Tests check how a menu and a popup behave when added as components to the GameObject of a parent
 * interface built through Host. The menu's tab selects it, its prev and next buttons scroll it by
 * a cell or a page, and a click inside it selects an item. The popup opens from a parent item and
 * disables the parent while open, directly or after a slide. Each test builds the parent, adds the
 * component, starts both, and then drives clicks, frames or waits before asserting on drawn rects
 * and recorded click events.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Menus and popups on the parent interface's GameObject.
public class MenuPopupTests
{
    class RecPopup : UiPopup
    {
        /// <summary>
        /// Names of clicked items in order, recorded before the base handling runs so that tests
        /// can assert which popup buttons took a click.
        /// </summary>
        public List<string> mEvents = new List<string>();
        public override void ProcessClicked(UiItem item) { mEvents.Add("clicked " + item.GetName()); base.ProcessClicked(item); }
    }

    // A parent with tab, prev and next buttons on top, and a one-row menu of 64-pixel cells
    // below them showing two cells.
    static UiMenu Menu(RecInterface ui, int count, bool pageFlip)
    {
        UiMenu menu = ui.gameObject.AddComponent<UiMenu>();
        menu._ParentInterfaceName = "RecInterface";
        menu._ParentBtnName = "tab";
        menu._ScrollPrevBtnName = "prev";
        menu._ScrollNextBtnName = "next";
        menu._PageFlip = pageFlip;
        // The count sets how many items the menu holds, one 64-pixel texture each.
        menu._BitmapList = new Texture[count];
        for (int i = 0; i < count; i++)
        {
            menu._BitmapList[i] = Host.Tex("i" + i, 64, 64);
        }
        menu._ItemInfo = new UiItemInfo[0];
        // A menu 128 wide with 64-wide cells shows two cells at y 100, which are x 0 and x 64.
        menu._MenuRect = new Rect(0, 100, 128, 64);
        menu._ItemRect = new Rect(0, 0, 64, 64);
        menu._NumRowOrCol = 1;
        return menu;
    }

    static RecInterface Parent()
    {
        return Host.Ui<RecInterface>(Host.Info(UiItemInfo.Type.Button, "tab", 0, 0, Host.Tex("tab")),
            Host.Info(UiItemInfo.Type.Button, "prev", 100, 0, Host.Tex("prev")),
            Host.Info(UiItemInfo.Type.Button, "next", 200, 0, Host.Tex("next")));
    }

    // The menu selected through its tab.
    static UiMenu Selected(RecInterface ui, int count, bool pageFlip)
    {
        UiMenu menu = Menu(ui, count, pageFlip);
        Host.Start(ui, menu);
        // The click lands on the tab, which sits at the parent's origin, and selects the menu.
        Host.Click(50, 20, ui);
        return menu;
    }

    [Fact]
    public void Menu_TabSelectsItScrollButtonsMoveItAndAClickSelectsAnItem()
    {
        RecInterface ui = Parent();
        UiMenu menu = Menu(ui, 5, false);
        menu._SelectedTexture = Host.Tex("selected", 64, 64);
        menu._HighlightTexture = Host.Tex("highlight", 64, 64);
        menu._ClickSkin = Host.Skin();
        Host.Start(ui, menu);

        // Selecting through the tab disables the tab itself, so it cannot be selected a second
        // time.
        Host.Click(50, 20, ui);
        Assert.True(menu._Visible);
        Assert.Same(menu, ui.GetSelectedMenu());
        Assert.True(ui.FindItem("tab").IsDisabled());
        Host.Frame(0, 300, false, ui);
        Assert.Equal(new Rect(0, 100, 64, 64), Host.Draw("i0").rect);
        Assert.Equal(new Rect(64, 100, 64, 64), Host.Draw("i1").rect);
        // Only the first two of the five items fit, so i2 is not drawn.
        Assert.Null(Host.Draw("i2"));
        Assert.Contains(Host.Drawn, d => d.kind == "Button" && d.texture != null && d.texture.name == "btn_normal" && d.rect.Equals(new Rect(64, 100, 64, 64)));

        // A click at x 250 hits next (x 200), which moves the top from i0 to i1.
        Host.Click(250, 20, ui);
        Host.Frame(96, 132, false, ui);
        Assert.Equal("i1", menu.GetTopItem().GetName());
        // After that scroll, item 1 occupies the first cell, so its rect starts at x 0.
        Assert.Equal(new Rect(0, 100, 64, 64), menu.GetMenuItemRect(1));
        Assert.Equal(new Rect(64, 100, 64, 64), Host.Draw("highlight").rect);

        // Point (96, 132) is in the second visible cell, and with i1 at the top that cell holds
        // i2.
        Host.Click(96, 132, ui);
        Host.Frame(0, 300, false, ui);
        Assert.Equal("i2", menu.GetSelectedItem().GetName());
        Assert.Contains("clicked i2", ui.mEvents);
        Assert.Equal(new Rect(64, 100, 64, 64), Host.Draw("selected").rect);

        // Adding an item must not hide a menu that is already showing.
        menu.AddItem(new GameObject("cube").transform, 0, 0, 0);
        Assert.True(menu._Visible);

        // Disabling the parent and making it non-interactive carry over to the menu.
        ui.SetDisabled(true);
        ui.SetInteractive(false);
        Assert.True(menu._Disabled);
        Assert.True(menu._NotInteractive);
    }

    [Fact]
    public void Scroll_MovesByACellUntilTheLastItemsShow()
    {
        RecInterface ui = Parent();
        UiMenu menu = Selected(ui, 5, false);
        Host.Frame(0, 300, false, ui);
        // At the start, prev is disabled because nothing lies before i0.
        Assert.True(ui.FindItem("prev").IsDisabled());

        for (int i = 0; i < 5; i++)
        {
            Host.Click(250, 20, ui);
        }
        // With 5 items and 2 visible cells, the top stops at index 5 - 2 = 3, so extra next clicks
        // are ignored and next is disabled.
        Assert.Equal("i3", menu.GetTopItem().GetName());
        Assert.True(ui.FindItem("next").IsDisabled());
        for (int i = 0; i < 5; i++)
        {
            // Clicks at x 150 hit prev (x 100) and scroll back until i0 is at the top.
            Host.Click(150, 20, ui);
        }
        Assert.Equal("i0", menu.GetTopItem().GetName());
    }

    [Fact]
    public void Scroll_WithPageFlipMovesByAPage()
    {
        RecInterface ui = Parent();
        UiMenu menu = Selected(ui, 5, true);

        // With page flip on, one next click moves the top by the two visible cells, from i0 to i2.
        Host.Click(250, 20, ui);
        Assert.Equal("i2", menu.GetTopItem().GetName());
        Host.Click(250, 20, ui);
        // The second of these clicks reaches i4, and the third leaves it at i4.
        Host.Click(250, 20, ui);
        Assert.Equal("i4", menu.GetTopItem().GetName());
        Host.Click(150, 20, ui);
        Assert.Equal("i2", menu.GetTopItem().GetName());
    }

    [Fact]
    public void ScrollButtons_HideWhenEveryItemFits()
    {
        RecInterface ui = Parent();
        Selected(ui, 2, false);
        Host.Frame(0, 300, false, ui);

        // With 2 items and 2 cells everything fits, so neither scroll button is drawn.
        Assert.Null(Host.Draw("prev"));
        Assert.Null(Host.Draw("next"));
    }

    // A parent at (40, 30) whose open item sits at its origin, and a popup at (300, 200).
    static RecPopup Popup(RecInterface ui)
    {
        // A parent at (40, 30) puts the open button's origin at screen (40, 30), so a click at
        // (90, 50) falls 50 right and 20 down inside it.
        ui._Pos = new Vector2(40, 30);
        RecPopup popup = ui.gameObject.AddComponent<RecPopup>();
        popup._ParentInterfaceName = "RecInterface";
        popup._OpenBtnName = "open";
        popup._Pos = new Vector2(300, 200);
        popup._ScreenHorRes = 800;
        popup._ScreenVerRes = 600;
        popup._ItemInfo = new UiItemInfo[] { Host.Info(UiItemInfo.Type.Button, "ok", 0, 0, Host.Tex("ok")) };
        return popup;
    }

    [Fact]
    public void Popup_OpensFromItsItemDisablingTheParentAndShowFalseGivesItBack()
    {
        RecInterface ui = Host.Ui<RecInterface>(Host.Info(UiItemInfo.Type.Button, "open", 0, 0, Host.Tex("open")),
            Host.Info(UiItemInfo.Type.Button, "other", 0, 100, Host.Tex("other")));
        RecPopup popup = Popup(ui);
        Host.Start(ui, popup);
        Assert.False(popup._Visible);

        Host.Click(90, 50, ui, popup);
        Assert.True(popup._Visible);
        Assert.True(ui._Disabled);
        // The ok button is drawn at the popup's position with a 100 by 40 size.
        Assert.Equal(new Rect(300, 200, 100, 40), Host.Draw("ok").rect);
        // Point (90, 150) hits "other" at parent (0, 100), but the parent is disabled while the
        // popup is open, so only ok's click at (350, 220) is recorded.
        Host.Click(90, 150, ui, popup);
        Host.Click(350, 220, ui, popup);
        Assert.Equal(new[] { "clicked ok" }, popup.mEvents);
        Assert.DoesNotContain("clicked other", ui.mEvents);

        popup.Show(false);
        // Once Show(false) has run, the parent takes clicks again and "other" is recorded.
        Host.Click(90, 150, ui, popup);
        Assert.False(popup._Visible);
        Assert.Null(Host.Draw("ok"));
        Assert.Contains("clicked other", ui.mEvents);
    }

    [Fact]
    public void Popup_StillOpensFromItsItemAfterTheRRefresh()
    {
        RecInterface ui = Host.Ui<RecInterface>(Host.Info(UiItemInfo.Type.Button, "open", 0, 0, Host.Tex("open")));
        RecPopup popup = Popup(ui);
        Host.Start(ui, popup);

        // A key release of "r" is processed for one frame before the open button is clicked.
        Input.SetKeyUp("r");
        Host.Frame(0, 0, false, ui, popup);
        Host.Click(90, 50, ui, popup);
        Assert.True(popup._Visible);
    }

    [Fact]
    public void Popup_SlidesInEnabledAndSlidesOutGivingTheParentBack()
    {
        RecInterface ui = Host.Ui<RecInterface>(Host.Info(UiItemInfo.Type.Button, "open", 0, 0, Host.Tex("open")));
        RecPopup popup = Popup(ui);
        popup._SlideDuration = 0.3f;
        popup._SlideOutPos = new Vector2(300, 600);
        popup._SlideInPos = new Vector2(300, 200);
        Host.Start(ui, popup);

        Host.Click(90, 50, ui, popup);
        // Waiting 0.4 seconds outlasts the 0.3-second slide, so the popup has arrived and is
        // enabled.
        Host.Wait(0.4f, 0, 0, ui, popup);
        Assert.False(popup._Disabled);
        Host.Click(350, 220, ui, popup);
        Assert.Equal(new[] { "clicked ok" }, popup.mEvents);

        popup.Show(false);
        // The slide out also has to finish before the popup hides and the parent is enabled again.
        Host.Wait(0.4f, 0, 0, ui, popup);
        Assert.False(popup._Visible);
        Assert.False(ui._Disabled);
    }
}
