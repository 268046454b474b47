using System;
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
	protected UiItemState mState;

	protected bool mClip;
	protected Rect mClipRect;
	protected Rect mOuterRect;
	public Rect mRect;
	protected Vector2 mScale;
	protected Vector2 mPosition;
	protected float mWidth;
	protected float mHeight;
	protected bool mCenterReg;
	
	protected Vector2 mPivotPt;
	protected float mRoataAngle;
	protected Matrix4x4 mRotMatrix;
	
	protected Texture mTexture;
    protected Texture2D mClickMask;
	protected GrBitmap mClickMaskBMP;

	public Vector2 mToolTipPos;
	public GUISkin mToolTipSkin;
	Vector2 mTipOff;
	public string mToolTip;
	public AudioClip mTipSound;
	public float mToolTipWdith;
	public float mToolTipHeight;

	public AudioClip mClickSound;
	public Color mBlendColor;
	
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
	UiItemComparer mItemComparer = new UiItemComparer();
	protected int mNumItems;
	protected UiItem mParentItem;
	protected UiItemUserData mUserData;
	protected bool mShowHotSpot;

	public Vector2 mCursorAttachOffset;
	public bool mAttachToCursor;
	public string mRollOverCursorName;
	public bool mForceButton;
	
	/// <summary>
	/// Builds from layout data; the chained constructor sets the size from _Bitmap, then SetData
	/// applies the name, scale, state, children and mask on top.
	/// </summary>
	public UiItem (UiInterface u3dinterface, UiItemInfo uidata) :
		this(u3dinterface, uidata._Bitmap, uidata._Pos.x, uidata._Pos.y, uidata._Priority)
	{
		SetData(uidata);
		if(mTexture==null)
		{
			Debug.LogError("UiItem "+mControlName+" under UI "+u3dinterface.name+" missing texture resource.");
		}
	}
	
	public UiItem (UiInterface u3dinterface, Texture itexture, float px, float py, int priority) : 
		this(u3dinterface, px, py, priority)
	{	
		mTexture = itexture;
		// Without a texture the item falls back to a 100x100 area, so it still has a usable rect.
		if (mTexture != null)
		{
			mWidth = mTexture.width;
			mHeight = mTexture.height;
			SetName(mTexture.name);
		} else
		{
			mWidth = 100;
			mHeight = 100;
		}		
					     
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

	public void SetUserDataInt(int i)
	{
		mUserData = new UiItemUserData();
		mUserData._Index = i;
	}
	
	public int GetUserDataInt()
	{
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
	
	static public UiItem CreateItem(UiItemInfoC idC, UiInterface iface)
	{
		UiItemInfo iF=new UiItemInfo(idC);
		return CreateItem(iF,iface);
	}

	static public UiItem CreateItem(UiItemInfo id, UiInterface iface)
	{
		UiItem newItem = null;
		switch (id._Type)
		{
		case UiItemType.BITMAP:
			newItem = new UiItem(iface, id);
			break;
			
		case UiItemType.BUTTON:
		{
	        if (id._Bitmap != null)
	        {
	            newItem = new UiButton(iface, id._Bitmap, id._Pos.x, id._Pos.y, id._Priority);
	        }
	        else if (id._Skin != null)
	        {
				newItem = new UiButton(iface, id._Skin, id._Pos.x, id._Pos.y, id._Priority);
	        }
	        else
	        {
				newItem = new UiButton(iface, id._TextRect, id._Priority);
	        }
			newItem.SetData(id);
		}
			break;
			
		case UiItemType.TOGGLE:
	        newItem = new UiToggleButton(iface, id);
			break;
			
		case UiItemType.TEXT:
			newItem = new UiText(iface, id);
			break;
			
		case UiItemType.EDITBOX:
			newItem = new UiEditBox(iface, id);
			break;
			
		case UiItemType.ANIM2D:
			newItem = new UiAnim2D(iface, id);			
			break;
		}
		if(newItem==null && id._Type!=UiItemType.NA)
		{
			Debug.LogError("UiItem ["+id._Name+"] type "+id._Type+" creation failed.");	
		}
		return newItem;
	}
	
	public void SetCenterReg(bool centerReg)
	{
		mCenterReg = centerReg;
	}
	
	public bool GetCenterReg()
	{
		return mCenterReg;
	}
	
	public void SetData(UiItemInfo uidata)
	{
		SetName(uidata._Name);

		// A zero x scale means no scale was given, so the scale set by the constructor is kept.
		if (uidata._Scale.x != 0)
		{
			if (uidata._ScaleInPixels)
			{
				SetScaleInPixels(uidata._Scale.x, uidata._Scale.y);			
			} else
			{
				SetScale(uidata._Scale.x, uidata._Scale.y);
			}
		}

        if (uidata._Disabled)
        {
            Disable();
        }
        else
        {
            Enable();
        }

		SetVisibility(!uidata._Invisible);
		SetToolTip(uidata._ToolTip._Text,
		           uidata._ToolTip._Skin, uidata._ToolTip._OffsetX, uidata._ToolTip._OffsetY, uidata._ToolTip._Sound);
		
		mClickSound = uidata._ClickSound;
		mNotInteractive = uidata._NotInteractive;
		mCenterReg = uidata._CenterReg;
		// The rect is rebuilt because center registration moves mRect back by half its size.
		if(mCenterReg)
		{
			UpdateRect();
		}

        if (uidata._ChildItems != null)
        {
            foreach (UiItemInfoC childItem in uidata._ChildItems)
            {
                UiItem childCtrl = CreateItem(childItem, mInterface);
                AddChildItem(childCtrl);
            }
        }
		mCursorAttachOffset = uidata._AttachCursorOffset;
		mRollOverCursorName = uidata._RollOverCursorName;
        mClickMask = uidata._ClickMask;
        if (mClickMask != null)
        {
            mClickMaskBMP = new GrBitmap(mClickMask, false, Color.white);
        }

        // Always applied; an angle of 0 turns rotation off in OnGUI and CheckMouseState.
        SetRotation(uidata._RotateAngle, uidata._RotationPivot.x, uidata._RotationPivot.y);
	}
	
	/// <summary>
	/// Walks the list and returns null when idx is out of range.
	/// </summary>
	public static UiItem GetItemAt(List<UiItem> items, int idx)
	{
        int i = 0;
        foreach (UiItem item in items)
        {
            if (i == idx)
                return item;
            i++;
        }
		return null;
	}
	
	/// <summary>
	/// Child lists are in descending priority, with the first item highest, so a new item placed at
	/// idx gets a priority between its neighbours. For example, index 0 above 100 gives 110, the
	/// end after 40 gives 30, and between 100 and 90 gives 95. Neighbours 100 and 99 give 99, which
	/// ties with the next item.
	/// </summary>
	public static int FindNewPriority(List<UiItem> items, int idx)
	{
		if (idx == 0)
		{
			if (items.Count > 0)
			{
				return GetItemAt(items, 0).mPriority + 10;
			}else
			{
				return 100;
			}
		} else if (idx >= items.Count)
		{
			return GetItemAt(items, items.Count - 1).mPriority - 10;
		} else
		{
			int prev = GetItemAt(items, idx - 1).mPriority;
			int next = GetItemAt(items, idx).mPriority;
			if (prev == next)
			{
				return prev ;
			} else
			{
				return (prev + next) / 2 ;
			}
		} 
	}
	
	// child items
	public int GetNumChildren()
	{
		return mItems.Count;
	}
	
	public void ClearChildItems()
	{
		mItems.Clear();
	}
	
	public int FindChildItemIndex(UiItem item)
	{
		return mItems.IndexOf(item);
	}
	
	public UiItem AddChildItem(UiItem item)
	{
		int prioirty = -99999;
		if (mItems.Count > 0)
		{
			prioirty = mItems[mItems.Count - 1].GetPriority();
		}
		
		mItems.Add(item);
		item.mInterface = mInterface;
		item.mParentItem = this;

		
		// An item whose priority is not above the last one's already keeps descending order when
		// appended, so the sort runs only in the other case.
		if (item.GetPriority() > prioirty)
		{
            mItems.Sort(mItemComparer);
		}
		
		return item;
	}

	// append a child item in the end. set the priority as well
	public UiItem AppendChildItem(UiItem item)
	{
		item.mPriority = FindNewPriority(mItems, mItems.Count);
		mItems.Add(item);
		return item;
	}
	
	// insert a child item to a certain index. set the priority as well
	public UiItem InsertChildItemAt(UiItem item, int idx)
	{
		if (idx == mItems.Count)
		{
			return AppendChildItem(item);
		}
		
		item.mPriority = FindNewPriority(mItems, idx);
		mItems.Insert(idx, item);
		return null;
	}
	
	public UiItem FindChildItem(string iname)
	{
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
		// Clears the interface's hover reference so it does not keep pointing at a removed item.
		if(item==mInterface.GetMouseOverItem())
		{
			mInterface.SetMouseOverItem(null);
		}
		
		if (mItems.Remove(item) == true)
		{
			item.mParentItem = null;
			return true;
		}
		return false;
	}

	
	// textures
	public void SetTexture(Texture tex)
	{
		if (mTexture != tex)
		{
			mTexture = tex;
			if(tex)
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
	
	// tooltips
	public void SetToolTipSound(AudioClip snd)
	{
		mTipSound = snd;
	}
	
	public void SetToolTip(string toolTip, GUISkin ttskin, float offx, float offy, AudioClip snd)
	{
		mToolTip = toolTip;
		mTipSound = snd;
		mToolTipSkin = ttskin;
		mTipOff.x = offx;
		mTipOff.y = offy;
		if(mToolTipSkin)
		{
			GUIStyle g=mToolTipSkin.GetStyle("Label");
			mToolTipWdith = g.fixedWidth;
			mToolTipHeight = g.fixedHeight;
		}
	}

	// points transformation
	public Vector2 RootToLocalPoint(Vector2 pos)
	{
		// Positions of children are relative to their parent, so each ancestor's offset is
		// subtracted in turn.
		if (mParentItem != null)
		{
			return mParentItem.RootToLocalPoint(pos) - mPosition;
		} else
		{
			return pos;
		}
	}
	
	public Vector2 LocalToRootPoint(Vector2 pos)
	{
		if (mParentItem != null)
		{
			return mParentItem.LocalToRootPoint(pos + mParentItem.mPosition);
		} else
		{
			return pos;
		}
	}
			
	// should pass in the screen pos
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
			Vector2 newPos;
			newPos.x = mPosition.x;
			newPos.y = mPosition.y;
			return newPos;
		} else
		{
			return mPosition;
		}
	}

	public virtual void SetRotation(float rAngle, float pivotX, float pivotY)
	{
		mRoataAngle = rAngle;
		mPivotPt.x = pivotX;
		mPivotPt.y = pivotY;
	}

	/// <summary>
	/// Rotates about mPivotPt, which is relative to mPosition. It translates the pivot to the
	/// origin, rotates, then translates back. For example, pivot (10,0) at position (50,20) rotates
	/// about (60,20).
	/// </summary>
	public void UpdateRotationMtx()
	{
		Vector2 globalPos = mPivotPt + mPosition;
		Matrix4x4 S, DT;
		
		Vector3 v3R = new Vector3(globalPos.x, globalPos.y, 0);
		S = Matrix4x4.TRS(v3R, Quaternion.Euler(0, 0, mRoataAngle), Vector3.one);
		
		Vector3 v3DT = new Vector3(-globalPos.x, -globalPos.y, 0);
		DT = Matrix4x4.TRS(v3DT, Quaternion.identity, Vector3.one);
		
		
		mRotMatrix = S * DT;
		
	}
	
	public virtual void SetPosition(float px, float py, bool isGlobal)
	{
		if (isGlobal)
		{
			SetToScreenPosition(px, py);
		} else
		{
			mPosition.x = px;
			mPosition.y = py;
			// With center registration mPosition is the rect's center; otherwise it is the
			// top-left corner.
			if(mCenterReg)
			{
				UpdateRectPos();
			}else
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
	
	// set the scale/clip to change the visible rect of the bitmap
	// clipRect is in bitmap pixel
	public virtual void SetScaleInPixels(float sx, float sy)
	{
		SetScale(sx / mWidth, sy / mHeight);
	}
	
	public virtual void SetScale(float sx, float sy)
	{
		mScale.x = sx;
		mScale.y = sy;
		
		// A clipped item keeps its clip rect, so the clipped rects are rebuilt at the new scale.
		if (mClip)
		{
			SetSubRect(mClipRect);
		}else
		{
			UpdateRect();
		}
	}
	
	public Vector2 GetScale()
	{
		return mScale;
	}
	
	/// <summary>
	/// r is in bitmap pixels. Inside BeginGroup(mRect), mOuterRect shifts the full texture so r's
	/// corner lines up with the group. For example, at scale 2 with r.x = 10, the texture is drawn
	/// at x = -20.
	/// </summary>
	public virtual void SetSubRect(Rect r)
	{
		mClip = true;
		mClipRect = r;
		
		// calculat outer rect (in pixel)
		mOuterRect.x = -r.x * mScale.x;
		mOuterRect.y = -r.y * mScale.y;
		mOuterRect.width = mWidth * mScale.x;
		mOuterRect.height = mHeight * mScale.y;
		
		// calculated inner rect (in pixel)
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

	// Disable/Enable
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
	
	// fx
	// position fx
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
		
	// scale fx
	public void ScaleTo(Vector3 start, Vector3 end, float duration)
	{
		mEScale = end;
		mSScale = start;
		mScaleDuration = duration;
		mScaleTimer = duration;
	}
	
	// color blend fx
	public void ColorBlendTo(Color start, Color end, float duration)
	{
		mEColor = end;
		mSColor = start;
		mColorDuration = duration;
		mColorTimer = duration;
	}
	
	// events to send to UiInterface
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
	
	// update callback
	public virtual void Update ()
	{
		// process scale
		if(mScaleTimer>0)
		{
			mScaleTimer -= Time.deltaTime;
			
			if(mScaleTimer<=0)
			{
				// The last frame snaps to the exact end value before the completion event is sent.
				mScaleTimer = 0;
				SetScale(mEScale.x, mEScale.y);
				EndScaleTo();
			}else
			{
				SetScale(Mathf.Lerp(mEScale.x, mSScale.x, mScaleTimer / mScaleDuration),
	                     Mathf.Lerp(mEScale.y, mSScale.y, mScaleTimer / mScaleDuration));	
			}
		}
		
		// process pos
		if (mPosTimer > 0)
		{
			mPosTimer -= Time.deltaTime;
			
			if(mPosTimer<=0)
			{
				mPosTimer = 0;
				SetPosition(mEPos.x, mEPos.y);
				EndMoveTo();
			}else
			{
				SetPosition(Mathf.Lerp(mEPos.x, mSPos.x, mPosTimer / mPosDuration),
	                        Mathf.Lerp(mEPos.y, mSPos.y, mPosTimer / mPosDuration));
			}
		}
		
		// process color
		if (mColorTimer > 0)
		{
			mColorTimer -= Time.deltaTime;
			
			if(mColorTimer<=0)
			{
				mColorTimer = 0;
				mBlendColor = mEColor;
				EndColorBlendTo();
			}else
			{
				mBlendColor = Color.Lerp(mEColor, mSColor, mColorTimer / mColorDuration);
			}
		}
		
		if (mAttachToCursor)
		{
			Vector2 mouseCrd = Input.mousePosition;
			// Input.mousePosition has y going up from the bottom, while GUI y goes down, so y is
			// flipped with Screen.height.
			mouseCrd = new Vector2(mouseCrd.x, Screen.height - Input.mousePosition.y);
			mouseCrd = mInterface.ScreenToGUIPoint(mouseCrd) + mCursorAttachOffset;
			SetPosition(mouseCrd.x, mouseCrd.y);
		}
		
		CheckMouseState();
		
		UpdateChildren();

	}
	
	public void RenderChildren()
	{
        // Children are temporarily offset by this item's position to draw in parent space and are
        // then restored. Because the offset is applied at every level, nested items add up their
        // ancestors' positions.
        foreach (UiItem item in mItems)
        {
            Vector2 backupPos = item.mPosition;
            item.SetPosition(
                item.mPosition.x + mPosition.x,
                item.mPosition.y + mPosition.y
                );

            item.OnGUI();

            item.SetPosition(backupPos.x, backupPos.y);
        }
	}

	public void UpdateChildren()
	{
        foreach (UiItem item in mItems)
        {
            Vector2 backupPos = item.mPosition;
            item.SetPosition(
                item.mPosition.x + mPosition.x,
                item.mPosition.y + mPosition.y
                );

            item.Update();

            item.SetPosition(backupPos.x, backupPos.y);
        }
	}
	
	// rendering callback
	public virtual void OnGUI()
	{
		if (mVisible == false)
			return;
		
		GUI.skin = null;
		if (mTexture != null)
		{
			// The matrix is restored only after the children are drawn, so children rotate with
			// their parent.
			Matrix4x4 matrixBackup = Matrix4x4.identity;
			if (mRoataAngle != 0)
			{
				matrixBackup = GUI.matrix;
				UpdateRotationMtx();
				GUI.matrix = GUI.matrix * mRotMatrix;
			}
			
			GUI.contentColor = mBlendColor;
			GUI.backgroundColor = mBlendColor;
			bool enabled = (!mDisabled) && (!mInterface._Disabled);
			bool interactive = (!mNotInteractive) && (!mInterface._NotInteractive);
			// GUI.enabled is only touched for interactive items, so non-interactive ones keep the
			// enabled look.
			if (interactive)
			{
				GUI.enabled = enabled;
			}
			
			Rect r;
			if (mClip)
			{
				GUI.BeginGroup(mRect);
				r = mOuterRect;
			}else
			{
				r = mRect;
			}
			
			if (mAttachToCursor && !mForceButton)
			{
				GUI.DrawTexture(r, mTexture);
			}else
			{
				GUIStyle gs = new GUIStyle();
				// mTexture must be a Texture2D here, because the explicit cast throws otherwise.
				gs.normal.background = (Texture2D)mTexture;
				gs.active.background = (Texture2D)mTexture;
				GUI.Box(r, "", gs);
			}

			if (mClip)
			{
				GUI.EndGroup();
			}
			
			// Resets the GUI state so that later controls are not disabled or tinted.
			GUI.enabled = true;
			GUI.contentColor = Color.white;
			GUI.backgroundColor = Color.white;
						
			RenderChildren();
			
			if (mRoataAngle != 0)
			{
				GUI.matrix = matrixBackup;
			}
		}
	}

	public void UpdateToolTipPos()
	{
		mToolTipPos.x = mRect.x + mTipOff.x;
		mToolTipPos.y = mRect.y + mTipOff.y;
		mToolTipPos = mInterface.GUIToScreenPoint(mToolTipPos, false);
		
		// Keeps the tooltip inside the screen horizontally. The width comes from the tooltip
		// skin's Label fixedWidth.
		if (mToolTipPos.x < 0)
		{
			mToolTipPos.x = 0;
		}
		
		if (mToolTipPos.x > mInterface._ScreenHorRes - mToolTipWdith)
		{
			mToolTipPos.x = mInterface._ScreenHorRes - mToolTipWdith;
		}
	}
	
	public virtual bool CheckMouseState()
	{

		// if we are using it, or the thing is invisible, or the thing or its parent interface is disabled
		if (mDisabled || mNotInteractive || !mVisible || mInterface._Disabled || mInterface._NotInteractive)
			return false;
		
		Vector2 mouseCrd = Input.mousePosition;
		mouseCrd = new Vector2(mouseCrd.x, Screen.height - Input.mousePosition.y);
		mouseCrd = mInterface.ScreenToGUIPoint(mouseCrd);
		
		Vector3 adjustedCrd = new Vector3(mouseCrd.x, mouseCrd.y);
		
		// The inverse of the parent's rotation is undone first, using the matrix the parent built
		// most recently, and then this item's own rotation, so that the mouse is tested in
		// unrotated space.
		if (mParentItem != null && mParentItem.mRoataAngle != 0)
		{
			Matrix4x4 parentMtx = mParentItem.mRotMatrix.inverse;
			adjustedCrd = parentMtx.MultiplyPoint3x4(adjustedCrd);
		}
		
		if (mRoataAngle != 0)
		{
			// need to invert the local matrix, to map mouse point to local sprit space
			UpdateRotationMtx();
			adjustedCrd = mRotMatrix.inverse.MultiplyPoint3x4(adjustedCrd);
		}
		
		mouseCrd.x = adjustedCrd.x;
		mouseCrd.y = adjustedCrd.y;
			
		if (mRect.Contains(mouseCrd))
		{
			if (mClickMaskBMP != null)
			{
				// check the bitmap mask
				int texCrdX = (int)((mouseCrd.x - mRect.x) / mRect.width * mClickMaskBMP._Width);
				int texCrdY = (int)((mouseCrd.y - mRect.y) / mRect.height * mClickMaskBMP._Height);
				Color c = mClickMaskBMP.GetPixel(texCrdX,(mClickMaskBMP._Height-texCrdY-1));
				if (c.a < 0.5f)
				{
					return false;
				}
			}

			UpdateToolTipPos();
			mInterface.SetMouseOverItem(this);
			// A click registers on mouse-button release, not on press.
			if (Input.GetMouseButtonUp(0))
			{
				mInterface.SetClickedItem(this);
			}
			return true;
		}
		return false;
	}

	
	public void UpdateRectPos()
	{
		if(mCenterReg)
		{
			mRect.x = mPosition.x-mRect.width*0.5f;
			mRect.y = mPosition.y-mRect.height*0.5f;
		}
	}
	
	public virtual void UpdateRect()
	{
		// Size is the texture or skin size times the scale, for example 64 x 1.5 = 96.
		mRect.width = mScale.x * mWidth;
		mRect.height = mScale.y * mHeight;
		UpdateRectPos();
	}
	
	public virtual void SetState(UiItemState st, bool forceChange)
	{
		mState = st;
	}
}
