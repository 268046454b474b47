/*
 * Sets up an item from its data record (scale, enabled state, visibility, tooltip, child items,
 * click mask, rotation), draws it through Unity's immediate-mode GUI and hit-tests the mouse
 * against it. SetRotation only stores the angle and pivot; UpdateRotationMtx turns them into
 * mRotMatrix, and both OnGUI and CheckMouseState rebuild it when the angle is non-zero. A child's
 * hit test uses its parent's mRotMatrix as last built, not a fresh one. FindNewPriority picks a
 * priority value for inserting into a list ordered by descending priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UiItem
{
	protected UiItemState mState;

	protected Vector2 mPivotPt;
	protected float mRotateAngle;
	/// <summary>
	/// Rotation about the pivot in GUI coordinates, valid only for mPosition as of the last
	/// UpdateRotationMtx call.
	/// </summary>
	protected Matrix4x4 mRotMatrix;

    protected Texture2D mClickMask;
	/// <summary>
	/// When non-null, CheckMouseState also requires the mask pixel under the pointer to be mostly
	/// opaque.
	/// </summary>
	protected GrBitmap mClickMaskBMP;

	public void SetData(UiItemInfo uidata)
	{
		SetName(uidata._Name);

		// A zero x scale leaves the current scale unchanged.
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
		if(mCenterReg)
		{
			UpdateRect();
		}

        if (uidata._ChildItems != null)
        {
            foreach (UiItemInfoC childItem in uidata._ChildItems)
            {
                // Children are created against this item's interface.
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

        // Stores the values only; the matrix is built later, when drawing or hit-testing.
        SetRotation(uidata._RotateAngle, uidata._RotationPivot.x, uidata._RotationPivot.y);
	}
	
	/// <summary>
	/// Priorities fall toward the end of the list, e.g. [50, 30]: index 0 gives 60, index 1 gives
	/// (50+30)/2 = 40, index 2 gives 20, an empty list gives 100. Equal neighbours return their
	/// shared value.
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
	
	// tooltips
	public void SetToolTipSound(AudioClip snd)
	{
		mTipSound = snd;
	}
	
	public virtual void SetRotation(float rAngle, float pivotX, float pivotY)
	{
		mRotateAngle = rAngle;
		mPivotPt.x = pivotX;
		mPivotPt.y = pivotY;
	}

	/// <summary>
	/// Builds T(p)·R·T(−p), so points rotate around the global pivot p, e.g. pivot (10,0) at
	/// position (100,50) rotates around (110,50).
	/// </summary>
	public void UpdateRotationMtx()
	{
		Vector2 globalPos = mPivotPt + mPosition;
		Matrix4x4 S, DT;
		
		Vector3 v3R = new Vector3(globalPos.x, globalPos.y, 0);
		S = Matrix4x4.TRS(v3R, Quaternion.Euler(0, 0, mRotateAngle), Vector3.one);
		
		Vector3 v3DT = new Vector3(-globalPos.x, -globalPos.y, 0);
		DT = Matrix4x4.TRS(v3DT, Quaternion.identity, Vector3.one);
		
		
		mRotMatrix = S * DT;
		
	}
	
	/// <summary>
	/// mRotMatrix for GUI.matrix, which applies after the groups' offsets: the pivot is moved by
	/// the interface's origin in virtual coordinates, its parents' added up.
	/// </summary>
	public Matrix4x4 GetDrawRotationMtx()
	{
		// o is the interface's GUI origin in screen space; wrapping mRotMatrix with T(o) and T(−o)
		// shifts its pivot by that origin.
		Vector2 o = mInterface.GUIToScreenPoint(Vector2.zero, false);
		return Matrix4x4.TRS(o, Quaternion.identity, Vector3.one) * mRotMatrix * Matrix4x4.TRS(Vector2.zero - o, Quaternion.identity, Vector3.one);
	}
	
	// rendering callback
	public virtual void OnGUI()
	{
		if (mVisible == false)
			return;
		
		GUI.skin = null;
		if (mTexture != null)
		{
			// The matrix is backed up only when rotating, and restored under the same condition.
			Matrix4x4 matrixBackup = Matrix4x4.identity;
			if (mRotateAngle != 0)
			{
				matrixBackup = GUI.matrix;
				UpdateRotationMtx();
				GUI.matrix = GUI.matrix * GetDrawRotationMtx();
			}
			
			GUI.contentColor = mBlendColor;
			GUI.backgroundColor = mBlendColor;
			bool enabled = (!mDisabled) && (!mInterface._Disabled);
			bool interactive = (!mNotInteractive) && (!mInterface._NotInteractive);
			// Non-interactive items leave GUI.enabled as it was, so they are not greyed out when
			// disabled.
			if (interactive)
			{
				GUI.enabled = enabled;
			}
			
			Rect r;
			// When clipping, the texture is drawn at mOuterRect relative to a group placed at
			// mRect.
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
				// Both normal and active backgrounds use the texture, so pressing does not change
				// the look.
				GUIStyle gs = new GUIStyle();
				gs.normal.background = (Texture2D)mTexture;
				gs.active.background = (Texture2D)mTexture;
				GUI.Box(r, "", gs);
			}

			if (mClip)
			{
				GUI.EndGroup();
			}
			
			GUI.enabled = true;
			GUI.contentColor = Color.white;
			GUI.backgroundColor = Color.white;
						
			// Children are drawn after colours and enabled state are reset, but still under this
			// item's rotation matrix.
			RenderChildren();
			
			if (mRotateAngle != 0)
			{
				GUI.matrix = matrixBackup;
			}
		}
	}

	
	/// <summary>
	/// Reports hover and left-button release to the interface; returns true while the pointer is
	/// inside the rect and, with a click mask, over a pixel of alpha 0.5 or more.
	/// </summary>
	public virtual bool CheckMouseState()
	{

		// if we are using it, or the thing is invisible, or the thing or its parent interface is disabled
		if (mDisabled || mNotInteractive || !mVisible || mInterface._Disabled || mInterface._NotInteractive)
			return false;
		
		Vector2 mouseCrd = Input.mousePosition;
		// Input.mousePosition has its origin at the bottom left; GUI coordinates start at the top
		// left.
		mouseCrd = new Vector2(mouseCrd.x, Screen.height - Input.mousePosition.y);
		mouseCrd = mInterface.ScreenToGUIPoint(mouseCrd);
		
		Vector3 adjustedCrd = new Vector3(mouseCrd.x, mouseCrd.y);
		
		if (mParentItem != null && mParentItem.mRotateAngle != 0)
		{
			// Undoes the parent's rotation first, then this item's own.
			Matrix4x4 parentMtx = mParentItem.mRotMatrix.inverse;
			adjustedCrd = parentMtx.MultiplyPoint3x4(adjustedCrd);
		}
		
		if (mRotateAngle != 0)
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
				// Texture rows count from the bottom, so the row index is flipped.
				Color c = mClickMaskBMP.GetPixel(texCrdX,(mClickMaskBMP._Height-texCrdY-1));
				if (c.a < 0.5f)
				{
					return false;
				}
			}

			UpdateToolTipPos();
			mInterface.SetMouseOverItem(this);
			// A click registers on release of the left button while the pointer is over the item.
			if (Input.GetMouseButtonUp(0))
			{
				mInterface.SetClickedItem(this);
			}
			return true;
		}
		return false;
	}

	
	public virtual void SetState(UiItemState st, bool forceChange)
	{
		mState = st;
	}
}
