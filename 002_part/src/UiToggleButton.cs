using UnityEngine;

public class UiToggleButton : UiButton{
	
	protected Texture2D mUpTexture;
	protected Texture2D mDnTexture;
	protected Texture2D mHLUpTexture;
	protected Texture2D mHLDnTexture;

	public UiToggleButton (UiInterface u3dinterface, UiItemInfo uidata):
	this(u3dinterface, uidata._Skin, uidata._Pos.x, uidata._Pos.y, uidata._Priority)
	{
		SetData(uidata);
	}

	public bool mIsUp = true;
	
	public UiToggleButton (UiInterface u3dinterface, GUISkin iskin, float px, float py, int priority) :
		base(u3dinterface, iskin, px, py, priority)
	{
		if(mSkin!=null)
		{
			// This is the skin's own Toggle style object, so changing its backgrounds affects
			// anything else drawn with that style.
			mForceStyle = mSkin.GetStyle("Toggle");
			mUpTexture = mForceStyle.normal.background;
			mDnTexture = mForceStyle.active.background;
			mHLUpTexture = mForceStyle.hover.background;
			GUIStyle g=mSkin.GetStyle("Toggle");
			mHLDnTexture = g.hover.background;
		}
		
		UpdateRect();
	}
	
	public void SetStateUp(bool isup)
	{
		mIsUp = isup;
		if(mSkin!=null)
		{
			if(mIsUp)
			{
				mForceStyle.normal.background=mUpTexture;
				mForceStyle.hover.background=mHLUpTexture;
			}else
			{
				mForceStyle.normal.background = mDnTexture;
				mForceStyle.hover.background = mHLDnTexture;
			}
		}
	}

	public override void ProcessClicked()
	{
		SetStateUp(!mIsUp);
	}

	public override void OnGUI()
	{
		// The style is set to the real state for this draw and then put back to its up textures,
		// while mIsUp keeps the real state.
		SetStateUp(mIsUp);
		base.OnGUI();
		bool bUp=mIsUp;
		SetStateUp(true);
		mIsUp = bUp;
	}
}
