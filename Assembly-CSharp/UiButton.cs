/*
 * A clickable GUI item drawn from its own texture or from a skin's Button style. It can also flash
 * by alternating the skin's hover and normal backgrounds. StartFlashing saves the texture and
 * interactivity, Update counts down half-periods and flips the highlight through UpdateFlashState,
 * and StopFlashing puts the saved values back. While flashing, mTexture holds a skin background,
 * so OnGUI takes its texture path rather than its skin path. OnGUI draws the button, resets the
 * GUI colours and enabled flag, and then renders the children under the same rotation matrix.
 */
using UnityEngine;

public class UiButton : UiItem
{
    protected GUISkin mSkin;
    /// <summary>
    /// Number of highlight flips left. A negative value never reaches the stop branch in Update, so
    /// the flash runs until StopFlashing is called.
    /// </summary>
    protected int mFlashLoopTimes;

    protected float mFlashLoopInterval = 0.5f;
    /// <summary>
    /// Seconds left in the current half-period. A value above zero is what marks the button as
    /// flashing.
    /// </summary>
    protected float mFlashLoopTimer;

    protected bool mOldNotInteractive;
    protected bool mFlashStateHL;

    private Texture2D mNormalStyleTexture;
    private Texture mOldTexture;

    protected GUIStyle mForceStyle;

    public UiButton(UiInterface u3dinterface, Texture itexture, float px, float py, int priority)
        : base(u3dinterface, itexture, px, py, priority)
    {

    }

    public UiButton(UiInterface u3dinterface, Rect brect, int priority)
        : base(u3dinterface, brect, priority)
    {

    }


    /// <summary>
    /// Without a skin, or when the Button style has no normal background, width and height stay
    /// zero, so the rect has no size.
    /// </summary>
    public UiButton(UiInterface u3dinterface, GUISkin iskin, float px, float py, int priority)
        : base(u3dinterface, px, py, priority)
    {
        mSkin = iskin;
        if (mSkin != null)
        {
            GUIStyle style = mSkin.GetStyle("Button");
            if (style.normal.background != null)
            {
                mNormalStyleTexture = style.normal.background;
                mWidth = mNormalStyleTexture.width;
                mHeight = mNormalStyleTexture.height;
            }
        }
        UpdateRect();
    }

    public GUISkin GetSkin()
    {
        return mSkin;
    }

    public virtual void StartFlashing(float interval, int looptimes, bool interactive)
    {
        if (mSkin == null)
        {
            Debug.LogError("Flashing button [" + mControlName + "]need to have a skin");
            return;
        }
        // Each half of the interval shows one state. Example: interval 1 and looptimes 2 give 0.5
        // s half-periods and 5 flips: highlight first, then normal, highlight, normal, highlight,
        // normal, and the next expiry stops after 3 s. A negative looptimes gives a negative
        // count.
        mFlashLoopInterval = interval * 0.5f;
        mFlashLoopTimer = mFlashLoopInterval;
        mFlashLoopTimes = (looptimes * 2) + 1;

        // For a skin button mTexture is normally null, so restoring it later returns OnGUI to the
        // skin path.
        mOldTexture = mTexture;
        mOldNotInteractive = mNotInteractive;

        SetInteractive(interactive);
        mFlashStateHL = true;
        UpdateFlashState();
    }

    public virtual void StopFlashing()
    {
        // Acts only while flashing, so repeated calls restore the saved texture and interactivity
        // once.
        if (mFlashLoopTimer > 0)
        {
            mFlashLoopTimer = 0;
            SetInteractive(!mOldNotInteractive);
            mTexture = mOldTexture;
        }
    }

    public bool IsFlashing()
    {
        return mFlashLoopTimer > 0;
    }

    public virtual void UpdateFlashState()
    {
        if (mSkin == null)
        {
            return;
        }
        GUIStyle butStyle = mSkin.GetStyle("Button");
        if (mFlashStateHL)
        {
            mTexture = butStyle.hover.background;
        }
        else
        {
            mTexture = butStyle.normal.background;
        }
    }

    public override void Update()
    {
        base.Update();
        if (mFlashLoopTimer > 0)
        {
            mFlashLoopTimer -= Time.deltaTime;
            if (mFlashLoopTimer <= 0)
            {
                if (mFlashLoopTimes >= 0)
                {
                    if (mFlashLoopTimes == 0)
                    {
                        // StopFlashing restores only while the timer is above zero, and here it
                        // has run out, so the timer is pushed positive first.
                        mFlashLoopTimer = 1.0f;
                        StopFlashing();
                        return;
                    }
                    else
                    {
                        mFlashLoopTimes--;
                    }
                }
                mFlashLoopTimer = mFlashLoopInterval;
                mFlashStateHL = !mFlashStateHL;
                UpdateFlashState();
            }
        }
    }

    public override void OnGUI()
    {
        if (!mVisible)
        {
            return;
        }

        // A rotated button turns about its pivot as UiItem.OnGUI does, so it draws where it is
        // hit-tested.
        Matrix4x4 matrixBackup = GUI.matrix;
        if (mRotateAngle != 0)
        {
            UpdateRotationMtx();
            GUI.matrix = GUI.matrix * GetDrawRotationMtx();
        }

        GUI.skin = mSkin;
        GUI.contentColor = mBlendColor;
        GUI.backgroundColor = mBlendColor;
        bool enabled = !mDisabled && !mInterface._Disabled;
        bool interactive = !mNotInteractive && !mInterface._NotInteractive;
        // GUI.enabled is left alone for a non-interactive button. That button is instead drawn
        // with a style whose states share one texture, so it shows no hover or press.
        if (interactive)
        {
            GUI.enabled = enabled;
        }

        Rect r;
        // A clipped button opens a group over its visible rect and draws the whole scaled image at
        // mOuterRect. The negative offset of mOuterRect shifts the sub-rect into view, and the
        // group cuts off the rest.
        if (mClip)
        {
            GUI.BeginGroup(mRect);
            r = mOuterRect;
        }
        else
        {
            r = mRect;
        }

        if (mControlName.Length > 0)
        {
            GUI.SetNextControlName(mControlName);
        }

        if (mTexture != null)
        {
            // A cursor-attached item is drawn as a plain texture and takes no clicks unless
            // mForceButton is set.
            if (mAttachToCursor && !mForceButton)
            {
                GUI.DrawTexture(r, mTexture);
            }
            else
            {
                // A fresh style with the one texture in every state keeps the look the same
                // whatever the mouse does.
                GUIStyle style = new GUIStyle();
                style.normal.background = (Texture2D)mTexture;
                style.active.background = (Texture2D)mTexture;
                style.hover.background = (Texture2D)mTexture;
                GUI.Button(r, "", style);
            }
        }
        else if (mSkin != null)
        {
            // A cursor-attached skin button draws the Button style's normal background whatever
            // mForceButton holds.
            if (mAttachToCursor)
            {
                GUI.DrawTexture(r, mNormalStyleTexture);
            }
            else
            {
                if (!interactive)
                {
                    GUIStyle style = new GUIStyle();
                    style.normal.background = mNormalStyleTexture;
                    style.active.background = mNormalStyleTexture;
                    style.hover.background = mNormalStyleTexture;
                    GUI.Button(r, "", style);
                }
                else if (mForceStyle == null)
                {
                    // The empty label carries mToolTip so that GUI.tooltip reports it while the
                    // mouse is over the button.
                    GUI.Button(r, new GUIContent("", mToolTip));
                }
                else
                {
                    GUI.Button(r, new GUIContent("", mToolTip), mForceStyle);
                }
            }
        }
        else if (mShowHotSpot)
        {
            GUI.Box(r, "Hit Spot");
        }

        if (mClip)
        {
            GUI.EndGroup();
        }

        // Colours and enabled are reset before the children draw, so each child starts from white
        // and enabled. The matrix is restored only after them, so the children turn with this
        // button.
        GUI.contentColor = Color.white;
        GUI.backgroundColor = Color.white;
        GUI.enabled = true;

        this.RenderChildren();
        GUI.matrix = matrixBackup;
    }
}
