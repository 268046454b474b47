/*
 * A node in a tree of immediate-mode GUI items. Each item holds a position relative to its parent,
 * a rect used for drawing and hit tests, a texture, and a list of children that each carry a
 * priority. Update runs the scale, move and colour tweens, follows the cursor if attached, checks
 * the mouse and then updates the children. Drawing code calls RenderChildren. Both child walks
 * shift each child by the parent's position for the call and then put the relative position back.
 * CreateItem builds the subclass named by a UiItemInfo, and the interface is told when each tween
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class UiItem
{
    protected UiInterface mInterface;

    public int mPriority;
    protected string mControlName;
    protected bool mVisible;
    protected bool mDisabled;
    protected bool mNotInteractive;
    protected bool mClip;
    protected Rect mClipRect;
    /// <summary>
    /// Offset and size of the whole scaled image inside the clip group; set by SetSubRect.
    /// </summary>
    protected Rect mOuterRect;
    /// <summary>
    /// The drawn and hit rect. Its size is scale times the base size. Its corner is the position,
    /// or the position less half the size when the item is centre-registered.
    /// </summary>
    public Rect mRect;
    protected Vector2 mScale;
    /// <summary>
    /// Position relative to the parent. During UpdateChildren and RenderChildren it briefly holds
    /// the parent-shifted value.
    /// </summary>
    protected Vector2 mPosition;
    /// <summary>
    /// Unscaled size, taken from the texture, skin or rect given at construction; mRect's size is
    /// this times mScale.
    /// </summary>
    protected float mWidth;
    protected float mHeight;
    protected bool mCenterReg;
    protected Texture mTexture;

    public Vector2 mToolTipPos;
    public GUISkin mToolTipSkin;
    /// <summary>
    /// Added to the rect's corner to place the tooltip.
    /// </summary>
    private Vector2 mTipOff;
    public string mToolTip;
    public AudioClip mTipSound;
    public float mToolTipWidth;
    public float mToolTipHeight;

    public AudioClip mClickSound;

    public Color mBlendColor;

    /// <summary>
    /// Each tween timer counts down from its duration. While it is above zero, Update moves the
    /// value from the S start toward the E end.
    /// </summary>
    protected Vector2 mSScale;
    protected Vector2 mEScale;
    protected float mScaleTimer;
    protected float mScaleDuration;

    protected Vector2 mSPos;
    protected Vector2 mEPos;
    protected float mPosTimer;
    protected float mPosDuration;

    protected Color mSColor;
    protected Color mEColor;
    protected float mColorTimer;
    protected float mColorDuration;

    protected List<UiItem> mItems;
    private UiItemComparer mItemComparer = new UiItemComparer();

    /// <summary>
    /// Kept equal to mItems.Count by the add, append, insert, remove and clear methods.
    /// </summary>
    protected int mNumItems;
    protected UiItem mParentItem;
    protected UiItemUserData mUserData;

    protected bool mShowHotSpot;

    public Vector2 mCursorAttachOffset;
    public bool mAttachToCursor;
    public string mRollOverCursorName;
    public bool mForceButton;

    /// <summary>
    /// SetData runs after the texture-based setup, and the missing-texture check follows it, so the
    /// check sees any texture SetData assigned.
    /// </summary>
    public UiItem(UiInterface u3dinterface, UiItemInfo uidata)
        : this(u3dinterface, uidata._Bitmap, uidata._Pos.x, uidata._Pos.y, uidata._Priority)
    {
        SetData(uidata);
        if (mTexture == null)
        {
			Debug.LogError("UiItem " + mControlName + " under UI " + u3dinterface.name + " missing texture resource.");
        }
    }

    /// <summary>
    /// Takes its size and name from the texture; with no texture the item is 100 by 100 and keeps
    /// an empty name.
    /// </summary>
    public UiItem(UiInterface u3dinterface, Texture itexture, float px, float py, int priority)
        : this(u3dinterface, px, py, priority)
    {
        mTexture = itexture;
        if (mTexture != null)
        {
            mWidth = mTexture.width;
            mHeight = mTexture.height;
            SetName(mTexture.name);
        }
        else
        {
            mWidth = 100f;
            mHeight = 100f;
        }

        UpdateRect();
    }

    /// <summary>
    /// Base constructor: sets what every item reads before anything else sets it (unit scale,
    /// visible, white blend, empty names and tooltip), then the position.
    /// </summary>
    public UiItem(UiInterface u3dinterface, float px, float py, int priority)
    {
        mInterface = u3dinterface;
        mPriority = priority;
        mItems = new List<UiItem>();
        mScale = new Vector2(1f, 1f);
        mVisible = true;
        mBlendColor = Color.white;
        mControlName = "";
        mToolTip = "";
        mRollOverCursorName = "";
        SetPosition(px, py);
    }

    public UiItem(UiInterface u3dinterface, Rect irect, int priority)
        : this(u3dinterface, irect.x, irect.y, priority)
    {
        mWidth = irect.width;
        mHeight = irect.height;
        UpdateRect();
    }

    public void SetHotSpotVisible(bool t)
    {
        mShowHotSpot = t;
    }

    public void AttachToCursor(float offX, float offY)
    {
        mAttachToCursor = true;
        mCursorAttachOffset.x = offX;
        mCursorAttachOffset.y = offY;
    }

    public void DetachFromCursor()
    {
        mAttachToCursor = false;
    }

    public void SetUserData(UiItemUserData ud)
    {
        mUserData = ud;
    }

    public UiItemUserData GetUserData()
    {
        return mUserData;
    }

    /// <summary>
    /// Replaces any existing user data with a new object that holds only the index.
    /// </summary>
    public void SetUserDataInt(int i)
    {
        mUserData = new UiItemUserData();
        mUserData._Index = i;
    }

    public int GetUserDataInt()
    {
        // Throws a NullReferenceException when no user data has been set.
        return mUserData._Index;
    }

    public void SetBlendColor(Color c)
    {
        mBlendColor = c;
    }

    public Color GetBlendColor()
    {
        return mBlendColor;
    }

    public string GetName()
    {
        return mControlName;
    }


    public static UiItem CreateItem(UiItemInfoC idC, UiInterface iface)
    {
        UiItemInfo uid = new UiItemInfo(idC);
        return CreateItem(uid, iface);
    }

    /// <summary>
    /// Buttons pick a constructor by what the info holds: a bitmap first, then a skin, then the
    /// text rect. They receive SetData here, while the Item, ToggleButton and Text constructors
    /// call SetData themselves.
    /// </summary>
    public static UiItem CreateItem(UiItemInfo id, UiInterface iface)
    {
        UiItem item = null;
        switch (id._Type)
        {
            case UiItemInfo.Type.Item:
                item = new UiItem(iface, id);
                break;
            case UiItemInfo.Type.Button:
                if (id._Bitmap != null)
                {
                    item = new UiButton(iface, id._Bitmap, id._Pos.x, id._Pos.y, id._Priority);
                }
                else if (id._Skin != null)
                {
                    item = new UiButton(iface, id._Skin, id._Pos.x, id._Pos.y, id._Priority);
                }
                else
                {
                    item = new UiButton(iface, id._TextRect, id._Priority);
                }
                item.SetData(id);
                break;
            case UiItemInfo.Type.ToggleButton:
                item = new UiToggleButton(iface, id);
                break;
            case UiItemInfo.Type.Text:
                item = new UiText(iface, id);
                break;
            case UiItemInfo.Type.EditBox:
                item = new UiEditBox(iface, id);
                break;
            case UiItemInfo.Type.Anim2D:
                item = new UiAnim2D(iface, id);
                break;

        }

        // A GroupEnd yields null without an error, as does any type with no case, but the latter
        // is logged.
        if (item == null && id._Type != UiItemInfo.Type.GroupEnd)
        {
            Debug.LogError("UiItem [" + id._Name + "] type " + id._Type + " creation failed.");
        }

        return item;
    }

    public void SetCenterReg(bool centerReg)
    {
        mCenterReg = centerReg;
    }

    public bool GetCenterReg()
    {
        return mCenterReg;
    }

    /// <summary>
    /// Walks the list, so an index below zero or past the end yields null rather than throwing.
    /// </summary>
    public static UiItem GetItemAt(List<UiItem> items, int idx)
    {
        int n = 0;
        foreach (UiItem i in items)
        {
            if (n == idx)
            {
                return i;
            }
            n++;
        }
        return null;
    }

    public int GetNumChildren()
    {
        return mNumItems;
    }

    public void ClearChildItems()
    {
        mItems.Clear();
        mNumItems = 0;
    }

    public int FindChildItemIndex(UiItem item)
    {
        return mItems.IndexOf(item);
    }

    public UiItem AddChildItem(UiItem item)
    {
        int oldIndex = -99999;
        if (mNumItems > 0)
        {
            oldIndex = mItems[mNumItems - 1].GetPriority();
        }

        mItems.Add(item);
        // The child takes this item's interface, replacing the one it was built with.
        item.mInterface = mInterface;
        mNumItems++;

        item.mParentItem = this;

        // Sorts only when the new priority exceeds that of the current last child; otherwise the
        // item stays at the end. Example: with the last child at priority 5, adding 7 sorts the
        // list, while adding 5 or 3 just appends.
        if (item.GetPriority() > oldIndex)
        {
            mItems.Sort(mItemComparer);
        }
        return item;
    }

    /// <summary>
    /// Like AddChildItem, this and InsertChildItemAt set the parent and the interface on the item;
    /// unlike it, they do not re-sort.
    /// </summary>
    public UiItem AppendChildItem(UiItem item)
    {
        // The priority the item came with is replaced by what FindNewPriority returns for the end
        // of the list.
        item.mPriority = FindNewPriority(mItems, mNumItems);
        item.mInterface = mInterface;
        item.mParentItem = this;
        mItems.Add(item);
        mNumItems++;
        return item;
    }

    public UiItem InsertChildItemAt(UiItem item, int idx)
    {
        // Inserting at the child count is an append and returns the item. Inserting before that
        // returns null, and an index outside 0..count makes List.Insert throw.
        if (idx == mNumItems)
        {
            return AppendChildItem(item);
        }
        else
        {
            item.mPriority = FindNewPriority(mItems, idx);
            item.mInterface = mInterface;
            item.mParentItem = this;
            mItems.Insert(idx, item);
            mNumItems++;
        }
        return null;
    }

    public UiItem FindChildItem(string iname)
    {
        // Searches direct children only and returns the first name match.
        foreach (UiItem item in mItems)
        {
            if (item.GetName() == iname)
            {
                return item;
            }
        }
        return null;
    }

    public virtual bool RemoveChildItem(UiItem item)
    {
        // The hover item is cleared when it matches, even if the item turns out not to be a child
        // here.
        if (item == mInterface.GetMouseOverItem())
        {
            mInterface.SetMouseOverItem(null);
        }
        if (mItems.Remove(item))
        {
            item.mParentItem = null;
            mNumItems--;
            return true;
        }
        return false;
    }

    public void SetTexture(Texture tex)
    {
        // Passing the same texture does nothing; a null texture keeps the old size and rect.
        if (mTexture != tex)
        {
            mTexture = tex;
            if (tex)
            {
                mWidth = mTexture.width;
                mHeight = mTexture.height;
                UpdateRect();
            }
        }
    }

    public Texture GetTexture()
    {
        return mTexture;
    }

    public void SetToolTip(string toolTip, GUISkin ttskin, float offx, float offy, AudioClip snd)
    {
        mToolTip = toolTip;
        mTipSound = snd;
        mToolTipSkin = ttskin;

        mTipOff.x = offx;
        mTipOff.y = offy;

        // Without a skin the previous tooltip size is kept.
        if (mToolTipSkin)
        {
            GUIStyle ttStyle = mToolTipSkin.GetStyle("Label");
            mToolTipWidth = ttStyle.fixedWidth;
            mToolTipHeight = ttStyle.fixedHeight;
        }
    }

    /// <summary>
    /// Subtracts the position of every ancestor. Example: a parent at (10,20) under a grandparent
    /// at (100,0) that has no parent turns the root point (150,50) into (40,30).
    /// </summary>
    public Vector2 RootToLocalPoint(Vector2 pos)
    {
        if (mParentItem != null)
        {
            return mParentItem.RootToLocalPoint(pos) - mParentItem.mPosition;
        }
        else
        {
            return pos;
        }
    }

    /// <summary>
    /// The inverse: adds each ancestor's position on the way up.
    /// </summary>
    public Vector2 LocalToRootPoint(Vector2 pos)
    {
        if (mParentItem != null)
        {
            return mParentItem.LocalToRootPoint(pos + mParentItem.mPosition);
        }
        else
        {
            return pos;
        }
    }

    /// <summary>
    /// Turns a screen point into texture pixels with y measured from the bottom. Example: an
    /// unclipped item with no parent, rect at (50,40), scale 2 and height 64 turns GUI point
    /// (70,60) into (10,10), and y then becomes 54. For a clipped item the mOuterRect offset moves
    /// the origin back to the full image's corner.
    /// </summary>
    public virtual Vector2 ScreenToBitMapPos(Vector2 pos)
    {
        pos = mInterface.ScreenToGUIPoint(pos);
        pos = RootToLocalPoint(pos);
        pos.x = pos.x - (mRect.x + mOuterRect.x);
        pos.y = pos.y - (mRect.y + mOuterRect.y);
        pos.x = pos.x / mScale.x;
        pos.y = pos.y / mScale.y;
        pos.y = mHeight - pos.y;
        return pos;
    }

    public virtual void SetToScreenPosition(float px, float py)
    {
        Vector2 pos = new Vector2(px, py);
        pos = mInterface.ScreenToGUIPoint(pos);
        SetPosition(pos.x, pos.y);
    }

    public virtual Vector2 GetPosition(bool isGlobal)
    {
        if (isGlobal)
        {
            Vector2 pos = new Vector2(mPosition.x, mPosition.y);
            return pos;
        }
        else
        {
            return mPosition;
        }
    }

    public virtual void SetPosition(float px, float py, bool isGlobal)
    {
        // A global position is in screen space and is converted to GUI space before being stored
        // as the local position.
        if (isGlobal)
        {
            SetToScreenPosition(px, py);
        }
        else
        {
            mPosition.x = px;
            mPosition.y = py;
            // A centre-registered item recentres its rect on the new position; otherwise the
            // position is the rect's corner.
            if (mCenterReg)
            {
                UpdateRectPos();
            }
            else
            {
                mRect.x = px;
                mRect.y = py;
            }
        }
    }

    public virtual void SetPosition(float px, float py)
    {
        SetPosition(px, py, false);
    }

    public virtual void SetScaleInPixels(float sx, float sy)
    {
        // Example: base width 64 and sx 128 give scale 2. A zero base size divides by zero.
        SetScale(sx / mWidth, sy / mHeight);
    }

    public virtual void SetScale(float sx, float sy)
    {
        mScale.x = sx;
        mScale.y = sy;
        // A clipped item recomputes through SetSubRect so that its visible rect and image offset
        // follow the new scale.
        if (mClip)
        {
            SetSubRect(mClipRect);
        }
        else
        {
            UpdateRect();
        }
    }

    public Vector2 GetScale()
    {
        return mScale;
    }

    /// <summary>
    /// r is in unscaled image pixels. Example: width 100, scale 2 and r = (10,0,30,20) give an
    /// outer x of -20, an outer width of 200 and a visible rect of 60 by 40, so pixel 10 lands at
    /// the group's left edge.
    /// </summary>
    public virtual void SetSubRect(Rect r)
    {
        mClip = true;
        mClipRect = r;
        mOuterRect.x = -r.x * mScale.x;
        mOuterRect.y = -r.y * mScale.y;
        mOuterRect.width = mWidth * mScale.x;
        mOuterRect.height = mHeight * mScale.y;
        mRect.width = r.width * mScale.x;
        mRect.height = r.height * mScale.y;
        UpdateRectPos();
    }

    public void SetPriority(int p)
    {
        mPriority = p;
    }

    public int GetPriority()
    {
        return mPriority;
    }

    public void SetDisabled(bool t)
    {
        mDisabled = t;
    }

    public void Disable()
    {
        SetDisabled(true);
    }

    public void Enable()
    {
        SetDisabled(false);
    }

    public bool IsDisabled()
    {
        return mDisabled;
    }

    public void SetInteractive(bool t)
    {
        mNotInteractive = !t;
    }

    public virtual void SetVisibility(bool t)
    {
        mVisible = t;
    }

    public void SetName(string iname)
    {
        mControlName = iname;
    }

    /// <summary>
    /// The Vector3 arguments lose z on conversion. A duration of zero or less leaves the timer not
    /// above zero, so Update never runs the tween, never sets the end value and never calls
    /// EndMoveTo; the same holds for ScaleTo and ColorBlendTo.
    /// </summary>
    public void MoveTo(Vector3 end, float duration)
    {
        mEPos = end;
        mSPos = mPosition;
        mPosDuration = duration;
        mPosTimer = duration;
    }

    public void MoveTo(Vector3 start, Vector3 end, float duration)
    {
        mEPos = end;
        mSPos = start;
        mPosDuration = duration;
        mPosTimer = duration;
    }

    public void ScaleTo(Vector3 start, Vector3 end, float duration)
    {
        mEScale = end;
        mSScale = start;
        mScaleDuration = duration;
        mScaleTimer = duration;
    }	



	public void ColorBlendTo(Color start, Color end, float duration)
    {
        mEColor = end;
        mSColor = start;
        mColorDuration = duration;
        mColorTimer = duration;
    }

    public virtual void EndScaleTo()
    {
        mInterface.EndScaleTo(this);
    }

    public virtual void EndMoveTo()
    {
        mInterface.EndMoveTo(this);
    }

    public virtual void EndColorBlendTo()
    {
        mInterface.EndColorBlendTo(this);
    }

    public virtual void ProcessClicked()
    {

    }

    public virtual void Update()
    {
        // Each Lerp runs from end to start by the remaining fraction, so the value begins at the
        // start and reaches the end at zero. Example: a duration of 2 with 0.5 s left gives t =
        // 0.25, which is three quarters of the way.
        if (mScaleTimer > 0)
        {
            mScaleTimer -= Time.deltaTime;
            if (mScaleTimer <= 0)
            {
                // The last step snaps to the exact end value and then notifies the interface.
                mScaleTimer = 0;
                SetScale(mEScale.x, mEScale.y);
                EndScaleTo();
            }
            else
            {
                SetScale(Mathf.Lerp(mEScale.x, mSScale.x, mScaleTimer / mScaleDuration), Mathf.Lerp(mEScale.y, mSScale.y, mScaleTimer / mScaleDuration));
            }
        }
        if (mPosTimer > 0)
        {
            mPosTimer -= Time.deltaTime;
            if (mPosTimer <= 0)
            {
                mPosTimer = 0;
                SetPosition(mEPos.x, mEPos.y);
                EndMoveTo();
            }
            else
            {
                SetPosition(Mathf.Lerp(mEPos.x, mSPos.x, mPosTimer / mPosDuration), Mathf.Lerp(mEPos.y, mSPos.y, mPosTimer / mPosDuration));
            }

        }
        if (mColorTimer > 0)
        {
            mColorTimer -= Time.deltaTime;
            if (mColorTimer <= 0)
            {
                mColorTimer = 0;
                mBlendColor = mEColor;
                EndColorBlendTo();
            }
            else
            {
                mBlendColor = Color.Lerp(mEColor, mSColor, mColorTimer / mColorDuration);
            }

        }

        // Input.mousePosition counts y from the bottom, so it is flipped to top-down before
        // conversion. Because this runs after the move tween, it wins each frame.
        if (mAttachToCursor)
        {
            Vector2 pos;
            pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            pos = mInterface.ScreenToGUIPoint(pos) + mCursorAttachOffset;
            SetPosition(pos.x, pos.y);
        }

        // Hit testing happens before the children update, so when they overlap a child sets the
        // hover item last. A hidden item's children are not updated, as they are not drawn.
        CheckMouseState();
        if (mVisible)
        {
            UpdateChildren();
        }
    }

    /// <summary>
    /// Each child's position is made absolute only for the call, then restored. Nested children
    /// pick up every ancestor's shift, since the parent is itself shifted at that moment. The list
    /// must not change during the walk, as List enumeration throws if it does.
    /// </summary>
    public void RenderChildren()
    {
        foreach (UiItem item in mItems)
        {
            Vector2 pos1 = item.mPosition;
            item.SetPosition(item.mPosition.x + mPosition.x, item.mPosition.y + mPosition.y);
            item.OnGUI();
            item.SetPosition(pos1.x, pos1.y);
        }
    }

    /// <summary>
    /// Same shift as RenderChildren. The position saved before Update is written back after it.
    /// </summary>
    public void UpdateChildren()
    {
        foreach (UiItem item in mItems)
        {
            Vector2 pos1 = item.mPosition;
            item.SetPosition(item.mPosition.x + mPosition.x, item.mPosition.y + mPosition.y);
            item.Update();
            item.SetPosition(pos1.x, pos1.y);
        }
    }

    /// <summary>
    /// The rect corner plus the tip offset is taken to screen space and clamped horizontally.
    /// Example: a screen width of 1024 and a tip width of 200 move an x of 900 to 824. A tip wider
    /// than the screen ends at a negative x, because the right clamp runs last. Y is not clamped.
    /// </summary>
    public void UpdateToolTipPos()
    {
        mToolTipPos.x = mRect.x + mTipOff.x;
        mToolTipPos.y = mRect.y + mTipOff.y;
        mToolTipPos = mInterface.GUIToScreenPoint(mToolTipPos, false);
        if (mToolTipPos.x < 0)
        {
            mToolTipPos.x = 0;
        }
        if (mToolTipPos.x > mInterface._ScreenHorRes - mToolTipWidth)
        {
            mToolTipPos.x = mInterface._ScreenHorRes - mToolTipWidth;
        }
    }

    /// <summary>
    /// Only centre-registered items move here. Example: position (100,100) with a 40 by 20 rect
    /// puts the corner at (80,90).
    /// </summary>
    public void UpdateRectPos()
    {
        if (mCenterReg)
        {
            mRect.x = mPosition.x - (mRect.width * 0.5f);
            mRect.y = mPosition.y - (mRect.height * 0.5f);
        }
    }

    /// <summary>
    /// Leaves clipping untouched; SetScale sends clipped items to SetSubRect instead.
    /// </summary>
    public virtual void UpdateRect()
    {
        mRect.width = mScale.x * mWidth;
        mRect.height = mScale.y * mHeight;
        UpdateRectPos();
    }

}
