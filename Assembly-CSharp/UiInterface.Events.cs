using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UiInterface : MonoBehaviour
{
    public virtual void ProcessMouseDown(UiItem item)
    {
        item.SetState(UiItemState.CLICKED, false);
    }

/**
 * @brief
 * Called function if mouse cursor exits an UiItem
 *
 * If mouse hover-exited an ui item, this function is invoked. It sets the item's state
 * back to NORMAL and restores the cursor
 * that was saved when the item was entered. For exact hovering reaction,
 * this method must be overriden.
 *
 * @returns nothing (void)
 * @param item  Hover-exiting UiItem-derived instance (UiItem)
 */

    public virtual void ProcessHoverExit(UiItem item)
    {
        item.SetState(UiItemState.NORMAL, false);
        if(mOldCursorName.Length > 0)
        {
            UiCursorManager.RestoreCursor(mOldCursorName);
            mOldCursorName = "";
        }
    }

/**
 * @brief
 * Called function if mouse cursor enters an UiItem 
 *
 * If mouse hover-entered an ui item, this function is invoked. For exact 
 * hovering reaction, this method must be overriden.
 *
 * The item's state becomes HIGHLIGHT, and if possible, _RollOverCursor is set on this method as a default reaction.
 *
 * @returns nothing (void)
 * @param item  Hover-entered UiItem-derived instance (UiItem)
 */

    public virtual void ProcessHoverEnter(UiItem item)
    {
        item.SetState(UiItemState.HIGHLIGHT, false);
        if(item.mRollOverCursorName.Length > 0)
        {
            // The replaced cursor name is kept so the hover exit can restore it.
            mOldCursorName = UiCursorManager.SaveAndSetCursor(item.mRollOverCursorName, true);
        }
    }

/**
 * @brief
 * Virtual method to process mouse event on UiItems
 *
 * This method is invoked when a mouse event occured on an UiItem (the UiItem is marked
 * as clicked). It sets the item's state back to NORMAL, plays the click sound (the item's own, or the interface's _ClickSound),
 * opens a popup whose open item was clicked, selects a menu whose tab button was clicked,
 * and otherwise passes the click on to all visible and enabled menus.
 *
 * UiMenu class's ProcessClicked is the extended version of this method, which contains 
 * additional overrides including menu-tab clicking. So if you reorganize or
 * shrink sub-branches in your own ProcessClicked code, override UiMenu method or this by yourself to re-organize the other in UiMenu.cs as well.
 *
 * (see UiItem.UiClickEvent,  UiMenu class's ProcessClick, UiButtonManager.cs and Ui*.cs files)
 *
 * @returns  nothing (void)
 * @param item  Clicked (or, checked) UiItem (UiItem).
 */

    public virtual void ProcessClicked(UiItem item)
    {
        // reset state (in case of toggleable item it has changed after the clicked processing)

        item.SetState(UiItemState.NORMAL, false);

        // play sound if available
        if(item.mClickSound != null)
        {
            // Click sounds play at mCamera, as tooltip sounds do. A per-item sound takes precedence
            // over _ClickSound.
            AudioSource.PlayClipAtPoint(item.mClickSound, mCamera.transform.position);
        }
        else if (_ClickSound)
            AudioSource.PlayClipAtPoint(_ClickSound, mCamera.transform.position);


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

/**
 * @brief
 * Virtual method to process the tooltip timers of the mouse-hovered UiItem
 *
 * For example, if mouse gets in a UiButton, this method sets the timers <B>to</B> prepare tooltip
 * or tooltip sound playing, until mouse-over exit: after _ToolTipTextDelay OnToolTipTextShow is
 * invoked and DrawToolTip shows the text, after _ToolTipSndDelay OnToolTipSoundPlay is invoked once.
 *
 * Note that, ProcessHoverExit and ProcessHoverEnter virtual methods are called by Update right after this method, <B>once per hover event.</B>
 * When the hovered item changes, ProcessHoverExit is called for the previous item and
 * ProcessHoverEnter for the new one.
 *
 * To override hover behavior, extend UiInterface and override ProcessHoverEnter and ProcessHoverExit methods.
 *
 * @returns  nothing (void)
 */

    public virtual void ProcessToolTip()
    {
        if(mToolTipTextTimer > 0.0f )
        {
            mToolTipTextTimer -= Time.deltaTime;
            // The text timer fires only after it drops below zero, and it is then pinned at 0, the
            // value DrawToolTip checks. With a delay of 0 it never runs and the text is drawn at once.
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
}
