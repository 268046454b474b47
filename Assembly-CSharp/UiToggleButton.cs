/*
 * A button with up and down states taken from the skin's Toggle style; a click flips the state and
 * reports the change to the interface. SetStateUp writes the state's textures into mForceStyle,
 * which UiButton.OnGUI uses for interactive skin buttons.
 */
using UnityEngine;

public class UiToggleButton: UiButton
{
    protected Texture2D mUpTexture;
    protected Texture2D mDnTexture;
    protected Texture2D mHLUpTexture;
    protected Texture2D mHLDnTexture;

    public bool mIsUp = true;

    public UiToggleButton(UiInterface u3dinterface, UiItemInfo uidata)
        : this(u3dinterface, uidata._Skin, uidata._Pos.x, uidata._Pos.y, uidata._Priority)
    {
        SetData(uidata);
    }

    public UiToggleButton(UiInterface u3dinterface, GUISkin iskin, float px, float py, int priority)
        : base(u3dinterface, iskin, px, py, priority)
    {
        if (mSkin != null)
        {
            GUIStyle style = mSkin.GetStyle("Toggle");
            // This is the skin's Toggle style object itself, so state changes write into the
            // shared style.
            mForceStyle = style;
            mUpTexture = style.normal.background;
            mDnTexture = style.active.background;
            mHLUpTexture = style.hover.background;
            // Highlighted, a down button keeps its down texture.
            mHLDnTexture = style.active.background;
        }
        UpdateRect();
    }

    public void SetStateUp(bool isup)
    {
        mIsUp = isup;
        if (mSkin != null)
        {
            if (mIsUp)
            {
                mForceStyle.normal.background = mUpTexture;
                mForceStyle.hover.background = mHLUpTexture;
            }
            else
            {
                mForceStyle.normal.background = mDnTexture;
                mForceStyle.hover.background = mHLDnTexture;
            }
        }
    }

    public override void ProcessClicked()
    {
        SetStateUp(!mIsUp);
        mInterface.ProcessChanged(this);
    }

    public override void OnGUI()
    {
        // The state is set only for this draw. The shared style then goes back to up so that other
        // toggles of the skin start from it. mIsUp is saved and put back because SetStateUp(true)
        // overwrites it.
        SetStateUp(mIsUp);
        base.OnGUI();
        bool t = mIsUp;
        SetStateUp(true);
        mIsUp = t;
    }
}
