/*
 * A text item drawn as a button, or as a label when it is not interactive or follows the cursor.
 * It uses a Button style whose normal text colour carries the hover and flash tints. Update picks
 * the hover or resting colour unless a flash is running. During a flash, UpdateFlashState
 * alternates the hover and resting colours instead of textures. OnGUI writes the chosen colour
 * into the style only for its own draw.
 */
using UnityEngine;

public class UiText : UiButton
{
    protected string mText;
    Color mTextColor;
    /// <summary>
    /// The style's text colour at construction. It is restored after each draw and when a flash
    /// ends.
    /// </summary>
    Color mOldNormalColor;
    GUIStyle mButtonStyle;
    Rect mTextRect;

    public UiText(UiInterface u3dinterface, UiItemInfo uidata)
        : this(u3dinterface, uidata._Skin, uidata._Text, uidata._Pos.x, uidata._Pos.y, uidata._TextRect, uidata._Priority)
    {
        SetData(uidata);
    }

    /// <summary>
    /// Sized by the text rect and drawn with the skin's shared Button style (a new style without a
    /// skin), whose normal text colour is the resting colour.
    /// </summary>
    public UiText(UiInterface u3dinterface, GUISkin iskin, string text, float px, float py, Rect textRect, int priority)
        : base(u3dinterface, iskin, px, py, priority)
    {
        mText = text;
        mTextRect = textRect;
        mWidth = textRect.width;
        mHeight = textRect.height;
        UpdateRect();
        if (mSkin != null)
        {
            mButtonStyle = mSkin.GetStyle("Button");
        }
        else
        {
            mButtonStyle = new GUIStyle();
        }
        mOldNormalColor = mButtonStyle.normal.textColor;
        mTextColor = mOldNormalColor;
        // Positioned again because the base constructor's SetPosition ran before mTextRect was
        // set, when the text offset was still zero.
        SetPosition(px, py);
    }

    /// <summary>
    /// Shifts the rect, not the position, by the text rect's origin, after any centring.
    /// </summary>
    public override void SetPosition(float px, float py, bool isGlobal)
    {
        base.SetPosition(px, py, isGlobal);
        mRect.x += this.mTextRect.x;
        mRect.y += this.mTextRect.y;
    }

    public virtual string GetText()
    {
        return mText;
    }

    public virtual void SetText(string txt)
    {
        mText = txt;
    }

    public override void StopFlashing()
    {
        if (mFlashLoopTimer > 0)
        {
            mButtonStyle.normal.textColor = mOldNormalColor;
            mTextColor = mOldNormalColor;
            base.StopFlashing();
        }
    }

    /// <summary>
    /// Replaces the base texture swap, so the texture stays as it was. With no skin, StartFlashing
    /// refuses before reaching here.
    /// </summary>
    public override void UpdateFlashState()
    {
        if (mFlashStateHL)
        {
            mTextColor = mButtonStyle.hover.textColor;
        }
        else
        {
            mTextColor = mOldNormalColor;
        }
    }

    public override void Update()
    {
        base.Update();

        // Hover tinting runs after base.Update, so it is skipped while flashing to let the flash
        // colour stand.
        if (!(mNotInteractive || mInterface._NotInteractive) && !IsFlashing())
        {
            if (mInterface.GetMouseOverItem() == this)
            {
                mTextColor = mButtonStyle.hover.textColor;
            }
            else
            {
                mTextColor = mOldNormalColor;
            }
        }
    }

    public override void OnGUI()
    {
        // Unlike UiButton.OnGUI, this neither rotates, clips nor draws children.
        if (mInterface == null || !mVisible)
        {
            return;
        }
        GUI.contentColor = mBlendColor;
        GUI.backgroundColor = mBlendColor;
        GUI.skin = mSkin;

        if (mControlName.Length > 0)
        {
            GUI.SetNextControlName(mControlName);
        }

        bool interactive = !mNotInteractive && !mInterface._NotInteractive;
        // The style may be the skin's shared Button style, so the tint is set just for this draw
        // and undone afterwards.
        mButtonStyle.normal.textColor = mTextColor;
        if (!interactive || mAttachToCursor)
        {
            GUI.Label(mRect, mText, mButtonStyle);
        }
        else
        {
            GUI.Button(mRect, mText, mButtonStyle);
        }

        mButtonStyle.normal.textColor = mOldNormalColor;
        GUI.contentColor = Color.white;
        GUI.backgroundColor = Color.white;
    }

}
