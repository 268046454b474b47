/*
 * Lays out a parent interface's items in a grid of fixed-size cells inside mRect, scrolls the
 * grid, and remembers the last clicked item as the selection. Start finds the parent interface on
 * the same GameObject and calls Initialize, which registers the menu with the parent, creates the
 * items and attaches the parent's scroll buttons. Each frame, MenuUpdate and MenuOnGUI share one
 * layout rule, GetItemRect. Each visible item is moved to its cell centre, plus its own stored
 * offset, for the update or draw call, then put back. MenuUpdate also hides items outside the view
 * and shows or enables the scroll buttons; MenuOnGUI draws clipped to mRect.
 */
using System;
using UnityEngine;

public class UiMenu : UiInterface
{
	public string _ParentInterfaceName;
	public string _ParentBtnName;
	public string _ScrollPrevBtnName;
	public string _ScrollNextBtnName;
	public Texture[] _BitmapList;
	public Vector3 _Scale = new Vector3(0, 0, 0); //if 0 then use the same size as the graphics files
    public bool _PageFlip = false;
	public Rect _MenuRect;
	public Rect _ItemRect;
    public Texture _HighlightTexture; //show when mouse overs
    public Texture _SelectedTexture;//show when current item
    public Rect _HighlightSelectedRect; //if is 0, same size as _ItemRect
    public GUISkin _ClickSkin;
    public Rect _ClickSkinRect;
    public bool _IsRow = true; //arranged up-down if false
    /// <summary>
    /// When _IsRow is true, this many items fill each column and columns run sideways; otherwise
    /// this many fill each row and rows run downward.
    /// </summary>
    public int _NumRowOrCol = 2;
	public UiItem mTabBtn;
	UiItem mUpBtn, mDnBtn;
    /// <summary>
    /// Pixel offset subtracted from every cell position. Only x changes when _IsRow is true, only y
    /// otherwise; ClearItems resets it.
    /// </summary>
    Vector2 mScrollPos = new Vector2(0, 0);
    UiItem mSelectedItem;
	
	public override void Awake()
	{
	}

	// Use this for initialization
	public override void Start () {
		// The component is looked up by type name. If it is missing, the error is logged and
		// Initialize is skipped, so mHasGameObject stays false.
		UiInterface mi = (UiInterface)gameObject.GetComponent(_ParentInterfaceName);
		if (mi == null)
		{
			Debug.LogError("Menu parent "+_ParentInterfaceName+" not found");
			return;
		}
		Initialize(mi);
		mHasGameObject=true;
	}
	
	/// <summary>
	/// Items come from _BitmapList when it has entries, otherwise from _ItemInfo. Bitmap items are
	/// plain UiItems when a click skin will supply the buttons, and UiButtons otherwise.
	/// </summary>
	public virtual void Initialize(UiInterface parentInt)
	{
		Initialize(parentInt,parentInt.FindItem(_ParentBtnName), _MenuRect, _ItemRect, _ClickSkin, _Background, _Priority, _HighlightTexture, _SelectedTexture);
		UiItem item=null;
		if (_BitmapList.Length>0)
		{
			foreach (Texture t in _BitmapList)
			{
                if (_ClickSkin)
                { item = new UiItem(this, t, _ItemRect.x, _ItemRect.y, _Priority); }
                else { item = new UiButton(this, t, _ItemRect.x, _ItemRect.y, _Priority); }
				if (_Scale.x>0)
				{
					item.SetScale(_Scale.x,_Scale.y);
				}
				AddItem(item);
				item.SetCenterReg(true);
			}
		}
		else
		{
			foreach (UiItemInfo info in _ItemInfo)
			{
				item = AddItem(info);
				item.SetCenterReg(true);
			}
		}
        // Scroll buttons are looked up in the parent only when a previous-button name is set.
        if (_ScrollPrevBtnName.Length > 0)
        {
            SetScrollButtons(parentInt.FindItem(_ScrollPrevBtnName), parentInt.FindItem(_ScrollNextBtnName), _PageFlip);
        }
		SetVisibility(_Visible);
		if (_Disabled)
		{ Disable(); }
		else { Enable(); }
        // A zero-width highlight rect takes the cell size but keeps its own x and y. MenuOnGUI
        // then treats that x and y as an offset within each cell.
        if (_HighlightSelectedRect.width == 0)
        {
            _HighlightSelectedRect.width = _ItemRect.width;
            _HighlightSelectedRect.height = _ItemRect.height;
        }

	}

    /// <summary>
    /// Copies the rects, skin and textures, takes the camera from the parent, and registers this
    /// menu through AddMenu. This overload creates no items.
    /// </summary>
    public void Initialize(UiInterface parentInt,
        UiItem tabItem, Rect menuRect, Rect itemRect, GUISkin clickSkin, Texture bkTexture, int priority,
        Texture hlTexture, Texture slTexture)
    {
        Initialize(parentInt.GetCamera(), bkTexture, priority);
        mTabBtn = tabItem;
        mRect = menuRect;
        _ItemRect = itemRect;
        _ClickSkin = clickSkin;
        _HighlightTexture = hlTexture;
        _SelectedTexture = slTexture;
        parentInt.AddMenu(this);
        mParentInterface = parentInt;
        SetVisibility(_Visible);
        if (_Disabled)
        { Disable(); }
        else { Enable(); }
    }

    public override void SetCursor(UiCursor c)
    {
        mParentInterface.SetCursor(c);
    }

    public override void ClearItems()
	{
		base.ClearItems();
		mScrollPos.y=0;
		mScrollPos.x=0;
	}

	/// <summary>
	/// Every added item is registered by its centre, because the layout places items at cell
	/// centres. Scaling applies only above 0.001, so the default zero scale keeps the graphic's own
	/// size.
	/// </summary>
	public override UiItem AddItem(UiItem item)
	{
		UiItem ret = base.AddItem(item);
		item.SetCenterReg(true);
		if (_Scale.x>0.001f)
		{
			item.SetScale(_Scale.x,_Scale.y);
		}
		return ret;
	}
	public override UiItem3D AddItem(Transform obj, int px, int py, int priority)
	{
		UiItem3D ret = base.AddItem(obj, px, py, priority);
		// 3D items start hidden.
		ret.SetVisibility(false);
		UtUtilities.SetObjectSelfLite(obj, true);
		return ret;
	}

    /// <summary>
    /// Passing isCol as true makes items fill rows of num and scroll vertically.
    /// </summary>
    public void SetRowCol(bool isCol, int num)
    {
        _IsRow = !isCol;
        _NumRowOrCol = num;
    }

    public void SetScrollButtons(UiItem upbtn, UiItem dnbtn, bool pageflip)
    {
        mUpBtn = upbtn;
        mDnBtn = dnbtn;
        _PageFlip = pageflip;
    }
    
    public UiItem GetSelectedItem()
    {
        return mSelectedItem;
    }

    /// <summary>
    /// Called by MenuUpdate with the clicked item and its index in mItems. The base version only
    /// records the selection.
    /// </summary>
    public virtual void ProcessSelected(UiItem item, int idx)
    {
        mSelectedItem = item;
    }

    //if the given item in this rect
    private bool RectCollides(float w, float h, Rect r2)
    {
        return (
            (
            ((0 <= r2.x + r2.width - 1) && (w - 1 >= r2.x))
            && ((0 <= r2.y + r2.height - 1) && (h - 1 >= r2.y))
            )
            );
    }

    /// <summary>
    /// The scroll offset divided by the cell size, truncated, gives the first visible column or
    /// row; multiplying by items per line gives its first item. With _IsRow, width 64, scroll x 128
    /// and _NumRowOrCol 2, the result is 2*2=4.
    /// </summary>
    public int GetTopItemIdx()
    {
        int i=0;
        if (_IsRow)
        {
            i = (int)((mScrollPos.x) / _ItemRect.width); 
        }
        else
        {
            i = (int)((mScrollPos.y) / _ItemRect.height); 
        }
        i *= _NumRowOrCol;
        return i;
    }
    
    /// <summary>
    /// Returns null when the index falls outside mItems, for example in an empty menu.
    /// </summary>
    public UiItem GetTopItem()
    {
        int i = GetTopItemIdx();
        if ((i >= 0) && (i < mItems.Count))
            return mItems[i];
        else
            return null;
    }

    /// <summary>
    /// Called only when a scroll actually moved the offset.
    /// </summary>
    public virtual void OnScrolled(float dir) { }

    /// <summary>
    /// A dir of +1 moves toward the start and -1 toward the end; the axis follows _IsRow.
    /// </summary>
    void Scroll(float dir)
    {
        Debug.Log("Menu scroll" + dir);
        Vector2 oldPos = mScrollPos;
        if (_IsRow)
        {
            ScrollLR(dir);
        }
        else
        {
            ScrollUD(dir);
        }
        if (oldPos != mScrollPos)
            OnScrolled(dir);
    }

    /// <summary>
    /// The row count is rounded up, so a partly filled last row still counts toward the content
    /// height.
    /// </summary>
    void ScrollUD(float dir)
    {
        int numRow = mItems.Count / _NumRowOrCol;
        if (mItems.Count % _NumRowOrCol > 0)
            numRow++;

        float h = numRow * _ItemRect.height;
        if (mRect.height >= h)
            return; //nothing to scroll

        if (_PageFlip)
        {
            // The page size counts a partly visible row as a whole one. With menu height 250 and
            // cell 100 that gives 2, then 3, so each flip moves 300 pixels.
            int pageItemRow = (int)(mRect.height / _ItemRect.height);
            if (mRect.height > _ItemRect.height * pageItemRow)
                pageItemRow++;
            // A negative dir raises the offset. In page mode, moving toward the end accepts any
            // offset below the content height, so the last page may be mostly empty. With content
            // height 500 the offset goes 0 to 300, and 600 is rejected.
            float y = mScrollPos.y - dir * (pageItemRow) * (_ItemRect.height);
            if (dir < 0)
            {//scroll down
                if (y < h)
                    mScrollPos.y = y;
            }
            else
            { //scroll up
                if (y >= 0)
                    mScrollPos.y = y;
            }
        }
        else
        {
            // In step mode, moving toward the end requires the remaining content to still fill the
            // view. With content 500, view 300 and cell 100, the offset stops at 200, because at
            // 300 only 200 pixels would remain. Negative offsets are always rejected.
            float y = mScrollPos.y - dir * _ItemRect.height;
            if (dir < 0)
            {//scroll down
                if (h - y >= mRect.height)
                    mScrollPos.y = y;
            }
            else
            { //scroll up
                if (y >= 0)
                    mScrollPos.y = y;
            }
        }
        Debug.Log("Scrolled UD " + mScrollPos.ToString());
    }
    /// <summary>
    /// Same rules as ScrollUD, applied along x with column counts and widths.
    /// </summary>
    void ScrollLR(float dir)
    {
        int numCol = mItems.Count / _NumRowOrCol;
        if (mItems.Count % _NumRowOrCol > 0)
            numCol++;

        float w = numCol * _ItemRect.width;
        if (mRect.width >= w)
            return; //nothing to scroll

        if (_PageFlip)
        {
            int pageItemCol = (int)(mRect.width / _ItemRect.width);
            if (mRect.width > _ItemRect.width * pageItemCol)
                pageItemCol++;
            float x = mScrollPos.x - dir * (pageItemCol) * (_ItemRect.width);
            if (dir < 0)
            {//scroll down
                if (x < w)
                    mScrollPos.x = x;
            }
            else
            { //scroll up
                if (x >= 0)
                    mScrollPos.x = x;
            }
        }
        else
        {
            float x = mScrollPos.x - dir * _ItemRect.width;
            if (dir < 0)
            {//scroll down
                if (w - x >= mRect.width)
                    mScrollPos.x = x;
            }
            else
            { //scroll up
                if (x >= 0)
                    mScrollPos.x = x;
            }
        }
        Debug.Log("Scrolled LR" + mScrollPos.ToString());
    }

    /// <summary>
    /// Shows or hides every item; MenuUpdate then re-hides, each frame, those outside the view.
    /// </summary>
    public override void SetVisibility(bool t)
	{
		_Visible = t;
		foreach (UiItem item in mItems)
		{
			item.SetVisibility(_Visible);
		}
	}

	/// <summary>
	/// Scroll buttons move the grid first; every click, scroll buttons included, still reaches the
	/// base handling.
	/// </summary>
	public override void ProcessClicked(UiItem item)
	{
		if (item == mUpBtn)
		{
			Scroll(1);
		}else if (item == mDnBtn)
		{
			Scroll(-1);
		}
		base.ProcessClicked(item);
	}

    /// <summary>
    /// Returns the cell in menu-local coordinates, after scrolling. With _IsRow, _NumRowOrCol 2 and
    /// 64x32 cells, index 3 is column 1, row 1, so the cell is at (64,32) minus the scroll offset.
    /// </summary>
    Rect GetItemRect(int idx)
    {
        float x, y;
        int colIdx, rowIdx;
        if (_IsRow)
        {
            colIdx = idx/_NumRowOrCol;
            rowIdx = idx % _NumRowOrCol;
        }
        else
        {
            colIdx = idx % _NumRowOrCol;
            rowIdx = idx / _NumRowOrCol;
        }
        x = colIdx * _ItemRect.width - mScrollPos.x;
        y = rowIdx * _ItemRect.height - mScrollPos.y;
        return new Rect(x, y, _ItemRect.width, _ItemRect.height);
    }

    /// <summary>
    /// Adds the mRect origin to give the cell in the coordinates outside the menu group.
    /// </summary>
    public Rect GetMenuItemRect(int idx)
    {
        Rect rr = GetItemRect(idx);
        rr.x += mRect.x;
        rr.y += mRect.y;
        return rr;
    }
	//should be called after UiManager has called MenuUpdate on all menus and bags
	public void MenuUpdate()
	{
		// Releasing R re-runs Initialize with the stored parent, with mRefreshing set during the
		// call.
		if (Input.GetKeyUp(KeyCode.R))
		{
			mRefreshing = true;
			Initialize(mParentInterface);
			mRefreshing = false;
		}
		if (!_Visible)
		{
			return;
		}
		// Both are cleared so that only this pass's item updates can set them; the check after
		// item.Update relies on that.
		mClickedItem=null;
        mMouseOverItem = null;
        Rect rr = new Rect(0,0,0,0);
		int idx= -1;
        float ox, oy;
        Vector2 pos;
        int curIdx = -1;
        bool atTop = false;
        bool atBtm = false;
        // Becomes true once a visible item is seen. Hidden items before it set atTop (content
        // above the view); hidden items after it set atBtm.
        bool isFirst=false;
		foreach (UiItem item in mItems)
		{
			idx++;
			rr = GetItemRect(idx);
            if (RectCollides(mRect.width, mRect.height, rr))
			{
				mItems[idx].SetVisibility(true);
                pos = item.GetPosition(false);
                ox = pos.x;
                oy = pos.y;
                // The item is moved to its cell centre, plus its stored offset, so its update
                // hit-tests where it is drawn. Its position is restored afterward so the stored
                // value stays an offset.
                float x = rr.x + rr.width * 0.5f + pos.x;
                float y = rr.y + rr.height * 0.5f + pos.y;
                item.SetPosition((int)x, (int)y);
                item.Update();
                item.SetPosition(ox, oy);
                if (mClickedItem == item)
                {
                    mSelectedItem = item;
                    mClickedItem = item;
                    curIdx = idx;
                }
                isFirst = true;
            }
			else
			{
				item.SetVisibility(false);
                if (isFirst)
                {
                    atBtm = true;
                }
                else
                {
                    atTop=true;
                }
			}
		}
        // When no item is hidden, both scroll buttons disappear. Otherwise each is shown and
        // enabled only when hidden content lies in its direction.
        if (!atTop && !atBtm)
        {//turn off up-down
            if (mUpBtn != null) { mUpBtn.SetVisibility(false); }
            if (mDnBtn != null) { mDnBtn.SetVisibility(false); }
        }
        else
        {
            if (mUpBtn!=null) 
            {
                if (mUpBtn != null) mUpBtn.SetVisibility(true);
                if (atTop) mUpBtn.Enable(); else mUpBtn.Disable(); 
            }
            if (mDnBtn!=null) 
            {
                if (mDnBtn != null) mDnBtn.SetVisibility(true);
                if (atBtm) mDnBtn.Enable(); else mDnBtn.Disable(); 
            }
        }
        if (mMouseOverItem != null)
        {
            mParentInterface.SetMouseOverItem(mMouseOverItem);
        }
        // The click is passed to the parent first, then to ProcessSelected with the item's index.
        if (mClickedItem != null)
        {
            mParentInterface.SetClickedItem(mClickedItem);
            ProcessSelected(mSelectedItem, curIdx);
        }
	}

    /// <summary>
    /// Clearing the selection first stops MenuOnGUI from drawing a selection for a removed item.
    /// </summary>
    public override bool RemoveItem(UiItem item)
    {
        if (item == mSelectedItem)
            mSelectedItem = null;
        return base.RemoveItem(item);
    }

	/// <summary>
	/// Drawing is done in MenuOnGUI and updating in MenuUpdate, so these per-component hooks stay
	/// empty.
	/// </summary>
	public override void OnGUI(){
	}
	public override void Update(){
	}

	//should be called after UiManager has called MenuOnGUI on all bags/menus
	public void MenuOnGUI(){
		// Returns until Initialize has recorded a parent, for example when Start failed to find
		// it.
		if (mParentInterface == null)
		{ return; }
		if (!_Visible)
		{
			return;
		}
		GUI.contentColor = Color.white;
		GUI.backgroundColor = Color.white;
		
		// The background is drawn at mBkRect with the default skin, outside the clipping group.
		if(_Background != null) {
            GUI.skin = null;
			GUI.DrawTexture(mBkRect, _Background);
		}

        float ox, oy;
        Vector2 pos;
        Rect rr = new Rect(0, 0, 0, 0);
        Rect rr2 = new Rect(0, 0, 0, 0);
        // The group makes GetItemRect's local coordinates relative to mRect and clips partly
        // visible cells.
        GUI.BeginGroup(mRect);
        int idx = -1;
        foreach (UiItem item in mItems)
        {
            idx++;
            rr = GetItemRect(idx);
            if (RectCollides(mRect.width, mRect.height, rr))
            {
                pos = item.GetPosition(false);
                ox = pos.x;
                oy = pos.y;
                float x = rr.x + rr.width * 0.5f + pos.x;
                float y = rr.y + rr.height * 0.5f +pos.y;
                item.SetPosition((int)x, (int)y);
                item.OnGUI();

                item.SetPosition(ox, oy);
                // On an enabled menu with a click skin, each cell gets a button with an empty
                // label carrying the item's tooltip, offset by _ClickSkinRect when that has a
                // width.
                if (!_Disabled && _ClickSkin)
                {
                    GUI.skin = _ClickSkin; //user supplied clickable buttons
                    if (_ClickSkinRect.width > 0)
                    {
                        rr2 = new Rect(_ClickSkinRect.x + rr.x, _ClickSkinRect.y + rr.y, _ClickSkinRect.width, _ClickSkinRect.height);
                    }
                    else
                        rr2 = rr;
                    if (GUI.Button(rr2, new GUIContent("", item.mToolTip)))
                    {
                    }
                }
                // The hover highlight, shown only for enabled items, takes precedence over the
                // selected texture, so each item gets at most one overlay.
                if ((_HighlightTexture != null) && (mMouseOverItem == item) && !item.IsDisabled())
                {
                    if (_HighlightSelectedRect.width > 0)
                    {
                        rr2 = new Rect(_HighlightSelectedRect.x + rr.x, _HighlightSelectedRect.y + rr.y, _HighlightSelectedRect.width, _HighlightSelectedRect.height);
                    }
                    else
                        rr2 = rr;
                    GUI.DrawTexture(rr2, _HighlightTexture);
                }
                else if ((_SelectedTexture != null) && (mSelectedItem == item))
                {
                    if (_HighlightSelectedRect.width > 0)
                    {
                        rr2 = new Rect(_HighlightSelectedRect.x + rr.x, _HighlightSelectedRect.y + rr.y, _HighlightSelectedRect.width, _HighlightSelectedRect.height);
                    }
                    else
                        rr2 = rr;
                    GUI.DrawTexture(rr2, _SelectedTexture);
                }
            }
        }
        GUI.EndGroup();

    }
}
