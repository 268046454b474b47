using UnityEngine;
using System;
using System.Collections.Generic;

public class UiInterface : MonoBehaviour
{
	public UiItemInfo[]  _ItemInfo;
	public Vector2		 _Pos;
	public int           _Width;
	public int           _Height;
	public float         _ScreenHorRes;// this assumes that the 2D or 3D elements will be 
	public float         _ScreenVerRes;//drawn using this resolution
	public Texture       _Background;
	public bool          _StretchBg;
	public int           _Priority;
	public bool          _Visible;
	public bool          _Disabled;
	public bool 		 _NotInteractive;	
	public float         _ToolTipTextDelay;
	public float         _ToolTipSndDelay;
	public Vector2       _SlideOutPos;	// where it starts the show from
	public Vector2       _SlideInPos;		// and the end position
	public float         _SlideDuration;	// interval
	public AudioClip	 _ClickSound;

	protected Camera     mCamera;
    protected List<UiItem> mItems;
	private UiItemComparer mItemComparer;
    protected List<UiMenu>    mMenus;
    protected List<UiPopup>   mPopups;
	protected UiMenu          mSelectedMenu;
	
	protected Rect        mRect;
	protected Rect		  mBkRect;// the background rect, could differ from the item rect
    protected UiItem      mClickedItem;
    protected UiItem      mMouseOverItem;
	protected UiItem	  mMousePrevOverItem;
	private float         mToolTipTextTimer;
	private float         mToolTipSndTimer;
    private float         mSlideTimer;
    private float         mSlideDir;
	protected UiInterface mParentInterface;
	protected bool        mRefreshing;// used on interface refresh
	protected bool		  mHasGameObject;// the parent of this interface has gameobject/monobehavior
	protected string	  mOldCursorName;// stores the name of the old cursor
	protected Matrix4x4	  mMatrix;// used to position the gui and convert the coordinates
	
	// This event function is called at the level of MonoBehaviour and is
	// useful for third party scripts to listen to the event
	// but the interface code has to be called upon the right events
    public virtual void Start()
    {
        return;
    }

    public virtual void Awake()
    {
		Initialize(Camera.main);
		mHasGameObject = true;
        return;
    }
	
    // init stuff
    public virtual void Initialize(Camera cam)
    {
        // The size given in the inspector overrides the size taken from the background or the
        // design resolution, so it has to come after the base Initialize.
        Initialize(cam, _Background, _Priority);// this calls the UiInterface version of Initialize
        if(_Width > 0)
        {
            SetWidthHeight(_Width, _Height, _StretchBg);
        }

        // setup items
        foreach(UiItemInfo id in _ItemInfo)
        {
            AddItem(id);
        }

        if(_SlideDuration > 0.0f)
        {
            SetSliding(_SlideDuration, _SlideOutPos, _SlideInPos);
        }
    }


    // specific interface init
    public void Initialize(Camera cam, Texture bkTexture, int priority)
    {
        mCamera = cam;

		// On a refresh the lists already exist and the selected menu is kept, so only the items
		// are cleared before being rebuilt. On first use they are sized instead. The lists must
		// already be allocated before this runs.
		if(mRefreshing)
		{
			mItems.Clear();// empty items list but keep the same capacity
		}
		else
		{
			mItems.Capacity = 5;
			mMenus.Capacity = 3;
			mSelectedMenu = null;
        }

        _Background = bkTexture;
        // A background sets the interface size to the texture size. mBkRect is updated only in
        // this branch and in SetWidthHeight.
        if(_Background)
        {
            mRect.width  = _Background.width;//assign the specified backgroung resolution
            mRect.height = _Background.height;
            mBkRect = mRect;
        }
        else
        {
            mRect.width  = _ScreenHorRes;// take the design resolution
            mRect.height = _ScreenVerRes;
        }

        _Priority = priority;
        SetPosition(_Pos.x, _Pos.y);
    }

    public Camera GetCamera()
    {
        return mCamera;
    }

    public UiMenu GetSelectedMenu()
    {
        return mSelectedMenu;
    }

    public void SetWidthHeight(int w, int h, bool stretchbkg)
    {
        if(w > 0)
        {
            mRect.width = w;
        }
        else
        {
            mRect.width = _ScreenHorRes;// take the design resolution
        }
        if(h > 0)
        {
            mRect.height = h;
        }
        else
        {
            mRect.height = _ScreenVerRes;
        }

        if(stretchbkg)
        {
            mBkRect = mRect; // stretch to new dims
        }
    }

    public void SetPosition(float px, float py)
    {
        _Pos.x = px;
        _Pos.y = py;

        mRect.x = 0.0f;  // Interface rects are always local
        mBkRect.x = 0.0f;
        mRect.y = 0.0f;
        mBkRect.y = 0.0f;

        //reset the current gui coordinates
        UpdateMatrix();
    }

    public void SetInteractive(bool t)
    {
        _NotInteractive = !t;

        // propagate to its children
        foreach(UiMenu um in mMenus)
        {
            um.SetInteractive(t);
        }
    }

    public virtual void SetVisibility(bool t)
    {
        _Visible = t;
    }

    public void SetDisabled(bool t)
    {
        _Disabled = t;

        // propagate to its children
        foreach(UiMenu um in mMenus)
        {
            um.SetDisabled(t);
        }
    }

    public void Disable()
    { SetDisabled(true); }

    public void Enable()
    { SetDisabled(false); }

    public UiItem GetClickedItem()
    {
        return mClickedItem;
    }

    public void SetClickedItem(UiItem item)
    {
        mClickedItem = item;
    }

    public UiItem GetMouseOverItem()
    {
        return mMouseOverItem;
    }

    public void SetMouseOverItem(UiItem item)
    {
        mMouseOverItem = item;
    }

    public UiItem AddItem(UiItemInfo id)
    {
        UiItem newitem = UiItem.CreateItem(id, this);
        if(newitem != null)
        {
            AddItem(newitem);
        }
        return newitem;
    }

    // get the current number of items
    public int GetNumItems()
    {
        return mItems.Count;
    }

    public virtual void ClearItems()
    {
        mItems.Clear();
    }

    public UiItem FindItemAt(int idx)
    {
        return mItems[idx];
    }

    public int FindItemIndex(UiItem item)
    {
        return  mItems.IndexOf(item);
    }

    /* Appends the items at the end of the priority list
    */
    public UiItem AppendItem(UiItem item)
    {
        // The new priority is worked out from the items up to the given index, so the list keeps
        // its priority order without sorting.
        item.mPriority = UiItem.FindNewPriority(mItems, mItems.Count);
        mItems.Add(item);
        return item;
    }

    /* Inserts the item in the list before the specified index
     * and sorts the items by priority
    */
    public UiItem InsertItemAt(UiItem item, int idx)
    {
        if(idx == mItems.Count)
            return AppendItem(item);

        item.mPriority = UiItem.FindNewPriority(mItems, idx);
        mItems.Insert(idx, item);
        // Unlike AppendItem, this branch returns null and not the item, so callers cannot rely on
        // the return value.
        return null;
    }

    public UiItem FindItem(string iname)
    {
        if(iname == null || iname.Length == 0)
        {
            return null;
        }

        // search the children menus
        foreach(UiItem item in mItems)
        {
            if(item.GetName() == iname)
            {
                return item;
            }
            UiItem it = item.FindChildItem(iname);
            if(it != null)
            {
                return it;
            }
        }
        // A miss is logged, and null is also returned silently for a null or empty name.
        Debug.LogWarning("Item " + iname + " NOT found.");
        return null;
    }

    public virtual bool RemoveItem(UiItem item)
    {
        // The hover reference is dropped so a removed item gets no further hover or tooltip
        // handling.
        if(item == mMouseOverItem)
        {
            mMouseOverItem = null;
        }

        if(mItems.Remove(item))
        {
            return true;
        }
        return false;
    }

    public virtual UiItem AddItem(UiItem item)
    {
        // A sentinel below any expected priority. The list is re-sorted only when the new item's
        // priority beats the last item's. Adding in ascending order therefore costs no sort.
        int max_prior = -99999;
        if(mItems.Count > 0)
        {
            max_prior = mItems[mItems.Count - 1].GetPriority();
        }
        mItems.Add(item);
        if(item.GetPriority() > max_prior) // need to sort
        {
            mItems.Sort(mItemComparer);
        }
        return item;
    }


    public UiButton AddButton(Rect brect, int priority)
    {
        return (UiButton)AddItem(new UiButton(this, brect, priority));
    }

    public UiButton AddButton(Texture itexture, int px, int py, int priority)
    {
        return (UiButton)AddItem(new UiButton(this, itexture, px, py, priority));
    }

    public UiItem AddButton(GUISkin iskin, int px, int py, int priority)
    {
        return AddItem(new UiButton(this, iskin, px, py, priority));
    }

    public UiToggleButton AddToggleButton(GUISkin iskin, int px, int py, int priority)
    {
        return (UiToggleButton)AddItem(new UiToggleButton(this, iskin, px, py, priority));
    }

    public UiItem AddItem(Texture itexture, int px, int py, int priority)
    {
        return AddItem(new UiItem(this, itexture, px, py, priority));
    }

    public UiItem AddItem(Rect irect, int priority)
    {
        return AddItem(new UiItem(this, irect, priority));
    }

    public virtual UiItem3D AddItem(Transform obj, int px, int py, int priority)
    {
        UiItem item = AddItem(new UiItem3D(this, obj, px, py, priority));
        return (UiItem3D)item;
    }

    public UiText AddText(GUISkin iskin, string text, int px, int py, Rect irect, int priority)
    {
        return (UiText)AddItem(new UiText(this, iskin, text, px, py, irect, priority));;
    }

    public UiEditBox AddEditBox(GUISkin iskin, string text, int px, int py, Rect irect, int priority)
    {
        return (UiEditBox)AddItem(new UiEditBox(this, iskin, text, px, py, irect, priority));
    }

    public UiAnim2D AddAnim2D(UiAnimInfo[] anims, float px, float py, int priority)
    {
        return (UiAnim2D)AddItem(new UiAnim2D(this, anims, px, py, priority));
    }

    public UiItem3D AddItem3D(Transform obj, int priority)
    {
        return (UiItem3D)AddItem(new UiItem3D(this, obj, priority));
    }

    //instantiates the template to create a new UiItem3D
    public UiItem3D AddItem3D(Transform template, int px, int py, float sx, float sy, string iname, int priority)
    {
        UiItem item = null;
        Transform trs = null;

        trs = (Transform)Instantiate(template);//crate a copy of the reference
        trs.name = iname;
        item = AddItem(trs, px, py, priority);
        item.SetScale(sx, sy);
        return (UiItem3D)item;
    }

    public UiMenu AddMenu(UiMenu menu)
    {
        // The check is against the menu's parent being this interface, not against list
        // membership. A menu whose parent is set elsewhere can still be added twice.
        if(menu.mParentInterface == this)
        {
            Debug.LogWarning("Menu " + menu._ParentBtnName + " already added to this interfcae.");
        }
        else
        {
            mMenus.Add(menu);
        }
        return menu;
    }

    public UiPopup AddPopup(UiPopup popup)
    {
        mPopups.Add(popup);

        // Popups start hidden and open only when their mOpenItem is clicked.
        popup.SetVisibility(false);
        return popup;
    }

    public void SetSliding(float duration, Vector2 outPos, Vector2 inPos)
    {
        _SlideOutPos = outPos;
        _SlideInPos  = inPos;
        _SlideDuration = duration;
        mSlideTimer = 0.0f;
        mSlideDir   = 1.0f;
    }

    public virtual void Show(bool t)
    {
        if(_SlideDuration > 0.0f)
        {
            if(t)
            {
                // The panel must be visible while it slides in. It and its parent stay disabled
                // until SlideInEnd re-enables them.
                SetVisibility(true);//set visibility true, before run slinding
                mSlideTimer = _SlideDuration;
                mSlideDir = 1.0f;
                Disable();// while sliding UI cannot be used
                if(mParentInterface != null)
                {
                    mParentInterface.Disable();
                }
            }
            else
            {
                // Sliding out leaves the panel visible until SlideOutEnd hides it. SlideOutEnd
                // also re-enables the parent that was disabled on show.
                mSlideTimer = _SlideDuration;
                mSlideDir = -1.0f;
            }
        }
        else
        {
            SetVisibility(t);
        }
    }

    public virtual void SlideOutEnd()
    {
        if(mParentInterface != null)
        {
            mParentInterface.Enable();
        }
        SetVisibility(false);
    }

    public virtual void SlideInEnd()
    {
        Enable();
    }

    //method to get the offset for current item (menu, popup or parent interface)
    public virtual Vector2 Get2DOffset()
    {
        Vector2 off = new Vector2(mRect.x, mRect.y);
        return off;
    }

    public virtual Vector2 ScreenToGUIPoint(Vector2 screenpos)
    {
        Vector3 v = new Vector3(screenpos.x, screenpos.y, 0.0f);
        v = GetScreenToGUIMatrix().MultiplyPoint3x4(v);
        Vector2 p2 = new Vector2(v.x, v.y);
        return p2;
    }

    public virtual Vector2 GUIToScreenPoint(Vector2 uipos, bool finalscale)
    {
        Vector3 v = new Vector3(uipos.x, uipos.y, 0.0f);
        v = GetGUIToScreenMatrix().MultiplyPoint3x4(v);
        Vector2 p2 = new Vector2(v.x, v.y);
        return p2;
    }

	public virtual void EndScaleTo(UiItem item)
	{
		
	}

	public virtual void EndMoveTo(UiItem item)
	{
		
	}
	
	public virtual void EndColorBlendTo(UiItem item)
	{
			
	}
	
    // Update is called once per frame
    public virtual void Update()
    {
        // A hidden interface skips the whole update, including a pending slide, so hiding it
        // mid-slide freezes the timer.
        if(!_Visible)
        {
            return;
        }

        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            // This rebuilds the items from _ItemInfo in place, using the refresh path of
            // Initialize.
            if(Input.GetKeyUp(KeyCode.R))
            {
                mRefreshing = true;
                Initialize(mCamera);
                mRefreshing = false;
            }
        }

        // reset input status
        mClickedItem   = null;
        mMouseOverItem = null;

        if(mSlideTimer > 0.0f)
        {
            float spx = 0.0f, spy = 0.0f;
            mSlideTimer -= Time.deltaTime;
            if(mSlideTimer <= 0.0f)
            {
                mSlideTimer = 0.0f;
            }

            // Fraction of the slide done, from 0 at the start to 1 at the end, because the timer
            // counts down from _SlideDuration to 0. With a duration of 0.5 and 0.2 left, d = 1 -
            // 0.2/0.5 = 0.6.
            float d = 1.0f - mSlideTimer / _SlideDuration;
            if(mSlideDir == 1.0f)
            {
                spx = (_SlideInPos.x - _SlideOutPos.x) * d + _SlideOutPos.x;
                spy = (_SlideInPos.y - _SlideOutPos.y) * d + _SlideOutPos.y;
            }
            else
            {
                // When sliding out the same fraction runs from the in position back to the out
                // position. In at x=100 and out at x=-300 with d=0.25 gives -400*0.25+100 = 0.
                spx = (_SlideOutPos.x - _SlideInPos.x) * d + _SlideInPos.x;
                spy = (_SlideOutPos.y - _SlideInPos.y) * d + _SlideInPos.y;
            }
            // Positions are cut to whole pixels before they feed the GUI matrix.
            SetPosition((int)spx, (int)spy);

            // The timer was clamped to exactly 0 above, so this equality fires once, on the last
            // slide frame, and the end callback is never skipped.
            if(mSlideTimer == 0.0f)
            {
                if(mSlideDir == 1.0f)
                {
                    SlideInEnd();
                }
                else
                {
                    SlideOutEnd();
                }
            }
        }

        // update any matrices here
        UpdateMatrix();
		
        foreach(UiItem item in mItems)
        {
            if(!item.IsDisabled())
            {
                item.Update();
            }
        }

        // update the menu items
        foreach(UiMenu menu in mMenus)
        {
            if(!menu._Disabled)
            {
                menu.MenuUpdate();
            }
        }

        // Popups get their updates from this interface only when it was not created through Awake.
        // Otherwise they run their own.
        if(!mHasGameObject)
        {
            foreach(UiPopup popup in mPopups)
            {
                if(!popup._Disabled)
                {
                    popup.Update();
                }
            }
        }

        if(mClickedItem != null)
        {
            ProcessClicked(mClickedItem);
        }
        else
        if(Input.GetMouseButton(0))
        {
            if(mMouseOverItem != null)
            {
                ProcessMouseDown(mMouseOverItem);
            }
        }

        // process tooltip timers
        ProcessToolTip();

        // This must come after ProcessToolTip, which compares the same two fields to restart its
        // timers.
        if(mMouseOverItem != mMousePrevOverItem)
        {
            if(mMousePrevOverItem != null)
            {
                ProcessHoverExit(mMousePrevOverItem);
            }
            if(mMouseOverItem != null)
            {
                ProcessHoverEnter(mMouseOverItem);
            }

            mMousePrevOverItem = mMouseOverItem;
        }
    }

    // GUI coordinates matrix
    public void UpdateMatrix()
    {
        // uses ScreenHorRes & ScreenVerRes to get a proper asspect ratio
        // visual output would therefore be dependent on the designed resolution
        // on the ScreenToGUIPoint, GUIToScreenPoint functions

        if(mParentInterface == null)
        {
            // A root interface scales the design resolution to the real screen. On a 1920x1080
            // screen with a 960x540 design the factor is (2, 2, 1). A child uses scale 1, and the
            // parent matrix is applied to it through GetGUIToScreenMatrix.
            Vector3 sfactor = new Vector3((float)Screen.width / _ScreenHorRes, (float)Screen.height / _ScreenVerRes, 1.0f);
            mMatrix = Matrix4x4.TRS(new Vector3(_Pos.x, _Pos.y, 0.0f), Quaternion.identity, sfactor);
        }
        else//if it has a parent, take it's transform to be able to scale the items on a menu
        {
            mMatrix = Matrix4x4.TRS(new Vector3(_Pos.x, _Pos.y, 0.0f), Quaternion.identity, Vector3.one);
        }
    }

    public Matrix4x4 GetGUIToScreenMatrix()
    {
        if(mParentInterface != null)
        {
            // The parent matrix comes first, so child offsets are in the parent's scaled space and
            // get multiplied by its screen factor.
            return mParentInterface.GetGUIToScreenMatrix() * mMatrix;
        }

        return mMatrix;
    }

    public Matrix4x4 GetScreenToGUIMatrix()
    {
        if(mParentInterface != null)
        {
            // This inverts the whole chained matrix, not only the local one, so screen points map
            // into this interface's own coordinates.
            return GetGUIToScreenMatrix().inverse;
        }

        return mMatrix.inverse;
    }

    public virtual void OnGUI()
    {
        GUI.contentColor = Color.white;
        GUI.backgroundColor = Color.white;

        if(_Visible)
        {

            GUI.matrix = GetGUIToScreenMatrix();
            GUI.depth = _Priority;

            if(_Background != null)
            {
                GUI.skin = null;
                GUI.DrawTexture(mBkRect, _Background);
            }

            // Items and menus are drawn inside the interface rect, so their coordinates are local
            // to it and anything outside is clipped.
            GUI.BeginGroup(mRect);// channge to a group to handle special cases when item is to big for the bkg img
            foreach(UiItem ii in mItems)
            {
                ii.OnGUI();
            }

            foreach(UiMenu menu in mMenus)
            {
                menu.MenuOnGUI();
            }
            GUI.EndGroup();

            // process popups last so they can appear over everything
            if(!mHasGameObject)//if the interface was instanced by a monobehaviour object, it does not need to process this
            {
                foreach(UiPopup popup in mPopups)
                {
                    popup.OnGUI();
                }
            }


            // Draw rects always ontop
            // Used for ToolTips
            Rect r = new Rect(0.0f, 0.0f, _ScreenHorRes, _ScreenVerRes);
            GUI.BeginGroup(r);// start a group to avoid bad resolution on some skins
            GUI.skin = null;// leave the skin empty
            DrawToolTip();
            GUI.EndGroup();
        }
    }

    public virtual void SelectMenu(UiMenu menu)
    {
        Debug.Log("--- MESSAGE --- Menuselected.");
        // Reselecting the current menu does nothing, so its tab button stays disabled.
        if(mSelectedMenu == menu)
        {
            Debug.Log("Menu already selected");
            return;
        }
        if(mSelectedMenu != null)
        {
            mSelectedMenu.SetVisibility(false);
            // The old tab button is enabled and the new one disabled, so only unselected tabs can
            // be clicked.
            if(mSelectedMenu.mTabBtn != null)
            {
                mSelectedMenu.mTabBtn.Enable();
            }
        }
        mSelectedMenu = menu;
        menu.SetVisibility(true);
        if(menu.mTabBtn != null)
        {
            menu.mTabBtn.Disable();
            Debug.Log("--- MESSAGE --- Menu " + menu.mTabBtn.GetName() + " selected.");
        }
    }

    public virtual void ProcessChanged(UiItem item)
    {
        // update model/view
    }

    public virtual void ProcessMouseDown(UiItem item)
    {
        item.SetState(UiItemState.CLICKED, false);
    }

    public virtual void ProcessHoverExit(UiItem item)
    {
        item.SetState(UiItemState.NORMAL, false);
        // mOldCursorName is read without a null check, so it must be set to a string before the
        // first hover exit.
        if(mOldCursorName.Length > 0)
        {
            UiCursorManager.RestoreCursor(mOldCursorName);
            mOldCursorName = "";
        }
    }

    public virtual void ProcessHoverEnter(UiItem item)
    {
        item.SetState(UiItemState.HIGHLIGHT, false);
        if(item.mRollOverCursorName.Length > 0)
        {
            // The replaced cursor name is kept so the hover exit can restore it.
            mOldCursorName = UiCursorManager.SaveAndSetCursor(item.mRollOverCursorName, true);
        }
    }

    public virtual void ProcessClicked(UiItem item)
    {
        // reset state (in case of toggleable item it has changed after the clicked processing)

        item.SetState(UiItemState.NORMAL, false);

        // play sound if available
        if(item.mClickSound != null)
        {
            // Camera.current is used for click sounds, while tooltip sounds use mCamera. A
            // per-item sound takes precedence over _ClickSound.
            AudioSource.PlayClipAtPoint(item.mClickSound, Camera.current.transform.position);
        }
        else if (_ClickSound)
            AudioSource.PlayClipAtPoint(_ClickSound, Camera.current.transform.position);


        // check if popup button
        foreach(UiPopup popup in mPopups)
        {
            if(popup.mOpenItem == item)
            {
                // The interface is disabled while a popup is open. The popup that owns the clicked
                // item wins over any tab or menu.
                Disable();

                // open popup/dialog on button press
                popup.Show(true);
                return; // skip menu processing
            }
        }

        // need to check for any tabs/menubuttons
        foreach(UiMenu menu in mMenus)
        {
            // A tab click only switches menus. Other clicks go to every visible, enabled menu.
            if(menu.mTabBtn == item)
            {
                SelectMenu(menu);
                return; // skip menu processing
            }
            if(menu._Visible && !menu._Disabled)
            {
                menu.ProcessClicked(item);
            }
        }
    }

    /* Plays Tooltip sound when step on the tip gameobject
    */
    public virtual void OnToolTipSoundPlay(UiItem item)
    {
        if(item.mTipSound != null)
        {
            AudioSource.PlayClipAtPoint(item.mTipSound, mCamera.transform.position);
        }
    }

    // called when tool tip needs to be show
    public virtual void OnToolTipTextShow(UiItem item)
    {
    }

    public virtual void ProcessToolTip()
    {
        if(mToolTipTextTimer > 0.0f )
        {
            mToolTipTextTimer -= Time.deltaTime;
            // The text timer fires only after it drops below zero, and it is then pinned at 0, the
            // value DrawToolTip checks. With a delay of 0 it never starts and no tooltip is drawn.
            if(mToolTipTextTimer < 0.0f)
            {
                // mMouseOverItem can be null here if the pointer left an item on the same frame
                // the delay ran out.
                OnToolTipTextShow(mMouseOverItem);
                mToolTipTextTimer = 0.0f;
            }
        }

        if(mToolTipSndTimer > 0.0f)
        {
            mToolTipSndTimer -= Time.deltaTime;
            if(mToolTipSndTimer < 0.0f && mMouseOverItem != null)
            {
                OnToolTipSoundPlay(mMouseOverItem);
                // Setting -1 rather than 0 makes the sound play once per hover, not on every frame
                // after the delay.
                mToolTipSndTimer = -1.0f;// disable the timer
            }
        }

		// This runs before Update copies mMouseOverItem into mMousePrevOverItem, so a hover change
		// is still seen here. Both timers restart only when the hovered item changes.
		if(mMouseOverItem != mMousePrevOverItem)
        {
			// start both timers
			mToolTipTextTimer = -1.0f;// disable
			mToolTipSndTimer  = -1.0f;// disable
			
			if(mMouseOverItem != null)
			{
				if(mMouseOverItem.mToolTip.Length > 0)
				{
			        mToolTipTextTimer = _ToolTipTextDelay;
				}
				if(mMouseOverItem.mTipSound != null)
				{
			        mToolTipSndTimer = _ToolTipSndDelay;
				}
			}
        }
    }

    public virtual void DrawToolTip()
    {
        // HACK: there is a serious problem with scaling the mButton & mGroup/mBkRect rects
        // the control/item rects cannot be scaled with the resolution of the item
        // therefore if scaled the tool tips would be incorrectly positioned (over the left upper corner)

        // NOTE: there is a workaround: the children menu items are scalled with a matrix
        // menu items are draggable in the editor (it is outside a group) and therefor do no need the recalcRects functionality

        if(mMouseOverItem != null && mToolTipTextTimer == 0.0f)
        {
            GUI.skin = mMouseOverItem.mToolTipSkin;
            // The width field sets both sides, so the label rect is square.
            Rect tr = new Rect(mMouseOverItem.mToolTipPos.x, mMouseOverItem.mToolTipPos.y, mMouseOverItem.mToolTipWdith, mMouseOverItem.mToolTipWdith);
            GUI.Label(tr, mMouseOverItem.mToolTip);
        }
    }
}
