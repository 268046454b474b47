using UnityEngine;
using System;
using System.Collections.Generic;

public class UiCursorManager : UiInterface
{
	private UiItem mCurCursor;
	private static UiCursorManager mCursorManager;
	private static String mSavedCursorName = "";
	private bool mShowHideSystemCursor;

	public UiCursorManager()
	{
	} // ctor()

	public void SetAsCurrent()
	{
		mCursorManager = this;
	}

	/// <summary>
	/// Every cursor item follows the pointer and starts hidden and non-interactive; only SetCursor0
	/// makes one visible.
	/// </summary>
	public override UiItem AddItem(UiItem item)
	{
		UiItem ret = base.AddItem(item);
		ret.mAttachToCursor = true;
		ret.SetVisibility(false);
		ret.SetInteractive(false);
		return ret;
	} // AddItem()

	public static UiItem FindCursorItem(String cName)
	{
		if (mCursorManager==null)
			return null;

		return mCursorManager.FindItem(cName);
	} // FindCursorItem()

	//
	// Adds a texture to the list of available cursors.
	//
	public static UiItem AddTextureCursor(String cName, Texture2D tex,
		float offX, float offY, bool useButton)
	{
		if (mCursorManager==null)
			return null;

		UiItem item = null;
		item = mCursorManager.AddItem(tex, 0, 0, 0);
		item.mForceButton = useButton;
		item.SetName(cName);
		item.mCursorAttachOffset.x = offX;
		item.mCursorAttachOffset.y = offY;

		return item;
	} // AddTextureCursor()

	public static void RemoveTextureCursor(UiItem cItem)
	{
		if (mCursorManager==null)
			return;

		// Removing the current cursor leaves none, so the system pointer is shown when requested.
		if (mCursorManager.mCurCursor==cItem)
		{
			mCursorManager.mCurCursor = null;
			if (mCursorManager.mShowHideSystemCursor)
				Screen.showCursor = true;
		}
		mCursorManager.RemoveItem(cItem);
	} // RemoveTextureCursor()

	//
	// Returns the cursor manager object.
	// @return Instance of the manager, or null if no manager is set.
	//
	public static UiCursorManager GetCurCursorManager()
	{
		return mCursorManager;
	} // GetCurCursorManager()

	//
	// Sets the new way the cursor looks like. Note that this only changes the
	// visual representation.
	//
	// @param cursorName The name of the way the cursor should look.
	//
	public static void SetCursor0(String cursorName, bool showHideSystemCursor)
	{
		if (mCursorManager==null)
			return;
		if (mCursorManager.mCurCursor!=null)
		{
			// With the same name nothing changes, not even the stored system-cursor flag.
			if (mCursorManager.mCurCursor.GetName()==cursorName)
				return;
			mCursorManager.mCurCursor.SetVisibility(false);
		}
		else
		{
			// With no current cursor, an empty name is a no-op rather than a failed lookup.
			if (cursorName.Length==0)
				return;
		}

		// An unknown name leaves no current cursor, so the system pointer is shown when requested.
		mCursorManager.mCurCursor = mCursorManager.FindItem(cursorName);
		if (mCursorManager.mCurCursor==null)
			Debug.LogWarning("Cursor ["+cursorName+"] doesn't exist!");
		else
		{
			mCursorManager.mCurCursor.SetVisibility(true);
		}

		mCursorManager.mShowHideSystemCursor = showHideSystemCursor;
		if (showHideSystemCursor)
			Screen.showCursor = (mCursorManager.mCurCursor==null);
	} // SetCursor0()

	public static void RestoreCursor(String cn)
	{
		// Restores only if nothing replaced the saved name; SetCursor clears it, so a restore
		// works at most once.
		if (cn == mSavedCursorName)
		{
			SetCursor(cn, true);
		}
		else
		{
			mSavedCursorName = "";
		}
	} // RestoreCursor()

	public static String SaveAndSetCursor(String cursorName, bool showHideSystemCursor)
	{
		// Empty when no cursor was active; the caller passes this back to RestoreCursor.
		mSavedCursorName = GetCursorName();
		SetCursor0(cursorName, showHideSystemCursor);
		return mSavedCursorName;
	} // SaveAndSetCursor()

	public static void SetCursor(String cursorName, bool showHideSystemCursor)
	{
		SetCursor0(cursorName, showHideSystemCursor);
		mSavedCursorName = "";
	} // SetCursor()

	public static String GetCursorName()
	{
		if (mCursorManager!=null && mCursorManager.mCurCursor!=null)
			return mCursorManager.mCurCursor.GetName();

		return "";
	}

	//
	// Returns the current cursor item.
	// @return The active cursor item, or null if no cursors or no active cursor.
	//
	public static UiItem GetCursorItem()
	{
		if (mCursorManager==null)
			return null;

		return mCursorManager.mCurCursor;
	} // GetCursorItem()

	public void OnDisable()
	{
		// A manager that is not current leaves the active one and the system pointer alone.
		if (mCursorManager == this)
		{
			mCursorManager = null;
			Screen.showCursor = true;
			Debug.Log("Cursor manager "+name+" disabled.");
		}
	}

	public void OnEnable()
	{
		mCursorManager = this;
		// Becomes current on enable and reapplies system pointer visibility from the last
		// SetCursor0 call.
		_Priority = -1;
		Debug.Log("Cursor manager "+name+" enabled.");
		if (mShowHideSystemCursor)
			Screen.showCursor = (mCurCursor==null);
	}
}

//
// Defines tooltip properties for an item.
//
[Serializable]
public class UiToolTipInfo
{
	public GUISkin _Skin;
	public String _Text = "";
	public int _OffsetX;
	public int _OffsetY;
	public AudioClip _Sound;
} // class UiToolTipInfo

//
// Defines for a single animation.
//
[Serializable]
public class UiAnimInfo
{
	public float[] _Times;
	public Texture[] _Bitmaps;
	public String _Name;
	public float _Length;
}

//
// Hold the index of the group the item belongs to.
//
public class UiItemUserData
{
	public int _Index;
}

//
// Used to sort by priority.
//
// ex: Array.Sort(item_list, new UiItemComparer());
//
public class UiItemComparer : IComparer<UiItem>
{
	public UiItemComparer()
	{
	}

	public int Compare(UiItem x, UiItem y)
	{
		// Higher priority sorts first; equal priorities compare as 0, and Array.Sort does not keep
		// their order.
		if (x.GetPriority() == y.GetPriority())
			return 0;
		if (x.GetPriority() > y.GetPriority())
			return -1;
		return 1;
	} // Compare()
} // UiItemComparer
