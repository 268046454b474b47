/*
 * A text box that shows as a button until clicked, then becomes a GUI.TextField. OnGUI switches
 * into edit mode. Update ends editing when Return is released or the left mouse button is released
 * outside the rect. Only then, and only if the text differs from the text saved when editing
 * began, does OnChanged report it to the interface. A static counter gives each instance its own
 * control name. While editing, CheckMouseState returns false instead of running the base mouse
 * handling.
 */
using UnityEngine;

public class UiEditBox : UiText
{
	protected bool 			mEditState 	= false;

	private	string	mOldText = "";
	
	private static int mSNO = 0;

	public	UiEditBox(	UiInterface u3dinterface,			UiItemInfo uidata) :
	this(			u3dinterface,
		uidata._Skin,
		uidata._Text,
		uidata._Pos.x,
		uidata._Pos.y,
		uidata._TextRect,
		uidata._Priority		)
	{
		SetData(uidata);
	}

	public UiEditBox(	UiInterface u3dinterface,
		GUISkin iskin,
		string itext,
		float px, float py,
		Rect irect,
		int priority ) : 
	base( 	u3dinterface,
		iskin,
		itext,
		px, py,
		irect, priority	)
	{
		// The counter is shared by all instances, giving names such as _UtEdit_0, then _UtEdit_1.
		mControlName = "_UtEdit_";
		mControlName += mSNO.ToString();
		mSNO ++;
		Debug.Log( "Edit Box " + mControlName +"Created.");
	}

	public override void SetText( string txt )
	{
		mText = txt;
		// The baseline is reset as well, so text set here is not later reported as a user change.
		mOldText = txt;
	}	

	public override void Update() 
	{
		if ( !mDisabled && mEditState )
		{
			if ( Input.GetKeyUp("return") ) 
			{
				mEditState = false;
				if ( mText != mOldText ) 
				{
					OnChanged();
					mOldText = mText;	
				}
			}
			else
				if ( Input.GetMouseButtonUp(0))
				{
					Vector2 gmouse;
					Vector3 m = Input.mousePosition;
					// Input.mousePosition has its origin at the bottom-left, while GUI y grows
					// downward, so y is flipped before converting to GUI space.
					gmouse = new Vector2(m.x, Screen.height - Input.mousePosition.y);
					gmouse = mInterface.ScreenToGUIPoint( gmouse );
					
					// A release inside the rect keeps the box in edit mode.
					if ( gmouse.x>=mRect.xMin && gmouse.x<=mRect.xMax &&
						gmouse.y>=mRect.yMin && gmouse.y<=mRect.yMax) 
					{
					}
					else
					{
						mEditState = false;
						if ( mText != mOldText ) 
						{
							OnChanged();
							mOldText = mText;
						}
					}
				}
		}
		base.Update();
	}

	public virtual void OnChanged() 
	{
		mInterface.ProcessChanged( this );
	}

	public override bool CheckMouseState() { return mEditState?false: base.CheckMouseState(); }

	public override void OnGUI() 
	{
		if ( !mInterface || !mVisible) return;
		
		
		GUI.contentColor = mBlendColor;
		GUI.backgroundColor = mBlendColor;
		
		GUI.skin = mSkin;
		
		if ( mDisabled || mInterface._Disabled) 
			GUI.Label( mRect, mText );
		else
			if (!mEditState) 
			{
				if ( GUI.Button(mRect, mText) ) 
				{
					mEditState = true;
					// This snapshot is the value that Update compares against when editing ends.
					mOldText = mText;
				}
			} else 
			{
				if ( mControlName.Length > 0)
					GUI.SetNextControlName( mControlName );
				
				mText = GUI.TextField( mRect, mText);
			}
		
		GUI.contentColor = Color.white;
		GUI.backgroundColor = Color.white;
	}
};
