using UnityEngine;

public class UiButton : UiItem {

	// SKIN VARIALBES
	protected GUISkin mSkin;

	protected int mFlashLoopTimes;
	protected float mFlashLoopTimer;
	protected bool mOldNotInteractive;
	protected bool mFlashStateHL;
	protected Texture2D mNormalStyleTexture;
	protected Texture2D mHLStyleTexture;
	protected Texture2D mClickedStyleTexture;
		
	protected Texture mOldTexture;
	protected float mFlashLoopInterval=0.5f;
	protected GUIStyle mForceStyle;

	public UiButton (UiInterface u3dinterface, Texture itexture, float px, float py, int priority) : 
		base(u3dinterface, itexture, px, py, priority)
	{
	}

    public UiButton(UiInterface u3dinterface, Rect brect, int priority) :
    		base(u3dinterface, brect, priority)
	{
	}

	public UiButton(UiInterface u3dinterface, GUISkin iskin, float px, float py, int priority) :
		base(u3dinterface, px, py, priority)
	{
		mSkin = iskin;
		if(mSkin!=null)
		{
			GUIStyle g=mSkin.GetStyle("Button");
			if(g.normal.background!=null)
			{
				mNormalStyleTexture = g.normal.background;
				mWidth = mNormalStyleTexture.width;
				mHeight = mNormalStyleTexture.height;
			}
			mHLStyleTexture = g.hover.background;
			mClickedStyleTexture = g.active.background;
			SetState(UiItemState.NORMAL, true);
		}
		
		UpdateRect();
	}

	
	// state
	public override void SetState(UiItemState st, bool forceChange)
    {
		if (!forceChange && mState == st)
		{
			return;
		}
		base.SetState(st, forceChange);

		// Textures are swapped only for skinned buttons; bitmap buttons keep their texture.
		if (mSkin != null)
		{
			switch (st)
			{
			case UiItemState.NORMAL:
				mTexture = mNormalStyleTexture;
				break;
			case UiItemState.HIGHLIGHT:
				mTexture = mHLStyleTexture;
				break;
			case UiItemState.CLICKED:
				mTexture = mClickedStyleTexture;
				break;
			}

		}
	}
	
	public GUISkin GetSkin()
	{
		return mSkin;
	}
	
	// interaction
	public virtual void StartFlashing(float interval, int looptimes, bool interactive)
	{
		if(mSkin==null)
		{
			Debug.LogError("Flashing button ["+mControlName+"]need to have a skin");
			return;
		}
		// Each toggle is half a cycle, and looptimes cycles take looptimes*2+1 toggles. For
		// example, interval 1 with 2 loops toggles every 0.5 s for a count of 5. A looptimes of -1
		// gives -1, so the count is never used up.
		mFlashLoopInterval = interval*0.5f;
		mFlashLoopTimer = mFlashLoopInterval;
		mFlashLoopTimes = looptimes*2+1;
		
		mOldTexture = mTexture;
		
		mOldNotInteractive = mNotInteractive;
		SetInteractive(interactive);
		
		mFlashStateHL = true;
		UpdateFlashState();
	}
	
	/// <summary>
	/// Restores the texture and interactivity saved by StartFlashing. It acts only while the flash
	/// timer is running.
	/// </summary>
	public virtual void StopFlashing()
	{
		if(mFlashLoopTimer>0)
		{
			mFlashLoopTimer=0;
			SetInteractive(!mOldNotInteractive);
			mTexture = mOldTexture;
		}
	}
	
	public bool IsFlashing()
	{
		return mFlashLoopTimer>0;
	}
	
	public virtual void UpdateFlashState()
	{
		if(mSkin==null) return;

		GUIStyle g=mSkin.GetStyle("Button");
		if(mFlashStateHL)
		{
			mTexture = g.hover.background;
		}else
			{
				mTexture = g.normal.background;
			}	
	}	
	
	// normal update loop
	public override void Update ()
	{
		base.Update ();

        if (mFlashLoopTimer > 0)
		{
			mFlashLoopTimer -= Time.deltaTime;
			
			if(mFlashLoopTimer<=0)
			{
				if(mFlashLoopTimes>=0)
				{
					if(mFlashLoopTimes==0)
					{
						// StopFlashing acts only while the timer is above 0, so the timer is
						// raised first so that the restore runs.
						mFlashLoopTimer=1.0f;
						StopFlashing();
						return;
					}
					mFlashLoopTimes--;
				}
	
				mFlashLoopTimer = mFlashLoopInterval;
				mFlashStateHL = !mFlashStateHL;
				UpdateFlashState();
			}
		}

	}
	
}
