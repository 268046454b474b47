/*
 * Plays frame-by-frame animations on a button by swapping its texture on each Update. The
 * constructor fills in missing per-frame start times, spread evenly over each animation's length.
 * Play picks an animation and resets the timer, loop count and frame. Update then advances the
 * timer by deltaTime scaled by speed, wraps it while loops remain, and steps forward to the
 * matching frame. An index of -1 means nothing is playing, and Update then only runs the base
 * button.
 */
using UnityEngine;

public class UiAnim2D : UiButton 
{
	private UiAnimInfo[] mAnimInfo;
	private float	mTimer;    
	private int   mLoopTime;    
	private int   mCurFrame;   

	public	UiAnim2D(	UiInterface u3dinterface,			UiItemInfo uidata) :
	this(			u3dinterface,
		uidata._AnimInfo,
		uidata._Pos.x,
		uidata._Pos.y,
		uidata._Priority		)
	{
		SetData(uidata);

		if ( uidata._PlayAtStartIdx >= 0 )
			Play( uidata._PlayAtStartIdx, uidata._LoopTimes, 1 );
	}

	private float mSpeed = 1.0f;
	private int   mPlayingIdx = -1;
	
	public UiAnim2D(	UiInterface u3dinterface,
		UiAnimInfo[] anims,

		float px, float py,
		int priority) : 
	base( 		u3dinterface,
		anims[0]._Bitmaps[0],
		px, py, priority 	)
	{
		mAnimInfo = anims;
		foreach ( UiAnimInfo a in mAnimInfo)
		{
			if ( a._Length == 0)
				Debug.LogError( "2D Animation "+ a._Name + " length is 0" );
			
			if ( a._Times == null || a._Times.Length == 0 ){
				a._Times = new float[a._Bitmaps.Length];
				for ( int i=0; i<a._Bitmaps.Length; i++)
				{
					// Frame i starts at i * length / count; for example, length 4 with 4 bitmaps
					// gives 0, 1, 2, 3.
					a._Times[i] = i * a._Length/a._Bitmaps.Length;
				}
			}
		}
	}
	
	public override void Update() 
	{
		
		if ( mPlayingIdx != -1 ) 
		{
			if (mAnimInfo[mPlayingIdx]._Bitmaps.Length == 0) 
			{
				base.Update();
				return;
			}
			
			mTimer += Time.deltaTime * mSpeed;
			if ( mTimer >= mAnimInfo[mPlayingIdx]._Length ) 	
			{
				// Out of loops, or a zero length that can't loop: rest on the last frame and stop playing.
				if ( mLoopTime == 0 || mAnimInfo[mPlayingIdx]._Length == 0 )
				{
					mTexture = mAnimInfo[mPlayingIdx]._Bitmaps[mAnimInfo[mPlayingIdx]._Bitmaps.Length-1];
					mPlayingIdx = -1;
					return;
				}

				// Each whole length removed from the timer uses up one loop. For example, with
				// length 2, timer 2.5 and one loop left, the loop count becomes 0 and the timer
				// 0.5. A negative count never reaches zero here, so it keeps looping.
				while ( mTimer > mAnimInfo[mPlayingIdx]._Length )
				{
					mLoopTime --;
					mTimer -= mAnimInfo[mPlayingIdx]._Length;
				}
				mCurFrame = 0;
			}
			
			// The scan only moves forward, which is why the frame is reset to 0 at the wrap. With
			// times 0, 1, 2, 3 and timer 1.5, it stops on frame 1.
			while (mCurFrame < mAnimInfo[mPlayingIdx]._Bitmaps.Length-1)
			{
				if ( mAnimInfo[mPlayingIdx]._Times[mCurFrame+1] >=  mTimer) break;
				mCurFrame ++;
			}			
			
			mTexture = mAnimInfo[mPlayingIdx]._Bitmaps[mCurFrame];
		}
		base.Update();
	}	

	public void Play( int aid, int loopTimes, float speed)
	{
		mLoopTime = loopTimes;
		mCurFrame = 0;
		mPlayingIdx = aid;
		mSpeed = speed;
		mTimer = 0;
	}
};
