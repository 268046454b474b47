using UnityEngine;
using Xunit;

// The shared cursor manager and an interface's own cursor.
public class CursorTests
{
    /// <summary>
    /// Cursors are registered on the static manager, so each test starts it and adds "arrow" with
    /// hot spot 0, 0 as the cursor to fall back to.
    /// </summary>
    static UiCursorManager Manager()
    {
        UiCursorManager cursors = Host.Ui<UiCursorManager>();
        Host.Start(cursors);
        UiCursorManager.AddTextureCursor("arrow", Host.Tex("arrow", 16, 16), 0, 0, false);
        return cursors;
    }

    [Fact]
    public void CursorManager_SwapsTextureCursorsThatFollowTheMouse()
    {
        UiCursorManager cursors = Manager();
        UiItem hand = UiCursorManager.AddTextureCursor("hand", Host.Tex("hand", 16, 16), -4, -2, false);
        Assert.Same(hand, UiCursorManager.FindCursorItem("hand"));

        UiCursorManager.SetCursor("arrow", true);
        Host.Frame(200, 150, false, cursors);
        Assert.Equal("arrow", UiCursorManager.GetCursorName());
        Assert.False(Screen.showCursor);
        // The texture cursor replaces the hidden system cursor and is drawn at the mouse, less a
        // hot spot of 0, 0.
        Assert.Equal(new Rect(200, 150, 16, 16), Host.Draw("arrow").rect);
        Assert.Null(Host.Draw("hand"));

        Assert.Equal("arrow", UiCursorManager.SaveAndSetCursor("hand", true));
        Host.Frame(200, 150, false, cursors);
        Assert.Same(hand, UiCursorManager.GetCursorItem());
        // The hot spot -4, -2 shifts the drawing: (200 - 4, 150 - 2) = (196, 148).
        Assert.Equal(new Rect(196, 148, 16, 16), Host.Draw("hand").rect);
        UiCursorManager.RestoreCursor("arrow");
        Assert.Equal("arrow", UiCursorManager.GetCursorName());

        UiCursorManager.RemoveTextureCursor(hand);
        Assert.Null(UiCursorManager.FindCursorItem("hand"));
        // Disabling drops the current manager and shows the system cursor; enabling brings back
        // the last name set.
        Host.Run("OnDisable", cursors);
        Assert.Null(UiCursorManager.GetCurCursorManager());
        Assert.True(Screen.showCursor);
        Assert.Equal("", UiCursorManager.GetCursorName());
        Host.Run("OnEnable", cursors);
        Assert.Equal("arrow", UiCursorManager.GetCursorName());
        Assert.False(Screen.showCursor);
        // Leaves no current manager behind for the other tests.
        Host.Run("OnDisable", cursors);
    }

    [Fact]
    public void CursorManager_RestoresOnlyWhatNothingReplacedAndShowsTheSystemCursorForUnknownOrRemovedOnes()
    {
        UiCursorManager cursors = Manager();
        UiCursorManager.AddTextureCursor("hand", Host.Tex("hand", 16, 16), 0, 0, false);
        UiCursorManager.SetCursor("arrow", true);

        string saved = UiCursorManager.SaveAndSetCursor("hand", true);
        UiCursorManager.SetCursor("hand", true);
        // A SetCursor after the save counts as a replacement even with the same name, so restoring
        // "arrow" does nothing.
        UiCursorManager.RestoreCursor(saved);
        Assert.Equal("hand", UiCursorManager.GetCursorName());
        UiCursorManager.RemoveTextureCursor(UiCursorManager.GetCursorItem());
        Assert.Equal("", UiCursorManager.GetCursorName());
        Assert.True(Screen.showCursor);
        UiCursorManager.SetCursor("arrow", true);

        // An unknown name logs, sets no item and falls back to the system cursor.
        string log = Host.Log(() => UiCursorManager.SetCursor("missing", true));
        Assert.Contains("Cursor [missing] doesn't exist!", log);
        Assert.Null(UiCursorManager.GetCursorItem());
        Assert.True(Screen.showCursor);
        Host.Run("OnDisable", cursors);
    }

    [Fact]
    public void InterfaceCursor_DrawsAtTheMouseLessItsHotSpot()
    {
        RecInterface ui = Host.Ui<RecInterface>();
        Host.Start(ui);
        UiCursor pointer = new UiCursor(Host.Tex("pointer", 16, 16), 16, 16, 0, 0);
        // The offset is taken from the mouse: (200 - 4, 150 - 2) = (196, 148).
        pointer.mRegOffset = new Vector2(4, 2);

        ui.SetCursor(pointer);
        Host.Frame(200, 150, false, ui);
        Assert.False(Screen.showCursor);
        Assert.Equal(new Rect(196, 148, 16, 16), Host.Draw("pointer").rect);

        ui.SetCursor(Host.Tex("cross", 8, 8), 8, 8, 0, 0);
        Host.Frame(300, 100, false, ui);
        Assert.Equal(new Rect(300, 100, 8, 8), Host.Draw("cross").rect);
    }
}
