using UnityEngine;
using System.Collections.Generic;

/** @file UiInterface.cs
 * This file contains class UiInterface.
 */

/*!
 * \brief
 * Purpose: Draw on-screen menus.
 *
 * An UIInterface is a combination of several UiItems with a background image.
 * UIInterface is designed to utilize the Unity GUI system, behaviors of all
 * UiItems are expected to be established on the screen space coordinates, for
 * optimized development and easier screen distortion (stretching). You can also
 * break this rule easily by using UiItem3D instances to place items in world space.
 *
 * When you drag your UiItemInfo array to the inspector's <B>_ItemInfo</B> property
 * (see UiItemInfo class), the UIInterface can draw the items on the screen. You
 * can also use more precisely verbose UiInterface methods to add your UiItems on
 * the fly (e.g. AddButton method), or obtain your UiItem references by calling
 * FindItem method. However you must call the Initialize method once when the UiItems are
 * all added. This method resets the UiInterface instance to use (you need to initialize the UiItems
 * separately).
 *
 * UiText, _SlideInPos, _SlideDuration, _ClickSound, _ToolTipTextDelay, _ToolTipSndDelay.
 *
 * When a button, toggle button, or checkbutton is clicked on, the UIInterface class
 * <B>_ClickSound</B> is played at the interface's camera, unless the item supplies its own
 * AudioClip in UiItem._ClickSound.
 *
 * To play a sound (AudioSource) on mouse-over action, you can utilize UIInterface.<B>_ToolTipSndDelay</B>.
 *
 * UiMenu is a copy of the UiInterface, also containing UiItems. It has designated
 * tabs (which is added by UiInterface.AddButton method), so that a menu can be switched
 * over the other. UiPopup is a little bit difference. It works just like a modal. UIInterface is
 * user-created, with exclusive ownership of UiItems to share.
 *
 * You can create various types of UIItem-derived class, i.g. UiButton,
 * UiCheckButton, UiProgressBar. Those classes have specialized functions of
 * your needs. Each UIItem-derived has its own manipulation file. Please
 * refer to UiButton.cs, UiCheckButton.cs, and UiButtonManager.cs files to
 * find out how you can create your own.
 *
 * For other behavioral properties, please read the tutorial document.
 */

public enum UiClickEvent {None, Clicked, BackGround}

public enum UiTextAlign {Left = 0, Center = 1, Right = 2}

public enum SlideType {None, SlideIn, SlideOut}

/*! \class UiInterface
 * \brief
 * Initialize and displays a set of UiItems, stored in an array.
 *
 * UiInterface is a combination of several UiItems with a background image.
 * UIInterface is designed to utilize the Unity GUI system, behaviors of all
 * UiItems are expected to be established on the screen space coordinates, for
 * optimized development and easier screen distortion (stretching). You can also
 * break this rule easily by using UiItem3D instances to place items in world space.
 *
 * When you drag your UiItemInfo array to the inspector's _ItemInfo property
 * (see UiItemInfo class), the UiInterface can draw the items on the screen. You
 * can also use more precisely verbose UiInterface methods to add your UiItems on
 * the fly (e.g. AddButton method), or obtain your UiItem references by calling
 * FindItem method. However you must call the Initialize method once when the UiItems are
 * all added. This method resets the UiInterface instance to use (you need to initialize the UiItems
 * separately).
 *
 * To play a sound (AudioSource) on mouse-over action, you can utilize _ToolTipSndDelay.
 *
 * UiMenu is a copy of the UiInterface, also containing UiItems. It has designated
 * tabs (which is added by UiInterface.AddButton method), so that a menu can be switched
 * over the other. UiPopup is a little bit difference. It works just like a modal. UiInterface is
 * user-created, with exclusive ownership of UiItems to share.
 *
 * You can create various types of UiItem-derived class, i.g. UiButton,
 * UiCheckButton, UiProgressBar. Those classes have specialized functions of
 * your needs. Each UIItem-derived has its own manipulation file. Please
 * refer to UiButton.cs, UiCheckButton.cs, and UiButtonManager.cs files to
 * find out how you can create your own.
 *
 * For other behavioral properties, please read the tutorial document.
 */ 
 
public partial class UiInterface : MonoBehaviour 
{
    /// A list of UiItemInfos to create items automatically in Inspector
	public UiItemInfo[]		_ItemInfo;

    /// UiInterface's position
	public Vector2			_Pos;
    /// UiInterface's width in pixels (regular size is specified by UiInterface.ScreenHorRes &amp; ScreenVerRes)
	public int				_Width;
    /// UiInterface's height in pixels
	public int				_Height;
    
    /// Width of backgound-compatible resolution
    public float            _ScreenHorRes;
    /// Height of backgound-compatible resolution
    public float            _ScreenVerRes;

    /// Backgound texture (optional)
	public Texture			_Background;
    /// Set true to stretch the background texture
    public bool             _StretchBg;
    
    /// UI item drawing order (lower priority will be drawn first)
	public int				_Priority;
    /// Interface visibility 
	public bool				_Visible;
    /// Disable all items in this interface
    public bool             _Disabled;
    /// Disable all items in this interface except '_Visible' state  
    public bool             _NotInteractive;
    
    /// Delay time until tootip text shows up after mouse over
    public float            _ToolTipTextDelay;
    /// Delay time until tootip sound is played after mouse over
    public float            _ToolTipSndDelay;
    
    /// Position to get out screen
    public Vector2          _SlideOutPos;
    /// Position to get in screen
    public Vector2          _SlideInPos;
    /// Time to transit in or out
    public float            _SlideDuration;
    
    /// Global click sound (if _ClickSound of item is null)
    public AudioClip        _ClickSound;
    
	/// Associated camera for drawing
	protected Camera		mCamera;
    /// Mouse cursor 
	protected UiCursor		mCursor;

    /// List of UiItems within this interface
	protected List<UiItem>	mItems = new List<UiItem>();
	private UiItemComparer  mItemComparer = new UiItemComparer(); 	    
    /// List of tabbed-menus within this interface
	protected List<UiMenu>	mMenus = new List<UiMenu>();  
    /// List of popups within this interface
	protected List<UiPopup> mPopups = new List<UiPopup>();  

    /// Total number of items in 'mItems' array
	protected int			mNumItems;

    /// Currently selected menu that contain this item (can be null)
	protected UiMenu		mSelectedMenu;
	
    /// Interface rect in pixels
	protected Rect			mRect;
    /// Background rect in pixels
    protected Rect          mBkRect;

    /// Currently clicked item to be processed by ProcessClicked function
    protected UiItem        mClickedItem;
    
    /// Current item that cursor is on top of it
    protected UiItem        mMouseOverItem;
    
    /// Item that has been cursored on (to detect event)
    protected UiItem        mMousePrevOverItem;

    /// Hover timer for tool tip text 
    float                   mToolTipTextTimer;
    /// Hover timer for tool tip audio
    float                   mToolTipSndTimer;

    /// Overall sliding motion timer
    float                   mSlideTimer;
    /// Sliding motion direction (1.0-slide in, -1.0-slide out, 0-none)
    float                   mSlideDir;

    /// Parent UiInterface (if this is a menu)
    protected UiInterface   mParentInterface;
    
    /// Refresh UIInterface
    protected bool          mRefreshing;
    
    /// m_Interface is gameobject but not fully initiated because _visible is false
    protected bool          mHasGameObject;

    /// Cursor name before mouse over
    protected string        mOldCursorName = "";


/**
 * @brief
 * Start (nothing to do here; initialization is done in Awake)
 *
 * @returns nothing (void)
 * @param nothing   
 */
 
    public virtual void Start()
    {
    }
        
        
/**
 * @brief
 * Awake everything
 *
 * If UiInterface has a game object, then call this function. If UiInterface instance
 * has not game object, use Initialize function instead. For developers: Awake is the 
 * first message like a Constructor. It's invoked only if the instance is created as a 
 * game object. OnGUI function doesn't wait for Awake to complete, so it is possible to
 * see early frames of GUI layout being drawn, if there is an amount of lag between scene
 * loading and all Awake calls have completed.
 *
 * @returns nothing (void)
 * @param nothing   
 */
 
	public virtual void Awake() 
	{
		// Awake always uses Camera.main; use Initialize directly to choose another camera.
		Initialize(Camera.main);
		mHasGameObject = true;
	}

/**
 * @brief
 * Initialize everything
 *
 * If UiInterface instance has no associated game object, you must call this
 * function once before you use GUI functions. If UiInterface instance
 * has a game object, you can use Awake function that calls this function internally.
 * This function adds _ItemInfolist to UiItems, and adds UiItems to
 * UiInterface instance.
 *
 * @returns nothing (void)
 * @param cam   GUI drawing (rendering) camera (Camera)
 */
 
	public virtual void Initialize(Camera cam)
	{	
		// Called again, as to choose another camera, it rebuilds the items from _ItemInfo rather
		// than adding them twice.
		mItems.Clear();
		mNumItems = 0;
		Initialize(cam, this._Background, this._Priority);
     
        // A _Width of 0 or less keeps the size taken from the background or the virtual
        // resolution; a positive width with _Height 0 falls back to _ScreenVerRes for the height.
        if (_Width > 0)
            SetWidthHeight(this._Width, this._Height, _StretchBg);
          
		// Throws if _ItemInfo is null; for code-built interfaces it has to be an empty array.
		foreach (UiItemInfo id in this._ItemInfo)
			AddItem(id);
			
		// Sliding is configured only for a positive duration, so an interface with a duration of 0
		// shows and hides immediately.
		if (this._SlideDuration > 0)
		    SetSliding(this._SlideDuration, this._SlideOutPos, this._SlideInPos);
	}

/**
 * @brief Initialize UiInterface
 *
 * Set UiInterface's camera, backgound texture and its priority.
 * Call this function when you use UiInterface withot game object.
 *
 * @returns nothing (void)
 * @param cam   GUI drawing (rendering) camera (Camera)   
 * @param bkTexture   UiInterface's background texture (Texture)
 * @param priority   UiInterface's priority (int)
 */
 
	public void Initialize(Camera cam, Texture bkTexture, int priority) 
	{
		mCamera = cam;
		
		// On refresh the items are cleared but menus, popups and the selected menu are kept.
		if (this.mRefreshing)
		{
		    mItems.Clear();
		    mNumItems = 0;
		}
		else
		{
		    mItems.Capacity = 5; 
    		mMenus.Capacity = Mathf.Max(3, mMenus.Count);    			
    		mSelectedMenu = null;
		}
		
		_Background = bkTexture;
        if (_Background)            
        {
		    // With a background, the interface takes the texture's size and the background rect
		    // matches it; otherwise mBkRect is left unchanged.
		    mRect.width = _Background.width;
		    mRect.height = _Background.height;
		    mBkRect = mRect;
		}
		else
		{
		    mRect.width = _ScreenHorRes;
		    mRect.height = _ScreenVerRes;		
		}
		
		_Priority = priority;	
		// Position is applied last because the width and height assignments above do not touch x
		// and y.
		SetPosition(this._Pos.x, this._Pos.y);
	}

// Simple "Getter" functions
	
    public UiCursor GetCursor() {return mCursor; }
    
    public Camera GetCamera() {return this.mCamera; }

    public UiMenu GetSelectedMenu() {return mSelectedMenu; }
 
/**
 * @brief
 * Set UiInterface width and height
 *
 * @returns nothing (void)
 * @param w Width value in screen-space (int)   
 * @param h Height value in screen-space (int)
 * @param stretchbkg    If true, backgound texture stretches with the UiInterface width & height changes (bool)
 */
 
    public void SetWidthHeight(int w, int h, bool stretchbkg)
    {
        if (w > 0)
            mRect.width = w;
        else
            mRect.width = _ScreenHorRes;
        if (h > 0)
            mRect.height = h;
        else
            mRect.height = _ScreenVerRes;
        // Without stretching, the background keeps its earlier rect, so it can differ in size from
        // the group.
        if (stretchbkg)
            mBkRect = mRect;
        
    }
 
 /**
 * Set UiInterface position in screen-space coordinates.
 *
 * @param px	position x (float).
 * @param py	position y (float).
 * @returns		none (void).
 */
 
	public void SetPosition(float px, float py)
	{
        mRect.x = px;
        // The background always moves with the interface, even when it is not stretched.
        mBkRect.x = px;
            
        mRect.y = py;
        mBkRect.y = py;
	}
 
/**
 * @brief
 * Set cursor instance for this interface
 *
 * UiCursor is simple class that has one texture, a position, and size.
 * To apply a texture cursor, you <B>must</B> set Unity3D GUI drawing environment
 * to hide system cursor at game start-up. There is globally shared set of cursors in UiCursorManager class that stores UiCursors with unique names,
 * and you can swap the cursors by calling FindCursor function in UiCursorManager
 * class. One interface can have several cursors (by using SetCursor function); for
 * example, button cursor and text cursor can be placed in one screen.
 *
 * @returns none (void)
 * @param c Cursor instance to set (UiCursor).
 */

    public virtual void SetCursor(UiCursor c)
    {
        mCursor = c;
        // Cursor visibility is only changed while the interface is visible; a hidden interface
        // leaves the system cursor alone.
        if (this._Visible)
            Screen.showCursor = (mCursor == null);
    }
   
/**
 * @brief
 * Set cursor instance for this interface
 *
 * UiCursor is simple class that has one texture, a position, and size.
 * To apply a texture cursor, you <B>must</B> set Unity3D GUI drawing environment
 * to hide system cursor at game start-up. There is globally shared set of cursors in UiCursorManager class that stores UiCursors with unique names,
 * and you can swap the cursors by calling FindCursor function in UiCursorManager
 * class. One interface can have several cursors (by using SetCursor function); for
 * example, button cursor and text cursor can be placed in one screen.
 *
 * @returns none (void)
 * @param curtexture    cursor texture (Texture2D)
 * @param rx cursor width (float)
 * @param ry cursor height (float)
 * @param sx cursor's x position (float)
 * @param sy cursor's Y position (float)
 */

    public void SetCursor(Texture2D curtexture, float rx, float ry, float sx, float sy) {

        // This overload does not change Screen.showCursor, unlike SetCursor(UiCursor).
        mCursor = new UiCursor(curtexture, rx, ry, sx, sy);
    }
           
/**
 * @brief
 * Set all UiItems and UiMenus within this interface to be uninteractive.
 *
 * @returns none (void)
 * @param t If true (bool), all items become uninteractive except "visibility" (toggling state still work).
 */
    
    public void SetInteractive(bool t)
    {
        _NotInteractive = !t;
        // Menus receive the state too; items themselves are not told and are expected to check
        // _NotInteractive.
        foreach (UiMenu m in mMenus)
            m.SetInteractive(t);
    }
 
/**
 * @brief
 * Show or hide this UiInterface
 *
 * @returns none (void)
 * @param t If true (bool), shows all UiItems. Otherwise, hide the them.
 */
 
    public virtual void SetVisibility(bool t)
    {
        _Visible = t;
        if (_Visible)
            Screen.showCursor = (mCursor == null);
    }
     
/**
 * @brief
 * Disable all items in this UiInterface entirely
 *
 * @returns none (void)
 * @param t If true, invokes UiItem.Disable; otherwise Enable on all UiItems.  (bool)
 */
 
    public void SetDisabled(bool t)
    {
        _Disabled = t;
        // Propagates to child menus; the items of this interface are not changed here.
        foreach (UiMenu m in mMenus)
            m.SetDisabled(t);
    }
    
/**
 * @brief
 * Disable this UiInterface temporarily
 *
 * @returns none (void)
 * @param nothing
 */
 
    public void Disable() {SetDisabled(true);}

/**
 * @brief
 * Enable this UiInterface (if disabled)
 *
 * @returns none (void)
 * @param nothing
 */
 
    public void Enable() {SetDisabled(false);}

/**
 * @brief
 * Retrieves currently clicked item in this UiInterface
 *
 * @returns UiItem-derives; currently clicked item in this UiInterface (UiItem).
 * @param nothing     
 */
 
	public UiItem GetClickedItem() { return mClickedItem; }
	
/**
 * @brief
 * Sets currently clicked item
 *
 * @returns none
 * @param item   Clicked item (UiItem)
 */
 
    public void SetClickedItem(UiItem item) {mClickedItem = item; }

/**
 * @brief
 * Retrieves currently cousor-hovered item in this UiInterface (any UiItem-derived)
 *
 * @returns UiItem-derived; currently mouse-hovered item in this UiInterface (including disabled items).
 * @param nothing     
 */
 
	public UiItem GetMouseOverItem() { return mMouseOverItem; }

/**
 * @brief
 * Sets cursor-hovered item explicitly
 *
 * @returns none
 * @param item   Mouse-hovered item (UiItem)
 */
 
    public void SetMouseOverItem(UiItem item) {mMouseOverItem = item; }

/**
 * @brief
 * Create an UiItem by UiItemInfo, and bind it to the UiInterface
 *
 * @returns Instance pointer to the newly created UiItem (can be UiItem-derived instance).
 * @param id   Contains UiItem construction information (UiItemInfo)
 */
 
    public UiItem AddItem(UiItemInfo id)
    {
        UiItem item = UiItem.CreateItem(id, this);
        if (item != null)
            AddItem(item);
        return item;
    }

/**
 * Get number of buttons.
 *
 * @returns		number of ui items within this interface (int.)
 */
 
	public int	GetNumItems() { return mNumItems; }

/**
 * @brief
 * Clear all ui items within this interface.
 *
 * @returns none (void)
 * @param nothing
 */
 
	public virtual void	ClearItems() { mItems.Clear(); mNumItems = 0; }

/**
 * @brief
 * Return i-th item within this interface.
 *
 * @returns Item pointer to i-th UiButton (UiItem-derived).
 * @param idx   Indexed position to fetch (int)
 */
 
	public UiItem FindItemAt(int idx) { return mItems[idx]; }

/**
 * @brief
 * Return the index number of item
 *
 * @returns Number (int)
 * @param item   UiItem-derived to fetch for requested item
 */
 
    public int FindItemIndex(UiItem item) {return mItems.IndexOf(item); }
    
/**
 * @brief
 * Add an item to the end of the item array; <b>it must be item's --> priority <= last added item --> priority </b>. Not checked.
 *
 * @returns UiItems added pointer (same as param)
 * @param item  UiItem to append (UiItem)
 */
  
    public UiItem AppendItem(UiItem item) 
    {  
        // AppendItem and InsertItemAt do not sort and assign a new priority themselves, so the
        // caller must choose a position that keeps mItems ordered.
        item.mPriority = UiItem.FindNewPriority(mItems, mNumItems);
        mItems.Add(item);  
        ++mNumItems; 
        return item;
    }
 
/**
 * @brief
 * Insert an UiItem in somewhere mItems; <b>it must be item's priority >= left(idx) item's priority, so that item's priority <= right(idx+1) item's
 *  priority not checked </b>
 *
 * @returns the appended item if idx is the end of the array; otherwise null
 * @param item  UiItem to insert (UiItem)
 * @param idx   A position to insert (int)
 */
 
    public UiItem InsertItemAt(UiItem item, int idx) 
    {         
        // Inserting at the end goes through AppendItem and returns the item; any other position
        // returns null.
        if (idx == mNumItems)        
            return AppendItem(item);          
        item.mPriority = UiItem.FindNewPriority(mItems, idx);
        mItems.Insert(idx, item);
        ++mNumItems;               
        return null;
    }
    
/**
 * @brief
 * Find an UiItem by name
 *
 * @returns UiItem-derived; Item pointer to UiItem (including the UiItems in UiMenu).
 * @param iname   UiItem name (string)  
 */
 
    public UiItem FindItem(string iname)     
    {  
        // Use UiItem-derived FindChildItem to find item recursively.
        
        if (iname == null || iname.Length == 0) 
            return null;
        
        foreach (UiItem item in mItems)
        {                       
            if (item.GetName() == iname)
                return item;
            UiItem child = item.FindChildItem(iname);
            // The search goes depth first: each top-level item is checked, then its children,
            // before moving on to the next item.
            if (child != null)
                return child;
        }
        Debug.LogWarning("Item " + iname + " NOT found.");
        return null;
    }    

/**
 * @brief
 * Remove an UiItem from the UiInterface
 *
 * @returns  yes(true) if the UiItem is not null; the item has been removed from the UiInterface.
 * @param item   UiItem to remove (UiItem)
 */
 
    public virtual bool RemoveItem(UiItem item)  
    { 
        // The hover reference is cleared first so a removed item is not used for tooltips later.
        if (item == this.mMouseOverItem)
            this.mMouseOverItem = null;
        if (mItems.Remove(item))
        {           
            // mNumItems is kept equal to mItems.Count by hand; every add and remove path updates
            // both.
            --mNumItems; 
            return true;
        }
        else
            return false;   // UiItem not found
    }

/**
 * @brief
 * Add an item (and hence Ui item logic) into the interface
 *
 * @returns UiItem pointer passed (same as param).
 * @param item   UiItem to add (UiItem)
 */

    public virtual UiItem AddItem(UiItem item)  
    { 
        // The sentinel keeps the first item from triggering a sort.
        int priority = -99999;
        if (mNumItems > 0)       
            priority = mItems[mNumItems-1].GetPriority();

        mItems.Add(item);		
		++mNumItems; 

        // The list is sorted only when the new item outranks the current last one; otherwise
        // appending keeps the order, as long as the list was already sorted.
        if (item.GetPriority() > priority)
            mItems.Sort(mItemComparer); 

        return item;
    }
    
/**
 * @brief
 * Quick-add UiButton within UiInterface
 *
 * @returns Instance that has just been added (UiButton)
 * @param brect Button size rectangle in screen-pixel unit (Rect). 
 * @param priority Local button priorty (int)
 */
    
    public UiButton AddButton(Rect brect, int priority)
    {       
	    return (UiButton)AddItem(new UiButton(this, brect, priority)); 
    }
          
/**
 * @brief
 * Quick-add UiButton within UiInterface
 *
 * @returns Instance that has just been added (UiButton)
 * @param itexture    Button texture image (Texture)
 * @param px    Button position x in pixels (int)
 * @param py    Button position y in pixels (int)
 * @param priority  Local button priority (int)
 */
 
    public UiButton AddButton(Texture itexture, int px, int py, int priority)
    {
        return (UiButton)AddItem(new UiButton(this, itexture, px, py, priority)); 
    }

/**
 * @brief
 * Quick-add UiButton within UiInterface
 *
 * @returns Instance that has just been added (UiItem - if button is an auto-generated one from XmlInit)
 * @param iskin    Button drawing skin rectangles (GUISkin); can be null for blank button (auto-instantiates GUIStyle.none).
 * @param px    Button position x in pixels (int)
 * @param py    Button position y in pixels (int)
 * @param priority  Local button priority (int)
 */

    public UiItem AddButton(GUISkin iskin, int px, int py, int priority)
    {
        return AddItem(new UiButton(this, iskin, px, py, priority)); 
    }  

/**
 * @brief
 * Quick-add UiToggleButton within UiInterface
 *
 * @returns Instance that has just been added (UiToggleButton)
 * @param iskin    Button drawing skin rectangles (GUISkin)
 * @param px    Button position x in pixels (int)
 * @param py    Button position y in pixels (int)
 * @param priority  Local button priority (int)
 */

    public UiToggleButton AddToggleButton(GUISkin iskin, int px, int py, int priority)
    {
        return (UiToggleButton)AddItem(new UiToggleButton(this, iskin, px, py, priority) );
    }    
  
/**
 * @brief
 * Quick-add UiItem within UiInterface
 *
 * @returns Instance that has just been added (UiItem).
 * @param itexture    Image texture to draw (Texture)
 * @param px    Image draw position x in render-target resolution scale (int)
 * @param py    Image draw position y in render-target resolution scale (int)
 * @param priority  Image priority (int)
 */
 
    public UiItem AddItem(Texture itexture, int px, int py, int priority)
    {
        return AddItem(new UiItem(this, itexture, px, py, priority));        
    }
   
/**
 * @brief
 * Quick-add UiItem within UiInterface
 *
 * @returns Instance that has just been added (UiItem)
 * @param irect Image texture draw rectangle (Rect)
 * @param priority  Image priority (int)
 */

    public UiItem AddItem(Rect irect, int priority)
    {
        return AddItem(new UiItem(this, irect, priority));        
    } 
 
/**
 * @brief
 * Quick-add UiItem3D within UiInterface
 *
 * @returns Instance that has just been added (UiItem3D)
 * @param obj   Game object or script object (Transform)
 * @param px    Object position x in screen-scale coordinates (int)
 * @param py    Object position y in screen-scale coordinates (int)
 * @param priority  Object drawing priority (int)
 */
  
    public virtual UiItem3D AddItem(Transform obj, int px, int py, int priority)
    {
        return (UiItem3D)AddItem(new UiItem3D(this, obj, px, py, priority));        
    }

/**
 * @brief
 * Quick-add UiText within UiInterface
 *
 * @returns Instance that has just been added (UiText)
 * @param iskin    GUISkin for font drawing (GUISkin)
 * @param text  String to show (string)
 * @param px    x position in screen-space coordinates to show (int)
 * @param py    x position in screen-space coordinates to show (int)
 * @param irect Bounding box for string clipping (Rect)
 * @param priority  String drawing priority (int)
 */
 
    public UiText AddText(GUISkin iskin, string text, int px, int py, Rect irect, int priority)
    {
        return (UiText)AddItem(new UiText(this, iskin, text, px, py, irect, priority));
    }
    
/**
 * @brief
 * Quick-add UiEditBox within UiInterface
 *
 * @returns Instance that has just been added (UiEditBox) 
 * @param iskin    GUISkin for font and frame box drawing (GUISkin)
 * @param text      String to show (string)
 * @param px    x position in screen-space coordinates to show (int)
 * @param py    x position in screen-space coordinates to show (int)
 * @param irect Frame box and string clipping Bounding box (Rect)
 * @param priority  Edit box priority (int)
 */
 
    public UiEditBox AddEditBox(GUISkin iskin, string text, int px, int py, Rect irect, int priority)
    {
        return (UiEditBox)AddItem(new UiEditBox(this, iskin, text, px, py, irect, priority));
    } 
    
/**
 * @brief
 * Quick-add UiAnim2D within UiInterface
 *
 * @returns Instance that has just been added (UiAnim2D)
 * @param anims UiItemAnimInfo array to render sprite animation (UiAnimInfo[])
 * @param px    x position in screen-space coordinates to show (float)
 * @param py    x position in screen-space coordinates to show (float)
 * @param priority  Animation priority (int)
 */
 
    public UiAnim2D AddAnim2D(UiAnimInfo[] anims, float px, float py, int priority) 
    {
        return (UiAnim2D)AddItem(new UiAnim2D(this, anims, px, py, priority));
    }
    
/**
 * @brief
 * Quick-add UiItem3D within UiInterface
 *
 * @returns Instance that has just been added (UiItem3D)
 * @param obj   Object to draw in 3D-world later (Transform)
 * @param priority Object priority (int)
 */  
 
    public UiItem3D AddItem3D(Transform obj, int priority)
    {
        return (UiItem3D)AddItem(new UiItem3D(this, obj, priority));
    } 

/**
 * @brief
 * Quick-add UiItem3D within UiInterface
 *
 * @returns Instance that has just been added (UiItem3D)
 * @param template prefab object to instantiate (Transform)
 * @param px    2D offset x in screen-space coordinates (int)
 * @param py    2D offset y in screen-space coordinates (int)
 * @param sx    x scaling factor (float)
 * @param sy    y scaling factor (float)
 * @param iname object name in hierarchy (string)
 * @param priority  Object priority (int)
 */  
	
    public UiItem3D AddItem3D(Transform template, int px, int py, float sx, float sy, string iname, int priority)
    {        	
        // Instantiate copies the prefab; the clone is what gets added, renamed and scaled.
        Transform ob = (Transform)Transform.Instantiate(template);
        ob.name = iname;
        UiItem3D item = AddItem(ob, px, py, priority);
        item.SetScale(sx, sy);
	    return item;
    }

/**
 * @brief
 * Add a menu (which a kind of UiInterface) into the interface
 *
 * @returns UiMenu pointer passed (same as param).
 * @param menu   Menu to add (UiMenu)
 */
 
	public UiMenu AddMenu(UiMenu menu)
	{
        // Only a menu whose parent is already this interface is rejected; the same menu can still
        // be added twice to mMenus if its parent differs.
        if (menu.mParentInterface == this)
        {          
		    Debug.LogWarning("Menu " + menu._ParentBtnName + " already added to this interfcae.");
		    return menu;
		}
		mMenus.Add(menu); 
        return menu;
	}
	
/**
 * @brief
 * Add a popup (which a kind of UiInterface) into the interface
 *
 * @returns UiPopup pointer passed (same as param).
 * @param popup   Popup to add (UiPopup)
 */

	public UiPopup AddPopup(UiPopup popup)
	{
		mPopups.Add(popup); 
		// Popups start hidden and are opened only through their open item in ProcessClicked.
		popup.SetVisibility(false);
        return popup;
	}
    
/**
 * @brief
 * Set for sliding transition between in and out position.
 *
 * Since 2012.06
 *
 * @returns nothing (void)
 * @param duration   Total sliding motion time in seconds (float)
 * @param outPos     Position UiInterface gets out (Vector2)
 * @param inPos      Position UiInterface gets in (Vector2)
 */
    
    public void SetSliding(float duration, Vector2 outPos, Vector2 inPos)
    {
        this._SlideOutPos = outPos;
        this._SlideInPos = inPos;
        this._SlideDuration = duration;        
        this.mSlideTimer = 0.0f;
        // The timer is 0 here, so nothing moves until Show starts a slide; the position stays as
        // _Pos set it.
        this.mSlideDir = 1.0f;        
    }
    
/**
 * @brief
 * Set this UiInterface object with visiblity and transition
 *
 * If UiInterface._SlideDuration is zero, no transition is used. 
 * For a manual control, keep transition off, and use SetVisibility. If
 * the transition is on, visibility depends on UiInterface._SlideDuration. For automatic
 * show or disappear animation, set non-zero duration and use this method. This
 * method holds actions to invoke SlideInEnd or SlideOutEnd when the animation is done. You
 * can add script actions for further additional animation (e.g. alpha fade-in) by
 * extending SlideInEnd or SlideOutEnd.
 *
 * Calling this function with parameter false does not hide this UiInterface
 * at once; it is hidden at the end of the transition.
 * 
 * Transition is available since 2012.06.
 *
 * @returns nothing (void)
 * @param t if true, the interface is supposed to show up 
 */
    
    public virtual void Show(bool t)
    {
        // With no duration, visibility changes immediately and no SlideInEnd or SlideOutEnd runs,
        // so the enable and disable pairing above is skipped.
        if (_SlideDuration > 0)  // Use transition
        {
            if (t)
            {
                // Slide in
                SetVisibility(true);
                mSlideTimer = this._SlideDuration;
                mSlideDir = 1.0f;
                
                Disable();
                if (mParentInterface != null) // To disable other same-level menu when this menu is shown  
                    mParentInterface.Disable();
            }
            else
            {
                // Slide out
                mSlideTimer = this._SlideDuration;
                // Sliding out leaves the interface visible; SlideOutEnd hides it once the timer
                // reaches 0.
                mSlideDir = -1.0f;
            }
            // Slide-Out will be done at the end of transition (mSlideTimer is 0)
        }
        else    // Not using transition
            SetVisibility(t);
    }
     
/**
 * @brief
 * Method to invoke when SlideOut ended
 *
 * This method sets UiInterface with invisible, enable parent UiInterface ,
 * and does other ends necessary.
 *
 * @returns nothing (void)
 * @param nothing
 */
  
    public virtual void SlideOutEnd()
    {
        // This undoes the parent Disable done in Show(true).
        if (mParentInterface != null)
            mParentInterface.Enable();        
        SetVisibility(false);
    }

/**
 * @brief
 * Method to invoke when SlideIn ended
 *
 * This method invokes Enable function to enable the UiInterface, and
 * does other ends necessary.
 *
 * @returns nothing (void)
 * @param nothing
 */
  
    public virtual void SlideInEnd()
    {
        Enable();
    }
 
 /**
 * @brief
 * Get this interface 2D plane offset in world space.
 *
 * @returns Vector2 offset.
 * @param nothing
 */
 
    public virtual Vector2 Get2DOffset()
    {
        return new Vector2(mRect.x, mRect.y);
    }

/**
 * @brief
 * Convert a point in screen-space to GUI-space position, in regular resolution.
 *
 * Rendering using Unity3D GUI is done in window-space in some scale. The final 
 * window-space coordinates are in 'device-specific' backbuffer size (in pixel based), but 
 * the raw coordinates are converted (scaled) to 'regular resolution' in which
 * bitmaps and font sizes are smooth and partly interpolated. (In most of strategy
 * and war games, a resolution 800 x 600 was widely adopted). 
 *
 * All UiInterface's rendering is done in a manner using GUI.matrix. So GUI.matrix on
 * UiInterface is used as much as to set rendering target position and output stretching
 * ratio.
 * If a local one (i.g. within UiInterface) is transformed to the world space using
 * this function, all parent UiInterfaces are nested recursively to compute the transition.
 *
 * If there are several UiInterfaces at various depth, and screenspace is replaced with various
 * tactics (e.g. full screen, stretching, and original), this function does the trick
 * in converting forth and back the all UiItems within them.
 *
 * please refer to UiCursor's MousePos function to find out how this function is being used.
 * 
 * @returns Vector2 point in GUI-space in regular resolution scale.
 * @param screenpos Screen-space position of a point (Vector2)
 */
 
    public virtual Vector2 ScreenToGUIPoint(Vector2 screenpos)
    {
        Vector2 vt = new Vector2(0,0);
        if (mParentInterface != null)
	    {   
	        // A nested interface converts through its parent first and then subtracts its own
	        // offset, so offsets add up along the whole chain.
	        vt = mParentInterface.ScreenToGUIPoint(screenpos);
	        vt.x -= mRect.x;
	        vt.y -= mRect.y;
	        return vt;
	    }
	    // A top-level interface converts from real screen pixels to virtual units and then
	    // subtracts its own origin; e.g. x=960 on a 1920-wide screen with _ScreenHorRes 800 and
	    // mRect.x 100 gives 960*800/1920-100 = 300.
	    vt.x = screenpos.x * _ScreenHorRes / Screen.width - mRect.x;
	    vt.y = screenpos.y * _ScreenVerRes / Screen.height - mRect.y;        
	    return vt;
    }
    
/**
 * @brief
 * Convert a point in UiInterface's GUI-space to the screen-space position.
 * 
 * @returns Vector2 point in Screen-space.
 * @param uipos UiInterface's local position (Vector2)
 * @param finalscale    If true (bool), GUI-space is converted (scaled) to a backbuffer (actual screen) size; otherwize, the final
 *  position is determined in the GUI-space, not in the screen-space's size.
 */

    public virtual Vector2 GUIToScreenPoint(Vector2 uipos, bool finalscale)
    {
        Vector2 vt = new Vector2(0,0);
        if (mParentInterface != null)
        {          
            vt.x = uipos.x + mRect.x;
            vt.y = uipos.y + mRect.y;
	        // This is the inverse of ScreenToGUIPoint: each level adds its own offset, and only
	        // the top level applies the screen scale.
	        return mParentInterface.GUIToScreenPoint(vt, finalscale);
        }
        if (finalscale)
        {
            // Scaling applies after adding the offset; e.g. local x 300 with mRect.x 100, an 800
            // virtual width and a 1920 screen gives (400)*1920/800 = 960.
            vt.x = (uipos.x + mRect.x) * Screen.width / _ScreenHorRes;
            vt.y = (uipos.y + mRect.y) * Screen.height / _ScreenVerRes;
		}
		else
		{
            vt.x = uipos.x + mRect.x;
            vt.y = uipos.y + mRect.y;
		}
        return vt;
    }

/**
 * @brief
 * Empty callback function invoked if an item ends scaling motion
 *
 * This function is an RTTI-like method. When an UiItem-derived drew to the end of
 * planned scaling motion (defined by user), this function is invoked if overriden.
 *
 * @returns none (void)
 * @param item Item that has invoked this function (UiItem).
 */
 
    public virtual void EndScaleTo(UiItem item) { }

/**
 * @brief
 * Empty callback function invoked if an item ends motion
 *
 * This function is an RTTI-like method. When an UiItem-derived drew to the end of
 * planned motion (defined by user), this function is invoked if overriden.
 *
 * @returns none (void)
 * @param item Item that has invoked this function (UiItem).
 */
 
    public virtual void EndMoveTo(UiItem item)  { }

/**
 * @brief
 * Empty callback function invoked if an item ends color blending 
 *
 * This function is an RTTI-like method. When an UiItem-derived drew to the end of
 * planned color motion (defined by user), this function is invoked if overriden.
 *
 * @returns none (void)
 * @param item  Item that has invoked this function (UiItem).
 */
  
    public virtual void EndColorBlendTo(UiItem item)  { }

/**
 * @brief   
 * Update UiInterface and request message to message channel if action is required
 *
 * Use Unity3d standard Update function. Push 'R' to refresh Ui Interface.
 *
 * @returns nothing
 * @param nothing   
 */
 
	public virtual void Update() 
	{
        // Pressing R re-runs Initialize in refresh mode, which clears the item list and rebuilds
        // it from _ItemInfo; items added in code are lost.
        if (Input.GetKeyUp(KeyCode.R))
        {
            // mRefreshing makes the inner Initialize clear the items instead of resetting
            // capacities and mSelectedMenu.
            mRefreshing = true;
            Initialize(mCamera);
            mRefreshing = false;
        }  
                      
        // Clicked and hovered items are cleared every frame; items are expected to set them again
        // during their Update, so a value survives only one frame.
        mClickedItem = null;        
		mMouseOverItem = null;

        // Scene with no visible intefaces do not perform any updates
		if (_Visible)
		{
		    // Slides only advance while visible, which is why Show(true) makes the interface
		    // visible before starting the timer.
		    if (mSlideTimer > 0)
		    {
        		// Process sliding motion
        		float x = 0;
        		float y=0;
		        mSlideTimer -= Time.deltaTime;
		        // The clamp keeps r from exceeding 1 when a frame's deltaTime overshoots the
		        // remaining time.
		        if (mSlideTimer <= 0)
		            mSlideTimer = 0;
		        // r runs from 0 to 1 as the timer counts down; e.g. with a duration of 0.5 and
		        // 0.125 left, r = 0.75, so an in-slide sits three quarters of the way from
		        // _SlideOutPos to _SlideInPos.
		        float r = 1.0f - (mSlideTimer / this._SlideDuration);
		        if (mSlideDir == 1.0f)
		        {
		            x = (_SlideInPos.x - _SlideOutPos.x) * r + _SlideOutPos.x;
		            y = (_SlideInPos.y - _SlideOutPos.y) * r + _SlideOutPos.y;
		        }
		        else // -1.0f
		        {		            
		            // An out-slide interpolates in reverse, from _SlideInPos toward _SlideOutPos,
		            // with the same r.
		            x = (_SlideOutPos.x - _SlideInPos.x) * r + _SlideInPos.x;
		            y = (_SlideOutPos.y - _SlideInPos.y) * r + _SlideInPos.y;            
		        }
		        // Positions are truncated to whole virtual pixels.
		        SetPosition((int)x, (int)y);
		   
                // Because the timer is clamped to exactly 0 above, this end check fires once, on
                // the frame the slide finishes.
                if (mSlideTimer == 0)
                {
		            if (mSlideDir == 1.0f)
		                SlideInEnd();
		            else
		                SlideOutEnd();
                }
            }
            
		    // Update all UiItems within this interface

		    foreach (UiItem item in mItems)
		    {
		        // Disabled items are neither updated nor able to report clicks or hovers this
		        // frame.
		        if (!item.IsDisabled())   
		            item.Update();
		    }
		    
		    // Update all the child menus within this interface
		   
		    foreach (UiMenu m in mMenus)
		    {
		        // Disabled menus skip their update but are still drawn in OnGUI.
		        if (!m._Disabled)   
	                m.MenuUpdate();
		    }
		    
		    // Update all the child popups within this interface; a disabled popup is updated only
		    // while it slides, so the slide advances and ends, its items staying disabled meanwhile.
		   
		    foreach (UiPopup m in mPopups)
		    {
		        if (!m._Disabled || m.mSlideTimer > 0)   
	                m.PopupUpdate();
		    }
		}
		
	    // Clicks are handled after every item, menu and popup has updated, so one click found
	    // anywhere in the tree is processed once from here.
	    if (mClickedItem != null)
	    {
	        mClickedItem.ProcessClicked();
	        ProcessClicked(mClickedItem);	
	    }
	    else if (Input.GetMouseButton(0) && mMouseOverItem != null)
	        ProcessMouseDown(mMouseOverItem);
	       
        ProcessToolTip();

        // Enter and exit fire only when the hovered item changes, so they run once per hover and
        // not every frame. This runs even when invisible, so a hover that ends because the
        // interface is hidden still produces a hover exit.
        if (mMouseOverItem != mMousePrevOverItem)
        {
            if (mMousePrevOverItem != null)
                ProcessHoverExit(mMousePrevOverItem);
            if (mMouseOverItem != null)
                ProcessHoverEnter(mMouseOverItem);
            mMousePrevOverItem = mMouseOverItem;
        }

		if (mCursor != null)
		    mCursor.SetPosition(Input.mousePosition.x * _ScreenHorRes / Screen.width, (Screen.height - Input.mousePosition.y) * _ScreenVerRes / Screen.height);
    }
	
/**
 * @brief
 * Draw this interface's styled UiItems and UiMenu items each with another style
 *
 * Use this method as usual to use Unity3D's own way of drawing. Use Unity's standard GUI
 * logic to communicate from this function to sub-sequential ones (e.g. ProcessClicked method).
 * Each UiInterface keeps hierarchy, an here in this function, menus are drawn by the order;
 * if you designed background menu, his overlay menu will be off prediction.  
 * 
 * If _Visible is false, this function immediately ends.
 *
 * @returns nothing
 * @param nothing
 */
 
	public virtual void OnGUI() 
	{
        // Unset any modifiers
        GUI.contentColor = Color.white;
        GUI.backgroundColor = Color.white;
		
		// GUI.matrix scales the regular resolution (_ScreenHorRes x _ScreenVerRes) to the actual screen size.
		
		if (_Visible)
		{
		    Matrix4x4 saved = GUI.matrix;
		    // GUI.matrix scales the virtual resolution up to the real backbuffer, so every rect
		    // below is in _ScreenHorRes x _ScreenVerRes units; e.g. 800x600 on a 1600x1200 screen
		    // gives a scale of (2, 2).
		    Vector3 sc = new Vector3(Screen.width / _ScreenHorRes, Screen.height / _ScreenVerRes, 1.0f);
		    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, sc);
		    
		    GUI.depth = this._Priority;
        
            if (_Background != null)
		    {			
                GUI.skin = null;
				GUI.DrawTexture(mBkRect, _Background);
            }

		    // Items and menus are drawn inside this group, so their rects are relative to mRect's
		    // origin, while the background rect above was drawn in absolute virtual coordinates.
		    GUI.BeginGroup(mRect);

		    // Draw a local ui items
		    foreach (UiItem item in mItems)
		    {		
		        item.OnGUI();
		    }

		    // Draw menus
            foreach (UiMenu m in mMenus)
            {              
                m.MenuOnGUI();                           
            }
                   
            // End group, so that this UiInterface is in global area again
            
            GUI.EndGroup();

            // Popups 
            foreach (UiPopup p in mPopups)
            {               
                // Popups are drawn after EndGroup, outside this interface's clipping group, so
                // they can extend beyond mRect.
                p.PopupOnGUI();               
            }

            // Draw a cursor per interface basis
            // (UiInterface handles this because it can have distinct set of cursors)            

            Rect totalArea = new Rect(0.0f, 0.0f, _ScreenHorRes, _ScreenVerRes);
		    // Cursor and tooltip use a full-screen group so they are not clipped by mRect and are
		    // drawn after every item, menu and popup.
		    GUI.BeginGroup(totalArea);
		    GUI.skin = null;  

		    if (mCursor != null)
		        mCursor.OnDraw();                       
		        
		    DrawToolTip();

            GUI.EndGroup();
           
            // The saved matrix is put back only for child interfaces; a top-level interface leaves
            // its scale matrix set after drawing.
            if (mParentInterface != null)
                GUI.matrix = saved;  // Restore matrix
        }
	}

/**
 * @class UiInterface
 *    The class UiInterface handles button inputs and menu selection, providing some internal
 * event processing logics and conditional invocation. In general, a button is designed
 * to have one fixed behavioral action(e.g. just swapping menu, or playing an animation). However,
 * a button in some tactical systems, action has more conditional reaction (e.g. determined 
 * by certain 'event', or manipulating outer environment). The logic is divided into <U>two</U> layers.
 * One layer is UiInterface itself and another is a UiItem.
 *    UiInterface layer holds every features common to all UiItems. For example, tooltip sound, 
 * hover sound. Since those behaviors are atomic to native UiItem rendering operation and trivial,
 * UiInterface can have them. Per UiItem behavior is added by ProcessClicked, so not all UiItem invoke 
 * ProcessClicked function upon UiItem._OnClicked triggering. ProcessClicked provides some conditional
 * button handling (button retrigger rules); for customizing button event handling, just overloading 
 * or extending ProcessClicked method.
 * 
 * @note
 * For any UiItems to work, if Event-Messaging behaviour is set by hooking StateMachine objects, 
 * 'ProcessClicked' function is always good for event handling, if the event is fixed and sure.
 * Overloading ProcessClicked is not mandatory, because it belongs to UiInterface (although UiMenu extends UiInterface to have
 * menu switching and button transition event).
*/ 
 
/**
 * @brief
 * Set 'which' UiMenu gets into active state
 *
 * Invoked by ProcessClicked if a menu tab is pushed. A menu tab is the one that
 * contains this menu, which also be an UiItem in another menu or interface.
 *
 * This method refresh the 'mSelectedMenu' pointer to 'menu' argument. The previous
 * active menu becomes occulted and passive; current target menu will automatically
 * get in the active and visible state.
 *
 * It you derive UiInterface and change a behavior in a different way, both this method
 * and ProcessClicked (containing all natives) must be overriden to work properly.
 *
 * @returns nothing (void)
 * @param menu UiMenu instance to fetch inside interface to change
 */
 
    public virtual void SelectMenu(UiMenu menu)
    {
        Debug.Log("--- MESSAGE --- Menuselected.");
      
        // Selecting the current menu again does nothing, so its tab button stays disabled.
        if (mSelectedMenu == menu)
        {
            Debug.Log("Menu already selected");
            return;
        }
        if (mSelectedMenu != null)
        {
            mSelectedMenu.SetVisibility(false);
            if (mSelectedMenu.mTabBtn != null)
                mSelectedMenu.mTabBtn.Enable();
        }
        mSelectedMenu = menu;
        menu.SetVisibility(true);
        if (menu.mTabBtn != null)
        {
            // The tab of the active menu is disabled so it cannot be clicked again, and it is
            // re-enabled when another menu takes over.
            menu.mTabBtn.Disable();	// Tab button deactivates itself
            Debug.Log("--- MESSAGE --- Menu " + menu.mTabBtn.GetName() + " selected.");       
        }
    }

/**
 * @brief
 * Virtual method to process UiToggleButton behavior
 *
 * This method is invoked when a UiToggleButton's state is switched by Uitem._OnClicked.
 * Default implementation is nothing as a method world. Developer can extend this class
 * to make behavior differently.
 *
 * @returns nothing (void)
 * @param UiItem-derived instance to modify (UiItem)
 */
 
	public virtual void ProcessChanged(UiItem item) { }

/**
 * @brief
 * Draw tooltip text near by the cursor position
 *
 * This method is invoked internally (by OnGUI) and can be overriden in 
 * UiInterface-derived class. It draws a tooltip text on top of all and cursor as well,
 * while UiItem's tooltip specification is not null.
 *
 * @returns nothing (void)
 */
  
    public virtual void DrawToolTip()
    {
        if (mMouseOverItem != null)
        {              
            // The exact 0 test relies on ProcessToolTip clamping the timer to 0.
            if (mToolTipTextTimer == 0.0f)
            {
                GUI.skin = mMouseOverItem.mToolTipSkin;
                Rect rc = new Rect(mMouseOverItem.mToolTipPos.x, mMouseOverItem.mToolTipPos.y, 
                    mMouseOverItem.mToolTipWidth, mMouseOverItem.mToolTipHeight);
                GUI.Label(rc, mMouseOverItem.mToolTip);
            }    
        }    
    }
}
